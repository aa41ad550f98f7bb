using System;
using System.Collections.Generic;
using System.Linq;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// This classes holds the "!TRANSFORM" section. 
    /// The section contains the following fields:
    /// 1. A list of DA ID's to transform number pairs where the to number is replaced by the from number.
    ///    The list is sorted by the to-number.
    /// </summary>
    public class SysProcSection_TRANSFORM : SysProcSectionBase
    {
        // The TRANSFORM section does two things. It converts a DA ID to another DA ID. This is used to convert
        // from old DA ID's to new DA ID's. Secondly it remaps tank level and temperature transducers for a given
        // device. This is used when the Vertex system of transducers is used for calculations. Measurements are
        // read from Vertex DA ID's but used as if they came from microwave gauge DA ID's. In this implementation
        // it is assumed that these functions will not be used at the same time. So the description field always
        // indicates either a DA ID or a transformation type. The id field is not set to a constant -1 value when
        // it is not used due to this the transformation type is not saved in the !TRANSFORM section of the config
        // file and assumed to be DA-ID. It is also assumed that the transformation does not occur for a single DA ID.
        // When functionality is extended for single DA ID transformation this would have to be changed. There are
        // many more functional dependencies on this assumption this is the easiest place to break the assumption.
        struct Device
        {
            /// <summary>
            /// id_ is the number before the comma on an entry line, and description_ is the quoted
            /// string after it.
            /// </summary>
            public int id_;
            public String description_;

            public Device(int id, String description) { id_ = id; description_ = description; }
        }
        /// <summary>
        /// Entries stay in the order they were parsed or added, and ToString writes them in that
        /// order.
        /// </summary>
        private List<Device> devices_;

        /// <summary>
        /// Constructor. Clears all the values to their defaults.
        /// </summary>
        public SysProcSection_TRANSFORM() { Clear(); }

        /// <summary>
        /// The name of the section "!TRANSFORM".
        /// </summary>
        public override string SectionName { get { return "!TRANSFORM"; } }

        /// <summary>
        /// The full parser implementation for the section "!TRANSFORM". It fills the fields of the 
        /// object with the contents of the section and stores any error tat occurs in
        /// the file.
        /// 
        /// This method sets the IsModified flag to its unmodified value.
        /// 
        /// This method throws an exception in case an error is found.
        /// </summary>
        /// <param name="file">The file to read from.</param>
        /// <param name="offset">The parser index into the file.</param>
        internal override void Parse(String file, ref int offset)
        {
            // Parsing starts from a new list, so reading the section again replaces the earlier
            // entries instead of adding to them.
            devices_ = new List<Device>();

            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            int j;
            // One entry per line. The loop stops at end of file or at the '!' of the next section,
            // and reads no more than 9999 lines.
            for (j = 0; j < 9999; ++j)
            {
                // A header followed directly by the next section or by end of file gives an empty
                // list.
                if (offset == file.Length || file[offset] == '!') break;

                //from
                int from = ParseInt(file, ref offset);
                ParseComma(file, ref offset);

                //to
                String to = ParseQStr(file, ref offset);
                ParseNL(file, ref offset);

                devices_.Add(new Device(from, to));
            }
            // j holds the number of entry lines read. The loop itself stops at 9999 without
            // reporting anything, so the count is checked here.
            Validate.CheckRange(j, 0, 9999);
        }


        /// <summary>
        /// The from and to fields are simply cloned and put in a new object.
        /// 
        /// This method sets the IsModified flag tot its unmodified value.
        /// </summary>
        /// <returns>An object containing the same DA ID pairs as this one.</returns>
        public override SysProcSectionBase Clone()
        {
            // Device is a struct, so the copied list holds its own copies of the entries. Set or
            // Remove on the clone leaves this object unchanged.
            return new SysProcSection_TRANSFORM() { devices_ = new List<Device>(devices_) };
        }

        /// <summary>
        /// Clears the list of DA ID pairs.
        /// 
        /// This method sets the IsModified flag tot its unmodified value.
        /// </summary>
        public sealed override void Clear()
        {
            devices_ = new List<Device>();
        }

        /// <summary>
        /// Searches for a DA ID and returns the replacement. If no replacement is found, the alternative is
        /// returned.
        /// </summary>
        /// <param name="id">The DA ID to look for in the "from list".</param>
        /// <param name="alternative">The default if the DA ID cannot be found.</param>
        /// <returns>The DA ID in the "to list" or the alternative when the given DA ID cannot be found in the "from list".</returns>
        public string GetTransform(int id, string alternative)
        {
            // The first entry with a matching id wins, and later entries with the same id are
            // never returned.
            foreach (Device device in devices_)
            {
                if (device.id_ == id) return device.description_;
            }
            return alternative;
        }

        /// <summary>
        /// Searches for a DA ID and replaces the alternative. When de DA ID cannot be found it is inserted properly.
        /// </summary>
        /// <param name="id">The DA ID in the "from list".</param>
        /// <param name="transform">The replacement DA ID which will be placed in the "to list".</param>
        public void SetTransform(int id, string transform)
        {
            // RemoveTransform drops at most one entry, and the new pair is appended at the end.
            // GetTransform returns it only if no earlier entry with this id remains.
            RemoveTransform(id);
            devices_.Add(new Device(id, transform));
        }

        /// <summary>
        /// Removes a DA ID transformation from the list.
        /// </summary>
        /// <param name="id">The DA ID to be removed from the list.</param>
        public void RemoveTransform(int id)
        {
            foreach (Device device in devices_)
            {
                if (device.id_ == id)
                {
                    // Removing during a foreach works only because the method returns at once.
                    // Continuing the enumeration after Remove would throw
                    // InvalidOperationException.
                    devices_.Remove(device);
                    return;
                }
            }
        }

        /// <summary>
        /// Creates a new string form of the object.
        /// </summary>
        /// <returns>The object as a string as it would be in the config file.</returns>
        public override string ToString()
        {
            string s;

            s = SectionName + "\n";
            foreach (Device device in devices_)
            {
                // Each entry is written as the id, a comma and the quoted description on its own
                // line, for example id 12 becomes "12," followed by the quoted text.
                s = s +
                    Convert.ToString(device.id_) + "," + ConfigFormat.FormatQStr(device.description_) + "\n";
            }
            return s;
        }

        static public bool operator ==(SysProcSection_TRANSFORM a, SysProcSection_TRANSFORM b)
        {
            if (((object)a == null) && ((object)b == null)) return true;
            if (((object)a == null) || ((object)b == null)) return false;
            return a.devices_.SequenceEqual(b.devices_);
        }

        static public bool operator !=(SysProcSection_TRANSFORM a, SysProcSection_TRANSFORM b)
        {
            return (!(a == b));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_TRANSFORM)) return false;
            return (this == (SysProcSection_TRANSFORM)obj);
        }

        public override int GetHashCode()
        {
            return devices_.Count.GetHashCode();
        }
    }
}
