/*
 * Holds the !PUSHIP section: a four-octet address kept as a byte array, a port, and two transmit
 * rates chosen from a fixed list. Parse reads the address in dotted decimal, checking each octet
 * before storing it, then the comma-separated port and rates, and ToString writes the same layout
 * back. The constructor and setters apply the same checks through Validate; setters mark the
 * section modified only when the new value differs. Because the address is an array, ownership
 * matters: Parse fills the current array in place, while Clear and Clone give a section a new one.
 */
using ConfigManagementLib;
using ConfigManagementCommonCSLib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
   ///<summary> SysProcSection_PUSHIP Class </summary> //================================
   // Class used to manage the !PUSHIP section of the classic DataParameter.txt

   public class SysProcSection_PUSHIP : SysProcSectionBase
   {

      //---Singletons---

      private byte [] ipAddress_ = new byte [4];
      private int     portNumber_;
      private int     primaryTransmitRate_;
      private int     secondaryTransmitRate_;


     //--------------------------------------------------
      public SysProcSection_PUSHIP ()
      {
         Clear ();
      }

     //--------------------------------------------------
      public SysProcSection_PUSHIP (byte [] ipAddress,
                                    int      portNumber,
                                    int      primaryTransmitRate,
                                    int      secondaryTransmitRate)
      {
         // The array is stored as given, not copied. Clone passes a copy of its array, so a clone
         // and its source do not share one array.
         ipAddress_ = ipAddress;
         portNumber_ = portNumber;
         primaryTransmitRate_ = primaryTransmitRate;
         secondaryTransmitRate_ = secondaryTransmitRate;

         // Anything but exactly four bytes is rejected, since the rest of the class indexes octets
         // 0 to 3 directly; a null array fails when Length is read.
         Validate.CheckRange (ipAddress_.Length, 4, 4);
         Validate.CheckRange (ipAddress_[0], (byte) 0, (byte) 255);
         Validate.CheckRange (ipAddress_[1], (byte) 0, (byte) 255);
         Validate.CheckRange (ipAddress_[2], (byte) 0, (byte) 255);
         Validate.CheckRange (ipAddress_[3], (byte) 0, (byte) 255);

         Validate.CheckRange (portNumber_, 0, 65535);
         Validate.CheckRange (primaryTransmitRate_, new int[] {0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400});
         Validate.CheckRange (secondaryTransmitRate_, new int[] {0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400});
      }

     //--------------------------------------------------
      public override string SectionName
      {
         get { return "!PUSHIP"; }
      }

     //--------------------------------------------------
      internal override void Parse (string file, ref int offset)
      {
         ParseSectionName (file, ref offset);
         ParseNL (file, ref offset);

         // Octets are written into the current array in place, so an array obtained earlier from
         // IPAddress or passed to the constructor sees the new values. Each is checked as an int
         // before the byte cast, so 300 fails the check instead of wrapping to 44.
         int z = ParseInt (file, ref offset); Validate.CheckRange (z, 0, 255); ipAddress_ [0] = (byte) z;
         ParseDot (file, ref offset);
         
         z = ParseInt (file, ref offset); Validate.CheckRange (z, 0, 255); ipAddress_ [1] = (byte) z;
         ParseDot (file, ref offset);
         
         z = ParseInt (file, ref offset); Validate.CheckRange (z, 0, 255); ipAddress_ [2] = (byte) z;
         ParseDot (file, ref offset);
         
         z = ParseInt (file, ref offset); Validate.CheckRange (z, 0, 255); ipAddress_ [3] = (byte) z;
         // The last octet is followed by a comma, not a dot, because the port comes next on the
         // same line.
         ParseComma (file, ref offset);

         portNumber_ = ParseInt (file, ref offset); Validate.CheckRange (portNumber_, 0, 65535);
         ParseComma (file, ref offset);

         // Same set of values as the constructor and setter lists, so any rate read here can also
         // be set through PrimaryTransmitRate.
         primaryTransmitRate_ = ParseInt (file, ref offset); Validate.CheckRange (primaryTransmitRate_, new int[] {0, 15, 30, 60, 120, 300, 900, 1800, 1800, 3600, 7200, 14400, 43200, 86400});
         ParseComma (file, ref offset);

         secondaryTransmitRate_ = ParseInt (file, ref offset); Validate.CheckRange (secondaryTransmitRate_, new int[] {0, 15, 30, 60, 120, 300, 900, 1800, 1800, 3600, 7200, 14400, 43200, 86400});
         ParseNL (file, ref offset);
      }

      //--------------------------------------------------
      public override SysProcSectionBase Clone ()
      {
         // The array is copied here so that a later in-place Parse of either section does not
         // change the other.
         return new SysProcSection_PUSHIP ((byte []) ipAddress_.Clone (), portNumber_, primaryTransmitRate_, secondaryTransmitRate_);
      }

     //--------------------------------------------------
      public sealed override void Clear ()
      {
         // A new array is allocated rather than zeroing the old one, so an array handed out
         // earlier by IPAddress keeps its octets.
         ipAddress_ = new byte [4];
         portNumber_ = 0;
         primaryTransmitRate_ = 0;
         secondaryTransmitRate_ = 0;
      }

     //--------------------------------------------------
      public byte [] IPAddress
      {
         get { return ipAddress_; }

         set
         {
            Validate.CheckRange (value.Length, 4, 4);
            Validate.CheckRange (value[0], (byte) 0, (byte) 255);
            Validate.CheckRange (value[1], (byte) 0, (byte) 255);
            Validate.CheckRange (value[2], (byte) 0, (byte) 255);
            Validate.CheckRange (value[3], (byte) 0, (byte) 255);

            // Arrays compare by reference here, so assigning a new array with the same octets
            // still marks the section modified, while changing the array returned by the getter
            // and assigning it back does not.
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

         // The octets are joined by dots and the last is followed by a comma, then the port and
         // the two rates, comma-separated and ending in a newline, which is the layout Parse
         // expects.
         retVal = SectionName + "\n" +
                  ipAddress_[0].ToString () + "." +
                  ipAddress_[1].ToString () + "." +
                  ipAddress_[2].ToString () + "." +
                  ipAddress_[3].ToString () + "," +
                  portNumber_.ToString () + "," +
                  primaryTransmitRate_.ToString () + "," +
                  secondaryTransmitRate_.ToString () + "\n";

         return retVal;
      }

      //--------------------------------------------------
      public static bool operator == (SysProcSection_PUSHIP a, SysProcSection_PUSHIP b)
      {
         if ((object) a == null && (object) b == null) return true;
         if ((object) a == null || (object) b == null) return false;

         bool retVal = true;

         // Octets are compared by value, unlike the reference test in the IPAddress setter, so two
         // sections with separate arrays holding the same octets are equal.
         for (int i = 0; i < 4; i++)
         {
            retVal &= a.ipAddress_[i] == b.ipAddress_[i];
         }

         retVal = retVal &&
                  a.portNumber_ == b.portNumber_ &&
                  a.primaryTransmitRate_ == b.primaryTransmitRate_ &&
                  a.secondaryTransmitRate_ == b.secondaryTransmitRate_;


         return retVal;
      }

     //--------------------------------------------------
      public static bool operator != (SysProcSection_PUSHIP a, SysProcSection_PUSHIP b)
      {
         return !(a == b);
      }

     //--------------------------------------------------
      public override bool Equals (object obj)
      {
         if (!(obj is SysProcSection_PUSHIP))
         {
            return false;
         }

         return (this == (SysProcSection_PUSHIP) obj);
      }

     //--------------------------------------------------
      public override int GetHashCode ()
      {
         // The four octets are packed into one int, for example 1,2,3,4 becomes 0x01020304, and
         // XORed with the other field hashes, so sections equal under == hash alike.
         return ((ipAddress_[0] << 24) | (ipAddress_[1] << 16) | (ipAddress_[2] << 8) | ipAddress_[3]) ^ this.portNumber_.GetHashCode () ^
                this.primaryTransmitRate_.GetHashCode () ^ this.secondaryTransmitRate_.GetHashCode ();
      }

   } // END class SysProcSection_PUSHIP

} // END namespace ConfigManagementLib
