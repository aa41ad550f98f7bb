/*
 * Runs a four-tab Windows Forms window for configuring the server: saved database connections, IP
 * listener services, alarms server services, and creating a new database. One Controller instance
 * holds the shared state, which is the connection list read from a config file and the listener
 * and alarms-server service instances it finds. Event handlers read and validate the controls,
 * then call the controller, and then rebuild the lists and grid from the controller's collections
 * through UpdateDatabaseList and UpdateServiceList. Button enabled states are not stored anywhere;
 * they are worked out again from the current control contents each time a relevant input changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.ServiceProcess;
using Utility;
using FLServerCnfgLib;
using LorsaNor;
using DBConnFileLib;
using FLServerCnfg2.Properties;

namespace FLServerCnfg2
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// These strings are both the combo box items and the values compared against
        /// SelectedItem.ToString() and ConnInfo.DatabaseType, so renaming one changes which branch
        /// the checks take.
        /// </summary>
        private const string _MSSQLServer = "MSSQLServer";
        private const string _ORACLE = "ORACLE";

        /// <summary>
        /// Starts false, is set true by every edit to the cipher server, user or password box, and
        /// only a successful Test clears it; b_ip_Add_Click refuses to create a cipher listener
        /// while it is true.
        /// </summary>
        private bool _cipherModifiedSinceTest;

        /// <summary>
        /// Sentinel entry appended to every alarms-row database combo; its Connection value marks a
        /// row whose database has not been chosen, and start/stop is refused for such rows.
        /// </summary>
        ConnInfo _unknown = new ConnInfo("<UNKNOWN>", "<UNKNOWN>");
        private Controller _controller = new Controller();

        public MainForm()
        {
            // Handlers are wired inside InitializeComponent, so the property assignments below
            // already raise events; setting SelectedIndex to 0 runs
            // cb_dc_DatabaseType_SelectedIndexChanged, which enables the database name box for
            // MSSQLServer.
            InitializeComponent();

            // Database Connection
            lb_dc_ServerDatabases.Items.Clear();
            cb_dc_DatabaseType.Items.Add(_MSSQLServer);
            cb_dc_DatabaseType.Items.Add(_ORACLE);
            cb_dc_DatabaseType.SelectedIndex=0; // MSSQLServer

            // IPListener
            lb_ip_ConnectStrings.Items.Clear();
            lb_ip_IPListenersAvailableOnThisServer.Items.Clear();
            // Assigning the default port raises tb_ip_Port_TextChanged, which computes Add as
            // disabled because neither a database nor a cipher is chosen yet.
            tb_ip_Port.Text = "1700";
            v_ip_ConnectString.Text = "";
            v_ip_Port.Text = "";
            b_ip_Add.Enabled = false;
            b_ip_Delete.Enabled = false;
            b_ip_StartStop.Enabled = false;

            // Database
            cb_d_DatabaseType.Items.Add(_MSSQLServer);
            cb_d_DatabaseType.Items.Add(_ORACLE);
            cb_d_DatabaseType.SelectedIndex = 0; // MSSQLServer
            b_d_Create.Enabled = false;
            
            // Alarms Server
            dgv_as_GridView.Columns.Add("Number", "#");
            dgv_as_GridView.Columns.Add("SMTPAddress", "SMTP Address");
            dgv_as_GridView.Columns.Add("User", "User");
            dgv_as_GridView.Columns.Add("Password", "Password");
            dgv_as_GridView.Columns.Add("FromMail", "From Mail");
            dgv_as_GridView.Columns.Add("Name", "Name");
            dgv_as_GridView.Columns.Add("Database", "Database");
            b_as_Delete.Enabled = false;
            b_as_StartStop.Enabled = false;
            // Add is re-enabled only by UpdateDatabaseList, so alarms rows cannot be added until a
            // connection list has been loaded and each row's database combo has entries to offer.
            b_as_Add.Enabled = false;

            // The call passes null in place of a file name; the database lists are refreshed only
            // when the read reports success, while services are listed either way.
            if (_controller.ReadCfgFile(null))
                UpdateDatabaseList();
            UpdateServiceList();
            setDatabaseEnabled();
            setCipherEnabled();
        }

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			// Runs after the base handler, once the form's handle exists; the hint host[:port]
			// matches what ParseCipherParams expects, because it adds the scheme and path itself.
			CueBanner.SetText(flicServerURLEdit, "host[:port]", false);
		}

        /// <summary>
        /// Both lists are filled in the order of _controller.Databases. The server list holds
        /// display strings whose positions are used as indexes back into Databases, while the
        /// listener list holds the ConnInfo objects themselves, which b_ip_Add_Click casts back.
        /// </summary>
        private void UpdateDatabaseList()
        {
            // Database Connection
            lb_dc_ServerDatabases.Items.Clear();
            foreach (ConnInfo ci in _controller.Databases)
                lb_dc_ServerDatabases.Items.Add(ci.Display);
            lb_ip_ConnectStrings.Items.Clear();
            foreach (ConnInfo ci in _controller.Databases)
                lb_ip_ConnectStrings.Items.Add(ci);
            b_as_Add.Enabled = true;
        }

        /// <summary>
        /// Returns true only when the user confirms a file and the controller reads it; in that
        /// case the database lists and the service views are both rebuilt, while a cancel or a
        /// failed read leaves them unchanged.
        /// </summary>
        private bool OpenCfgFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Database Config (*.cfg)|*.cfg|All Files (*.*)|*.*";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (_controller.ReadCfgFile(openFileDialog.FileName))
                {
                    UpdateDatabaseList();
                    UpdateServiceList();
                    return true;
                }
                return false;
            }
            return false;
        }

        private void SaveCfgFile()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                _controller.WriteCfgFile(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Uses three separate try blocks, so a failure while querying services, while filling the
        /// listener list, or while filling the alarms grid is logged without skipping the remaining
        /// steps.
        /// </summary>
        private void UpdateServiceList()
        {
            try
            {
                _controller.GetServiceInstances();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }

            try
            {
                lb_ip_IPListenersAvailableOnThisServer.Items.Clear();
                foreach (IPListenerInfo ipl in _controller.IPListeners)
                    lb_ip_IPListenersAvailableOnThisServer.Items.Add(ipl.ServiceName);
                // Selecting the first listener makes the detail labels and the Start/Stop and
                // Delete buttons describe a real entry; with no listeners,
                // showActiveListenerParameters clears them instead.
                if (_controller.IPListeners.Count > 0)
                    lb_ip_IPListenersAvailableOnThisServer.SelectedIndex = 0;

                showActiveListenerParameters();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }

            try // AlarmsServers
            {
                dgv_as_GridView.Rows.Clear();
                // AlarmsServers is tested for null, so the grid simply stays empty when no alarms
                // server information is available.
                if (_controller.AlarmsServers != null)
                {
                    foreach (AlarmsServerInfo asi in _controller.AlarmsServers)
                        AddAlarmsRow(asi.Index, asi.SMTPServer, asi.User, asi.Password, asi.FromMail, asi.Name, asi.Database);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
                
        }

        /// <summary>
        /// Counts any state that is not Stopped or StopPending as running, including Paused and all
        /// pending transitions; a null controller counts as not running. This decides both the
        /// Start/Stop caption and which action a click performs.
        /// </summary>
        private bool ServiceIsRunning(ServiceController sc)
        {
            if (sc == null)
                return false;
            if (sc.Status == ServiceControllerStatus.StartPending || sc.Status == ServiceControllerStatus.Running || sc.Status == ServiceControllerStatus.PausePending || sc.Status == ServiceControllerStatus.Paused || sc.Status == ServiceControllerStatus.ContinuePending)
                return true;
            return false;
        }

        private void bOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        // Database Connection
        private void b_dc_Open_Click(object sender, EventArgs e)
        {
            OpenCfgFile();
        }

        private void b_dc_Save_Click(object sender, EventArgs e)
        {
            SaveCfgFile();
        }

        /// <summary>
        /// Relies on the list positions matching _controller.Databases one for one, as
        /// UpdateDatabaseList guarantees. The type combo is matched by text, and if no item
        /// matches, the previous selection is kept.
        /// </summary>
        private void lb_dc_ServerDatabases_SelectedIndexChanged(object sender, EventArgs e)
        {
            int currentItem = lb_dc_ServerDatabases.SelectedIndex;
            if (currentItem == -1)
                return;
            tb_dc_UserName.Text = _controller.Databases[currentItem].UserID;
            tb_dc_Password.Text = _controller.Databases[currentItem].Password;
            for (int i = 0; i < cb_dc_DatabaseType.Items.Count; i++)
            {
                if (cb_dc_DatabaseType.Items[i].ToString() == _controller.Databases[currentItem].DatabaseType)
                    cb_dc_DatabaseType.SelectedIndex = i;
            }
            tb_dc_ServerLocation.Text = _controller.Databases[currentItem].Server;
            tb_dc_DatabaseName.Text = _controller.Databases[currentItem].DatabaseName;
        }

        private void cb_dc_DatabaseType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_dc_DatabaseType.SelectedIndex == -1)
                return;
            // Only MSSQLServer connections use a database name, so the box is disabled for ORACLE;
            // the save and delete checks likewise require a name only for MSSQLServer.
            tb_dc_DatabaseName.Enabled = cb_dc_DatabaseType.SelectedItem.ToString() == _MSSQLServer;
        }

        private void b_dc_SaveEntry_Click(object sender, EventArgs e)
        {
            // All fields, the password included, are trimmed before validation, so input made only
            // of spaces counts as empty. SelectedItem is never null here because the constructor
            // selects index 0.
            String username = tb_dc_UserName.Text.Trim();
            String password = tb_dc_Password.Text.Trim();
            String location = tb_dc_ServerLocation.Text.Trim();
            String databasename = tb_dc_DatabaseName.Text.Trim();
            String dbType = cb_dc_DatabaseType.SelectedItem.ToString();
            bool isDBTypeMSSQL = (dbType == _MSSQLServer);
            if ((String.IsNullOrEmpty(username)) || (String.IsNullOrEmpty(password)) || (String.IsNullOrEmpty(location)))
            {
                MessageBox.Show(Resources.IDS_INVALID_DB_PROP);
                return;
            }
            else if ((isDBTypeMSSQL) && (String.IsNullOrEmpty(databasename)))
            {
                MessageBox.Show(Resources.IDS_INVALID_DB_PROP);
                return;
            }

            // The list is rebuilt only when the controller reports that the entry was added.
            if (_controller.AddDatabase(dbType, username, password, location, databasename))
                UpdateDatabaseList();
        }

        /// <summary>
        /// Delete passes the full set of field values rather than a list position, so the form
        /// fields must hold the entry's exact values, for example as filled in by selecting it in
        /// the list.
        /// </summary>
        private void b_dc_DeleteEntry_Click(object sender, EventArgs e)
        {
            String username = tb_dc_UserName.Text.Trim();
            String password = tb_dc_Password.Text.Trim();
            String location = tb_dc_ServerLocation.Text.Trim();
            String databasename = tb_dc_DatabaseName.Text.Trim();
            String dbType = cb_dc_DatabaseType.SelectedItem.ToString();
            bool isDBTypeMSSQL = (dbType == _MSSQLServer);
            if ((String.IsNullOrEmpty(username)) || (String.IsNullOrEmpty(password)) || (String.IsNullOrEmpty(location)))
            {
                MessageBox.Show(Resources.IDS_INVALID_DB_PROP);
                return;
            }
            else if ((isDBTypeMSSQL) && (String.IsNullOrEmpty(databasename)))
            {
                MessageBox.Show(Resources.IDS_INVALID_DB_PROP);
                return;
            }

            if (_controller.DeleteDatabase(dbType, username, password, location, databasename))
                UpdateDatabaseList();
        }

        private bool ParseCipherParams(String flicServerURLEdit_Text,
                                        out String authServerURL,
                                        out String authService,
                                        out String dataServerURL,
                                        out String dataService)
        {
            authServerURL = "";
            authService = "";
            dataServerURL = "";
            dataService = "";
            // build URL's appropriately
            if (isCipherEnabled())
            {
                // https://host[:port]/services/authorization/requestToken
                UriComponents serverURLComponents = UriComponents.Scheme | UriComponents.UserInfo | UriComponents.Host | UriComponents.StrongPort | UriComponents.KeepDelimiter;
                UriComponents serviceURLComponents = (UriComponents.Path | UriComponents.Query | UriComponents.Fragment | UriComponents.KeepDelimiter);
                Uri httpsuri = null;
                String sAuthAddr = "https://" + flicServerURLEdit_Text.Trim() + "/services/authorization/requestToken";
                try
                {
                    httpsuri = new Uri(sAuthAddr);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                    MessageBox.Show(String.Format("{0} : {1}", Resources.URIFormatError, sAuthAddr));
                    return false;
                }
                authServerURL = httpsuri.GetComponents(serverURLComponents, UriFormat.UriEscaped);
                authService = httpsuri.GetComponents(serviceURLComponents, UriFormat.UriEscaped);

                // wss://host[:port]/iplistener
                Uri wssuri = null;
                String sDataAddr = "wss://" + flicServerURLEdit_Text.Trim() + "/iplistener";
                try
                {
                    wssuri = new Uri(sDataAddr);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                    MessageBox.Show(String.Format("{0} : {1}", Resources.URIFormatError, flicServerURLEdit.Text));
                    return false;
                }
                dataServerURL = wssuri.GetComponents(serverURLComponents, UriFormat.UriEscaped);
                dataService = wssuri.GetComponents(serviceURLComponents, UriFormat.UriEscaped);
            }
            return true;
        }

        private void b_ip_Add_Click(object sender, EventArgs e)
        {
            // Checks the same rule that enables the button again, then demands a passing Test
            // whenever the cipher fields have been edited since the last successful one.
            if (!isAddEnabled())
                return;
            if (isCipherEnabled() && (_cipherModifiedSinceTest))
            {
                MessageBox.Show(Resources.CipherTestRequired);
                return;
            }

            int port;
            // The port box accepts digits, but a value outside the int range still fails to parse
            // and is reported as invalid parameters.
            if (!int.TryParse(tb_ip_Port.Text, out port))
            {
                MessageBox.Show(Resources.InvalidParameters);
                return;
            }
            // When no database is chosen the listener gets an empty connect string, and when no
            // cipher is set ParseCipherParams returns empty URLs, so a listener can use either
            // feature alone or both.
            string connectString = "";
            if (isDatabaseEnabled())
                connectString = ((ConnInfo)lb_ip_ConnectStrings.SelectedItem).Connection;
            String CipherAuthServerURL = "";
            String CipherAuthService = "";
            String CipherDataServerURL = "";
            String CipherDataService = "";
            if (!ParseCipherParams(flicServerURLEdit.Text, out CipherAuthServerURL, out CipherAuthService, out CipherDataServerURL, out CipherDataService))
                return;

            String service;
            Controller.CREATE_IPLISTENER_RESULT result = _controller.CreateIPListener(connectString, port, out service,
                CipherAuthServerURL, CipherAuthService,flicUsernameEdit.Text, flicPasswordEdit.Text, CipherDataServerURL, CipherDataService);
            // Only success refreshes the service list; the two error results each show their own
            // message, and any other result is ignored.
            if (result == Controller.CREATE_IPLISTENER_RESULT.OK)
                UpdateServiceList();
            else if (result == Controller.CREATE_IPLISTENER_RESULT.GENERAL_ERROR)
                MessageBox.Show(Resources.ErrorRegisteringService);
            else if (result == Controller.CREATE_IPLISTENER_RESULT.SECURITY_ERROR)
                MessageBox.Show(Resources.ErrorRegisteringServiceSecurityError);
        }

        private void lb_ip_IPListenersAvailableOnThisServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            showActiveListenerParameters();
        }

        private void b_ip_Delete_Click(object sender, EventArgs e)
        {
            if (lb_ip_IPListenersAvailableOnThisServer.SelectedIndex == -1)
                return;
            String ServiceName = lb_ip_IPListenersAvailableOnThisServer.SelectedItem.ToString();
            _controller.DeleteIPListener(ServiceName);
            UpdateServiceList();
            showActiveListenerParameters();
        }

        /// <summary>
        /// Finds the selected listener by service name in _controller.IPListeners and shows its
        /// connect string, port and cipher server address; the Start/Stop caption follows
        /// ServiceIsRunning for that service's controller.
        /// </summary>
        private void showActiveListenerParameters()
        {
            if (lb_ip_IPListenersAvailableOnThisServer.SelectedIndex == -1)
            {
                v_ip_ConnectString.Text = "";
                v_ip_Port.Text = "";
                b_ip_StartStop.Text = Resources.Start;
                b_ip_Delete.Enabled = false;
                b_ip_StartStop.Enabled= false;
            }
            else
            {
                String ServiceName = lb_ip_IPListenersAvailableOnThisServer.SelectedItem.ToString();
                foreach (IPListenerInfo ipl in _controller.IPListeners)
                {
                    if (ipl.ServiceName == ServiceName)
                    {
                        v_ip_ConnectString.Text = ipl.ConnectString;
                        v_ip_Port.Text = ipl.Port.ToString();
                        v_ip_CipherServer.Text = ipl.FLICWSServerURL + ipl.FLICWSService;
                        b_ip_StartStop.Text = (ServiceIsRunning(ipl.SC) ? Resources.Stop : Resources.Start);
                        b_ip_Delete.Enabled = true;
                        b_ip_StartStop.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first connection even while the box is unchecked, so ticking Database later
        /// takes effect at once with that connection chosen.
        /// </summary>
        private void setDatabaseEnabled()
        {
            lb_ip_ConnectStrings.Enabled = (cbUseDatabase.Checked);
            if (lb_ip_ConnectStrings.Items.Count > 0)
                lb_ip_ConnectStrings.SelectedIndex = 0;
        }

        private void setCipherEnabled()
        {
            flicServerLabel.Enabled = (cbUseCipher.Checked);
            flicServerURLEdit.Enabled = (cbUseCipher.Checked);
            flicUsernameLabel.Enabled = (cbUseCipher.Checked);
            flicUsernameEdit.Enabled = (cbUseCipher.Checked);
            flicPasswordLabel.Enabled = (cbUseCipher.Checked);
            flicPasswordEdit.Enabled = (cbUseCipher.Checked);
            b_cipherTest.Enabled = (cbUseCipher.Checked);
        }

        /// <summary>
        /// The database counts only when the box is ticked and a connection is selected, for
        /// example ticked but with an empty list gives false.
        /// </summary>
        private bool isDatabaseEnabled()
        {
            return ((cbUseDatabase.Checked) && (lb_ip_ConnectStrings.SelectedIndex != -1));
        }

        /// <summary>
        /// Requires the box ticked and the server, user name and password all non-blank after
        /// trimming; ParseCipherParams and the Add rule both depend on this result.
        /// </summary>
        private bool isCipherEnabled()
        {
            return ((cbUseCipher.Checked) &&
                    (!String.IsNullOrEmpty(flicServerURLEdit.Text.Trim())) &&
                    (!String.IsNullOrEmpty(flicUsernameEdit.Text.Trim())) &&
                    (!String.IsNullOrEmpty(flicPasswordEdit.Text.Trim())));

        }

        /// <summary>
        /// Add needs a non-blank port plus at least one of database or cipher; for example port
        /// 1700 with only a valid cipher enables it.
        /// </summary>
        private bool isAddEnabled()
        {
            return ((!String.IsNullOrEmpty(tb_ip_Port.Text.Trim())) &&
                    ((isDatabaseEnabled()) || (isCipherEnabled())));
        }

        private void setAddEnabled()
        {
            b_ip_Add.Enabled = isAddEnabled();
        }

        private void lb_ip_ConnectStrings_SelectedIndexChanged(object sender, EventArgs e)
        {
            setAddEnabled();
        }

        private void tb_ip_Port_TextChanged(object sender, EventArgs e)
        {
            setAddEnabled();
        }

        private void cbUseDatabase_CheckedChanged(object sender, EventArgs e)
        {
            setDatabaseEnabled();
           setAddEnabled();
        }

        private void cbUseCipher_CheckedChanged(object sender, EventArgs e)
        {
            setCipherEnabled();
            setAddEnabled();
        }

        private void flicAuthServerURLEdit_TextChanged(object sender, EventArgs e)
        {
            setAddEnabled();
            _cipherModifiedSinceTest = true;
        }

        /// <summary>
        /// Each edit to a cipher field recomputes Add and marks the settings as untested.
        /// </summary>
        private void flicServerURLEdit_TextChanged(object sender, EventArgs e)
        {
            setAddEnabled();
            _cipherModifiedSinceTest = true;
        }

        private void flicUsernameEdit_TextChanged(object sender, EventArgs e)
        {
            setAddEnabled();
            _cipherModifiedSinceTest = true;
        }

        private void flicPasswordEdit_TextChanged(object sender, EventArgs e)
        {
            setAddEnabled();
            _cipherModifiedSinceTest = true;
        }

        /// <summary>
        /// Stops the selected listener if it counts as running and otherwise starts it, then
        /// rebuilds the list, which selects the first listener again.
        /// </summary>
        private void b_ip_StartStop_Click(object sender, EventArgs e)
        {
            if (lb_ip_IPListenersAvailableOnThisServer.SelectedIndex == -1)
                return;
            String ServiceName = lb_ip_IPListenersAvailableOnThisServer.SelectedItem.ToString();

            foreach (IPListenerInfo ipl in _controller.IPListeners)
            {
                if (ipl.ServiceName == ServiceName)
                {
                    if (ServiceIsRunning(ipl.SC))
                    {
                        _controller.StopIPListener(ServiceName);
                    }
                    else
                    {
                        _controller.StartIPListener(ServiceName);
                    }
                }
            }
            UpdateServiceList();
        }

        /// <summary>
        /// Sends the same parsed endpoints and credentials that Add would use; only a reported
        /// success clears the untested flag, so a failed test keeps Add blocked for cipher
        /// listeners.
        /// </summary>
        private void b_cipherTest_Click(object sender, EventArgs e)
        {
            String CipherAuthServerURL = "";
            String CipherAuthService = "";
            String CipherDataServerURL = "";
            String CipherDataService = "";
            if (!ParseCipherParams(flicServerURLEdit.Text, out CipherAuthServerURL, out CipherAuthService, out CipherDataServerURL, out CipherDataService))
                return;

            if (_controller.TestCipher(CipherAuthServerURL, CipherAuthService, flicUsernameEdit.Text, flicPasswordEdit.Text, CipherDataServerURL, CipherDataService))
            {
                MessageBox.Show(Resources.CipherContactGood);
                _cipherModifiedSinceTest = false;
            }
            else
                MessageBox.Show(Resources.CipherContactBad);
        }
        /// <summary>
        /// Chooses the SQL Server or Oracle creation call from the type combo, with full
        /// population; any exception is logged and its message is shown, and success shows a
        /// confirmation.
        /// </summary>
        private void b_d_Create_Click(object sender, EventArgs e)
        {
            try
            {
                DatabaseManagement dm = new DatabaseManagement();
                if (cb_d_DatabaseType.SelectedItem.ToString() == _MSSQLServer)
                {
                    dm.CreateSQLServerDatabase(tb_d_ServerLocation.Text.Trim(), tb_d_AdminUserName.Text.Trim(), tb_d_AdminUserPassword.Text.Trim(),
                        tb_d_DatabaseUserName.Text.Trim(), tb_d_DatabaseUserPassword.Text.Trim(), tb_d_DatabaseName.Text.Trim(), Populate.FULL);
                }
                else
                {
                    dm.CreateOracleDatabase(tb_d_ServerLocation.Text.Trim(), tb_d_AdminUserName.Text.Trim(), tb_d_AdminUserPassword.Text.Trim(),
                        tb_d_DatabaseUserName.Text.Trim(), tb_d_DatabaseUserPassword.Text.Trim(), tb_d_DatabaseUserName.Text.Trim(), Populate.FULL);
                }
                MessageBox.Show(Resources.DatabaseCreatedSuccessfully);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                MessageBox.Show(ex.Message);
            }
        }
        private void b_d_Clear_Click(object sender, EventArgs e)
        {
            tb_d_AdminUserName.Text = "";
            tb_d_AdminUserPassword.Text = "";
            tb_d_DatabaseName.Text = "";
            tb_d_DatabaseUserName.Text = "";
            tb_d_DatabaseUserPassword.Text = "";
            tb_d_ServerLocation.Text = "";
        }

        private void cb_d_DatabaseType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_d_DatabaseType.SelectedIndex == -1)
                return;
            tb_d_DatabaseName.Enabled=cb_d_DatabaseType.SelectedItem.ToString()==_MSSQLServer;
        }

        /// <summary>
        /// Create needs the server location, both user names and both passwords non-blank; the
        /// database name is also required for MSSQLServer, and no selected type disables the
        /// button. Each text box's TextChanged handler calls this.
        /// </summary>
        private void EnableCreateDatabase()
        {
            bool result =   (!String.IsNullOrEmpty(tb_d_AdminUserName.Text.Trim())) &&
                            (!String.IsNullOrEmpty(tb_d_AdminUserPassword.Text.Trim())) &&
                            (!String.IsNullOrEmpty(tb_d_DatabaseUserName.Text.Trim())) &&
                            (!String.IsNullOrEmpty(tb_d_DatabaseUserPassword.Text.Trim())) &&
                            (!String.IsNullOrEmpty(tb_d_ServerLocation.Text.Trim()));
            if (cb_d_DatabaseType.SelectedIndex == -1)
                result = false;
            else if (cb_d_DatabaseType.SelectedItem.ToString()==_MSSQLServer)
                result = result && (!String.IsNullOrEmpty(tb_d_DatabaseName.Text.Trim()));
            b_d_Create.Enabled = result;
        }

        private void tb_d_ServerLocation_TextChanged(object sender, EventArgs e)
        {
            EnableCreateDatabase();
        }

        private void tb_d_AdminUserName_TextChanged(object sender, EventArgs e)
        {
            EnableCreateDatabase();
        }

        private void tb_d_AdminUserPassword_TextChanged(object sender, EventArgs e)
        {
            EnableCreateDatabase();
        }

        private void tb_d_DatabaseName_TextChanged(object sender, EventArgs e)
        {
            EnableCreateDatabase();
        }

        private void tb_d_DatabaseUserName_TextChanged(object sender, EventArgs e)
        {
            EnableCreateDatabase();
        }

        private void tb_d_DatabaseUserPassword_TextChanged(object sender, EventArgs e)
        {
            EnableCreateDatabase();
        }

        /// <summary>
        /// Builds one grid row whose cells follow the constructor's column order. Index 0 means no
        /// service exists yet, so the number cell stays blank, and it is read-only because the
        /// number comes from the created service name.
        /// </summary>
        private int AddAlarmsRow(int index, string smtpAddress, string user, string password, string fromMail, string name, string database)
        {
            DataGridViewRow row = new DataGridViewRow();

            DataGridViewCell cellData = new DataGridViewTextBoxCell();
            if (index != 0)
                cellData.Value = index.ToString();
            row.Cells.Add(cellData);
            cellData.ReadOnly = true;

            cellData = new DataGridViewTextBoxCell();
            cellData.Value = smtpAddress;
            row.Cells.Add(cellData);

            cellData = new DataGridViewTextBoxCell();
            cellData.Value = user;
            row.Cells.Add(cellData);

            cellData = new DataGridViewTextBoxCell();
            cellData.Value = password;
            row.Cells.Add(cellData);

            cellData = new DataGridViewTextBoxCell();
            cellData.Value = fromMail;
            row.Cells.Add(cellData);

            cellData = new DataGridViewTextBoxCell();
            cellData.Value = name;
            row.Cells.Add(cellData);

            // Database choices are the ConnInfo entries shown by DatabaseName with Connection as
            // the value, followed by the sentinel; if assigning the stored value throws, the cell
            // falls back to the sentinel.
            DataGridViewComboBoxCell cbData = new DataGridViewComboBoxCell();
            foreach (ConnInfo ci in _controller.Databases)
                cbData.Items.Add(ci);
            cbData.DisplayMember = "DatabaseName";
            cbData.ValueMember = "Connection";
            cbData.Items.Add(_unknown);
            try
            {
                cbData.Value = database;
            }
            catch (Exception)
            {
                cbData.Value = _unknown;
            }
            cbData.ReadOnly = false;
            row.Cells.Add(cbData);
            int newIndex = dgv_as_GridView.Rows.Add(row);
            // Column sizing is applied again after each added row: the number column is fixed at
            // 20 pixels and the database column fills the remaining width.
            dgv_as_GridView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dgv_as_GridView.Columns[0].Width = 20;
            dgv_as_GridView.Columns[6].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            return newIndex;
        }

        /// <summary>
        /// Reads the cells by position and converts null values to empty strings; a blank number
        /// cell gives index 0. The database field is the combo's value, which is a Connection
        /// string. It returns false only for a null row.
        /// </summary>
        private bool GetAlarmsRowFields(DataGridViewRow row, out int index, out string smtpAddress, out string user, out string password, out string fromMail,
                                        out string name, out string database)
        {
            index = 0;
            smtpAddress = "";
            user = "";
            password = "";
            fromMail = "";
            name = "";
            database = "";
            if (row == null) return false;
            String indexStr = Convert.ToString(row.Cells[0].Value);
            if (String.IsNullOrEmpty(indexStr))
                index = 0;
            else
                index = Convert.ToInt32(indexStr);
            smtpAddress = Convert.ToString(row.Cells[1].Value);
            user = Convert.ToString(row.Cells[2].Value);
            password = Convert.ToString(row.Cells[3].Value);
            fromMail = Convert.ToString(row.Cells[4].Value);
            name = Convert.ToString(row.Cells[5].Value);
            database = Convert.ToString(row.Cells[6].Value);
            return true;
        }

        private void dgv_as_GridView_SelectionChanged(object sender, EventArgs e)
        {
            EnableAlarmsStartStop();
            b_as_Delete.Enabled = dgv_as_GridView.SelectedRows.Count > 0;
        }

        /// <summary>
        /// The new row has index 0 and the sentinel database, so Start/Stop stays disabled until
        /// every field is filled and a real database is chosen.
        /// </summary>
        private void b_as_Add_Click(object sender, EventArgs e)
        {
            int newIndex = AddAlarmsRow(0, "", "", "", "", "", _unknown.Connection);
            dgv_as_GridView.Rows[newIndex].Selected = true;
        }

        private void b_as_Delete_Click(object sender, EventArgs e)
        {
            if (dgv_as_GridView.SelectedRows.Count == 0) return;
            int index;
            string smtpAddress;
            string user;
            string password;
            string fromMail;
            string name;
            string database;
            GetAlarmsRowFields(dgv_as_GridView.SelectedRows[0], out index, out smtpAddress, out user, out password, out fromMail, out name, out database);
            // Rows with index 0 were never created as services, so they are only removed from the
            // grid; other rows are first deleted through the controller.
            if (index != 0)
                _controller.DeleteAlarmsServer(index);
            dgv_as_GridView.Rows.Remove(dgv_as_GridView.SelectedRows[0]);
        }

        /// <summary>
        /// Looks up the first alarms server with a matching index; index 0 or no match counts as
        /// not running.
        /// </summary>
        private bool AlarmsServerRunning(int index)
        {
            if (index == 0) return false;
            List<AlarmsServerInfo> als = _controller.AlarmsServers.Where(al => al.Index == index).ToList();

            if (als.Count == 0) return false;
            return ServiceIsRunning(als[0].SC);
        }

        /// <summary>
        /// An alarms server counts as existing only when a matching entry has a non-null service
        /// controller.
        /// </summary>
        private bool AlarmsServerExists(int index)
        {
            if (index == 0) return false;
            List<AlarmsServerInfo> als = _controller.AlarmsServers.Where(al => al.Index == index).ToList();

            if (als.Count == 0) return false;
            return (als[0].SC != null);
        }

        private void EnableAlarmsStartStop()
        {
            if (dgv_as_GridView.SelectedRows.Count == 0)
            {
                b_as_StartStop.Enabled = false;
                return;
            }
            int index;
            string smtpAddress;
            string user;
            string password;
            string fromMail;
            string name;
            string database;
            GetAlarmsRowFields(dgv_as_GridView.SelectedRows[0], out index, out smtpAddress, out user, out password, out fromMail, out name, out database);
            // Mirrors the checks in b_as_StartStop_Click: every text field must be non-empty and
            // the database must not be the sentinel.
            b_as_StartStop.Enabled = (!String.IsNullOrEmpty(smtpAddress) && !String.IsNullOrEmpty(user) && !String.IsNullOrEmpty(password)
                                    && !String.IsNullOrEmpty(fromMail) && !String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(database) && !database.Equals(_unknown.Connection));
            b_as_StartStop.Text = (AlarmsServerRunning(index) ? Resources.Stop : Resources.Start);
        }

        /// <summary>
        /// Applies the row's current values by rebuilding the service: if a service exists, its
        /// running state is recorded, it is stopped if running, and then it is deleted; a new one
        /// is then created. It is started only if it was not running, so a running server ends up
        /// recreated but stopped, while a stopped or new one ends up started with the edited
        /// settings.
        /// </summary>
        private void b_as_StartStop_Click(object sender, EventArgs e)
        {
            if (dgv_as_GridView.SelectedRows.Count == 0) return;
            try
            {
                int index;
                string smtpAddress;
                string user;
                string password;
                string fromMail;
                string name;
                string database;
                GetAlarmsRowFields(dgv_as_GridView.SelectedRows[0], out index, out smtpAddress, out user, out password, out fromMail, out name, out database);
                if (String.IsNullOrEmpty(smtpAddress) || String.IsNullOrEmpty(user) || String.IsNullOrEmpty(password)
                                    || String.IsNullOrEmpty(fromMail) || String.IsNullOrEmpty(name) || String.IsNullOrEmpty(database) || database.Equals(_unknown.Connection))
                {
                    MessageBox.Show(Resources.InvalidParameters);
                    return;
                }

                String service;
                bool running = false;
                if (AlarmsServerExists(index))
                {
                    running = _controller.AlarmServerIsRunning(index);
                    if (running)
                        _controller.StopAlarmsServer(index);
                    _controller.DeleteAlarmsServer(index);
                }
                _controller.CreateAlarmsServer(index, smtpAddress, user, password, fromMail, name, database, out service);
                // The created service name is split on dots and its second part taken as the
                // number, so a name of the form prefix.3 starts alarms server 3 and writes 3 into
                // the row's number cell.
                if (!running)
                    _controller.StartAlarmsServer(Convert.ToInt32(service.Split('.')[1]));
                dgv_as_GridView.SelectedRows[0].Cells[0].Value = Convert.ToInt32(service.Split('.')[1]);
                UpdateServiceList();
                EnableAlarmsStartStop();
            }
            catch (Exception ex)
            {
                // Any failure during the rebuild, including a service name without a numeric
                // second part, lands here and leaves the grid as it was before the refresh.
                MessageBox.Show("The alarms server could not be modified.");
                Logger.LogError(ex);
            }
        }

        private void dgv_as_GridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            EnableAlarmsStartStop();
        }

        /// <summary>
        /// The help file is looked up beside the running executable; F1 and the Help button open
        /// the same file.
        /// </summary>
        private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            String path = Path.GetDirectoryName(Application.ExecutablePath);
            String file = path + Path.DirectorySeparatorChar + "FLServerCnfg.chm";
            Help.ShowHelp(this, file);
        }

        private void bHelp_Click(object sender, EventArgs e)
        {
            String path = Path.GetDirectoryName(Application.ExecutablePath);
            String file = path + Path.DirectorySeparatorChar + "FLServerCnfg.chm";
            Help.ShowHelp(this, file);
        }

        /// <summary>
        /// Handling this event with an empty body keeps the grid from showing its default error
        /// dialog, for example when a combo cell holds a value missing from its items.
        /// </summary>
        private void dgv_as_GridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
    }
}
