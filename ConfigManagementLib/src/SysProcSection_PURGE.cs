/*
 * Holds the one unsigned 16-bit value of the !PURGE section. Parse reads it with ParseUShort on
 * the line after the section name, so the stored value always lies within 0 to 65535, and ToString
 * writes it back as a decimal number. Changing PurgeInterval marks the section modified, and
 * Clone, ==, Equals and GetHashCode all use this single field.
 */
using ConfigManagementLib;
using ConfigManagementCommonCSLib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
   ///<summary> SysProcSection_PURGE Class </summary> //=================================
   // Class used to manage the !PURGE section of the classic DataParameter.txt

   public class SysProcSection_PURGE : SysProcSectionBase
   {

      //---Singletons---

      ushort _purgeInterval;


      //--------------------------------------------------
      public SysProcSection_PURGE ()
      {
         Clear ();
      }

     //--------------------------------------------------
      public SysProcSection_PURGE (ushort purgeInterval)
      {
         _purgeInterval = purgeInterval;
      }

     //--------------------------------------------------
      public override string SectionName
      {
         get { return "!PURGE"; }
      }

     //--------------------------------------------------
      internal override void Parse (string file, ref int offset)
      {
         ParseSectionName (file, ref offset);
         ParseNL (file, ref offset);

         // Reading as ushort means the type itself bounds the value; no further range check is
         // made here.
         _purgeInterval = ParseUShort (file, ref offset);

         ParseNL (file, ref offset);
      }

      //--------------------------------------------------
      public override SysProcSectionBase Clone ()
      {
         return new SysProcSection_PURGE (_purgeInterval);
      }

     //--------------------------------------------------
      public sealed override void Clear ()
      {
          // A cleared section writes "0" on its value line.
          _purgeInterval = 0;
      }

     //--------------------------------------------------
      public ushort PurgeInterval
      {
          get { return _purgeInterval; }

         set
         {
            // Setting the same interval again leaves the modified state as it was.
            if (value != _purgeInterval)
            {
                _purgeInterval = value;
               IsModified = true;
            }
         }
      }

     //--------------------------------------------------
      public override string ToString ()
      {
         // For example a value of 300 gives the text "!PURGE\n300\n", which Parse reads back as
         // 300.
         return SectionName + "\n" +
                 _purgeInterval.ToString () +
                "\n";
      }

      //--------------------------------------------------
      public static bool operator == (SysProcSection_PURGE a, SysProcSection_PURGE b)
      {
         // Casting to object makes these reference null checks instead of recursive calls to this
         // operator.
         if ((object) a == null && (object) b == null) return true;
         if ((object) a == null || (object) b == null) return false;

         return a._purgeInterval == b._purgeInterval;
      }

     //--------------------------------------------------
      public static bool operator != (SysProcSection_PURGE a, SysProcSection_PURGE b)
      {
         return !(a == b);
      }

     //--------------------------------------------------
      public override bool Equals (object obj)
      {
         if (!(obj is SysProcSection_PURGE))
         {
            return false;
         }

         return (this == (SysProcSection_PURGE) obj);
      }

     //--------------------------------------------------
      public override int GetHashCode ()
      {
          return _purgeInterval.GetHashCode ();
      }

   } // END class SysProcSection_PURGE

} // END namespace ConfigManagementLib
