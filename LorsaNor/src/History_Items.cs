/*
 * Defines one history entry type per recorded device event. Each type hands its timestamp to
 * HistoryEntryBase, stores the event's details at construction, and builds its display text in
 * ToString through the BrasaVia.FLStrings message helpers. Most entries only forward their stored
 * fields. Some need more work at format time: they split a composite string on '/', pick unit
 * labels from a caller-supplied array by fixed index, map a numeric code or enum to a label, or
 * look up a data-type label through a DataMapping. The text is rebuilt on every ToString call, not
 * cached.
 */
namespace LorsaNor
{
   /// <summary>
   /// Records a laser being switched on or off for a named system process; State selects which of
   /// two messages is produced.
   /// </summary>
   public class History_Laser_State_Adjusted : HistoryEntryBase
   {
      public bool State { get; private set; }
      public string SysprocName { get; private set; }

      public History_Laser_State_Adjusted(System.DateTime timeStamp, bool state, string sysprocName)
         : base(timeStamp)
      {
         State = state;
         SysprocName = sysprocName;
      }

      public override string ToString()
      {
         // A false State gives the "off" message; true falls through to the "on" message, and both
         // receive only SysprocName.
         if(!State)
            return BrasaVia.FLStrings.CM_LaserStateAdjustedOffFormat(SysprocName);
         return BrasaVia.FLStrings.CM_LaserStateAdjustedOnFormat(SysprocName);
      }
   }

   /// <summary>
   /// Records five boolean point settings being saved for a system process.
   /// </summary>
   public class History_MPoint_Settings_Saved : HistoryEntryBase
   {
      public bool P1 { get; private set; }
      public bool P2 { get; private set; }
      public bool P3 { get; private set; }
      public bool P4 { get; private set; }
      public bool P5 { get; private set; }
      public string SysprocName { get; private set; }

      public History_MPoint_Settings_Saved(System.DateTime timeStamp,
         bool p1, bool p2, bool p3, bool p4, bool p5, string sysprocName)
         : base(timeStamp)
      {
         P1 = p1;
         P2 = p2;
         P3 = p3;
         P4 = p4;
         P5 = p5;
         SysprocName = sysprocName;
      }

      public override string ToString()
      {
         // SysprocName is passed first here, ahead of the flags in P1 to P5 order, although the
         // constructor takes it last.
         return BrasaVia.FLStrings.CM_MPointSettingsSavedFormat(SysprocName, P1, P2, P3, P4, P5);
      }
   }

   /// <summary>
   /// Records three velocity coefficients being saved. Unlike the point-settings entry, the process
   /// name is passed after the values.
   /// </summary>
   public class History_Velocity_Coefficients_Saved : HistoryEntryBase
   {
      public double Coefficient1 { get; private set; }
      public double Coefficient2 { get; private set; }
      public double Coefficient3 { get; private set; }
      public string SysprocName { get; private set; }
      public History_Velocity_Coefficients_Saved(System.DateTime timeStamp, double coefficient1, double coefficient2, double coefficient3, string sysprocName)
         : base(timeStamp)
      {
         Coefficient1 = coefficient1;
         Coefficient2 = coefficient2;
         Coefficient3 = coefficient3;
         SysprocName = sysprocName;
      }

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_VelocityCoefficientsSavedFormat(Coefficient1, Coefficient2, Coefficient3, SysprocName);
      }
   }

   /// <summary>
   /// Records a failed level adjustment for a named system process; only the name reaches the
   /// message.
   /// </summary>
   public class History_Level_Adjust_Failed : HistoryEntryBase
   {
      public string SysprocName { get; private set; }
      public History_Level_Adjust_Failed(System.DateTime timeStamp, string sysprocName)
         : base(timeStamp)
      {
         SysprocName = sysprocName;
      }

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_LevelAdjustFailedFormat(SysprocName);
      }
   }

   /// <summary>
   /// Records a failed diagnostic retrieval for a named sensor.
   /// </summary>
   public class History_Diagnostic_Retrieval_Failed : HistoryEntryBase
   {
      public string SensorName { get; private set; }
      public History_Diagnostic_Retrieval_Failed(System.DateTime timeStamp, string sensorName)
         : base(timeStamp)
      {
         SensorName = sensorName;
      }

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_DiagnosticRetrievalFailedFormat(SensorName);
      }
   }

   /// <summary>
   /// Records a request for sensor diagnostics. It pairs with the failure entry above and uses the
   /// same single sensor-name field.
   /// </summary>
   public class History_Diagnostic_Retrieval_Requested : HistoryEntryBase
   {
      public string SensorName { get; private set; }
      public History_Diagnostic_Retrieval_Requested(System.DateTime timeStamp, string sensorName)
         : base(timeStamp)
      {
         SensorName = sensorName;
      }

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_DiagnosticRetrievalRequestedFormat(SensorName);
      }
   }

   /// <summary>
   /// Records a data retrieval into a file, with an optional time range. The two-argument
   /// constructor stores DateTime.MinValue in both times, and ToString treats that value as "no
   /// range".
   /// </summary>
   public class History_Data_Retrieved : HistoryEntryBase
   {
      public System.DateTime StartingTime { get; private set; }
      public System.DateTime EndingTime { get; private set; }
      public string FileName { get; private set; }
      public History_Data_Retrieved(System.DateTime timeStamp, string fileName)
         : base(timeStamp)
      {
         // MinValue is the marker for "no time given", so a real range that starts at MinValue
         // would be indistinguishable from no range.
         StartingTime = System.DateTime.MinValue;
         EndingTime = System.DateTime.MinValue;
         FileName = fileName;
      }

      public History_Data_Retrieved(System.DateTime timeStamp, System.DateTime startingTime, System.DateTime endingTime, string fileName)
         : base(timeStamp)
      {
         StartingTime = startingTime;
         EndingTime = endingTime;
         FileName = fileName;
      }

      public override string ToString()
      {
         string timeRange = "";
         // The range is shown only when both ends are set. If just one differs from MinValue,
         // nothing is appended, and the message ends with the file text only.
         if ( StartingTime != System.DateTime.MinValue
              && EndingTime != System.DateTime.MinValue) {
            // Formats with the current culture's default DateTime text, giving for example "
            // (start - end)" appended after the retrieved-file message.
            timeRange = string.Format(" ({0} - {1})", StartingTime, EndingTime);
         }
            
         return BrasaVia.FLStrings.CM_DataRetrievedFormat(FileName) + timeRange;
      }
   }

   /// <summary>
   /// Records a system fault. The fault text is stored as one string whose '/'-separated parts are
   /// taken apart only when the entry is displayed.
   /// </summary>
   public class History_System_Fault : HistoryEntryBase
   {
      public string SystemFault { get; private set; }

      public History_System_Fault(System.DateTime timeStamp, string systemFault)
         : base(timeStamp)
      {
         SystemFault = systemFault;
      }

      public override string ToString()
      {
         // Splitting happens on every ToString call; a null SystemFault would throw here rather
         // than in the constructor.
         string[] strList = SystemFault.Split(new char[] { '/' });

         // Split always returns at least one element, so systemDesc is the text before the first
         // '/', or the whole string when there is none. For "A/B/C", systemDesc is "A", sprocName
         // is "B", and "C" is ignored.
         string systemDesc = (strList.Length > 0) ? strList[0] : BrasaVia.FLStrings.CM_Unknown;
         // Without any '/', the process name falls back to the unknown label.
         string sprocName = (strList.Length > 1) ? strList[1] : BrasaVia.FLStrings.CM_Unknown;

         // The process name is passed before the description, the reverse of their order in the
         // stored string.
         return BrasaVia.FLStrings.CM_SystemFaultFormat(sprocName, systemDesc);
      }
   }

   /// <summary>
   /// Records an automatic totalizer reset, with an optional final total that is shown only when
   /// TotalSupplied is true.
   /// </summary>
   public class History_Totalizer_Auto_Reset : HistoryEntryBase
   {
      public bool TotalSupplied { get; private set; }
      public double Total { get; private set; }
      public string TotalUnits { get; private set; }
      public string TotalizerName { get; private set; }

      public History_Totalizer_Auto_Reset(System.DateTime timeStamp, bool totalSupplied, double total, string[] units, string totalizerName)
         : base(timeStamp)
      {
         TotalSupplied = totalSupplied;
         Total = total;
         // The units array must have at least two elements, because only index 1 is kept; a
         // shorter array throws IndexOutOfRangeException when the entry is built.
         TotalUnits = units[1];
         TotalizerName = totalizerName;
      }

      public override string ToString()
      {
         string totalString = BrasaVia.FLStrings.CM_TotalizerAutoResetFormat(TotalizerName);

         // The total and its unit are appended as a suffix to the base reset message; when
         // TotalSupplied is false, Total and TotalUnits are stored but never shown.
         if (TotalSupplied)
            totalString += BrasaVia.FLStrings.CM_TotalizerAutoResetTotalFormat(Total, TotalUnits);

         return totalString;
      }
   }

   /// <summary>
   /// Records a sampler being enabled or disabled; State true means enabled.
   /// </summary>
   public class History_Sampler_State : HistoryEntryBase
   {
      public bool State { get; private set; }
      public string SamplerName { get; private set; }

      public History_Sampler_State(System.DateTime timeStamp, bool state, string samplerName)
         : base(timeStamp)
      {
         State = state;
         SamplerName = samplerName;
      }

      public override string ToString()
      {
         if(State)
            return BrasaVia.FLStrings.CM_SamplerStateEnabledFormat(SamplerName);
         else
            return BrasaVia.FLStrings.CM_SamplerStateDisabledFormat(SamplerName);
      }
   }

   /// <summary>
   /// Records a change of backlight mode. The enum value goes to the format helper unchanged.
   /// </summary>
   public class History_Backlight_Mode : HistoryEntryBase
   {
      public enum LightMD
      {
         TIMEOUT,
         ON,
         OFF
      };
      public LightMD Mode { get; private set; }
      public History_Backlight_Mode(System.DateTime timeStamp, LightMD mode) : base(timeStamp)
      {
          Mode = mode;
      }

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_BacklightModeFormat(Mode);
      }
   }

   /// <summary>
   /// Records a pH calibration's two slope values together with the probe or channel name.
   /// </summary>
   public class History_pH_Calibration_Slope : HistoryEntryBase
   {
      public double FourSeven { get; private set; }
      public double SevenTen { get; private set; }
      public string Name { get; private set; }
      public History_pH_Calibration_Slope(System.DateTime timeStamp, double fourSeven, double sevenTen, string name)
         : base(timeStamp)
      {
         FourSeven = fourSeven;
         SevenTen = sevenTen;
         Name = name;
      }

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_pHCalibrationSlopeFormat(FourSeven, SevenTen, Name);
      }
   }

   /// <summary>
   /// Records a conditional proxy being set up. Its data-type label is resolved through the held
   /// DataMapping at display time, and its Name is a '/'-separated string of two or three parts.
   /// </summary>
   public class History_Conditional_Proxy_Configured : HistoryEntryBase
   {
      public enum ConditionalActions
      {
         AVERAGE,
         ADD,
         FORMULA
      }

      public ENUM_DATA_TYPE DataType { get; private set; }
      public History_Condition_Saved.CondType ConditionType { get; private set; }
      public ConditionalActions Action { get; private set; }
      public string Name { get; private set; }
      /// <summary>
      /// The stored mapping is used only inside ToString; a null mapping is accepted by the
      /// constructor but fails when the entry is displayed.
      /// </summary>
      private DataMapping DataMap;

      public History_Conditional_Proxy_Configured(System.DateTime timeStamp, DataMapping dmap, ENUM_DATA_TYPE dt, History_Condition_Saved.CondType conditionType, ConditionalActions action, string name)
         : base(timeStamp)
      {
         DataMap = dmap;
         DataType = dt;
         ConditionType = conditionType;
         Action = action;
         Name = name;
      }

      public override string ToString()
      {
         // Name is split on '/', and the short branch reads strList[1], so a Name without at least
         // one '/' shows the unknown label for that part.
         string[] strList = Name.Split(new char[] { '/' });
         // A fresh definition is created on each call and filled by the lookup, so the label
         // reflects the mapping's contents when ToString runs, not when the entry was created.
         DataMappingDef processedDM = new DataMappingDef();
         DataMap.GetDataMappingByEnum(DataType, ref processedDM);
         // Three or more parts select the three-name message; any fourth or later part is dropped.
         // For "a/b/c/d", the names passed are "a", "b" and "c".
         if(strList.Length > 2)
            return BrasaVia.FLStrings.CM_ConditionalProxyConfigured2Format(processedDM.dataTypeLabel, ConditionType, Action, strList[0], strList[1], strList[2]);
         else
            return BrasaVia.FLStrings.CM_ConditionalProxyConfigured1Format(processedDM.dataTypeLabel, ConditionType, Action, strList[0], (strList.Length > 1) ? strList[1] : BrasaVia.FLStrings.CM_Unknown);
      }
   }

   /// <summary>
   /// Records a conditional proxy being removed. It resolves the data-type label the same way as
   /// the configured entry but passes Name whole, without splitting.
   /// </summary>
   public class History_Conditional_Proxy_Unconfigured : HistoryEntryBase
   {
      public ENUM_DATA_TYPE DataType { get; private set; }
      public string Name { get; private set; }
      private DataMapping DataMap;

      public History_Conditional_Proxy_Unconfigured(System.DateTime timeStamp, DataMapping dmap, ENUM_DATA_TYPE dt, string name)
         : base(timeStamp)
      {
         DataMap = dmap;
         DataType = dt;
         Name = name;
      }

      public override string ToString()
      {
         DataMappingDef processedDM = new DataMappingDef();
         // As in the configured entry, the lookup runs at display time against the DataMapping
         // reference held since construction.
         DataMap.GetDataMappingByEnum(DataType, ref processedDM);
         return BrasaVia.FLStrings.CM_ConditionalProxyUnconfiguredFormat(processedDM.dataTypeLabel, Name);
      }
   }

   /// <summary>
   /// Records low-power mode being turned on or off; the boolean goes straight to the message
   /// helper.
   /// </summary>
   public class History_Low_Power_Mode : HistoryEntryBase
   {
      public bool Mode { get; private set; }
      public History_Low_Power_Mode(System.DateTime timeStamp, bool mode)
         : base(timeStamp)
      {
         Mode = mode;
      }

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_LowPowerModeFormat(Mode);
      }
   }

   /// <summary>
   /// Records a trapezoidal flume size chosen for flow-rate calculation, with the flume's name.
   /// </summary>
   public class History_Flow_Rate_Flume_Trap : HistoryEntryBase
   {
      /// <summary>
      /// The members carry explicit numeric values, so a code such as 54 cast to TrapType maps to
      /// EXTRALARGE60V. Any other number cast to this enum still compiles and falls into the
      /// default branch below.
      /// </summary>
      public enum TrapType
      {
         WSC = 13,
         LARGE60V = 14,
         SRC = 15,
         EXTRALARGE60V = 54
      };
      public TrapType Type { get; private set; }
      public string Name { get; private set; }
      public History_Flow_Rate_Flume_Trap(System.DateTime timeStamp, TrapType type, string name)
         : base(timeStamp)
      {
         Type = type;
         Name = name;
      }

      public override string ToString()
      {
         string traptype;
         // Maps each known trap type to its size label; every unlisted value becomes the unknown
         // label instead of throwing.
         switch(Type)
         {
            case TrapType.WSC:
               traptype = BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_2_IN_45_DEG;
               break;
            case TrapType.LARGE60V:
               traptype = BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_LARGE_60_DEG;
               break;
            case TrapType.SRC:
               traptype = BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_12_IN_45_DEG;
               break;
            case TrapType.EXTRALARGE60V:
               traptype = BrasaVia.FLStrings.IDS_TRAPEZOIDAL_SIZE_EXTRA_LARGE_60_DEG;
               break;
            default:
               traptype = BrasaVia.FLStrings.CM_Unknown;
               break;
         }
         return BrasaVia.FLStrings.CM_FlowRateFlumeTrapFormat(traptype, Name);
      }
   }

   /// <summary>
   /// Records the formula text configured for a conditional proxy.
   /// </summary>
   public class History_Conditional_Proxy_Formula : HistoryEntryBase
   {
      public string Formula { get; private set; }
      public History_Conditional_Proxy_Formula(System.DateTime timeStamp, string formula)
         : base(timeStamp)
      {
         Formula = formula;
      }

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_ConditionalProxyFormulaFormat(Formula);
      }
   }

   /// <summary>
   /// Records the first group of advanced velocity settings: three flags and two distance-to-bottom
   /// values, each shown with its own unit label.
   /// </summary>
   public class History_VelocityAdvancedSet1 : HistoryEntryBase
   {
      public string Name { get; private set; }
      private readonly bool Peak, Adaptive, Heater;
      private readonly double usDistanceToBottom, lfDistanceToBottom;
      private readonly string usUnitStr, lfUnitStr;
      public History_VelocityAdvancedSet1(System.DateTime timeStamp, bool peak, bool adaptive, bool heater,
                                          double usBottom, double lfBottom, string name, string[] units)
         : base(timeStamp)
      {
         Peak = peak;
         Adaptive = adaptive;
         Heater = heater;

         usDistanceToBottom = usBottom;
         lfDistanceToBottom = lfBottom;

         // The units array must have at least five elements, since indexes 3 and 4 are read;
         // elements 0 to 2 are ignored by this entry.
         usUnitStr = units[3];
         lfUnitStr = units[4];

         Name = name;
      }

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_VelocityAdvancedSet1Format(
            Peak, Adaptive, Heater, usDistanceToBottom, usUnitStr, lfDistanceToBottom, lfUnitStr, Name);
      }
   }

   /// <summary>
   /// Records the second group of advanced velocity settings: polarity and slope flags plus maximum
   /// distance and velocity limits with their units.
   /// </summary>
   public class History_VelocityAdvancedSet2 : HistoryEntryBase
   {
      public string Name { get; private set; }
      private readonly bool Polarity, Slope;
      private readonly double MaxDistance, MaxVelocity;
      private readonly string distUnitStr, velUnitStr;
      public History_VelocityAdvancedSet2(System.DateTime timeStamp, bool polarity, double maxDist,
                                          double maxVel, bool slope, string name, string[] units)
         : base(timeStamp)
      {
         Polarity = polarity;
         MaxDistance = maxDist;
         MaxVelocity = maxVel;
         Slope = slope;

         // The units array needs at least three elements; index 1 labels the distance and index 2
         // the velocity.
         distUnitStr = units[1];
         velUnitStr = units[2];

         Name = name;
      }

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_VelocityAdvancedSet2Format(
            Polarity, MaxDistance, distUnitStr, MaxVelocity, velUnitStr, Slope, Name);
      }
   }

   /// <summary>
   /// Records the third group of advanced velocity settings. Which constructor was used decides,
   /// through the extended flag, whether two extra values are shown.
   /// </summary>
   public class History_VelocityAdvancedSet3 : HistoryEntryBase
   {
      public string Name { get; private set; }
      private readonly bool Horizontal, extended;
      private readonly double StartBin, MaxDepth, StopBin, MinDopplerPower;
      private readonly string depthUnitStr;

      /// <summary>
      /// The short form leaves StopBin and MinDopplerPower at their default of 0 and marks the
      /// entry as not extended, so those zeros are never displayed.
      /// </summary>
      public History_VelocityAdvancedSet3(System.DateTime timeStamp, bool horizontal, double startbin, double maxdepth, string name, string[] units)
          :base(timeStamp)
      {
         Horizontal = horizontal;
         StartBin = startbin;
         MaxDepth = maxdepth;
         // Both constructors take the depth unit from index 2, so the units array needs at least
         // three elements.
         depthUnitStr = units[2];
         Name = name;
         extended = false;
      }

      public History_VelocityAdvancedSet3(System.DateTime timeStamp, bool horizontal, double startbin, double maxdepth, double stopbin,double minDopplerPower, string name, string[] units)
          : base(timeStamp)
      {
         Horizontal = horizontal;
         StartBin = startbin;
         MaxDepth = maxdepth;
         depthUnitStr = units[2];
         Name = name;
         StopBin = stopbin;
         MinDopplerPower = minDopplerPower;
         extended = true;
      }

      public override string ToString()
      {
            // The extended message takes the same five values plus StopBin and MinDopplerPower,
            // appended after Name.
            if (extended == true)
            {
                return BrasaVia.FLStrings.CM_VelocityAdvancedSet3ExtendedFormat(
                Horizontal, StartBin, MaxDepth, depthUnitStr, Name, StopBin, MinDopplerPower);
            }
            else
            {
                return BrasaVia.FLStrings.CM_VelocityAdvancedSet3Format(
                Horizontal, StartBin, MaxDepth, depthUnitStr, Name);
            }
      }
   }

   /// <summary>
   /// Records an analog input calibration point: whether it is the low or high point, the current
   /// before and after correction, and whether the input is passive or active.
   /// </summary>
   public class History_AnalogInputAdjusted : HistoryEntryBase
   {
      public enum PointType
      {
         LOW,
         HIGH
      };

      public enum ModeType
      {
         PASSIVE,
         ACTIVE
      };

      public PointType Point { get; private set; }
      public double UncorrectedCurrent { get; private set; }
      public double CorrectedCurrent { get; private set; }
      public ModeType Mode { get; private set; }
      public string Name { get; private set; }
      public History_AnalogInputAdjusted(System.DateTime timeStamp, PointType point, double uncorrectedCurrent, double correctedCurrent, ModeType mode, string name)
         : base(timeStamp)
      {
         Point = point;
         UncorrectedCurrent = uncorrectedCurrent;
         CorrectedCurrent = correctedCurrent;
         Mode = mode;
         Name = name;
      }

      public override string ToString()
      {
         // Name leads the argument list here, even though the constructor takes it last.
         return BrasaVia.FLStrings.CM_AnalogInputAdjustedFormat(Name, Point, UncorrectedCurrent, CorrectedCurrent, Mode);
      }
   }

   /// <summary>
   /// Records the display power mode, either timing out after key inactivity or staying on.
   /// </summary>
   public class History_DisplayPowerMode : HistoryEntryBase
   {
      public enum ModeType
      {
         KEY_TIMEOUT,
         ON
      };

      public ModeType Mode { get; private set; }
      public History_DisplayPowerMode(System.DateTime timeStamp, ModeType mode)
         : base(timeStamp)
      {
         Mode = mode;
      }

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_DisplayPowerModeFormat(Mode);
      }
   }

   /// <summary>
   /// Records a load calculation being defined from a flow input and a mass-concentration input, or
   /// being deleted.
   /// </summary>
   public class History_LoadCalculation : HistoryEntryBase
   {
      public string Name { get; private set; }
      public string FlowInput { get; private set; }
      public string MassConcentrationInput { get; private set; }
      public History_LoadCalculation(System.DateTime timeStamp, string name, string flowInput, string massConcentrationInput)
         : base(timeStamp)
      {
         Name = name;
         FlowInput = flowInput;
         MassConcentrationInput = massConcentrationInput;
      }

      public override string ToString()
      {
         // A null or empty value in either input is treated as a deletion, and only Name is shown;
         // both inputs must be non-empty for the full message.
         if (string.IsNullOrEmpty(FlowInput) || string.IsNullOrEmpty(MassConcentrationInput))
            return BrasaVia.FLStrings.CM_LoadCalculationDeletedFormat(Name);
         return BrasaVia.FLStrings.CM_LoadCalculationFormat(Name, FlowInput, MassConcentrationInput);
      }
   }

   /// <summary>
   /// Records a rain event state as an integer code for the named item.
   /// </summary>
   public class History_RainEvent : HistoryEntryBase
   {
      public string Name { get; private set; }
      public int State { get; private set; }
      public History_RainEvent(System.DateTime timeStamp, int state, string name)
         : base(timeStamp)
      {
         Name = name;
         State = state;
      }

      public override string ToString()
      {
         // Code 0 gives the rain-event message and 1 the dry-end message. Any other value, such as
         // 7, gives the invalid message with that number shown.
         if(State == 0) 
            return BrasaVia.FLStrings.CM_RainEventTrueFormat(Name);
         if(State == 1)
            return BrasaVia.FLStrings.CM_RainEventDryEndFormat(Name);
         return BrasaVia.FLStrings.CM_RainEventInvalidFormat(Name, State);
      }
   }

   /// <summary>
   /// Records five voltage readings, each paired with a unit label from the same position in the
   /// units array.
   /// </summary>
   public class History_VoltageEvent : HistoryEntryBase
   {
      public History_VoltageEvent(System.DateTime timeStamp, double v1, double v2, double v3, double v4, double v5, string[] units)
         : base(timeStamp)
      {
         voltages_ = new double[5];
         voltages_[0] = v1;
         voltages_[1] = v2;
         voltages_[2] = v3;
         voltages_[3] = v4;
         voltages_[4] = v5;
         // The array reference itself is kept, not a copy, so later changes the caller makes to
         // that array change what ToString prints.
         units_ = units;
      }

      public override string ToString()
      {
         // Reads units indexes 0 to 4. A units array with fewer than five elements is accepted by
         // the constructor but throws IndexOutOfRangeException here.
         return BrasaVia.FLStrings.CM_VoltageEventFormat(voltages_[0], units_[0],
            voltages_[1], units_[1], voltages_[2], units_[2], voltages_[3], units_[3], voltages_[4], units_[4]);
      }

      private readonly double[] voltages_;
      private readonly string[] units_;
   }

   /// <summary>
   /// Records a sensor firmware update attempt and its result. Unlike the other entries, its
   /// properties have public setters, so ToString shows whatever values were assigned most
   /// recently.
   /// </summary>
   public class History_Sensor_Firmware_Updated : HistoryEntryBase
   {
      public string Sensor { get; set; }
      public bool Pass { get; set; }
      public int Major { get; set; }
      public int Minor { get; set; }
      public int Micro { get; set; }

      public History_Sensor_Firmware_Updated(System.DateTime timeStamp, bool pass, int major, int minor, int micro, string sensor)
         : base(timeStamp)
      {
         Pass = pass;
         Major = major;
         Minor = minor;
         Micro = micro;
         Sensor = sensor;
      }

      public override string ToString()
      {
         // A failed update reports only the sensor. On success the version is zero-padded, so
         // Major 1, Minor 2, Micro 3 becomes "1.02.003".
         if (!Pass)
            return BrasaVia.FLStrings.CM_SensorFirmwareFailedFormat(Sensor);
         else
            return BrasaVia.FLStrings.CM_FirmwareUpdatedFormat(string.Format("{0}.{1:D2}.{2:D3}", Major, Minor, Micro), Sensor);
      }
   }

   /// <summary>
   /// Records an action on a named flow data table, encoded as an integer.
   /// </summary>
   public class Flow_Data_Table_Action : HistoryEntryBase
   {
      public string Name { get; private set; }
      public int Action { get; private set; }
      public Flow_Data_Table_Action(System.DateTime timeStamp, int action, string name)
         : base(timeStamp)
      {
         Action = action;
         Name = name;
      }
      public override string ToString()
      {
         // Codes 0 to 3 mean uploaded, downloaded, deleted and renamed. Any other code returns the
         // bare unknown label, without the table name.
         switch (Action)
         {
            case 0:
               return BrasaVia.FLStrings.CM_FlowDataTableUploadedFormat(Name);
            case 1:
               return BrasaVia.FLStrings.CM_FlowDataTableDownloadedFormat(Name);
            case 2:
               return BrasaVia.FLStrings.CM_FlowDataTableDeletedFormat(Name);
            case 3:
               return BrasaVia.FLStrings.CM_FlowDataTableRenamedFormat(Name);
            default:
               return BrasaVia.FLStrings.CM_Unknown;
         }

      }
   }

   /// <summary>
   /// Records a new low-battery cutoff threshold being saved.
   /// </summary>
   public class History_LowBatterySaved : HistoryEntryBase
   {
       public double CutoffThreshold { get; private set; }
       public History_LowBatterySaved(System.DateTime timeStamp, double cutoffThreshold)
           : base(timeStamp)
       {
           CutoffThreshold = cutoffThreshold;
       }

       public override string ToString()
       {
           // The threshold is rounded to two decimals with the current culture's separator before
           // formatting; for example, 11.456 becomes "11.46".
           return BrasaVia.FLStrings.CM_LowBatterySavedFormat(CutoffThreshold.ToString("0.00"));
       }
   }

   /// <summary>
   /// Records that all history was cleared. It carries no data besides the timestamp, and its text
   /// is a fixed string.
   /// </summary>
   public class Delete_All_History : HistoryEntryBase
   {
      public Delete_All_History(System.DateTime timeStamp)
          : base(timeStamp)
      {}

      public override string ToString()
      {
         return BrasaVia.FLStrings.CM_DeleteAllHistory;
      }
   }

   /// <summary>
   /// Records a power source switch, with the previous and new sources given as integer indexes.
   /// </summary>
   public class History_Battery_Switch : HistoryEntryBase
   {
      private int _from, _to;

      public History_Battery_Switch(System.DateTime timeStamp, int from, int to)
         : base(timeStamp)
      {
         _from = from;
         _to = to;
      }

      public override string ToString()
      {
         // The positions fix the meaning of the codes: 0 is external power, 1 is bank 1 and 2 is
         // bank 2.
         string[] batts = 
         { 
            BrasaVia.FLStrings.CM_BatterySwitchEvent_External, 
            BrasaVia.FLStrings.CM_BatterySwitchEvent_Bank1, 
            BrasaVia.FLStrings.CM_BatterySwitchEvent_Bank2 
         };

         // Both indexes must be in the range 0 to 2; any other value throws
         // IndexOutOfRangeException when the entry is displayed, not when it is built.
         return BrasaVia.FLStrings.CM_BatterySwitchEventFormat(batts[_from], batts[_to]);
      }
   }
}
