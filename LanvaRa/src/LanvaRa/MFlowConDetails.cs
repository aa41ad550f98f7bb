/*
 * Wraps a block of unmanaged primary-device data along with a data-type helper built from a
 * database connection. The pointer constructor allocates the block, passes it through Module1.lst,
 * and hands the result and the caller's pdd to Module1.lyv. Dispose and the finalizer both free
 * the block through ReleaseResources.
 */
namespace LanvaRa
{
    using LorsaNor;
    using System;
    using System.Runtime.InteropServices;

    public class MFlowConDetails : IDisposable
    {
        private DataTypeID m_DataTypeID;
        private bool bHasPrimaryDeviceData;
        private unsafe CPrimaryDeviceData* m_cPrimaryDeviceDataPtr;
        private readonly DataTypeLib.MDataType m_cDataTypeLevel;
        private string m_strAbbrUnit;
        private bool m_bIsOmega;

        public unsafe MFlowConDetails(IDatabaseConnection conn, CPrimaryDeviceData* pdd)
        {
            bool flag = false;
            this.m_cDataTypeLevel = new DataTypeLib.MDataType(conn);
            this.bHasPrimaryDeviceData = true;
            // Allocates 0xc0 bytes, and ReleaseResources deletes with that same size, so the two
            // figures must stay in step.
            CPrimaryDeviceData* destination = (CPrimaryDeviceData*) Module1.@new(0xc0);
            CPrimaryDeviceData* dataPtr1 = null;
            try
            {
                if (destination != null)
                {
                    dataPtr1 = Module1.lst(destination);
                    flag = true;
                }
                else
                {
                    dataPtr1 = null;
                    flag = true;
                }
            }
            finally
            {
                // flag becomes true as soon as lst returns, so the block is deleted here only when
                // lst throws, which keeps it from leaking before the pointer is stored.
                if (!flag && (destination != null))
                {
                    Module1.delete(destination, 0xc0);
                }
            }
            this.m_cPrimaryDeviceDataPtr = dataPtr1;
            Module1.lyv(this.m_cPrimaryDeviceDataPtr, pdd);
            this.m_strAbbrUnit = "";
        }

        public MFlowConDetails(IDatabaseConnection conn)
        {
            this.m_cDataTypeLevel = new DataTypeLib.MDataType(conn);
            // With no primary device data the pointer stays null, so ReleaseResources frees
            // nothing.
            this.bHasPrimaryDeviceData = false;
            this.m_strAbbrUnit = "";
        }

        ~MFlowConDetails()
        {
            this.ReleaseResources();
        }

        private unsafe void ReleaseResources()
        {
            // Nulling the pointer afterwards makes later calls from Dispose or the finalizer do
            // nothing.
            if (this.bHasPrimaryDeviceData && (this.m_cPrimaryDeviceDataPtr != null))
            {
                Module1.delete(this.m_cPrimaryDeviceDataPtr, 0xc0);
                this.m_cPrimaryDeviceDataPtr = null;
            }
        }

        public void SetDataTypeID(DataTypeID dataTypeID)
        {
            this.m_DataTypeID = dataTypeID;
        }

        public void SetIsOmegaSite([MarshalAs(UnmanagedType.U1)] bool bIsOmega)
        {
            this.m_bIsOmega = bIsOmega;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Skips the finalizer once the block has been released here.
            GC.SuppressFinalize(this);
        }
    }
}
