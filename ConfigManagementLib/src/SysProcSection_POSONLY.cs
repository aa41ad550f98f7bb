/*
 * Holds the single true/false value of the !POSONLY section. Parse reads it with ParseBool on the
 * line after the section name, and ToString writes it back with FormatBool, so those two helpers
 * must agree on the text form. Setting Flag to a different value marks the section modified;
 * Clone, ==, Equals and GetHashCode copy or compare only that one field.
 */
using ConfigManagementLib;
using ConfigManagementCommonCSLib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
   ///<summary> SysProcSection_POSONLY Class </summary> //================================
   // Class used to manage the !POSONLY section of the classic DataParameter.txt

   public class SysProcSection_POSONLY : SysProcSectionBase
   {

      //---Variables---

      private bool flag_;


      //--------------------------------------------------
      public SysProcSection_POSONLY ()
      {
         // Clear sets the flag to false, so a new section starts with the flag off.
         Clear ();
      }

     //--------------------------------------------------
      public SysProcSection_POSONLY (bool flag)
      {
         flag_ = flag;
      }

     //--------------------------------------------------
      public override string SectionName
      {
         get { return "!POSONLY"; }
      }

     //--------------------------------------------------
      internal override void Parse (string file, ref int offset)
      {
         ParseSectionName (file, ref offset);
         ParseNL (file, ref offset);

         // The value must be the whole of the next line: ParseBool reads it and ParseNL then
         // expects the line end.
         flag_ = ParseBool (file, ref offset);

         ParseNL (file, ref offset);
      }

     //--------------------------------------------------
      public override SysProcSectionBase Clone ()
      {
         return new SysProcSection_POSONLY (flag_);
      }

     //--------------------------------------------------
      public sealed override void Clear ()
      {
         flag_ = false;
      }

     //--------------------------------------------------
      public bool Flag
      {
         get { return flag_; }

         set
         {
            if (value != flag_)
            {
               flag_ = value;
               IsModified = true;
            }
         }
      }

     //--------------------------------------------------
      public override string ToString ()
      {
         return SectionName + "\n" +
                ConfigFormat.FormatBool (flag_) +
                "\n";
      }

     //--------------------------------------------------
      public static bool operator == (SysProcSection_POSONLY a, SysProcSection_POSONLY b)
      {
         // Casting to object keeps the null checks from calling this operator recursively; two
         // nulls are equal, one null is not.
         if ((object) a == null && (object) b == null) return true;
         if ((object) a == null || (object) b == null) return false;

         return a.flag_ == b.flag_;
      }

     //--------------------------------------------------
      public static bool operator != (SysProcSection_POSONLY a, SysProcSection_POSONLY b)
      {
         return !(a == b);
      }

     //--------------------------------------------------
      public override bool Equals (object obj)
      {
         // The is test is false for null, so Equals(null) returns false without reaching ==.
         if (!(obj is SysProcSection_POSONLY))
         {
            return false;
         }

         return (this == (SysProcSection_POSONLY) obj);
      }

     //--------------------------------------------------
      public override int GetHashCode ()
      {
         return this.flag_.GetHashCode ();
      }

   } // END class SysProcSection_POSONLY

} // END namespace ConfigManagementLib
