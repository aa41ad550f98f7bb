/*
 * A user control that lists the databases held in a DatabaseConfig, lets the user pick one, add a
 * database file, import a configuration list or delete a local entry, and then checks that choice
 * before it is opened. The combo box holds only display names, so m_dbComboToModelMap records, for
 * each combo row, the index of that database in m_model.Databases, and every lookup goes through
 * that map. Construction runs InitializeComponent, then Init to fill the list, then the saved
 * default selection. A host dialog calls ValidateEntry, which opens the database, checks its
 * version and sets Role, before it reads SelectedDatabase, UserName, Password and Role.
 */
using System;
using System.Windows.Forms;

using Utility;
using LorsaNor;


namespace DatabaseForm
{
    //------------------------------------
    // class OpenDatabaseForm
    //-----------------------------------
    // Implements an open database form.
    //------------------------------------
    public class OpenDatabaseForm : UserControl
    {
        // enum ENUM_DB_VERSION_SUPPORT
        public enum ENUM_DB_VERSION_SUPPORT
        {
            /// <summary>
            /// Accepts only databases whose version from VerifyVersion lies within
            /// MIN_CONVERTIBLE_VERSION..MAX_CONVERTIBLE_VERSION.
            /// </summary>
            CONVERTIBLE_VERSION = 0,
            /// <summary>
            /// Accepts only databases for which db.VerifyVersion returns true.
            /// </summary>
            SUPPORTED_VERSION,
            /// <summary>
            /// Skips every version check in ValidateEntry.
            /// </summary>
            ANY_VERSION,
        };

        #region fields
        // min and max database version for database to be convertible
        private const int MIN_CONVERTIBLE_VERSION = 8;
        /// <summary>
        /// Both bounds are inclusive: versions 8, 9 and 10 pass, while 7 or 11 is rejected.
        /// </summary>
        private const int MAX_CONVERTIBLE_VERSION = 10;
       
        private DatabaseConfig        m_model;
        private ENUM_ROLE_EX          m_role;
        /// <summary>
        /// Row i of databaseComboBox maps to m_dbComboToModelMap[i], an index into
        /// m_model.Databases; the map must be cleared and appended in step with the combo items or
        /// lookups return the wrong database.
        /// </summary>
        private System.Collections.Generic.List< Int32> m_dbComboToModelMap;
        private ENUM_DB_VERSION_SUPPORT m_requiredVersionSupport;
        /// <summary>
        /// Index of the last row passed to SetSelectedDatabase, reset to -1 by ClearSelections; the
        /// credentials are cleared only when a different row is chosen.
        /// </summary>
        private int                   m_lastValidSelection;
        /// <summary>
        /// Filled by GetVersionNumbers during ValidateEntry and stays 0 until that runs.
        /// </summary>
        private Int16                 _actualDatabaseVersion;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox databaseComboBox;
        private System.Windows.Forms.Button openFileButton;
        private System.Windows.Forms.Button configureListButton;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.TextBox userNameTextBox;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ToolTip toolTipDBSelection;
        #endregion

        #region properties
        public Int16 ActualDatabaseVersion
        {
            get { return _actualDatabaseVersion; }
        }

        /// <summary>
        /// Optional button owned by the host; it may be null, and it is enabled or disabled with
        /// the selection.
        /// </summary>
        public System.Windows.Forms.Button OKButton
        {
            get;
            set;
        }

        #endregion

        #region public methods
        // Constructor
        public OpenDatabaseForm
        (
            DatabaseConfig         databaseManager,
            ENUM_DB_VERSION_SUPPORT reqSupport,
            System.Windows.Forms.Button    okButton
        )
        {
            // The two-argument overload passes a null OK button.
            m_requiredVersionSupport = reqSupport;
            this.OKButton            = okButton;
            InitForm( databaseManager );
        }

        // Constructor
        public OpenDatabaseForm
        (
            DatabaseConfig         databaseManager,
            ENUM_DB_VERSION_SUPPORT reqSupport
        ) : this( databaseManager, reqSupport, null )
        {
        }

        // Constructor
        public OpenDatabaseForm
        (
            DatabaseConfig        databaseManager,
            System.Windows.Forms.Button   okButton
        )
        {
            // Without an explicit level, the form requires a convertible version.
            m_requiredVersionSupport = ENUM_DB_VERSION_SUPPORT.CONVERTIBLE_VERSION;
            this.OKButton = okButton;
            InitForm( databaseManager );
        }

        /// <summary>
        /// The map must exist before Init calls AddSelection, and the controls must exist before
        /// Init fills them; the registry default runs last so it overrides Init's choice of the
        /// first row.
        /// </summary>
        void InitForm(DatabaseConfig databaseManager)
        {
            m_model       = databaseManager;
            m_role        = ENUM_ROLE_EX.ROLE_UNKNOWN;
            m_dbComboToModelMap = new System.Collections.Generic.List<Int32>();

            InitializeComponent();

            // Importing a configuration list is offered only when the model has server databases
            // enabled.
            if ( !databaseManager.ServerDBsEnabled )
                configureListButton.Enabled = false;

            Init();
            InitializeDefaultSelection();
        }

        private void helpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the event handled keeps the help request from also reaching parent controls.
            hlpevent.Handled = true;
            ShowHelp();
        }

        public void ShowHelp()
        {
            // Opens a fixed topic in the help file that GetName returns.
            Help.ShowHelp
            (
                this,
                TelnovexHelpFile.GetName(),
                "aa1006352.htm"
            );
        }

        // Returns selected database from list.
        public IDatabaseInfo SelectedDatabase
        {
            get
            {
                IDatabaseInfo dbInfo = null;

                // Reading this property can have side effects: when no row is selected but text
                // has been typed, that text is treated as a file name, added, selected and saved
                // before the lookup.
                if ( databaseComboBox.SelectedIndex >= 0 )
                {
                    dbInfo = m_model.Databases[m_dbComboToModelMap[databaseComboBox.SelectedIndex]];
                }
                else
                if ( databaseComboBox.Text.Length > 0 )
                {
                    // AddFileDatabase selects the new or matching row, so SelectedIndex is valid
                    // for the map lookup on the next line.
                    AddFileDatabase( databaseComboBox.Text );
                    dbInfo = m_model.Databases[m_dbComboToModelMap[databaseComboBox.SelectedIndex]];
                }

                return dbInfo;
            }
        }

        // Returns user's role for selected database.
        public ENUM_ROLE_EX Role
        {
            get
            {
                return m_role;
            }
        }

        // Returns entered user name.
        public string UserName
        {
            get
            {
                return userNameTextBox.Text;
            }
            set
            {
                userNameTextBox.Text = value;
            }
        }

        // Returns entered password.
        public string Password
        {
            get
            {
                return passwordTextBox.Text;
            }
            set
            {
                passwordTextBox.Text = value;
            }
        }
        #endregion

        #region event processing

        #region protected methods
        /// <summary>
        /// Lets subclasses reach the shared dialog that both file buttons reconfigure before each
        /// use.
        /// </summary>
        protected OpenFileDialog GetOpenFileDialog()
        {
            return openFileDialog;
        }
        #endregion

        /// <summary>
        /// Rebuilds the list from the model, in model order, keeping only usable entries; for
        /// example, a model of [x.zip file, B, C] gives rows [B, C] and a map of [1, 2]. Import and
        /// delete call this as well, so afterwards the selection returns to the first row.
        /// </summary>
        void Init()
        {
            ClearSelections();

            foreach( IDatabaseInfo dbInfo in m_model.Databases )
            {
                if ( IsDatabaseUsable(dbInfo) )
                {
                    this.AddSelection( dbInfo );
                }
            }

            if ( databaseComboBox.Items.Count > 0 )
            {
                // The drop-down is widened to fit the added names.
                ComboBoxUtil.UpdateComboBoxDropDownWidth(databaseComboBox);
                SetSelectedDatabase( 0 );
            }
            else
            {
                // Display blank entry.
                SetSelectedDatabase( -1 );
            }
        }

        // OnOpenFileButton [Click]
        // Process the open file button click.
        protected virtual void OnOpenFileButtonClick(Object sender, EventArgs e)
        {
            // The filter is reset on each click because the configuration-list button shares this
            // dialog with a different filter.
            openFileDialog.Filter          = DatabaseForm.Properties.Resources.DatabaseFileFilters;
            openFileDialog.Multiselect     = false;
            openFileDialog.CheckFileExists = true;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                AddFileDatabase(openFileDialog.FileName);
            }
        }

        // OnDatabaseComboBox [SelectionChangeCommitted]
        // Process the database combo box selection change.
        private void OnDatabaseComboBoxSelectionChangeCommitted(Object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only for user changes, so programmatic SelectedIndex
            // writes elsewhere do not loop back here.
            SetSelectedDatabase(databaseComboBox.SelectedIndex);
         }

        // OnConfigureListButton [Click]
        // Process the configure list file button click.
        private void OnConfigureListButtonClick(Object sender, EventArgs e)
        {
            openFileDialog.Filter          = DatabaseForm.Properties.Resources.ConfigFileFilters;
            openFileDialog.Multiselect     = false;
            openFileDialog.CheckFileExists = true;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The list is rebuilt from the imported model before it is saved.
                m_model.ImportConfigFile(openFileDialog.FileName);
                Init();

                m_model.SaveDatabases();
            }
        }

        // OnDelete [Click]
        // Delete the selected database.
        private void OnDelete(Object sender, EventArgs e)
        {
            // Only file databases can reach this handler, because DetermineButtonsState enables
            // Delete for them alone; nothing changes unless RemoveLocalDatabase returns true.
            IDatabaseInfo dbInfo = SelectedDatabase;

            if (m_model.RemoveLocalDatabase(dbInfo))
            {
                Init();
                m_model.SaveDatabases();
            }
        }

        /// <summary>
        /// Returns true only when a database is chosen and opens, its version meets
        /// m_requiredVersionSupport, and either the credentials check out (server) or it is a file
        /// database; m_role is set on every path, and any exception is reported as a connection
        /// failure.
        /// </summary>
        public virtual bool ValidateEntry()
        {
            if (SelectedDatabase == null)
            {
                MessageBox.Show(DatabaseForm.Properties.Resources.MustSelectDatabase);
                m_role = ENUM_ROLE_EX.ROLE_UNKNOWN;
                return false;
            }

            try
            {
                // Check the DB's version.
                Database db = new Database(SelectedDatabase.ConnectionString);
                db.Open();
                if(!db.IsOpen)
                {
                    m_role = ENUM_ROLE_EX.ROLE_UNKNOWN;
                    return false;
                }

                short deviceSetMajorVersion = 0;
                bool isValid = false;
                CDatabases  dbTests = new CDatabases(db.Connection);
                // Runs for every support level, so ActualDatabaseVersion is filled even under
                // ANY_VERSION.
                dbTests.GetVersionNumbers(null, 
                                          ref _actualDatabaseVersion,
                                          ref deviceSetMajorVersion,
                                          ref isValid);

                if (m_requiredVersionSupport != ENUM_DB_VERSION_SUPPORT.ANY_VERSION)
                {
                    short actualVersion = 0;
                    // The range check below uses the version from VerifyVersion, not
                    // _actualDatabaseVersion.
                    bool  verSupported = db.VerifyVersion(out actualVersion);
                    switch (m_requiredVersionSupport)
                    {
                        case ENUM_DB_VERSION_SUPPORT.CONVERTIBLE_VERSION:
                        {
                            // For example, VerifyVersion reporting 9 passes this check, while 11
                            // shows the invalid-version message and returns false.
                            if (actualVersion < MIN_CONVERTIBLE_VERSION ||
                                actualVersion > MAX_CONVERTIBLE_VERSION)
                            {
                                MessageBox.Show(DatabaseForm.Properties.Resources.InvalidDatabaseVersion);
                                db.Close();
                                return false;
                            }
                            break;
                        }

                        case ENUM_DB_VERSION_SUPPORT.SUPPORTED_VERSION:
                        {
                          if ( !verSupported )
                          {
                              MessageBox.Show(DatabaseForm.Properties.Resources.InvalidDatabaseVersion);
                              db.Close();
                              return false;
                          }
                          break;
                        }

                        // Cannot be reached with the current enum, since ANY_VERSION is excluded
                        // above.
                        default:
                        {
                            // unrecognized enum!
                            System.Diagnostics.Debug.Assert(false);
                            db.Close();
                            return false;
                        }
                    }
                }
                
                CUsers usersClass = new CUsers(db.Connection);
                // Server databases require a valid user name and password; file databases are
                // given ROLE_FIELD_HAND with no credentials, matching the text boxes that are
                // disabled for them.
                if ( !SelectedDatabase.IsFileDatabase )
                {
                    if ( usersClass.IsValidUser( null, UserName, Password ) )
                    {
                        usersClass.GetUserRole( null,
                                                UserName, 
                                                ref m_role);
                    }
                    else
                    {
                        MessageBox.Show(DatabaseForm.Properties.Resources.InvalidUsernamePassword);
                        db.Close();
                        return false;
                    }
                }
                else
                {
                    m_role = ENUM_ROLE_EX.ROLE_FIELD_HAND;
                }
                db.Close();
            }
            catch
            {
                // Any failure in opening or querying ends up here, and the role is reset so a
                // stale role from an earlier check is not reported.
                MessageBox.Show(DatabaseForm.Properties.Resources.FailedToConnectToServer);
                m_role = ENUM_ROLE_EX.ROLE_UNKNOWN;
                return false;
            }

            return true;
        }

        #endregion

        #region protected methods

        // AddFileDatabase
        // Given a file reference, add it and select it.
        protected void AddFileDatabase(string fileName)
        {
            // An entry whose display name is already listed is selected rather than added again,
            // and the model list is saved on every call.
            IDatabaseInfo dbInfo = m_model.RetrieveLocalDatabase(fileName);

            int index = databaseComboBox.Items.IndexOf( dbInfo.Name );
            if ( index < 0 )
            {
                index = AddSelection( dbInfo );
                ComboBoxUtil.UpdateComboBoxDropDownWidth(databaseComboBox);
            }
               
            SetSelectedDatabase( index );

            m_model.SaveDatabases();
        }

        #endregion

        #region private methods
 
        // DetermineButtonsState
        // Determine which buttons can be enabled and enable/disable them accordingly.
        private void DetermineButtonsState()
        {
            // Relies on a valid selection, because SetSelectedDatabase calls this only after
            // setting SelectedIndex to a non-negative row.
            userNameTextBox.Enabled = !SelectedDatabase.IsFileDatabase;
            passwordTextBox.Enabled = !SelectedDatabase.IsFileDatabase;
            deleteButton.Enabled    = SelectedDatabase.IsFileDatabase;

            if ( OKButton != null ) 
                OKButton.Enabled = true;
        }

        // DisableButtons
        // Disable all state-sensitive buttons.
        private void DisableButtons()
        {
            // Used when nothing is selected, so OK cannot be pressed on an empty choice.
            userNameTextBox.Enabled = false;
            passwordTextBox.Enabled = false;
            deleteButton.Enabled    = false;

            if ( OKButton != null ) 
                OKButton.Enabled = false;
        }


        virtual protected bool IsDatabaseUsable( IDatabaseInfo databaseInfo )
        {
            bool usable = true;

            // Hides file databases whose connection string ends in a .zip extension in any case,
            // for example "backup.Zip"; subclasses can override this rule.
            if ( databaseInfo.IsFileDatabase &&             
                 System.IO.Path.GetExtension(databaseInfo.ConnectionString).ToUpper().Equals(".ZIP") )
            {
                usable = false;
            }

            return usable;
        }

        // ClearSelections
        // Empty the combo box, so we don't have stale info in memory.
        private void ClearSelections()
        {
            // The combo items, the map and the last selection are reset together so they stay
            // aligned.
            databaseComboBox.Items.Clear();
            m_lastValidSelection = -1;
            m_dbComboToModelMap.Clear();
        }

        // AddSelection
        // Wrapper for combo box "add" function.  Added for clarity, error
        // handling is not done.
        private int AddSelection( IDatabaseInfo databaseInfo )
        {
            // Items.Add returns the new row index, and the map is appended in the same step so
            // that row and map entry keep the same position.
            int index = databaseComboBox.Items.Add( databaseInfo.Name );

            m_dbComboToModelMap.Add( m_model.Databases.IndexOf( databaseInfo ) );

            return index;
        }

        // SetSelectedDatabase
        // Wrapper for combo box selection function. Added for clarity,
        // error handling is not done
        private void SetSelectedDatabase( int selection )
        {
            // A non-negative row is selected, shown in full in the tooltip, and enables the
            // controls; a negative value leaves a blank entry with the credentials cleared and the
            // controls disabled.
            if ( selection >= 0 )
            {
                databaseComboBox.SelectedIndex = selection;
                this.toolTipDBSelection.SetToolTip( databaseComboBox, 
                    databaseComboBox.Items[databaseComboBox.SelectedIndex].ToString() );

                DetermineButtonsState();

                // Choosing the same row again keeps what the user already typed in the user name
                // and password boxes.
                if ( m_lastValidSelection != selection )
                {
                    userNameTextBox.Text = "";
                    passwordTextBox.Text = "";
                    m_lastValidSelection = selection;
                }
            }
            else
            {
                userNameTextBox.Text = "";
                passwordTextBox.Text = "";
                DisableButtons();
            }
        }

        private void InitializeDefaultSelection()
        {
            // An empty setting means no database is preselected, so the first row chosen by Init
            // stays selected.
            string databasePath = Utility.Registry.GetSettingsString( "MainDatabasePath", string.Empty );

            if ( databasePath != null && databasePath != string.Empty )
            {
                IDatabaseInfo database = m_model.GetDatabaseByConnectionString( databasePath );
                if ( database != null )
                {
                    // If the saved database was filtered out by IsDatabaseUsable, IndexOf returns
                    // -1 and the selection is cleared.
                    int selection = databaseComboBox.Items.IndexOf( database.Name );
                    SetSelectedDatabase( selection );
                }
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the tooltip through the components container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; the labels and group box are locals, and their text and position come
        /// from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenDatabaseForm));
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.userNameTextBox = new System.Windows.Forms.TextBox();
            this.databaseComboBox = new System.Windows.Forms.ComboBox();
            this.openFileButton = new System.Windows.Forms.Button();
            this.configureListButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolTipDBSelection = new System.Windows.Forms.ToolTip(this.components);
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.GroupBox groupBox1;
            groupBox1 = new System.Windows.Forms.GroupBox();
            label1 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(this.passwordTextBox);
            groupBox1.Controls.Add(this.userNameTextBox);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // passwordTextBox
            // 
            resources.ApplyResources(this.passwordTextBox, "passwordTextBox");
            this.passwordTextBox.Name = "passwordTextBox";
            // 
            // userNameTextBox
            // 
            resources.ApplyResources(this.userNameTextBox, "userNameTextBox");
            this.userNameTextBox.Name = "userNameTextBox";
            // 
            // databaseComboBox
            // 
            resources.ApplyResources(this.databaseComboBox, "databaseComboBox");
            this.databaseComboBox.FormattingEnabled = true;
            this.databaseComboBox.Name = "databaseComboBox";
            this.databaseComboBox.SelectionChangeCommitted += new System.EventHandler(this.OnDatabaseComboBoxSelectionChangeCommitted);
            // 
            // openFileButton
            // 
            resources.ApplyResources(this.openFileButton, "openFileButton");
            this.openFileButton.Name = "openFileButton";
            this.openFileButton.UseVisualStyleBackColor = true;
            this.openFileButton.Click += new System.EventHandler(this.OnOpenFileButtonClick);
            // 
            // configureListButton
            // 
            resources.ApplyResources(this.configureListButton, "configureListButton");
            this.configureListButton.Name = "configureListButton";
            this.configureListButton.UseVisualStyleBackColor = true;
            this.configureListButton.Click += new System.EventHandler(this.OnConfigureListButtonClick);
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.OnDelete);
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // toolTipDBSelection
            // 
            this.toolTipDBSelection.ShowAlways = true;
            // 
            // OpenDatabaseForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.configureListButton);
            this.Controls.Add(this.openFileButton);
            this.Controls.Add(this.databaseComboBox);
            this.Controls.Add(label1);
            this.MinimumSize = new System.Drawing.Size(504, 263);
            this.Name = "OpenDatabaseForm";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.helpRequested);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    
    }
}
