/*
 * Exposes one native configuration record as managed properties, reached through the
 * ConfigurationPointer held in m_spConfiguration. Most getters dereference that pointer with
 * ConfigurationPointer.op_MemberSelection and read one field directly, turning it into a bool,
 * enum, number or small wrapper object. Most setters instead pass the record pointer and the new
 * value to a matching Module1 function. The shape segment values, the point list and the
 * advanced-command list are read and changed only through Module1 calls. Observers hear about
 * changes only when RefreshObservers is called, and Dispose releases the pointer holder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using LorsaNor;

namespace Telnovex.MGDIntegration
{
    public partial class MGDConfiguration : INotifyPropertyChanged, IDisposable
    {
        #region Members

        /// <summary>
        /// Readonly, so an instance stays bound to the same native record for its whole life.
        /// Nothing is cached on the managed side: each property access dereferences the pointer
        /// again. A change made to the record by other code therefore shows up on the next read.
        /// </summary>
        private readonly ConfigurationPointer m_spConfiguration;
        /// <summary>
        /// Backing delegate for PropertyChanged, needed because the event has custom add and remove
        /// accessors. It is null while no handler is attached, and RefreshObservers checks for that
        /// before invoking.
        /// </summary>
        private PropertyChangedEventHandler m_propertyChangedEvent = null;

        #endregion // Members


        #region Properties

    	/// <summary>
    	/// Virtual event with explicit accessors over m_propertyChangedEvent. None of the property
    	/// setters below raise it, so a caller that changes values has to call RefreshObservers for
    	/// bound observers to refresh.
    	/// </summary>
    	public virtual event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Delegate.Combine returns value itself when the current list is null, so the
                // first subscription needs no special case. Adding the same handler twice puts it
                // in the list twice, and it then runs twice per notification.
                m_propertyChangedEvent = (PropertyChangedEventHandler)System.Delegate.Combine(m_propertyChangedEvent, value);
            }
            remove
            {
                // Delegate.Remove takes out the last matching occurrence and returns null once the
                // list is empty, which brings back the null check in RefreshObservers. Removing a
                // handler that was never added leaves the list as it was.
                m_propertyChangedEvent = (PropertyChangedEventHandler)System.Delegate.Remove(m_propertyChangedEvent, value);
            }
            
        }

        /// <summary>
        /// A new MGDDeviceID is built from the record on each read, and the same holds for
        /// DopplerUnitID below.
        /// </summary>
        public MGDDeviceID DopplerID
        {
            get
            {
                unsafe
                {
                    return new MGDDeviceID(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->dopOriginalId);
                }
            }
            set
            {
                unsafe
                {
                    // Writes the record field directly, as the DopplerUnitID and MeterType setters
                    // also do. Every other setter in this class goes through a Module1 function
                    // instead.
                    ConfigurationPointer.op_MemberSelection(m_spConfiguration)->dopOriginalId = value.IDValue;
                }
            }
        }

        /// <summary>
        /// Round-trips through IDValue: the setter stores value.IDValue in unitId, and the getter
        /// wraps the stored raw value in a new UnitID.
        /// </summary>
        public UnitID DopplerUnitID
        {
            get
            {
                unsafe
                {
                    return new UnitID(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->unitId);
                }
            }
            set
            {
                unsafe
                {
                    ConfigurationPointer.op_MemberSelection(m_spConfiguration)->unitId = value.IDValue;
                }
            }
        }

        /// <summary>
        /// Stored in nAdcpType as a signed byte. In the default unchecked context the enum is
        /// narrowed without an error, so an enum value of 200 is stored as -56. It reads back as
        /// (MGDMeterType)(-56), which the cast accepts even if no member has that value.
        /// </summary>
        public MGDMeterType MeterType
        {
            get
            {
                unsafe
                {
                    return (MGDMeterType)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nAdcpType;
                }
            }

            set
            {
                unsafe
                {
                    ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nAdcpType = (sbyte)value;
                }
            }
        }

        /// <summary>
        /// Read from nRecording but written through Module1.SetModeType after narrowing the enum to
        /// byte. Only values 0 to 255 keep their value; in the default unchecked context 256 would
        /// become 0.
        /// </summary>
        public ConnectionType ConnectionType
        {
            get
            {
                unsafe
                {
                    return (ConnectionType)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nRecording;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetModeType(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (byte) value);
                }
            }
        }

        /// <summary>
        /// The getter reads nStartPort directly while the setter calls Module1.SetPort. A read
        /// right after a write therefore returns whatever SetPort left in that field, and this
        /// class does not compare the two.
        /// </summary>
        public int SerialPort
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nStartPort;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetPort(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Same pattern as SerialPort: nStartBaud is read directly, and writing goes through
        /// Module1.SetBaudRate.
        /// </summary>
        public int SerialBaud
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nStartBaud;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetBaudRate(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Backed by nRecordPort and written through Module1.SetPortIndex. With ModemBaud it forms
        /// a second port and baud pair beside SerialPort and SerialBaud, stored in separate fields.
        /// </summary>
        public int ModemPort
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nRecordPort;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetPortIndex(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Reads nRecordBaud; writes go through Module1.SetSecondaryBaudRate rather than the
        /// SetBaudRate call used by SerialBaud.
        /// </summary>
        public int ModemBaud
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nRecordBaud;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSecondaryBaudRate(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// The raw nDisplayType byte is cast to ExternalDeviceType on read. Writes narrow the enum
        /// to byte before Module1.SetSurfaceType.
        /// </summary>
        public ExternalDeviceType ExternalDevice
        {
            get
            {
                unsafe
                {
                    return (ExternalDeviceType)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nDisplayType;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSurfaceType(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (byte) value);
                }
            }
        }

        /// <summary>
        /// Every bool property in this class decodes its flag as true only when the stored value
        /// equals exactly 1, so a raw 2 or 255 reads as false. Every bool setter sends exactly 1 or
        /// 0 to its Module1 flag function.
        /// </summary>
        public bool FixedBaud
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bFixedFormat == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetFixedFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Backed by bSoftBreak and written through Module1.SetSoftBreakFlag. It is independent of
        /// FixedBaud, which uses bFixedFormat.
        /// </summary>
        public bool SoftBreak
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bSoftBreak == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSoftBreakFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Enum held in nFormat and written through Module1.SetOutputFormat after narrowing to
        /// byte, like the other enum properties.
        /// </summary>
        public DataFormat DataFormat
        {
            get
            {
                unsafe
                {
                    return (DataFormat)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nFormat;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetOutputFormat(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (byte)value);
                }
            }
        }

        /// <summary>
        /// DataQVD through DataShape each pair one record field with its own Module1 flag setter.
        /// This class handles them one by one, so setting one flag here does not touch the others.
        /// </summary>
        public bool DataQVD
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bQVDFormat == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetQvdFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Reads bVelocity; written through Module1.SetVelocityFlag, not the SetVelocity call that
        /// MaxVelocity uses for a number.
        /// </summary>
        public bool DataVelocity
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bVelocity == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetVelocityFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Reads bAmplitude; written through Module1.SetAmplitudeFlag, separate from the
        /// SetAmplitudeLow and SetAmplitudeHigh calls used by the fish-screen properties.
        /// </summary>
        public bool DataAmplitude
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bAmplitude == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetAmplitudeFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }
        public bool DataCorrelation
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bCorrelation == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetCorrelationFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }
        public bool DataPercentGood
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bPercentGood == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetPercentGoodFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }
        /// <summary>
        /// Backed by bHRW and Module1.SetHrwFlag.
        /// </summary>
        public bool DataHRW
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bHRW == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetHrwFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }
        public bool DataShape
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bShape == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetShapeFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Backed by bRecord and Module1.SetRecordFlag. It is separate from ConnectionType, which
        /// reads nRecording.
        /// </summary>
        public bool RecordInternal
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bRecord == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetRecordFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }
        /// <summary>
        /// Backed by bOutput and Module1.SetOutputFlag.
        /// </summary>
        public bool OutputSerial
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bOutput == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetOutputFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Byte read from nReduced and passed unchanged to Module1.SetReducedValue. The byte type
        /// alone limits the value to 0 through 255.
        /// </summary>
        public byte ReducedInterval
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nReduced;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetReducedValue(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Int16 read from nSampleInterval and passed to Module1.SetSampleInterval. Negative values
        /// reach Module1 unchecked by this class.
        /// </summary>
        public Int16 SampleInterval
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nSampleInterval;
                }
            }

            set
            {
                unsafe
                {
                    Module1.SetSampleInterval(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Backed by bMode12 and Module1.SetMode12Flag, with the same exact-1 decoding as the other
        /// flags.
        /// </summary>
        public bool Mode12
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bMode12 == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetMode12Flag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Exposes nDeployment as a byte and writes it through Module1.SetDeploymentType. The
        /// property name shares nothing with the field or function name, so trace it by those
        /// calls.
        /// </summary>
        public byte LastDownload
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nDeployment;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetDeploymentType(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }
        /// <summary>
        /// The DataType attribute declares metres from 0 to 10000. The setter passes value to
        /// Module1.SetDepth without checking that range first.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters, MinValue = 0.0, MaxValue = 10000.0)]
        public double ForcedDepth
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nDepth;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetDepth(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }
        /// <summary>
        /// Int16 read from nIceDepthAvgPings and written through Module1.SetPingCount.
        /// </summary>
        public Int16 Pings
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nIceDepthAvgPings;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetPingCount(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// The getter reads nIceDepth, while the setter calls Module1.SetMaxDepth. Trace writes by
        /// these calls rather than by the property name. Unlike ForcedDepth, no range is attached.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters)]
        public double MinDepth
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nIceDepth;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetMaxDepth(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }
        /// <summary>
        /// Reads nVelocity and writes through Module1.SetVelocity. The attribute gives metres per
        /// second but no limits.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.VELOCITY, Units.MetersPerSecond)]
        public double MaxVelocity
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nVelocity;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetVelocity(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }

        }

        /// <summary>
        /// Enum read from nBarCorrType and written through Module1.SetProbeType after narrowing to
        /// byte.
        /// </summary>
        public BatteryType BatteryType
        {
            get
            {
                unsafe
                {
                    return (BatteryType)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nBarCorrType;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetProbeType(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (byte) value);
                }
            }
        }

        /// <summary>
        /// Enum read from nBarCorrSensor and written through Module1.SetSensorId after narrowing to
        /// byte.
        /// </summary>
        public SecondaryDepthSensor SecSensor
        {
            get
            {
                unsafe
                {
                    return (SecondaryDepthSensor)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nBarCorrSensor;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSensorId(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (byte) value);
                }
            }
        }

        /// <summary>
        /// Declared range is 0 to 30 metres. The value goes straight to Module1.SetSpan without a
        /// range check in this class.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters, MinValue = 0.0, MaxValue = 30.0)]
        public double SecSpan
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nBarCorrSpan;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSpan(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// This range allows negatives, from -0.5 to 9.999 metres, so zero is not a lower bound for
        /// this offset. The value is passed to Module1.SetOffset as is.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters, MinValue = -0.5, MaxValue = 9.999)]
        public double SecOffset
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nBarCorrOffset;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetOffset(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }

        }

        /// <summary>
        /// Backed by bShallow and Module1.SetShallowFlag.
        /// </summary>
        public bool ModeShallow
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bShallow == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetShallowFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Backed by bReverse and Module1.SetReverseFlag.
        /// </summary>
        public bool ReverseInstall
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bReverse == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetReverseFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Turns the fish-screen flag bFish on or off through Module1.SetFishFlag. FishMaxAmp and
        /// FishMinAmp hold its related byte settings.
        /// </summary>
        public bool FishScreen
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bFish == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetFishFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Reads the nConsecutivePings field, but the setter calls Module1.SetAmplitudeLow. Trace
        /// reads and writes by these calls, not by the property name.
        /// </summary>
        public byte FishMaxAmp
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nConsecutivePings;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetAmplitudeLow(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Reads nMinimumPercentGood, while the setter calls Module1.SetAmplitudeHigh. This mapping
        /// is the reverse of what the Max and Min names suggest.
        /// </summary>
        public byte FishMinAmp
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nMinimumPercentGood;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetAmplitudeHigh(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// The getter narrows nNumberAverageIntervals to Int16 and the setter widens value to
        /// UInt16. In the default unchecked context, setting -1 sends 65535, and a stored 40000
        /// reads back as -25536.
        /// </summary>
        public Int16 QSampleAvg
        {
            get
            {
                unsafe
                {
                    return (Int16)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nNumberAverageIntervals;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetAverageCount(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (UInt16)value);
                }
            }
        }

        /// <summary>
        /// Backed by bGrid and Module1.SetGridFlag.
        /// </summary>
        public bool QDataGrid
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bGrid == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetGridFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Backed by bConfigCells and Module1.SetConfigFlag.
        /// </summary>
        public bool QDataConfig
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->bConfigCells == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetConfigFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Declared range is 0 to 2 metres for nIceThickness. Module1.SetThickness receives the
        /// value without a check here.
        /// </summary>
        [LorsaNor.DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters, MinValue = 0, MaxValue = 2)]
        public double QFCPThickness
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nIceThickness;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetThickness(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Enum read from nComposition and written through the generically named Module1.SetMode
        /// after narrowing to byte.
        /// </summary>
        public AccQMinRecorderMode QRecordMode
        {
            get
            {
                unsafe
                {
                    return (AccQMinRecorderMode)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nComposition;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetMode(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (byte) value);
                }
            }
        }

        /// <summary>
        /// Enum read from nInstallation and written through Module1.SetInstallationType after
        /// narrowing to byte.
        /// </summary>
        public HADFMInstallationOrientation HADFMInstallation
        {
            get
            {
                unsafe
                {
                    return (HADFMInstallationOrientation)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nInstallation ;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetInstallationType(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (byte)value);
                }
            }
        }

        /// <summary>
        /// Reads nDepthOffset and writes through Module1.SetDraftOffset. The value is in metres,
        /// and no range is declared.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters)]
        public double HADFMXOffset
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nDepthOffset;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetDraftOffset(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Enum read from nFrequency and written through Module1.SetFrequencyMode after narrowing
        /// to byte.
        /// </summary>
        public HADFMFrequency HADFMFrequency
        {
            get
            {
                unsafe
                {
                    return (HADFMFrequency)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nFrequency;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetFrequencyMode(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (byte)value);
                }
            }
        }

        /// <summary>
        /// Enum read from nMode and written through Module1.SetOperatingMode, which is separate
        /// from the SetMode call used by QRecordMode.
        /// </summary>
        public HADFMProfilingMode HADFMProfiling
        {
            get 
            {
                unsafe
                {
                    return (HADFMProfilingMode)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nMode;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetOperatingMode(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (byte)value);
                }
            }
        }

        /// <summary>
        /// Start byte of a velocity range, read from nStartAddress and written through
        /// Module1.SetStartCode. This class does not keep it at or below VelocityRangeStop; each
        /// end is set on its own.
        /// </summary>
        public byte VelocityRangeStart
        {
            get 
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nStartAddress;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetStartCode(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Stop byte read from nStopAddress and written through Module1.SetStopCode. It does not
        /// depend on VelocityRangeStart here.
        /// </summary>
        public byte VelocityRangeStop
        {
            get 
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nStopAddress;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetStopCode(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// VelocityModelA, B and C each map one coefficient field, nA, nB and nC, to its own
        /// Module1 setter. None of them carries a DataType attribute, so no units or limits are
        /// declared.
        /// </summary>
        public double VelocityModelA
        {
            get 
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nA;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetCoefficientA(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        public double VelocityModelB
        {
            get 
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nB;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetCoefficientB(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        public double VelocityModelC
        {
            get 
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nC;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetCoefficientC(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Backed by nBurst, decoded with the same exact-1 test as the b-prefixed flags, and
        /// written through Module1.SetBurstFlag.
        /// </summary>
        public bool BurstEnable
        {
            get
            {
                unsafe
                {
                    return (ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nBurst == 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetBurstFlag(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (value ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Int16 read from nAverage and written through Module1.SetAverageSamples.
        /// </summary>
        public Int16 BurstSampleAvg
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nAverage;
                }
            }

            set
            {
                unsafe
                {
                    Module1.SetAverageSamples(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Int16 read from nInterval and written through Module1.SetInterval. It is separate from
        /// SampleInterval, which uses nSampleInterval.
        /// </summary>
        public Int16 BurstSampleInterval
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nInterval;
                }
            }

            set
            {
                unsafe
                {
                    Module1.SetInterval(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Enter and exit flow thresholds share the declared range of 0 to 10.515 cubic metres per
        /// second. They are set separately, and this class does not require either one to be above
        /// the other.
        /// </summary>
        [LorsaNor.DataType(ENUM_DATA_TYPE.FLOW_RATE, Units.CubicMetersPerSecond, MinValue = 0.0, MaxValue = 10.515)]
        public double BurstFlowEnter
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nHighFlowEnter;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetEnterThreshold(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }
        /// <summary>
        /// Reads nHighFlowExit; written through Module1.SetExitThreshold.
        /// </summary>
        [LorsaNor.DataType(ENUM_DATA_TYPE.FLOW_RATE, Units.CubicMetersPerSecond, MinValue = 0.0, MaxValue = 10.515)]
        public double BurstFlowExit
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nHighFlowExit;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetExitThreshold(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Depth thresholds for entering and leaving burst mode, declared from 0 to 50 metres.
        /// Despite the Depth name, they are stored in nAvgCellHighEnter and nAvgCellHighExit
        /// through the Secondary threshold setters.
        /// </summary>
        [LorsaNor.DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters, MinValue = 0.0, MaxValue = 50.0)]
        public double BurstDepthEnter
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nAvgCellHighEnter;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSecondaryEnterThreshold(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Reads nAvgCellHighExit; written through Module1.SetSecondaryExitThreshold.
        /// </summary>
        [LorsaNor.DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters, MinValue = 0.0, MaxValue = 50.0)]
        public double BurstDepthExit
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nAvgCellHighExit;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSecondaryExitThreshold(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Velocity thresholds, declared from 0 to 30.48 metres per second. They are stored in
        /// nDepthHighEnter and nDepthHighExit through the Tertiary threshold setters, so field
        /// names and property names do not line up.
        /// </summary>
        [LorsaNor.DataType(ENUM_DATA_TYPE.VELOCITY, Units.MetersPerSecond, MinValue = 0.0, MaxValue = 30.48)]
        public double BurstVelocityEnter
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nDepthHighEnter;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetTertiaryEnterThreshold(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Reads nDepthHighExit; written through Module1.SetTertiaryExitThreshold.
        /// </summary>
        [LorsaNor.DataType(ENUM_DATA_TYPE.VELOCITY, Units.MetersPerSecond, MinValue = 0.0, MaxValue = 30.48)]
        public double BurstVelocityExit
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nDepthHighExit;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetTertiaryExitThreshold(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// The unit properties wrap a raw field in a new DataUnitID on each read and pass
        /// value.value back on write. Flow uses nVICold with Module1.SetUnitsA.
        /// </summary>
        public DataUnitID FlowUnits
        {
            get 
            {
                unsafe
                {
                    return new DataUnitID(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nVICold);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetUnitsA(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value.value);
                }
            }
        }

        /// <summary>
        /// Uses nVIRough with Module1.SetUnitsB.
        /// </summary>
        public DataUnitID VelocityUnits
		{
            get 
            {
                unsafe
                {
                    return new DataUnitID(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nVIRough);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetUnitsB(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value.value);
                }
            }

        }
        
        /// <summary>
        /// Uses nVIPipe with Module1.SetUnitsC.
        /// </summary>
        public DataUnitID LevelUnits
        {
            get
            {
                unsafe
                {
                    return new DataUnitID(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nVIPipe);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetUnitsC(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value.value);
                }
            }
        }

		/// <summary>
		/// Uses nVIOther with Module1.SetUnitsE. The letters are not in property order: volume gets
		/// E and temperature gets D.
		/// </summary>
		public DataUnitID VolumeUnits 
		{
            get 
            {
                unsafe
                {
                     return new DataUnitID(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nVIOther) ;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetUnitsE(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value.value);
                }
            }
        }
        
        /// <summary>
        /// Uses nVISolid with Module1.SetUnitsD.
        /// </summary>
        public DataUnitID TemperatureUnits
        {
            get 
            {
                unsafe
                {
                    return new DataUnitID(ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nVISolid);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetUnitsD(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value.value);
                }
            }
        }

        /// <summary>
        /// Enum read from nAvgCellHighSelect and written through Module1.SetLayerType after
        /// narrowing to byte.
        /// </summary>
        public ChannelType ChannelType
        {
            get
            {
                unsafe
                {
                    return (ChannelType)ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nAvgCellHighSelect;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetLayerType(ConfigurationPointer.op_MemberSelection(m_spConfiguration), (byte) value);
                }
            }
        }

        /// <summary>
        /// Declared range is 0 to 2 metres. It reads nManSLDepth and is written through
        /// Module1.SetLevel.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters, MinValue = 0.0, MaxValue = 2.0)]
        public double BedLevel
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nManSLDepth;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetLevel(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Declared range is -0.5 to 3.0 metres, so a small negative offset is allowed. It reads
        /// nManSLDepthOffset and is written through Module1.SetLevelOffset.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters, MinValue = -0.5, MaxValue = 3.0)]
        public double ZeroOffset
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nManSLDepthOffset;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetLevelOffset(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// The upper limit is the constant expression 9.999 * 2.0, which evaluates to 19.998
        /// metres, twice the limit that RectWidth and RectHeight declare.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters, MinValue = 0, MaxValue = 9.999 * 2.0 )]
        public double CircDiameter
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nManSLCircDiameter;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetDiameter(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Declared range is 0 to 9.999 metres. It reads nManSLRectWidth and is written through
        /// Module1.SetWidth.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters, MinValue=0.0, MaxValue = 9.999)]
        public double RectWidth
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nManSLRectWidth;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetWidth(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }

        /// <summary>
        /// Same range as RectWidth. It reads nManSLRectHeight and is written through
        /// Module1.SetHeight.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters, MinValue = 0.0, MaxValue = 9.999)]
        public double RectHeight
        {
            get
            {
                unsafe
                {
                    return ConfigurationPointer.op_MemberSelection(m_spConfiguration)->nManSLRectHeight;
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetHeight(ConfigurationPointer.op_MemberSelection(m_spConfiguration), value);
                }
            }
        }
    
        /// <summary>
        /// Segment properties pass a fixed index to Module1 getter and setter pairs instead of
        /// reading a record field. The width getter is GetTrapWidth, but the setter is the more
        /// general SetSegmentWidth.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters)]
        public double TrapWidth1
        {
            get
            {
                unsafe
                {
                    return Module1.GetTrapWidth(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 1) ; 
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentWidth(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 1, value);
                }
            }
        }
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters)]
        public double TrapWidth2
        {
            get
            {
                unsafe
                {
                    return Module1.GetTrapWidth(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 2);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentWidth(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 2, value);
                }
            }
        }

        /// <summary>
        /// Despite its name, this property passes segment index 3, the same index that TrapHeight3
        /// uses.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters)]
        public double TrapWidth4
        {
            get
            {
                unsafe
                {
                    return Module1.GetTrapWidth(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 3);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentWidth(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 3, value);
                }
            }
        }
        /// <summary>
        /// Trapezoid heights use indices 1 to 3 with Module1.GetTrapHeight and SetSegmentHeight.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters)]
        public double TrapHeight1
        {
            get
            {
                unsafe
                {
                    return Module1.GetTrapHeight(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentHeight(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 1, value);
                }
            }
        }
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters)]
        public double TrapHeight2
        {
            get
            {
                unsafe
                {
                    return Module1.GetTrapHeight(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 2);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentHeight(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 2, value);
                }
            }
        }
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters)]
        public double TrapHeight3
        {
            get
            {
                unsafe
                {
                    return Module1.GetTrapHeight(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 3);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentHeight(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 3, value);
                }
            }
        }
        /// <summary>
        /// Ellipse radii use indices 1 to 3 with Module1.GetEllipseRadius and SetSegmentRadius.
        /// They are declared in metres without limits.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters)]
        public double EllipseRadius1
        {
            get
            {
                unsafe
                {
                    return Module1.GetEllipseRadius(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentRadius(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 1, value);
                }
            }
        }
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters)]
        public double EllipseRadius2
        {
            get
            {
                unsafe
                {
                    return Module1.GetEllipseRadius(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 2);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentRadius(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 2, value);
                }
            }
        }
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Meters)]
        public double EllipseRadius3
        {
            get
            {
                unsafe
                {
                    return Module1.GetEllipseRadius(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 3);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentRadius(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 3, value);
                }
            }
        }
        /// <summary>
        /// The angle properties carry no DataType attribute, so no unit or range is declared for
        /// the value sent to Module1.SetSegmentAngle.
        /// </summary>
        public double EllipseAngle1
        {
            get
            {
                unsafe
                {
                    return Module1.GetEllipseAngle(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 1);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentAngle(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 1, value);
                }
            }
        }
        public double EllipseAngle2
        {
            get
            {
                unsafe
                {
                    return Module1.GetEllipseAngle(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 2);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentAngle(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 2, value);
                }
            }
        }
        public double EllipseAngle3
        {
            get
            {
                unsafe
                {
                    return Module1.GetEllipseAngle(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 3);
                }
            }
            set
            {
                unsafe
                {
                    Module1.SetSegmentAngle(ConfigurationPointer.op_MemberSelection(m_spConfiguration), 3, value);
                }
            }
        }

        #region Multipoint Functions

        /// <summary>
        /// Read-only count from Module1.GetConfigCountA. The count changes only through AddPoint
        /// and ClearPoints, or through native code outside this class.
        /// </summary>
        public int MultipointCount
        {
            get
            {
                unsafe
                {
                    return Module1.GetConfigCountA(ConfigurationPointer.op_MemberSelection(m_spConfiguration));
                }
            }
        }

        /// <summary>
        /// The point is split into X and Y, and both go to Module1.AddPoint in one call.
        /// </summary>
        public void AddPoint (Point point)
        {
            unsafe
            {
                Module1.AddPoint(ConfigurationPointer.op_MemberSelection(m_spConfiguration), point.X, point.Y);
            }
        }

        /// <summary>
        /// Empties the point list through Module1.ClearPoints. MultipointCount reflects the result
        /// on its next read.
        /// </summary>
        public void ClearPoints()
        {
            unsafe
            {
                Module1.ClearPoints(ConfigurationPointer.op_MemberSelection(m_spConfiguration));
            }
        }
        /// <summary>
        /// Fetches X and Y with two separate Module1 calls on the same idx, dereferencing the
        /// record pointer once for each. This class does not check idx against MultipointCount
        /// before calling.
        /// </summary>
        public Point GetPoint( int idx)
        {
            unsafe
            {
                return new Point(Module1.GetPointX(ConfigurationPointer.op_MemberSelection(m_spConfiguration), idx), Module1.GetPointY(ConfigurationPointer.op_MemberSelection(m_spConfiguration), idx));
            }
        }
        #endregion //Multipoint

        #region Advanced Command Functions

        /// <summary>
        /// Read-only count from Module1.GetConfigCountB. It is a separate list from the one counted
        /// by MultipointCount.
        /// </summary>
        public int AdvancedCommandCount
        {
            get
            {
                unsafe
                {
                    return Module1.GetConfigCountB(ConfigurationPointer.op_MemberSelection(m_spConfiguration));
                }
            }
        }
        
        /// <summary>
        /// Empties the advanced-command list through Module1.ClearExtraStrings.
        /// </summary>
        public void ClearAdvancedCommands()
        {
            unsafe
            {
                Module1.ClearExtraStrings(ConfigurationPointer.op_MemberSelection(m_spConfiguration));
            }
        }

        #endregion //Advanced Commands
        #endregion // Properties


        #region Methods

        /// <summary>
        /// Wraps the address from m_spConfiguration.Ptr() in a new IntPtr so it can be handed to
        /// other native calls. An IntPtr is only a value, so holding it neither keeps the record
        /// alive nor takes ownership.
        /// </summary>
        public IntPtr NativePointer
        {
            get
            {
                unsafe
                {
                    return new System.IntPtr(m_spConfiguration.Ptr());
                }
            }

        }


        /// <summary>
        /// The single point where observers are notified. It does nothing when no handler is
        /// attached.
        /// </summary>
        public void RefreshObservers()
        {
            if (m_propertyChangedEvent != null)
            {
                // A null property name follows the INotifyPropertyChanged convention that all
                // properties may have changed, so bound views reread every value.
                m_propertyChangedEvent(this, new PropertyChangedEventArgs(null));
            }
        }
        #endregion // Methods

        #region IDisposable Members

        /// <summary>
        /// Only a true argument releases m_spConfiguration. A false argument returns without
        /// touching it. MarshalAs U1 marshals the bool as a single byte.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (bDisposing)
            {
                 ((IDisposable) m_spConfiguration).Dispose();
            }
        }

        /// <summary>
        /// Public disposal passes true, which releases the configuration pointer holder through its
        /// own IDisposable implementation.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector not to run a finalizer for this instance, since the
            // release has already happened.
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
