// IOmegaNetwork: the network of field modules as ModuleResolutionLib and its dialogs (ModuleResolutionGUILib) use it,
// with the members those callers and OmegaNetwork call.
using System;
using System.Collections.Generic;

using ConfigManagementCommonCPPLib;
using ConfigManagementLib;
using ConfigManagementSPALib;
using LorsaNor;

namespace ConfigManagementNetLib
{
    /// <summary>
    /// Progress of a long network operation: current of maximum.
    /// </summary>
    public delegate void ProgressHandler(int current, int maximum);

    /// <summary>
    /// Progress of a connection attempt: the caller's pointer, the poll count and the connect timeout.
    /// </summary>
    public delegate void ConnectProgressHandler(IntPtr ptr, int step, int connectTimeout);

    public interface IOmegaNetwork
    {
        /// <summary>
        /// True when the user has cancelled.
        /// </summary>
        delegate bool CancellationHandler();

        void SetCancellationHandler(CancellationHandler cancellationHandler);
        IntPtr NetSvrPtr { get; }
        ENUM_DEVICE_TYPE_EX GetDeviceType();
        bool IsConnected { get; }
        void Disconnect();
        bool GetPCAddress(ref SysProcAddress spa);
        bool DiscoverModules(bool findOnlyFieldWizard, bool doNotRetryIfNoReply, ref Dictionary<string, DiscoveredModule> discoveredModules, ProgressHandler progress);
        bool GetModuleInfo(ref bool retry, int retryCount, ref Dictionary<string, DiscoveredModule> discoveredModules);
        bool EnsureRouterIsRunning(short domain, short subnet, string neuronID, ref string softwareRev);
        bool GetRouterFileIDs(short domain, short subnet, string neuronID, ref OmegaFileID configFileID, ref OmegaFileID calibFileID);
        bool GetProxySysProcSPIDRange(SysProcAddress routerSPA, string routerRev, ref int minSPID, ref int maxSPID);
        bool GetNumberOfSysProcs(short domain, short subnet, string neuronID, ref int numberOfSysProcs);
        bool GetSysProcs(short domain, short subnet, short node, int expectedSysProcCount, ref List<SysProcBase> sysProcs, short minProxySPID, short maxProxySPID);
        bool GetSysProcFileIDs(SysProcAddress spa, ref OmegaFileID configFileID, ref OmegaFileID calibFileID);
        bool GetModuleChecksum(SysProcAddress spa, ref uint checksum);
        bool ReadFile(OmegaFileID of, ref byte[] file);
        bool ReadFile(OmegaFileID of, ref string file);
        bool WriteFile(OmegaFileID of, string file);
        bool ResetSysProc(SysProcAddress spa);
        bool ChangeModuleAddress(string neuronID, short domain, short subnet, short newDomain, short newSubnet, short newNode);
        bool IdentifyModule(short domain, short subnet, string neuronID);
    }
}
