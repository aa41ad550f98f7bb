// FLServerCnfgLib, which FLServerCnfg2 uses, is not in the suite; written from its
// callers (Controller, MainForm). The service control manager helpers its two service managers share.
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using Microsoft.Win32;

namespace FLServerCnfgLib
{
    /// <summary>
    /// Registers and removes services with sc.exe, starts and stops them through ServiceController,
    /// and keeps each instance's settings under its service key's Parameters subkey.
    /// </summary>
    internal static class ServiceHost
    {
        private const String ServicesKey = @"SYSTEM\CurrentControlSet\Services\";

        /// <summary>
        /// Runs sc.exe from the system folder and waits for it; true when it exits with 0.
        /// </summary>
        private static bool RunSC(String args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(Environment.SystemDirectory, "sc.exe"), args);
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            using (Process p = Process.Start(psi))
            {
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }

        /// <summary>
        /// The service runs exe (beside this program) with the instance's service name as argument.
        /// </summary>
        public static bool Create(String serviceName, String exe)
        {
            String binPath = "\\\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\\\" " + serviceName;
            return RunSC("create \"" + serviceName + "\" binPath= \"" + binPath + "\" start= auto");
        }

        public static bool Delete(String serviceName)
        {
            return RunSC("delete \"" + serviceName + "\"");
        }

        public static bool Start(String serviceName)
        {
            using (ServiceController sc = new ServiceController(serviceName))
                sc.Start();
            return true;
        }

        public static bool Stop(String serviceName)
        {
            using (ServiceController sc = new ServiceController(serviceName))
                sc.Stop();
            return true;
        }

        public static bool IsRunning(String serviceName)
        {
            using (ServiceController sc = new ServiceController(serviceName))
                return sc.Status == ServiceControllerStatus.Running;
        }

        /// <summary>
        /// The instance's settings key; null when it does not exist and writable is false.
        /// </summary>
        public static RegistryKey OpenParameters(String serviceName, bool writable)
        {
            if (writable)
                return Registry.LocalMachine.CreateSubKey(ServicesKey + serviceName + @"\Parameters");
            return Registry.LocalMachine.OpenSubKey(ServicesKey + serviceName + @"\Parameters");
        }

        public static String GetString(RegistryKey key, String name)
        {
            return (key == null) ? "" : Convert.ToString(key.GetValue(name, ""));
        }
    }
}
