using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Utility;
using ConfigManagementSPALib;
using ConfigManagementCommonCSLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// This class creates the base system process and all the section objects that derive from the SysProcSectionBase class.
    /// The list of section objects are passed to SysProcSectionBase classes as they are created.
    /// </summary>
    public class SysProcParser
    {
        /// <summary>
        /// Shared prototype instances, one per concrete SysProcSection_ type; Parse reuses them and
        /// stores only clones, so a returned dictionary never holds these objects.
        /// </summary>
        protected static List<SysProcSectionBase> sections_;
        protected static Dictionary<Type, string> sectionNames_;

        /// <summary>
        /// Comparison used by Sort: it negates the length comparison so longer names come first;
        /// sections with equal name lengths keep no defined order relative to each other.
        /// </summary>
        private static int sectionCompare(SysProcSectionBase b1, SysProcSectionBase b2)
        {
            // The sections with the longer names need to be parsed first - ex: '!SROP' needs to be 
            // determined if it is parsed by SysProcSection_OR or SysProcSection_SOR
            return -1 * b1.SectionName.Length.CompareTo(b2.SectionName.Length);
        }

        static SysProcParser()
        {
            sections_ = new List<SysProcSectionBase>();
            sectionNames_ = new Dictionary<Type, string>();

            // Only types in this assembly whose name starts with "SysProcSection_" are registered,
            // and each must have a public parameterless constructor or the type initializer
            // throws.
            Assembly assem = Assembly.Load("ConfigManagementLib");
            string recName = "SysProcSection_";
            foreach (Type t in assem.GetTypes())
            {
                if (t.IsClass && t.Name.StartsWith(recName) && !t.IsAbstract)
                {
                    SysProcSectionBase sd = (SysProcSectionBase)Activator.CreateInstance(t);
                    sections_.Add(sd);
                    // Dictionary.Add throws on a duplicate key, but each Type appears once; two
                    // types sharing one SectionName both register here, though Parse only ever
                    // reaches the first in sorted order.
                    sectionNames_.Add(t, sd.SectionName);
                }
            }

            // Longest section names parsed first
            sections_.Sort(new Comparison<SysProcSectionBase>(sectionCompare));
        }

        /// <summary>
        /// Returns the list of section objects, ordered by length of section name name.
        /// </summary>
        public static List<SysProcSectionBase> Sections
        {
            get { return SysProcParser.sections_; }
        }

        public static Dictionary<Type, string> SectionNames
        {
            get { return sectionNames_; }
        }

        /// <summary>
        /// Joins the sections in the dictionary's enumeration order; an empty dictionary gives "".
        /// </summary>
        public static string ToString(Dictionary<string, SysProcSectionBase> obj)
        {
            string val = "";
            foreach (string k in obj.Keys)
            {
                val += obj[k].ToString();
            }
            return val;
        }

        /// <summary>
        /// This parses a configuration file text and returns an object containing all the child sections.
        /// If the parser is not able to parse a section starting with '!', it is stored as an unknown section.
        /// errorOccurred lets the caller know if an error occurred, even if exceptions are caught.
        /// </summary>
        public static Dictionary<string, SysProcSectionBase> Parse(string file, out bool errorOccurred, bool throwOnError)
        {
            // helps in the case of unknown section names
            int unkIndex = 0;

            // Dictionary being returned
            Dictionary<string, SysProcSectionBase> dict = new Dictionary<string, SysProcSectionBase>();

            errorOccurred = false;
            string errorMsg = "";

            string originalFile = file;

            // Check for empty file
            if (string.IsNullOrEmpty(file))
            {
                // A null or empty text yields an empty dictionary and no error, even when
                // throwOnError is set.
                return dict;
            }

            // Sequence counts every parsed section, including duplicates that are dropped, so the
            // stored numbers can have gaps.
            int sequence = 0; // this preserves the original order of the sections
            int pos=0;
            while (pos < file.Length)
            {
                // Skip new lines
                if (file[pos] == '\n')
                {
                    pos++;
                    continue;
                }

                bool found = false;
                // Test each bit against each section until one section is able to parse
                foreach (SysProcSectionBase section in sections_)
                {
                    // The remaining file string has to be as long or longer than the target section name
                    if (file.Length - pos >= section.SectionName.Length)
                    {
                        // If so, check to see if the strings match
                        if (file.Substring(pos, section.SectionName.Length) == section.SectionName)
                        {
                            // If so, parse
                            // Position will point to the next parsable string, and the section object will have it's properties set to defaults
                            try
                            {
                                found = true;

                                // The prototype is shared across calls, so it is reset before
                                // parsing and cloned afterwards; storing the prototype itself
                                // would let the next match overwrite it.
                                section.Clear();
                                // The section's Parse must advance pos past what it consumed; if
                                // it leaves pos unchanged without throwing, this loop never ends.
                                section.Parse(file, ref pos);

                                SysProcSectionBase clone = section.Clone();
                                clone.Sequence = sequence++;

                                // Only the first occurrence of a section name is kept; later ones
                                // are parsed (advancing pos) but discarded.
                                if (!dict.ContainsKey(section.SectionName))
                                {
                                    dict.Add(section.SectionName, clone);
                                }
                                else
                                {
                                    Logger.LogError("Section " + section.SectionName + " already exists - ignoring");
                                }
                                break;
                            }
                            catch (Exception ex)
                            {
                                string newError = "Cannot parse file section:  file=" + file + "(original: " + originalFile + ")  error=" + ex;
                                Logger.LogError(newError);
                                errorOccurred = true;
                                errorMsg += "[" + newError + "]";
                                // Resetting found sends the failing text to the fallback below,
                                // which may store it as an unknown section starting at the same
                                // pos.
                                found = false; // so that error is added below
                                break;
                            }
                        }
                    }
                }


                if (!found && pos < file.Length)
                {
                    string badString = file.Substring(pos);

                    string newError = "Section parser not found for " + badString + "(original: " + originalFile + "), or an error has occurred.  file='" + file + "'";
                    Logger.LogDebug(newError);
                    errorOccurred = true;
                    errorMsg += "[" + newError + "]";

                    try
                    {
                        if (file[pos] == '!')
                        {
                            // Each unknown section gets a different subclass by index, so several
                            // unknown sections can coexist under distinct names.
                            SysProcSection_UNKNOWN sec = (SysProcSection_UNKNOWN)Activator.CreateInstance(SysProcSection_UNKNOWN.GetSubclass(unkIndex++));
                            sec.Parse(file, ref pos);
                            sec.Sequence = sequence++;
                            dict.Add(sec.SectionName, sec);
                        }
                        else
                        {
                            // Text that matches no section and does not start with '!' ends
                            // parsing; everything from here to the end is dropped.
                            pos = file.Length;
                        }
                    }
                    catch (Exception ex)
                    {
                        newError = ex.Message;
                        Logger.LogDebug(newError);
                        errorOccurred = true;
                        errorMsg += "[" + newError + "]";
                        // On any failure in the fallback, the rest of the text is abandoned rather
                        // than retried.
                        pos = file.Length;
                    }
                }

                
            }

            if (errorOccurred)
            {
                Logger.LogError("SysProcParser.Parse(): " + errorMsg);
            }
            if (errorOccurred && throwOnError)
            {
                // Thrown only after the whole text has been scanned, so the message collects every
                // error found.
                throw new Exception("Error parsing config file: " + errorMsg);
            }
            return dict;
        }
    }
}
