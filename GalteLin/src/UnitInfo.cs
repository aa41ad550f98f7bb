using LorsaNor;

////////////////////////////////////////////////////////////
namespace GalteLin
{
    /**
     * Holds information on each individual unit, that can be accessed by UnitID using the Database class' _unitInfo dictionary.
     * Database adds UnitInfo instances when needed
     */
    internal class UnitInfo
    {
        /// <summary>
        /// For MGD_DEVICE units this holds the device's site ID field, and for DEVICE units it
        /// repeats the model number.
        /// </summary>
        public string deviceName
        {
            get;
            private set;
        }

        public string siteName
        {
            get;
            private set;
        }

        public UNIT_TYPE unitType
        {
            get;
            private set;
        }

        public string modelNumber
        {
            get;
            private set;
        }

        /// <summary>
        /// All four values are fixed at construction; the private setters mean a cached instance
        /// never changes after Database stores it.
        /// </summary>
        public UnitInfo (string siteName, string deviceName, UNIT_TYPE unitType, string modelNumber)
        {
            this.siteName = siteName;
            this.deviceName = deviceName;
            this.unitType = unitType;
            this.modelNumber = modelNumber;
        }
    }
}
