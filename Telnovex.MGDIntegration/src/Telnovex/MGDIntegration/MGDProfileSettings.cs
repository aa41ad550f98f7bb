/*
 * Wraps a native profile-settings structure held in a handle. CalculateProfilingSettings passes
 * that structure and an MGDConfiguration's native structure to ComputeProfileSettings. The
 * properties then read fields straight out of the settings memory at fixed byte offsets. Some
 * fields are scaled before they are returned, and the offsets must match the native layout exactly
 * because nothing checks them.
 */
using LorsaNor;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Telnovex.MGDIntegration
{
    public unsafe partial class MGDProfileSettings : IDisposable
    {
        /// <summary>
        /// Holds the native settings structure that every property reads from; only Dispose(true)
        /// releases it.
        /// </summary>
        private readonly ProfileSettingsHandle m_settings;

        public void Reset()
        {
            Module1.ResetProfileSettings(ProfileSettingsHandle.op_MemberSelection(m_settings));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool CalculateProfilingSettings(MGDConfiguration config)
        {
            IntPtr configPtr = config.NativePointer;
            // Only an exact result of 1 counts as success. Any other value gives false, unlike the
            // != 0 tests in MGDFlowProfile.
            return Module1.ComputeProfileSettings(ProfileSettingsHandle.op_MemberSelection(m_settings), (CMGDConfiguration*)configPtr.ToPointer()) == 1;
        }

        /// <summary>
        /// Each property dereferences the native pointer plus a byte offset on every access, with
        /// no null check and no caching.
        /// </summary>
        public int PingCount { get { return *(int*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 4); } }
        public int BinCount { get { return *(int*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 12); } }
        public int Mode { get { return *(int*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 40); } }
        /// <summary>
        /// The value is stored as an int in hundredths, so a raw 2500 gives 25.0; BlankSize at
        /// offset 8 is scaled the same way.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Millimeters)]
        public double BinSize { get { return *(int*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 16) * 0.01; } }
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Millimeters)]
        public double BlankSize { get { return *(int*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 8) * 0.01; } }

        /// <summary>
        /// Also stored as an int in hundredths: a raw 120 gives 1.2.
        /// </summary>
        public double Velocity { get { return *(int*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 44) * 0.01; } }
        /// <summary>
        /// A raw double returned unscaled, as are QVelocityPrecision and BatteryLife.
        /// </summary>
        public double TimePerPing { get { return *(double*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 32); } }
        public int VelocityRangeStart { get { return *(int*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 20); } }
        public int VelocityRangeStop { get { return *(int*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 24); } }
        public double QVelocityPrecision { get { return *(double*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 56); } }
        /// <summary>
        /// Unlike BinSize and BlankSize, this field is read as a double before the 0.01 scale is
        /// applied.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.LEVEL, Units.Millimeters)]
        public double MinDepth { get { return *(double*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 72) * 0.01; } }
        public double BatteryLife { get { return *(double*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 48); } }
        /// <summary>
        /// The double at offset 64 is scaled by 0.001, so a raw 150 gives 0.15.
        /// </summary>
        [DataType(ENUM_DATA_TYPE.VELOCITY, Units.MetersPerSecond)]
        public double VelocityPrecision { get { return *(double*)((byte*)ProfileSettingsHandle.op_MemberSelection(m_settings) + 64) * 0.001; } }

        public IntPtr NativePointer { get { return new IntPtr(m_settings.Ptr()); } }

        /// <summary>
        /// With false nothing is released, and only the disposing path frees the handle.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                m_settings.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
