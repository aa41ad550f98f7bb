using ConfigManagementLib;
using ConfigManagementCommonCSLib;
using LorsaNor;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
   ///<summary> SysProcSection_PGR Class </summary> //===================================
   // Class used to manage the !PGR section of the classic DataParameter.txt

   public class SysProcSection_PGR : SysProcSectionBase
   {

      //---Singletons---
      private int  identifier_;
      private string label_;
      private int  retryTime_;
      private int  retryCount_;

      /// <summary>
      /// Pager entries in file order. Parse, Clear and the Pagers setter replace this list rather
      /// than emptying it, so a list taken earlier from the Pagers getter stops belonging to this
      /// section.
      /// </summary>
      private ModifiedList<Pager> pagers_ = new ModifiedList<Pager> ();



     //--------------------------------------------------
      public SysProcSection_PGR ()
      {
         // Starts from the empty state with the section flag cleared.
         Clear ();
      }

     //--------------------------------------------------
      public SysProcSection_PGR (int identifier,
                                 string label,
                                 int retryTime,
                                 int retryCount,
                                 ModifiedList <Pager> pagers)
      {
         identifier_ = identifier;
         label_ = label;
         retryTime_ = retryTime;
         retryCount_ = retryCount;
         
         // Each entry is rebuilt as a new Pager from the source one, so this section and the
         // caller's list never hold the same Pager objects.
         foreach (Pager pager in pagers)
         {
            pagers_.Add (new Pager (pager));
         }
         // The list flag is reset after filling, so a newly built section starts out unmodified.
         pagers_.IsModified = false;

         isModified_ = false;
      }

     //--------------------------------------------------
      public override string SectionName
      {
         get { return "!PGR"; }
      }

     //--------------------------------------------------
      internal override void Parse (string file, ref int offset)
      {
         // A fresh list is made first so pagers from an earlier parse are never carried over.
         pagers_ = new ModifiedList <Pager>();

         // Header line holds the identifier, quoted label, retry time and retry count, comma
         // separated. One line follows per pager with five quoted fields: label, phone number,
         // comm, pager ID, password.
         ParseSectionName (file, ref offset);
         ParseNL (file, ref offset);
         identifier_ = ParseInt (file, ref offset); ParseComma (file, ref offset);

         label_ = ParseQStr (file, ref offset); ParseComma (file, ref offset);

         retryTime_ = ParseInt (file, ref offset); ParseComma (file, ref offset);
         retryCount_ = ParseInt (file, ref offset); ParseNL (file, ref offset);

         // We are assuming here that if there isn't the correct number of pager entries
         // then the next line must be the start of the next section. This assumption is
         // fairly safe as this is the penultimate section in the file. If you add sections
         // after this one then you must update this is not be true.

         int pagerCount = 0;
         // The condition is checked first, so no pager line is read when the next section follows.
         while (offset != file.Length &&
                     file[offset] != '!' &&
                     pagerCount < 6)
         {
            string pagerLabel = ParseQStr (file, ref offset); ParseComma (file, ref offset);
            string phoneNumber = ParseQStr (file, ref offset); ParseComma (file, ref offset);
            string comm = ParseQStr (file, ref offset); ParseComma (file, ref offset);
            string pagerID = ParseQStr (file, ref offset); ParseComma (file, ref offset);
            string password = ParseQStr (file, ref offset); ParseNL (file, ref offset);

            pagers_.Add (new Pager (pagerLabel, phoneNumber, comm, pagerID, password));
            pagerCount++;

            // If the first character on the next line is '!' then we have hit the next section, so
            // we must be finished. Check than we haven't done too many already.

         }

         // The loop ends at the end of the text, at a line starting with '!', or after six
         // entries. The count is then checked against the range 0 to 5.
         Validate.CheckRange <int> (pagerCount, 0, 5);

         // Filling the list during parsing must not leave it flagged as a user change.
         pagers_.IsModified = false;
      }

      //--------------------------------------------------
      public sealed override void Clear ()
      {
         identifier_ = 0;
         label_ = "";
         retryTime_ = 0;
         retryCount_ = 0;

         // A new list replaces the old one, so lists already handed out are not emptied.
         pagers_ = new ModifiedList <Pager> ();

         isModified_ = false;

      }

        //--------------------------------------------------
        public override SysProcSectionBase Clone ()
        {
            // Goes through the copying constructor, so the clone gets its own Pager objects and
            // starts unmodified.
            return new SysProcSection_PGR(identifier_, label_, retryTime_, retryCount_, pagers_);
        }

        //--------------------------------------------------
        public override bool IsModified
        {
            get
            {
                // If the section is marked as modified or the list is marked as modified
                // then return a true. NOTE the list is not marked as modified if one of the
                // objects in the list is changed.
                bool modified = isModified_ || pagers_.IsModified;

                // If none of the list items are marked as modified we need to iterate through the
                // list to check the isModified flags.
                foreach (Pager pager in pagers_)
                {
                    modified |= pager.IsModified;
                }

                return modified;
            }

            // The value is pushed to the section, the list and every pager. Setting false
            // therefore clears all three levels, and the getter then reads false.
            set
            {
                isModified_ = value;
                pagers_.IsModified = value;

                // Iterate through the list setting all the flags;
                foreach (Pager pager in pagers_)
                {
                    pager.IsModified = value;
                }
            }
        }

        //--------------------------------------------------
        public int Identifier
        {
            get { return identifier_; }

            set
            {
                // Only a real change sets the flag. Assigning the current value leaves IsModified
                // alone.
                if (value != identifier_)
                {
                   identifier_ = value;
                   IsModified = true;
                }
            }
        }

        //--------------------------------------------------
        public string Label
        {
            get { return label_; }

            set
            {
                if (value != label_)
                {
                    label_ = value;
                    IsModified = true;
                }
            }
        }

        //--------------------------------------------------
        public int RetryTime
        {
            get { return retryTime_; }

            set
            {
                if (value != retryTime_)
                {
                    retryTime_ = value;
                    IsModified = true;
                }
            }
        }

        //--------------------------------------------------
        public int RetryCount
        {
            get { return retryCount_; }

            set
            {
                if (value != retryCount_)
                {
                   retryCount_ = value;
                   IsModified = true;
                }
            }
        }

      //--------------------------------------------------
      public ModifiedList <Pager> Pagers
      {
         get { return pagers_; }

         set
         {
            // This is a reference comparison. Assigning back the list from the getter does
            // nothing. Any other list, even one with equal entries, is copied and marks the
            // section modified.
            if (value != pagers_)
            {
               pagers_ = new ModifiedList <Pager> ();

               foreach (Pager pager in value)
               {
                  pagers_.Add (new Pager (pager));
               }
               IsModified = true;
            }
         }
      }

     //--------------------------------------------------
      public override string ToString ()
      {
        // Writes the same layout that Parse reads: the section name, the header line, then one
        // line per pager.
        string retVal = SectionName + "\n" +
                    identifier_.ToString () + "," +
                    ConfigFormat.FormatQStr (label_) + "," +
                    retryTime_.ToString () + "," +
                    retryCount_.ToString () + "\n";

        foreach (Pager pager in pagers_)
        {
            retVal += ConfigFormat.FormatQStr(pager.Label) + "," +
                ConfigFormat.FormatQStr(pager.PhoneNumber) + "," +
                ConfigFormat.FormatQStr(pager.Comm) + "," +
                ConfigFormat.FormatQStr(pager.PagerID) + "," +
                ConfigFormat.FormatQStr(pager.Password) + "\n";
        }

        return retVal;
      }

      //--------------------------------------------------
      public static bool operator == (SysProcSection_PGR a, SysProcSection_PGR b)
      {
         // The casts to object stop these null checks from calling this operator again.
         if ((object) a == null && (object) b == null) return true;
         if ((object) a == null || (object) b == null) return false;

         // Pagers are compared with UnorderedEqual, and the scalar fields must match exactly.
         // Modified flags play no part in equality.
         bool retVal = a.identifier_ == b.identifier_ &&
                       a.label_ == b.label_ &&
                       a.retryTime_ == b.retryTime_ &&
                       a.retryCount_ == b.retryCount_ &&
                       UnorderedEqual <Pager> (a.pagers_, b.pagers_);
         return retVal;
      }

     //--------------------------------------------------
      public static bool operator != (SysProcSection_PGR a, SysProcSection_PGR b)
      {
         return !(a == b);
      }

     //--------------------------------------------------
      public override bool Equals (object obj)
      {
         if (!(obj is SysProcSection_PGR))
         {
            return false;
         }

         return (this == (SysProcSection_PGR) obj);
      }

     //--------------------------------------------------
      public override int GetHashCode ()
      {
          return this.identifier_.GetHashCode() ^ this.label_.GetHashCode () ^
                 this.retryTime_.GetHashCode () ^ this.retryCount_.GetHashCode () ^
                 this.pagers_.GetHashCode ();
      }

   } // END class SysProcSection_PGR

} // END namespace ConfigManagementLib
