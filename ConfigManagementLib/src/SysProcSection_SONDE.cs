/*
 * Holds one sonde configuration record: a connection protocol, a bus address, manufacturer, model,
 * serial number and a parameter count, all stored under a section name that the subclass passes to
 * the constructor. Parse reads a header line followed by one comma-separated record, and ToString
 * writes that same layout back, so a section that is read and then rewritten keeps its field
 * order. Each property setter checks its range first and raises IsModified only when the value
 * really changes. ==, Equals and GetHashCode all cover the section name and every field.
 */
namespace ConfigManagementLib
{
    using ConfigManagementSPALib;
    using ConfigManagementValidateLib;

    public abstract class SysProcSection_SONDE : SysProcSectionBase
    {
        /// <summary>
        /// Decides which address field is read and written. The SDI-12 variants use sdi12addr_ and
        /// the RS-232 variants use rs232addr_. The other address is still stored and still compared
        /// by ==, but it never appears in the text.
        /// </summary>
        protected EnumSondeConnect sondeConnect_;
        protected int sdi12addr_;
        protected int rs232addr_;
        protected string sondeMfg_;
        protected string sondeModel_;
        protected string sondeSNum_;
        protected int sondeParamCount_;
        /// <summary>
        /// Private and set only by the constructors, so a section's name stays fixed after
        /// creation. SectionName returns it, and equality compares it.
        /// </summary>
        private string sectionName_;
        /// <summary>
        /// Starts from the Clear defaults: SDI-12, both addresses 0, empty strings, one parameter,
        /// and an unmodified section.
        /// </summary>
        public SysProcSection_SONDE(string sectionName)
        {
            sectionName_ = sectionName;
            Clear();
        }
        /// <summary>
        /// The fields are assigned first and checked afterwards: SDI-12 address 0..9, RS-232
        /// address 0..255, parameter count 1..9, and text lengths up to 8 for the manufacturer, 6
        /// for the model and 13 for the serial number. sondeMfg, sondeModel and sondeSNum must not
        /// be null, because their Length is read.
        /// </summary>
        public SysProcSection_SONDE(string sectionName, EnumSondeConnect sondeConnect, int sdi12addr, int rs232addr, string sondeMfg, string sondeModel,
            string sondeSNum, int sondeParamCount)
        {
            sectionName_ = sectionName;
            sondeConnect_ = sondeConnect;
            sdi12addr_ = sdi12addr;
            rs232addr_ = rs232addr;
            sondeMfg_ = sondeMfg;
            sondeModel_ = sondeModel;
            sondeSNum_ = sondeSNum;
            sondeParamCount_ = sondeParamCount;
            isModified_ = false;

            Validate.CheckRange<int>(sdi12addr_, 0, 9);
            Validate.CheckRange<int>(rs232addr_, 0, 255);
            Validate.CheckRange<int>(sondeParamCount_, 1, 9);
            Validate.CheckRange<int>(sondeMfg_.Length, 0, 8);
            Validate.CheckRange<int>(sondeModel_.Length, 0, 6);
            Validate.CheckRange<int>(sondeSNum_.Length, 0, 13);
        }
        public override string SectionName { get { return sectionName_; } }

        /// <summary>
        /// Reads the layout that ToString writes: the header line, the quoted protocol, a comma,
        /// one integer address, a comma, three quoted texts each followed by a comma, the parameter
        /// count and a line break. Only the address that matches the protocol is read, so the other
        /// address keeps whatever value it held before Parse.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {

            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            string protocol = ParseQStr(file, ref offset);
            ParseComma(file, ref offset);

            // Lists the accepted protocol strings. The comma in "SDI-12,R" or "RS-232,N" belongs
            // to the quoted value, not to the field separators.
            Validate.CheckRange<string>(protocol, new string[] { "SDI-12", "RS-232", "SDI-12,R", "RS-232,R", "SDI-12,N", "RS-232,N" });

            // Maps the text to the enum. The final else covers "RS-232,N".
            if (protocol == "SDI-12") sondeConnect_ = EnumSondeConnect.SDI12;
            else if (protocol == "RS-232") sondeConnect_ = EnumSondeConnect.RS232;
            else if (protocol == "SDI-12,R") sondeConnect_ = EnumSondeConnect.SDI12R;
            else if (protocol == "RS-232,R") sondeConnect_ = EnumSondeConnect.RS232R;
            else if (protocol == "SDI-12,N") sondeConnect_ = EnumSondeConnect.SDI12N;
            else sondeConnect_ = EnumSondeConnect.RS232N;

            // Picks the address by protocol family. For example, "RS-232,N" followed by 200 stores
            // 200 in rs232addr_ and leaves sdi12addr_ untouched, whereas 200 after an SDI-12
            // protocol falls outside 0..9.
            if (sondeConnect_ == EnumSondeConnect.SDI12 ||
                sondeConnect_ == EnumSondeConnect.SDI12R || sondeConnect_ == EnumSondeConnect.SDI12N)
            {
                sdi12addr_ = ParseInt(file, ref offset);
                Validate.CheckRange<int>(sdi12addr_, 0, 9);
            }
            else if (sondeConnect_ == EnumSondeConnect.RS232 ||
                sondeConnect_ == EnumSondeConnect.RS232R || sondeConnect_ == EnumSondeConnect.RS232N)
            {
                rs232addr_ = ParseInt(file, ref offset);
                Validate.CheckRange<int>(rs232addr_, 0, 255);
            }
            // This comma follows the address whichever branch ran, so both families share the rest
            // of the layout.
            ParseComma(file, ref offset);

            sondeMfg_ = ParseQStr(file, ref offset);
            ParseComma(file, ref offset);

            sondeModel_ = ParseQStr(file, ref offset);
            ParseComma(file, ref offset);

            sondeSNum_ = ParseQStr(file, ref offset);
            ParseComma(file, ref offset);

            sondeParamCount_ = ParseInt(file, ref offset);
            Validate.CheckRange<int>(sondeParamCount_, 1, 9);

            ParseNL(file, ref offset);

            // The text lengths are checked only after the whole line has been read, using the same
            // limits as the constructor and the setters.
            Validate.CheckRange<int>(sondeMfg_.Length, 0, 8);
            Validate.CheckRange<int>(sondeModel_.Length, 0, 6);
            Validate.CheckRange<int>(sondeSNum_.Length, 0, 13);
        }
        /// <summary>
        /// Sealed, so subclasses inherit these defaults unchanged. It also clears the modified
        /// flag, so a cleared section counts as unchanged.
        /// </summary>
        public sealed override void Clear()
        {
            sondeConnect_ = EnumSondeConnect.SDI12;
            sdi12addr_ = 0;
            rs232addr_ = 0;
            sondeMfg_ = "";
            sondeModel_ = "";
            sondeSNum_ = "";
            sondeParamCount_ = 1;
            isModified_ = false;
        }
        /// <summary>
        /// Accepts any enum value without a range check. Changing the protocol does not alter
        /// either stored address.
        /// </summary>
        public EnumSondeConnect SondeConnect
        {
            get { return sondeConnect_; }
            set
            {
                if (value != sondeConnect_)
                {
                    sondeConnect_ = value;
                    IsModified = true;
                }
            }
        }
        public int SDI12Addr
        {
            get { return sdi12addr_; }
            set
            {
                Validate.CheckRange<int>(value, 0, 9);
                if (value != sdi12addr_)
                {
                    sdi12addr_ = value;
                    IsModified = true;
                }
            }
        }
        public int RS232Addr
        {
            get { return rs232addr_; }
            set
            {
                Validate.CheckRange<int>(value, 0, 255);
                if (value != rs232addr_)
                {
                    rs232addr_ = value;
                    IsModified = true;
                }
            }
        }
        public string SondeMfg
        {
            get { return sondeMfg_; }
            set
            {
                Validate.CheckRange<int>(value.Length, 0, 8);
                if (value != sondeMfg_)
                {
                    sondeMfg_ = value;
                    IsModified = true;
                }
            }
        }
        public string SondeModel
        {
            get { return sondeModel_; }
            set
            {
                if (value != sondeModel_)
                {
                    Validate.CheckRange<int>(value.Length, 0, 6);
                    sondeModel_ = value;
                    IsModified = true;
                }
            }
        }
        public string SondeSNum
        {
            get { return sondeSNum_; }
            set
            {
                Validate.CheckRange<int>(value.Length, 0, 13);
                if (value != sondeSNum_)
                {
                    sondeSNum_ = value;
                    IsModified = true;
                }
            }
        }
        public int SondeParamCount
        {
            get { return sondeParamCount_; }
            set
            {
                Validate.CheckRange<int>(value, 1, 9);
                if (value != sondeParamCount_)
                {
                    sondeParamCount_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// For example, "SDI-12" with address 3 and 4 parameters gives the header line, the quoted
        /// protocol, ",3,", the three quoted texts joined by commas, then ",4" and a line break.
        /// </summary>
        public override string ToString()
        {
            string sec = SectionName + "\n";
            if (sondeConnect_ == EnumSondeConnect.SDI12)
                sec += ConfigFormat.FormatQStr("SDI-12");
            else if (sondeConnect_ == EnumSondeConnect.RS232)
                sec += ConfigFormat.FormatQStr("RS-232");
            else if (sondeConnect_ == EnumSondeConnect.SDI12R)
                sec += ConfigFormat.FormatQStr("SDI-12,R");
            else if (sondeConnect_ == EnumSondeConnect.RS232R)
                sec += ConfigFormat.FormatQStr("RS-232,R");
            else if (sondeConnect_ == EnumSondeConnect.SDI12N)
                sec += ConfigFormat.FormatQStr("SDI-12,N");
            else
                sec += ConfigFormat.FormatQStr("RS-232,N");
            sec += ",";
            if (sondeConnect_ == EnumSondeConnect.SDI12 || sondeConnect_ == EnumSondeConnect.SDI12R || sondeConnect_ == EnumSondeConnect.SDI12N)
                sec += sdi12addr_.ToString();
            else if (sondeConnect_ == EnumSondeConnect.RS232 || sondeConnect_ == EnumSondeConnect.RS232R || sondeConnect_ == EnumSondeConnect.RS232N)
                sec += rs232addr_.ToString();

            sec += "," + ConfigFormat.FormatQStr(sondeMfg_) + "," +
                ConfigFormat.FormatQStr(sondeModel_) + "," +
                ConfigFormat.FormatQStr(sondeSNum_) + "," +
                sondeParamCount_.ToString() + "\n";
            return sec;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise every field must match exactly,
        /// including the address the protocol does not use, and the texts are compared with ordinal
        /// string equality.
        /// </summary>
        public static bool operator ==(SysProcSection_SONDE a, SysProcSection_SONDE b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return (a.SectionName == b.SectionName) && (a.sondeConnect_ == b.sondeConnect_)
                && (a.sdi12addr_ == b.sdi12addr_) && (a.rs232addr_ == b.rs232addr_) && (a.sondeMfg_ == b.sondeMfg_)
                && (a.sondeModel_ == b.sondeModel_)
                && (a.sondeSNum_ == b.sondeSNum_) && (a.sondeParamCount_ == b.sondeParamCount_);
        }
        public static bool operator !=(SysProcSection_SONDE a, SysProcSection_SONDE b) { return !(a == b); }
        /// <summary>
        /// Any object that is not a SysProcSection_SONDE, including null, gives false. Otherwise
        /// the typed == decides.
        /// </summary>
        public override bool Equals(object obj) { if (!(obj is SysProcSection_SONDE)) return false; return this == (SysProcSection_SONDE)obj; }
        /// <summary>
        /// XORs the hashes of exactly the fields that == compares, so equal sections always hash
        /// equally.
        /// </summary>
        public override int GetHashCode()
        {
            return (SectionName.GetHashCode() ^ sondeConnect_.GetHashCode() ^
                sdi12addr_.GetHashCode() ^ rs232addr_.GetHashCode() ^ sondeMfg_.GetHashCode() ^
                sondeModel_.GetHashCode() ^
                sondeSNum_.GetHashCode() ^ sondeParamCount_.GetHashCode());
        }
    }
}
