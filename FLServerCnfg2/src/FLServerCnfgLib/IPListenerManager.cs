// FLServerCnfgLib, which FLServerCnfg2 uses, is not in the suite; written from its
// callers (Controller, MainForm): the IP listener service instances of this server.
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using Microsoft.Win32;

namespace FLServerCnfgLib
{
    /// <summary>
    /// Settings read back by RefreshList. The FLICAuth values written by CreateIPListener are not
    /// read into this class.
    /// </summary>
    public class IPListenerInfo
    {
        public String ServiceName { get; set; }
        public String ConnectString { get; set; }
        public int Port { get; set; }
        public String FLICWSServerURL { get; set; }
        public String FLICWSService { get; set; }
        public ServiceController SC { get; set; }
    }

    /// <summary>
    /// One service per listening port, named FLIPListener.port, running IPListener.exe.
    /// </summary>
    public class IPListenerManager
    {
        private const String ServicePrefix = "FLIPListener.";
        private const String ServiceExe = "IPListener.exe";

        public List<IPListenerInfo> IPListeners { get; private set; } = new List<IPListenerInfo>();

        public void RefreshList()
        {
            List<IPListenerInfo> list = new List<IPListenerInfo>();
            foreach (ServiceController sc in ServiceController.GetServices())
            {
                // Unlike alarms servers, the name's suffix is not parsed; the port comes from the
                // "Port" registry value.
                if (!sc.ServiceName.StartsWith(ServicePrefix, StringComparison.OrdinalIgnoreCase))
                    continue;
                using (RegistryKey key = ServiceHost.OpenParameters(sc.ServiceName, false))
                {
                    IPListenerInfo ipl = new IPListenerInfo();
                    ipl.ServiceName = sc.ServiceName;
                    ipl.ConnectString = ServiceHost.GetString(key, "ConnectString");
                    int port;
                    // A missing or non-numeric Port value leaves Port at 0, since TryParse sets
                    // its out argument to 0 when it fails.
                    int.TryParse(ServiceHost.GetString(key, "Port"), out port);
                    ipl.Port = port;
                    ipl.FLICWSServerURL = ServiceHost.GetString(key, "FLICWSServerURL");
                    ipl.FLICWSService = ServiceHost.GetString(key, "FLICWSService");
                    ipl.SC = sc;
                    list.Add(ipl);
                }
            }
            IPListeners = list;
        }

        public bool CreateIPListener(String connectString, int port, out String serviceName,
            String flicAuthServerURL, String flicAuthService, String flicAuthUsername, String flicAuthPassword, String flicWSServerURL, String flicWSService)
        {
            // The port determines the name, for example 5000 gives "FLIPListener.5000", so two
            // listeners on one port map to the same service name.
            serviceName = ServicePrefix + port;
            if (!ServiceHost.Create(serviceName, ServiceExe))
                return false;
            using (RegistryKey key = ServiceHost.OpenParameters(serviceName, true))
            {
                key.SetValue("ConnectString", connectString);
                // The port is stored as a string, which is the form RefreshList parses back.
                key.SetValue("Port", port.ToString());
                key.SetValue("FLICAuthServerURL", flicAuthServerURL);
                key.SetValue("FLICAuthService", flicAuthService);
                key.SetValue("FLICAuthUsername", flicAuthUsername);
                key.SetValue("FLICAuthPassword", flicAuthPassword);
                key.SetValue("FLICWSServerURL", flicWSServerURL);
                key.SetValue("FLICWSService", flicWSService);
            }
            return true;
        }

        public bool DeleteIPListener(String serviceName)
        {
            return ServiceHost.Delete(serviceName);
        }

        public bool StartIPListener(String serviceName)
        {
            return ServiceHost.Start(serviceName);
        }

        public bool StopIPListener(String serviceName)
        {
            return ServiceHost.Stop(serviceName);
        }

        /// <summary>
        /// Opens the ingestion (cipher) server as a listener would: a token from the auth service,
        /// then the WebSocket. True only when both succeed.
        /// </summary>
        public bool TestCipher(String authServerURL, String authService, String authUsername, String authPassword,
                                String wsServerURL, String wsService)
        {
            GalteLin.API api = new GalteLin.API(null, null);
            bool ok = api.open(authServerURL, authService, authUsername, authPassword, wsServerURL, wsService) == GalteLin.API.OpenStatus.SUCCESS;
            // close runs after every open call that returns, whether or not it succeeded.
            api.close();
            return ok;
        }
    }
}
