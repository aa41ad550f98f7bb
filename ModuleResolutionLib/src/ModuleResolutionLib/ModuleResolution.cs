using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using ConfigManagementNetLib;
using ConfigManagementLib;
using ConfigManagementCommonCSLib;
using ConfigManagementCommonCPPLib;
using ConfigManagementSPALib;
using LorsaNor;
using Module = ConfigManagementLib.Module;
using Utility;

namespace ModuleResolutionLib
{
    // *************************************************
    /// <summary>
    /// This class inflences an OmegaConnect framework to resolve modules and sites.
    /// </summary>
    // *************************************************

    public class ModuleResolution
    {
        // *************************************************
        /// <summary>
        /// A maximum module count heuristic that can be set.
        /// </summary>
        // *************************************************
        protected int maximumModuleCount_ = 99;

        protected bool _doNotRetryIfNoReply = true;
        // *************************************************
        /// <summary>
        /// Normally we automatically retry modules that don't respond.  Setting this property to true
        /// prevents this.
        /// </summary>
        // *************************************************
        public bool DoNotRetryIfNoReply
        {
            get { return _doNotRetryIfNoReply; }
            set { _doNotRetryIfNoReply = value; }
        }

        protected IOmegaNetwork omegaNetwork_;
        // *************************************************
        /// <summary>
        /// The <see cref="ConfigManagementNetLib.IOmegaNetwork"/> connection.
        /// </summary>
        // *************************************************
        public IOmegaNetwork OmegaNetwork
        {
            get { return omegaNetwork_; }
        }

        protected IOmegaDatabase omegaDatabase_;
        // *************************************************
        /// <summary>
        /// The <see cref="ConfigManagementLib.IOmegaDatabase"/> connection.
        /// </summary>
        // *************************************************
        public IOmegaDatabase OmegaDatabase
        {
            get { return omegaDatabase_; }
        }

        public int MaximumModuleCount
        {
            get { return maximumModuleCount_; }
            set { maximumModuleCount_ = value; }
        }

        protected IUserStrategy userStrategy_;

        protected bool omegaLogEnabled_;
        protected bool omegaProgressLogEnabled_;
        protected bool omegaConnectionLogEnabled_;

        private ConnectionProgress connProg_; // on-line feedback delegate
        protected string siteName_;
        // *************************************************
        /// <summary>
        /// If we are online then this read-only property is the name of the site that we are connected to.
        /// If we are offline, then this is the empty string.
        /// </summary>
        // *************************************************
        public string SiteName
        {
            get { return siteName_; }
        }

        // *************************************************
        /// <summary>
        /// Signal the on-line feedback object of a progress update
        /// </summary>
        // *************************************************
        private void OnResolutionProgress()
        {
            if (connProg_ != null) connProg_.OnResolutionProgress();
        }

        // *************************************************
        /// <summary>
        /// Signal the on-line feedback object of an update to the part of the current update operation that we are
        /// currently executing
        /// </summary>
        /// <param name="stepProgress">a percentage of the status of the current resolution step that we are currently
        /// executing</param>
        // *************************************************
        private void OnStepProgress(int stepProgress)
        {
            if (connProg_ != null) connProg_.OnStepProgress(stepProgress);
        }

        // *************************************************
        /// <summary>
        /// Signal the on-line feedback object that a new step has taken place during the update operation.
        /// </summary>
        // *************************************************
        private void OnResolutionStep(string site, string module, string info, EnumResolutionStep resolutionStep)
        {
            if (connProg_ != null) connProg_.OnResolutionStep(site, module, info, resolutionStep);
        }

        // *************************************************
        /// <summary>
        /// Show any progress logging information sent to us by the network object.
        /// </summary>
        /// <param name="msg">The progress message.</param>
        // *************************************************
        private void OmegaProgress(string msg)
        {
            if (omegaProgressLogEnabled_) Logger.LogDebug("Progress: " + msg);
        }

        // *************************************************
        /// <summary>
        /// Log a one line description of a module and its sysprocs, prefixed with the calling method.
        /// </summary>
        /// <param name="m">The module to show.</param>
        /// <param name="prefix">A prefix for the logged line.</param>
        // *************************************************
        private static void ShowModule(Module m, string prefix)
        {
            string sysProcs = "have " + m.SysProcCount + " : (";
            foreach (SysProcBase spb in m)
            {
                sysProcs += "<" + spb.OmegaSPID + " (" + spb.SysProcName + "):" + spb.PrimaryQual + "/" + spb.SubQual + "/" +
                            spb.MajorRev + "." + spb.MinorRev + "." + spb.MicroRev + "/" + spb.IsPresent +
                            "[" + spb.ConfigFileIsModified + "," + spb.CalibFileIsModified + "]> ";
            }
            sysProcs += ">";

            // Frame 1 is the caller of ShowModule, and the file line number is only filled when
            // debug symbols are there. Every property read below is guarded so that a partly
            // filled module can still be logged.
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(true);
            string caller = "";
            if (trace.FrameCount > 0)
            {
                System.Diagnostics.StackFrame frame = trace.GetFrame(1);
                caller = "(" + frame.GetMethod().Name + "():" + frame.GetFileLineNumber() + ") ";
            }

            short domain = -1, subnet = -1, node = -1;
            string neuronID = "?", modelNumber = "?", siteName = "?", moduleName = "?";
            try { domain = m.Domain; } catch (Exception) { }
            try { subnet = m.Subnet; } catch (Exception) { }
            try { node = m.Node; } catch (Exception) { }
            try { neuronID = m.NeuronID; } catch (Exception) { }
            try { modelNumber = m.ModelNumber; } catch (Exception) { }
            try { siteName = m.SiteName; } catch (Exception) { }
            try { moduleName = m.ModuleName; } catch (Exception) { }

            Logger.LogDebug(caller + prefix + neuronID + " / " + domain + "." + subnet + "." + node + " / " +
                            modelNumber + " / " + siteName + " / " + moduleName + " " + sysProcs);
        }

        // *************************************************
        /// <summary>
        /// A public static method that produces a formatted stack trace detailing the resolution state of the passed in
        /// physical and virtual stacks.
        /// </summary>
        /// <param name="physicalStack">The resolved physical module stack</param>
        /// <param name="physicalStackState">The resolution state for the physical stack</param>
        /// <param name="virtualStack">The resolved virtual module stack</param>
        /// <param name="virtualStackState">The resolution state for the virtual stack.</param>
        // *************************************************
        public static void ShowResolutionState(ModuleStack physicalStack, StackResolutionState physicalStackState, ModuleStack virtualStack, StackResolutionState virtualStackState)
        {
            string s = "    ";
            Console.WriteLine("PHYSICAL STACK");
            foreach (Module m in physicalStack)
            {
                ShowModule(m, "");
                Console.WriteLine(s + physicalStackState[m].State.ToString());
                switch (physicalStackState[m].State)
                {
                    case EnumResolutionState.CLONE_FROM:
                    case EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM:
                    case EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM_INSTEAD_OF_CLONE_FROM:
                    case EnumResolutionState.MATCHED_WITH:
                        ShowModule(physicalStackState[m].OtherModule, s);
                        break;
                }
                Console.WriteLine();
            }
            Console.WriteLine("VIRTUAL STACK");
            foreach (Module m in virtualStack)
            {
                ShowModule(m, "");
                Console.WriteLine(s + virtualStackState[m].State.ToString());
                switch (virtualStackState[m].State)
                {
                    case EnumResolutionState.CLONE_TO:
                    case EnumResolutionState.CONFIGURE_LIKE_ANOTHER_TO:
                    case EnumResolutionState.MATCHED_WITH:
                        ShowModule(virtualStackState[m].OtherModule, s);
                        break;
                }
                Console.WriteLine();
            }
        }

        // *************************************************
        /// <summary>
        /// Make sure that we are connected to a network or throw an exception if we are not.
        /// </summary>
        // *************************************************
        protected void AssertConnected()
        {
            if (!omegaNetwork_.IsConnected)
            {
                throw new TelnovexException(TelnovexExceptionCode.ERROR_NETWORK_BAD_CONNECTION);
            }
        }
        // *************************************************
        /// <summary>
        /// Given a <see cref="ConfigManagementLib.DiscoveredModule"/>, which is a structure that keeps information
        /// about a module that is known to still exist on the network, create and return a completly
        /// filled <see cref="Module"/>.
        /// </summary>
        /// <param name="discoveredModule">a discovered module (a module that is known to still exist on the network, and therefore guaranteed
        /// to have valid data).</param>
        /// <returns>A <see cref="Module"/>.</returns>
        // *************************************************
        protected Module GetModuleDetails(DiscoveredModule discoveredModule)
        {
            // In order to get other information about this module, we must retrieve some stuff from its Router
            string softwareRev = "";
            OnResolutionProgress();
            bool res = omegaNetwork_.EnsureRouterIsRunning(discoveredModule.Domain, discoveredModule.Subnet, discoveredModule.NeuronID, ref softwareRev);
            if (!res)
            {
                // Every network failure in this class disconnects before throwing, so callers must
                // reconnect after any such exception.
                omegaNetwork_.Disconnect();
                throw new TelnovexException(TelnovexExceptionCode.ROUTER_NOT_STARTED,
                                             discoveredModule.SiteName, "", discoveredModule.NeuronID);
            }
            if (omegaLogEnabled_) Logger.LogDebug("ModuleResolution.DiscoverModules: NeuronID: "
                                              + discoveredModule.NeuronID + "  router rev=" + softwareRev);

            if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - DiscoverModules - calling SetRouterParams");
            discoveredModule.SetRouterParams(softwareRev);

            OmegaFileID configFileID = null, calibFileID = null;
            OnResolutionProgress();
            if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - DiscoverModules - calling GetRouterFileIDs");
            res = omegaNetwork_.GetRouterFileIDs(discoveredModule.Domain, discoveredModule.Subnet, discoveredModule.NeuronID,
                                                ref configFileID, ref calibFileID);
            if (!res)
            {
                omegaNetwork_.Disconnect();
                throw new TelnovexException(TelnovexExceptionCode.CANNOT_GET_ROUTER_FILEIDS,
                                             discoveredModule.SiteName, "", discoveredModule.NeuronID);
            }

            int minSPID = -1, maxSPID = -1;
            OnResolutionProgress();
            if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - DiscoverModules - calling GetProxySysProcSPIDRange");
            res = omegaNetwork_.GetProxySysProcSPIDRange(discoveredModule.RouterSPA, discoveredModule.RouterRev,
                                                        ref minSPID, ref maxSPID);
            if (!res)
            {
                omegaNetwork_.Disconnect();
                throw new TelnovexException(TelnovexExceptionCode.CANNOT_READ_PROXY_RANGE,
                                             discoveredModule.SiteName, "", discoveredModule.NeuronID);
            }
            discoveredModule.MinProxySPID = minSPID;
            discoveredModule.MaxProxySPID = maxSPID;

            if (omegaLogEnabled_) Logger.LogDebug("ModuleResolution.DiscoverModules: NeuronID: " + discoveredModule.NeuronID +
                                                         "  router software rev=" + discoveredModule.SoftwareRev +
                                                         "  proxy range=" + discoveredModule.MinProxySPID + " to " + discoveredModule.MaxProxySPID);

            string routerConfigFile = "";
            OnResolutionProgress();
            if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - DiscoverModules - calling ReadFile");
            res = omegaNetwork_.ReadFile(configFileID, ref routerConfigFile);
            if (!res)
            {
                omegaNetwork_.Disconnect();
                throw new TelnovexException(TelnovexExceptionCode.CANNOT_READ_CONFIG_FILE,
                                             discoveredModule.SiteName, "", discoveredModule.NeuronID);
            }
            // The router's aux data holds only its file IDs, with zeros in the other FILEIDS
            // fields, as for other sysprocs.
            string routerAuxDataFile = new SysProcSection_FILEIDS(configFileID, 0, calibFileID, 0).ToString();

            if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - DiscoverModules - creating new SysProc_Router");
            SysProc_Router router = new SysProc_Router(discoveredModule.RouterSPA.SPID, routerConfigFile, null, routerAuxDataFile);
            router.ConfigFileIsModified = false;
            // The router revision is split on '.'. Example: "4.2.17" gives major 4, minor 2, micro
            // 17. Missing parts keep their defaults, and a part that is not numeric or is too
            // large throws.
            string[] revs = discoveredModule.RouterRev.Split('.');
            if (revs.Length > 0)
                router.MajorRev = Convert.ToByte(revs[0]);
            if (revs.Length > 1)
                router.MinorRev = Convert.ToByte(revs[1]);
            if (revs.Length > 2)
                router.MicroRev = Convert.ToUInt16(revs[2]);

            if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - DiscoverModules - creating new Module");
            Module module = new Module(discoveredModule.Domain,
                                       discoveredModule.Subnet,
                                       discoveredModule.Node,
                                       discoveredModule.ModelNumber,
                                       discoveredModule.NeuronID,
                                       discoveredModule.HardwareRev,
                                       discoveredModule.SoftwareRev,
                                       discoveredModule.ModelName,
                                       discoveredModule.MinProxySPID,
                                       discoveredModule.MaxProxySPID,
                                       default(ENUM_COMM_PORT_TYPE_EX),
                                       0,
                                       0,  // extDeviceIndex
                                       "",
                                       "",  // serialNumber
                                       0,
                                       "");
            if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - DiscoverModules - calling AddSysProc");
            module.AddSysProc(router);
            return module;
        }

        // *************************************************
        /// <summary>
        /// Discover the modules that are still alive on the network.  Create a <see cref="ModuleStack"/> containing
        /// all of the known information about those modules.
        /// </summary>
        /// <param name="findOnlyFieldWizard">If true we are looking for the field wizard module.</param>
        /// <param name="doNotRetryIfNoReply">Do not retry if no reply.</param>
        /// <param name="physicalStack">the discovered modules on-line.</param>
        /// <param name="progress">A progress handler that will be updated (in a second thread) with progress
        /// during the network enumeration operation.</param>
        // *************************************************
        protected void DiscoverModules(bool findOnlyFieldWizard,
                                       bool doNotRetryIfNoReply,
                                       out ModuleStack physicalStack, ProgressHandler progress)
        {
            OmegaProgress("DiscoverModules begin");
            OnResolutionStep("", "", "", EnumResolutionStep.DISCOVERY);
            physicalStack = new ModuleStack();
            Dictionary<string, DiscoveredModule> discoveredModules = new Dictionary<string,DiscoveredModule>();

            bool res = omegaNetwork_.DiscoverModules(findOnlyFieldWizard,
                                                     doNotRetryIfNoReply,
                                                     ref discoveredModules, progress);
            if (!res)
            {
                omegaNetwork_.Disconnect();
                throw new TelnovexException(TelnovexExceptionCode.CANNOT_DISCOVER_MODULES);
            }

            OnResolutionStep("", "", "", EnumResolutionStep.STEP_DETERMINE_VIRTUAL_STACK);

            if (omegaLogEnabled_)
            {
                string s = "ModuleResolution.DiscoverModules:  count=" + discoveredModules.Count + "\n";
                foreach (DiscoveredModule dm in discoveredModules.Values)
                {
                    s += "SiteName: " + dm.SiteName +
                        "  NeuronID: " + dm.NeuronID +
                        "  router SPA: " + (dm.RouterSPA == null ? "" : dm.RouterSPA.ToString()) +
                        "  hardware rev=" + dm.HardwareRev +
                        "  sotware rev=" + dm.SoftwareRev + "\n";
                }
                Logger.LogDebug(s);
            }

            if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - DiscoverModules - before iterating over DiscoveredModules");
            int j = 0;
            int count = 0;
            foreach (DiscoveredModule mod in discoveredModules.Values)
            {
                OnResolutionStep(mod.SiteName, mod.NeuronID, "", EnumResolutionStep.STEP_DETERMINE_VIRTUAL_STACK);
                // Percentage of modules processed so far; j+1 makes the last module report 100.
                // Example: 3 modules give 33, 66, 100. The loop is only entered when the
                // dictionary is non-empty, so the division cannot be by zero.
                count = (j+1) * 100 / discoveredModules.Count;
                OnStepProgress(count);
                Module module = GetModuleDetails(mod);
                physicalStack.Add(module);
                j++;
            }

            if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - DiscoverModules - after iterating over DiscoveredModules");

            OmegaProgress("DiscoverModules complete (" + discoveredModules.Count + " modules found)");
        }
        // *************************************************
        /// <summary>
        /// Produce a <see cref="Dictionary{T,V}">dictionary</see> of a stack, sorted
        /// by desired site name.
        /// </summary>
        /// <param name="stack"></param>
        /// <returns>A sorted dictionary.</returns>
        // *************************************************
        protected Dictionary<string, List<Module>> SortModulesByDesiredSiteName(ModuleStack stack)
        {
            Dictionary<string, List<Module>> d = new Dictionary<string, List<Module>>();
            if (stack != null)
            {
                foreach (Module module in stack)
                {
                    if (!d.ContainsKey(module.DesiredSiteName))
                        d.Add(module.DesiredSiteName, new List<Module>());
                    d[module.DesiredSiteName].Add(module);
                }
            }
            return d;
        }
        // *************************************************
        /// <summary>
        /// Produce a <see cref="Dictionary{T,V}">dictionary</see> of a stack of only the present modules, sorted
        /// by desired site name.
        /// </summary>
        /// <param name="stack"></param>
        /// <returns>A sorted dictionary.</returns>
        // *************************************************
        protected Dictionary<string, List<Module>> SortPresentModulesByDesiredSiteName(ModuleStack stack)
        {
            Dictionary<string, List<Module>> d = new Dictionary<string, List<Module>>();
            if (stack != null)
            {
                foreach (Module module in stack)
                {
                    if (module.IsPresent)
                    {
                        if (!d.ContainsKey(module.DesiredSiteName))
                            d.Add(module.DesiredSiteName, new List<Module>());
                        d[module.DesiredSiteName].Add(module);
                    }
                }
            }
            return d;
        }
        // *************************************************
        /// <summary>
        /// Produce a <see cref="Dictionary{T,V}">dictionary</see> of a stack, sorted
        /// by desired module name.
        /// </summary>
        /// <param name="stack"></param>
        /// <returns>A sorted dictionary.</returns>
        // *************************************************
        protected Dictionary<string, List<Module>> SortModulesByDesiredModuleName(ModuleStack stack)
        {
            Dictionary<string, List<Module>> d = new Dictionary<string, List<Module>>();
            if (stack != null)
            {
                foreach (Module module in stack)
                {
                    if (!d.ContainsKey(module.ModuleName))
                        d.Add(module.ModuleName, new List<Module>());
                    d[module.ModuleName].Add(module);
                }
            }
            return d;
        }
        // *************************************************
        /// <summary>
        /// Produce a <see cref="Dictionary{T,V}">dictionary</see> of a stack of only the present modules, sorted
        /// by desired module name.
        /// </summary>
        /// <param name="stack"></param>
        /// <returns>A sorted dictionary.</returns>
        // *************************************************
        protected Dictionary<string, List<Module>> SortPresentModulesByDesiredModuleName(ModuleStack stack)
        {
            Dictionary<string, List<Module>> d = new Dictionary<string, List<Module>>();
            if (stack != null)
            {
                foreach (Module module in stack)
                {
                    if (module.IsPresent)
                    {
                        if (!d.ContainsKey(module.ModuleName))
                            d.Add(module.ModuleName, new List<Module>());
                        d[module.ModuleName].Add(module);
                    }
                }
            }
            return d;
        }
        // *************************************************
        /// <summary>
        /// Produce a <see cref="Dictionary{T,V}">dictionary</see> of a stack, sorted
        /// by module address.
        /// </summary>
        /// <param name="stack"></param>
        /// <returns>A sorted dictionary.</returns>
        // *************************************************
        protected Dictionary<SysProcAddress, List<Module>> SortModulesByAddress(ModuleStack stack)
        {
            Dictionary<SysProcAddress, List<Module>> d = new Dictionary<SysProcAddress, List<Module>>();
            if (stack != null)
            {
                foreach (Module module in stack)
                {
                    SysProcAddress s = new SysProcAddress(module.Domain, module.Subnet, module.Node, 0);
                    if (!d.ContainsKey(s))
                        d.Add(s, new List<Module>());
                    d[s].Add(module);
                }
            }
            return d;
        }
        // *************************************************
        /// <summary>
        /// Produce a <see cref="Dictionary{T,V}">dictionary</see> of a stack of only the present modules, sorted
        /// by module address.
        /// </summary>
        /// <param name="stack"></param>
        /// <returns>A sorted dictionary.</returns>
        // *************************************************
        protected Dictionary<SysProcAddress, List<Module>> SortPresentModulesByAddress(ModuleStack stack)
        {
            Dictionary<SysProcAddress, List<Module>> d = new Dictionary<SysProcAddress, List<Module>>();
            if (stack != null)
            {
                foreach (Module module in stack)
                {
                    if (module.IsPresent)
                    {
                        SysProcAddress s = new SysProcAddress(module.Domain, module.Subnet, module.Node, 0);
                        if (!d.ContainsKey(s))
                            d.Add(s, new List<Module>());
                        d[s].Add(module);
                    }
                }
            }
            return d;
        }
        // *************************************************
        /// <summary>
        /// Given a <see cref="Module"/> read or reread the router's config file from the module.  Update the
        /// module's <see cref="SysProcBase"/> to reflect the config file read.
        /// </summary>
        /// <param name="module">The module object.</param>
        // *************************************************
        protected void ReadRouterConfigFile(Module module)
        {
            OmegaProgress("ReadRouterConfigFile for " + module.NeuronID + " begin");
            SysProc_Router router = module.Router;
            string configFile = "";
            OnResolutionProgress();
            if (!omegaNetwork_.ReadFile(router.Aux_ConfigFileID, ref configFile))
            {
                omegaNetwork_.Disconnect();
                throw new TelnovexException(TelnovexExceptionCode.CANNOT_READ_CONFIG_FILE, module.SiteName, module.ModelName, module.NeuronID);
            }
            if (omegaLogEnabled_) Logger.LogDebug(string.Format("ReadRouterConfigFile(): config file = {0}", configFile));
            router.ConfigFile = configFile;
            router.ConfigFileIsModified = false;
            OmegaProgress("ReadRouterConfigFile for " + module.NeuronID + " complete");
        }

        // *************************************************
        /// <summary>
        /// Given a module, and a new network address, change the module's address (on the network) to the given
        /// network address, and update the in-memory representation of the virtual module accordingly
        /// </summary>
        /// <param name="module">The module whose address should be changed.</param>
        /// <param name="newDomain">The new domain number.</param>
        /// <param name="newSubnet">The new logical sub-netowrk number.</param>
        /// <param name="newNode">The new node (subsubnet) number.</param>
        // *************************************************
        protected void SetAddress(ref Module module, short newDomain, short newSubnet, short newNode)
        {
            OmegaProgress(string.Format("SetAddress for {0} begin", module.NeuronID));
            if (omegaLogEnabled_) Logger.LogDebug(string.Format("SetAddress(): changing address of {0} from {1}.{2}.x to {3}.{4}.{5}", module.NeuronID, module.Domain, module.Subnet, newDomain, newSubnet, newNode));
            OnResolutionProgress();
            if (!omegaNetwork_.ChangeModuleAddress(module.NeuronID,
                                                    module.Domain, module.Subnet, newDomain, newSubnet, newNode))
            {
                omegaNetwork_.Disconnect();
                throw new TelnovexException(TelnovexExceptionCode.CANNOT_CHANGE_MODULE_ADDRESS,
                                             module.SiteName, module.ModelName, module.NeuronID);
            }
            module.Domain = newDomain;
            module.Subnet = newSubnet;
            module.Node = newNode;

            // Changing the address forces us to reread the router config file
            foreach (SysProcBase spb in module)
                spb.ConfigFile = null;

            if (omegaLogEnabled_) Logger.LogDebug("SetAddress(): reread router config file due to address change");
            ReadRouterConfigFile(module);
            OmegaProgress("SetAddress for " + module.NeuronID + " complete");
        }

        protected List<T> CollectionToList<T>(ICollection<T> c)
        {
            List<T> l = new List<T>();
            foreach (T m in c)
            {
                l.Add(m);
            }
            return l;
        }

        // *************************************************
        /// <summary>
        /// Create a module resolution object with the specified user strategy.
        /// </summary>
        /// <param name="omegaNetwork">Any class that conforms to OmegaNetworkInterface.</param>
        /// <param name="omegaDatabase">Any class that conforms to OmegaDatabaseInterface</param>
        /// <param name="userStrategy">The UI that implements the <see cref="IUserStrategy"/> that the resolution
        /// framework will consult when we need user assistence.</param>
        // *************************************************
        public ModuleResolution(IOmegaNetwork omegaNetwork, IOmegaDatabase omegaDatabase, IUserStrategy userStrategy)
        {
            omegaNetwork_ = omegaNetwork;
            omegaDatabase_ = omegaDatabase;
            userStrategy_ = userStrategy;
            omegaLogEnabled_ = Utility.Registry.GetLogEnabled("Omega");
            omegaProgressLogEnabled_ = Utility.Registry.GetLogEnabled("OmegaProgress");
            omegaConnectionLogEnabled_ = Registry.GetLogEnabled("OmegaConnection");
            connProg_ = null;
        }

        // *************************************************
        /// <summary>
        /// Set the connection progress object that we will signal on progress updates.
        /// </summary>
        /// <param name="connProg">The connection progress object</param>
        // *************************************************
        public void SetConnProg(ref ConnectionProgress connProg)
        {
            connProg_ = connProg;
        }

        void DiscoverModulesProgressHandler(int current, int maximum)
        {
            // maximum must not be zero or this division throws. The percentage is scaled to 0–100.
            OnStepProgress(current * 100 / maximum);
        }

        // *************************************************
        /// <summary>
        /// Connect the discovered devices to a site.
        /// </summary>
        /// <param name="siteName">The desired site name.</param>
        /// <param name="virtualStack">The resulting virtual stack</param>
        // *************************************************
        public void SiteConnect(string siteName, out ModuleStack virtualStack)
        {
            try
            {
                if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - SiteConnect - begin");
                Logger.LogDebug("Begin site connect to " + siteName);
                OnResolutionProgress();
                AssertConnected();

                OmegaProgress("<1>");
                if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - SiteConnect - calling DiscoverModules");
                ModuleStack physicalStack;
                DiscoverModules(false, _doNotRetryIfNoReply, out physicalStack,        // Get all of the devices on the field network
                                new ProgressHandler(DiscoverModulesProgressHandler));

                OmegaProgress("<2><3>");
                // A count of zero throws here. Later code reads physicalStack[0] and stmKeys[0]
                // and depends on this check.
                if (physicalStack.Count < 1) // Must have at least one device on the network (otherwise we are not done)
                {
                    throw new TelnovexException(TelnovexExceptionCode.NO_MODULES);
                }
                // The limit is set through MaximumModuleCount, 99 by default. Going over it aborts
                // before any resolution.
                if (physicalStack.Count > maximumModuleCount_) // Huristic: we won't try to resolve a virtual stack of this many modules
                {
                    throw new TelnovexException(TelnovexExceptionCode.TOO_MANY_MODULES, physicalStack.Count, maximumModuleCount_);
                }

                // The Field Wizard is the special "stand alone" mode for omega connect.
                OmegaProgress("<2.1>");
                Module fieldWizard = null;
                foreach (Module m in physicalStack)
                    if (m.ModelNumber == "2101")
                    {
                        fieldWizard = m;
                        break;
                    }
                OmegaProgress("<2.2><2.3>");
                if (fieldWizard != null)
                {
                    if (physicalStack.Count == 1)
                    {
                        virtualStack = new ModuleStack();
                        // A clone goes into the stored stack, and the method returns before any
                        // database work.
                        Module clone = fieldWizard.Clone();
                        virtualStack.Add(clone);
                        ProcessFieldWizard(ref virtualStack);
                        return;
                    }
                    else
                    {
                        physicalStack.Remove(fieldWizard);
                    }
                }

                StackResolutionState physicalStackState = new StackResolutionState(physicalStack);

                OmegaProgress("<4>");
                // We need to handle the database problem that occurs if we are connecting to a device with
                // a DesiredSiteName that does not match the requested site name
                Dictionary<string, List<Module>> sitesToModules = SortModulesByDesiredSiteName(physicalStack);
                List<string> stmKeys = CollectionToList(sitesToModules.Keys);
                string s_Site = siteName;
                // Any desired site name that differs from the one requested, or more than one
                // distinct name, goes through the mismatch path, which asks the user first.
                if (stmKeys.Count > 1 || ((stmKeys.Count == 1) && (stmKeys[0] != siteName)))
                {
                    SiteConnectMismatch(physicalStack, physicalStackState, s_Site, out virtualStack);
                    return;
                }

                if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - SiteConnect - calling UnifiedConnect");
                UnifiedConnect(ref physicalStack, physicalStackState, s_Site, out virtualStack);
                if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - SiteConnect - end");
            }
            catch (TelnovexException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new TelnovexException(TelnovexExceptionCode.SYSTEM_EXCEPTION, e);
            }
        }
        // *************************************************
        /// <summary>
        /// We are connecting to a site where the detected modules don't agree on a desired site name
        /// </summary>
        /// <param name="physicalStack">The physical module stack.</param>
        /// <param name="physicalStackState">The none-virtual module stack's resolution state.</param>
        /// <param name="siteName">The current site name.</param>
        /// <param name="virtualStack">The virtual stack used to connect (which will then become the
        /// current virtual stack for the site).</param>
        // *************************************************
        public void SiteConnectMismatch(ModuleStack physicalStack, StackResolutionState physicalStackState,
                                  string siteName, out ModuleStack virtualStack)
        {
            OmegaProgress("<4.1><4.2>");
            if (!userStrategy_.SiteMismatch())
                throw new TelnovexException(TelnovexExceptionCode.ERROR_PARTIAL_RESOLUTION);

            OmegaProgress("<11>");
            foreach (Module m in physicalStack)
            {
                // Modules with another site are flagged SiteNameMismatch, which later keeps them
                // from the model-and-name matching in UnifiedConnect.
                if (m.DesiredSiteName != siteName)
                {
                    m.SiteNameMismatch = true;
                    m.DesiredSiteName = siteName;
                }
            }
            UnifiedConnect(ref physicalStack, physicalStackState, siteName, out virtualStack);
        }
        // *************************************************
        /// <summary>
        /// QuickConnect.
        /// </summary>
        /// <param name="physicalStack">The physical module stack.</param>
        /// <param name="virtualStack">The resulting virtual module stack.</param>
        /// <param name="createNewSite"><see langword="true"/> if a new site is to be created.</param>
        // *************************************************
        public void QuickConnect(ref ModuleStack physicalStack, out ModuleStack virtualStack, bool createNewSite)
        {
            try
            {
                if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - QuickConnect - begin");
                Logger.LogDebug("Begin quick connect");
                OnResolutionProgress();
                AssertConnected();

                OmegaProgress("<1>");
                if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - QuickConnect - calling DiscoverModules");
                DiscoverModules(false, _doNotRetryIfNoReply, out physicalStack, // Get all of the devices on the field network
                                new ProgressHandler(DiscoverModulesProgressHandler));

                OmegaProgress("<2><3>");
                if (physicalStack.Count < 1) // Must have at least one device on the network (otherwise we are not done)
                {
                    throw new TelnovexException(TelnovexExceptionCode.NO_MODULES);
                }
                if (physicalStack.Count > maximumModuleCount_) // Huristic: We won't try to resolve a virtual stack of this many modules
                {
                    throw new TelnovexException(TelnovexExceptionCode.TOO_MANY_MODULES, physicalStack.Count, maximumModuleCount_);
                }

                // The Field Wizard is the special "stand alone" mode for omega connect.
                OmegaProgress("<2.1>");
                Module fieldWizard = null;
                foreach (Module m in physicalStack)
                    if (m.ModelNumber == "2101")
                    {
                        fieldWizard = m;
                        break;
                    }
                OmegaProgress("<2.2><2.3>");
                if (fieldWizard != null)
                {
                    if (physicalStack.Count == 1)
                    {
                        virtualStack = new ModuleStack();
                        Module clone = fieldWizard.Clone();
                        virtualStack.Add(clone);
                        ProcessFieldWizard(ref virtualStack);
                        return;
                    }
                    else
                    {
                        physicalStack.Remove(fieldWizard);
                    }
                }

                StackResolutionState physicalStackState = new StackResolutionState(physicalStack);

                if (omegaLogEnabled_) foreach (Module pm in physicalStack) Logger.LogDebug("DesiredSiteName = " + pm.DesiredSiteName + "  SiteName = " + pm.SiteName);

                OnResolutionProgress();

                string siteName = "";
                if (createNewSite)
                {
                    if (physicalStack.Count == 1)
                    {
                        // With a single module its own desired site is offered as the default
                        // name. With several modules the name starts out empty.
                        siteName = physicalStack[0].DesiredSiteName;
                    }

                    // Enter a new site name
                    if (!userStrategy_.EnterSiteName(ref siteName))
                    {
                        throw new TelnovexException(TelnovexExceptionCode.ERROR_PARTIAL_RESOLUTION);
                    }
                }

                // An empty name here, even one the user returned, means the name is chosen from
                // the modules' desired sites.
                if (siteName.Length == 0)
                {
                    OmegaProgress("<6>");
                    // Decide the site name desired - if they are the same, use it, otherwise pick from the list
                    Dictionary<string, List<Module>> sitesToModules = SortModulesByDesiredSiteName(physicalStack);
                    List<string> stmKeys = CollectionToList(sitesToModules.Keys);
                    // The smallest name in ordinal CompareTo order is taken as the default. The
                    // user is only asked when names differ in more than letter case.
                    siteName = stmKeys[0];
                    if (stmKeys.Count > 1)
                    {
                        OnResolutionStep(siteName, "", "", EnumResolutionStep.SITE_CONFLICT);
                        bool allSame = true;
                        for (int j = 1; j < stmKeys.Count; j++)
                        {
                            allSame &= string.Equals(stmKeys[0], stmKeys[j], StringComparison.OrdinalIgnoreCase);
                            siteName = siteName.CompareTo(stmKeys[j]) < 0 ? siteName : stmKeys[j];
                        }
                        if (!allSame)
                        {
                            OmegaProgress("<6>+");
                            // Enter the name manually
                            if (!userStrategy_.SelectSiteName(stmKeys, ref siteName))
                            {
                                throw new TelnovexException(TelnovexExceptionCode.ERROR_PARTIAL_RESOLUTION);
                            }
                        }
                    }
                }

                // Set all of the modules' site name and create the site if necessary
                OmegaProgress("<11>");
                foreach (Module m in physicalStack)
                {
                    m.DesiredSiteName = siteName;
                }
                OmegaProgress("<12><13>");
                // The site is created when missing, then its stored name case is adjusted to this
                // spelling.
                if (!omegaDatabase_.SiteExists(siteName)) omegaDatabase_.CreateSite(siteName);
                omegaDatabase_.FixSiteNameCase(siteName);

                if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - QuickConnect - calling UnifiedConnect");
                UnifiedConnect(ref physicalStack, physicalStackState, siteName, out virtualStack);
                if (omegaConnectionLogEnabled_) Logger.LogDebug("ConnectionLog - QuickConnect - end");
            }
            catch (TelnovexException fe)
            {
                Logger.LogError(fe);
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw new TelnovexException(TelnovexExceptionCode.SYSTEM_EXCEPTION, e);
            }
        }
        private string AssembleFile(Dictionary<string, SysProcSectionBase> sections)
        {
            string s = "";
            foreach (SysProcSectionBase spsb in sections.Values)
            {
                s += spsb.ToString();
            }
            return s;
        }

        private ModuleStack UnresponsiveModules(ModuleStack physicalStack, ModuleStack virtualStack)
        {
            ModuleStack ms = new ModuleStack();
            foreach (Module virtualModule in virtualStack)
            {
                if (virtualModule.IsPresent)
                {
                    bool found = false;
                    foreach (Module physicalModule in physicalStack)
                    {
                        // The NeuronID is compared with every physical module; the first hit is
                        // enough for the result.
                        if (physicalModule.NeuronID == virtualModule.NeuronID)
                        {
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        ms.Add(virtualModule);
                    }
                }
            }
            return ms;
        }

        // *************************************************
        /// <summary>
        /// Performs database syncronization, device resolution, and holistic clone/add/abort.
        /// This is at the core of all connect/update code.
        /// </summary>
        /// <param name="physicalStack">The physical stack.</param>
        /// <param name="physicalStackState">The state of the module resolution for the physical stack.</param>
        /// <param name="siteName">The site name it is hoped that the physical will resolve to.</param>
        /// <param name="virtualStack">The resolved virtual stack.</param>
        // *************************************************
        protected void UnifiedConnect(ref ModuleStack physicalStack, StackResolutionState physicalStackState,
                                       string siteName, out ModuleStack virtualStack)
        {
            OnResolutionProgress();
            siteName_ = siteName;

            OmegaProgress("<20>");

            omegaDatabase_.SetResolutionStep(EnumResolutionStep.STEP_DETERMINE_VIRTUAL_STACK);
            virtualStack = omegaDatabase_.ReadStack(siteName);

            if (virtualStack == null)
            {
                throw new TelnovexException(TelnovexExceptionCode.ERROR_READSTACK_RETURNED_NULL, siteName, "", "");
            }

            // Holistic connect seems to have uncovered a situation where an
            //  expected module is not present on the network.  Before resolving
            //  the stack, try to ping the missing modules/unresponsive modules.

            // Unresponsive modules are known to the database but not
            //  detected by DiscoverModules, even with doNotRetryIfNoReply=false

            ModuleStack missingModules = UnresponsiveModules(physicalStack, virtualStack);
            if (missingModules.Count>0)
            {
                foreach (Module missingModule in missingModules)
                {
                    if (omegaLogEnabled_)
                        Logger.LogDebug("UnifiedConnect: trying to contact missing/unresponsive module "+missingModule.NeuronID);

                    bool b_RetryIfDiscoverModulesDetectsNoModules = true;
                    Dictionary<string, DiscoveredModule> discoveredModules = new Dictionary<string, DiscoveredModule>();
                    DiscoveredModule discoveredModule = new DiscoveredModule(
                        siteName,
                        missingModule.NeuronID,
                        new SysProcAddress(missingModule.Domain,
                                           missingModule.Subnet,
                                           missingModule.Node,
                                           missingModule.Router.OmegaSPID)
                        );
                    discoveredModules.Add(missingModule.NeuronID,
                                          discoveredModule);

                    // GetModuleInfo may set the retry flag to true when the module did not answer.
                    // The module is added only when the call succeeds and the flag comes back
                    // false.
                    if (!omegaNetwork_.GetModuleInfo(ref b_RetryIfDiscoverModulesDetectsNoModules,
                                                     0, ref discoveredModules) ||
                        b_RetryIfDiscoverModulesDetectsNoModules)
                    {
                        Logger.LogError("UnifiedConnect: failed to contact missing/unresponsive module " + missingModule.NeuronID);
                    }
                    else
                    {
                        if (omegaLogEnabled_)
                            Logger.LogDebug("UnifiedConnect: contacted missing/unresponsive module " + missingModule.NeuronID
                                + ", adding to physical stack");

                        Module missingPhysicalModule = GetModuleDetails(discoveredModule);
                        physicalStack.Add(missingPhysicalModule);
                        // The recovered module enters resolution as undetermined, like the modules
                        // that were discovered.
                        physicalStackState.UndeterminedMatch(missingPhysicalModule);
                    }
                }
            }

            StackResolutionState virtualStackState = new StackResolutionState(virtualStack);

            if (omegaLogEnabled_)
            {
                Logger.LogDebug("***** BEFORE RESOLUTION *****");
                foreach (Module vm in virtualStack)
                    ShowModule(vm, "virtualModule: ");
                ShowResolutionState(physicalStack, physicalStackState, virtualStack, virtualStackState);
                Logger.LogDebug("*****************************");
            }

            // Handle special cases where two modules among the physical stack have the same address.  We handle this by assigning
            // each one of the modules involved a different, temporary (random) non-field address (a unique node address) before
            // proceding.
            OmegaProgress("<21>");
            OnResolutionProgress();
            ResolveDuplicateAddresses(ref physicalStack, ref physicalStackState, ref virtualStack, ref virtualStackState);

            // Same situation discussed above, only with module names being the same.  In this case,
            // the module/virtual module pair to be identified are found from the duplicate addresses
            // resolution, which was just performed.
            OmegaProgress("<27><28>");
            OnResolutionProgress();
            ResolveDuplicateModuleNames(ref physicalStack, ref physicalStackState, ref virtualStack, ref virtualStackState);

            // During divide and conquer certain corner cases are handled.  The following listing describes the first labelled corner
            // case handled below:
            //
            //      CORNER CASE 1
            //      -------------
            //      V0   V1  V2  V2
            //      x10  x0  x1  x10
            //      S10  S0  S1  "S10"
            //      *M0  M0  M1  ""
            //      ""       ""  ""
            //
            //      Analysis
            //      --------
            //
            //      Consider V2 and P3.  If the module model # and name match, and V2's site name is legitimately "S10", then the only
            //      guess that V2 and P3 are a match.
            //

            OmegaProgress("<29>");
            OnResolutionProgress();
            foreach (Module physicalModule in physicalStack)
            {
                OmegaProgress("<29.1>");
                if (physicalStackState[physicalModule].State == EnumResolutionState.UNDETERMINED_MATCH)
                {
                    OmegaProgress("<29.2>");
                    // Find all of the virtual modules that are unresolved yet are the same module type as the physical module.
                    // We can't just do a test for module type and expect to find it, because of the possibility of modules
                    // with the same type and name.  If this were true, we would have already left this inner if clause.
                    foreach (Module virtualModule in virtualStack)
                    {
                        // Make sure the virtual module is unresolved
                        if (virtualStackState[virtualModule].State == EnumResolutionState.UNDETERMINED_MATCH)
                        {
                            try
                            {
                                // Make sure the model # and Desired Module Names match, and that the site name mismatch is not occurring
                                OmegaProgress("<29.3>");
                                // With no exception, every undetermined stored module of the same
                                // model and desired name is matched in turn. A physical module can
                                // be matched more than once, and the last match overwrites the
                                // earlier ones.
                                if (physicalModule.ModelNumber == virtualModule.ModelNumber &&
                                    physicalModule.DesiredModuleName == virtualModule.DesiredModuleName &&
                                        !physicalModule.SiteNameMismatch)
                                {
                                    // This is where CORNER CASE #1 is handled as described above
                                    physicalStackState.MatchedWith(physicalModule, virtualModule);
                                    virtualStackState.MatchedWith(virtualModule, physicalModule);
                                    virtualModule.IsPresent = true;
                                }
                            }
                            catch (Exception e)
                            {
                                Logger.LogError("Cannot determine module match: " + e);
                            }
                        }
                    }
                }
            }

            // At this point in the code each module in each stack has been labelled as belonging
            // to one of the states found in the "EnumModuleResolutionState" enumeration.
            // The first thing we to do is read each module's config and cal files, and forward
            // the read config and cal files to its associated virtual module (the virtual module
            // that physical module matches with).

            OmegaProgress("<29.9>");
            foreach (Module physicalModule in physicalStack)
            {
                List<SysProcBase> physicalModuleSysProcs = GetSysProcs(physicalModule);

                // Populate the physical module sysprocs that may not have been set up for it
                // This could happen if the firmware is older or newer than the ModelInfo table
                foreach (SysProcBase physSysProc in physicalModuleSysProcs)
                {
                    SysProcBase foundSysProc = null;
                    // The network's sysprocs are merged into the module, and those it did not
                    // already hold are cloned in by SPID.
                    for (int j = 0; j < physicalModule.SysProcCount; j++)
                    {
                        if (physicalModule[j].OmegaSPID == physSysProc.OmegaSPID)
                        {
                            foundSysProc = physicalModule[j];
                            break;
                        }
                    }
                    if (foundSysProc == null)
                    {
                        foundSysProc = physSysProc.Clone();
                        physicalModule.AddSysProc(foundSysProc);
                    }
                }

                bool haveFoundMatchingSimilarModule = false;
                Module similarVirtualModule = null;
                // A checksum can only be read when the module has an archive sysproc. Without one,
                // every file is read from the device.
                if (SetModuleChecksum(physicalModule, physicalModuleSysProcs))
                {
                    foreach (Module vm in virtualStack)
                    {
                        if (vm.NeuronID == physicalModule.NeuronID)
                        {
                            // A match only counts when the NeuronID is the same and the checksums
                            // agree. The first module with this NeuronID settles the result either
                            // way, because both branches break.
                            haveFoundMatchingSimilarModule = physicalModule.CheckSum == vm.CheckSum;
                            if (!haveFoundMatchingSimilarModule)
                                break;
                            similarVirtualModule = vm;
                            break;
                        }
                    }
                }


                // Read in config file bundle if the device is FDDI IO.
                Dictionary<int, BundleReader.BundleItem> bundleMap = new Dictionary<int, BundleReader.BundleItem>();
                // The config bundle is only read when no stored module with the same checksum was
                // found; a checksum match reuses the stored files instead of reading the device.
                if (!haveFoundMatchingSimilarModule && omegaNetwork_.GetDeviceType() == ENUM_DEVICE_TYPE_EX.ENUMDEVICETYPE_FDDIIO)
                    bundleMap = BundleReader.ReadConfigFileBundle(omegaNetwork_, physicalModule, omegaLogEnabled_);

                // Now we need to find virtual sysprocs corresponding to the physical sysprocs and read the
                // cal and config files from the underlying physical sysproc.
                int work = 0;
                foreach (SysProcBase physicalSysProc in physicalModule)
                {
                    string localConfigFile;
                    string localCalibFile;
                    string localAuxDataFile;

                    // The files come from the matching stored module. Its aux data is rebuilt only
                    // when its !FILEIDS section is missing or has a null config volume, because
                    // the file IDs are needed later to write back to the device.
                    if (haveFoundMatchingSimilarModule)
                    {
                        SysProcBase matchingSysProc = similarVirtualModule.FindSysProc(physicalSysProc.OmegaSPID);
                        localConfigFile = matchingSysProc.ConfigFile;
                        localCalibFile = matchingSysProc.CalibFile;
                        localAuxDataFile = matchingSysProc.AuxDataFile;

                        bool fileParseSuccess = false;
                        Dictionary<string, SysProcSectionBase> sections = SysProcParser.Parse(localAuxDataFile, out fileParseSuccess, false);
                        bool completeSection = false;
                        SysProcSection_FILEIDS fileIDs = null;
                        if (sections.ContainsKey("!FILEIDS"))
                        {
                            fileIDs = (SysProcSection_FILEIDS)sections["!FILEIDS"];
                            if (fileIDs.ConfigFileID.Volume != EnumDataVolume.ENUMDATAVOLUME_NULL)
                            {
                                completeSection = true;
                            }
                        }
                        if (!completeSection)
                        {
                            if (fileIDs == null)
                                fileIDs = new SysProcSection_FILEIDS();

                            OmegaFileID configFileID = null;
                            OmegaFileID calibFileID = null;
                            SysProcAddress spa = new SysProcAddress(physicalModule.Domain,
                                                         physicalModule.Subnet,
                                                         physicalModule.Node,
                                                         physicalSysProc.OmegaSPID);
                            if (!omegaNetwork_.GetSysProcFileIDs(spa,
                                ref configFileID, ref calibFileID))
                            {
                                omegaNetwork_.Disconnect();
                                throw new TelnovexException(TelnovexExceptionCode.CANNOT_GET_FILE_IDS,
                                                             physicalModule.SiteName, physicalModule.ModuleName, physicalModule.NeuronID);
                            }
                            fileIDs.ConfigFileID = configFileID;
                            fileIDs.CalibFileID = calibFileID;
                            sections["!FILEIDS"] = fileIDs;

                            localAuxDataFile = AssembleFile(sections);
                        }
                    }
                    else
                    {
                        // Get the file ids from the module
                        ReadSysProcFiles(bundleMap, physicalModule, physicalSysProc,
                                         out localConfigFile,
                                         out localCalibFile,
                                         out localAuxDataFile);
                    }
                    physicalSysProc.ConfigFile = localConfigFile;
                    physicalSysProc.CalibFile = localCalibFile;
                    physicalSysProc.AuxDataFile = localAuxDataFile;
                    physicalSysProc.ConfigFileIsModified = false;
                    physicalSysProc.CalibFileIsModified = false;
                    physicalSysProc.AuxDataFileIsModified = false;

                    // A stored time sysproc takes the device's sub qual. Time sub quals are not
                    // required to match, so this keeps the two in step.
                    if (similarVirtualModule != null &&
                        physicalSysProc.PrimaryQual == ENUM_PRIMARY_QUAL.TIME_SYS_PRO)
                    {
                        SysProcBase similarVirtualSysProc = similarVirtualModule.FindSysProc(physicalSysProc.OmegaSPID);
                        if (similarVirtualSysProc != null)
                        {
                            if (similarVirtualSysProc.SubQual != physicalSysProc.SubQual)
                            {
                                if (omegaLogEnabled_)
                                {
                                    Logger.LogDebug("Time subqual for " + similarVirtualModule.SiteName + "::" +
                                                     similarVirtualModule.ModuleName + "(" + similarVirtualModule.NeuronID +
                                                     ") was " + similarVirtualSysProc.SubQual + ", setting it to " +
                                                     physicalSysProc.SubQual);
                                }
                                similarVirtualSysProc.SubQual = physicalSysProc.SubQual;
                            }
                        }
                    }
                    if (physicalSysProc.PrimaryQual == ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO &&
                       !haveFoundMatchingSimilarModule)
                    {
                        // Without a stored match, the archive sysproc takes the module checksum
                        // just read, if one was read, so that it can be written back with it.
                        physicalSysProc.Aux_CheckSum = physicalModule.CheckSum;
                    }

                    OnResolutionStep(physicalModule.SiteName, physicalModule.ModuleName, physicalSysProc.SysProcName, EnumResolutionStep.STEP_DETERMINE_VIRTUAL_STACK);
                    // Progress is measured against SysProcCount. AddSysProc calls made above can
                    // raise that count, so this is the share of the module's current sysprocs
                    // handled so far.
                    OnStepProgress(++work * 100 / physicalModule.SysProcCount);
                }

                // We don't want to create a new module if it is going to match something
                if (physicalStackState[physicalModule].State == EnumResolutionState.UNDETERMINED_MATCH)
                {
                    int possibleMatches = 0;
                    foreach (Module virtualModule in virtualStack)
                    {
                        // A stored module that is still undetermined or has another unmatched
                        // state counts as a candidate; only MATCHED_WITH ones are excluded.
                        if (virtualStackState[virtualModule].State != EnumResolutionState.MATCHED_WITH &&
                            ModulesAreCompatibleTest(physicalModule, virtualModule, omegaLogEnabled_))
                        {
                            possibleMatches++;
                        }
                    }
                    if (possibleMatches == 0)
                        physicalStackState.Add(physicalModule);
                }
            }

            ApplyChanges(ref physicalStack, ref physicalStackState, ref virtualStack, ref virtualStackState);
        }

        // *************************************************
        /// <summary>
        /// The final stage of connect/update connect.  After physical modules/sysprocs have their config/cal/auxdata
        /// the holistic clone/add/abort phase begins.  This method is the beginning of that phase.
        /// </summary>
        /// <param name="physicalStack"></param>
        /// <param name="physicalStackState"></param>
        /// <param name="virtualStack"></param>
        /// <param name="virtualStackState"></param>
        // *************************************************
        protected void ApplyChanges(ref ModuleStack physicalStack, ref StackResolutionState physicalStackState,
                                     ref ModuleStack virtualStack, ref StackResolutionState virtualStackState)
        {
            OmegaProgress("<30>");
			// MATCHED_WITH counts as resolved on both sides. ADD counts as resolved only for
			// physical modules, since stored modules are never added.
			bool fullyResolvedPhysicalStack = true, fullyResolvedVirtualStack = true;
            foreach (Module physicalModule in physicalStack)
            {
                if (physicalStackState[physicalModule].State != EnumResolutionState.MATCHED_WITH &&
                    physicalStackState[physicalModule].State != EnumResolutionState.ADD &&
                    physicalStackState[physicalModule].State != EnumResolutionState.CLONE_FROM &&
                    physicalStackState[physicalModule].State != EnumResolutionState.CLONE_TO &&
                    physicalStackState[physicalModule].State != EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM &&
                    physicalStackState[physicalModule].State != EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM_INSTEAD_OF_CLONE_FROM &&
                    physicalStackState[physicalModule].State != EnumResolutionState.CONFIGURE_LIKE_ANOTHER_TO)
                {
                    fullyResolvedPhysicalStack = false;
                }
            }
            foreach (Module virtualModule in virtualStack)
            {
                if (virtualStackState[virtualModule].State != EnumResolutionState.MATCHED_WITH &&
                    virtualStackState[virtualModule].State != EnumResolutionState.CLONE_FROM &&
                    virtualStackState[virtualModule].State != EnumResolutionState.CLONE_TO &&
                    virtualStackState[virtualModule].State != EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM &&
                    virtualStackState[virtualModule].State != EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM_INSTEAD_OF_CLONE_FROM &&
                    virtualStackState[virtualModule].State != EnumResolutionState.CONFIGURE_LIKE_ANOTHER_TO)
                {
                    fullyResolvedVirtualStack = false;
                }
            }
            bool fullyResolved = fullyResolvedPhysicalStack && fullyResolvedVirtualStack;

            OnResolutionProgress();

            // If the stack is not fully resolved, put up the holistic clone/add/abort UI and let the user guide the process.
            if (!fullyResolved)
            {
                OmegaProgress("<32><33>");
                // When every physical module is resolved but stored modules remain, those are
                // simply marked not present and the user is not asked.
                if (!fullyResolvedVirtualStack && fullyResolvedPhysicalStack)
                {
                    OmegaProgress("<34>");
                    foreach (Module virtualModule in virtualStack)
                    {
                        if (virtualStackState[virtualModule].State != EnumResolutionState.MATCHED_WITH)
                        {
                            virtualStackState.NotPresent(virtualModule);
                            virtualModule.IsPresent = false;
                        }
                    }
                }
                else
                {
                    CloneAddAbort(ref physicalStack, ref physicalStackState, ref virtualStack, ref virtualStackState);
                }
            }

            // At this point we can perform the database/device syncing and module/virtual module configure/clone

            // If we really want to clone, then when physical module Q is marked with clone_from
            // module P, when it is marked this, it is not at the same address as the virtual module
            // Q matches.  If this is the case, we mark virtual Q with
            // configure_like_another, since we can't load a physical module.

            // Repeat for Q marked with clone_to P, with the note that we can't change any physical
            // module.  This if the othe rmodue involved is a physical module, its configure_like_another
            // must be marked as configure_like_another_from_instead_of_clone_from, since we must handle
            // it as a configure like another according to the philiosophy of not modifying the physical
            // stack.

            // In 1.2 alpha, configure_like_another membesr of the enumeratino were added to where they
            // didn't exist before.  This is because this information is not only used to mark which
            // type of config like another operation to use for the clone from/to operations (if this fails),
            // it is also used to mark the other module involved.  The resolution of a split module (corner
            // cases #2 and #3 and potentially others) occurs using only configure_like_another, since the
            // split modules are at the same address at the time of the clone_from or clone_to call.
            OmegaProgress("<35><36><37>");
            foreach (Module physicalModule in physicalStack)
            {
                OnResolutionProgress();
                if (physicalStackState[physicalModule].State == EnumResolutionState.ADD)
                {
                    // Copy the physical module ModuleName into the virutal module
                    bool hasMatch = false;
                    foreach (Module vm in virtualStack)
                    {
                        if (vm.DesiredModuleName == physicalModule.DesiredModuleName)
                        {
                            hasMatch = true;
                        }
                    }
                    // A name that clashes with any stored name gets a versioned suffix before the
                    // module is copied into the stored stack as a new entry.
                    if (hasMatch)
                    {
                        Dictionary<string, List<Module>> modulesByName = SortModulesByDesiredModuleName(virtualStack);
                        List<string> moduleNames = CollectionToList(modulesByName.Keys);
                        string oldName = physicalModule.DesiredModuleName;
                        physicalModule.DesiredModuleName = CreateUniqueName(physicalModule.DesiredModuleName, moduleNames);
                        if (omegaLogEnabled_) Logger.LogDebug(string.Format("ApplyChanges(): duplicate name detected - renaming {0} to {1}", oldName, physicalModule.DesiredModuleName));
                    }

                    Module virtualModuleClone = physicalModule.Clone();
                    virtualStack.Add(virtualModuleClone);
                    physicalStackState.MatchedWith(physicalModule, virtualModuleClone);
                    virtualStackState.MatchedWith(virtualModuleClone, physicalModule);
                }
                else if (physicalStackState[physicalModule].State == EnumResolutionState.CLONE_FROM)
                {
                    Module virtualModule = physicalStackState[physicalModule].OtherModule;
                    Clone(virtualModule, physicalModule);
                    physicalStackState.MatchedWith(physicalModule, virtualModule);
                    virtualStackState.MatchedWith(virtualModule, physicalModule);
                }
                else if (physicalStackState[physicalModule].State == EnumResolutionState.CLONE_TO)
                {
                    Module virtualModule = physicalStackState[physicalModule].OtherModule;
                    Clone(physicalModule, virtualModule);
                    physicalStackState.MatchedWith(physicalModule, virtualModule);
                    virtualStackState.MatchedWith(virtualModule, physicalModule);
                }
                else if (physicalStackState[physicalModule].State == EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM)
                {
                    Module virtualModule = physicalStackState[physicalModule].OtherModule;
                    ConfigureLikeAnother(virtualModule, virtualStack, physicalModule, physicalStack, true, false);
                    physicalStackState.MatchedWith(physicalModule, virtualModule);
                    virtualStackState.MatchedWith(virtualModule, physicalModule);
                }
                else if (physicalStackState[physicalModule].State == EnumResolutionState.CONFIGURE_LIKE_ANOTHER_FROM_INSTEAD_OF_CLONE_FROM)
                {
                    Module virtualModule = physicalStackState[physicalModule].OtherModule;
                    // The stored name is taken before the configuration is copied, so the name
                    // check below rewrites the device's name to match the stored one.
                    physicalModule.DesiredModuleName = virtualModule.DesiredModuleName;
                    ConfigureLikeAnother(virtualModule, virtualStack, physicalModule, physicalStack, true, true);
                    physicalStackState.MatchedWith(physicalModule, virtualModule);
                    virtualStackState.MatchedWith(virtualModule, physicalModule);
                }
                else if (physicalStackState[physicalModule].State == EnumResolutionState.CONFIGURE_LIKE_ANOTHER_TO)
                {
                    Module virtualModule = physicalStackState[physicalModule].OtherModule;
                    ConfigureLikeAnother(physicalModule, physicalStack, virtualModule, virtualStack, false, false);
                    physicalStackState.MatchedWith(physicalModule, virtualModule);
                    virtualStackState.MatchedWith(virtualModule, physicalModule);
                }
            }

            OmegaProgress("<36.1>");
            // Make sure that physical site names and module names match their respective desired names
            foreach (Module physicalModule in physicalStack)
            {
                if (omegaLogEnabled_)
                {
                    Logger.LogDebug("DesiredSiteName = "+physicalModule.DesiredSiteName +
                                    "  SiteName = "+physicalModule.SiteName);
                }

                // The comparison is ordinal, so a change in letter case alone also triggers a
                // router write and a reset.
                if (!string.Equals(physicalModule.DesiredSiteName, physicalModule.SiteName, System.StringComparison.Ordinal) ||
                    !string.Equals(physicalModule.DesiredModuleName, physicalModule.ModuleName, System.StringComparison.Ordinal))
                {
                    physicalModule.SiteName = physicalModule.DesiredSiteName;
                    physicalModule.ModuleName = physicalModule.DesiredModuleName;
                    OnResolutionProgress();
                    // Write the router and reset all sysprocs (which are known to be modified since their SiteName or
                    // ModuleName have been modified)
                    WriteConfigFile(physicalModule, physicalModule.Router);
                    OnResolutionProgress();
                    ResetSysProcs(physicalModule); // Not really necessary
                }
            }

            OnResolutionProgress();

            SynchronizeVirtualModulesWithPhysicalModules(ref physicalStack, ref physicalStackState, ref virtualStack, ref virtualStackState);

            // Make sure sensor data storage list items are in the data storage sysproc (calib only)
            for (int i = 0; i < physicalStack.Count; i++)
            {
                Module physicalModule = physicalStack[i];
                List<SysProc_Sensor> sensors = new List<SysProc_Sensor>();
                SysProc_DataStorage dataStorage = null;
                for (int j = 0; j < physicalModule.SysProcCount; j++)
                {
                    if (physicalModule[j].PrimaryQual == ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO)
                        sensors.Add((SysProc_Sensor)physicalModule[j]);
                    if (physicalModule[j].PrimaryQual == ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO)
                        dataStorage = (SysProc_DataStorage)physicalModule[j];
                }
                if (dataStorage == null)
                {
                    Logger.LogError("UnifiedConnect: Database sysproc not found - skipping parameter inclusion check for module " + physicalModule.ModuleName);
                }
                else
                {
                    // The data storage config is written to the device only when sensors had to be
                    // added to it.
                    if (dataStorage.ensureSensorsAreInDataStorage(physicalModule.SiteName, physicalModule.ModuleName, physicalModule.Domain, physicalModule.Subnet, physicalModule.Node, sensors))
                    {
                        WriteConfigFile(physicalModule, dataStorage);
                    }
                }
            }

            // Make sure sensor data storage list items are in the data storage sysproc (calib only)
            for (int i = 0; i < virtualStack.Count; i++)
            {
                Module virtualModule = virtualStack[i];
                List<SysProc_Sensor> sensors = new List<SysProc_Sensor>();
                SysProc_DataStorage dataStorage = null;
                for (int j = 0; j < virtualModule.SysProcCount; j++)
                {
                    if (virtualModule[j].PrimaryQual == ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO)
                        sensors.Add((SysProc_Sensor)virtualModule[j]);
                    if (virtualModule[j].PrimaryQual == ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO)
                        dataStorage = (SysProc_DataStorage)virtualModule[j];
                }
                if (dataStorage == null)
                {
                    Logger.LogError("UnifiedConnect: Database sysproc not found - skipping parameter inclusion check for module " + virtualModule.ModuleName);
                }
                else
                {
                    // The stored stack is only updated in memory and saved with UpdateStack below.
                    dataStorage.ensureSensorsAreInDataStorage(virtualModule.SiteName, virtualModule.ModuleName, virtualModule.Domain, virtualModule.Subnet, virtualModule.Node, sensors);
                }
            }

            // Write the database from the virtual stack
            OnResolutionProgress();
            OnResolutionStep("", "", "", EnumResolutionStep.DB_STORE);
            omegaDatabase_.SetResolutionStep(EnumResolutionStep.DB_STORE);
            omegaDatabase_.UpdateStack(virtualStack);

            if (omegaLogEnabled_)
            {
                Logger.LogDebug("***** AFTER RESOLUTION *****");
                ShowResolutionState(physicalStack, physicalStackState, virtualStack, virtualStackState);
                Logger.LogDebug("****************************");
            }

            OmegaProgress("<200>");
            // The database is updated before these checks, so a failure below still leaves the
            // resolved stack saved.
            if (physicalStackState.UnresolvedModules.Count > 0)
            {
                throw new TelnovexException(TelnovexExceptionCode.PHYSICAL_STACK_UNRESOLVED_MODULES);
            }
            if (virtualStackState.UnresolvedModules.Count > 0)
            {
                throw new TelnovexException(TelnovexExceptionCode.VIRTUAL_STACK_UNRESOLVED_MODULES);
            }
            // Only present modules are checked. Absent stored modules may share an address or a
            // name without error.
            Dictionary<SysProcAddress, List<Module>> virtualModulesDict = SortPresentModulesByAddress(virtualStack);
            foreach (SysProcAddress mod in virtualModulesDict.Keys)
            {
                if (virtualModulesDict[mod].Count > 1)
                {
                    throw new TelnovexException(TelnovexExceptionCode.VIRTUAL_STACK_DUPLICATE_ADDRESSES);
                }
            }
            if (SortPresentModulesByDesiredSiteName(virtualStack).Keys.Count > 1)
            {
                throw new TelnovexException(TelnovexExceptionCode.VIRTUAL_STACK_MULTIPLE_SITE_NAMES);
            }
            Dictionary<string, List<Module>> modulesDictByName = SortPresentModulesByDesiredModuleName(virtualStack);
            foreach (string modName in modulesDictByName.Keys)
            {
                if (modulesDictByName[modName].Count > 1)
                {
                    throw new TelnovexException(TelnovexExceptionCode.VIRTUAL_STACK_DUPLICATE_MODULE_NAMES);
                }
            }

            // Make sure the network connect is still there after the resolution
            AssertConnected();
            
            OnResolutionProgress();
            Logger.LogDebug("End connect");
        }
        // *************************************************
        /// <summary>
        /// Resolve the duplicate address situation involved in the initial discovery of the
        /// modules, before they are even taken into consideration for resolution.
        /// </summary>
        /// <param name="physicalStack">The module stack</param>
        /// <param name="physicalStackState">The stack's resolution state</param>
        /// <param name="virtualStack">The virtual stack.</param>
        /// <param name="virtualStackState">The virtual stack's resolution state.</param>
        // *************************************************
        private void ResolveDuplicateAddresses(
                ref ModuleStack physicalStack, ref StackResolutionState physicalStackState,
                ref ModuleStack virtualStack, ref StackResolutionState virtualStackState)
        {
            OmegaProgress("<70.5>");

            // Read the network address of the PC into the first module's (random) address
            SysProcAddress pcAddress = new SysProcAddress();
            OnResolutionProgress();
            if (!omegaNetwork_.GetPCAddress(ref pcAddress))
                throw new TelnovexException(TelnovexExceptionCode.CANNOT_GET_PC_ADDRESS);
            // The PC's domain and subnet are replaced by those of the first discovered module, and
            // only the PC's SPID is kept. Every module is then moved onto that domain/subnet, so
            // node numbers alone decide clashes. This indexes [0] and relies on the callers having
            // already thrown when the stack is empty.
            pcAddress = new SysProcAddress(physicalStack[0].Domain, physicalStack[0].Subnet, physicalStack[0].Node, pcAddress.SPID);
            // The above SysProcAddress is to help guarantee that there is not address clash between
            // the pc address and any of the modules that we are going to change

            // Make sure each module's address is not on the same subnet/domain as the PC.
            foreach (Module physicalModule in physicalStack)
            {
                // A module already on the target domain and subnet is left alone. Every other
                // module keeps its node but is moved to the common domain/subnet.
                if (physicalModule.Domain != pcAddress.Domain || physicalModule.Subnet != pcAddress.Subnet)
                {
                    // In theory, this should never fail unless the module in question is busy communicating
                    // with something, and not responding to the network

                    // Holistic resolution is not ready to happen, so remove any meaning of what the modules
                    // desired site and module name might be

                    string siteName = physicalModule.DesiredSiteName;
                    string moduleName = physicalModule.DesiredModuleName;
                    // The site and module names are overwritten with a placeholder before the
                    // address change. The desired names are saved first and restored afterwards,
                    // so only the names as they stand on the device are replaced.
                    physicalModule.SiteName = "!@#$TempName!@#$";
                    physicalModule.ModuleName = "!@#$TempName!@#$";
                    OnResolutionProgress();
                    OnResolutionStep(siteName, moduleName, "", EnumResolutionStep.ADDRESS_CONFLICT);
                    if (omegaNetwork_.ChangeModuleAddress(physicalModule.NeuronID,
                                                           physicalModule.Domain, physicalModule.Subnet,
                                                           pcAddress.Domain, pcAddress.Subnet, physicalModule.Node))
                    {
                        physicalModule.Domain = pcAddress.Domain;
                        physicalModule.Subnet = pcAddress.Subnet;
                    }
                    else
                    {
                        omegaNetwork_.Disconnect();
                        throw new TelnovexException(TelnovexExceptionCode.CANNOT_CHANGE_MODULE_ADDRESS,
                                                     physicalModule.DesiredSiteName,
                                                     physicalModule.DesiredModuleName,
                                                     physicalModule.NeuronID);
                    }
                    physicalModule.DesiredSiteName = siteName;
                    physicalModule.DesiredModuleName = moduleName;
                }
            }

            OmegaProgress("<72><70><71>");
            Dictionary<SysProcAddress, List<Module>> physicalModulesToAddress = SortModulesByAddress(physicalStack);
            // When the number of distinct addresses equals the number of modules there are no
            // clashes, and nothing more is done.
            if (physicalModulesToAddress.Keys.Count == physicalStack.Count)
                return;

            OmegaProgress("<74>");
            foreach (SysProcAddress physicalModuleAddress in physicalModulesToAddress.Keys)
            {
                OmegaProgress("<75>");
                // This is rebuilt on every pass because the previous pass may have changed node
                // numbers through AssignUniqueAddress.
                Dictionary<SysProcAddress, List<Module>> virtualModulesToAddress = SortModulesByAddress(virtualStack);
                if (virtualModulesToAddress.ContainsKey(physicalModuleAddress))
                {
                    // Duplicate addresses are only resolved on the physical side. The stored stack
                    // must hold at most one module per address, otherwise this throws.
                    if (virtualModulesToAddress[physicalModuleAddress].Count != 1)
                        throw new InvalidOperationException("The virtual stack has more than one module at address " + physicalModuleAddress);

                    OmegaProgress("<76>");
                    // This is not an address clash resolution situation if we already have a match
                    bool doubleMatch = false;
                    // Matching here requires both the same desired name and the same NeuronID. A
                    // name match alone only allows the NeuronID search below.
                    foreach (Module physicalModuleWithSameAddress in physicalModulesToAddress[physicalModuleAddress])
                    {
                        if (physicalModuleWithSameAddress.DesiredModuleName == virtualModulesToAddress[physicalModuleAddress][0].DesiredModuleName)
                        { // They may match
                            doubleMatch = true;
                            break;
                        }
                    }

                    Module physicalModuleToMatchWithVirtualModule = null;
                    if (doubleMatch)
                    {
                        OmegaProgress("<77>");
                        // Find the physical module with the same neuron ID as the virtual module
                        foreach (Module m in physicalModulesToAddress[physicalModuleAddress])
                        {
                            if (m.NeuronID == virtualModulesToAddress[physicalModuleAddress][0].NeuronID)
                            {
                                physicalModuleToMatchWithVirtualModule = m;
                                break;
                            }
                        }

                        if (physicalModuleToMatchWithVirtualModule != null)
                        {
                            OmegaProgress("<78>");
                            foreach (Module physicalModule in physicalModulesToAddress[physicalModuleAddress])
                            {
                                if (physicalModule == physicalModuleToMatchWithVirtualModule)
                                {
                                    physicalStackState.MatchedWith(physicalModule,
                                                                   virtualModulesToAddress[physicalModuleAddress][0]);
                                    virtualStackState.MatchedWith(virtualModulesToAddress[physicalModuleAddress][0],
                                                                  physicalModule);
                                }
                            }
                        }
                    }

                    OmegaProgress("<80>");
                    // Find the physical modules to change, and don't change it to an address used by a virtual module,
                    // or another physical module. (If not double match we arbitrarily grab the first module to be the
                    // matched with module
                    if (physicalModuleToMatchWithVirtualModule == null)
                        physicalModuleToMatchWithVirtualModule = physicalModulesToAddress[physicalModuleAddress][0];
                    AssignUniqueAddress(pcAddress, ref physicalStack, ref virtualStack, physicalModuleToMatchWithVirtualModule,
                                        physicalModulesToAddress[physicalModuleAddress]);
                }
                else // virtual module not found
                {
                    OmegaProgress("<75.5>");
                    // An address held by a single module with no stored counterpart is not a
                    // clash, so it is left unchanged.
                    if (physicalModulesToAddress[physicalModuleAddress].Count > 1)
                    {
                        AssignUniqueAddress(pcAddress, ref physicalStack,
                                            ref virtualStack, physicalModulesToAddress[physicalModuleAddress][0],
                                            physicalModulesToAddress[physicalModuleAddress]);
                    }
                }
            }
        }

        // *************************************************
        /// <summary>
        /// A duplicate address resolution helper method that finds a unique node number to change
        /// a module's address to.
        /// </summary>
        /// <param name="pcAddress"></param>
        /// <param name="physicalStack"></param>
        /// <param name="virtualStack"></param>
        /// <param name="matchedModule"></param>
        /// <param name="physicalAddressList"></param>
        // *************************************************
        private void AssignUniqueAddress(SysProcAddress pcAddress,
                                         ref ModuleStack physicalStack,
                                         ref ModuleStack virtualStack,
                                         Module matchedModule,
                                         List<Module> physicalAddressList)
        {
            // Find the physical modules to change, and don't change it to an address used by a virtual module,
            // or another physical module. (If not double match we arbitrarily grab the first module to be the
            // matched with module
            OmegaProgress("<80>");
            foreach (Module physicalModule in physicalAddressList)
            {
                if (physicalModule != matchedModule)
                {
                    // The used nodes are the PC's node plus every node in both stacks, so the new
                    // node clashes with nothing in either stack or with the PC.
                    Utility.Set<short> usedNodes = new Utility.Set<short>();
                    usedNodes.Add(pcAddress.Node);
                    foreach (Module virtModule in virtualStack)
                    { // color node addresses of virtual stack modules
                        usedNodes.Add(virtModule.Node);
                    }

                    foreach (Module physModule in physicalStack)
                    { // color node addresses of physical stack modules
                        usedNodes.Add(physModule.Node);
                    }
                    // Find another address for the module
                    bool success = false;
                    // Node numbers from 1 to 255 are tried and the lowest free one is taken. If
                    // all are used, success stays false and the exception below is thrown.
                    for (short nodeGuess = 1; nodeGuess < 256; nodeGuess++)
                    {
                        if (!usedNodes.Contains(nodeGuess))
                        { // found unused node address
                            OnResolutionProgress();
                            OnResolutionStep(physicalModule.DesiredSiteName, physicalModule.DesiredModuleName,
                                             "", EnumResolutionStep.ADDRESS_CONFLICT);
                            string siteName = physicalModule.DesiredSiteName;
                            string moduleName = physicalModule.DesiredModuleName;
                            if (omegaNetwork_.ChangeModuleAddress(physicalModule.NeuronID,
                                                                   physicalModule.Domain, physicalModule.Subnet,
                                                                   physicalModule.Domain, physicalModule.Subnet,
                                                                   nodeGuess))
                            {
                                physicalModule.Node = nodeGuess; // change physical stack to match module
                                success = true;
                            }
                            else
                            {
                                // On a failed change the connection is dropped, and the loop still
                                // breaks so that the exception below reports the failure. Only the
                                // first free node is ever tried.
                                omegaNetwork_.Disconnect();
                            }
                            // The desired names are restored in case the address change altered
                            // them.
                            physicalModule.DesiredSiteName = siteName;
                            physicalModule.DesiredModuleName = moduleName;
                            break;
                        }
                    }
                    // Hopefully we succeded in changing the address
                    if (!success)
                    {
                        throw new TelnovexException(TelnovexExceptionCode.CANNOT_CHANGE_MODULE_ADDRESS,
                                                     physicalModule.DesiredSiteName,
                                                     physicalModule.DesiredModuleName,
                                                     physicalModule.NeuronID);
                    }
                }
            }
        }
        // *************************************************
        /// <summary>
        /// Since there are no "holes" in module names, we are free to match up remaining unresolved
        /// module names by ignoring their module name, and taking the first unresolved module as a match.
        /// </summary>
        /// <param name="physicalStack">The physical module stack.</param>
        /// <param name="physicalStackState">Tthe physical module stack's resolution state.</param>
        /// <param name="virtualStack">The virtual module stack.</param>
        /// <param name="virtualStackState">The virutal module stack's resolution state.</param>
        // *************************************************
        private void ResolveDuplicateModuleNames(
               ref ModuleStack physicalStack, ref StackResolutionState physicalStackState,
               ref ModuleStack virtualStack, ref StackResolutionState virtualStackState)
        {
            OmegaProgress("<90>");

            Dictionary<string, List<Module>> physicalModulesByModuleName = SortModulesByDesiredModuleName(physicalStack);
            List<string> moduleNames = CollectionToList(physicalModulesByModuleName.Keys);
            // Names are grouped by desired name. When every name is distinct there is nothing to
            // resolve.
            if (moduleNames.Count == physicalStack.Count)
                return;

            foreach (string moduleName in physicalModulesByModuleName.Keys)
            {
                OmegaProgress("<91>");
                // Every group of modules sharing a desired name is processed, including groups of
                // one; a single module can still be renamed when its name is already in use.
                List<Module> physicalModules = physicalModulesByModuleName[moduleName]; // Corner case #2 10.31

                OmegaProgress("<92>");
                // Mark the virtual module marked with the same name as WITH the physical module assuming that it exists
                Module virtualModuleToMatchWith = null;
                foreach (Module module in virtualStack)
                {
                    // This matches the stored module by its current ModuleName, not its
                    // DesiredModuleName, against the physical module's desired name. The pair is
                    // only marked as matched when the NeuronIDs agree.
                    if (module.ModuleName == moduleName)
                    {
                        virtualModuleToMatchWith = module;
                        break;
                    }
                }

                OmegaProgress("<93>");
                if (virtualModuleToMatchWith != null)
                {
                    // Outer loop resolves correspondence
                    OmegaProgress("<94>");
                    foreach (Module physicalModule in physicalModules)
                    {
                        if (physicalModule.NeuronID == virtualModuleToMatchWith.NeuronID)
                        {
                            physicalStackState.MatchedWith(physicalModule, virtualModuleToMatchWith);
                            virtualStackState.MatchedWith(virtualModuleToMatchWith, physicalModule);
                            break;
                        }
                    }
                }

                // Make a list of all used desired module names
                List<string> usedDesiredModuleNames = new List<string>();
                foreach (Module pm in physicalStack)
                {
                    if (physicalStackState[pm].State == EnumResolutionState.MATCHED_WITH)
                        usedDesiredModuleNames.Add(pm.DesiredModuleName);
                }

                // Find a unique name for ones that cannot be found separately
                // Outer loop distributes values appropriately
                OmegaProgress("<96>");
                foreach (Module physicalModule in physicalModules)
                {
                    // Leave marked designations intact.  Else...
                    if (physicalStackState[physicalModule].State == EnumResolutionState.ADD ||
                        physicalStackState[physicalModule].State == EnumResolutionState.UNDETERMINED_MATCH)
                    {   // Choose a desired module name that has not been chosen yet - when choosing the name
                        // use all the virtual module names that have been known so far
                        List<string> chosenNames = new List<string>(); // All known chosen module names, desired and virtual
                        // Names already in the stored stack are avoided as well as names matched
                        // this pass, so a renamed module does not take a stored module's name.
                        foreach (Module vm in virtualStack)
                        {
                            chosenNames.Add(vm.DesiredModuleName);
                        }
                        foreach (string s in usedDesiredModuleNames)
                        {
                            chosenNames.Add(s);
                        }
                        physicalModule.DesiredModuleName = CreateUniqueName(physicalModule.DesiredModuleName, chosenNames);
                        // The new name is recorded at once so that a later module in the same
                        // group cannot pick it.
                        usedDesiredModuleNames.Add(physicalModule.DesiredModuleName);
                    }
                }
            }
        }

        // *************************************************
        /// <summary>
        /// Given a fully qualified name, decode the string into a name without a version number, a boolean flag
        /// to tell the caller wheather or not the name contained a version number, and the version number if possible.
        /// </summary>
        /// <param name="fullName">Fully qualified name, which may or may not contain a version number</param>
        /// <param name="baseName">The base name of the fully qualified name.</param>
        /// <param name="versionedName">A flag to tell us that the name contaned a version number</param>
        /// <param name="versionNumber">The version number if contained in the fully qualified name.</param>
        // *************************************************
        protected void DecodeName(string fullName, out string baseName, out bool versionedName, out int versionNumber)
        {
            baseName = fullName;
            versionedName = false;
            versionNumber = 0;
            int lastParen = fullName.LastIndexOf(')');
            if (lastParen != -1)
            {
                int beginParen = fullName.LastIndexOf('(');
                // A version suffix needs a '(' that is not at position 0 and at least one
                // character before the final ')'. Example: "Pump(3)" gives base "Pump" and version
                // 3. "(3)" and "Pump()" are left as they are.
                if (beginParen != -1 && beginParen < lastParen - 1 && beginParen != 0)
                {
                    try
                    {
                        baseName = fullName.Substring(0, beginParen);
                        // A non-numeric suffix such as "Pump(A)" makes the conversion throw. The
                        // catch then leaves versionedName false, but baseName has already been set
                        // to "Pump".
                        versionNumber = System.Convert.ToInt32(fullName.Substring(beginParen + 1, lastParen - beginParen - 1));
                        versionedName = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        // *************************************************
        /// <summary>
        /// Given a name that might not be unique in the names list, create a unique name by adding a
        /// version number to it.
        /// </summary>
        /// <param name="fullName">The name whos unqiueness is to be guarenteed.</param>
        /// <param name="names">The existing list of names</param>
        /// <returns>A unique name.</returns>
        // *************************************************
        protected string CreateUniqueName(string fullName, List<string> names)
        {
            bool nameFound = false;

            foreach (string name in names)
            {
                if (name == fullName)
                {
                    nameFound = true;
                    break;
                }
            }

            if (!nameFound)
                return fullName;

            string baseName;
            bool versionedName;
            int versionNumber;
            DecodeName(fullName, out baseName, out versionedName, out versionNumber);

            // Numbering starts from the input's own version, so renaming "Pump(2)" gives at least
            // "Pump(3)".
            int highestVersion = versionNumber;

            foreach (string name in names)
            {
                string localBaseName;
                bool localVersionedName;
                int localVersionNumber;
                DecodeName(name, out localBaseName, out localVersionedName, out localVersionNumber);
                if (localBaseName == baseName)
                {
                    if (localVersionedName)
                    {
                        if (highestVersion < localVersionNumber)
                        {
                            highestVersion = localVersionNumber;
                        }
                    }
                }
            }

            // Example: names {"Pump", "Pump(1)", "Pump(4)"} with input "Pump" give "Pump(5)". The
            // result is one more than the highest version with the same base, not the first unused
            // number.
            return baseName + "(" + (highestVersion + 1) + ")";
        }

        // *************************************************
        /// <summary>
        /// Get the sysprocs for a module that has been loaded.
        /// </summary>
        /// <param name="physicalModule">The module whos sysprocs are to be read.</param>
        /// <returns>A list of sysprocs.</returns>
        // *************************************************
        private List<SysProcBase> GetSysProcs(Module physicalModule)
        {
            OmegaProgress("GetSysProcs for " + physicalModule.NeuronID + " begin");
            // Determine how many sysprocs this module has
            int numberOfSysProcs = 0;
            OnResolutionProgress();
            if (!omegaNetwork_.GetNumberOfSysProcs(physicalModule.Domain, physicalModule.Subnet, physicalModule.NeuronID,
                                                    ref numberOfSysProcs))
            {
                omegaNetwork_.Disconnect();
                throw new TelnovexException(TelnovexExceptionCode.CANNOT_GET_SYSPROC_COUNT,
                                             physicalModule.SiteName, physicalModule.ModuleName, physicalModule.NeuronID);
            }
            OmegaProgress("GetSysProcs for " + physicalModule.NeuronID + ", expecting " + numberOfSysProcs + " sysprocs");

            // Get the sysprocs for the module
            List<SysProcBase> sysProcs = new List<SysProcBase>();
            OnResolutionProgress();
            if (!omegaNetwork_.GetSysProcs(physicalModule.Domain, physicalModule.Subnet, physicalModule.Node,
                                            numberOfSysProcs, ref sysProcs,
                                            (short)physicalModule.MinProxySPID, (short)physicalModule.MaxProxySPID))
            {
                omegaNetwork_.Disconnect();
                throw new TelnovexException(TelnovexExceptionCode.CANNOT_GET_SYSPROCS,
                                             physicalModule.SiteName, physicalModule.ModuleName, physicalModule.NeuronID);
            }

            foreach (SysProcBase m in sysProcs)
            {
                m.SetProxyByRange(physicalModule.MinProxySPID, physicalModule.MaxProxySPID);
                if (omegaLogEnabled_) Logger.LogDebug("SetProxyByRange(): NeuronID: " + physicalModule.NeuronID + " SPID: " + m.OmegaSPID + " -> " + m.IsProxy);
            }

            if (omegaLogEnabled_)
            {
                string s = "Site: " + physicalModule.DesiredSiteName +
                          ", Module: " + physicalModule.DesiredModuleName +
                          ", NeuronID: " + physicalModule.NeuronID + ":\n";
                foreach (SysProcBase m in sysProcs)
                {
                    s += "(" + m.OmegaSPID +
                         ": qual=" + m.PrimaryQual + "/" + m.SubQual +
                         "  rev=" + m.MajorRev + "." + m.MinorRev + "." + m.MicroRev + ")\n";
                }
                Logger.LogDebug(s);
            }
            OmegaProgress("GetSysProcs for " + physicalModule.NeuronID + " complete");
            return sysProcs;
        }

        // *************************************************
        /// <summary>
        /// Read a sysproc's config, cal, and auxdata files.
        /// </summary>
        /// <param name="physicalModule">The module whose sysproc files are to be read.</param>
        /// <param name="physicalSysProc">The sysproc whose files are to be read.</param>
        /// <param name="configFile">The read config file.</param>
        /// <param name="calibFile">The read cal file.</param>
        /// <param name="auxDataFile">The read aux data file.</param>
        // *************************************************
        private void ReadSysProcFiles(Dictionary<int, BundleReader.BundleItem> bundle,
                                      Module physicalModule,
                                      SysProcBase physicalSysProc,
                                      out string configFile,
                                      out string calibFile,
                                      out string auxDataFile)
        {
            OmegaProgress("ReadSysProcFiles for " + physicalModule.NeuronID + ", SPID " + physicalSysProc.OmegaSPID + " begin");
            OmegaFileID configFileID = null, calibFileID = null;
            SysProcAddress spa = new SysProcAddress(physicalModule.Domain,
                                         physicalModule.Subnet,
                                         physicalModule.Node,
                                         physicalSysProc.OmegaSPID);
            // Bundled items are looked up by SPID and take the place of network reads for that
            // sysproc. File IDs are still built from the sysproc address and the bundle's
            // locations, so the aux data is produced the same way on both paths.
            if (bundle.ContainsKey(physicalSysProc.OmegaSPID))
            {
                OnResolutionProgress();
                BundleReader.BundleItem item = bundle[physicalSysProc.OmegaSPID];
                configFileID = new OmegaFileID(spa, item.ConfigLocation);
                configFile = item.ConfigFile;
                calibFileID = new OmegaFileID(spa, item.CalibLocation);
                calibFile = item.CalibFile;
            }
            else
            {
                OnResolutionProgress();
                if (!omegaNetwork_.GetSysProcFileIDs(spa, ref configFileID, ref calibFileID))
                {
                    omegaNetwork_.Disconnect();
                    throw new TelnovexException(TelnovexExceptionCode.CANNOT_GET_FILE_IDS,
                                                 physicalModule.SiteName, physicalModule.ModuleName, physicalModule.NeuronID);
                }
                configFile = "";
                // A null volume means the sysproc has no config file, and the empty string is
                // kept.
                if (configFileID.Volume != EnumDataVolume.ENUMDATAVOLUME_NULL)
                {
                    OnResolutionProgress();
                    if (!omegaNetwork_.ReadFile(configFileID, ref configFile))
                    {
                        omegaNetwork_.Disconnect();
                        throw new TelnovexException(TelnovexExceptionCode.CANNOT_READ_CONFIG_FILE,
                                                     physicalModule.SiteName, physicalModule.ModuleName, physicalModule.NeuronID);
                    }
                }
                calibFile = "";
                if (calibFileID.Volume != EnumDataVolume.ENUMDATAVOLUME_NULL)
                {
                    OnResolutionProgress();
                    // Unlike the config read, a failed calibration read does not disconnect or
                    // throw. calibFile keeps whatever ReadFile left in it.
                    omegaNetwork_.ReadFile(calibFileID, ref calibFile);
                }
            }
            // The aux data holds only the FILEIDS section built from the IDs above, with zeros in
            // the other two fields.
            auxDataFile = new SysProcSection_FILEIDS(configFileID, 0, calibFileID, 0).ToString();

            if (omegaLogEnabled_)
            {
                string s = "Site: " + physicalModule.DesiredSiteName +
                          ", Module: " + physicalModule.DesiredModuleName +
                          ", NeuronID: " + physicalModule.NeuronID + ":\n";
                s += "<CONFIG: " + configFile + ">\n" +
                     "<CALIB: " + calibFile + ">\n" +
                     "<AUXDATA: " + auxDataFile + ">\n";
                Logger.LogDebug(s);
            }
            OmegaProgress("ReadSysProcFiles for " + physicalModule.NeuronID + ", SPID " + physicalSysProc.OmegaSPID + " complete");
        }
        // *************************************************
        /// <summary>
        /// Syncronize the virutal module stack with the physical module stack near the end of connect/update connect.
        /// </summary>
        /// <param name="physicalStack">The physical module stack.</param>
        /// <param name="physicalStackState">The resolution state of the physical module stack.</param>
        /// <param name="virtualStack">The virtual module sttack.</param>
        /// <param name="virtualStackState">The resolution state of the virtual module stack.</param>
        // *************************************************
        private void SynchronizeVirtualModulesWithPhysicalModules(ref ModuleStack physicalStack, ref StackResolutionState physicalStackState,
                                                                  ref ModuleStack virtualStack, ref StackResolutionState virtualStackState)
        {
            OmegaProgress("SynchronizeVirtualModulesWithPhysicalModules begin");
            OmegaProgress("<50>");
            foreach (Module physicalModule in physicalStack)
            {
                // Only matched pairs are synchronized. The identity, address and checksum of the
                // stored module are overwritten from the physical module, so the device always
                // wins for these fields.
                if (physicalStackState[physicalModule].State == EnumResolutionState.MATCHED_WITH)
                {
                    OnResolutionStep(physicalModule.DesiredSiteName, physicalModule.DesiredModuleName,
                                     "", EnumResolutionStep.STEP_SYNCHRONIZE_VIRTUAL);
                    Module virtualModule = physicalStackState[physicalModule].OtherModule;
                    virtualModule.NeuronID = physicalModule.NeuronID;
                    virtualModule.ModelNumber = physicalModule.ModelNumber;
                    virtualModule.HardwareRev = physicalModule.HardwareRev;
                    virtualModule.SoftwareRev = physicalModule.SoftwareRev;
                    virtualModule.ModelName = physicalModule.ModelName;
                    virtualModule.Domain = physicalModule.Domain;
                    virtualModule.Subnet = physicalModule.Subnet;
                    virtualModule.Node = physicalModule.Node;
                    virtualModule.CheckSum = physicalModule.CheckSum;

                    if (omegaLogEnabled_)
                    {
                        ShowModule(physicalModule, "physicalModule A: ");
                        ShowModule(virtualModule, "virtualModule A: ");
                    }

                    // Set all virtual sysproc presences to false
                    for (int j = 0; j < virtualModule.SysProcCount; j++)
                    {
                        virtualModule[j].IsPresent = false;
                    }

                    if (omegaLogEnabled_) ShowModule(virtualModule, "virtualModule B: ");

                    // For each physical module, compare it with its matching virutal module (the virtual
                    // module that has been resolved to it)
                    int i = 0;
                    foreach (SysProcBase physicalSysProc in physicalModule)
                    {
                        OnStepProgress(++i * 100 / physicalModule.SysProcCount);
                        string localConfigFile = ""; // config and cal files attached to a physical-virtual sysproc pair
                        string localCalibFile = "";
                        string localAuxDataFile = "";
                        bool readPhysicalSysProc = false;
                        try
                        {
                            localConfigFile = physicalSysProc.ConfigFile; // Exception happens here if the config file can't be read
                            bool localConfigFileExists = !string.IsNullOrEmpty(localConfigFile);
                            // A calibration file is only required when the sysproc has a non-null
                            // calibration volume. Otherwise an empty calibration file does not
                            // force a reread.
                            bool localCalibFileExists = true; // we will assume the calib file exists, unless we need to check
                            if (physicalSysProc.Aux_CalibFileID.Volume != EnumDataVolume.ENUMDATAVOLUME_NULL)
                            {
                                localCalibFile = physicalSysProc.CalibFile; // Exception happens here if the calib file can't be read
                                localCalibFileExists = !string.IsNullOrEmpty(localCalibFile);
                            }
                            localAuxDataFile = physicalSysProc.AuxDataFile; // Exception happens here if the aux data file can't be read
                            readPhysicalSysProc = localConfigFileExists && localCalibFileExists;
                        }
                        catch (Exception)
                        {
                        }
                        // An empty config file, a missing required calibration file, or any
                        // exception while reading the cached files causes the files to be read
                        // directly from the device.
                        if (!readPhysicalSysProc)
                        {
                            // Manually read the files from the physical sysproc without the sysproc agent (if we wait for the
                            // module to be set up, we might discover that a a sysproc is incompatible with virtual sysproc,
                            // which is stupid, since we know they will be compatible
                            ReadSysProcFiles(new Dictionary<int,BundleReader.BundleItem>(), physicalModule, physicalSysProc, // physical sysproc used (read'only)
                                             out localConfigFile,
                                             out localCalibFile,
                                             out localAuxDataFile);
                        }

                        // Now we proceed to copy stuff to the virutal sysproc
                            SysProcBase virtualSysProc = null;
                            for (int j = 0; j < virtualModule.SysProcCount; j++)
                            {
                                // SPID 0 marks a stored sysproc with no assigned SPID yet. It is
                                // matched by the name in the config's !SPN section together with
                                // both quals, then takes the physical SPID.
                                if (virtualModule[j].OmegaSPID == 0)
                                {
                                    string name = "<UNKNOWN>";
                                    try
                                    {
                                        bool success = false;
                                        name = ((SysProcSection_SPN)SysProcParser.Parse(localConfigFile, out success, false)["!SPN"]).SysProcName;
                                    }
                                    catch (Exception e)
                                    {
                                        Logger.LogDebug("Could not obtain the sysproc name: " + e);
                                    }
                                    if (virtualModule[j].SysProcName == name && virtualModule[j].PrimaryQual == physicalSysProc.PrimaryQual &&
                                        virtualModule[j].SubQual == physicalSysProc.SubQual)
                                    {
                                        if (omegaLogEnabled_) Logger.LogDebug("Found virtual sysproc match at SPID " + physicalSysProc.OmegaSPID +
                                                                              " by name/qual");
                                        virtualSysProc = virtualModule[j];
                                        virtualSysProc.OmegaSPID = physicalSysProc.OmegaSPID;
                                    }
                                }
                                else if (virtualModule[j].OmegaSPID == physicalSysProc.OmegaSPID)
                                {
                                    if (omegaLogEnabled_) Logger.LogDebug("Found virtual sysproc match at SPID " + physicalSysProc.OmegaSPID);
                                    virtualSysProc = virtualModule[j];
                                }
                                // This check sits inside the loop, so the search stops at the
                                // first match. Revisions are always copied from the device.
                                if (virtualSysProc != null)
                                {
                                    // Always overwrite a database's sysprocs version to match the physical stack version
                                    virtualSysProc.MajorRev = physicalSysProc.MajorRev;
                                    virtualSysProc.MinorRev = physicalSysProc.MinorRev;
                                    virtualSysProc.MicroRev = physicalSysProc.MicroRev;
                                    break;
                                }
                            }
                            if (virtualSysProc == null)
                            {
                                if (omegaLogEnabled_) Logger.LogDebug("Did not find virtual sysproc match at SPID " + physicalSysProc.OmegaSPID);
                                virtualSysProc = physicalSysProc.Clone();
                                virtualModule.AddSysProc(virtualSysProc);
                            }
                        virtualSysProc.IsPresent = true;
                        try
                        {
                            virtualSysProc.ConfigFile = localConfigFile;
                            virtualSysProc.ConfigFileIsModified = false;
                        }
                        catch (Exception)
                        {
                            Logger.LogError("Cannot assign config file for " + virtualModule.NeuronID + " config file: " + localConfigFile);
                            // If the device's config file cannot be stored, the sysproc falls back
                            // to its default file, which stays marked as modified.
                            localConfigFile = virtualSysProc.DefaultConfigFile;
                            Logger.LogError("Setting default config file: " + localConfigFile);
                            virtualSysProc.ConfigFile = localConfigFile;
                        }
                        try
                        {
                            virtualSysProc.CalibFile = localCalibFile;
                            virtualSysProc.CalibFileIsModified = false;
                        }
                        catch (Exception)
                        {
                            Logger.LogError("Cannot assign calib file for " + virtualModule.NeuronID + " calib file: " + localCalibFile);
                            localCalibFile = virtualSysProc.DefaultCalibFile;
                            Logger.LogError("Setting default calib file: " + localCalibFile);
                            virtualSysProc.CalibFile = localCalibFile;
                        }
                        try
                        {
                            // Existing stored aux data is kept, and only the archive checksum and
                            // the file IDs are refreshed from the device. The local copy is then
                            // read back so the physical sysproc gets the same aux data.
                            if (String.IsNullOrEmpty(virtualSysProc.AuxDataFile))
                            {
                                virtualSysProc.AuxDataFile = localAuxDataFile;
                                virtualSysProc.AuxDataFileIsModified = false;
                            }
                            else if (physicalSysProc.PrimaryQual == ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO)
                            {
                                virtualSysProc.Aux_CheckSum = physicalSysProc.Aux_CheckSum;
                            }
                            virtualSysProc.Aux_ConfigFileID = physicalSysProc.Aux_ConfigFileID;
                            virtualSysProc.Aux_CalibFileID = physicalSysProc.Aux_CalibFileID;
                            localAuxDataFile = virtualSysProc.AuxDataFile;
                        }
                        catch (Exception)
                        {
                            Logger.LogError("Cannot assign aux data file for " + virtualModule.NeuronID + " aux data file: " + localAuxDataFile);
                        }

                        // Make sure the physical sysproc cannot receive the unset value.  Doesn't need to be in the database, though
                        SysProcBase physicalMatch = null;
                        // physicalSysProc is an element of physicalModule, so this search normally
                        // finds it again. The modified flags are then cleared so later writes skip
                        // files that were just read.
                        for (int j = 0; j < physicalModule.SysProcCount; j++)
                        {
                            if (physicalModule[j].OmegaSPID == physicalSysProc.OmegaSPID)
                            {
                                if (omegaLogEnabled_) Logger.LogDebug("Found physical sysproc match at SPID " + physicalSysProc.OmegaSPID);
                                physicalMatch = physicalModule[j];
                                break;
                            }
                        }
                        if (physicalMatch == null)
                        {
                            if (omegaLogEnabled_) Logger.LogDebug("Did not find physical sysproc match at SPID " + physicalSysProc.OmegaSPID);
                            physicalMatch = physicalSysProc.Clone();
                            physicalModule.AddSysProc(physicalMatch);
                        }
                        physicalMatch.IsPresent = true;
                        physicalMatch.ConfigFile = localConfigFile;
                        physicalMatch.CalibFile = localCalibFile;
                        physicalMatch.AuxDataFile = localAuxDataFile;
                        physicalMatch.ConfigFileIsModified = false; // Make sure it doesn't ever cause us harm later
                        physicalMatch.CalibFileIsModified = false;
                        physicalMatch.AuxDataFileIsModified = false;
                    }
                    if (omegaLogEnabled_) ShowModule(physicalModule, "physicalModule B: ");
                    // This progress message is logged once for each matched module, not once for
                    // the whole method.
                    OmegaProgress("SynchronizeVirtualModulesWithPhysicalModules complete");
                }
            }
        }

        // *************************************************
        /// <summary>
        /// Holistic clone/add/abort handler.
        /// </summary>
        /// <param name="physicalStack">The physical module stack.</param>
        /// <param name="physicalStackState">The resolution state of the physical module stack.</param>
        /// <param name="virtualStack">The virtual module stack.</param>
        /// <param name="virtualStackState">The resolution state of the virutal module stack.</param>
        // *************************************************
        private void CloneAddAbort(
            ref ModuleStack physicalStack, ref StackResolutionState physicalStackState,
            ref ModuleStack virtualStack, ref StackResolutionState virtualStackState)
        {
            if (omegaLogEnabled_)
            {
                Logger.LogDebug("***** BEFORE CLONE/ADD/ABORT *****");
                ShowResolutionState(physicalStack, physicalStackState, virtualStack, virtualStackState);
                Logger.LogDebug("**********************************");
            }
            OmegaProgress("<40><40.5>");
            if (!userStrategy_.CloneAddAbort(omegaNetwork_, ref physicalStack, ref physicalStackState,
                                             ref virtualStack, ref virtualStackState))
            {
                throw new TelnovexException(TelnovexExceptionCode.ERROR_PARTIAL_RESOLUTION);
            }

            // Any unknown virtual modules are assumged to be assigned NOT_PRESENT state
            foreach (Module virtualModule in virtualStack)
            {
                if (virtualStackState[virtualModule].State == EnumResolutionState.UNDETERMINED_MATCH)
                {
                    virtualStackState.NotPresent(virtualModule);
                    virtualModule.IsPresent = false;
                }
            }
            // Any unknown physical module states signify a bug in the code, so throw an exception
            foreach (Module physicalModule in physicalStack)
            {
                if (physicalStackState[physicalModule].State == EnumResolutionState.UNDETERMINED_MATCH)
                {
                    throw new TelnovexException(TelnovexExceptionCode.ERROR_PARTIAL_RESOLUTION);
                }
            }

            OmegaProgress("<41>");
            foreach (Module physicalModule in physicalStack)
            {
                if (physicalStackState[physicalModule].State == EnumResolutionState.CLONE_FROM)
                {
                    Module virtualModule = physicalStackState[physicalModule].OtherModule;

                    // Do not set the config and cal files on the physical module because we will have to
                    // restore the physical module to factory default qual settings.

                    // If the other physical modules are equal to the virtual module we are cloning (from)
                    // The first section determines wheather or not we need to configure like another instead
                    bool otherPhysicalMatches = false;
                    foreach (Module pm in physicalStack)
                    {
                        // Another physical module already sits at the stored module's address, so
                        // cloning by moving this module there would clash. Configure-like-another
                        // is used instead.
                        if (pm.Domain == virtualModule.Domain && pm.Subnet == virtualModule.Subnet &&
                            pm.Node == virtualModule.Node && physicalModule != pm)
                        {
                            otherPhysicalMatches = true;
                            break;
                        }
                    }
                    if (otherPhysicalMatches)
                    {
                        OmegaProgress("<43>");
                        physicalStackState.ConfigureLikeAnotherFromInsteadOfCloneFrom(physicalModule, virtualModule);
                    }
                }
            }
        }
        protected void FixIntermoduleReferences(Module existingPhysicalModule, Module virtualModule, ModuleStack physicalStack)
        {
            // Change any addresses that now refer to the virtual module's address to point to the
            //  same single controller as the physical module that it is now influencing
            SysProcAddress existingSPA =
                new SysProcAddress(existingPhysicalModule.Domain, existingPhysicalModule.Subnet, existingPhysicalModule.Node, 0);
            SysProcAddress virtualSPA =
                new SysProcAddress(virtualModule.Domain, virtualModule.Subnet, virtualModule.Node, 0);
            foreach (Module module in physicalStack)
            {
                // physicalModule will have its way already, so no need to change it
                if (module != existingPhysicalModule)
                {
                    foreach (SysProcBase sbp in module)
                    {
                        // Only references that point at the stored module's address are rewritten
                        // to the surviving module's address. That module itself is skipped because
                        // it already carries its own settings.
                        sbp.ChangeSPAIfMatch(virtualSPA, existingSPA, false); // couple of techs think change address of only same subnet as controller
                    }
                }
            }
        }
        // *************************************************
        /// <summary>
        /// To avoid device problems, the modules must be forced to reset all of their sysprocs
        /// if things are not in factory default qual.
        /// </summary>
        /// <param name="module"></param>
        // *************************************************
        private void ResetSysProcs(Module module)
        {
            OmegaProgress("ResetSysProcs for " + module.NeuronID + " begin");
            foreach (SysProcBase spb in module)
            {
                OnResolutionProgress();
                if (!omegaNetwork_.ResetSysProc(new SysProcAddress(module.Domain, module.Subnet, module.Node, spb.OmegaSPID)))
                {
                    omegaNetwork_.Disconnect();
                    throw new TelnovexException(TelnovexExceptionCode.CANNOT_RESET_SYSPROC,
                                                 module.SiteName, module.ModuleName, module.NeuronID);
                }
                // A fixed pause of 150 ms between resets. With n sysprocs, resetting adds n × 150
                // ms, for example 1.5 s for 10.
                System.Threading.Thread.Sleep(150);
            }
            string softwareRev = "";
            OnResolutionProgress();
            // The router is confirmed as running after the resets; failure disconnects and throws.
            if (!omegaNetwork_.EnsureRouterIsRunning(module.Domain, module.Subnet, module.NeuronID, ref softwareRev))
            {
                omegaNetwork_.Disconnect();
                throw new TelnovexException(TelnovexExceptionCode.ROUTER_NOT_STARTED,
                                             module.SiteName, module.ModelName, module.NeuronID);
            }
            
            OmegaProgress("ResetSysProcs for " + module.NeuronID + " complete");
        }

        // *************************************************
        /// <summary>
        /// Write a sysproc's config file to the module.
        /// </summary>
        /// <param name="module">The module for which to save the config file.</param>
        /// <param name="spb">The sysproc whos config file is to be written.</param>
        // *************************************************
        public void WriteConfigFile(Module module, SysProcBase spb)       
        {
            OmegaProgress("WriteConfigFile for " + module.NeuronID + ", SPID " + spb.OmegaSPID + "  begin");
            OnResolutionProgress();
            if (omegaLogEnabled_)
            {
                try
                {
                    if (spb.ConfigFileIsModified)
                    {
                        Logger.LogDebug("About to write config file: " + spb.GetType().FullName);
                        Logger.LogDebug("(sysproc : " + spb.EnglishSysProcName + ")");
                    }
                    else
                    {
                        Logger.LogDebug("Want to write config file, but it isn't modified: " + spb.GetType().FullName);
                        Logger.LogDebug("(sysproc : " + spb.EnglishSysProcName + ")");
                    }
                }
                catch (Exception)
                {
                }
            }

            // In version 4.2, we did not use the AuxData agent on virtual sysprocs in a telnovex
            // file, making it impossible to set the router's aux file checksum.  This adjusts for
            // that problem at the cost of a call to the networking object for most sysprocs, which is fine,
            // because this slow down is not noticeable to the user/technician.
            if (spb.Aux_ConfigFileID.FileID == 0)
            {
                Logger.LogError("Cannot write config file as the file ID is zero");
                return;
            }
            if (omegaLogEnabled_) Logger.LogDebug(string.Format("WriteConfigFile(): writing config file for {0} : {1}", spb.GetType().FullName, spb.ConfigFile));
            if (!omegaNetwork_.WriteFile(spb.Aux_ConfigFileID, spb.ConfigFile))
            {
                omegaNetwork_.Disconnect();
                throw new TelnovexException(TelnovexExceptionCode.CANNOT_WRITE_CONFIG_FILE,
                                             module.SiteName, module.ModuleName, module.NeuronID);
            }
            // The modified flag is cleared only after a successful write.
            spb.ConfigFileIsModified = false;
            OmegaProgress("WriteConfigFile for " + module.NeuronID + ", SPID " + spb.OmegaSPID + " complete");
        }

        // *************************************************
        /// <summary>
        /// A test used during module resolution that determines if two modules are compatible - this
        /// test returns true if they are compatible, false if they are not.
        /// </summary>
        /// <param name="srcModule">The first module.</param>
        /// <param name="destModule">The second module.</param>
        /// <param name="logEnabled">We show debug information if this is <see langword="true"/>.</param>
        /// <returns>
        /// <see langword="true"/> if they are compatible, <see langword="false"/> if they are not.
        /// </returns>
        // *************************************************
        public static bool ModulesAreCompatibleTest(Module srcModule, Module destModule, bool logEnabled)
        {
            try
            {
                ModulesAreCompatible(srcModule, destModule, logEnabled);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static int SysProcComparison(SysProcBase a, SysProcBase b)
        {
            if (a.OmegaSPID < b.OmegaSPID) return -1;
            if (a.OmegaSPID > b.OmegaSPID) return 1;
            return 0;
        }

        private static List<SysProcBase> NonProxySysprocs(Module m)
        {
            List<SysProcBase> list = new List<SysProcBase>();
            foreach (SysProcBase spb in m)
            {
                if (!spb.IsProxy)
                {
                    list.Add(spb);
                }
            }
            // Non-proxy sysprocs are sorted by SPID so that compatibility compares them pairwise
            // in SPID order.
            list.Sort(SysProcComparison);
            return list;
        }

        private static void ModulesAreCompatible(Module srcModule, Module destModule, bool logEnabled)
        {
            // Get the non proxy sysprocs
            List<SysProcBase> src = NonProxySysprocs(srcModule);
            List<SysProcBase> dest = NonProxySysprocs(destModule);
            // Must have the same number
            if (src.Count != dest.Count)
            {
                if (logEnabled) Logger.LogDebug("Non-proxy sysproc count does not match: src=" + src.Count + " dest=" + dest.Count);
                throw new TelnovexException(TelnovexExceptionCode.ERROR_AUTOMATIC_RESOLUTION_FAILED);
            }
            // Must have the same model type
            if (srcModule.ModelNumber != destModule.ModelNumber)
            {
                if (logEnabled) Logger.LogDebug("Model numbers not match: src=" + srcModule.ModelNumber + " dest=" + destModule.ModelNumber);
                throw new TelnovexException(TelnovexExceptionCode.ERROR_AUTOMATIC_RESOLUTION_FAILED);
            }
            for (int i = 0; i < src.Count; i++)
            {
                SysProcBase srcSpb = src[i];
                SysProcBase destSpb = dest[i];
                // Primary quals must match
                if (srcSpb.PrimaryQual != destSpb.PrimaryQual)
                {
                    if (logEnabled) Logger.LogDebug("Sysproc " + i + " does not have a matching primary qual: src=" + srcSpb.PrimaryQual + " dest=" + destSpb.PrimaryQual);
                    throw new TelnovexException(TelnovexExceptionCode.ERROR_AUTOMATIC_RESOLUTION_FAILED);
                }
                // Sub quals must match for all except time
                if (srcSpb.PrimaryQual != ENUM_PRIMARY_QUAL.TIME_SYS_PRO)
                {
                    if (srcSpb.SubQual != destSpb.SubQual)
                    {
                        if (logEnabled) Logger.LogDebug("Sysproc " + i + " does not have a matching sub qual: src=" + srcSpb.SubQual + " dest=" + destSpb.SubQual);
                        throw new TelnovexException(TelnovexExceptionCode.ERROR_AUTOMATIC_RESOLUTION_FAILED);
                    }
                }
            }
        }

        private SysProcBase FindSysProcBySPID(Module module, short spid)
        {
            for (int i = 0; i < module.SysProcCount; i++)
            {
                if (module[i].OmegaSPID == spid)
                    return module[i];
            }
            return null;
        }
        // *************************************************
        /// <summary>
        /// Move all of the data from module src to module dest, while leaving the destination
        /// module's address (future near matches to this module will match this module afterwards).
        /// </summary>
        /// <param name="srcModule">The source module.</param>
        /// <param name="destModule">The destination module.</param>
        // *************************************************
        public void Clone(Module srcModule, Module destModule)
        {
            OmegaProgress("Clone " + srcModule.NeuronID + " to " + destModule.NeuronID + " begin");
            // This throws before anything is changed when the modules are incompatible.
            ModulesAreCompatible(srcModule, destModule, omegaLogEnabled_);
            // The destination's desired names are cleared. If the address change fails, the
            // exception therefore carries empty site and module names.
            destModule.DesiredSiteName = "";
            destModule.DesiredModuleName = "";

            OnResolutionProgress();
            // Change address of dest module to match src
            if (destModule.Domain != srcModule.Domain ||
                destModule.Subnet != srcModule.Subnet ||
                destModule.Node != srcModule.Node)
            {
                if (!omegaNetwork_.ChangeModuleAddress(destModule.NeuronID,
                                                        destModule.Domain, destModule.Subnet,
                                                        srcModule.Domain, srcModule.Subnet,
                                                        srcModule.Node))
                {
                    omegaNetwork_.Disconnect();
                    throw new TelnovexException(TelnovexExceptionCode.CANNOT_CHANGE_MODULE_ADDRESS,
                                                 destModule.DesiredSiteName, destModule.DesiredModuleName, destModule.NeuronID);
                }
                // Change address of virtual dest module to match src
                destModule.Domain = srcModule.Domain;
                destModule.Subnet = srcModule.Subnet;
                destModule.Node = srcModule.Node;
            }
            List<SysProcBase> destSysProcs = new List<SysProcBase>();
            foreach (SysProcBase srcSpb in srcModule)
            {
                SysProcBase destSpb = FindSysProcBySPID(destModule, srcSpb.OmegaSPID);
                if (destSpb == null)
                {
                    SysProcBase clone = srcSpb.Clone();
                    // SysProcID 0 leaves the database to assign a new ID to this sysproc.
                    clone.DatabaseSysProcID = new SysProcID(0);

                    // the operation to read a router's config file will not fill in the
                    // aux file
                    ushort fileID = 0;
                    try
                    {
                        fileID = clone.Aux_ConfigFileID.FileID;
                    }
                    catch (Exception)
                    {
                    }
                    // A zero file ID means the cloned sysproc has no usable file IDs for the
                    // destination, so they are fetched from the destination address. Their SPA is
                    // then set to the destination's address.
                    if (fileID == 0)
                    {
                        OmegaFileID configFileID = null, calibFileID = null;
                        SysProcAddress spa = new SysProcAddress(destModule.Domain,
                                                     destModule.Subnet,
                                                     destModule.Node,
                                                     srcSpb.OmegaSPID);
                        if (!omegaNetwork_.GetSysProcFileIDs(spa,
                            ref configFileID, ref calibFileID))
                        {
                            omegaNetwork_.Disconnect();
                            throw new TelnovexException(TelnovexExceptionCode.CANNOT_GET_FILE_IDS,
                                                         srcModule.SiteName, srcModule.ModuleName, srcModule.NeuronID);
                        }
                        // Update file Ids so then are correct if we lose connection
                        if (configFileID != null)
                        {
                            configFileID.SPA.Domain = destModule.Domain;
                            configFileID.SPA.Subnet = destModule.Subnet;
                            configFileID.SPA.Node = destModule.Node;
                        }
                        if (calibFileID != null)
                        {
                            calibFileID.SPA.Domain = destModule.Domain;
                            calibFileID.SPA.Subnet = destModule.Subnet;
                            calibFileID.SPA.Node = destModule.Node;
                        }
                        clone.AuxDataFile = new SysProcSection_FILEIDS(configFileID, 0, calibFileID, 0).ToString();
                    }
                    clone.IsPresent = true;
                    destSysProcs.Add(clone);
                }
                else
                {
                    // Create new sysproc from existing, get calib file, aux data, and database id from dest sysproc
                    SysProcBase newSysProc = srcSpb.Clone();
                    newSysProc.CalibFile = destSpb.CalibFile;
                    newSysProc.AuxDataFile = destSpb.AuxDataFile;
                    newSysProc.DatabaseSysProcID = destSpb.DatabaseSysProcID;
                    newSysProc.IsPresent = true;
                    destSysProcs.Add(newSysProc);
                }
            }
            // The sysproc list is replaced as a whole. Destination sysprocs with no SPID in the
            // source are dropped.
            destModule.SetSysProcs(destSysProcs);

            // Write the config file on all qual-present sysprocs
            foreach (SysProcBase configSpb in destModule)
            {
                WriteConfigFile(destModule, configSpb);
            }

            // Make sure the module is running from its router,
            // since we loaded the config files on it
            ResetSysProcs(destModule);
            OmegaProgress("Clone " + srcModule.NeuronID + " to " + destModule.NeuronID + " complete");
        }

        // *************************************************
        /// <summary>
        /// Transfer the data in srcModule to destModule, changing the physical network address
        /// of destModule to match srcModule, and insuring that the Sub Qual configuration settings
        /// are the same for each sysprocs.  The data may differ (see ConfigurableIdentifier for
        /// details).  If fixIntermoduleReferences is true, then references from other modules are
        /// fixed to destModule to point to srcModule after the operation.
        /// </summary>
        /// <param name="srcModule">The source module.</param>
        /// <param name="destModule">The destination module.</param>
        /// <param name="srcModuleStack">The stack from which the source module came, or null</param>
        /// <param name="destModuleStack">The stack from which the source module came, or null</param>
        /// <param name="destIsAPhysicalModule">If true, then destModule is a physical module</param>
        /// <param name="fixIntermoduleReferences">If true, then references to destModule from modules other
        /// than destModule are fixed to reference srcModule</param>
        // *************************************************
        public void ConfigureLikeAnother(Module srcModule, ModuleStack srcModuleStack, Module destModule,
                                         ModuleStack destModuleStack,
                                         bool destIsAPhysicalModule, bool fixIntermoduleReferences)
        {
            OmegaProgress("ConfigureLikeAnother " +
                          (srcModule == null ? "SITE" : srcModule.NeuronID) + " to " + destModule.NeuronID + " begin");
            if (omegaLogEnabled_)
            {
                Logger.LogDebug("*** BEFORE CONFIGURELIKEANOTHER ***");
                if (srcModule == null)
                {
                    foreach (Module sm in srcModuleStack)
                        ShowModule(sm, "srcModule: ");
                }
                else
                {
                    ShowModule(srcModule, "srcModule: ");
                }
                ShowModule(destModule, "destModule: ");
                Logger.LogDebug("***********************************");
            }

            // This condition is only logged; the operation goes on regardless.
            if (!fixIntermoduleReferences && destModuleStack != null && destModuleStack.Count > 1)
            {
                Logger.LogDebug("Situation Incompatible");
            }

            ConfiguringDevice srcDevice = ConfiguringModuleFactory.Create(srcModule, srcModuleStack);
            ConfiguringDevice destDevice = ConfiguringModuleFactory.Create(destModule, destModuleStack);
            destDevice.SetLogging(omegaLogEnabled_, omegaProgressLogEnabled_, connProg_);
            // Only a physical destination gets the network connection. A stored destination is
            // configured in memory only.
            if (destIsAPhysicalModule)
            {
                destDevice.SetOmegaNetwork(omegaNetwork_);
            }
            if (destDevice.Compatible(srcDevice))
            {
                destDevice.ConfigureFrom(srcDevice);
            }
            else
            {
                throw new TelnovexException(TelnovexExceptionCode.ERROR_AUTOMATIC_RESOLUTION_FAILED);
            }
            if (omegaLogEnabled_)
            {
                Logger.LogDebug("*** AFTER CONFIGURELIKEANOTHER ***");
                ShowModule(destModule, "destModule: ");
                Logger.LogDebug("**********************************");
            }
            OmegaProgress("ConfigureLikeAnother " +
                          (srcModule == null ? "SITE" : srcModule.NeuronID) + " to " + destModule.NeuronID + " complete");
        }

        // *************************************************
        /// <summary>
        /// Process the field wizard module, and update the state of the module to reflect what
        /// data the field wizard has in its config and cal files.
        /// </summary>
        /// <param name="virtualStack"></param>
        // *************************************************
        private void ProcessFieldWizard(ref ModuleStack virtualStack)
        {
            OmegaProgress("ProcessFieldWizard begin");
            // Only the first module is processed, and this runs on the clone of the field wizard.
            // The physical sysprocs are read from the network through the clone's address, which
            // is the same as the device's.
            Module module = virtualStack[0];
            foreach (SysProcBase physicalSysProc in GetSysProcs(module))
            {
                string configFile;
                string calibFile;
                string auxDataFile;
                ReadSysProcFiles(new Dictionary<int, BundleReader.BundleItem>(), module, physicalSysProc,
                                 out configFile,
                                 out calibFile,
                                 out auxDataFile);
                SysProcBase virtualSysProc = null;
                for (int j = 0; j < module.SysProcCount; j++)
                {
                    if (module[j].OmegaSPID == physicalSysProc.OmegaSPID)
                    {
                        virtualSysProc = module[j];
                        break;
                    }
                }
                if (virtualSysProc == null)
                {
                    virtualSysProc = physicalSysProc.Clone();
                    module.AddSysProc(virtualSysProc);
                }
                virtualSysProc.IsPresent = true;
                try
                {
                    virtualSysProc.ConfigFile = configFile;
                    virtualSysProc.ConfigFileIsModified = false;
                }
                catch (Exception)
                {
                    Logger.LogError("Cannot assign config file for " +
                        module.NeuronID + " config file: " + configFile);
                    configFile = virtualSysProc.DefaultConfigFile;
                    Logger.LogError("Setting default config file: " + configFile);
                    virtualSysProc.ConfigFile = configFile;
                }
                try
                {
                    virtualSysProc.CalibFile = calibFile;
                    virtualSysProc.CalibFileIsModified = false;
                }
                catch (Exception)
                {
                    Logger.LogError("Cannot assign calib file for " + module.NeuronID +
                                     " calib file: " + calibFile);
                    calibFile = virtualSysProc.DefaultCalibFile;
                    Logger.LogError("Setting default calib file: " + calibFile);
                    virtualSysProc.CalibFile = calibFile;
                }
                try
                {
                    virtualSysProc.AuxDataFile = auxDataFile;
                    virtualSysProc.AuxDataFileIsModified = false;
                }
                catch (Exception)
                {
                    Logger.LogError("Cannot assign aux data file for " +
                        module.NeuronID + " aux data file: " + auxDataFile);
                }
            }
            OmegaProgress("ProcessFieldWizard complete");
            OmegaProgress("<200>");
        }
        // *************************************************
        /// <summary>
        /// Set the module checksum that would be written to the router for this module, so
        /// we can use this information to decide if a virtual module could be exactly the
        /// same as a physical module
        /// </summary>
        /// <param name="module">The module whos checksum is to be calculated.</param>
        /// <param name="sysProcs">The module's sysprocs</param>
        /// <returns>If checksum calculated and set <see langword="true"/>, 
        /// if calculation unsuccessful <see langword="false"/> </returns>
        // *************************************************
        private bool SetModuleChecksum(Module module, List<SysProcBase> sysProcs)
        {
            foreach (SysProcBase spb in sysProcs)
            {
                // Only the first archive sysproc is asked for the checksum. Its result, success or
                // failure, is returned at once. A module with no archive sysproc gets no checksum
                // and returns false.
                if (spb.PrimaryQual == ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO)
                {
                    SysProcAddress sysProcAddress = new SysProcAddress(module.Domain, module.Subnet, module.Node, spb.OmegaSPID);
                    uint modChecksum = 0;
                    bool success = omegaNetwork_.GetModuleChecksum(sysProcAddress, ref modChecksum);
                    if (success)
                    {
                        module.CheckSum = modChecksum;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }
    }
}
