/*
 * Serves localized text stored in this assembly's embedded .resources and in its culture satellite
 * assemblies. GetString goes through a lazily created ResourceManager. The bulk lookups open the
 * raw resource stream for a culture with a ResourceReader and keep its enumerator per culture,
 * resetting it on each reuse. Keys are read as four underscore-separated fields (application,
 * type, group or N, resource), and entries are picked by comparing parsed fields against the
 * request. GetAllStringsByResID repeats the search for every culture in the language mapping and
 * memoizes each answer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Collections;
using Utility;

namespace FLResources
{
    public class FLResourceManager
    {
        /// <summary>
        /// Created on first use by GetResourceManager; only GetString uses it.
        /// </summary>
        private ResourceManager rm_;
        /// <summary>
        /// One shared enumerator per resolved culture, reused by every bulk lookup, so each caller
        /// must start from a Reset.
        /// </summary>
        private Dictionary<CultureInfo, IDictionaryEnumerator> res_ = new Dictionary<CultureInfo, IDictionaryEnumerator>();
        private TelnovexCulture _culture = new TelnovexCulture();
        public FLResourceManager()
        {
        }

        /// <summary>
        /// Base name FLResources.strings; the ResourceManager does its own culture fallback,
        /// separate from the manual probing in GetResourceEnumerator.
        /// </summary>
        private ResourceManager GetResourceManager()
        {
            if (rm_ == null)
            {
                rm_ = new ResourceManager("FLResources.strings", Assembly.GetExecutingAssembly()); 
            }
            return rm_;
        }

        /// <summary>
        /// Probes &lt;assembly folder&gt;\&lt;culture name&gt;\FLResources.resources.DLL on disk
        /// first, because GetSatelliteAssembly throws when the satellite cannot be found.
        /// </summary>
        private bool SatelliteAssemblyExists(Assembly a, CultureInfo ci)
        {
            string sa = Path.GetDirectoryName(a.Location) + @"\" + ci.Name + @"\" + "FLResources.resources.DLL";
            return File.Exists(sa);
        }

        private IDictionaryEnumerator GetResourceEnumerator(CultureInfo ci)
        {
            IDictionaryEnumerator e = null;
            if (res_.ContainsKey(ci))
            {
                e = res_[ci];
                // Rewinds the cached enumerator so the caller's first MoveNext returns the first
                // entry again.
                e.Reset();
            }
            else
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                Assembly satelliteAssembly = null;
                if (SatelliteAssemblyExists(myAssembly, ci))
                {
                    satelliteAssembly = myAssembly.GetSatelliteAssembly(ci);
                }
                else if (!ci.IsNeutralCulture)
                {
                    // Walks up one level only, e.g. a missing "de-AT" satellite is retried as
                    // "de"; neutral cultures are not walked further.
                    ci = ci.Parent;
                    if (SatelliteAssemblyExists(myAssembly, ci))
                    {
                        satelliteAssembly = myAssembly.GetSatelliteAssembly(ci);
                    }
                }

                Stream str = null;

                if (satelliteAssembly != null)
                {
                    // The stream name inside a satellite carries the culture, e.g.
                    // FLResources.strings.de.resources for ci "de".
                    string name = "FLResources.strings." + ci.Name + ".resources";
                    str = satelliteAssembly.GetManifestResourceStream(name);
                }

                // Falls back to the neutral strings in the main assembly when no satellite was
                // found or it lacks the named stream.
                if (str == null)
                {
                    string name = "FLResources.strings.resources";
                    str = myAssembly.GetManifestResourceStream(name);
                }

                ResourceReader r = new ResourceReader(str);
                e = r.GetEnumerator();
                // Keyed by the culture actually resolved, which may be the parent, so a later
                // request for the original specific culture misses the cache and resolves again.
                res_[ci] = e;
            }

            return e;
        }

        public string GetString(string id)
        {
            return GetResourceManager().GetString(id);
        }

        /// <summary>
        /// Not anchored, so it matches the first such run anywhere in the key; "3_0_N_12" yields
        /// groups 3, 0, N and 12.
        /// </summary>
        static private Regex keyRegex = new Regex(@"(\d+)[_](\d+)[_](\d+|N)[_](\d+)");

        /// <summary>
        /// On a non-matching key it returns false with ANY, STRING, 0 and 0; digit runs too long
        /// for int make Convert.ToInt32 throw OverflowException.
        /// </summary>
        private bool ParseKey(
            string key, 
            out FLResourcesTypes.APP app_id,
            out FLResourcesTypes.RESOURCE_TYPE type_id,
            out int group_id,
            out int res_id)
        {
            app_id = FLResourcesTypes.APP.ANY;
            type_id = FLResourcesTypes.RESOURCE_TYPE.STRING;
            group_id = 0;
            res_id = 0;
            Match m = keyRegex.Match(key);
            if (m.Success == false)
            {
                return false;
            }
            int iAppID = Convert.ToInt32(m.Groups[1].Value);
            app_id = (FLResourcesTypes.APP)iAppID;
            int iTypeID = Convert.ToInt32(m.Groups[2].Value);
            type_id = (FLResourcesTypes.RESOURCE_TYPE)iTypeID;
            if (m.Groups[3].Value == "N")
            {
                // N marks a key without a group and is reported as -1.
                group_id = -1;
            }
            else
            {
                group_id = Convert.ToInt32(m.Groups[3].Value);
            }

            res_id = Convert.ToInt32(m.Groups[4].Value);

            return true;
        }

        /// <summary>
        /// Reads only the leading decimal digits up to the first underscore, e.g. "12_0_3_7" gives
        /// 12; any other character first, or no underscore, returns false, and "_x" gives 0.
        /// </summary>
        private bool ParseAppId(String key, out FLResourcesTypes.APP app_id)
        {
            app_id = FLResourcesTypes.APP.ANY;
            int iAppID = 0;
            int i = 0;
            foreach (char ch in key)
            {
                if (ch == '_')
                {
                    app_id = (FLResourcesTypes.APP)iAppID;
                    return true;
                }
                else 
                {
                    if (ch < '0' || ch > '9')
                    {
                        return false;
                    }
                    i = ch - '0';
                    iAppID = (iAppID * 10) + i;
                }
            }
            return false;
        }

        public FLResourcesTypes.StringResource[] GetStringsByAppIDEnglishOnly(FLResourcesTypes.APP desired_app_id)
        {
            // Always English, ignoring the thread's UI culture; resolves through en-US, then en,
            // then the neutral strings.
            IDictionaryEnumerator e = GetResourceEnumerator(CultureInfo.CreateSpecificCulture("en-US"));
            return GetStringsByAppIDHelper(e, desired_app_id);
        }

        public FLResourcesTypes.StringResource[] GetStringsByAppID(FLResourcesTypes.APP desired_app_id)
        {
            IDictionaryEnumerator e = GetResourceEnumerator(Thread.CurrentThread.CurrentUICulture);
            return GetStringsByAppIDHelper(e, desired_app_id);
        }

        /// <summary>
        /// Drains the enumerator to its end and returns every entry of the requested application;
        /// an empty array when none match.
        /// </summary>
        public FLResourcesTypes.StringResource[] GetStringsByAppIDHelper(IDictionaryEnumerator en, FLResourcesTypes.APP desired_app_id)
        {
            List<FLResourcesTypes.StringResource> strings = new List<FLResourcesTypes.StringResource>();
            FLResourcesTypes.APP app_id;
            FLResourcesTypes.RESOURCE_TYPE type_id;
            int group_id;
            int res_id;

            while (en.MoveNext())
            {
                string key = (string)en.Key;
                // The cheap prefix parse filters by application before the regex runs on the whole
                // key.
                if (ParseAppId(key, out app_id))
                {
                    if (desired_app_id == app_id)
                    {
                        if (ParseKey(key, out app_id, out type_id, out group_id, out res_id))
                        {
                            FLResourcesTypes.StringResource s = new FLResourcesTypes.StringResource();
                            s.app_id = app_id;
                            s.type_id = type_id;
                            s.group_id = group_id;
                            s.res_id = res_id;
                            s.text = (string)en.Value;
                            strings.Add(s);
                        }
                    }
                }
            }

            return strings.ToArray();
        }

        /// <summary>
        /// Dictionary key for the cache; the default struct equality compares all three fields, and
        /// group id is left out, so keys differing only by group share one entry.
        /// </summary>
        private struct ResKey
        {
            public ResKey(FLResourcesTypes.APP app_id, FLResourcesTypes.RESOURCE_TYPE type_id, int res_id)
            {
                m_app_id = app_id;
                m_type_id = type_id;
                m_res_id = res_id;
            }

            private FLResourcesTypes.APP m_app_id;
            private FLResourcesTypes.RESOURCE_TYPE m_type_id;
            private int m_res_id;
        }

        /// <summary>
        /// Never cleared, and a hit returns the same array instance that was stored.
        /// </summary>
        IDictionary<ResKey, String[]> m_AllStringsByResIDCache = new Dictionary<ResKey, String[]>();

        //This returns the same resource string in all languages
        public string[] GetAllStringsByResID(
            FLResourcesTypes.APP desired_app_id, 
            FLResourcesTypes.RESOURCE_TYPE desired_type_id, 
            int desired_res_id)
        {
            ResKey resKey = new ResKey(desired_app_id, desired_type_id, desired_res_id);

            string[] value;
            if (m_AllStringsByResIDCache.TryGetValue(resKey, out value))
            {
                return value;
            }

            List<string> strings = new List<string>();

            // Result order follows the mapping's key order; a language with no match adds nothing,
            // so the array can be shorter than the language count and positions do not identify a
            // language.
            Dictionary<ELANG, LanguageInfo> l = _culture.GetLanguageMapping();
            foreach (ELANG i in l.Keys)
            {
                CultureInfo ci = new CultureInfo(l[i].CultureName);
                IDictionaryEnumerator e = GetResourceEnumerator(ci);
                FLResourcesTypes.APP app_id;
                FLResourcesTypes.RESOURCE_TYPE type_id;
                int group_id;
                int res_id;

                while (e.MoveNext())
                {
                    string key = (string)e.Key;
                    if (ParseAppId(key, out app_id))
                    {
                        if (desired_app_id == app_id)
                        {
                            if (ParseKey(key, out app_id, out type_id, out group_id, out res_id))
                            {
                                // Group id is not compared, so the first matching entry in
                                // resource order wins.
                                if (desired_app_id == app_id &&
                                    desired_type_id == type_id &&
                                    desired_res_id == res_id)
                                {
                                    if (e.Value != null)
                                    {
                                        strings.Add((string)e.Value);
                                        // Leaves the shared enumerator mid-way;
                                        // GetResourceEnumerator resets it on the next use.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            value = strings.ToArray();

            // Reached only after a cache miss, so Add does not meet an existing key here.
            m_AllStringsByResIDCache.Add(resKey, value);

            return value;
        }
    }
}
