/*
 * Turns enumerated primary-device kinds, device types and device sizes into display strings taken
 * from BrasaVia.FLStrings, through a family of static GetString overloads. Each single-enum
 * overload switches over one enum and returns the matching IDS_ string, falling back to
 * IDS_UNKNOWN_STRING for any value that has no case. The overloads keyed on
 * LorsaNor.ENUM_PRIMARY_DEVICE_EX take the device type and size as raw UInt32 values. They choose
 * the enum that fits the device kind and type, cast the raw value to it, and then either call a
 * single-enum overload or switch inline. Device kinds or types that have no size or type to show
 * return a null marker instead of the unknown string, and the only stored state is m_nullValue.
 */
using System;

namespace StringUtilsNS
{

  // class to return the strings for corresponding enumerated types
  public class StringUtils
  {

    /// <summary>
    /// Marker returned by the two-argument GetString for USER_EQUATION and DATA_POINTS devices. It
    /// is assigned only here and is only read in this class, so every such call returns the same
    /// instance.
    /// </summary>
    private static String m_nullValue = "";
    /// <summary>
    /// Read-only view of m_nullValue, letting callers test a two-argument GetString result against
    /// the marker it returns for devices with no type.
    /// </summary>
    public static String NULL_VALUE { get { return m_nullValue; } }

    /// <summary>
    /// Reached from the three-argument overload for both flow insert types, which share this one
    /// size enum. A size cast from UInt32 that matches none of the four members falls out of the
    /// switch to IDS_UNKNOWN_STRING.
    /// </summary>
    public static String GetString(Telnovex.EnumFlowInsertSize eFlowInsertSize)
    {
      switch (eFlowInsertSize)
      {
        case Telnovex.EnumFlowInsertSize.FLOW_INSERT_SIZE_6_IN: return BrasaVia.FLStrings.IDS_FLOW_INSERT_SIZE_6_IN;
        case Telnovex.EnumFlowInsertSize.FLOW_INSERT_SIZE_8_IN: return BrasaVia.FLStrings.IDS_FLOW_INSERT_SIZE_8_IN;
        case Telnovex.EnumFlowInsertSize.FLOW_INSERT_SIZE_10_IN: return BrasaVia.FLStrings.IDS_FLOW_INSERT_SIZE_10_IN;
        case Telnovex.EnumFlowInsertSize.FLOW_INSERT_SIZE_12_IN: return BrasaVia.FLStrings.IDS_FLOW_INSERT_SIZE_12_IN;
      }
      // Shared fallback for every value without a case, including out-of-range integers cast to
      // the enum by the UInt32 overloads.
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }

    /// <summary>
    /// Called by the three-argument overload when the weir type is WEIR_TYPE_THELMAR. The last two
    /// members each stand for a pair of sizes and map to one combined string, so there is no
    /// separate entry for 14 or 16 inches.
    /// </summary>
    public static String GetString(Telnovex.EnumThelmarWeirSize eThelmarWeirSize)
    {
      switch (eThelmarWeirSize)
      {
        case Telnovex.EnumThelmarWeirSize.THELMAR_WEIR_SIZE_6IN: return BrasaVia.FLStrings.IDS_THELMAR_WEIR_SIZE_6IN;
        case Telnovex.EnumThelmarWeirSize.THELMAR_WEIR_SIZE_8IN: return BrasaVia.FLStrings.IDS_THELMAR_WEIR_SIZE_8IN;
        case Telnovex.EnumThelmarWeirSize.THELMAR_WEIR_SIZE_10IN: return BrasaVia.FLStrings.IDS_THELMAR_WEIR_SIZE_10IN;
        case Telnovex.EnumThelmarWeirSize.THELMAR_WEIR_SIZE_12IN_14IN: return BrasaVia.FLStrings.IDS_THELMAR_WEIR_SIZE_12IN_14IN;
        case Telnovex.EnumThelmarWeirSize.THELMAR_WEIR_SIZE_15IN_16IN: return BrasaVia.FLStrings.IDS_THELMAR_WEIR_SIZE_15IN_16IN;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// Called by the three-argument overload when the weir type is WEIR_TYPE_VNOTCH, where the size
    /// value picks a notch angle, not a length. For example, a raw size equal to
    /// (UInt32)VNOTCH_WEIR_SIZE_90_DEG returns IDS_VNOTCH_WEIR_SIZE_90_DEG.
    /// </summary>
    public static String GetString(Telnovex.EnumVNotchWeirSize eVNotchWeirSize)
    {
      switch (eVNotchWeirSize)
      {
        case Telnovex.EnumVNotchWeirSize.VNOTCH_WEIR_SIZE_22P5_DEG: return BrasaVia.FLStrings.IDS_VNOTCH_WEIR_SIZE_22P5_DEG;
        case Telnovex.EnumVNotchWeirSize.VNOTCH_WEIR_SIZE_30_DEG: return BrasaVia.FLStrings.IDS_VNOTCH_WEIR_SIZE_30_DEG;
        case Telnovex.EnumVNotchWeirSize.VNOTCH_WEIR_SIZE_45_DEG: return BrasaVia.FLStrings.IDS_VNOTCH_WEIR_SIZE_45_DEG;
        case Telnovex.EnumVNotchWeirSize.VNOTCH_WEIR_SIZE_60_DEG: return BrasaVia.FLStrings.IDS_VNOTCH_WEIR_SIZE_60_DEG;
        case Telnovex.EnumVNotchWeirSize.VNOTCH_WEIR_SIZE_90_DEG: return BrasaVia.FLStrings.IDS_VNOTCH_WEIR_SIZE_90_DEG;
        case Telnovex.EnumVNotchWeirSize.VNOTCH_WEIR_SIZE_120_DEG: return BrasaVia.FLStrings.IDS_VNOTCH_WEIR_SIZE_120_DEG;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }

    /// <summary>
    /// The three-argument overload does not call this method. It repeats these four cases inline
    /// for FLUME_TYPE_TRAPEZOIDAL, so a size added here must be added there too, or the two paths
    /// will give different strings for it.
    /// </summary>
    public static String GetString(Telnovex.EnumTrapezoidalSize eTrapezoidalSize)
    {
      switch (eTrapezoidalSize)
      {
        case Telnovex.EnumTrapezoidalSize.TRAPEZOIDAL_SIZE_12_IN_45_DEG: return BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_12_IN_45_DEG;
        case Telnovex.EnumTrapezoidalSize.TRAPEZOIDAL_SIZE_LARGE_60_DEG: return BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_LARGE_60_DEG;
        case Telnovex.EnumTrapezoidalSize.TRAPEZOIDAL_SIZE_2_IN_45_DEG: return BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_2_IN_45_DEG;
        case Telnovex.EnumTrapezoidalSize.TRAPEZOIDAL_SIZE_EXTRA_LARGE_60_DEG: return BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_EXTRA_LARGE_60_DEG;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// Holds a single case. The three-argument overload repeats it inline for FLUME_TYPE_HL, so the
    /// two switches must be kept in step.
    /// </summary>
    public static String GetString(Telnovex.EnumHLFlumeSize eHLFlumeSize)
    {
      switch (eHLFlumeSize)
      {
        case Telnovex.EnumHLFlumeSize.HL_FLUME_SIZE_4_FT: return BrasaVia.FLStrings.IDS_HL_FLUME_SIZE_4_FT;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// Called by the three-argument overload for FLUME_TYPE_H. Fractional sizes use P in the member
    /// names, and each returns its own IDS_ string.
    /// </summary>
    public static String GetString(Telnovex.EnumHFlumeSize eHFlumeSize)
    {
      switch (eHFlumeSize)
      {
        case Telnovex.EnumHFlumeSize.H_FLUME_SIZE_P5_FT: return BrasaVia.FLStrings.IDS_H_FLUME_SIZE_P5_FT;
        case Telnovex.EnumHFlumeSize.H_FLUME_SIZE_P75_FT: return BrasaVia.FLStrings.IDS_H_FLUME_SIZE_P75_FT;
        case Telnovex.EnumHFlumeSize.H_FLUME_SIZE_1_FT: return BrasaVia.FLStrings.IDS_H_FLUME_SIZE_1_FT;
        case Telnovex.EnumHFlumeSize.H_FLUME_SIZE_1P5_FT: return BrasaVia.FLStrings.IDS_H_FLUME_SIZE_1P5_FT;
        case Telnovex.EnumHFlumeSize.H_FLUME_SIZE_2_FT: return BrasaVia.FLStrings.IDS_H_FLUME_SIZE_2_FT;
        case Telnovex.EnumHFlumeSize.H_FLUME_SIZE_2P5_FT: return BrasaVia.FLStrings.IDS_H_FLUME_SIZE_2P5_FT;
        case Telnovex.EnumHFlumeSize.H_FLUME_SIZE_3_FT: return BrasaVia.FLStrings.IDS_H_FLUME_SIZE_3_FT;
        case Telnovex.EnumHFlumeSize.H_FLUME_SIZE_4P5_FT: return BrasaVia.FLStrings.IDS_H_FLUME_SIZE_4P5_FT;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// The three-argument overload does not call this method for FLUME_TYPE_HS. It holds an inline
    /// copy of these four cases, which gives the same results only while the two lists match.
    /// </summary>
    public static String GetString(Telnovex.EnumHSFlumeSize eHSFlumeSize)
    {
      switch (eHSFlumeSize)
      {
        case Telnovex.EnumHSFlumeSize.HS_FLUME_SIZE_P4_FT: return BrasaVia.FLStrings.IDS_HS_FLUME_SIZE_P4_FT;
        case Telnovex.EnumHSFlumeSize.HS_FLUME_SIZE_P6_FT: return BrasaVia.FLStrings.IDS_HS_FLUME_SIZE_P6_FT;
        case Telnovex.EnumHSFlumeSize.HS_FLUME_SIZE_P8_FT: return BrasaVia.FLStrings.IDS_HS_FLUME_SIZE_P8_FT;
        case Telnovex.EnumHSFlumeSize.HS_FLUME_SIZE_1_FT: return BrasaVia.FLStrings.IDS_HS_FLUME_SIZE_1_FT;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// Called by the three-argument overload for FLUME_TYPE_LEOPOLD_LAGCO. Any size outside the ten
    /// listed members gives IDS_UNKNOWN_STRING.
    /// </summary>
    public static String GetString(Telnovex.EnumLeopoldLagcoSize eLeopoldLagcoSize)
    {
      switch (eLeopoldLagcoSize)
      {
        case Telnovex.EnumLeopoldLagcoSize.LEOPOLD_LAGCO_SIZE_4_IN: return BrasaVia.FLStrings.IDS_LEOPOLD_LAGCO_SIZE_4_IN;
        case Telnovex.EnumLeopoldLagcoSize.LEOPOLD_LAGCO_SIZE_6_IN: return BrasaVia.FLStrings.IDS_LEOPOLD_LAGCO_SIZE_6_IN;
        case Telnovex.EnumLeopoldLagcoSize.LEOPOLD_LAGCO_SIZE_8_IN: return BrasaVia.FLStrings.IDS_LEOPOLD_LAGCO_SIZE_8_IN;
        case Telnovex.EnumLeopoldLagcoSize.LEOPOLD_LAGCO_SIZE_10_IN: return BrasaVia.FLStrings.IDS_LEOPOLD_LAGCO_SIZE_10_IN;
        case Telnovex.EnumLeopoldLagcoSize.LEOPOLD_LAGCO_SIZE_12_IN: return BrasaVia.FLStrings.IDS_LEOPOLD_LAGCO_SIZE_12_IN;
        case Telnovex.EnumLeopoldLagcoSize.LEOPOLD_LAGCO_SIZE_15_IN: return BrasaVia.FLStrings.IDS_LEOPOLD_LAGCO_SIZE_15_IN;
        case Telnovex.EnumLeopoldLagcoSize.LEOPOLD_LAGCO_SIZE_18_IN: return BrasaVia.FLStrings.IDS_LEOPOLD_LAGCO_SIZE_18_IN;
        case Telnovex.EnumLeopoldLagcoSize.LEOPOLD_LAGCO_SIZE_21_IN: return BrasaVia.FLStrings.IDS_LEOPOLD_LAGCO_SIZE_21_IN;
        case Telnovex.EnumLeopoldLagcoSize.LEOPOLD_LAGCO_SIZE_24_IN: return BrasaVia.FLStrings.IDS_LEOPOLD_LAGCO_SIZE_24_IN;
        case Telnovex.EnumLeopoldLagcoSize.LEOPOLD_LAGCO_SIZE_30_IN: return BrasaVia.FLStrings.IDS_LEOPOLD_LAGCO_SIZE_30_IN;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// Called by the three-argument overload for FLUME_TYPE_PALMER_BOWLUS, with the raw size cast
    /// straight to this enum.
    /// </summary>
    public static String GetString(Telnovex.EnumPalmerBowlusSize ePalmerBowlusSize)
    {
      switch (ePalmerBowlusSize)
      {
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_4_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_4_IN;
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_6_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_6_IN;
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_8_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_8_IN;
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_10_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_10_IN;
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_12_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_12_IN;
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_15_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_15_IN;
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_18_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_18_IN;
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_21_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_21_IN;
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_24_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_24_IN;
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_27_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_27_IN;
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_30_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_30_IN;
        case Telnovex.EnumPalmerBowlusSize.PALMER_BOWLUS_SIZE_48_IN: return BrasaVia.FLStrings.IDS_PALMER_BOWLUS_SIZE_48_IN;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// Called by the three-argument overload for FLUME_TYPE_PARSHALL. The members run from 1 inch
    /// up to 12 feet, so inch and foot sizes live in one enum.
    /// </summary>
    public static String GetString(Telnovex.EnumParshallSize eParshallSize)
    {
      switch (eParshallSize)
      {
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_1_IN: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_1_IN;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_2_IN: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_2_IN;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_3_IN: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_3_IN;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_6_IN: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_6_IN;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_9_IN: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_9_IN;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_1_FT: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_1_FT;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_1P5_FT: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_1P5_FT;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_2_FT: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_2_FT;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_3_FT: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_3_FT;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_4_FT: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_4_FT;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_5_FT: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_5_FT;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_6_FT: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_6_FT;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_8_FT: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_8_FT;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_10_FT: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_10_FT;
        case Telnovex.EnumParshallSize.PARSHALL_SIZE_12_FT: return BrasaVia.FLStrings.IDS_PARSHALL_SIZE_12_FT;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }


    /// <summary>
    /// Returns the size string for one device. The kind selects a branch, the raw type is compared
    /// with that kind's type enum cast to UInt32, and the raw size is then cast to the matching
    /// size enum. For example, FLUME with type (UInt32)FLUME_TYPE_PARSHALL and size
    /// (UInt32)PARSHALL_SIZE_6_IN ends in GetString(EnumParshallSize) and returns
    /// IDS_PARSHALL_SIZE_6_IN.
    /// </summary>
    public static String GetString(LorsaNor.ENUM_PRIMARY_DEVICE_EX ePrimaryDevice, UInt32 uilPrimaryDeviceType, UInt32 uilPrimaryDeviceSize)
    {
      switch (ePrimaryDevice)
      {
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.WEIR:
          // The type arrives as a raw UInt32, so each case label casts an EnumWeirType member to
          // UInt32 to compare it.
          switch (uilPrimaryDeviceType)
          {
            case (UInt32)Telnovex.EnumWeirType.WEIR_TYPE_VNOTCH:
              {
                return GetString((Telnovex.EnumVNotchWeirSize)uilPrimaryDeviceSize);
              }
            // These three weir types have no size enum here, so they return IDS_NULL_STRING
            // whatever the size value is.
            case (UInt32)Telnovex.EnumWeirType.WEIR_TYPE_RECT_WITH_ENDS:
            case (UInt32)Telnovex.EnumWeirType.WEIR_TYPE_RECT_WITHOUT_ENDS:
            case (UInt32)Telnovex.EnumWeirType.WEIR_TYPE_CIPOLETTI:
              {
                return BrasaVia.FLStrings.IDS_NULL_STRING;
              }
            case (UInt32)Telnovex.EnumWeirType.WEIR_TYPE_THELMAR:
              {
                return GetString((Telnovex.EnumThelmarWeirSize)uilPrimaryDeviceSize);
              }
          }
          // A weir type matching none of the cases leaves the outer switch and reaches the final
          // IDS_UNKNOWN_STRING return.
          break;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.FLUME:
          switch (uilPrimaryDeviceType)
          {
            case (UInt32)Telnovex.EnumFlumeType.FLUME_TYPE_PARSHALL:
              return GetString((Telnovex.EnumParshallSize)uilPrimaryDeviceSize);
            case (UInt32)Telnovex.EnumFlumeType.FLUME_TYPE_PALMER_BOWLUS:
              return GetString((Telnovex.EnumPalmerBowlusSize)uilPrimaryDeviceSize);
            case (UInt32)Telnovex.EnumFlumeType.FLUME_TYPE_LEOPOLD_LAGCO:
              return GetString((Telnovex.EnumLeopoldLagcoSize)uilPrimaryDeviceSize);
            // This inline switch gives the same four results as GetString(EnumHSFlumeSize), and
            // its default returns IDS_UNKNOWN_STRING directly.
            case (UInt32)Telnovex.EnumFlumeType.FLUME_TYPE_HS:
              {
                switch ((Telnovex.EnumHSFlumeSize)uilPrimaryDeviceSize)
                {
                  case Telnovex.EnumHSFlumeSize.HS_FLUME_SIZE_P4_FT: return BrasaVia.FLStrings.IDS_HS_FLUME_SIZE_P4_FT;
                  case Telnovex.EnumHSFlumeSize.HS_FLUME_SIZE_P6_FT: return BrasaVia.FLStrings.IDS_HS_FLUME_SIZE_P6_FT;
                  case Telnovex.EnumHSFlumeSize.HS_FLUME_SIZE_P8_FT: return BrasaVia.FLStrings.IDS_HS_FLUME_SIZE_P8_FT;
                  case Telnovex.EnumHSFlumeSize.HS_FLUME_SIZE_1_FT: return BrasaVia.FLStrings.IDS_HS_FLUME_SIZE_1_FT;
                  default: return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
                }
              }
            case (UInt32)Telnovex.EnumFlumeType.FLUME_TYPE_H:
              return GetString((Telnovex.EnumHFlumeSize)uilPrimaryDeviceSize);
            // A single valid size. Any other value goes to the default and returns
            // IDS_UNKNOWN_STRING, as the EnumHLFlumeSize overload does.
            case (UInt32)Telnovex.EnumFlumeType.FLUME_TYPE_HL:
              {
                switch ((Telnovex.EnumHLFlumeSize)uilPrimaryDeviceSize)
                {
                  case Telnovex.EnumHLFlumeSize.HL_FLUME_SIZE_4_FT: return BrasaVia.FLStrings.IDS_HL_FLUME_SIZE_4_FT;
                  default: return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
                }
              }
            // Repeats the four cases of GetString(EnumTrapezoidalSize) with the same unknown
            // fallback.
            case (UInt32)Telnovex.EnumFlumeType.FLUME_TYPE_TRAPEZOIDAL:
              {
                switch ((Telnovex.EnumTrapezoidalSize)uilPrimaryDeviceSize)
                {
                  case Telnovex.EnumTrapezoidalSize.TRAPEZOIDAL_SIZE_12_IN_45_DEG: return BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_12_IN_45_DEG;
                  case Telnovex.EnumTrapezoidalSize.TRAPEZOIDAL_SIZE_LARGE_60_DEG: return BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_LARGE_60_DEG;
                  case Telnovex.EnumTrapezoidalSize.TRAPEZOIDAL_SIZE_2_IN_45_DEG: return BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_2_IN_45_DEG;
                  case Telnovex.EnumTrapezoidalSize.TRAPEZOIDAL_SIZE_EXTRA_LARGE_60_DEG: return BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_EXTRA_LARGE_60_DEG;
                  default: return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
                }
              }
          }
          // Reached only by a flume type with no case. Like the weir branch, it falls through to
          // the final unknown return.
          break;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.FLOW_INSERT:
          // Both insert types share one size enum, so the V-notch and round cases fall into the
          // same call.
          switch (uilPrimaryDeviceType)
          {
            case (UInt32)Telnovex.EnumFlowInsertType.FLOW_INSERT_TYPE_VNOTCH:
            case (UInt32)Telnovex.EnumFlowInsertType.FLOW_INSERT_TYPE_ROUND:
              return GetString((Telnovex.EnumFlowInsertSize)uilPrimaryDeviceSize);
          }
          // An unlisted insert type returns here directly instead of breaking out, so this branch
          // never reaches the final return.
          return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
        // The MANNING, AREA_VELOCITY, USER_EQUATION and DATA_POINTS kinds each ignore type and
        // size and return IDS_NULL_STRING.
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.MANNING:
          return BrasaVia.FLStrings.IDS_NULL_STRING;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.AREA_VELOCITY:
          return BrasaVia.FLStrings.IDS_NULL_STRING;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.USER_EQUATION:
          return BrasaVia.FLStrings.IDS_NULL_STRING;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.DATA_POINTS:
          return BrasaVia.FLStrings.IDS_NULL_STRING;
        // Any ENUM_PRIMARY_DEVICE_EX value without a case, such as an integer cast to the enum
        // that matches no member, returns IDS_UNKNOWN_STRING.
        default:
          return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
      }

      // Reached only through the break statements of the WEIR and FLUME branches when the type
      // value matches none of their cases.
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// Gives the same two strings that the two-argument overload returns inline for FLOW_INSERT.
    /// That overload does not call this method.
    /// </summary>
    public static String GetString(Telnovex.EnumFlowInsertType eFlowInsertType)
    {
      switch (eFlowInsertType)
      {
        case Telnovex.EnumFlowInsertType.FLOW_INSERT_TYPE_VNOTCH: return BrasaVia.FLStrings.IDS_FLOW_INSERT_TYPE_VNOTCH;
        case Telnovex.EnumFlowInsertType.FLOW_INSERT_TYPE_ROUND: return BrasaVia.FLStrings.IDS_FLOW_INSERT_TYPE_ROUND;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// Called by the two-argument overload for AREA_VELOCITY, with the raw type cast to this enum.
    /// Any unlisted value gives IDS_UNKNOWN_STRING.
    /// </summary>
    public static String GetString(Telnovex.EnumAreaVelocityType eAreaVelocityType)
    {
      switch (eAreaVelocityType)
      {
        case Telnovex.EnumAreaVelocityType.AREA_VELOCITY_TYPE_ROUND_PIPE: return BrasaVia.FLStrings.IDS_AREA_VELOCITY_TYPE_ROUND_PIPE;
        case Telnovex.EnumAreaVelocityType.AREA_VELOCITY_TYPE_U_CHANNEL: return BrasaVia.FLStrings.IDS_AREA_VELOCITY_TYPE_U_CHANNEL;
        case Telnovex.EnumAreaVelocityType.AREA_VELOCITY_TYPE_RECTANGULAR_CHANNEL: return BrasaVia.FLStrings.IDS_AREA_VELOCITY_TYPE_RECTANGULAR_CHANNEL;
        case Telnovex.EnumAreaVelocityType.AREA_VELOCITY_TYPE_TRAPEZOIDAL: return BrasaVia.FLStrings.IDS_AREA_VELOCITY_TYPE_TRAPEZOIDAL;
        case Telnovex.EnumAreaVelocityType.AREA_VELOCITY_TYPE_ELLIPTICAL: return BrasaVia.FLStrings.IDS_AREA_VELOCITY_TYPE_ELLIPTICAL;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// The two-argument overload does not call this method for MANNING. It switches on the raw
    /// UInt32 against these same four members, cast to UInt32.
    /// </summary>
    public static String GetString(Telnovex.EnumManningType eManningType)
    {
      switch (eManningType)
      {
        case Telnovex.EnumManningType.MANNING_TYPE_ROUND_PIPE: return BrasaVia.FLStrings.IDS_MANNING_TYPE_ROUND_PIPE;
        case Telnovex.EnumManningType.MANNING_TYPE_U_CHANNEL: return BrasaVia.FLStrings.IDS_MANNING_TYPE_U_CHANNEL;
        case Telnovex.EnumManningType.MANNING_TYPE_RECT_CHANNEL: return BrasaVia.FLStrings.IDS_MANNING_TYPE_RECT_CHANNEL;
        case Telnovex.EnumManningType.MANNING_TYPE_TRAPEZOIDAL: return BrasaVia.FLStrings.IDS_MANNING_TYPE_TRAPEZOIDAL;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// Called by the two-argument overload for WEIR. All five weir types have a type string here,
    /// even the three that the three-argument overload gives no size string.
    /// </summary>
    public static String GetString(Telnovex.EnumWeirType eWeirType)
    {
      switch (eWeirType)
      {
        case Telnovex.EnumWeirType.WEIR_TYPE_VNOTCH: return BrasaVia.FLStrings.IDS_WEIR_TYPE_VNOTCH;
        case Telnovex.EnumWeirType.WEIR_TYPE_RECT_WITH_ENDS: return BrasaVia.FLStrings.IDS_WEIR_TYPE_RECT_WITH_ENDS;
        case Telnovex.EnumWeirType.WEIR_TYPE_RECT_WITHOUT_ENDS: return BrasaVia.FLStrings.IDS_WEIR_TYPE_RECT_WITHOUT_ENDS;
        case Telnovex.EnumWeirType.WEIR_TYPE_CIPOLETTI: return BrasaVia.FLStrings.IDS_WEIR_TYPE_CIPOLETTI;
        case Telnovex.EnumWeirType.WEIR_TYPE_THELMAR: return BrasaVia.FLStrings.IDS_WEIR_TYPE_THELMAR;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// Called by the two-argument overload for FLUME. The seven cases match the flume types handled
    /// by the three-argument overload.
    /// </summary>
    public static String GetString(Telnovex.EnumFlumeType eFlumeType)
    {
      switch (eFlumeType)
      {
        case Telnovex.EnumFlumeType.FLUME_TYPE_PARSHALL: return BrasaVia.FLStrings.IDS_FLUME_TYPE_PARSHALL;
        case Telnovex.EnumFlumeType.FLUME_TYPE_PALMER_BOWLUS: return BrasaVia.FLStrings.IDS_FLUME_TYPE_PALMER_BOWLUS;
        case Telnovex.EnumFlumeType.FLUME_TYPE_LEOPOLD_LAGCO: return BrasaVia.FLStrings.IDS_FLUME_TYPE_LEOPOLD_LAGCO;
        case Telnovex.EnumFlumeType.FLUME_TYPE_HS: return BrasaVia.FLStrings.IDS_FLUME_TYPE_HS;
        case Telnovex.EnumFlumeType.FLUME_TYPE_H: return BrasaVia.FLStrings.IDS_FLUME_TYPE_H;
        case Telnovex.EnumFlumeType.FLUME_TYPE_HL: return BrasaVia.FLStrings.IDS_FLUME_TYPE_HL;
        case Telnovex.EnumFlumeType.FLUME_TYPE_TRAPEZOIDAL: return BrasaVia.FLStrings.IDS_FLUME_TYPE_TRAPEZOIDAL;
      }
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
    /// <summary>
    /// Returns the type string for a device kind. WEIR, FLUME and AREA_VELOCITY cast the raw type
    /// and call their enum overloads, while FLOW_INSERT and MANNING compare it inline.
    /// USER_EQUATION and DATA_POINTS return m_nullValue, whereas the three-argument overload
    /// returns IDS_NULL_STRING for those kinds.
    /// </summary>
    public static String GetString(LorsaNor.ENUM_PRIMARY_DEVICE_EX ePrimaryDevice, UInt32 uilPrimaryDeviceType)
    {
      switch (ePrimaryDevice)
      {
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.WEIR:
          // The cast does not check the value. A type matching no EnumWeirType member comes back
          // as IDS_UNKNOWN_STRING from the called overload.
          return GetString((Telnovex.EnumWeirType)uilPrimaryDeviceType);
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.FLUME:
          return GetString((Telnovex.EnumFlumeType)uilPrimaryDeviceType);
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.FLOW_INSERT:
          // Compared inline on the raw value. Any type other than the two insert types returns
          // IDS_UNKNOWN_STRING at the end of this branch.
          switch (uilPrimaryDeviceType)
          {
            case (UInt32)Telnovex.EnumFlowInsertType.FLOW_INSERT_TYPE_VNOTCH:
              return BrasaVia.FLStrings.IDS_FLOW_INSERT_TYPE_VNOTCH;
            case (UInt32)Telnovex.EnumFlowInsertType.FLOW_INSERT_TYPE_ROUND:
              return BrasaVia.FLStrings.IDS_FLOW_INSERT_TYPE_ROUND;
          }
          return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.MANNING:

          // Every path in this switch returns, including the default, so control never falls into
          // the AREA_VELOCITY case below.
          switch (uilPrimaryDeviceType)
          {
            case (UInt32)Telnovex.EnumManningType.MANNING_TYPE_ROUND_PIPE: return BrasaVia.FLStrings.IDS_MANNING_TYPE_ROUND_PIPE;
            case (UInt32)Telnovex.EnumManningType.MANNING_TYPE_U_CHANNEL: return BrasaVia.FLStrings.IDS_MANNING_TYPE_U_CHANNEL;
            case (UInt32)Telnovex.EnumManningType.MANNING_TYPE_RECT_CHANNEL: return BrasaVia.FLStrings.IDS_MANNING_TYPE_RECT_CHANNEL;
            case (UInt32)Telnovex.EnumManningType.MANNING_TYPE_TRAPEZOIDAL: return BrasaVia.FLStrings.IDS_MANNING_TYPE_TRAPEZOIDAL;
            default: return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
          }

        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.AREA_VELOCITY:
          return GetString((Telnovex.EnumAreaVelocityType)uilPrimaryDeviceType);
        // These two kinds have no type to name, so they return the marker that NULL_VALUE also
        // exposes, not an IDS_ string.
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.USER_EQUATION:
          return m_nullValue;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.DATA_POINTS:
          return m_nullValue;
        // Catches kind values outside the listed members. Unlike the three-argument overload, this
        // method has no final return after the switch, because every case returns.
        default:
          return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
      }
    }
    /// <summary>
    /// Returns the label for the device kind alone. It covers the same seven kinds that the other
    /// two overloads keyed on ENUM_PRIMARY_DEVICE_EX handle.
    /// </summary>
    public static String GetString(LorsaNor.ENUM_PRIMARY_DEVICE_EX ePrimaryDevice)
    {
      switch (ePrimaryDevice)
      {
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.WEIR: return BrasaVia.FLStrings.IDS_PRIMARY_DEVICE_WEIR;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.FLUME: return BrasaVia.FLStrings.IDS_PRIMARY_DEVICE_FLUME;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.FLOW_INSERT: return BrasaVia.FLStrings.IDS_PRIMARY_DEVICE_FLOW_INSERT;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.MANNING: return BrasaVia.FLStrings.IDS_PRIMARY_DEVICE_MANNING;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.AREA_VELOCITY: return BrasaVia.FLStrings.IDS_PRIMARY_DEVICE_AREA_VELOCITY;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.USER_EQUATION: return BrasaVia.FLStrings.IDS_PRIMARY_DEVICE_USER_EQUATION;
        case LorsaNor.ENUM_PRIMARY_DEVICE_EX.DATA_POINTS: return BrasaVia.FLStrings.IDS_PRIMARY_DEVICE_DATA_POINTS;
      }
      // Reached only for an ENUM_PRIMARY_DEVICE_EX value outside the seven cases above.
      return BrasaVia.FLStrings.IDS_UNKNOWN_STRING;
    }
  }
}
