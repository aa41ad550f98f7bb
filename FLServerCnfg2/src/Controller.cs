/*
 * Keeps a list of database connections that is read from and written to a configuration file, and
 * passes service and web-site operations on to three manager objects. The config file path comes
 * from the caller or, when none is given, from a stored registry setting that each successful read
 * updates. Database entries change only in memory until WriteCfgFile saves them. Most wrappers
 * catch exceptions, log them and turn them into a false or error result, so callers see only
 * success or failure. The listener and alarms lists are refreshed through GetServiceInstances, and
 * the web list through RefreshWebInfoList.
 */
using System;
using System.Collections.Generic;
using DBConnFileLib;
using FLServerCnfgLib;
using Utility;

namespace FLServerCnfg2
{
    public class Controller
    {
        /// <summary>
        /// Null until ReadCfgFile succeeds or AddDatabase creates an empty list; a failed read sets
        /// it back to null, so readers must check for null.
        /// </summary>
        public List<ConnInfo> Databases { get; private set; }

        /// <summary>
        /// Not stored here: this and the next two lists are read straight from the managers, so
        /// they show whatever the last refresh of each manager left there.
        /// </summary>
        public List<WebInfo> WebSites { get { return _webSiteManager.WebSites; } }

        public List<AlarmsServerInfo> AlarmsServers { get { return _alarmsServerManager.AlarmsServers; } }

        public List<IPListenerInfo> IPListeners { get { return _ipListenerManager.IPListeners; } }

        // Results of CreateIPListener function
        public enum CREATE_IPLISTENER_RESULT { OK, SECURITY_ERROR, GENERAL_ERROR };

        /// <summary>
        /// Each manager is created with the controller and kept for its whole life; every operation
        /// on its kind of object goes through this one instance.
        /// </summary>
        private WebSiteManager _webSiteManager = new WebSiteManager();
        private AlarmsServerManager _alarmsServerManager = new AlarmsServerManager();
        private IPListenerManager _ipListenerManager = new IPListenerManager();

        /// <summary>
        /// Name of the registry setting that holds the config file path used last.
        /// </summary>
        private const String cfgPathRegistryValue = "FLServerCnfgCfgPath";

        public Controller()
        {
            Databases = null;
        }

        /// <summary>
        /// A non-empty argument is used as given; null or "" falls back to the stored registry
        /// path. If both are empty, nothing is read and the method returns false.
        /// </summary>
        public bool ReadCfgFile(String cfgPath = null)
        {
            try
            {
                if (String.IsNullOrEmpty(cfgPath))
                    cfgPath = Utility.Registry.GetSettingsString(cfgPathRegistryValue);
                Logger.LogDebug("ReadCfgFile(): " + cfgPath);

                if (!String.IsNullOrEmpty(cfgPath))
                {
                    Databases = DBConnFile.Read(cfgPath);
                    // The path is stored only after the read has succeeded, so a path that fails
                    // to read never replaces the stored one and a later call without an argument
                    // opens this same file.
                    Utility.Registry.SetSettingsString(cfgPathRegistryValue, cfgPath);

                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Controller.ReadCfgFile: " + e);
            }
            // Reached after an exception or when no path was found; any list loaded earlier is
            // dropped.
            Databases = null;

            return false;
        }

        /// <summary>
        /// Finds the path in the same way as ReadCfgFile but never updates the registry setting; an
        /// exception thrown by the write is logged and gives false.
        /// </summary>
        public bool WriteCfgFile(String cfgPath = null)
        {
            try
            {
                if (String.IsNullOrEmpty(cfgPath))
                    cfgPath = Utility.Registry.GetSettingsString(cfgPathRegistryValue);

                if (!String.IsNullOrEmpty(cfgPath))
                    DBConnFile.Write(cfgPath, Databases);

                return true;
            }
            catch (Exception e)
            {
                Logger.LogError("Controller.WriteCfgFile: " + e);
            }
            return false;
        }

        /// <summary>
        /// Builds a ConnInfo from the five values and rejects it if an existing entry has an equal
        /// Connection (compared with ==). In that case it returns false and leaves the list as it
        /// was. The list is created on first use, so this works before any file has been read.
        /// </summary>
        public bool AddDatabase(String databaseType, String userName, String password, String server, String databaseName)
        {
            if (Databases == null)
            {
                Databases = new List<ConnInfo>();
            }

            ConnInfo ci = new ConnInfo(databaseType, userName, password, server, databaseName);
            if (Databases.FindIndex(cd => cd.Connection == ci.Connection) != -1)
                return false;

            Databases.Add(ci);

            return true;
        }

        /// <summary>
        /// A null list counts as nothing to delete and gives true. Otherwise the match is made on
        /// the Connection of a ConnInfo built from the same five values; only the first match is
        /// removed, and false means none was found.
        /// </summary>
        public bool DeleteDatabase(String databaseType, String userName, String password, String server, String databaseName)
        {
            if (Databases == null)
                return true;

            ConnInfo ci = new ConnInfo(databaseType, userName, password, server, databaseName);
            int i = Databases.FindIndex(cd => cd.Connection == ci.Connection);
            if (i == -1)
                return false;

            Databases.RemoveAt(i);

            return true;
        }

        /// <summary>
        /// Refreshes only the IP listener and alarms server lists; web sites are reloaded by
        /// RefreshWebInfoList. There is no try/catch here, so manager exceptions reach the caller.
        /// </summary>
        public void GetServiceInstances()
        {
            _ipListenerManager.RefreshList();
            _alarmsServerManager.RefreshList();
        }

        /// <summary>
        /// Passed straight through with no catch, so exceptions from the manager reach the caller.
        /// </summary>
        public bool TestCipher(String authServerURL, String authService, String authUsername, String authPassword, 
                                String wsServerURL, string wsService)
        {
            return _ipListenerManager.TestCipher(authServerURL, authService, authUsername, authPassword, wsServerURL, wsService);
        }

        #region IPListeners management

        public CREATE_IPLISTENER_RESULT CreateIPListener(String connectString, int port, out String serviceName,
            String flicAuthServerURL, String flicAuthService, String flicAuthUsername, String flicAuthPassword, String flicWSServerURL, String flicWSService)
        {
            // An out parameter has to be assigned on every path, including the catch blocks, so it
            // starts as "" before the manager can set it.
            serviceName = "";
            try
            {
                // A true result from the manager maps to OK and false to GENERAL_ERROR. A
                // SecurityException maps to SECURITY_ERROR and must be caught before the general
                // Exception, which also gives GENERAL_ERROR.
                return (_ipListenerManager.CreateIPListener(connectString, port, out serviceName, 
                    flicAuthServerURL, flicAuthService, flicAuthUsername, flicAuthPassword, flicWSServerURL, flicWSService) ? 
                                CREATE_IPLISTENER_RESULT.OK : CREATE_IPLISTENER_RESULT.GENERAL_ERROR);
            }
            catch (System.Security.SecurityException e)
            {
                Logger.LogError(e);
                return CREATE_IPLISTENER_RESULT.SECURITY_ERROR;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return CREATE_IPLISTENER_RESULT.GENERAL_ERROR;
            }
        }

        /// <summary>
        /// This and the next two listener methods return the manager's result; any exception is
        /// logged and turned into false, so the reason is not visible to the caller.
        /// </summary>
        public bool DeleteIPListener(String serviceName)
        {
            try
            {
                return _ipListenerManager.DeleteIPListener(serviceName);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        public bool StartIPListener(String serviceName)
        {
            try
            {
                return _ipListenerManager.StartIPListener(serviceName);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        public bool StopIPListener(String serviceName)
        {
            try
            {
                return _ipListenerManager.StopIPListener(serviceName);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }
        #endregion

        #region AlarmsServer Management
        public bool CreateAlarmsServer(int index, String smtpServer, String user, String password, String fromMail,
                                String name, String database, out String serviceName)
        {
            // Assigned first so that the out parameter holds "" if the manager throws.
            serviceName = "";
            try
            {
                return _alarmsServerManager.CreateAlarmsServer(index, smtpServer, user, password, fromMail,
                                name, database, out serviceName);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Removes by position in the alarms list; the overload below removes by service name. Both
        /// log exceptions and return false.
        /// </summary>
        public bool DeleteAlarmsServer(int index)
        {
            try
            {
                return _alarmsServerManager.DeleteAlarmsServer(index);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        public bool DeleteAlarmsServer(String serviceName)
        {
            try
            {
                return _alarmsServerManager.DeleteAlarmsServer(serviceName);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Not wrapped in try/catch, unlike its neighbours, so an exception from the manager
        /// reaches the caller.
        /// </summary>
        public bool AlarmServerIsRunning(int index)
        {
            return _alarmsServerManager.AlarmServerIsRunning(index);
        }

        public bool StartAlarmsServer(int index)
        {
            try
            {
                return _alarmsServerManager.StartAlarmsServer(index);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        public bool StopAlarmsServer(int index)
        {
            try
            {
                return _alarmsServerManager.StopAlarmsServer(index);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }
        #endregion

        #region Web management
        /// <summary>
        /// The web manager methods return nothing, so in this region true only means that no
        /// exception was thrown.
        /// </summary>
        public bool CreateVirtualDirectory(String virtualDirectoryName, String path)
        {
            try
            {
                _webSiteManager.CreateVirtualDirectory(virtualDirectoryName, path);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        public bool DeleteVirtualDirectory(String virtualDirectoryName)
        {
            try
            {
                _webSiteManager.DeleteVirtualDirectory(virtualDirectoryName);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        public bool ReadWebInfo(String virtualDirectoryName, out WebInfo webInfo)
        {
            // Starts as null, so a caller gets null when the manager throws before it sets the
            // value.
            webInfo = null;
            try
            {
                _webSiteManager.ReadWebInfo(virtualDirectoryName, out webInfo);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        public bool WriteWebInfo(WebInfo webInfo)
        {
            try
            {
                _webSiteManager.WriteWebInfo(webInfo);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Failures are only logged; the caller cannot tell whether the web list was reloaded.
        /// </summary>
        public void RefreshWebInfoList()
        {
            try
            {
                _webSiteManager.RefreshList();
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }

        /// <summary>
        /// Returns nothing and swallows exceptions after logging, so a failed delete is invisible
        /// to the caller.
        /// </summary>
        public void DeleteWebInfo(String virtualDirectoryName)
        {
            try
            {
                _webSiteManager.DeleteWebInfo(virtualDirectoryName);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
            }
        }
        #endregion
    }
}
