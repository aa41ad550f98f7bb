/*
 * Exposes one Omega site through IDevice. Connection settings copied from a module definition are
 * held in a ConnectionInfo value. Connect, disconnect, interrogate and the comm-port and baud-rate
 * reads and writes all go to a site-manager pointer created in the constructor. Each action
 * fetches a context from the object metadata, passes the context's site number to the site manager
 * and turns a false result into a TelnovexException. Modules builds a module collection from the
 * stored metadata, site ID and module definitions. The device owns the site manager and seven
 * callback pointers, and Dispose releases them together in reverse order of creation.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Telnovex;
using Utility;

namespace TelnovexAPI
{
    ///<summary>Represents an Omega device</summary>
    public class OmegaDevice : IDevice, IDisposable
    {
        #region Structs

        /// <summary>
        /// Plain value type for per-connection settings; being a struct, every assignment or
        /// by-value pass copies all its fields.
        /// </summary>
        internal struct ConnectionInfo
        {
            #region Fields

            string m_phoneNumber; //phone number to connect to
            int m_commPort; //port on computer used for communications, e.g .COM1, USB
            int m_baudRate; //baud rate used for communications
            LorsaNor.ENUM_COMM_PORT_TYPE_EX m_commPortType;
            bool m_pushed; //whether or not to push settings to device
            /// <summary>
            /// Read by OmegaDevice for UnitID and for the site ID given to ModuleCollection.
            /// </summary>
            LorsaNor.SiteID m_siteID;

            #endregion

            #region Ctors

            /// <summary>
            /// Copies each setting out of moduleDef field by field and takes the site ID
            /// separately; moduleDef arrives by ref but is only read here, so the caller's
            /// definition is left unchanged.
            /// </summary>
            public ConnectionInfo(LorsaNor.SiteID siteId, ref LorsaNor.ModuleDef moduleDef)
            {
                m_phoneNumber = moduleDef.m_strPhoneNumber;
                m_commPort = moduleDef.m_nCommPort;
                m_baudRate = moduleDef.m_nBaudRate;
                m_commPortType = moduleDef.m_eCommPortType;
                m_pushed = moduleDef.m_bPushed;
                m_siteID = siteId;
            }

            #endregion

            #region Properties

            public LorsaNor.SiteID Site_ID
            {
                set { m_siteID = value; }
                get { return m_siteID; }
            }

            public string PhoneNumber
            {
                set { m_phoneNumber = value; }
                get { return m_phoneNumber; }
            }

            public int CommPort
            {
                set { m_commPort = value; }
                get { return m_commPort; }
            }

            public int BaudRate
            {
                set { m_baudRate = value; }
                get { return m_baudRate; }
            }

            public LorsaNor.ENUM_COMM_PORT_TYPE_EX CommPortType
            {
                set { m_commPortType = value; }
                get { return m_commPortType; }
            }

            public bool Pushed
            {
                set { m_pushed = value; }
                get { return m_pushed; }
            }
            #endregion
        }

        #endregion

        #region Fields

        /// <summary>
        /// Held by value, so Pushed writes change only this copy and never the ConnectionInfo the
        /// caller passed to the constructor.
        /// </summary>
        ConnectionInfo m_connectionInfo; //holds connection parameters
        /// <summary>
        /// Set once in the constructor from the site ID and stored boxed, so UnitID keeps returning
        /// the ID captured at construction.
        /// </summary>
        System.ValueType m_unitID; //unique unit ID

        /// <summary>
        /// Owned by this device and released last in Dispose; every comm-setting and connection
        /// call goes through its Target.
        /// </summary>
        private readonly OmegaSiteManagerPtr m_spOmegaSiteMgr;
        private readonly CommParamsCallbackPtr m_spCommParamsCallback;
        private readonly OmegaConnectionDlgCBPtr m_spConnectionDlgCB;
        private readonly OmegaInterrogateDlgCBPtr m_spOmegaInterrogateDlgCB;
        private readonly OmegaSiteApplyCBPtr m_spApplyDlgCB;
        private readonly WirelessDialogCBPtr m_spWirelessDlgCB;
        private readonly InterrogateParamsCBPtr m_spInterrogateParamsCB;
        private readonly PreOmegaInterrogateDlgCBPtr m_spPreOmegaInterrogateDlgCB;
        private IObjectMetadata m_objectMetadata;
        /// <summary>
        /// Handed unchanged to each ModuleCollection that Modules creates.
        /// </summary>
        private LorsaNor.ModuleDef[] m_moduleDefArray;

        #endregion

        public virtual System.ValueType UnitID
        {
            get { return m_unitID; }
        }

        public virtual int CommPort
        {
            // Reads and writes go live to the site manager's comm settings; the port and baud rate
            // copied into m_connectionInfo are not consulted.
            get { return m_spOmegaSiteMgr.Target.GetCommSettings().GetCommPort(); }
            set { m_spOmegaSiteMgr.Target.GetCommSettings().SetCommPort(value); }
        }

        public virtual int BaudRate
        {
            get { return m_spOmegaSiteMgr.Target.GetCommSettings().GetBaudRate(); }
            set { m_spOmegaSiteMgr.Target.GetCommSettings().SetBaudRate(value); }
        }

        public virtual bool Pushed
        {
            get
            {
                return m_connectionInfo.Pushed;
            }
            set
            {
                // Assigns through the field, so the struct stored in this object is changed in
                // place rather than a temporary copy.
                m_connectionInfo.Pushed = value;
            }
        }

        public virtual IModuleCollection Modules
        {
            get 
            {
                LorsaNor.SiteID id = m_connectionInfo.Site_ID;
                // A new collection is built on every read, so two reads give distinct objects over
                // the same metadata, site ID and module array.
                return new ModuleCollection(m_objectMetadata, id, m_moduleDefArray);
            }
        }

        public virtual DeviceType Type
        {
            get { return DeviceType.Omega; }
        }

        /// <summary>
        /// The modules that share one connection; the native site manager and its callbacks start
        /// empty.
        /// </summary>
        internal OmegaDevice(IObjectMetadata initData, ref ConnectionInfo connectionInfo, LorsaNor.ModuleDef[] moduleDefArray)
        {
            m_objectMetadata = initData;
            m_connectionInfo = connectionInfo;
            m_moduleDefArray = moduleDefArray;
            m_unitID = connectionInfo.Site_ID;
            m_spOmegaSiteMgr = new OmegaSiteManagerPtr();
            m_spCommParamsCallback = new CommParamsCallbackPtr();
            m_spConnectionDlgCB = new OmegaConnectionDlgCBPtr();
            m_spOmegaInterrogateDlgCB = new OmegaInterrogateDlgCBPtr();
            m_spApplyDlgCB = new OmegaSiteApplyCBPtr();
            m_spWirelessDlgCB = new WirelessDialogCBPtr();
            m_spInterrogateParamsCB = new InterrogateParamsCBPtr();
            m_spPreOmegaInterrogateDlgCB = new PreOmegaInterrogateDlgCBPtr();
        }

        /// <summary>
        /// Same pattern as Disconnect.
        /// </summary>
        public virtual void Connect(string actionParameters)
        {
            // The metadata fills in the context through the ref argument, and the context must be
            // disposed whatever happens next.
            RefCountedPointer context = default(RefCountedPointer);
            m_objectMetadata.get_Context(ref context);
            bool failed;
            try
            {
                // Only the boolean result is recorded here, so logging and throwing wait until the
                // finally has released the context; if this call throws instead, the context is
                // still disposed and that exception escapes unlogged.
                failed = !m_spOmegaSiteMgr.Target.Connect(context.Target.m_nSiteNum);
            }
            finally
            {
                context.Dispose();
            }
            if (failed) {
                Utility.Logger.LogDebug("OmegaDevice::Connect(): exception thrown");
                throw new TelnovexException("Cannot connect to device", ErrorCode.FL_GENERAL_ERROR);
            }
        }

        /// <summary>
        /// The site number comes from the metadata context. The result is saved first so the
        /// context is released in the finally before anything is logged or thrown; a false return
        /// becomes a TelnovexException.
        /// </summary>
        public virtual void Disconnect(string actionParameters)
        {
            RefCountedPointer context = default(RefCountedPointer);
            m_objectMetadata.get_Context(ref context);
            bool failed;
            try
            {
                failed = !m_spOmegaSiteMgr.Target.Disconnect(context.Target.m_nSiteNum);
            }
            finally
            {
                context.Dispose();
            }
            if (failed) {
                Utility.Logger.LogDebug("OmegaDevice::Disconnect(): exception thrown");
                throw new TelnovexException("Cannot disconnect from device", ErrorCode.FL_GENERAL_ERROR);
            }
        }

        public virtual void Interrogate(string actionParameters)
        {
            RefCountedPointer context = default(RefCountedPointer);
            m_objectMetadata.get_Context(ref context);
            bool failed;
            try
            {
                // Same sequence as Connect and Disconnect: the context is released before a false
                // result is logged and raised.
                failed = !m_spOmegaSiteMgr.Target.Interrogate(context.Target.m_nSiteNum);
            }
            finally
            {
                context.Dispose();
            }
            if (failed) {
                Utility.Logger.LogDebug("OmegaDevice::Interrogate(): exception thrown");
                throw new TelnovexException("Cannot interrogate device", ErrorCode.FL_GENERAL_ERROR);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Dispose() passes true; with false nothing is released.
            if (!disposing)
                return;

            // Each release sits in the finally of the one before, so an exception from one Dispose
            // still lets every later one run; the order is the reverse of construction, ending
            // with the site manager. If several throw, the exception from the last one to throw is
            // the one that escapes.
            try { m_spPreOmegaInterrogateDlgCB.Dispose(); }
            finally
            {
                try { m_spInterrogateParamsCB.Dispose(); }
                finally
                {
                    try { m_spWirelessDlgCB.Dispose(); }
                    finally
                    {
                        try { m_spApplyDlgCB.Dispose(); }
                        finally
                        {
                            try { m_spOmegaInterrogateDlgCB.Dispose(); }
                            finally
                            {
                                try { m_spConnectionDlgCB.Dispose(); }
                                finally
                                {
                                    try { m_spCommParamsCallback.Dispose(); }
                                    finally { m_spOmegaSiteMgr.Dispose(); }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the GC not to run a finalizer for this object, since its pointers are already
            // released.
            GC.SuppressFinalize(this);
        }
    }
}
