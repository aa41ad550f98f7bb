/*
 * Models a notification section of a configuration text. Its header line holds the delivery method
 * and retry settings, and the lines after it belong to one of four methods: TAP contacts, pager
 * contacts, a server group number, or SMS recipients. Parse walks the text with a shared offset
 * and stops at the end of the text or at the '!' that starts the next section. ToString writes the
 * same layout back, but only for the current method. Each setter checks its value, stores only a
 * real change and raises IsModified, and the section's IsModified combines its own flag with the
 * list, contact and NotifyCtrl flags.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// One pager line. Equality and hash use only the four text fields, so two contacts that differ
    /// only in IsModified compare equal.
    /// </summary>
    public class PgrContact : System.IEquatable<ConfigManagementLib.PgrContact>
    {
        /// <summary>
        /// The four-argument constructor and the setters apply these limits: phone number 0..13
        /// characters, comm exactly "7E1" or "8N1", pager ID 0..11, password 0..6.
        /// </summary>
        private string phoneNumber_;
        private string comm_;
        private string pagerID_;
        private string password_;

        /// <summary>
        /// Set by any setter that changes a value. Cleared by Clear and by the four-argument
        /// constructor. Carried over by the copy constructor.
        /// </summary>
        private bool isModified_;

        /// <summary>
        /// Starts from empty strings, with no range checks applied.
        /// </summary>
        public PgrContact()
        {
            Clear();
        }

        /// <summary>
        /// Used by Parse for each pager line. The fields are stored first and then checked, and the
        /// new contact starts unmodified.
        /// </summary>
        public PgrContact(string phoneNumber, string comm, string pagerID, string password)
        {
            phoneNumber_ = phoneNumber;
            comm_ = comm;
            pagerID_ = pagerID;
            password_ = password;

            isModified_ = false;

            Validate.CheckRange(phoneNumber_.Length, 0, 13);
            Validate.CheckRange(comm_, new string[] { "7E1", "8N1" });
            Validate.CheckRange(pagerID_.Length, 0, 11);
            Validate.CheckRange (password_.Length, 0, 6);
        }

        /// <summary>
        /// Used when a section takes contacts from a caller, so the section holds its own
        /// PgrContact objects. The modified flag carries over and no range checks run.
        /// </summary>
        public PgrContact(PgrContact p)
        {
            phoneNumber_ = p.phoneNumber_;
            comm_ = p.comm_;
            pagerID_ = p.pagerID_;
            password_ = p.password_;
            isModified_ = p.isModified_;
        }

        void Clear()
        {
            phoneNumber_ = "";
            comm_ = "";
            pagerID_ = "";
            password_ = "";
            isModified_ = false;
        }
        /// <summary>
        /// A plain flag with no side effects. The owning section reads and writes it through its
        /// own IsModified.
        /// </summary>
        public bool IsModified
        {
            get { return isModified_; }
            set { isModified_ = value; }
        }

        public string PhoneNumber
        {
            get { return phoneNumber_; }
            // The length check runs before the comparison. Only a different value is stored and
            // sets IsModified, so assigning the same text back leaves the flag as it was.
            set {
                Validate.CheckRange(value.Length, 0, 13);
                if (value != phoneNumber_)
                {
                    phoneNumber_ = value;
                    IsModified = true;
                }
            }
        }
        public string Comm
        {
            get { return comm_; }
            set {
                // Accepts the same two settings the constructor checks, and follows the same
                // store-only-on-change rule.
                Validate.CheckRange(value, new string[] { "7E1", "8N1" });
                if (value != comm_)
                {
                    comm_ = value;
                    IsModified = true;
                }
            }
        }
        public string PagerID
        {
            get { return pagerID_; }
            set {
                // Same pattern as PhoneNumber, with an 11-character cap.
                Validate.CheckRange(value.Length, 0, 11);
                if (value != pagerID_)
                {
                    pagerID_ = value;
                    IsModified = true;
                }
            }
        }
        public string Password
        {
            get { return password_; }
            set {
                // Same pattern, with a 6-character cap.
                Validate.CheckRange(value.Length, 0, 6);
                if (value != password_)
                {
                    password_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Compares all four strings ordinally, field by field. A null argument gives false.
        /// </summary>
        public bool Equals(ConfigManagementLib.PgrContact other)
        {
            if (other == null)
                return false;
            return (phoneNumber_.Equals(other.phoneNumber_))
                   && (comm_.Equals(other.comm_))
                   && (pagerID_.Equals(other.pagerID_))
                   && password_.Equals(other.password_);
        }

        /// <summary>
        /// Any object that is not a PgrContact, null included, compares unequal.
        /// </summary>
        override public bool Equals(object obj)
        {
            ConfigManagementLib.PgrContact objAsPart = obj as ConfigManagementLib.PgrContact;
            if (objAsPart == null)
                return false;
            else
                return Equals(objAsPart);
        }
        /// <summary>
        /// The reference check first covers both-null and same-object. The casts to Object keep
        /// these comparisons from calling this operator again.
        /// </summary>
        static public bool operator ==(ConfigManagementLib.PgrContact a, ConfigManagementLib.PgrContact b)
        {
            if ((Object)a == (Object)b)
                return true;

            if ((Object)a == null)
                return false;
            if ((Object)b == null)
                return false;

            return a.Equals(b);
        }

        static public bool operator !=(ConfigManagementLib.PgrContact a, ConfigManagementLib.PgrContact b)
        {
            return !(a == b);
        }

        /// <summary>
        /// XORs the hashes of the same four fields that Equals compares, so equal contacts hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return phoneNumber_.GetHashCode()
                   ^ comm_.GetHashCode()
                   ^ pagerID_.GetHashCode()
                   ^ password_.GetHashCode();
        }
    }

    /// <summary>
    /// Derived types supply the section name through the constructor. Clear is sealed here, so
    /// every derived section starts from the same defaults.
    /// </summary>
    public abstract class SysProcSection_NTFY : SysProcSectionBase
    {
        private string sectionName_;
        /// <summary>
        /// Holds one of ValidNotificationMethods. It decides which of the data below Parse reads
        /// and ToString writes.
        /// </summary>
        protected string notifyMethod_;
        protected NotifyCtrl notifyCtrl_;
        /// <summary>
        /// Meaningful only for "Server", but the full constructor checks it against 1..10 whatever
        /// the method is.
        /// </summary>
        protected int svrGroup_;

        /// <summary>
        /// Each list holds 0..5 entries. The list matching the current method must hold at least
        /// one; for example, method "Pager" needs 1..5 pager contacts.
        /// </summary>
        protected ModifiedList<TAPContact> tapContacts_ = new ModifiedList<TAPContact>();
        protected ModifiedList<PgrContact> pgrContacts_ = new ModifiedList<PgrContact>();
        protected ModifiedList<string> smsContacts_ = new ModifiedList<string>();

        /// <summary>
        /// Parse and ToString branch on these exact spellings using ==.
        /// </summary>
        public static readonly string[] ValidNotificationMethods = new string[] {"TAP", "Pager", "Server", "SMS"};

        public SysProcSection_NTFY(string sectionName)
        {
            // Clear does not touch the name, so it survives, and everything else starts at the
            // Server defaults.
            sectionName_ = sectionName;
            Clear();
        }

        public SysProcSection_NTFY(string sectionName, string notifyMethod, NotifyCtrl notifyCtrl,
            ModifiedList<TAPContact> tapContacts, ModifiedList<PgrContact> pgrContacts, int svrGroup,
            ModifiedList<string> smsContacts)
        {
            
            // Each TAP and pager contact is copied, so the caller's lists and objects stay
            // separate from this section. SMS entries are immutable strings and are added as they
            // are.
            sectionName_ = sectionName;
            notifyMethod_ = notifyMethod;
            notifyCtrl_ = notifyCtrl;
            foreach (var tapContact in tapContacts)
                tapContacts_.Add(new ConfigManagementLib.TAPContact(tapContact));
            // Reset after filling, so a newly built section reports no pending changes.
            tapContacts_.IsModified = false;
            foreach (var pgrContact in pgrContacts)
                pgrContacts_.Add(new ConfigManagementLib.PgrContact(pgrContact));
            pgrContacts_.IsModified = false;
            svrGroup_ = svrGroup;
            foreach (var smsContact in smsContacts)
                smsContacts_.Add(smsContact);
            smsContacts_.IsModified = false;
            isModified_ = false;

            // Runs after copying. Example: method "TAP" with two TAP contacts and empty pager and
            // SMS lists passes, while "TAP" with no TAP contacts fails the 1..5 check.
            Validate.CheckRange(notifyMethod_, ValidNotificationMethods);
            Validate.CheckRange(tapContacts.Count, notifyMethod_ == "TAP" ? 1 : 0, 5);
            Validate.CheckRange(pgrContacts.Count, notifyMethod_ == "Pager" ? 1 : 0, 5);
            Validate.CheckRange(smsContacts.Count, notifyMethod_ == "SMS" ? 1 : 0, 5);
            Validate.CheckRange(svrGroup_, 1, 10);
        }

        public override string SectionName
        {
            get { return sectionName_; }
        }

        /// <summary>
        /// Reads from the section name at offset and leaves offset just past the section's last
        /// line. The lists are replaced first, so contacts from an earlier parse do not carry over,
        /// but svrGroup_ keeps its old value unless the method is "Server".
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            tapContacts_ = new ModifiedList<TAPContact>();
            pgrContacts_ = new ModifiedList<PgrContact>();
            smsContacts_ = new ModifiedList<string>();


            ParseSectionName(file, ref offset);

            ParseNL(file, ref offset);

            notifyMethod_ = ParseQStr(file, ref offset);

            // Checked straight away, before the rest of the header is consumed.
            Validate.CheckRange(notifyMethod_, ValidNotificationMethods);

            ParseComma(file, ref offset);
            // Header layout is method, retry time, retry limit and a quoted mode. For example, a
            // quoted "SMS" followed by 60,3 gives retryTime 60 and retryLimit 3.
            int retryTime = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            int retryLimit = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            string notifyMode = ParseQStr(file, ref offset);

            ParseNL(file, ref offset);

            notifyCtrl_ = new NotifyCtrl(retryTime, retryLimit, notifyMode);

            if (notifyMethod_ == "TAP")
            {
                int contactsCount = 0;

                // Each pass reads one contact line. The loop continues while the count is at most
                // 5, so after a sixth line the count is 6, the loop ends, and the check after the
                // loop receives 6.
                do
                {
                    string phoneNumber = ParseQStr(file, ref offset);
                    ParseComma(file, ref offset);
                    // The serial setting is a quoted field read as exactly three raw characters,
                    // so "8N1" gives '8', 'N' and '1'. No length check is made between the quotes.
                    ParseDoubleQuote(file, ref offset);
                    char comBits = file[offset++];
                    char comParity = file[offset++];
                    char comStop = file[offset++];
                    ParseDoubleQuote(file, ref offset);
                    ParseComma(file, ref offset);
                    string tapID = ParseQStr(file, ref offset);
                    ParseComma(file, ref offset);
                    string password = ParseQStr(file, ref offset);

                    ParseNL(file, ref offset);

                    tapContacts_.Add(new TAPContact(phoneNumber, comBits, comParity, comStop, tapID, password));

                    contactsCount++;

                    // A line is the section's last when the text ends, or when the next character
                    // is the '!' opening the next section name, such as "!OCN". Flags are cleared
                    // on this exit too, because the final clearing call is skipped by the return.
                    if (offset == file.Length || file[offset] == '!')
                    {
                        ClearContactListFlags();
                        return;
                    }
                } while (contactsCount <= 5);

                Validate.CheckRange(contactsCount, 1, 5);
            }
            else if (notifyMethod_ == "Pager")
            {
                int contactsCount = 0;

                do
                {
                    // A pager line holds four quoted strings, and PgrContact's constructor checks
                    // their lengths and the comm setting.
                    string phoneNumber = ParseQStr(file, ref offset);
                    ParseComma(file, ref offset);
                    string comms = ParseQStr(file, ref offset);
                    ParseComma(file, ref offset);
                    string pagerID = ParseQStr(file, ref offset);
                    ParseComma(file, ref offset);
                    string password = ParseQStr(file, ref offset);

                    ParseNL(file, ref offset);

                    pgrContacts_.Add(new PgrContact(phoneNumber, comms, pagerID, password));

                    contactsCount++;

                    if (offset == file.Length || file[offset] == '!')
                    {
                        ClearContactListFlags();
                        return;
                    }
                }
                while (contactsCount <= 5);

                Validate.CheckRange(contactsCount, 0, 5);
            }
            else if (notifyMethod_ == "Server")
            {
                // A Server section has a single number line and no contact lines.
                svrGroup_ = ParseInt(file, ref offset);
                Validate.CheckRange(svrGroup_, 1, 10);
                ParseNL(file, ref offset);
            }
            else if (notifyMethod_ == "SMS")
            {
                int contactsCount = 0;
                do
                {
                    // Each SMS line is one quoted recipient string, with no length or format check
                    // here.
                    string smsContact = ParseQStr(file, ref offset);
                    ParseNL(file, ref offset);
                    smsContacts_.Add(smsContact);
                    contactsCount++;
                    if (offset == file.Length || file[offset] == '!')
                    {
                        ClearContactListFlags();
                        return;
                    }
                } while (contactsCount <= 5);
                Validate.CheckRange(contactsCount, 0, 5);

            }
            // Reached after the Server branch, and when a contact loop ends by count instead of
            // finding the section's end.
            ClearContactListFlags();
        }

        /// <summary>
        /// Clears the flags of the three contact lists, so a freshly parsed section reports no
        /// unsaved changes.
        /// </summary>
        private void ClearContactListFlags()
        {
            tapContacts_.IsModified = false;
            pgrContacts_.IsModified = false;
            smsContacts_.IsModified = false;
        }

        /// <summary>
        /// The defaults form a valid combination: "Server" needs no contacts, and group 1 is inside
        /// 1..10.
        /// </summary>
        sealed public override void Clear()
        {
            notifyMethod_ = "Server";
            notifyCtrl_ = new ConfigManagementLib.NotifyCtrl();
            tapContacts_ = new ModifiedList<TAPContact>();
            pgrContacts_ = new ModifiedList<PgrContact>();
            svrGroup_ = 1;
            smsContacts_ = new ModifiedList<string>();
            isModified_ = false;
        }

        public override bool IsModified
        {
            get
            {
                // SMS entries are plain strings with no flag, so only their list flag covers them.
                // Example: changing one pager contact's PhoneNumber makes this return true even
                // though no section field changed.
                bool ret = (isModified_ || tapContacts_.IsModified || pgrContacts_.IsModified || smsContacts_.IsModified);
                foreach (var tapContact in tapContacts_)
                    ret |= tapContact.IsModified;
                foreach (var pgrContact in pgrContacts_)
                    ret |= pgrContact.IsModified;
                ret |= notifyCtrl_.IsModified;
                return ret;
            }
            set
            {
                // Pushes one value down to every nested flag, so setting false after a save clears
                // them all. The setters below pass true, which also marks every contact and the
                // NotifyCtrl.
                isModified_ = value;
                tapContacts_.IsModified = value;
                pgrContacts_.IsModified = value;
                smsContacts_.IsModified = value;
                foreach (var tapContact in tapContacts_)
                    tapContact.IsModified = value;
                foreach (var pgrContact in pgrContacts_)
                    pgrContact.IsModified = value;
                notifyCtrl_.IsModified = value;
            }
        }

        public NotifyCtrl NotifyCtrl
        {
            get { return notifyCtrl_; }
            set
            {
                // Keeps the given object itself, not a copy. Later changes made through the
                // caller's reference show up here and in IsModified.
                if (value != notifyCtrl_)
                {
                    notifyCtrl_ = value;
                    IsModified = true;
                }
            }
        }

        public string NotifyMethod
        {
            get { return notifyMethod_; }
            set
            {
                // Only membership in ValidNotificationMethods is checked here. The contact lists
                // are not re-checked against the new method's minimum.
                Validate.CheckRange(value, ValidNotificationMethods);

                if (value != notifyMethod_)
                {
                    notifyMethod_ = value;
                    IsModified = true;
                }
            }
        }
        public ModifiedList<TAPContact> TAPContacts
        {
            get { return tapContacts_; }
            set
            {
                // The minimum of one applies only if the current method is "TAP". The stored list
                // is built from copies of each contact, while the getter hands out the live list
                // itself.
                Validate.CheckRange(value.Count, notifyMethod_ == "TAP" ? 1 : 0, 5);

                if (value != tapContacts_)
                {
                    tapContacts_ = new ModifiedList<TAPContact>();
                    foreach (TAPContact tapContact
                             in value)
                        tapContacts_.Add(new ConfigManagementLib.TAPContact(tapContact));
                    IsModified = true;
                }
            }
        }

        public ModifiedList<PgrContact> PGRContacts
        {
            get { return pgrContacts_; }
            set
            {
                // Same checks and copying as TAPContacts, with the minimum tied to "Pager".
                Validate.CheckRange(value.Count, notifyMethod_ == "Pager" ? 1 : 0, 5);

                if (value != pgrContacts_)
                {
                    pgrContacts_ = new ModifiedList<PgrContact>();
                    foreach (PgrContact pgrContact
                             in value)
                        pgrContacts_.Add(new ConfigManagementLib.PgrContact(pgrContact));
                    IsModified = true;
                }
            }
        }

        public int SvrGroup
        {
            get { return svrGroup_; }
            set
            {
                // The 1..10 range applies whatever the current method is.
                Validate.CheckRange(value, 1, 10);

                if (value != svrGroup_)
                {
                    svrGroup_ = value;
                    IsModified = true;
                }
            }
        }
        public ModifiedList<string> SMSContacts
        {
            get { return smsContacts_; }
            set
            {
                // Same rule as the other lists, with the minimum tied to "SMS". The strings are
                // added as they are.
                Validate.CheckRange(value.Count, notifyMethod_ == "SMS" ? 1 : 0, 5);

                if (value != smsContacts_)
                {
                    smsContacts_ = new ModifiedList<string>();
                    foreach (string smsContact in value)
                        smsContacts_.Add(smsContact);
                    IsModified = true;
                }
            }
        }


        /// <summary>
        /// Writes the layout Parse reads. Example: method "Server" with group 3 yields the name
        /// line, the header line, then "3". Only the active method's entries are written, so
        /// contacts held in the other lists are left out of the text.
        /// </summary>
        override public string ToString()
        {
            string ret =
               SectionName + "\n"
               + ConfigFormat.FormatQStr(notifyMethod_) + ","
               + notifyCtrl_.RetryTime.ToString() + ","
               + notifyCtrl_.RetryLimit.ToString() + ","
               + ConfigFormat.FormatQStr(notifyCtrl_.NotifyMode) + "\n";
            if (notifyMethod_ == "TAP")
                foreach (TAPContact tapContact in tapContacts_)
                    ret += ConfigFormat.FormatQStr(tapContact.PhoneNumber) + ",\""
                        + tapContact.ComBits.ToString()
                        + tapContact.ComParity.ToString()
                        + tapContact.ComStop.ToString() + "\","
                        + ConfigFormat.FormatQStr(tapContact.TapID) + ","
                        + ConfigFormat.FormatQStr(tapContact.Password) + "\n";
            else if (notifyMethod_ == "Pager")
                foreach (PgrContact pgrContact in pgrContacts_)
                    ret += ConfigFormat.FormatQStr(pgrContact.PhoneNumber) + ","
                        + ConfigFormat.FormatQStr(pgrContact.Comm) + ","
                        + ConfigFormat.FormatQStr(pgrContact.PagerID) + ","
                        + ConfigFormat.FormatQStr(pgrContact.Password) + "\n";
            else if (notifyMethod_ == "Server")
                ret += svrGroup_.ToString() + "\n";
            else if (notifyMethod_ == "SMS")
                foreach (string smsContact in smsContacts_)
                    ret += ConfigFormat.FormatQStr(smsContact) + "\n";

            return ret;
        }

        /// <summary>
        /// Compares content and ignores modified flags. notifyCtrl_ goes through NotifyCtrl's own
        /// ==, the lists through UnorderedEqual, and the section names are part of the comparison.
        /// </summary>
        static public bool operator ==(SysProcSection_NTFY a, SysProcSection_NTFY b)
        {
            if ((Object)a == null && (Object)b == null)
                return true;
            if ((Object)a == null || (Object)b == null)
                return false;

            return a.sectionName_ == b.sectionName_
                && a.notifyMethod_ == b.notifyMethod_
                && a.notifyCtrl_ == b.notifyCtrl_
                && UnorderedEqual(a.tapContacts_, b.tapContacts_)
                && UnorderedEqual(a.pgrContacts_, b.pgrContacts_)
                && UnorderedEqual(a.smsContacts_, b.smsContacts_)
                && a.svrGroup_ == b.svrGroup_;
        }

        static public bool operator !=(SysProcSection_NTFY a, SysProcSection_NTFY b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Any SysProcSection_NTFY-derived object can match. Null fails the is test.
        /// </summary>
        override public bool Equals(object obj)
        {
            if (!(obj is SysProcSection_NTFY))
                return false;
            else
                return this == (SysProcSection_NTFY)obj;
        }

        /// <summary>
        /// XORs the field hashes, with each list contributing its own GetHashCode.
        /// </summary>
        override public int GetHashCode()
        {
            return sectionName_.GetHashCode()
                   ^ notifyMethod_.GetHashCode()
                   ^ notifyCtrl_.GetHashCode()
                   ^ tapContacts_.GetHashCode()
                   ^ pgrContacts_.GetHashCode()
                   ^ smsContacts_.GetHashCode()
                   ^ svrGroup_.GetHashCode();
        }
    }
}
