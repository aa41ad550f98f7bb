/*
 * Defines five configuration sections. Each one reads itself from text and writes itself back as a
 * header line naming the section, followed by one line of comma-separated values. Parse reads from
 * a shared string, passing the offset by ref from helper to helper, so each read starts where the
 * previous one stopped. ToString emits the same layout. Property setters raise IsModified only on
 * a real change, Clone copies every field into a new instance, and equality and hashing go field
 * by field. In the FLUME section, the flume type chooses which size field is read and written.
 */
using System;
using ConfigManagementValidateLib;
using ConfigManagementCommonCSLib;

namespace ConfigManagementLib
{
  // ******************************************************

  public class SysProcSection_FLC : SysProcSectionBase
  {
    // Variables
    private int major_;
    /// <summary>
    /// minor_ and micro_ sit beside major_. The three are always parsed, written, cloned, compared
    /// and hashed as a triple, in the order major, minor, micro.
    /// </summary>
    private int minor_;
    private int micro_;

    /// <summary>
    /// Starts from Clear's zeros. Clear is sealed in this class, so the call always runs this
    /// class's version.
    /// </summary>
    public SysProcSection_FLC()
    {
      this.Clear();
    }

    /// <summary>
    /// Assigns the three parts directly, without calling Clear or touching IsModified.
    /// </summary>
    public SysProcSection_FLC(int major, int minor, int micro)
    {
      this.major_ = major;
      this.minor_ = minor;
      this.micro_ = micro;
    }

    //**************//
    public override string SectionName
    {
      get
      {
        // The header text that Parse expects and ToString writes; the leading '!' is part of the
        // name.
        return "!FLC";
      }
    }

    //**************//
    internal override void Parse(string file, ref int offset)
    {
      // Expected text is the header line, then one line such as 1,2,3. The reads below must follow
      // the order ToString writes, or values land in the wrong parts. Parse sets the fields
      // directly and does not raise IsModified.
      ParseSectionName(file, ref offset);
      ParseNL(file, ref offset);

      // Each helper reads at offset and moves offset on, so the comma and newline reads between
      // the numbers must stay exactly in this sequence.
      this.major_ = ParseInt(file, ref offset);
      ParseComma(file, ref offset);
      this.minor_ = ParseInt(file, ref offset);
      ParseComma(file, ref offset);
      this.micro_ = ParseInt(file, ref offset);
      ParseNL(file, ref offset);
    }

    /// <summary>
    /// Builds the copy through the three-argument constructor, which takes only the version parts;
    /// this instance's IsModified is not passed along.
    /// </summary>
    public override SysProcSectionBase Clone()
    {
      return new SysProcSection_FLC(this.major_, this.minor_, this.micro_);
    }

    //**************//
    public sealed override void Clear()
    {
      // Resets every part to zero and leaves IsModified as it was.
      this.major_ = 0;
      this.minor_ = 0;
      this.micro_ = 0;
    }

    //**************//
    public int Major
    {
      get
      {
        return this.major_;
      }
      set
      {
        // Because of this guard, assigning the current value leaves IsModified untouched. The
        // setter only ever sets the flag to true, never back to false.
        if (value != this.major_)
        {
          this.major_ = value;
          IsModified = true;
        }
      }
    }

    /// <summary>
    /// Minor and Micro use the same change-only guard as Major, so a caller can set all three
    /// without raising IsModified when nothing differs.
    /// </summary>
    public int Minor
    {
      get
      {
        return this.minor_;
      }
      set
      {
        if (value != this.minor_)
        {
          this.minor_ = value;
          IsModified = true;
        }
      }
    }

    public int Micro
    {
      get
      {
        return this.micro_;
      }
      set
      {
        if (value != this.micro_)
        {
          this.micro_ = value;
          IsModified = true;
        }
      }
    }

    //**************//
    public override string ToString()
    {
      // For parts 1, 2 and 3 this gives "!FLC\n1,2,3\n", the same layout Parse reads.
      return SectionName + "\n" +
          this.major_.ToString() + "," + this.minor_.ToString() + "," + this.micro_.ToString() +
          "\n";
    }

    //**************//
    public static bool operator ==(SysProcSection_FLC a, SysProcSection_FLC b)
    {
      // If both are null, or both are same instance, return true.
      if (System.Object.ReferenceEquals(a, b))
      {
        return true;
      }

      // If one is null, but not both, return false.
      if (((object)a == null) || ((object)b == null))
      {
        return false;
      }

      // Both references are non-null here. The object casts above keep the null test from calling
      // this operator again. Equality is by value of all three parts, not by identity.
      return
         a.major_ == b.major_ &&
         a.minor_ == b.minor_ &&
         a.micro_ == b.micro_;
    }

    public static bool operator !=(SysProcSection_FLC a, SysProcSection_FLC b)
    {
      // Defined as the negation of ==, so the two operators can never disagree.
      return !(a == b);
    }

    override public bool Equals(object obj)
    {
      // If parameter is null return false.
      if (obj == null)
      {
        return false;
      }

      // If parameter cannot be cast to SysProcSection_FLC return false.
      SysProcSection_FLC p = obj as SysProcSection_FLC;
      // The object cast makes this a plain reference null test instead of a call to the overloaded
      // ==. The as cast yields null for any object that is not a SysProcSection_FLC.
      if ((object)p == null)
      {
        return false;
      }

      // Return true if the fields match:
      return (this == p);
    }

    //**************//
    override public int GetHashCode()
    {
      // XOR of the three values. An int hashes to its own value, so 1,2,3 gives 1^2^3 = 0, and
      // 3,2,1 gives the same, because order is lost. Equal sections always hash alike, and Equals
      // decides between colliding ones.
      return
         this.major_.GetHashCode() ^
         this.minor_.GetHashCode() ^
         this.micro_.GetHashCode();
    }
  }

  // ******************************************************

  public class SysProcSection_FLUME : SysProcSectionBase
  {
    // Variables
    private EnumFlumeType flumeType_;
    /// <summary>
    /// flumeType_ chooses which one of the seven size fields below is parsed and written. The other
    /// six keep their values but never appear in the text.
    /// </summary>
    private EnumFlumeParshData parshData_;
    private EnumFlumePalBowData palBowData_;
    private EnumFlumeHData hData_;
    private EnumFlumeLlagcoData llagcoData_;
    private EnumFlumeTrapData trapData_;
    private EnumFlumeHSData hsData_;
    private EnumFlumeHLData hlData_;

    public SysProcSection_FLUME()
    {
      this.Clear();
    }

    /// <summary>
    /// Takes a value for every size field, not only the one the type selects, so Clone can carry
    /// inactive fields across unchanged.
    /// </summary>
    public SysProcSection_FLUME(EnumFlumeType flumeType,
       EnumFlumeParshData parshData,
       EnumFlumePalBowData palBowData,
       EnumFlumeHData hData,
       EnumFlumeLlagcoData llagcoData,
       EnumFlumeTrapData trapData,
       EnumFlumeHSData hsData,
       EnumFlumeHLData hlData)
    {
      this.flumeType_ = flumeType;
      this.parshData_ = parshData;
      this.palBowData_ = palBowData;
      this.hData_ = hData;
      this.llagcoData_ = llagcoData;
      this.trapData_ = trapData;
      this.hsData_ = hsData;
      this.hlData_ = hlData;
    }

    //**************//
    public override string SectionName
    {
      get
      {
        // Header text matched by Parse and written first by ToString.
        return "!FLUME";
      }
    }

    //**************//
    internal override void Parse(string file, ref int offset)
    {
      // After the header comes one line: a type name, a comma, and a size valid for that type,
      // both read with ParseQStr, for example the type PARSH and the size 3in.
      ParseSectionName(file, ref offset);
      ParseNL(file, ref offset);

      string flumeType_str = this.ParseQStr(file, ref offset);
      // The text spells PAL-BOW with a hyphen, while the enum member is PALBOW. The string list
      // checked here and the if-chain below must stay in step, because the final else maps any
      // string that passes the check and misses every earlier test to HL.
      Validate.CheckRange<string>(flumeType_str, new string[] { "PARSH", "PAL-BOW", "H", "LLAGCO", "TRAP", "HS", "HL" });
      if (flumeType_str == "PARSH") this.flumeType_ = EnumFlumeType.PARSH;
      else if (flumeType_str == "PAL-BOW") this.flumeType_ = EnumFlumeType.PALBOW;
      else if (flumeType_str == "H") this.flumeType_ = EnumFlumeType.H;
      else if (flumeType_str == "LLAGCO") this.flumeType_ = EnumFlumeType.LLAGCO;
      else if (flumeType_str == "TRAP") this.flumeType_ = EnumFlumeType.TRAP;
      else if (flumeType_str == "HS") this.flumeType_ = EnumFlumeType.HS;
      else this.flumeType_ = EnumFlumeType.HL;
      // The comma is consumed before branching, so only the size read differs between flume types.
      ParseComma(file, ref offset);

      // Only the chosen type's size field is assigned. The other six keep whatever they held
      // before Parse, whether from Clear, the constructor or earlier property writes.
      if (this.flumeType_ == EnumFlumeType.PARSH)
      {
        string parshData_str = this.ParseQStr(file, ref offset);
        // Inch sizes run from 1in to 36in and foot sizes from 4ft to 12ft. Strings such as 6in and
        // 6ft are distinct entries, and 12ft is reached through the final else.
        Validate.CheckRange<string>(parshData_str, new string[] { "1in", "2in", "3in", "6in", "9in", "12in", "18in", "24in", "36in", "4ft", "5ft", "6ft", "8ft", "10ft", "12ft" });
        if (parshData_str == "1in") this.parshData_ = EnumFlumeParshData.PD1IN;
        else if (parshData_str == "2in") this.parshData_ = EnumFlumeParshData.PD2IN;
        else if (parshData_str == "3in") this.parshData_ = EnumFlumeParshData.PD3IN;
        else if (parshData_str == "6in") this.parshData_ = EnumFlumeParshData.PD6IN;
        else if (parshData_str == "9in") this.parshData_ = EnumFlumeParshData.PD9IN;
        else if (parshData_str == "12in") this.parshData_ = EnumFlumeParshData.PD12IN;
        else if (parshData_str == "18in") this.parshData_ = EnumFlumeParshData.PD18IN;
        else if (parshData_str == "24in") this.parshData_ = EnumFlumeParshData.PD24IN;
        else if (parshData_str == "36in") this.parshData_ = EnumFlumeParshData.PD36IN;
        else if (parshData_str == "4ft") this.parshData_ = EnumFlumeParshData.PD4FT;
        else if (parshData_str == "5ft") this.parshData_ = EnumFlumeParshData.PD5FT;
        else if (parshData_str == "6ft") this.parshData_ = EnumFlumeParshData.PD6FT;
        else if (parshData_str == "8ft") this.parshData_ = EnumFlumeParshData.PD8FT;
        else if (parshData_str == "10ft") this.parshData_ = EnumFlumeParshData.PD10FT;
        else this.parshData_ = EnumFlumeParshData.PD12FT;
      }
      else if (this.flumeType_ == EnumFlumeType.PALBOW)
      {
        string palBowData_str = this.ParseQStr(file, ref offset);
        // Twelve sizes are allowed. 48in, the last, is the one handled by the final else.
        Validate.CheckRange<string>(palBowData_str, new string[] { "4in", "6in", "8in", "10in", "12in", "15in", "18in", "21in", "24in", "27in", "30in", "48in" });
        if (palBowData_str == "4in") this.palBowData_ = EnumFlumePalBowData.PBD4IN;
        else if (palBowData_str == "6in") this.palBowData_ = EnumFlumePalBowData.PBD6IN;
        else if (palBowData_str == "8in") this.palBowData_ = EnumFlumePalBowData.PBD8IN;
        else if (palBowData_str == "10in") this.palBowData_ = EnumFlumePalBowData.PBD10IN;
        else if (palBowData_str == "12in") this.palBowData_ = EnumFlumePalBowData.PBD12IN;
        else if (palBowData_str == "15in") this.palBowData_ = EnumFlumePalBowData.PBD15IN;
        else if (palBowData_str == "18in") this.palBowData_ = EnumFlumePalBowData.PBD18IN;
        else if (palBowData_str == "21in") this.palBowData_ = EnumFlumePalBowData.PBD21IN;
        else if (palBowData_str == "24in") this.palBowData_ = EnumFlumePalBowData.PBD24IN;
        else if (palBowData_str == "27in") this.palBowData_ = EnumFlumePalBowData.PBD27IN;
        else if (palBowData_str == "30in") this.palBowData_ = EnumFlumePalBowData.PBD30IN;
        else this.palBowData_ = EnumFlumePalBowData.PBD48IN;
      }
      else if (this.flumeType_ == EnumFlumeType.H)
      {
        string hData_str = this.ParseQStr(file, ref offset);
        // The if-chain compares whole strings exactly, so a spelling such as 0.750ft matches none
        // of its tests even though it denotes a listed size.
        Validate.CheckRange<string>(hData_str, new string[] { "0.5ft", "0.75ft", "1ft", "1.5ft", "2ft", "2.5ft", "3ft", "4.5ft" });
        if (hData_str == "0.5ft") this.hData_ = EnumFlumeHData.HD0_5FT;
        else if (hData_str == "0.75ft") this.hData_ = EnumFlumeHData.HD0_75FT;
        else if (hData_str == "1ft") this.hData_ = EnumFlumeHData.HD1FT;
        else if (hData_str == "1.5ft") this.hData_ = EnumFlumeHData.HD1_5FT;
        else if (hData_str == "2ft") this.hData_ = EnumFlumeHData.HD2FT;
        else if (hData_str == "2.5ft") this.hData_ = EnumFlumeHData.HD2_5FT;
        else if (hData_str == "3ft") this.hData_ = EnumFlumeHData.HD3FT;
        else this.hData_ = EnumFlumeHData.HD4_5FT;
      }
      else if (this.flumeType_ == EnumFlumeType.LLAGCO)
      {
        string llagcoData_str = this.ParseQStr(file, ref offset);
        // Ten sizes are allowed. This list lacks the 27in and 48in that PAL-BOW accepts, and 30in
        // falls to the final else.
        Validate.CheckRange<string>(llagcoData_str, new string[] { "4in", "6in", "8in", "10in", "12in", "15in", "18in", "21in", "24in", "30in" });
        if (llagcoData_str == "4in") this.llagcoData_ = EnumFlumeLlagcoData.LD4IN;
        else if (llagcoData_str == "6in") this.llagcoData_ = EnumFlumeLlagcoData.LD6IN;
        else if (llagcoData_str == "8in") this.llagcoData_ = EnumFlumeLlagcoData.LD8IN;
        else if (llagcoData_str == "10in") this.llagcoData_ = EnumFlumeLlagcoData.LD10IN;
        else if (llagcoData_str == "12in") this.llagcoData_ = EnumFlumeLlagcoData.LD12IN;
        else if (llagcoData_str == "15in") this.llagcoData_ = EnumFlumeLlagcoData.LD15IN;
        else if (llagcoData_str == "18in") this.llagcoData_ = EnumFlumeLlagcoData.LD18IN;
        else if (llagcoData_str == "21in") this.llagcoData_ = EnumFlumeLlagcoData.LD21IN;
        else if (llagcoData_str == "24in") this.llagcoData_ = EnumFlumeLlagcoData.LD24IN;
        else this.llagcoData_ = EnumFlumeLlagcoData.LD30IN;
      }
      else if (this.flumeType_ == EnumFlumeType.TRAP)
      {
        string trapData_str = this.ParseQStr(file, ref offset);
        // Four named trap forms are allowed, with XLG60V as the final else case.
        Validate.CheckRange<string>(trapData_str, new string[] { "LG60V", "2in45WSC", "12in45SRC", "XLG60V" });
        if (trapData_str == "LG60V") this.trapData_ = EnumFlumeTrapData.TDLG60V;
        else if (trapData_str == "2in45WSC") this.trapData_ = EnumFlumeTrapData.TD2IN45WSC;
        else if (trapData_str == "12in45SRC") this.trapData_ = EnumFlumeTrapData.TD12IN45SRC;
        else this.trapData_ = EnumFlumeTrapData.TDXLG60V;
      }
      else if (this.flumeType_ == EnumFlumeType.HS)
      {
        string hsData_str = this.ParseQStr(file, ref offset);
        Validate.CheckRange<string>(hsData_str, new string[] { "0.4ft", "0.6ft", "0.8ft", "1ft" });
        if (hsData_str == "0.4ft") this.hsData_ = EnumFlumeHSData.HSD0_4FT;
        else if (hsData_str == "0.6ft") this.hsData_ = EnumFlumeHSData.HSD0_6FT;
        else if (hsData_str == "0.8ft") this.hsData_ = EnumFlumeHSData.HSD0_8FT;
        else this.hsData_ = EnumFlumeHSData.HSD1FT;
      }
      else
      {
        string hlData_str = this.ParseQStr(file, ref offset);
        // HL has a single allowed size, so after the check the field is set to HLD4FT without
        // comparing the string.
        Validate.CheckRange<string>(hlData_str, new string[] { "4ft" });
        this.hlData_ = EnumFlumeHLData.HLD4FT;
      }
      // The closing newline is read once, after whichever branch ran.
      ParseNL(file, ref offset);
    }

    public override SysProcSectionBase Clone()
    {
      // Copies all eight fields, including inactive size fields, so the clone compares equal to
      // this instance under ==.
      return new SysProcSection_FLUME(this.flumeType_, this.parshData_, this.palBowData_, this.hData_, this.llagcoData_, this.trapData_, this.hsData_, this.hlData_);
    }

    //**************//
    public sealed override void Clear()
    {
      // Resets to a PARSH flume. Each size field gets the first value of its Parse list, except
      // trapData_, which takes TD12IN45SRC, the third. IsModified is left as it was.
      this.flumeType_ = EnumFlumeType.PARSH;
      this.parshData_ = EnumFlumeParshData.PD1IN;
      this.palBowData_ = EnumFlumePalBowData.PBD4IN;
      this.hData_ = EnumFlumeHData.HD0_5FT;
      this.llagcoData_ = EnumFlumeLlagcoData.LD4IN;
      this.trapData_ = EnumFlumeTrapData.TD12IN45SRC;
      this.hsData_ = EnumFlumeHSData.HSD0_4FT;
      this.hlData_ = EnumFlumeHLData.HLD4FT;
    }

    //**************//
    public EnumFlumeType FlumeType
    {
      get
      {
        return this.flumeType_;
      }
      set
      {
        // Changing the type leaves every size field alone. The size written afterwards is whatever
        // the new type's field already held.
        if (value != this.flumeType_)
        {
          this.flumeType_ = value;
          IsModified = true;
        }
      }
    }

    /// <summary>
    /// Each size property stores its value even when FlumeType names another type. Such a value is
    /// kept, cloned and compared, but ToString writes it only once the type matches.
    /// </summary>
    public EnumFlumeParshData ParshData
    {
      get
      {
        return this.parshData_;
      }
      set
      {
        if (value != this.parshData_)
        {
          this.parshData_ = value;
          IsModified = true;
        }
      }
    }

    public EnumFlumePalBowData PalBowData
    {
      get
      {
        return this.palBowData_;
      }
      set
      {
        if (value != this.palBowData_)
        {
          this.palBowData_ = value;
          IsModified = true;
        }
      }
    }

    public EnumFlumeHData HData
    {
      get
      {
        return this.hData_;
      }
      set
      {
        if (value != this.hData_)
        {
          this.hData_ = value;
          IsModified = true;
        }
      }
    }

    public EnumFlumeLlagcoData LLAGCOData
    {
      get
      {
        return this.llagcoData_;
      }
      set
      {
        if (value != this.llagcoData_)
        {
          this.llagcoData_ = value;
          IsModified = true;
        }
      }
    }

    public EnumFlumeTrapData TrapData
    {
      get
      {
        return this.trapData_;
      }
      set
      {
        if (value != this.trapData_)
        {
          this.trapData_ = value;
          IsModified = true;
        }
      }
    }

    public EnumFlumeHSData HSData
    {
      get
      {
        return this.hsData_;
      }
      set
      {
        if (value != this.hsData_)
        {
          this.hsData_ = value;
          IsModified = true;
        }
      }
    }

    public EnumFlumeHLData HLData
    {
      get
      {
        return this.hlData_;
      }
      set
      {
        if (value != this.hlData_)
        {
          this.hlData_ = value;
          IsModified = true;
        }
      }
    }

    //**************//
    public override string ToString()
    {
      // For PALBOW with PBD15IN this builds the header and a newline, the FormatQStr form of
      // PAL-BOW, a comma, the FormatQStr form of 15in, and a final newline.
      string ret = SectionName + "\n";
      if (this.flumeType_ == EnumFlumeType.PARSH) ret += ConfigFormat.FormatQStr("PARSH");
      else if (this.flumeType_ == EnumFlumeType.PALBOW) ret += ConfigFormat.FormatQStr("PAL-BOW");
      else if (this.flumeType_ == EnumFlumeType.H) ret += ConfigFormat.FormatQStr("H");
      else if (this.flumeType_ == EnumFlumeType.LLAGCO) ret += ConfigFormat.FormatQStr("LLAGCO");
      else if (this.flumeType_ == EnumFlumeType.TRAP) ret += ConfigFormat.FormatQStr("TRAP");
      else if (this.flumeType_ == EnumFlumeType.HS) ret += ConfigFormat.FormatQStr("HS");
      else ret += ConfigFormat.FormatQStr("HL");
      // The separator is written once, before the type-specific size, mirroring the single
      // ParseComma in Parse.
      ret += ",";

      // The spellings written here must match the lists Parse accepts, or a written section would
      // not read back.
      if (this.flumeType_ == EnumFlumeType.PARSH)
      {
        if (this.parshData_ == EnumFlumeParshData.PD1IN) ret += ConfigFormat.FormatQStr("1in");
        else if (this.parshData_ == EnumFlumeParshData.PD2IN) ret += ConfigFormat.FormatQStr("2in");
        else if (this.parshData_ == EnumFlumeParshData.PD3IN) ret += ConfigFormat.FormatQStr("3in");
        else if (this.parshData_ == EnumFlumeParshData.PD6IN) ret += ConfigFormat.FormatQStr("6in");
        else if (this.parshData_ == EnumFlumeParshData.PD9IN) ret += ConfigFormat.FormatQStr("9in");
        else if (this.parshData_ == EnumFlumeParshData.PD12IN) ret += ConfigFormat.FormatQStr("12in");
        else if (this.parshData_ == EnumFlumeParshData.PD18IN) ret += ConfigFormat.FormatQStr("18in");
        else if (this.parshData_ == EnumFlumeParshData.PD24IN) ret += ConfigFormat.FormatQStr("24in");
        else if (this.parshData_ == EnumFlumeParshData.PD36IN) ret += ConfigFormat.FormatQStr("36in");
        else if (this.parshData_ == EnumFlumeParshData.PD4FT) ret += ConfigFormat.FormatQStr("4ft");
        else if (this.parshData_ == EnumFlumeParshData.PD5FT) ret += ConfigFormat.FormatQStr("5ft");
        else if (this.parshData_ == EnumFlumeParshData.PD6FT) ret += ConfigFormat.FormatQStr("6ft");
        else if (this.parshData_ == EnumFlumeParshData.PD8FT) ret += ConfigFormat.FormatQStr("8ft");
        else if (this.parshData_ == EnumFlumeParshData.PD10FT) ret += ConfigFormat.FormatQStr("10ft");
        else ret += ConfigFormat.FormatQStr("12ft");
      }
      else if (this.flumeType_ == EnumFlumeType.PALBOW)
      {
        if (this.palBowData_ == EnumFlumePalBowData.PBD4IN) ret += ConfigFormat.FormatQStr("4in");
        else if (this.palBowData_ == EnumFlumePalBowData.PBD6IN) ret += ConfigFormat.FormatQStr("6in");
        else if (this.palBowData_ == EnumFlumePalBowData.PBD8IN) ret += ConfigFormat.FormatQStr("8in");
        else if (this.palBowData_ == EnumFlumePalBowData.PBD10IN) ret += ConfigFormat.FormatQStr("10in");
        else if (this.palBowData_ == EnumFlumePalBowData.PBD12IN) ret += ConfigFormat.FormatQStr("12in");
        else if (this.palBowData_ == EnumFlumePalBowData.PBD15IN) ret += ConfigFormat.FormatQStr("15in");
        else if (this.palBowData_ == EnumFlumePalBowData.PBD18IN) ret += ConfigFormat.FormatQStr("18in");
        else if (this.palBowData_ == EnumFlumePalBowData.PBD21IN) ret += ConfigFormat.FormatQStr("21in");
        else if (this.palBowData_ == EnumFlumePalBowData.PBD24IN) ret += ConfigFormat.FormatQStr("24in");
        else if (this.palBowData_ == EnumFlumePalBowData.PBD27IN) ret += ConfigFormat.FormatQStr("27in");
        else if (this.palBowData_ == EnumFlumePalBowData.PBD30IN) ret += ConfigFormat.FormatQStr("30in");
        else ret += ConfigFormat.FormatQStr("48in");
      }
      else if (this.flumeType_ == EnumFlumeType.H)
      {
        if (this.hData_ == EnumFlumeHData.HD0_5FT) ret += ConfigFormat.FormatQStr("0.5ft");
        else if (this.hData_ == EnumFlumeHData.HD0_75FT) ret += ConfigFormat.FormatQStr("0.75ft");
        else if (this.hData_ == EnumFlumeHData.HD1FT) ret += ConfigFormat.FormatQStr("1ft");
        else if (this.hData_ == EnumFlumeHData.HD1_5FT) ret += ConfigFormat.FormatQStr("1.5ft");
        else if (this.hData_ == EnumFlumeHData.HD2FT) ret += ConfigFormat.FormatQStr("2ft");
        else if (this.hData_ == EnumFlumeHData.HD2_5FT) ret += ConfigFormat.FormatQStr("2.5ft");
        else if (this.hData_ == EnumFlumeHData.HD3FT) ret += ConfigFormat.FormatQStr("3ft");
        else ret += ConfigFormat.FormatQStr("4.5ft");
      }
      else if (this.flumeType_ == EnumFlumeType.LLAGCO)
      {
        if (this.llagcoData_ == EnumFlumeLlagcoData.LD4IN) ret += ConfigFormat.FormatQStr("4in");
        else if (this.llagcoData_ == EnumFlumeLlagcoData.LD6IN) ret += ConfigFormat.FormatQStr("6in");
        else if (this.llagcoData_ == EnumFlumeLlagcoData.LD8IN) ret += ConfigFormat.FormatQStr("8in");
        else if (this.llagcoData_ == EnumFlumeLlagcoData.LD10IN) ret += ConfigFormat.FormatQStr("10in");
        else if (this.llagcoData_ == EnumFlumeLlagcoData.LD12IN) ret += ConfigFormat.FormatQStr("12in");
        else if (this.llagcoData_ == EnumFlumeLlagcoData.LD15IN) ret += ConfigFormat.FormatQStr("15in");
        else if (this.llagcoData_ == EnumFlumeLlagcoData.LD18IN) ret += ConfigFormat.FormatQStr("18in");
        else if (this.llagcoData_ == EnumFlumeLlagcoData.LD21IN) ret += ConfigFormat.FormatQStr("21in");
        else if (this.llagcoData_ == EnumFlumeLlagcoData.LD24IN) ret += ConfigFormat.FormatQStr("24in");
        else ret += ConfigFormat.FormatQStr("30in");
      }
      else if (this.flumeType_ == EnumFlumeType.TRAP)
      {
        if (this.trapData_ == EnumFlumeTrapData.TDLG60V) ret += ConfigFormat.FormatQStr("LG60V");
        else if (this.trapData_ == EnumFlumeTrapData.TD2IN45WSC) ret += ConfigFormat.FormatQStr("2in45WSC");
        else if (this.trapData_ == EnumFlumeTrapData.TD12IN45SRC) ret += ConfigFormat.FormatQStr("12in45SRC");
        else ret += ConfigFormat.FormatQStr("XLG60V");
      }
      else if (this.flumeType_ == EnumFlumeType.HS)
      {
        if (this.hsData_ == EnumFlumeHSData.HSD0_4FT) ret += ConfigFormat.FormatQStr("0.4ft");
        else if (this.hsData_ == EnumFlumeHSData.HSD0_6FT) ret += ConfigFormat.FormatQStr("0.6ft");
        else if (this.hsData_ == EnumFlumeHSData.HSD0_8FT) ret += ConfigFormat.FormatQStr("0.8ft");
        else ret += ConfigFormat.FormatQStr("1ft");
      }
      else if (this.flumeType_ == EnumFlumeType.HL)
      {
        // HL writes 4ft whatever hlData_ holds, matching the single value Parse accepts.
        ret += ConfigFormat.FormatQStr("4ft");
      }

      ret += "\n";
      return ret;
    }

    //**************//
    public static bool operator ==(SysProcSection_FLUME a, SysProcSection_FLUME b)
    {
      // If both are null, or both are same instance, return true.
      if (System.Object.ReferenceEquals(a, b))
      {
        return true;
      }

      // If one is null, but not both, return false.
      if (((object)a == null) || ((object)b == null))
      {
        return false;
      }

      // All eight fields take part. Two sections with the same type and size still compare unequal
      // if an inactive size field differs, even though ToString gives both the same text.
      return
         a.flumeType_ == b.flumeType_ &&
         a.parshData_ == b.parshData_ &&
         a.palBowData_ == b.palBowData_ &&
         a.hData_ == b.hData_ &&
         a.llagcoData_ == b.llagcoData_ &&
         a.trapData_ == b.trapData_ &&
         a.hsData_ == b.hsData_ &&
         a.hlData_ == b.hlData_;
    }

    public static bool operator !=(SysProcSection_FLUME a, SysProcSection_FLUME b)
    {
      // Negation of ==, so both operators always agree.
      return !(a == b);
    }

    override public bool Equals(object obj)
    {
      // If parameter is null return false.
      if (obj == null)
      {
        return false;
      }

      // If parameter cannot be cast to SysProcSection_FLUME return false.
      SysProcSection_FLUME p = obj as SysProcSection_FLUME;
      if ((object)p == null)
      {
        return false;
      }

      // Return true if the fields match:
      return (this == p);
    }

    //**************//
    override public int GetHashCode()
    {
      // XOR of the eight enum hashes. Every field that == compares enters here, so equal sections
      // always share a hash, though different combinations can cancel out to the same value.
      return
         this.flumeType_.GetHashCode() ^
         this.parshData_.GetHashCode() ^
         this.palBowData_.GetHashCode() ^
         this.hData_.GetHashCode() ^
         this.llagcoData_.GetHashCode() ^
         this.trapData_.GetHashCode() ^
         this.hsData_.GetHashCode() ^
         this.hlData_.GetHashCode();
    }

  }

  // ******************************************************

  public class SysProcSection_FOCUS : SysProcSectionBase
  {
    // Variables
    private ushort startbin_;
    /// <summary>
    /// startbin_ and stopbin_ are ushort and read with ParseUShort, so each holds 0 to 65535.
    /// maxDepth_ is a double read with ParseDataValue.
    /// </summary>
    private ushort stopbin_;
    private double maxDepth_;

    public SysProcSection_FOCUS()
    {
      this.Clear();
    }

    /// <summary>
    /// Assigns all three fields directly, without calling Clear or touching IsModified.
    /// </summary>
    public SysProcSection_FOCUS(ushort startbin, ushort stopbin, double maxDepth)
    {
      this.startbin_ = startbin;
      this.stopbin_ = stopbin;
      this.maxDepth_ = maxDepth;
    }

    //**************//
    public override string SectionName
    {
      get
      {
        return "!FOCUS";
      }
    }

    //**************//
    internal override void Parse(string file, ref int offset)
    {
      // Text is the header, then one line with start bin, stop bin and maximum depth separated by
      // commas. The depth is read with ParseDataValue, and ToString writes it back with
      // FormatDataValueDouble.
      ParseSectionName(file, ref offset);
      ParseNL(file, ref offset);

      this.startbin_ = ParseUShort(file, ref offset);
      ParseComma(file, ref offset);
      this.stopbin_ = ParseUShort(file, ref offset);
      ParseComma(file, ref offset);
      this.maxDepth_ = ParseDataValue(file, ref offset);
      ParseNL(file, ref offset);
    }

    public override SysProcSectionBase Clone()
    {
      return new SysProcSection_FOCUS(this.startbin_, this.stopbin_, this.maxDepth_);
    }

    //**************//
    public sealed override void Clear()
    {
      // Zeroes both bins and the depth, and leaves IsModified as it was.
      this.startbin_ = 0;
      this.stopbin_ = 0;
      this.maxDepth_ = 0.0;
    }

    /// <summary>
    /// Reads and writes isModified_, declared outside this class, with no extra steps. The setters
    /// below raise the flag through this property.
    /// </summary>
    public override bool IsModified
    {
      get
      {
        return this.isModified_;
      }
      set
      {
        this.isModified_ = value;
      }
    }

    //**************//
    public ushort StartBin
    {
      get
      {
        return this.startbin_;
      }
      set
      {
        if (value != this.startbin_)
        {
          this.startbin_ = value;
          IsModified = true;
        }
      }
    }

    public ushort StopBin
    {
      get
      {
        return this.stopbin_;
      }
      set
      {
        if (value != this.stopbin_)
        {
          this.stopbin_ = value;
          IsModified = true;
        }
      }
    }

    public double MaxDepth
    {
      get
      {
        return this.maxDepth_;
      }
      set
      {
        // Exact double comparison: any differing value, however small the difference, counts as a
        // change. A NaN compares unequal to everything, so assigning NaN always raises IsModified.
        if (value != this.maxDepth_)
        {
          this.maxDepth_ = value;
          IsModified = true;
        }
      }
    }

    //**************//
    public override string ToString()
    {
      // For bins 2 and 40 the text is the header and a newline, then 2,40, a comma, the depth
      // formatted by FormatDataValueDouble, and a newline.
      return SectionName + "\n" +
          this.startbin_.ToString() + "," + this.stopbin_.ToString() + "," + ConfigFormat.FormatDataValueDouble(this.maxDepth_) +
          "\n";
    }

    //**************//
    public static bool operator ==(SysProcSection_FOCUS a, SysProcSection_FOCUS b)
    {
      // If both are null, return true.
      if (((object)a == null) && ((object)b == null))
      {
        // There is no ReferenceEquals shortcut here. The same instance passes both null tests and
        // is then compared by its fields.
        return true;
      }

      // If one is null, but not both, return false.
      if (((object)a == null) || ((object)b == null))
      {
        return false;
      }

      // maxDepth_ is compared with ==, so depths must match exactly. A value that changes in the
      // text round trip makes the sections unequal.
      return
         a.startbin_ == b.startbin_ &&
         a.stopbin_ == b.stopbin_ &&
         a.maxDepth_ == b.maxDepth_;
    }

    public static bool operator !=(SysProcSection_FOCUS a, SysProcSection_FOCUS b)
    {
      return !(a == b);
    }

    override public bool Equals(object obj)
    {
      // If parameter is null return false.
      if (obj == null)
      {
        return false;
      }

      // If parameter cannot be cast to SysProcSection_FOCUS return false.
      SysProcSection_FOCUS p = obj as SysProcSection_FOCUS;
      if ((object)p == null)
      {
        return false;
      }

      // Return true if the fields match:
      return (this == p);
    }

    //**************//
    override public int GetHashCode()
    {
      // A ushort hashes to its own value, so equal bins cancel: start 5 and stop 5 give 5^5 = 0
      // before the depth's hash is mixed in.
      return
         this.startbin_.GetHashCode() ^
         this.stopbin_.GetHashCode() ^
         this.maxDepth_.GetHashCode();
    }

  }

  // ******************************************************

  public class SysProcSection_HEATER : SysProcSectionBase
  {
    // Variables
    private bool _heaterFlag;

    public SysProcSection_HEATER()
    {
      this.Clear();
    }

    public SysProcSection_HEATER(bool heaterFlag)
    {
      this._heaterFlag = heaterFlag;
    }

    //**************//
    public override string SectionName
    {
      get
      {
        return "!HEATER";
      }
    }

    //**************//
    internal override void Parse(string file, ref int offset)
    {
      // Text is the header line, then a single line holding the flag, read by ParseBool. ToString
      // writes it with FormatBool.
      ParseSectionName(file, ref offset);
      ParseNL(file, ref offset);

      this._heaterFlag = ParseBool(file, ref offset);
      ParseNL(file, ref offset);
    }

    public override SysProcSectionBase Clone()
    {
      return new SysProcSection_HEATER(this._heaterFlag);
    }

    //**************//
    public sealed override void Clear()
    {
      // The default is true, unlike the numeric sections, which clear to zero.
      this._heaterFlag = true;
    }

    //**************//
    public bool HeaterFlag
    {
      get
      {
        return this._heaterFlag;
      }
      set
      {
        // Only a real change of the flag raises IsModified.
        if (value != this._heaterFlag)
        {
          this._heaterFlag = value;
          IsModified = true;
        }
      }
    }

    //**************//
    public override string ToString()
    {
      // The header line, then the flag as FormatBool renders it, then a newline.
      return SectionName + "\n" +
          ConfigFormat.FormatBool(this._heaterFlag) +
          "\n";
    }

    //**************//
    public static bool operator ==(SysProcSection_HEATER a, SysProcSection_HEATER b)
    {
      // If both are null, or both are same instance, return true.
      if (System.Object.ReferenceEquals(a, b))
      {
        return true;
      }

      // If one is null, but not both, return false.
      if (((object)a == null) || ((object)b == null))
      {
        return false;
      }

      // With only one field, equality is just the flag.
      return
         a._heaterFlag == b._heaterFlag;
    }

    public static bool operator !=(SysProcSection_HEATER a, SysProcSection_HEATER b)
    {
      return !(a == b);
    }

    override public bool Equals(object obj)
    {
      // If parameter is null return false.
      if (obj == null)
      {
        return false;
      }

      // If parameter cannot be cast to SysProcSection_HEATER return false.
      SysProcSection_HEATER p = obj as SysProcSection_HEATER;
      if ((object)p == null)
      {
        return false;
      }

      // Return true if the fields match:
      return (this == p);
    }

    //**************//
    override public int GetHashCode()
    {
      // A bool hashes to one of two values, so any two sections with the same flag share a hash.
      return
         this._heaterFlag.GetHashCode();
    }

  }

  // ******************************************************

  public class SysProcSection_ICCM : SysProcSectionBase
  {
    // Variables
    private EnumICCMMode iccmMode_;

    public SysProcSection_ICCM()
    {
      this.Clear();
    }

    public SysProcSection_ICCM(EnumICCMMode iccmMode)
    {
      this.iccmMode_ = iccmMode;
    }

    //**************//
    public override string SectionName
    {
      get
      {
        return "!ICCM";
      }
    }

    //**************//
    internal override void Parse(string file, ref int offset)
    {
      ParseSectionName(file, ref offset);
      ParseNL(file, ref offset);

      // Only IP and CSD are listed. The two explicit tests that follow map each one to its enum
      // member.
      string iccmMode_str = this.ParseQStr(file, ref offset);
      Validate.CheckRange<string>(iccmMode_str, new string[] { "IP", "CSD" });
      if (iccmMode_str == "IP") this.iccmMode_ = EnumICCMMode.IP;
      else if (iccmMode_str == "CSD") this.iccmMode_ = EnumICCMMode.CSD;
      ParseNL(file, ref offset);
    }

    public override SysProcSectionBase Clone()
    {
      // The mode is the only state, so the copy compares equal to this instance.
      return new SysProcSection_ICCM(this.iccmMode_);
    }

    //**************//
    public sealed override void Clear()
    {
      // Resets to IP and leaves IsModified as it was.
      this.iccmMode_ = EnumICCMMode.IP;
    }

    //**************//
    public EnumICCMMode ICCMMode
    {
      get
      {
        return this.iccmMode_;
      }
      set
      {
        // Only a real change of mode raises IsModified.
        if (value != this.iccmMode_)
        {
          this.iccmMode_ = value;
          IsModified = true;
        }
      }
    }

    //**************//
    public override string ToString()
    {
      string ret = SectionName + "\n";
      // Writes IP or CSD through FormatQStr, the same two strings Parse accepts, so a written
      // section reads back to the same mode.
      if (this.iccmMode_ == EnumICCMMode.IP) ret += ConfigFormat.FormatQStr("IP");
      else if (this.iccmMode_ == EnumICCMMode.CSD) ret += ConfigFormat.FormatQStr("CSD");
      ret += "\n";
      return ret;
    }

    //**************//
    public static bool operator ==(SysProcSection_ICCM a, SysProcSection_ICCM b)
    {
      // If both are null, or both are same instance, return true.
      if (System.Object.ReferenceEquals(a, b))
      {
        return true;
      }

      // If one is null, but not both, return false.
      if (((object)a == null) || ((object)b == null))
      {
        return false;
      }

      // With only one field, equality is just the mode.
      return
         a.iccmMode_ == b.iccmMode_;
    }

    public static bool operator !=(SysProcSection_ICCM a, SysProcSection_ICCM b)
    {
      return !(a == b);
    }

    override public bool Equals(object obj)
    {
      // If parameter is null return false.
      if (obj == null)
      {
        return false;
      }

      // If parameter cannot be cast to SysProcSection_ICCM return false.
      SysProcSection_ICCM p = obj as SysProcSection_ICCM;
      if ((object)p == null)
      {
        return false;
      }

      // Return true if the fields match:
      return (this == p);
    }

    //**************//
    override public int GetHashCode()
    {
      // The enum's hash stands for the whole section, since == compares only the mode.
      return
         this.iccmMode_.GetHashCode();
    }


  }

}
