/*
 * Builds a list of time zones from the registry's Time Zones key, once per process, in the static
 * constructor. Each subkey's binary TZI value supplies the biases and transition dates, and its
 * Std, Dlt and Display values supply the names. Any exception ends the scan silently and leaves
 * only the zones read before it. TimeZones, Count, the indexer and Current all read that one
 * shared static list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Utility
{
    public class TimezoneConverter
    {
        static List<TimeZoneInformation> m_timeZoneKeyNames = new List<TimeZoneInformation>();

        static TimezoneConverter()
        {
            try
            {
                RegistryKey baseKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones");

                foreach (string keyName in baseKey.GetSubKeyNames())
                {
                    RegistryKey zoneInfo = baseKey.OpenSubKey(keyName);
                
                    // Get the timezone information from the registry.
                    byte[] infoBytes = zoneInfo.GetValue("TZI") as byte[];
                    // Only the first Marshal.SizeOf(RegTZI) bytes of the TZI value are copied into
                    // unmanaged memory and read back as the structure.
                    int iSize = Marshal.SizeOf(typeof(RegTZI));

                    // Copy byte[] to REGTZI
                    IntPtr ip = Marshal.AllocHGlobal(iSize);
                    Marshal.Copy(infoBytes, 0, ip, iSize);
                    RegTZI regTZI = (RegTZI) Marshal.PtrToStructure(ip, typeof(RegTZI));
                    Marshal.FreeHGlobal(ip);

                    TIME_ZONE_INFORMATION tzi = new TIME_ZONE_INFORMATION();
                    tzi.Bias = regTZI.Bias;
                    tzi.StandardBias = regTZI.StandardBias;
                    tzi.StandardDate = regTZI.StandardDate;
                    tzi.DaylightBias = regTZI.DaylightBias;
                    tzi.DaylightDate = regTZI.DaylightDate;
                    tzi.StandardName = zoneInfo.GetValue("Std") as string;
                    tzi.DaylightName = zoneInfo.GetValue("Dlt") as string;

                    string displayName = zoneInfo.GetValue("Display") as string;

                    m_timeZoneKeyNames.Add(new TimeZoneInformation(displayName, tzi));
                }
            }
            catch { }
        }

        static public TimeZoneInformation[] TimeZones
        {
            // ToArray hands callers a new array, so changing it does not alter the shared list.
            get { return m_timeZoneKeyNames.ToArray(); }
        }

        /// <summary>
        /// These instance members read the static list, so every instance sees the same zones.
        /// </summary>
        public int Count
        {
            get { return m_timeZoneKeyNames.Count; }
        }

        public TimeZoneInformation this[int index]
        {
            get { return m_timeZoneKeyNames[index]; }
        }

        /// <summary>
        /// Index of the computer's own time zone (matched by standard name), or -1 if not listed.
        /// </summary>
        public int Current
        {
            get { return m_timeZoneKeyNames.FindIndex(tz => tz.StandardName == TimeZone.CurrentTimeZone.StandardName); }
        }
    }
}
