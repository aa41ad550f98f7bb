// Stand-in for LanvaRa.MFlowConDetails (the LanvaRa part, a mixed MFC assembly). The managed wrapper in
// LanvaRa/src/LanvaRa/MFlowConDetails.cs only forwards to the native CFlowConDetails, whose
// flow-conversion texts are not in the suite's code, so these calls return no text.
// Only the members DatabaseTransfer calls.
using LorsaNor;

namespace LanvaRa
{
    public class MFlowConDetails
    {
        private DataTypeID m_DataTypeID;
        private bool m_bIsOmega;

        public MFlowConDetails(IDatabaseConnection conn, CPrimaryDeviceDataEx pdd)
        {
        }

        public void SetDataTypeID(DataTypeID dataTypeID)
        {
            m_DataTypeID = dataTypeID;
        }

        public void SetIsOmegaSite(bool bIsOmega)
        {
            m_bIsOmega = bIsOmega;
        }

        public void SetDataType(IDatabaseTransaction trans, IDatabase db)
        {
        }

        /// <summary>The native text of the primary device is not available: no text.</summary>
        public string GetFlowCon(ENUM_PRIMARY_DEVICE_EX ePrimaryDevice, int nPrimaryDeviceType, int nPrimaryDeviceSize)
        {
            return "";
        }

        /// <summary>The native text of the flow conversion is not available: no text.</summary>
        public string GetFlowConDetails(IDatabaseTransaction trans, IDatabaseConnection conn)
        {
            return "";
        }
    }
}
