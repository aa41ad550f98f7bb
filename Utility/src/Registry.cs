/*
 * Maps application settings onto registry keys under one root path in the current-user and
 * local-machine hives, plus per-service entries under HKEY_CLASSES_ROOT\AppID. Each ...Hive
 * property opens a new RegistryKey on every access. The RW ones use CreateSubKey, which creates
 * the path if missing and opens it writable; the RO ones use OpenSubKey and yield null when the
 * path is absent. The typed helpers fetch one such key and read or write a single value. Getters
 * taking a default catch every exception, so a missing key, missing value or unconvertible data
 * all return that default.
 */
using System;
using System.Security;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using Microsoft.Win32;
using BitFactory.Logging;

namespace Utility
{
	/// <summary>
	/// Registry: All properties and functions are static.
	/// Methods for registry read/writing. Both HKCU and HKLM hives are supported.
	/// </summary>
    public class Registry : IRegistry
    {
        public const string DM_OMEGA = "OMEGA";
        public const string DM_PREOMEGA = "PREOMEGA";
        public const string DM_FIELDWIZARD = "FIELDWIZARD";
        public const string DM_MGD = "MGD";

        private const string szCompanyName = "Elnono";
        private const string szAppName = "Elnono Telnovex 5.1";
        /// <summary>
        /// Every other key path is built from this root; GetRootKeyName also returns it.
        /// </summary>
        public const string RootKeyName = @"SOFTWARE\Elnono\Elnono Telnovex 5.1";
        /// <summary>
        /// Spelled out in full rather than built from RootKeyName, and read only from the
        /// local-machine hive through LocalMachineSchedulerSettingsHiveRO.
        /// </summary>
        private const string SchedulerSettingsKeyName = @"SOFTWARE\Elnono\Elnono Telnovex 5.1\Scheduler\Settings";

        // Second-level subkeys (use for convienence in most cases, but not mandatory.
        // Third-level subkeys can be accessed through the subkeys retrieved through
        // the non-string overloads (exposed properties).
        private const string PathKeyName    = RootKeyName + @"\Paths";
        /// <summary>
        /// Used under two hives: HKEY_CURRENT_USER by SettingsHiveRW and HKEY_LOCAL_MACHINE by
        /// LicenseHiveRW and LicenseHiveRO, so the same path holds separate per-user and
        /// machine-wide values.
        /// </summary>
        private const string SettingsKeyName= RootKeyName + @"\Settings";
        private const string DBAnalyzer8KeyName = RootKeyName + @"\DBAnalyzer8";
        private const string ModemsKeyName  = RootKeyName + @"\Modems";
        private const string LogKeyName     = RootKeyName + @"\Log";
        private const string SysprocVerifierKeyName	= RootKeyName + @"\SysprocVerifier";
    
        /* Keep these for backwards compatibility:
         * This part of the registry is used by Doppler.
         * We are keeping it around so old Dopplers, new Telnovexs and vice-versa
         * will work.
         */
        public const string szTCPAddress          = "TCPAddress";
        public const string szTCPPort             = "TCPPort";
        public const string szOmegaDefault		  = "OmegaDefault";
        public const string szConnectionType      = "ConnectionType";
        public const string szDirectCOMPort       = "DirectCOMPort";
        public const string szDirectBaudRate      = "DirectBaudRate";
        public const string szModemCOMPort        = "ModemCOMPort";
        public const string szOmegaConnectionType = "OmegaConnectionType";
        public const string szOmegaDirectCOMPort  = "OmegaDirectCOMPort";
        public const string szOmegaDirectBaudRate = "OmegaDirectBaudRate";
        public const string szOmegaModemCOMPort   = "OmegaModemCOMPort";
        public const string szFWConnectionType    = "FWConnectionType";
        public const string szFWDirectCOMPort     = "FWDirectCOMPort";
        public const string szFWDirectBaudRate    = "FWDirectBaudRate";
        public const string szFWModemCOMPort      = "FWModemCOMPort";
        public const string szMGDDefault          = "DopplerDefault";
        public const string szMGDConnectionType   = "DopplerConnectionType";
        public const string szMGDDirectCOMPort    = "DopplerDirectCOMPort";
        public const string szMGDDirectBaudRate   = "DopplerDirectBaudRate";
        public const string szMGDModemCOMPort     = "DopplerModemCOMPort";
      
        public const string szInterrogGetReport   = "InterrogGetReport";
        public const string szInterrogGetDiag     = "InterrogGetDiagnostics";
        public const string szInterrogUsesFW      = "InterrogUsesFW";
        public const string szAutoDisplayCommStat = "AutoDisplayCommStat";
        public const string szAutoDisplayNetStat  = "AutoDisplayNetStat";
        public const string szFWAutoDisplayNetStat= "FWAutoDisplayNetStat";

        // Option: Auto-connect to default site
        public const string szAutoConnectOnStartup = "AutoConnectOnStartup";

        // Graph Options
        public const string szGraphBackgroundColor = "GraphBackgroundColor";
        public const string szGraphGridLines = "GraphGridLines";
        public const string szGraphGridLineStyle = "GraphGridLineStyle";
        public const string szGraphFontSize = "GraphFontSize";
        public const string szGraphGridInFront = "GraphGridInFront";
        public const string szGraphEnableShadow = "GraphEnableShadow";
        public const string szGraphChangeAverageLabel = "GraphChangeAverageLabel";
        public const string szGraphTimeScale = "GraphTimeScale";
        public const string szGraphTimeSpanValue = "GraphTimeSpanValue";
        public const string szGraphTimeSpanUnit = "GraphTimeSpanUnit";
        public const string szGraphSummaryIntervalValue = "GraphSummaryIntervalValue";
        public const string szGraphSummaryIntervalUnit = "GraphSummaryIntervalUnit";
        public const string szGraphFontFaceName = "GraphFontFaceName";
        public const string szGraphFontHeight = "GraphFontHeight";
        public const string szGraphFontWidth = "GraphFontWidth";
        public const string szGraphFontEscapement = "GraphFontEscapement";
        public const string szGraphFontOrientation = "GraphFontOrientation";
        public const string szGraphFontWeight = "GraphFontWeight";
        public const string szGraphFontItalic = "GraphFontItalic";
        public const string szGraphFontUnderline = "GraphFontUnderline";
        public const string szGraphFontStrikeout = "GraphFontStrikeOut";
        public const string szGraphFontCharset = "GraphFontCharSet";
        public const string szGraphFontOutPrec = "GraphFontOutPrecision";
        public const string szGraphFontClipPrec = "GraphFontClipPrecision";
        public const string szGraphFontQuality = "GraphFontQuality";
        public const string szGraphFontPitchAndFamily = "GraphFontPitchAndFamily";

        public const string szEditorOptionsTimeSpanValue = "EditorTimeSpanValue";
        public const string szEditorOptionsTimeSpanUnit = "EditorTimeSpanUnit";

        public const string szAutoMaintenanceFrequency = "AutoMaintenanceFrequency";

        public const string szLogFileOptionsMaxSize = "LogFileMaxSizeInBytes";

        public const string szTestMode = "TestMode";

        public const string szLastMainWindowLeft = "MainWindowLeft";
        public const string szLastMainWindowTop = "MainWindowTop";
        public const string szLastMainWindowWidth = "MainWindowWidth";
        public const string szLastMainWindowHeight = "MainWindowHeight";

        public const string szCommStatsWindowLeft	= "CommStatsWindowLeft";
        public const string szCommStatsWindowTop	= "CommStatsWindowTop";
        public const string szPreOmegaCommStatsWindowLeft	= "PreOmegaCommStatsWindowLeft";
        public const string szPreOmegaCommStatsWindowTop	= "PreOmegaCommStatsWindowTop";

        public const string szLastMainWindowState = "MainWindowState";
        public const string szAutoHideWorkspace = "AutoHideWorkspace";

        public const string szMainDatabasePath = "MainDatabasePath";
        public const string szDatabaseDefaultBackupPath = "DefaultDatabaseBackupPath";

        public const string szImportLastPath = "ImportPath";
        public const string szExportLastPath = "ExportPath";
        public const string szArchiveLastPath = "ArchivePath";

        public const string szGrapherActivePropPage = "GraphActivePropertyPage";
        public const string szGrapherActiveSeries = "GraphLastActiveSeries";
        public const string szGrapherActiveDataSet = "GraphLastActiveDataset";

        public const string szLanguageID = "LanguageID";

        public const string szOptionsActivePropPage = "OptionsActivePropertyPage";

        public const string szPhoneNumber = "PhoneNumber";
        public const string szLargeDBThresh = "LargeDatabaseThreshold";

        public const string szDontShowDragSiteMessage = "DontShowDragSiteMessage";

        public const string szDataPushStatusWindowLeft = "DataPushStatusWindowLeft";
        public const string szDataPushStatusWindowTop = "DataPushStatusWindowTop";

        public const string szTempPath = "TempPath";

    	/* DWORD.
		 * 1 means that graph version 1.0 should be used.
		 * Any other value implies graph version 2.0. 
		 */
		public const string szLockGraphVersion10 = "LockGraphVersion10";
        public const string szStatWindowStartsAtData = "StatWindowStartsAtData";

        public const string szStatStrictlyLess = "StatStrictlyLess";

        public const string szLicenseKey = "LicenseKey";
        /// <summary>
        /// Value name, containing a space, read and written only under the local-machine Settings
        /// key by GetLicenseSerial and SetLicenseSerial.
        /// </summary>
        const string licenseSerial = "License Serial";

        public const string createNewDatabaseFlag = "CreateNewDatabaseFlag";

        static public string hkeyUsersPath
        {
            get
            {
                // Builds a path string, not a key: HKEY_USERS\ followed by whatever text
                // SID.ExGetProcessInfoByPID places in its out argument for the -1 passed here.
                string userSID;
                SID.ExGetProcessInfoByPID(-1, out userSID);
                return "HKEY_USERS\\" + userSID;
            }
        }

        // Hierarchy Root
        static public RegistryKey RootHiveRW
        {
            get
            {
                // CreateSubKey opens the key writable, creating any missing levels, and returns a
                // fresh RegistryKey on each access for the caller to hold.
                return Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RootKeyName);
            }
        }

        static public RegistryKey LocalMachineRootHiveRW
        {
            get
            {
                // Creating or writing under HKEY_LOCAL_MACHINE needs write access to that hive;
                // the RO variant below only opens, and is null when the root key does not exist.
                return Microsoft.Win32.Registry.LocalMachine.CreateSubKey(RootKeyName);
            }
        }
        static public RegistryKey LocalMachineRootHiveRO
        {
            get
            {
                return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RootKeyName, false);
            }
        }

        static public RegistryKey LocalMachineSchedulerSettingsHiveRO
        {
            get
            {
                // Null when the Scheduler settings key is absent; GetWakeProcessTimeout relies on
                // its catch to turn that into the default.
                return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SchedulerSettingsKeyName, false);
            }
        }

        static public RegistryKey PathHiveRW
        {
            get
            {
                // The Paths key lives only under HKEY_LOCAL_MACHINE, unlike the per-user Settings
                // key.
                return Microsoft.Win32.Registry.LocalMachine.CreateSubKey(PathKeyName);
            }
        }

        static public RegistryKey PathHiveRO
        {
            get
            {
                try
                {
                    // A missing key returns null here rather than throwing; only failures such as
                    // denied access reach the catch, which logs and rethrows.
                    return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(PathKeyName, false);
                }
                catch(Exception ex)
                {
                    Logger.LogError(ex);
                    throw ex;
                }
            }
        }

        static public RegistryKey ModemsHiveRW
        {
            get
            {
                // Opened writable even for reads, so GetDefaultModem also creates the Modems key
                // if it is missing.
                return Microsoft.Win32.Registry.LocalMachine.CreateSubKey(ModemsKeyName);
            }
        }

        static public RegistryKey SettingsHiveRW
        {
            get   
            {
                // Every Get/SetSettings helper goes through this per-user key, opening it anew on
                // each call.
                return Microsoft.Win32.Registry.CurrentUser.CreateSubKey(SettingsKeyName);
            }
        }

        static public RegistryKey DBAnalyzer8HiveRW
        {
            get
            {
                return Microsoft.Win32.Registry.CurrentUser.CreateSubKey(DBAnalyzer8KeyName);
            }
        }

        static public RegistryKey LicenseHiveRW
        {
            get   
            {
                // Same path as SettingsHiveRW but in HKEY_LOCAL_MACHINE; writing here needs
                // machine-level rights.
                return Microsoft.Win32.Registry.LocalMachine.CreateSubKey(SettingsKeyName);
            }
        }

        static public RegistryKey LicenseHiveRO
        {
            get
            {
                // Null when the machine-wide Settings key is absent.
                return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SettingsKeyName, false);
            }
        }

        static public RegistryKey LogHiveRW
        {
            get
            {
                // Writable even though GetLogEnabled only reads, so that read creates the Log key
                // when it is missing.
                return Microsoft.Win32.Registry.CurrentUser.CreateSubKey(LogKeyName);
            }
        }
    	
		static public RegistryKey SysprocVerifierHiveRW
		{
			get
			{
				return Microsoft.Win32.Registry.CurrentUser.CreateSubKey(SysprocVerifierKeyName);
			}
		}


        public string GetRootKeyName()
        {
            // Instance access to the RootKeyName constant.
            return RootKeyName;
        }

        static public string InstallationDirectory
        {
            get 
            {
                try
                {
                    // Covers two failure paths. An absent value gives "". An absent Paths key
                    // makes PathHiveRO null so the call throws, and the catch logs that and also
                    // returns "".
                    object val = PathHiveRO.GetValue("ExecutablePathName");
                    return (val == null) ? "" : (string)val;
                }
                catch(Exception ex)
                {
                    Logger.LogError(ex);
                    return "";
                }
            }
        }

        static public string ExecutableFileName
        {
            get 
            {
                // Has no catch, so errors from PathHiveRO reach the caller; an absent value gives
                // "".
                object val = PathHiveRO.GetValue("ExecutableFileName");
                return (val != null) ? (string)val : "";
            }
        }

        static public string UserName
        {
            get 
            {
                // Read through the writable root, so the first read creates the root key under
                // HKEY_CURRENT_USER if it is missing.
                object val = RootHiveRW.GetValue("User");
                return (val != null) ? (string)val : "";
            }
        }

        public string GetRegistryUserName()
        {
            // Instance access to the static UserName, with the same "" for an absent value.
            return UserName;
        }
        
        // Special Utility function: Storage conversions
        static public void SetSettingsInt(string valueName, int value)
        {
            SettingsHiveRW.SetValue(valueName, value, RegistryValueKind.DWord);
        }

        static public int GetSettingsInt(string valueName)
        {
            // No default and no catch: an absent value comes back as null, which Convert.ToInt32
            // turns into 0, while unconvertible data throws to the caller.
            return Convert.ToInt32(SettingsHiveRW.GetValue(valueName));
        }

        static public int GetSettingsInt(string valueName, int defaultValue)
        {
            try
            {
                // The default serves both an absent value, through GetValue, and data that fails
                // conversion, through the catch; a stored "abc" with default 5 returns 5.
                return Convert.ToInt32(SettingsHiveRW.GetValue(valueName, defaultValue));
            }
            catch(Exception)
            {
                return defaultValue;
            }
        }

        static public void SetSettingsString(string valueName, string value)
        {
            SettingsHiveRW.SetValue(valueName, value, RegistryValueKind.String);
        }

        static public string GetSettingsString(string valueName)
        {
            // An absent value is null, and Convert.ToString(object) returns an empty string for
            // it.
            return Convert.ToString(SettingsHiveRW.GetValue(valueName));
        }

        static public string GetSettingsString(string valueName, string defaultValue)
        {
            try
            {
                return Convert.ToString(SettingsHiveRW.GetValue(valueName, defaultValue));
            }
            catch(Exception)
            {
                return defaultValue;
            }
        }

        static public void SetDBAnalyzer8Int(string valueName, int value)
        {
            DBAnalyzer8HiveRW.SetValue(valueName, value, RegistryValueKind.DWord);
        }

        static public int GetDBAnalyzer8Int(string valueName)
        {
            // Same pattern as GetSettingsInt but on the per-user DBAnalyzer8 key: absent gives 0,
            // bad data throws.
            return Convert.ToInt32(DBAnalyzer8HiveRW.GetValue(valueName));
        }

        static public int GetDBAnalyzer8Int(string valueName, int defaultValue)
        {
            try
            {
                // Falls back to defaultValue for an absent value or unconvertible data.
                return Convert.ToInt32(DBAnalyzer8HiveRW.GetValue(valueName, defaultValue));
            }
            catch(Exception)
            {
                return defaultValue;
            }
        }

        static public bool GetLogEnabled(string valueName)
        {
            try
            {
                // Any nonzero number means enabled; an absent value reads as 0, and data that
                // cannot be converted also reads as disabled.
                return (Convert.ToInt32(LogHiveRW.GetValue(valueName, 0)) != 0);
            }
            catch(Exception)
            {
                return false;
            }
        }

        public static void SetLicenseSerial(string serialNumber)
        {
            // Goes to HKEY_LOCAL_MACHINE, not the per-user Settings key, so one serial is shared
            // by every user of the machine.
            LicenseHiveRW.SetValue(licenseSerial, serialNumber, RegistryValueKind.String);
        }

        public static string GetLicenseSerial()
        {
            // Returns "" when the value is absent.
            return (string)LicenseHiveRO.GetValue(licenseSerial, ""); 
        }

        
        static public List<string> GetCOMPorts()
        {
            // HARDWARE\DEVICEMAP\SERIALCOMM\\Device\USBSER000 = COM12
            // HARDWARE\DEVICEMAP\SERIALCOMM\\Device\Serial0 = COM8
            // HARDWARE\DEVICEMAP\SERIALCOMM\\Device\Serial1 = COM9
            // HARDWARE\DEVICEMAP\SERIALCOMM\\Device\Serial2 = COM10
            // HARDWARE\DEVICEMAP\SERIALCOMM\\Device\Serial3 = COM11
            // HARDWARE\DEVICEMAP\SERIALCOMM\\Device\UsbSer = COM12
            // HARDWARE\DEVICEMAP\SERIALCOMM\COM11Switched RS232
            // HARDWARE\DEVICEMAP\SERIALCOMM\COM8RS232 Port
            // HARDWARE\DEVICEMAP\SERIALCOMM\COM9RS232 Port
            // HARDWARE\DEVICEMAP\SERIALCOMM\COM10RS232 Port
            // HARDWARE\DEVICEMAP\SERIALCOMM\COM12CDC RS232
            
            List<string> ports = new List<string>();
            // Each value under this key maps a device name to a port name such as COM8; a missing
            // key yields an empty list.
            RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM", false);

            if(registryKey != null)
            {
                string[] names = registryKey.GetValueNames();
                List<int> portsInt = new List<int>();
                foreach(string name in names)
                {
                    string port = Convert.ToString(registryKey.GetValue(name));
                    // Names not starting with COM are skipped, and a suffix that is not a number
                    // is dropped by the empty FormatException catch.
                    if(port.StartsWith("COM"))
                    {
                        try
                        {
                            // Substring(3) drops the COM prefix, so "COM12" gives 12.
                            int iPortNumber = Convert.ToInt32(port.Substring(3));
                            portsInt.Add(iPortNumber);
                        }
                        catch(FormatException)
                        {
                        }
                    }
                }

                // Sorting the numbers rather than the strings gives COM8, COM9, COM12 instead of
                // COM12, COM8, COM9; equal numbers are kept, so two values naming the same port
                // appear twice.
                portsInt.Sort();
                foreach(int portNumber in portsInt)
                {
                    ports.Add("COM" + portNumber.ToString());
                }
            }

            return ports;
        }

        static public void SetDefaultModem(string deviceType, string modemName)
        {
            ModemsHiveRW.SetValue(deviceType, modemName, RegistryValueKind.String);
        }

        static public string GetDefaultModem(string deviceType)
        {
            // Returns "" when no modem has been stored for that device type.
            return (string)ModemsHiveRW.GetValue(deviceType, "");
        }
        
        static public int GetWakeProcessTimeout(int defaultValue)
        {
            try
            {
                // The default covers an absent value, an absent Scheduler key (null key, caught)
                // and unconvertible data.
                return Convert.ToInt32(LocalMachineSchedulerSettingsHiveRO.GetValue("WakeProcessTimeout", defaultValue));
            }
            catch(Exception)
            {
                return defaultValue;
            }
        }

        static public RegistryKey ServiceHive(string service, string instance, bool writeable)
        {
            // Walks HKEY_CLASSES_ROOT\AppID\service[\instance], opening each level and creating it
            // when missing, so even the read-only callers can create keys.
            RegistryKey hive = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("AppID", writeable);
            if(hive == null)
            {
                // A key made by CreateSubKey is writable whatever writeable says.
                hive = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("AppID");
            }
            RegistryKey serviceHive = hive.OpenSubKey(service, writeable);
            if(serviceHive == null)
            {
                serviceHive = hive.CreateSubKey(service);
            }
            // A null instance returns the service key itself, which GetServiceInstances uses to
            // list its subkeys.
            if(instance != null)
            {
                RegistryKey instHive = serviceHive.OpenSubKey(instance, writeable);
                if(instHive == null)
                {
                    instHive = serviceHive.CreateSubKey(instance);
                }
                return instHive;
            }
            else
            {
                return serviceHive;
            }
        }

        static public void DeleteServiceInstance(string service, string instance)
        {
            // Passing false means a missing instance key is not an error; the whole subtree,
            // values and child keys, is removed.
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(string.Format(@"AppID\{0}\{1}", service, instance), false);
        }

        static public string[] GetServiceInstances(string service)
        {
            // With a null instance ServiceHive returns the service key, created if missing, so an
            // unknown service yields an empty array.
            return ServiceHive(service, null/*instance*/, false).GetSubKeyNames();
        }

        static public int GetServiceInt(string service, string instance, string valueName, int defaultValue)
        {
            try
            {
                // Errors from creating the path, such as lacking rights under HKEY_CLASSES_ROOT,
                // are caught along with conversion errors, so any failure returns defaultValue.
                return Convert.ToInt32(ServiceHive(service, instance, false).GetValue(valueName, defaultValue));
            }
            catch(Exception)
            {
                return defaultValue;
            }
        }

        static public string GetServiceString(string service, string instance, string valueName, string defaultValue)
        {
            try
            {
                // An absent value gives defaultValue; a stored DWORD comes back as its decimal
                // text, so 42 becomes "42".
                return Convert.ToString(Registry.ServiceHive(service, instance, false).GetValue(valueName, defaultValue));
            }
            catch(Exception)
            {
                return defaultValue;
            }
        }

        static public void SetServiceInt(string service, string instance, string valueName, int value)
        {
			// Logs the name and value at debug level before the write, so a failing write still
			// leaves a trace.
			Logger.LogDebug("SetServiceInt: " + valueName + " " + value.ToString());
            Registry.ServiceHive(service, instance, true).SetValue(valueName, value, RegistryValueKind.DWord);
        }

        static public void SetServiceString(string service, string instance, string valueName, string value)
        {
            // Opens the key writable, creating the path if needed, and overwrites any existing
            // value and its kind.
            Registry.ServiceHive(service, instance, true).SetValue(valueName, value, RegistryValueKind.String);
        }
     
        static public RegistryKey UserHive(string category, string instance)
        {
            // Same open-or-create walk as ServiceHive but under the per-user root and always
            // writable; RootHiveRW is opened again for the create because each access yields a new
            // key.
            RegistryKey categoryHive = RootHiveRW.OpenSubKey(category, true);
            if(categoryHive == null)
            {
                categoryHive = RootHiveRW.CreateSubKey(category);
            }
            if(instance != null)
            {
                RegistryKey instanceHive = categoryHive.OpenSubKey(instance, true);
                if(instanceHive == null)
                {
                    instanceHive = categoryHive.CreateSubKey(instance);
                }
                return instanceHive;
            }
            else
            {
                return categoryHive;
            }
        }

        static public void DeleteUserInstance(string category, string instance)
        {
            // Relative to the per-user root: category "A" and instance "B" remove root\A\B and
            // everything below it, silently if it is absent.
            RootHiveRW.DeleteSubKeyTree(string.Format(@"{0}\{1}", category, instance), false);
        }

        static public string[] GetUserInstances(string category)
        {
            // Creates the category key if missing, so listing an unknown category returns an empty
            // array.
            return Registry.UserHive(category, null/*instance*/).GetSubKeyNames();
        }

        static public int GetUserInt(string category, string instance, string valueName, int defaultValue)
        {
            try
            {
                // As with the service getters, a failure to open or create the key also returns
                // defaultValue.
                return Convert.ToInt32(UserHive(category, instance).GetValue(valueName, defaultValue));
            }
            catch(Exception)
            {
                return defaultValue;
            }
        }

        static public string GetUserString(string category, string instance, string valueName, string defaultValue)
        {
            try
            {
                // Returns defaultValue on any failure; a stored number is returned as its decimal
                // text.
                return Convert.ToString(Registry.UserHive(category, instance).GetValue(valueName, defaultValue));
            }
            catch(Exception)
            {
                return defaultValue;
            }
        }

        static public void SetUserInt(string category, string instance, string valueName, int value)
        {
            // No catch: errors from creating the key or writing the value reach the caller.
            Registry.UserHive(category, instance).SetValue(valueName, value, RegistryValueKind.DWord);
        }

        static public void SetUserString(string category, string instance, string valueName, string value)
        {
            Registry.UserHive(category, instance).SetValue(valueName, value, RegistryValueKind.String);
        }
    }
}
