/*
 * Stores the !PPROP section as a set of bit flags held in one int. Parse reads a single decimal
 * integer and casts it to ParameterProperty, and ToString writes the underlying integer back, so
 * the flags round-trip as one number. The ParameterProperties setter marks the section modified
 * only on change, and equality and hashing work on the whole flag value.
 */
using System;
using ConfigManagementLib;
using ConfigManagementCommonCSLib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
   ///<summary> SysProcSection_PPROP Class </summary> //==================================
   // Class used to manage the !PPROP section of the classic DataParameter.txt
#pragma warning disable 162

   public class SysProcSection_PPROP : SysProcSectionBase
   {

      /// <summary>
      /// Each member is a single distinct bit from 0x0001 up to 0x4000000, so members can be
      /// combined with | and tested with &amp;; NONE is the empty set.
      /// </summary>
      [Flags] public enum ParameterProperty : int
      {
         NONE             = 0,
         SS_PROP_BLANK_DIST = 0x0001,
         SS_PROP_PURGE      = 0x0002,
         SS_PROP_ZFLOW      = 0x0004,
         SS_PROP_FLOW_CONV  = 0x0008,
         SS_PROP_ADJ_LEVEL  = 0x0010,
         SS_PROP_FLOW_CALC  = 0x0020,
         SS_PROP_AOUT       = 0x0040,
         SS_PROP_CVOL       = 0x0080,
         SS_PROP_SENAB      = 0x0100,
         SS_PROP_SPACE      = 0x0200,
         SS_PROP_EVENT      = 0x0400,
         SS_PROP_DEST       = 0x0800,
         SS_PROP_PH_CAL     = 0x1000,
         SS_PROP_CWAV       = 0x2000,
         SS_PROP_RSV        = 0x4000,
         SS_PROP_DINDX0     = 0x8000,
         SS_PROP_DINDX1    = 0x10000,
         SS_PROP_DIAG      = 0x20000,
         SS_PROP_PARAM0    = 0x40000,
         SS_PROP_ZFE       = 0x80000,
         SS_PROP_AIN      = 0x100000,
         SS_PROP_DOUT     = 0x200000,
         SS_PROP_DIN      = 0x400000,
         SS_PROP_COND     = 0x800000,
         SS_PROP_CFLOW   = 0x1000000,
         SS_PROP_RAIN    = 0x2000000,
         SS_PROP_VOLT    = 0x4000000
      }

      //---Singletons---

      private ParameterProperty _parameterProperties;



      //--------------------------------------------------
      public SysProcSection_PPROP ()
      {
         Clear ();
      }

     //--------------------------------------------------
      public SysProcSection_PPROP (ParameterProperty parameterProperties)
      {
        _parameterProperties = parameterProperties;
      }

     //--------------------------------------------------
      public override string SectionName
      {
         get { return "!PPROP"; }
      }

     //--------------------------------------------------
      internal override void Parse (string file, ref int offset)
      {
         ParseSectionName (file, ref offset);
         ParseNL (file, ref offset);

         // The cast keeps every bit of the parsed number, including bits that have no named
         // member; no check limits the value.
         _parameterProperties = (ParameterProperty)ParseInt (file, ref offset);

         ParseNL (file, ref offset);
      }

     //--------------------------------------------------
      public override SysProcSectionBase Clone ()
      {
         return new SysProcSection_PPROP (_parameterProperties);
      }

     //--------------------------------------------------
      public sealed override void Clear ()
      {
         // NONE is 0, so a cleared section writes "0" on its value line.
         _parameterProperties = ParameterProperty.NONE;
      }

   //--------------------------------------------------
      public ParameterProperty ParameterProperties
      {
         get { return _parameterProperties; }

        set
         {
            // Assigning the same set again leaves the modified state untouched.
            if (value != _parameterProperties)
            {
               _parameterProperties = value;
               IsModified = true;
            }
         }
      }

     //--------------------------------------------------
      public override string ToString ()
      {
          // Convert.ToInt32 yields the combined bit value, not member names; for example
          // SS_PROP_PURGE | SS_PROP_AOUT is 0x0002 | 0x0040 = 0x42 and is written as 66, which
          // Parse reads back as the same set.
          return SectionName + "\n" +
              Convert.ToInt32 (_parameterProperties).ToString() +
              "\n";
      }

//--------------------------------------------------
      public static bool operator == (SysProcSection_PPROP a, SysProcSection_PPROP b)
      {
         if ((object) a == null && (object) b == null) return true;
         if ((object) a == null || (object) b == null) return false;

         // Compares whole flag sets, so two sections are equal only when every bit matches.
         return a._parameterProperties == b._parameterProperties;
      }



      //--------------------------------------------------
      public static bool operator != (SysProcSection_PPROP a, SysProcSection_PPROP b)
      {
         return !(a == b);
      }



      //--------------------------------------------------
      public override bool Equals (object obj)
      {
         if (!(obj is SysProcSection_PPROP))
         {
            return false;
         }

         return (this == (SysProcSection_PPROP) obj);
      }



      //--------------------------------------------------
      public override int GetHashCode ()
      {
         return _parameterProperties.GetHashCode ();
      }

   } // END class SysProcSection_PPROP
#pragma warning restore 162
} // END namespace ConfigManagementLib
