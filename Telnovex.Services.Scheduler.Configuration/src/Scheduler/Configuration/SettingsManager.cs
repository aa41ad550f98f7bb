/*
 * Keeps the scheduler's configuration in memory and mirrors it to HKEY_LOCAL_MACHINE: timing
 * values and print settings under a Settings subkey, database connections under a Databases
 * subkey. Construction makes sure both subkeys exist, optionally loads them and reads the service
 * start mode through WMI, then starts two WMI registry watchers. When another process changes
 * either subkey, the matching watcher handler reloads that part and raises DatabasesChanged or
 * SettingsChanged. Property setters and the database methods set a dirty flag, which
 * SaveConfiguration clears after it writes everything back with the watchers paused, so the
 * manager's own writes do not trigger a reload.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Management;
using System.ServiceProcess;
using Microsoft.Win32;

using LorsaNor;
using DatabaseForm;
using Utility;
using Registry = Microsoft.Win32.Registry;

namespace Telnovex.Services.Scheduler.Configuration {
    public class SettingsManager : IDisposable {
        /// <summary>
        /// Relative path under HKEY_LOCAL_MACHINE that every registry method uses; the watcher
        /// queries build their KeyPath from it instead of repeating it.
        /// </summary>
        private readonly string SCHEDULER_KEY_STR = @"SOFTWARE\Elnono\Elnono Telnovex 5.1\Scheduler";

        /// <summary>
        /// Dirty flag for the values held directly here; print settings keep their own flag, and
        /// RequiresSave combines the two.
        /// </summary>
        private bool m_requiresSave;
        private TimeSpan m_pollingInterval;
        /// <summary>
        /// Whole seconds, unlike the two TimeSpan fields, and persisted under the value name
        /// WakeProcessTimeout.
        /// </summary>
        private int m_taskExecutionTimeout;
        private TimeSpan m_taskRemovalTime;
        private PrintSettings m_printSettings = new PrintSettings();
        private List<IDatabaseInfo> m_databases;
        /// <summary>
        /// Both watchers are assigned in the constructor, and the Start/Stop helpers check each one
        /// for null before using it.
        /// </summary>
        private ManagementEventWatcher m_databaseRegistryChangeWatcher;
        private ManagementEventWatcher m_settingsRegistryChangeWatcher;
        private bool m_startOnBoot;
        private bool m_disposed = false;

        public event EventHandler<EventArgs> DatabasesChanged;
        public event EventHandler<EventArgs> SettingsChanged;

        #region Constructor

        /// <summary>
        /// m_databases is created first because LoadDatabases clears and fills it. SetupRegistry
        /// runs outside the try, so its ServiceException or UnexpectedErrorException reaches the
        /// caller unwrapped, while anything failing inside the try is logged and rethrown wrapped
        /// with a resource message.
        /// </summary>
        public SettingsManager(bool loadSettings) {
            m_databases = new List<IDatabaseInfo>();

            SetupRegistry();

            try {
                //load settings from registry
                if (loadSettings) {
                    LoadConfiguration();
                    // WMI reports StartMode as "Auto" for automatic services, so any other mode,
                    // such as Manual or Disabled, leaves StartOnBoot false.
                    ManagementObject service = new ManagementObject(@"Win32_Service.Name='TelnoVex Schedule Service'");
                    m_startOnBoot = service["StartMode"].Equals("Auto");
                }

                //setup registry watchers
                ManagementScope scope = new ManagementScope(@"root\default");
                // WQL string literals treat backslash as an escape character, so each separator is
                // doubled; the verbatim suffix \\Databases below is likewise one escaped
                // separator.
                string keyPath = this.SCHEDULER_KEY_STR.Replace(@"\", @"\\");
                // RegistryKeyChangeEvent covers changes to the single key named by Hive and
                // KeyPath, not its subtree, which is why each subkey gets its own watcher.
                string querystr = @"SELECT * FROM RegistryKeyChangeEvent WHERE Hive=""HKEY_LOCAL_MACHINE"" AND KeyPath='" + keyPath + @"\\Databases'";
                EventQuery eventQuery = new WqlEventQuery(querystr);
                m_databaseRegistryChangeWatcher = new ManagementEventWatcher(scope, eventQuery);
                m_databaseRegistryChangeWatcher.EventArrived += new EventArrivedEventHandler(OnRegDatabasesChanged);

                querystr = @"SELECT * FROM RegistryKeyChangeEvent WHERE Hive=""HKEY_LOCAL_MACHINE"" AND KeyPath='" + keyPath + @"\\Settings'";
                eventQuery = new WqlEventQuery(querystr);
                m_settingsRegistryChangeWatcher = new ManagementEventWatcher(scope, eventQuery);
                m_settingsRegistryChangeWatcher.EventArrived += new EventArrivedEventHandler(OnRegSettingsChanged);

                // The watchers start even when loadSettings is false, so an event can load data
                // the caller never loaded explicitly.
                StartRegistryEvents();
            }
            catch (Exception e) {
                Logger.LogError(e);
                throw new Exception(Properties.Resources.ErrUnexpectedWMIError, e);
            }
        }


        /// <summary>
        /// Makes sure the base key and both subkeys exist, so later OpenSubKey calls and the WMI
        /// watchers have keys to bind to.
        /// </summary>
        private void SetupRegistry() {
            try {
                //need permission to edit registry
                RegistryPermission perm = new RegistryPermission(PermissionState.Unrestricted);
                // Assert lets the registry calls below run under code access security without
                // every caller holding RegistryPermission; RevertAssert is reached only when every
                // step succeeds.
                perm.Assert();

                // Opened writable because CreateSubKey on the returned key needs write access.
                RegistryKey elnono = Registry.LocalMachine.OpenSubKey(this.SCHEDULER_KEY_STR, true);
                if (elnono == null) {
                    elnono = Registry.LocalMachine.CreateSubKey(this.SCHEDULER_KEY_STR);
                }
                if (elnono.OpenSubKey("Databases") == null)
                    elnono.CreateSubKey("Databases");
                if (elnono.OpenSubKey("Settings") == null)
                    elnono.CreateSubKey("Settings");

                CodeAccessPermission.RevertAssert();
            }
            catch (SecurityException e) {
                Logger.LogError(e);
                throw new ServiceException("The registry could not be read/or written to because " +
                    "of insufficient security settings", e);
            }
            catch (Exception e) {
                Logger.LogError(e);
                throw new UnexpectedErrorException("Unexpected error setting up the registry", e);
            }
        }

        /// <summary>
        /// The finalizer reuses Dispose; if construction threw before a watcher was assigned,
        /// calling Stop on null throws and Dispose's empty catch absorbs it.
        /// </summary>
        ~SettingsManager() {
            Dispose();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Setting this only marks the value as changed; the service's start mode itself changes
        /// when SaveConfiguration runs.
        /// </summary>
        public bool StartOnBoot {
            get { return m_startOnBoot; }
            set {
                m_startOnBoot = value;
                m_requiresSave = true;
            }
        }

        /// <summary>
        /// Stores whether or not the settings have been modified and 
        /// need to be saved to the registry.
        /// </summary>
        public bool RequiresSave {
            get {
                // True if either this manager or its PrintSettings object has unsaved changes.
                return m_requiresSave || m_printSettings.RequiresSave ;
            }
        }

        /// <summary>
        /// Gets or sets how often the service polls for exceptions/tasks, 
        /// </summary>
        public TimeSpan PollingInterval {
            get { return m_pollingInterval; }
            set {
                m_pollingInterval = value;
                m_requiresSave = true;
            }
        }

        /// <summary>
        /// Gets or sets the amount of time that the service should wait after waking 
        /// the Scheduler Wake Tool before it sends a sleep command as long
        /// as there isn't another task available. This allows
        /// time for the exe to startup and run any tasks that it needs
        /// during its startup.
        /// </summary>
        public int TaskExecutionTimeout {
            get { return m_taskExecutionTimeout; }
            set {
                m_taskExecutionTimeout = value;
                m_requiresSave = true;
            }
        }
        /// <summary>
        /// Gets or sets the time a task is allowed to be in the database under the table
        /// Scheduled Task Execution with a status of Completed or Failed. After this
        /// time, the task will be removed from the database.
        /// </summary>
        public TimeSpan TaskRemovalTime {
            get { return m_taskRemovalTime; }
            set {
                m_taskRemovalTime = value;
                m_requiresSave = true;
            }
        }

        public PrintSettings PrintSettings {
            get {
                return m_printSettings;
            }
            set {
                // Replacing the object does not set m_requiresSave, so RequiresSave then depends
                // on the new object's own flag.
                m_printSettings = value;
            }
        }

        /// <summary>
        /// Gets the databases.
        /// </summary>
        public List<IDatabaseInfo> Databases {
            // Returns the live list, so edits made through it bypass the dirty flag, which only
            // AddDatabase and RemoveDatabase set.
            get { return m_databases; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a new database to the collection.
        /// </summary>
        /// <param name="databaseInfo"></param>
        public void AddDatabase(IDatabaseInfo databaseInfo) {
            // Stores the result of DBInfo.Copy rather than the argument; SaveDatabases later casts
            // every entry to DBInfo, and entries added here meet that requirement.
            m_databases.Add(DBInfo.Copy(databaseInfo));
            m_requiresSave = true;
        }
        /// <summary>
        /// Adds a new database to the collection.
        /// </summary>
        /// <param name="databaseInfo"></param>
        public void AddDatabase(IDatabaseInfo databaseInfo, string userName, string password) {
            // The user name and password given here replace whatever the source object carried, on
            // the stored entry only.
            DBInfo database = DBInfo.Copy(databaseInfo);
            database.UserName = userName;
            database.Password = password;
            m_databases.Add(database);
            m_requiresSave = true;
        }

        public bool RemoveDatabase(IDatabaseInfo database) {
            bool removed = m_databases.Remove(database);
            // List.Remove matches by Equals and removes only the first match; the flag is set only
            // when something was removed and is never cleared here.
            m_requiresSave |= removed;
            return removed;
        }

        #region Load/Save Methods
        /// <summary>
        /// Loads the settings and databases.
        /// </summary>
        public void LoadConfiguration() {
            // Settings are read before databases. Only a SecurityException is wrapped, so other
            // failures, such as int.Parse on a non-numeric string value, reach the caller
            // unchanged.
            try {
                LoadSettings();
                LoadDatabases();

                // Cleared last because SetDefaultValues, reached when the base key is absent, goes
                // through property setters that set the flag.
                m_requiresSave = false;
            }
            catch (SecurityException e) {
                Logger.LogError(e);
                throw new Exception(Properties.Resources.ErrLoadingConfiguration, e);
            }
        }

        /// <summary>
        /// Saves the settings and databases.
        /// </summary>
        public void SaveConfiguration() {
            try {
                // Paused so the writes below raise no WMI events, which would otherwise reload
                // data and notify subscribers about this manager's own save.
                StopRegistryEvents();

                SaveSettings();
                SaveDatabases();

                ManagementObject service = new ManagementObject(@"Win32_Service.Name='TelnoVex Schedule Service'");
                // StartMode reads "Auto" but ChangeStartMode expects "Automatic". The method is
                // invoked only when the current mode disagrees with m_startOnBoot: StartOnBoot
                // true with a Manual service switches it to Automatic, while StartOnBoot false
                // leaves a Disabled service Disabled.
                if (m_startOnBoot && !service["StartMode"].Equals("Auto")) {
                    service.InvokeMethod("ChangeStartMode", new object[] { "Automatic" });
                }
                else if (!m_startOnBoot && service["StartMode"].Equals("Auto")) {
                    service.InvokeMethod("ChangeStartMode", new object[] { "Manual" });
                }

                m_requiresSave = false;
                // Restarted only after all writes are done and the dirty flag is cleared.
                StartRegistryEvents();
            }
            catch (SecurityException e) {
                Logger.LogError(e);
                throw new Exception(Properties.Resources.ErrSavingConfiguration, e);
            }
        }
        #endregion

        #region Registry Events

        /// <summary>
        /// m_disposed makes repeat calls, such as an explicit call followed by the finalizer,
        /// return at once; each Stop has its own try so a failure on one still stops the other.
        /// </summary>
        public void Dispose() {
            if (m_disposed)
                return;
            m_disposed = true;
            try {
                m_databaseRegistryChangeWatcher.Stop();
            }
            catch { }
            try {
                m_settingsRegistryChangeWatcher.Stop();
            }
            catch { }
        }

        private void StartRegistryEvents() {
            if (m_databaseRegistryChangeWatcher != null) {
                m_databaseRegistryChangeWatcher.Start();
            }
            if (m_settingsRegistryChangeWatcher != null) {
                m_settingsRegistryChangeWatcher.Start();
            }
        }

        private void StopRegistryEvents() {
            if (m_databaseRegistryChangeWatcher != null) {
                m_databaseRegistryChangeWatcher.Stop();
            }
            if (m_settingsRegistryChangeWatcher != null) {
                m_settingsRegistryChangeWatcher.Stop();
            }
        }
        #endregion

        #region Registry

        /// <summary>
        /// CreateSubKey opens the key writable if it already exists, or creates it if not.
        /// </summary>
        private void SaveSettings() {
            RegistryKey elnono = Registry.LocalMachine.CreateSubKey(this.SCHEDULER_KEY_STR);
            RegistryKey schedulerKey = elnono.CreateSubKey("Settings");

            // TimeSpans are stored as seconds in DWORDs; a 2-minute polling interval becomes 120,
            // which LoadSettings turns back into a TimeSpan with TimeSpan.FromSeconds.
            schedulerKey.SetValue("PollingInterval", m_pollingInterval.TotalSeconds, RegistryValueKind.DWord);
            schedulerKey.SetValue("TaskRemovalTime", m_taskRemovalTime.TotalSeconds, RegistryValueKind.DWord);
            // The name differs from the property: TaskExecutionTimeout is persisted as
            // WakeProcessTimeout.
            schedulerKey.SetValue("WakeProcessTimeout", m_taskExecutionTimeout, RegistryValueKind.DWord);

            m_printSettings.SaveToRegistry(schedulerKey);
            // Closing writes the values out now (Mono keeps them in memory for seconds), before
            // the watchers start again.
            schedulerKey.Close();
            m_requiresSave = false;
        }

        /// <summary>
        /// Each value may be a DWORD, read as int, or a numeric string; any other kind or a missing
        /// value falls back to a default.
        /// </summary>
        private void LoadSettings() {
            RegistryKey elnono = Registry.LocalMachine.OpenSubKey(this.SCHEDULER_KEY_STR);
            if (elnono == null) {
                // Only the polling interval and the execution timeout get defaults on this path;
                // TaskRemovalTime and the print settings keep their current values.
                SetDefaultValues();
                return;
            }

            int tmpInt;

            // SetupRegistry creates this subkey before any load can run.
            RegistryKey schedulerKey = elnono.OpenSubKey("Settings");
            object registryValue = schedulerKey.GetValue("PollingInterval");
            // A REG_SZ of "45" parses to 45 and gives a 45-second interval, while an absent value
            // gives the default of 30 seconds.
            if (registryValue is int)
                tmpInt = (int)registryValue;
            else if (registryValue is string)
                tmpInt = int.Parse(registryValue.ToString());
            else
                tmpInt = 30; //Default

            m_pollingInterval = TimeSpan.FromSeconds(tmpInt);

            registryValue = schedulerKey.GetValue("WakeProcessTimeout");
            if (registryValue is int)
                tmpInt = (int)registryValue;
            else if (registryValue is string)
                tmpInt = int.Parse(registryValue.ToString());
            else
                tmpInt = 120; //Default

            m_taskExecutionTimeout = tmpInt;

            // Read as seconds like PollingInterval; an absent value gives 60 seconds.
            registryValue = schedulerKey.GetValue("TaskRemovalTime");
            if (registryValue is int)
                tmpInt = (int)registryValue;
            else if (registryValue is string)
                tmpInt = int.Parse(registryValue.ToString());
            else
                tmpInt = 60;//Default

            m_taskRemovalTime = TimeSpan.FromSeconds(tmpInt);

            m_printSettings.LoadFromRegistry(schedulerKey);
            // Mono serves an open key's values from memory: closed, the next load reads what
            // another process saved since.
            schedulerKey.Close();
        }

        private void SetDefaultValues() {
            this.PollingInterval = TimeSpan.FromSeconds(30);
            this.TaskExecutionTimeout = 120; //2 minutes
        }

        /// <summary>
        /// Rewrites the Databases subkey from scratch: every existing value is deleted first, so
        /// databases removed from the list also disappear from the registry.
        /// </summary>
        private void SaveDatabases() {
            RegistryKey elnono = Registry.LocalMachine.CreateSubKey(this.SCHEDULER_KEY_STR);
            RegistryKey dbKey = elnono.OpenSubKey("Databases", true);

            if (dbKey != null) {
                string[] valueNames = dbKey.GetValueNames();
                foreach (string valueName in valueNames) {
                    dbKey.DeleteValue(valueName);
                }
            }
            else {
                dbKey = elnono.CreateSubKey("Databases");
            }

            if (m_databases != null) {
                // Each entry is cast to DBInfo, and value names come from Name, so two databases
                // with the same name leave only the last one written.
                foreach (DBInfo database in m_databases) {
                    //always save the name
                    if (database.IsFileDatabase == true) {
                        // File databases store their connection string as REG_SZ and the others
                        // store binary data; LoadDatabases picks the DBInfo constructor by this
                        // value kind.
                        dbKey.SetValue(database.Name, database.ConnectionString, RegistryValueKind.String);
                    }
                    else {
                        dbKey.SetValue(database.Name, database.EncryptMembersContainingUserNameAndPassword(), RegistryValueKind.Binary);
                    }
                }
            }
            dbKey.Close();
        }

        /// <summary>
        /// Rebuilds the list from the Databases subkey, choosing how to construct each entry from
        /// its registry value kind.
        /// </summary>
        private void LoadDatabases() {
            RegistryKey elnono = Registry.LocalMachine.OpenSubKey(this.SCHEDULER_KEY_STR, true);
            if (elnono == null) {
                Registry.LocalMachine.CreateSubKey(this.SCHEDULER_KEY_STR);
                m_databases.Clear();
                return;
            }

            RegistryKey dbKey = elnono.OpenSubKey("Databases");
            if (dbKey == null) {
                // On this path the list is left as it was, unlike when the base key is missing.
                elnono.CreateSubKey("Databases");
                return;
            }
            m_databases.Clear();
            foreach (String valueName in dbKey.GetValueNames()) {
                try {
                    DBInfo dbInfo = null;
                    RegistryValueKind kind = dbKey.GetValueKind(valueName);
                    if (kind == RegistryValueKind.String) {
                        dbInfo = new DBInfo(valueName, dbKey.GetValue(valueName) as string);
                    }
                    else if (kind == RegistryValueKind.Binary) {
                        dbInfo = new DBInfo(valueName, dbKey.GetValue(valueName) as byte[]);
                    }
                    else {
                        // Values of any other kind are skipped without logging.
                        continue;
                    }
                    m_databases.Add(dbInfo);
                }
                catch (Exception e) {
                    // A failing entry is logged and skipped, so the remaining entries still load.
                    Logger.LogError(e);
                }
            }
            dbKey.Close();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs on the WMI watcher's thread, not the UI thread, so subscribers that update Windows
        /// Forms controls must marshal the call. The list is reloaded before the event is raised,
        /// so handlers read the new data.
        /// </summary>
        private void OnRegDatabasesChanged(object sender, EventArrivedEventArgs e) {
            LoadDatabases();
            FireDatabasesChanged();
        }

        private void FireDatabasesChanged() {
            if (DatabasesChanged != null) {
                DatabasesChanged(this, EventArgs.Empty);
            }
        }

        private void OnRegSettingsChanged(object sender, EventArrivedEventArgs e) {
            // Uses the same threading as OnRegDatabasesChanged; settings are reloaded first so
            // subscribers see the values another process saved.
            LoadSettings();
            FireSettingsChanged();
        }

        private void FireSettingsChanged() {
            if (SettingsChanged != null) {
                SettingsChanged(this, EventArgs.Empty);
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Numeric codes for schedule-service errors, with 0 as the unspecified case.
    /// </summary>
    public enum ScheduleServiceErrorCodes {
        Unspecified = 0,
        ServiceNotFound = 1
    }
}
