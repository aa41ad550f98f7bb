/*
 * Exposes a PreOmega site through IDevice by passing connect, disconnect, interrogate and
 * comm-port or baud-rate access to a site-manager pointer created in the constructor. Unlike
 * OmegaDevice, it fetches no context and keeps no connection data or module list. A false result
 * from the site manager is logged and turned into a TelnovexException. The device owns the site
 * manager and four callback pointers, and Dispose releases them in reverse order of creation.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Telnovex;
using Utility;

namespace TelnovexAPI
{
    ///<summary>Represents a PreOmega device</summary>
    public class PreOmegaDevice : IDevice, IDisposable
    {
        #region Fields
        /// <summary>
        /// Owned by this device and released last in Dispose; every action and comm-setting access
        /// goes through its Target.
        /// </summary>
        private readonly CSiteMgrPtr m_spSiteMgr;
        private readonly ConnectionDlgCallbackPtr m_spConnectionDlgCallback;
        private readonly CommParamsCallbackPtr m_spCommParamsCallback;
        private readonly PreOmegaInterrogateDlgCBPtr m_spPreOmegaInerrogateDlgCB;
        private readonly PreOmegaSiteApplyCBPtr m_spPreOmegaSiteApplyCallback;
        private IObjectMetadata m_objectMetadata;
        #endregion

        #region Properties
        public virtual DeviceType Type
        {
            get { return DeviceType.PreOmega; }
        }

        public virtual int CommPort
        {
            // Reads and writes go straight to the site manager's comm settings; nothing is cached
            // in this object.
            get { return m_spSiteMgr.Target.GetCommSettings().GetCommPort(); }
            set { m_spSiteMgr.Target.GetCommSettings().SetCommPort(value); }
        }

        public virtual int BaudRate
        {
            get { return m_spSiteMgr.Target.GetCommSettings().GetBaudRate(); }
            set { m_spSiteMgr.Target.GetCommSettings().SetBaudRate(value); }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Forwards initData to the one-argument constructor, which creates all the pointers.
        /// </summary>
        internal PreOmegaDevice(IObjectMetadata initData, LorsaNor.UnitDef unitDef) : this(initData)
        {
        }

        internal PreOmegaDevice(IObjectMetadata initData)
        {
            m_objectMetadata = initData;
            m_spSiteMgr = new CSiteMgrPtr();
            m_spConnectionDlgCallback = new ConnectionDlgCallbackPtr();
            m_spCommParamsCallback = new CommParamsCallbackPtr();
            m_spPreOmegaInerrogateDlgCB = new PreOmegaInterrogateDlgCBPtr();
            m_spPreOmegaSiteApplyCallback = new PreOmegaSiteApplyCBPtr();
        }

        public virtual void Connect(string actionParameters)
        {
            // A false result is logged at debug level and then raised; an exception thrown by the
            // site manager itself passes through without logging.
            if (!m_spSiteMgr.Target.Connect()) {
                Utility.Logger.LogDebug("PreOmegaDevice::Connect(): exception thrown");
                throw new TelnovexException("Cannot connect to device", ErrorCode.FL_GENERAL_ERROR);
            }
        }

        /// <summary>
        /// Unlike the Omega device, no site number is passed. A false return is logged and raised
        /// as a TelnovexException.
        /// </summary>
        public virtual void Disconnect(string actionParameters)
        {
            if (!m_spSiteMgr.Target.Disconnect()) {
                Utility.Logger.LogDebug("PreOmegaDevice::Disconnect(): exception thrown");
                throw new TelnovexException("Cannot disconnect from device", ErrorCode.FL_GENERAL_ERROR);
            }
        }

        public virtual void Interrogate(string actionParameters)
        {
            if (!m_spSiteMgr.Target.Interrogate()) {
                Utility.Logger.LogDebug("PreOmegaDevice::Interrogate(): exception thrown");
                throw new TelnovexException("Cannot interrogate device", ErrorCode.FL_GENERAL_ERROR);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            // Nested finally blocks make each release run even if an earlier one throws; the order
            // is the reverse of construction, so the site manager goes last.
            try { m_spPreOmegaSiteApplyCallback.Dispose(); }
            finally
            {
                try { m_spPreOmegaInerrogateDlgCB.Dispose(); }
                finally
                {
                    try { m_spCommParamsCallback.Dispose(); }
                    finally
                    {
                        try { m_spConnectionDlgCallback.Dispose(); }
                        finally { m_spSiteMgr.Dispose(); }
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Keeps the GC from finalizing an object whose pointers have already been released.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
