// FLServerCnfgLib, which FLServerCnfg2 uses, is not in the suite; written from its
// callers (Controller, MainForm): the alarms server service instances of this server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using Microsoft.Win32;

namespace FLServerCnfgLib
{
    /// <summary>
    /// One alarms server service: the settings read from its Parameters registry key, plus its
    /// ServiceController.
    /// </summary>
    public class AlarmsServerInfo
    {
        public int Index { get; set; }
        public String SMTPServer { get; set; }
        public String User { get; set; }
        public String Password { get; set; }
        public String FromMail { get; set; }
        public String Name { get; set; }
        public String Database { get; set; }
        public ServiceController SC { get; set; }
    }

    /// <summary>
    /// Services named FLAlarmsServer.index, running AlarmsServer.exe; the form reads the index back
    /// from the number after the dot.
    /// </summary>
    public class AlarmsServerManager
    {
        private const String ServicePrefix = "FLAlarmsServer.";
        private const String ServiceExe = "AlarmsServer.exe";

        /// <summary>
        /// Empty until the first RefreshList. It is then replaced as a whole rather than changed in
        /// place.
        /// </summary>
        public List<AlarmsServerInfo> AlarmsServers { get; private set; } = new List<AlarmsServerInfo>();

        public void RefreshList()
        {
            List<AlarmsServerInfo> list = new List<AlarmsServerInfo>();
            foreach (ServiceController sc in ServiceController.GetServices())
            {
                int index;
                // Services whose suffix is not an integer, such as "FLAlarmsServer.old", are
                // skipped. int.TryParse also accepts a sign, so "FLAlarmsServer.-1" gives index
                // -1.
                if (!sc.ServiceName.StartsWith(ServicePrefix, StringComparison.OrdinalIgnoreCase) ||
                    !int.TryParse(sc.ServiceName.Substring(ServicePrefix.Length), out index))
                    continue;
                using (RegistryKey key = ServiceHost.OpenParameters(sc.ServiceName, false))
                {
                    AlarmsServerInfo asi = new AlarmsServerInfo();
                    asi.Index = index;
                    asi.SMTPServer = ServiceHost.GetString(key, "SMTPServer");
                    asi.User = ServiceHost.GetString(key, "User");
                    asi.Password = ServiceHost.GetString(key, "Password");
                    asi.FromMail = ServiceHost.GetString(key, "FromMail");
                    asi.Name = ServiceHost.GetString(key, "Name");
                    asi.Database = ServiceHost.GetString(key, "Database");
                    asi.SC = sc;
                    list.Add(asi);
                }
            }
            // The new list is filled completely before being assigned, so a reader never sees it
            // half built.
            AlarmsServers = list;
        }

        /// <summary>
        /// Index 0 (a row not yet created) takes the next index after the known services.
        /// </summary>
        public bool CreateAlarmsServer(int index, String smtpServer, String user, String password, String fromMail,
                                String name, String database, out String serviceName)
        {
            if (index == 0)
                index = (AlarmsServers.Count == 0) ? 1 : AlarmsServers.Max(a => a.Index) + 1;
            serviceName = ServicePrefix + index;
            // On failure nothing is written to the registry, but serviceName has already been set.
            if (!ServiceHost.Create(serviceName, ServiceExe))
                return false;
            using (RegistryKey key = ServiceHost.OpenParameters(serviceName, true))
            {
                key.SetValue("SMTPServer", smtpServer);
                key.SetValue("User", user);
                key.SetValue("Password", password);
                key.SetValue("FromMail", fromMail);
                key.SetValue("Name", name);
                key.SetValue("Database", database);
            }
            return true;
        }

        public bool DeleteAlarmsServer(int index)
        {
            return ServiceHost.Delete(ServicePrefix + index);
        }

        public bool DeleteAlarmsServer(String serviceName)
        {
            return ServiceHost.Delete(serviceName);
        }

        public bool AlarmServerIsRunning(int index)
        {
            return ServiceHost.IsRunning(ServicePrefix + index);
        }

        public bool StartAlarmsServer(int index)
        {
            return ServiceHost.Start(ServicePrefix + index);
        }

        public bool StopAlarmsServer(int index)
        {
            return ServiceHost.Stop(ServicePrefix + index);
        }
    }
}
