/*
 * Holds the power mode and warm-up value of the !PMODE section, reading them from the section text
 * in Parse and writing them back in the same layout in ToString. The mode is stored as
 * EnumPowerMode but appears in the file as one of two quoted names, and a warm-up number follows
 * on the same line only in POWER_CYCLE mode. Property setters mark the section modified only when
 * the value changes, and Clone, ==, Equals and GetHashCode all work on the same two fields.
 */
using ConfigManagementLib;
using ConfigManagementCommonCSLib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
   ///<summary> SysProcSection_PMODE Class </summary> //==================================
   // Class used to manage the !PMODE section of the classic DataParameter.txt

   public class SysProcSection_PMODE : SysProcSectionBase
   {
      //---Singletons---

      private EnumPowerMode powerMode_;

      private int pwrWarmUp_;

     //--------------------------------------------------
      public SysProcSection_PMODE ()
      {
         Clear ();
      }

     //--------------------------------------------------
      public SysProcSection_PMODE (EnumPowerMode powerMode, int pwrWarmUp)
      {
         powerMode_ = powerMode;
         pwrWarmUp_ = pwrWarmUp;
      }

     //--------------------------------------------------
      public override string SectionName
      {
         get { return "!PMODE"; }
      }

     //--------------------------------------------------
      internal override void Parse (string file, ref int offset)
      {
         ParseSectionName (file, ref offset);
         ParseNL (file, ref offset);

         string powerModeString = ParseQStr (file, ref offset);
         // Validate.CheckRange tests the name against the two allowed strings; the else branch
         // below relies on this and treats every other string as POWER_CYCLE.
         Validate.CheckRange <string> (powerModeString, new string[] { "ALWAYS_ON", "POWER_CYCLE" });

         if (powerModeString == "ALWAYS_ON")
         {
            powerMode_ = EnumPowerMode.ALWAYS_ON;
         }
         else
         {
            powerMode_ = EnumPowerMode.POWER_CYCLE;
         }

         // Reset first so that an ALWAYS_ON line, which carries no number, leaves warm-up at 0
         // rather than a value from an earlier parse.
         pwrWarmUp_ = 0;
         if (powerMode_ == EnumPowerMode.POWER_CYCLE)
         {
            // The comma and warm-up appear only in POWER_CYCLE lines; for example
            // "POWER_CYCLE",120 yields warm-up 120, while a value above 900 fails the range check.
            ParseComma (file, ref offset);
            pwrWarmUp_ = ParseInt (file, ref offset);
            Validate.CheckRange (pwrWarmUp_, 0, 900);
         }

         ParseNL (file, ref offset);
      }

      //--------------------------------------------------
        public override SysProcSectionBase Clone ()
        {
            return new SysProcSection_PMODE (powerMode_, pwrWarmUp_);
        }

      //--------------------------------------------------
      public sealed override void Clear ()
      {
         // These defaults match what Parse produces for an ALWAYS_ON line.
         powerMode_ = EnumPowerMode.ALWAYS_ON;
         pwrWarmUp_ = 0;
      }

     //--------------------------------------------------
      public EnumPowerMode PowerMode
      {
         get { return powerMode_; }

         set
         {
            if (value != powerMode_)
            {
               powerMode_ = value;
               IsModified = true;
            }
         }
      }

     //--------------------------------------------------
      public int PwrWarmUp
      {
         get { return pwrWarmUp_; }

         set
         {
            if (value != pwrWarmUp_)
            {
               pwrWarmUp_ = value;
               IsModified = true;
            }
         }
      }

     //--------------------------------------------------
      public override string ToString ()
      {
         string retVal = SectionName + "\n";

         if (powerMode_ == EnumPowerMode.ALWAYS_ON)
         {
            retVal += ConfigFormat.FormatQStr ("ALWAYS_ON");
         }
         else
         {
            retVal += ConfigFormat.FormatQStr ("POWER_CYCLE");
         }

         // Warm-up is written only for POWER_CYCLE, so a warm-up set while in ALWAYS_ON mode is
         // not in the text and parses back as 0.
         if (powerMode_ == EnumPowerMode.POWER_CYCLE)
         {
            retVal += "," + pwrWarmUp_.ToString ();
         }

         retVal += "\n";

         return retVal;
      }

     //--------------------------------------------------
      public static bool operator == (SysProcSection_PMODE a, SysProcSection_PMODE b)
      {
         // Casting to object makes these null tests compare references instead of calling this
         // operator again.
         if ((object) a == null && (object) b == null) return true;
         if ((object) a == null || (object) b == null) return false;

         bool retVal = a.pwrWarmUp_ == b.pwrWarmUp_ &&
                       a.powerMode_ == b.powerMode_;

         return retVal;
      }

     //--------------------------------------------------
      public static bool operator != (SysProcSection_PMODE a, SysProcSection_PMODE b)
      {
         return !(a == b);
      }

     //--------------------------------------------------
      public override bool Equals (object obj)
      {
         if (!(obj is SysProcSection_PMODE))
         {
            return false;
         }

         return (this == (SysProcSection_PMODE) obj);
      }

     //--------------------------------------------------
      public override int GetHashCode ()
      {
         // Built from the same two fields that == compares, so equal sections give equal hashes.
         return this.pwrWarmUp_.GetHashCode () ^ this.powerMode_.GetHashCode ();
      }

   } // END class SysProcSection_PMODE

} // END namespace ConfigManagementLib
