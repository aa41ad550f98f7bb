using System.Collections.Generic;
using System;
using Microsoft.Win32;
using Utility;

namespace Telnovex.FLUtilCS
{
    /// <summary>
    /// All of the param data needed to create a modem listener
    /// </summary>
    public struct ModemListenerInfo
    {
        public ModemListenerInfo(int port, string address, string device, int restartInterval, bool verboseLogging, bool enable)
        {
            this.port = port;
            this.address = address;
            this.device = device;
            this.restartInterval = restartInterval;
            this.verboseLogging = verboseLogging;
            this.enable = enable;
        }

        /// <summary>
        /// Returns true if this == obj
        /// </summary>
        /// <param name="obj">Object to compare to</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Value equality over all six fields. Strings compare by content.
            return (obj is ModemListenerInfo) && this == (ModemListenerInfo)obj;
        }

        /// <summary>
        /// Hash function for a ModemListenerInfo object based on all its members
        /// </summary>
        /// <returns>XOR of all its members' hashes</returns>
        public override int GetHashCode()
        {
            // Requires address and device to be non-null.
            return port.GetHashCode() ^
                address.GetHashCode() ^
                device.GetHashCode() ^
                restartInterval.GetHashCode() ^
                verboseLogging.GetHashCode()^
                enable.GetHashCode();
        }

        /// <summary>
        /// Equality operator
        /// </summary>
        /// <param name="lhs">Left side</param>
        /// <param name="rhs">Right side</param>
        /// <returns>true if all members are equal, false otherwise</returns>
        public static bool operator ==(ModemListenerInfo lhs, ModemListenerInfo rhs)
        {
            return lhs.port == rhs.port &&
                lhs.address == rhs.address &&
                lhs.device == rhs.device &&
                lhs.restartInterval == rhs.restartInterval &&
                lhs.verboseLogging == rhs.verboseLogging &&
                lhs.enable == rhs.enable;
        }

        /// <summary>
        /// Inequality operator
        /// </summary>
        /// <param name="lhs">Left side</param>
        /// <param name="rhs">Right side</param>
        /// <returns>false if all members are equal, true otherwise</returns>
        public static bool operator !=(ModemListenerInfo lhs, ModemListenerInfo rhs)
        {
            return !(lhs == rhs);
        }

        public int port;
        public string address;
        public string device;
        public int restartInterval;
        public bool verboseLogging;
        public bool enable;
    }

    /// <summary>
    /// Class to help facilitate ModemListeners communication with Telnovex
    /// </summary>
    public class ModemListenerRegistry
    {
        const string RegistryKeyName = @"ModemListeners";
        const string RegistrySubKeyNamePrefix = @"ModemListener_";

        /// <summary>
        /// Gets the full path to the registry key where ModemListener entries are stored
        /// </summary>
        /// <returns>A registry path string</returns>
        public static string GetFullRegistryKeyString()
        {
            // Ends in the same key name as RegistryKeyName.
            return @"SOFTWARE\Elnono\Elnono Telnovex 5.1\ModemListeners";
        }

        /// <summary>
        /// Add an entry to the registry
        /// </summary>
        /// <param name="info">Information that is added to the registry entry</param>
        public static void AddEntry(ModemListenerInfo info)
        {
            RegistryKey key = Utility.Registry.LocalMachineRootHiveRW.CreateSubKey(RegistryKeyName);
            // The port alone names the sub-key, so there is one entry per port, and adding an
            // existing port overwrites its values. For example, port 502 gives ModemListener_502.
            string subKeyName = RegistrySubKeyNamePrefix + info.port.ToString();
            RegistryKey subKey = key.CreateSubKey(subKeyName);
            subKey.SetValue("Port", info.port);
            subKey.SetValue("Address", info.address);
            subKey.SetValue("Device", info.device);
            subKey.SetValue("RestartInterval", info.restartInterval);
            // Booleans are stored as int 1/0 because GetEntries unboxes them as int.
            subKey.SetValue("VerboseLogging", (info.verboseLogging) ? 1 : 0);
            subKey.SetValue("Enable", (info.enable) ? 1 : 0);
        }

        /// <summary>
        /// Set the Enable field to determine whether a listener should be run or not
        /// </summary>
        /// <param name="port">The port that will be changed to either be disabled or enabled.</param>
        /// <param name="enable">Whether this listener for port should be enabled or not.</param>
        public static void SetEnable(int port, bool enable)
        {
            RegistryKey key = Utility.Registry.LocalMachineRootHiveRW.CreateSubKey(RegistryKeyName);
            string subKeyName = RegistrySubKeyNamePrefix + port.ToString();
            // CreateSubKey creates the port's sub-key if it is missing. That entry then holds only
            // Enable, so GetEntries skips it.
            key = key.CreateSubKey(subKeyName);

            if (enable)
                key.SetValue("Enable", 1); 
            else
                key.SetValue("Enable", 0);
        }

        /// <summary>
        /// Remove an entry from the registry
        /// </summary>
        /// <param name="port">Port of the entry to remove</param>
        public static void RemoveEntry(int port)
        {
            RegistryKey key = Utility.Registry.LocalMachineRootHiveRW.CreateSubKey(RegistryKeyName);
            string subKeyName = RegistrySubKeyNamePrefix + port.ToString();
            // DeleteSubKeyTree throws ArgumentException when no sub-key exists for this port.
            key.DeleteSubKeyTree(subKeyName);
        }

        /// <summary>
        /// Gets a list of all entries in the registry
        /// </summary>
        /// <returns></returns>
        public static List<ModemListenerInfo> GetEntries()
        {
            var listenerInfoList = new List<ModemListenerInfo>();
            RegistryKey key = Utility.Registry.LocalMachineRootHiveRW.CreateSubKey(RegistryKeyName);
            // Sub-keys are read in the order the registry returns them.
            foreach (string subKeyName in key.GetSubKeyNames())
            {
                try
                {
                    RegistryKey subKey = key.OpenSubKey(subKeyName,true);
                    // A missing or non-DWORD Port, RestartInterval, VerboseLogging or Enable makes
                    // the unboxing throw, and the entry is skipped. A missing Address or Device
                    // gives null instead.
                    int port = (int)subKey.GetValue("Port");
                    string address = (string)subKey.GetValue("Address");
                    string device = (string)subKey.GetValue("Device");
                    int restartInterval = (int)subKey.GetValue("RestartInterval");
                    // Any stored value other than 1 reads as false.
                    bool verboseLogging = ((int)subKey.GetValue("VerboseLogging") == 1) ? true : false;
                    bool enable = ((int)subKey.GetValue("Enable") == 1) ? true : false;
                    listenerInfoList.Add(new ModemListenerInfo(port, address, device,
                        restartInterval, verboseLogging,enable));
                }
                catch (Exception)
                {
                    // Only list Listeners that have the correct values for each subkey
                }
            }
            return listenerInfoList;
        }
    }
}
