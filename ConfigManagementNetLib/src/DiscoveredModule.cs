/*
 * Holds what is known about one discovered module: site name, an ID string and a router address,
 * plus revision and model strings that may be filled in after construction. The short constructor
 * leaves the descriptive strings null until SetInfo2Params and SetRouterParams supply them. Clone
 * goes through the copy constructor. Disposing releases the router address only when it implements
 * IDisposable.
 */
using System;

using ConfigManagementSPALib;

namespace ConfigManagementNetLib
{
    public class DiscoveredModule : IDisposable
    {
        /// <summary>
        /// Copies all ten fields, including the proxy SPID range, which neither of the other
        /// constructors sets; there both bounds stay 0 until assigned through MinProxySPID and
        /// MaxProxySPID.
        /// </summary>
        public DiscoveredModule(DiscoveredModule m)
        {
            siteName_ = m.siteName_;
            neuronID_ = m.neuronID_;
            routerSPA_ = m.routerSPA_;
            hardwareRev_ = m.hardwareRev_;
            softwareRev_ = m.softwareRev_;
            modelNumber_ = m.modelNumber_;
            modelName_ = m.modelName_;
            routerRev_ = m.routerRev_;
            minProxySPID_ = m.minProxySPID_;
            maxProxySPID_ = m.maxProxySPID_;
        }
        public DiscoveredModule(string siteName, string neuronID, SysProcAddress routerSPA, string hardwareRev, string softwareRev, string modelNumber, string modelName, string routerRev)
        {
            siteName_ = siteName;
            neuronID_ = neuronID;
            routerSPA_ = routerSPA;
            hardwareRev_ = hardwareRev;
            softwareRev_ = softwareRev;
            modelNumber_ = modelNumber;
            modelName_ = modelName;
            routerRev_ = routerRev;
        }
        /// <summary>
        /// Hardware, software and router revisions, model number and model name start as null;
        /// callers reading them before the setters run get null.
        /// </summary>
        public DiscoveredModule(string siteName, string neuronID, SysProcAddress routerSPA)
        {
            siteName_ = siteName;
            neuronID_ = neuronID;
            routerSPA_ = routerSPA;
            hardwareRev_ = null;
            softwareRev_ = null;
            modelNumber_ = null;
            modelName_ = null;
            routerRev_ = null;
        }
        /// <summary>
        /// Does nothing when the router address's runtime type does not implement IDisposable.
        /// </summary>
        void ReleaseResources()
        {
            IDisposable m = routerSPA_ as IDisposable;
            if ( m != null )
                m.Dispose();
        }
        public DiscoveredModule Clone()
        {
            return new DiscoveredModule(this);
        }
        public void SetInfo2Params(string hardwareRev, string softwareRev, string modelNumber, string modelName)
        {
            hardwareRev_ = hardwareRev;
            softwareRev_ = softwareRev;
            modelNumber_ = modelNumber;
            modelName_ = modelName;
        }
        public void SetRouterParams(string routerRev)
        {
            routerRev_ = routerRev;
        }
        /// <summary>
        /// Domain, Subnet and Node are read live from the router address on each access.
        /// </summary>
        public short Domain { get { return routerSPA_.Domain; } }
        public short Subnet { get { return routerSPA_.Subnet; } }
        public short Node { get { return routerSPA_.Node; } }
        public SysProcAddress RouterSPA { get { return routerSPA_; } }
        public string SiteName { get { return siteName_; } }
        public string NeuronID { get { return neuronID_; } }
        public string HardwareRev { get { return hardwareRev_; } }
        public string SoftwareRev { get { return softwareRev_; } }
        public string ModelNumber { get { return modelNumber_; } }
        public string ModelName { get { return modelName_; } }
        public string RouterRev { get { return routerRev_; } }
        public int MinProxySPID { get { return minProxySPID_; } set { minProxySPID_ = value; } }
        public int MaxProxySPID { get { return maxProxySPID_; } set { maxProxySPID_ = value; } }
        public bool IsFieldWizard
        {
            get
            {
                // Bounds are inclusive: subnet 11 or 15 gives true, while 10 or 16 gives false.
                return routerSPA_.Subnet >= ( short ) 11 && routerSPA_.Subnet <= ( short ) 15;
            }
        }
        /// <summary>
        /// Nothing is released on the non-disposing path, and the class declares no finalizer.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if ( disposing )
                ReleaseResources();
        }
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
        string siteName_;
        string neuronID_;
        SysProcAddress routerSPA_;
        string hardwareRev_;
        string softwareRev_;
        string modelNumber_;
        string modelName_;
        string routerRev_;
        /// <summary>
        /// The proxy SPID range is a plain int pair; no check keeps min at or below max.
        /// </summary>
        private int minProxySPID_;
        private int maxProxySPID_;
    }
}
