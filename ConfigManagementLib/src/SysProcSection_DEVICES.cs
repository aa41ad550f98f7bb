/*
 * Holds the !DEVICES table as a list of index and model pairs. Parse reads it from the file text
 * at a shared offset and stops at the next '!' so the following section can start there. ToString
 * writes it back in the same line form. IsModified combines the section's own flag with the flag
 * of the entry list.
 */
using System;

namespace ConfigManagementLib
{
    /// <summary>
    /// One device of the Modbus sysproc's !DEVICES table: its index and its model string.
    /// </summary>
    public class DeviceEntry : IEquatable<DeviceEntry>
    {
        public DeviceEntry(int deviceIndex, string model)
        {
            DeviceIndex = deviceIndex;
            Model = model;
        }
        public int DeviceIndex { get; set; }
        public string Model { get; set; }

        public bool Equals(DeviceEntry other)
        {
            // Two entries are equal when both index and model match; a null other gives false.
            return other != null && DeviceIndex == other.DeviceIndex && Model == other.Model;
        }
        public override bool Equals(object obj) { return Equals(obj as DeviceEntry); }
        /// <summary>
        /// A null model hashes as an empty string, so hashing does not throw on it, and entries
        /// equal by Equals give equal hashes.
        /// </summary>
        public override int GetHashCode() { return DeviceIndex.GetHashCode() ^ (Model ?? "").GetHashCode(); }
    }

    /// <summary>
    /// The !DEVICES section: one "index,\"model\"" line per device up to the next '!' or the end.
    /// </summary>
    public class SysProcSection_DEVICES : SysProcSectionBase
    {
        private ModifiedList<DeviceEntry> deviceEntries_;

        public SysProcSection_DEVICES()
        {
            Clear();
        }
        public SysProcSection_DEVICES(ModifiedList<DeviceEntry> deviceEntries)
        {
            deviceEntries_ = deviceEntries;
        }
        public override string SectionName { get { return "!DEVICES"; } }

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            deviceEntries_ = new ModifiedList<DeviceEntry>();
            // The loop ends at the end of the file or at a line starting with '!', the next
            // section's name; an empty table gives an empty list.
            while (offset < file.Length && file[offset] != '!')
            {
                int index = ParseInt(file, ref offset);
                ParseComma(file, ref offset);
                deviceEntries_.Add(new DeviceEntry(index, ParseQStr(file, ref offset)));
                ParseNL(file, ref offset);
            }
            // The list's flag is cleared so a section just read from file counts as unmodified.
            deviceEntries_.IsModified = false;
        }
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_DEVICES(deviceEntries_);
        }
        public sealed override void Clear()
        {
            deviceEntries_ = new ModifiedList<DeviceEntry>();
        }
        public ModifiedList<DeviceEntry> DeviceEntries
        {
            get { return deviceEntries_; }
            // Assigning a list that compares equal to the current one leaves the modified flag
            // alone.
            set { if (value != deviceEntries_) { deviceEntries_ = value; IsModified = true; } }
        }
        public override bool IsModified
        {
            // Modified when either the section's own flag or the list's flag is set; setting the
            // flag sets both, so clearing it also clears the list's flag.
            get { return isModified_ || deviceEntries_.IsModified; }
            set { isModified_ = value; deviceEntries_.IsModified = value; }
        }
        public override string ToString()
        {
            string s = SectionName + "\n";
            foreach (DeviceEntry d in deviceEntries_)
                s += d.DeviceIndex.ToString() + "," + ConfigFormat.FormatQStr(d.Model) + "\n";
            return s;
        }
        public static bool operator ==(SysProcSection_DEVICES a, SysProcSection_DEVICES b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.deviceEntries_ == b.deviceEntries_;
        }
        public static bool operator !=(SysProcSection_DEVICES a, SysProcSection_DEVICES b) { return !(a == b); }
        public override bool Equals(object obj) { if (!(obj is SysProcSection_DEVICES)) return false; return this == (SysProcSection_DEVICES)obj; }
        public override int GetHashCode()
        {
            return deviceEntries_.GetHashCode();
        }
    }
}
