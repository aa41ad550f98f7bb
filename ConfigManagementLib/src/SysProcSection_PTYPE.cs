/*
 * Holds the single integer of the !PTYPE section, which can be set either as a plain int or from a
 * LorsaNor.ENUM_SUB_QUAL value converted to its integer. Parse reads one decimal integer on the
 * line after the section name, and ToString writes it back the same way. Changing LocSubQual marks
 * the section modified; Clone, ==, Equals and GetHashCode use only that field.
 */
using System;
using ConfigManagementLib;
using ConfigManagementCommonCSLib;
using LorsaNor;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
   ///<summary> SysProcSection_PTYPE Class </summary> //===============================
   // Class used to manage the !PTYPE section of the classic DataParameter.txt

   public class SysProcSection_PTYPE : SysProcSectionBase
   {

      //---Singletons---

      private int locSubQual_;


      //--------------------------------------------------
      public SysProcSection_PTYPE ()
      {
         Clear ();
      }

      //--------------------------------------------------
      public SysProcSection_PTYPE (int locSubQual)
      {
         locSubQual_ = locSubQual;
      }

     //--------------------------------------------------
      public SysProcSection_PTYPE (LorsaNor.ENUM_SUB_QUAL locSubQual)
      {
         // The enum value is stored as its underlying integer, so this constructor and the int one
         // give equal sections for matching numbers.
         locSubQual_ = Convert.ToInt32 (locSubQual);
      }

     //--------------------------------------------------
      public override string SectionName
      {
         get { return "!PTYPE"; }
      }

     //--------------------------------------------------
      internal override void Parse (string file, ref int offset)
      {
         ParseSectionName (file, ref offset);
         ParseNL (file, ref offset);

         // No range check is applied; any integer ParseInt accepts is stored.
         locSubQual_ = ParseInt (file, ref offset);

         ParseNL (file, ref offset);
      }

      //--------------------------------------------------
      public override SysProcSectionBase Clone ()
      {
         return new SysProcSection_PTYPE (locSubQual_);
      }

     //--------------------------------------------------
      public sealed override void Clear ()
      {
         // Zero is the value a section holds before anything is parsed or set.
         locSubQual_ = 0;
      }

     //--------------------------------------------------
      public int LocSubQual
      {
         get { return locSubQual_; }

         set
         {
            // The value is compared before assigning, so setting the same number again does not
            // mark the section modified.
            if (value != locSubQual_)
            {
               locSubQual_ = value;
               IsModified = true;
            }
         }
      }

     //--------------------------------------------------
      public override string ToString ()
      {
         return SectionName + "\n" +
                 locSubQual_.ToString() +
                "\n";
      }

     //--------------------------------------------------
      public static bool operator == (SysProcSection_PTYPE a, SysProcSection_PTYPE b)
      {
         // Casting to object keeps the null checks from invoking this operator again.
         if ((object) a == null && (object) b == null) return true;
         if ((object) a == null || (object) b == null) return false;

         return a.locSubQual_ == b.locSubQual_;
      }

     //--------------------------------------------------
      public static bool operator != (SysProcSection_PTYPE a, SysProcSection_PTYPE b)
      {
         return !(a == b);
      }

     //--------------------------------------------------
      public override bool Equals (object obj)
      {
         if (!(obj is SysProcSection_PTYPE))
         {
            return false;
         }

         return (this == (SysProcSection_PTYPE) obj);
      }

     //--------------------------------------------------
      public override int GetHashCode ()
      {
         // Equal values give equal hashes, matching ==.
         return locSubQual_.GetHashCode ();
      }

   } // END class SysProcSection_PTYPE

} // END namespace ConfigManagementLib
