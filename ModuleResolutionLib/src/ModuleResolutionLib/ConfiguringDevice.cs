/*
 * Declares a device that can be checked against another device and configured from it, exposes its
 * module stack and chosen module, takes network and logging settings, and lists devices per
 * module.
 */
using ConfigManagementLib;
using ConfigManagementCommonCSLib;

namespace ModuleResolutionLib
{
    public interface ConfiguringDevice
    {
        bool Compatible(ConfiguringDevice device);
        void ConfigureFrom(ConfiguringDevice device);
        ModuleStack GetModules();
        Module Chosen();
        void SetOmegaNetwork(ConfigManagementNetLib.IOmegaNetwork network);
        void SetLogging(bool logging, bool progressLogging, ConnectionProgress progress);
        SysProcSection_DEVICES GetDevices(Module module);
    }
}
