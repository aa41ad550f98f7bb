/*
 * Maps numeric IDs to quoted data set names for the "!DSMAP" section. Each DataSetMapEntry tracks
 * its own modified flag and the section's list has another. The section's IsModified override
 * combines these flags on read and pushes one value to all of them on write. Parse reads one
 * `id,"name"` line per entry until the next section marker or the end of the text, and ToString
 * writes the same layout.
 */
using ConfigManagementValidateLib;
using System;

namespace ConfigManagementLib
{
    public class DataSetMapEntry : IEquatable<DataSetMapEntry>
    {
        #region Public Methods
        public DataSetMapEntry()
        {
            Clear();
        }
        /// <summary>
        /// The ID goes through the same check as the SPID setter, so parsed and assigned IDs face
        /// one rule.
        /// </summary>
        public DataSetMapEntry(int spid, string dataSetName)
        {
            Validate.CheckRange<int>(spid, 0, 255);
            _spid = spid;
            _dataSetName = dataSetName;
        }
        /// <summary>
        /// Copies the ID and name only, so the modified flag starts false; this is why Clone copies
        /// the flag across separately.
        /// </summary>
        public DataSetMapEntry(DataSetMapEntry d)
        {
            _spid = d._spid;
            _dataSetName = d._dataSetName;
        }
        #endregion
        #region Public Properties
        public void Clear()
        {
            _spid = 0;
            _dataSetName = "";
        }
        public int SPID
        {
            get
            {
                return _spid;
            }
            set
            {
                Validate.CheckRange<int>(value, 0, 255);
                if (_spid != value)
                {
                    _spid = value;
                    IsModified = true;
                }
            }
        }
        public string DataSetName
        {
            get
            {
                return _dataSetName;
            }
            set
            {
                if (_dataSetName != value)
                {
                    _dataSetName = value;
                    IsModified = true;
                }
            }
        }
        public bool IsModified { get { return _isModified; } set { _isModified = value; } }

        #endregion
        #region Operators
        public bool Equals(DataSetMapEntry other)
        {
            // Goes through operator ==. For a null other, that operator returns true at its
            // ReferenceEquals test without calling Equals again, so there is no recursion.
            if (other == (DataSetMapEntry)null)
            {
                return false;
            }
            // The modified flag is left out, so entries that differ only in that flag are equal.
            return _spid.Equals(other._spid) && _dataSetName.Equals(other._dataSetName);
        }
        public override bool Equals(object obj)
        {
            DataSetMapEntry o = obj as DataSetMapEntry;
            return o != (DataSetMapEntry)null && Equals(o);
        }
        public static bool operator ==(DataSetMapEntry a, DataSetMapEntry b)
        {
            if (Object.ReferenceEquals(a, b))
            {
                return true;
            }
            if (Object.ReferenceEquals(a, null))
            {
                return false;
            }
            if (Object.ReferenceEquals(b, null))
            {
                return false;
            }
            return a.Equals(b);
        }
        public static bool operator !=(DataSetMapEntry a, DataSetMapEntry b)
        {
            return !(a == b);
        }
        public override int GetHashCode()
        {
            // Built from the same two fields Equals compares, so equal entries get equal hashes.
            return _spid.GetHashCode() ^ _dataSetName.GetHashCode();
        }
        #endregion
        #region Private Members
        private int _spid;
        private string _dataSetName;
        private bool _isModified;
        #endregion
    }

    public class SysProcSection_DSMAP : SysProcSectionBase
    {
        #region Private Vars
        private ModifiedList<DataSetMapEntry> _entries = new ModifiedList<DataSetMapEntry>();
        #endregion

        #region Public Methods
        public SysProcSection_DSMAP()
        {
            Clear();
        }
        /// <summary>
        /// Adds the given entry objects themselves, not copies, so the section and the caller share
        /// them. The list's own flag is reset after filling; the entries keep their own flags.
        /// </summary>
        public SysProcSection_DSMAP(ModifiedList<DataSetMapEntry> entries)
        {
            foreach (DataSetMapEntry entry in entries)
            {
                _entries.Add(entry);
            }
            _entries.IsModified = false;
        } 

        #endregion
        #region SysProcSectionBase Implementation
        public override string SectionName
        {
            get { return "!DSMAP"; }
        }
        internal override void Parse(string file, ref int offset)
        {
            // A fresh list comes first, so a repeated Parse replaces the entries instead of
            // appending to them.
            _entries = new ModifiedList<DataSetMapEntry>();
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // At most 9999 entry lines are read. The loop stops earlier at the end of the text or
            // at a '!' that starts the next section.
            for (int i = 0; i < 9999; i++)
            {
                if ((offset == file.Length) || (file[offset] == '!')) { break; }
                int spid = ParseInt(file, ref offset);
                ParseComma(file, ref offset);
                string dataSetName = ParseQStr(file, ref offset);
                ParseNL(file, ref offset);
                _entries.Add(new DataSetMapEntry(spid, dataSetName));
            }
            // Cleared last, so the entries just added do not count as a change.
            _entries.IsModified = false;
        }
        public override SysProcSectionBase Clone()
        {
            // Copies every entry together with its flag, so the clone holds its own entry objects;
            // the constructor then shares these copies.
            ModifiedList<DataSetMapEntry> copies = new ModifiedList<DataSetMapEntry>();
            foreach (DataSetMapEntry entry in _entries)
            {
                DataSetMapEntry copy = new DataSetMapEntry(entry);
                copy.IsModified = entry.IsModified;
                copies.Add(copy);
            }
            return new SysProcSection_DSMAP(copies);
        }
        public sealed override void Clear()
        {
            _entries = new ModifiedList<DataSetMapEntry>();
        }
        public override bool IsModified
        {
            get
            {
                // A change at any level (the section flag, the list flag or any single entry)
                // makes the whole section report as modified.
                bool modified = isModified_ | _entries.IsModified;
                foreach (DataSetMapEntry r in _entries) { modified |= r.IsModified; }
                return modified;
            }
            set
            {
                // Writing false clears every level at once. Writing true also marks every entry
                // modified.
                isModified_ = value;
                _entries.IsModified = value;
                foreach (DataSetMapEntry r in _entries) { r.IsModified = value; }
            }
        }
        #endregion

        #region Properties
        public ModifiedList<DataSetMapEntry> DatabaseEntries
        {
            get { return _entries; }
            set
                {
                    if (value != _entries)
                    {
                        // Builds a new list holding the caller's own entry objects. Setting
                        // IsModified to true then marks the list and each of those shared entries
                        // as modified.
                        _entries = new ModifiedList<DataSetMapEntry>();
                        foreach (DataSetMapEntry dataset in value)
                        {
                            _entries.Add(dataset);
                        }
                        IsModified = true;
                    }
                }
        }

        #endregion
        #region Operators
        public override string ToString()
        {
            string ret = SectionName + "\n";
            foreach (DataSetMapEntry ds in _entries)
            {
                // An entry with ID 7 and name abc is written as 7, a comma and the name quoted by
                // FormatQStr, then a newline.
                ret += ds.SPID.ToString() + "," + ConfigFormat.FormatQStr(ds.DataSetName) + "\n";
            }
            return ret;
        }
        public static bool operator ==(SysProcSection_DSMAP a, SysProcSection_DSMAP b)
        {
            if (ReferenceEquals(a, null) &&
                ReferenceEquals(b, null))
            {
                return true;
            }
            if (ReferenceEquals(a, null) ||
                ReferenceEquals(b, null))
            {
                return false;
            }
          
            // Only the entry lists are compared; flags play no part.
            return UnorderedEqual(a._entries, b._entries);
        }
        public static bool operator !=(SysProcSection_DSMAP a, SysProcSection_DSMAP b)
        {
            return !(a == b);
        }
        #endregion
        #region Object Methods
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_DSMAP)) { return false; }
            return (this == (SysProcSection_DSMAP)obj);
        }
        public override int GetHashCode()
        {
            return _entries.GetHashCode();
        }
        #endregion
    }
}
