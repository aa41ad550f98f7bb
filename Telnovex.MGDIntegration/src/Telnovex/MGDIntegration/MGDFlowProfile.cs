/*
 * Wraps a native flow profile held in a handle and exposes it through thin accessors. Each
 * accessor passes the handle's native pointer, plus an index where it takes one, to a Module1
 * function and returns the result unchanged. CreateTable hands a NORVIVODataReading's native
 * handle to LoadFlowProfile. The indexed getters read individual entries, and the other getters
 * read whole-profile values. Nothing is cached or range-checked on this side, so every call reads
 * native state at that moment.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Telnovex.NORVIVOIntegration;

namespace Telnovex.MGDIntegration
{
    public unsafe partial class MGDFlowProfile : IDisposable
    {
        /// <summary>
        /// Holds the native flow profile for this object's lifetime. Every member reaches native
        /// data through it, and only Dispose(true) releases it.
        /// </summary>
        private readonly FlowProfileHandle m_flowProfile;

        public void Reset()
        {
            Module1.ResetFlowProfile(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool CreateTable(NORVIVODataReading reading)
        {
            // The handle taken from the reading is disposed in the finally block, so it is
            // released whether LoadFlowProfile returns normally or throws.
            DataReadingHandle readingNative = default(DataReadingHandle);
            readingNative = reading.NativeDataReading;

            bool rtn;
            try
            {
                // Any nonzero native result maps to true and zero maps to false.
                rtn = Module1.LoadFlowProfile(FlowProfileHandle.op_MemberSelection(m_flowProfile), readingNative.Ptr()) != 0;
            }
            finally
            {
                readingNative.Dispose();
            }

            return rtn;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsValid()
        {
            // Same mapping as CreateTable: any nonzero status gives true.
            return Module1.GetStatus(FlowProfileHandle.op_MemberSelection(m_flowProfile)) != 0;
        }

        public int GetRowCount()
        {
            return Module1.GetValidCount(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        public double GetXMax()
        {
            return Module1.GetMaxRange(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        public double GetYMax()
        {
            return Module1.GetMinRange(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        /// <summary>
        /// The index goes straight to the native call with no bounds test here. The same holds for
        /// every indexed getter in this class, including GetY, GetV, the GetRect* getters and the
        /// GetChannel* getters.
        /// </summary>
        public double GetX(int i)
        {
            return Module1.GetPointX(FlowProfileHandle.op_MemberSelection(m_flowProfile), i);
        }

        public double GetY(int i)
        {
            return Module1.GetPointY(FlowProfileHandle.op_MemberSelection(m_flowProfile), i);
        }

        public double GetV(int i)
        {
            return Module1.GetPointVelocity(FlowProfileHandle.op_MemberSelection(m_flowProfile), i);
        }

        public int GetRectCount()
        {
            return Module1.GetCellCount(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        public double GetRectTop(int i)
        {
            return Module1.GetRectTop(FlowProfileHandle.op_MemberSelection(m_flowProfile), i);
        }

        public double GetRectBottom(int i)
        {
            return Module1.GetRectBottom(FlowProfileHandle.op_MemberSelection(m_flowProfile), i);
        }

        public double GetRectLeft(int i)
        {
            return Module1.GetRectLeft(FlowProfileHandle.op_MemberSelection(m_flowProfile), i);
        }

        public double GetRectRight(int i)
        {
            return Module1.GetRectRight(FlowProfileHandle.op_MemberSelection(m_flowProfile), i);
        }

        public double GetRectVelocity(int i)
        {
            return Module1.GetRectVelocity(FlowProfileHandle.op_MemberSelection(m_flowProfile), i);
        }

        public double GetMinVelocity()
        {
            return Module1.GetPeakVelocity(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        public double GetMaxVelocity()
        {
            return Module1.GetMinVelocity(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        public double GetAvgVelocity()
        {
            return Module1.GetAverageVelocity(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        public double GetWD()
        {
            return Module1.GetCurrentAngle(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        public int GetChannelType()
        {
            return Module1.GetBeamCount(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        public int GetChannelInputs()
        {
            return Module1.GetBinTotal(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        public double GetChannelWidth(int i)
        {
            return Module1.GetBinDistance(FlowProfileHandle.op_MemberSelection(m_flowProfile), i);
        }

        public double GetChannelHeight(int i)
        {
            return Module1.GetBinAltitude(FlowProfileHandle.op_MemberSelection(m_flowProfile), i);
        }

        /// <summary>
        /// d is passed through unchanged with no range check, and GetDivision reads the value back
        /// from native state rather than from a stored copy.
        /// </summary>
        public void SetDivision(int d)
        {
            Module1.SetSamplingRate(FlowProfileHandle.op_MemberSelection(m_flowProfile), d);
        }

        public int GetDivision()
        {
            return Module1.GetSamplingRate(FlowProfileHandle.op_MemberSelection(m_flowProfile));
        }

        /// <summary>
        /// Exposes the raw address so that other wrappers can pass it to native calls;
        /// MGDProfileSettings does the same with MGDConfiguration.NativePointer. The pointer still
        /// belongs to this object.
        /// </summary>
        public IntPtr NativePointer { get { return new IntPtr(m_flowProfile.Ptr()); } }

        /// <summary>
        /// Only the disposing path releases the handle. A call with false does nothing, so managed
        /// members are left alone on that path.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                m_flowProfile.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after the release keeps any finalizer, here or in a derived
            // class, from repeating the cleanup.
            GC.SuppressFinalize(this);
        }
    }
}
