/*
 * Holds the !PUSHINET section: an address kept as free text, a port, and two transmit rates chosen
 * from a fixed list. Parse reads the address as raw characters up to the next comma and the other
 * three fields as integers, checking each as it goes, and ToString writes the four fields back
 * comma-separated on one line. The four-argument constructor and every setter apply the same
 * checks, so out-of-range values fail in Validate instead of being accepted silently. Setters mark
 * the section modified only when the value changes.
 */
using System;
using ConfigManagementLib;
using ConfigManagementCommonCSLib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
   ///<summary> SysProcSection_PUSHINET Class </summary> //===============================
   // Class used to manage the !PUSHINET section of the classic DataParameter.txt

   public class SysProcSection_PUSHINET : SysProcSectionBase
   {
      //---Singletons---

      private string ipAddress_;
      private int    portNumber_;
      private int    primaryTransmitRate_;
      private int    secondaryTransmitRate_;


     //--------------------------------------------------
      public SysProcSection_PUSHINET ()
      {
         Clear ();
      }

     //--------------------------------------------------
      public SysProcSection_PUSHINET (string ipAddress,
                                      int    portNumber,
                                      int    primaryTransmitRate,
                                      int    secondaryTransmitRate)
      {
         ipAddress_ = ipAddress;
         portNumber_ = portNumber;
         primaryTransmitRate_ = primaryTransmitRate;
         secondaryTransmitRate_ = secondaryTransmitRate;

         // A null address fails here when its Length is read; an address of up to 63 characters,
         // including an empty one, passes.
         Validate.CheckRange (ipAddress_.Length, 0, 63);
         Validate.CheckRange (portNumber_, 0, 65535);
         // A rate must equal one of the listed values exactly; a value between two entries, such
         // as 45, fails the check.
         Validate.CheckRange (primaryTransmitRate_, new int[] {0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400});
         Validate.CheckRange (secondaryTransmitRate_, new int[] {0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400});
      }

     //--------------------------------------------------
      public override string SectionName
      {
         get { return "!PUSHINET"; }
      }

     //--------------------------------------------------
      internal override void Parse (string file, ref int offset)
      {
         ParseSectionName (file, ref offset);
         ParseNL (file, ref offset);

         // The address is not quoted, so it ends at the next comma; the search runs on to the end
         // of the file rather than only this line, and throws only when no comma remains at all.
         int commaPos = file.IndexOf (',', offset);
         if (commaPos == -1)
         {
            throw new System.ArgumentException ("Missing comma");
         }

         // For example the line gw1,5000,60,300 gives the address "gw1" and leaves offset on the
         // comma, which ParseComma then consumes.
         ipAddress_ = file.Substring (offset, commaPos - offset);
         offset = commaPos;
         Validate.CheckRange (ipAddress_.Length, 0, 63);

         ParseComma (file, ref offset);

         portNumber_ = ParseInt (file, ref offset);
         Validate.CheckRange (portNumber_, 0, 65535);
         ParseComma (file, ref offset);

         primaryTransmitRate_ = ParseInt (file, ref offset);
         // This list holds the same set of values as the one used by the constructor and setters,
         // so any rate the parser accepts can also be set through PrimaryTransmitRate.
         Validate.CheckRange (primaryTransmitRate_, new int[] {0, 15, 30, 60, 120, 300, 900, 1800, 1800, 3600, 7200, 14400, 43200, 86400});
         ParseComma (file, ref offset);

         secondaryTransmitRate_ = ParseInt (file, ref offset);
         Validate.CheckRange (secondaryTransmitRate_, new int[] {0, 15, 30, 60, 120, 300, 900, 1800, 1800, 3600, 7200, 14400, 43200, 86400});
         ParseNL (file, ref offset);
      }

      //--------------------------------------------------
      public override SysProcSectionBase Clone ()
      {
         return new SysProcSection_PUSHINET (ipAddress_, portNumber_, primaryTransmitRate_, secondaryTransmitRate_);
      }

     //--------------------------------------------------
      public sealed override void Clear ()
      {
         // An empty address with zeros passes every constructor check, so Clone of a cleared
         // section does not fail validation.
         ipAddress_ = "";
         portNumber_ = 0;
         primaryTransmitRate_ = 0;
         secondaryTransmitRate_ = 0;
      }

     //--------------------------------------------------
      public string IPAddress
      {
         get { return ipAddress_; }

         set
         {
            // The check runs before the comparison, so an over-long or null address is rejected
            // and the stored address stays as it was.
            Validate.CheckRange (value.Length, 0, 63);

            if (value != ipAddress_)
            {
               ipAddress_ = value;
               IsModified = true;
            }
         }
      }

     //--------------------------------------------------
      public int PortNumber
      {
         get { return portNumber_; }

         set
         {
            Validate.CheckRange (value, 0, 65535);
            if (value != portNumber_)
            {
               portNumber_ = value;
               IsModified = true;
            }
         }
      }

     //--------------------------------------------------
      public int PrimaryTransmitRate
      {
         get { return primaryTransmitRate_; }

         set
         {
            Validate.CheckRange (value, new int[] {0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400});

            if (value != primaryTransmitRate_)
            {
               primaryTransmitRate_ = value;
               IsModified = true;
            }
         }
      }

     //--------------------------------------------------
      public int SecondaryTransmitRate
      {
         get { return secondaryTransmitRate_; }

         set
         {
            Validate.CheckRange (value, new int[] {0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400});

            if (value != secondaryTransmitRate_)
            {
               secondaryTransmitRate_ = value;
               IsModified = true;
            }
         }
      }

     //--------------------------------------------------
      public override string ToString ()
      {
         string retVal;

         // The address is written without quotes to match Parse, which takes raw text up to the
         // comma; an address containing a comma would therefore not read back the same.
         retVal = SectionName + "\n" +
                  ipAddress_ + "," +
                  portNumber_.ToString () + "," +
                  primaryTransmitRate_.ToString () + "," +
                  secondaryTransmitRate_.ToString () + "\n";

         return retVal;
      }

     //--------------------------------------------------
      public static bool operator == (SysProcSection_PUSHINET a, SysProcSection_PUSHINET b)
      {
         // Casting to object keeps the null checks from calling this operator again.
         if ((object) a == null && (object) b == null) return true;
         if ((object) a == null || (object) b == null) return false;

         bool retVal = a.ipAddress_ == b.ipAddress_ &&
                       a.portNumber_ == b.portNumber_ &&
                       a.primaryTransmitRate_ == b.primaryTransmitRate_ &&
                       a.secondaryTransmitRate_ == b.secondaryTransmitRate_;


         return retVal;
      }

     //--------------------------------------------------
      public static bool operator != (SysProcSection_PUSHINET a, SysProcSection_PUSHINET b)
      {
         return !(a == b);
      }

     //--------------------------------------------------
      public override bool Equals (object obj)
      {
         if (!(obj is SysProcSection_PUSHINET))
         {
            return false;
         }

         return (this == (SysProcSection_PUSHINET) obj);
      }

     //--------------------------------------------------
      public override int GetHashCode ()
      {
         // Uses the same four fields as ==, so equal sections hash alike.
         return this.ipAddress_.GetHashCode () ^ this.portNumber_.GetHashCode () ^
                this.primaryTransmitRate_.GetHashCode () ^ this.secondaryTransmitRate_.GetHashCode ();
      }

   } // END class SysProcSection_PUSHINET

} // END namespace ConfigManagementLib
