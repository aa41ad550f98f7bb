using Telnovex.UI;

namespace FLServerCnfg2
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bHelp = new System.Windows.Forms.Button();
            this.bOk = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.tabDatabase = new System.Windows.Forms.TabPage();
            this.b_d_Clear = new System.Windows.Forms.Button();
            this.b_d_Create = new System.Windows.Forms.Button();
            this.tb_d_DatabaseUserPassword = new System.Windows.Forms.TextBox();
            this.tb_d_DatabaseUserName = new System.Windows.Forms.TextBox();
            this.tb_d_DatabaseName = new System.Windows.Forms.TextBox();
            this.tb_d_AdminUserName = new System.Windows.Forms.TextBox();
            this.tb_d_ServerLocation = new System.Windows.Forms.TextBox();
            this.tb_d_AdminUserPassword = new System.Windows.Forms.TextBox();
            this.cb_d_DatabaseType = new System.Windows.Forms.ComboBox();
            this.l_d_DatabaseUserPassword = new System.Windows.Forms.Label();
            this.l_d_DatabaseUserName = new System.Windows.Forms.Label();
            this.l_d_DatabaseName = new System.Windows.Forms.Label();
            this.l_d_AdminUserPassword = new System.Windows.Forms.Label();
            this.l_d_AdminUserName = new System.Windows.Forms.Label();
            this.l_d_ServerLocation = new System.Windows.Forms.Label();
            this.l_d_DatabaseType = new System.Windows.Forms.Label();
            this.tabAlarmsServer = new System.Windows.Forms.TabPage();
            this.dgv_as_GridView = new System.Windows.Forms.DataGridView();
            this.b_as_StartStop = new System.Windows.Forms.Button();
            this.b_as_Delete = new System.Windows.Forms.Button();
            this.b_as_Add = new System.Windows.Forms.Button();
            this.tabIPListener = new System.Windows.Forms.TabPage();
            this.v_ip_CipherServer = new System.Windows.Forms.Label();
            this.l_ip_CipherServer = new System.Windows.Forms.Label();
            this.g_ip_Configure = new System.Windows.Forms.GroupBox();
            this.cbUseCipher = new System.Windows.Forms.CheckBox();
            this.cbUseDatabase = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.flicServerURLEdit = new System.Windows.Forms.TextBox();
            this.flicServerLabel = new System.Windows.Forms.Label();
            this.flicPasswordEdit = new System.Windows.Forms.TextBox();
            this.flicPasswordLabel = new System.Windows.Forms.Label();
            this.flicUsernameEdit = new System.Windows.Forms.TextBox();
            this.flicUsernameLabel = new System.Windows.Forms.Label();
            this.tb_ip_Port = new NumericTextBox();
            this.l_ip_Port2 = new System.Windows.Forms.Label();
            this.lb_ip_ConnectStrings = new System.Windows.Forms.ListBox();
            this.b_ip_Add = new System.Windows.Forms.Button();
            this.b_ip_Delete = new System.Windows.Forms.Button();
            this.b_ip_StartStop = new System.Windows.Forms.Button();
            this.v_ip_Port = new System.Windows.Forms.Label();
            this.v_ip_ConnectString = new System.Windows.Forms.Label();
            this.l_ip_Port = new System.Windows.Forms.Label();
            this.l_ip_ConnectString = new System.Windows.Forms.Label();
            this.lb_ip_IPListenersAvailableOnThisServer = new System.Windows.Forms.ListBox();
            this.l_ip_IPListenersAvailableOnThisServer = new System.Windows.Forms.Label();
            this.tabDatabaseConnection = new System.Windows.Forms.TabPage();
            this.b_dc_Open = new System.Windows.Forms.Button();
            this.b_dc_Save = new System.Windows.Forms.Button();
            this.lb_dc_ServerDatabases = new System.Windows.Forms.ListBox();
            this.l_dc_ServerDatabases = new System.Windows.Forms.Label();
            this.g_dc_DatabaseConnectionProperties = new System.Windows.Forms.GroupBox();
            this.b_dc_DeleteEntry = new System.Windows.Forms.Button();
            this.b_dc_SaveEntry = new System.Windows.Forms.Button();
            this.tb_dc_DatabaseName = new System.Windows.Forms.TextBox();
            this.tb_dc_ServerLocation = new System.Windows.Forms.TextBox();
            this.cb_dc_DatabaseType = new System.Windows.Forms.ComboBox();
            this.tb_dc_Password = new System.Windows.Forms.TextBox();
            this.l_dc_DatabaseName = new System.Windows.Forms.Label();
            this.l_dc_ServerLocation = new System.Windows.Forms.Label();
            this.l_dc_DatabaseType = new System.Windows.Forms.Label();
            this.l_dc_Password = new System.Windows.Forms.Label();
            this.tb_dc_UserName = new System.Windows.Forms.TextBox();
            this.l_dc_UserName = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.b_cipherTest = new System.Windows.Forms.Button();
            this.tabDatabase.SuspendLayout();
            this.tabAlarmsServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_as_GridView)).BeginInit();
            this.tabIPListener.SuspendLayout();
            this.g_ip_Configure.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabDatabaseConnection.SuspendLayout();
            this.g_dc_DatabaseConnectionProperties.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // bHelp
            // 
            this.bHelp.Location = new System.Drawing.Point(16, 430);
            this.bHelp.Name = "bHelp";
            this.bHelp.Size = new System.Drawing.Size(75, 23);
            this.bHelp.TabIndex = 1;
            this.bHelp.Text = "Help";
            this.bHelp.UseVisualStyleBackColor = true;
            this.bHelp.Click += new System.EventHandler(this.bHelp_Click);
            // 
            // bOk
            // 
            this.bOk.Location = new System.Drawing.Point(582, 430);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(75, 23);
            this.bOk.TabIndex = 2;
            this.bOk.Text = "Ok";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new System.EventHandler(this.bOk_Click);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(664, 430);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 3;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // tabDatabase
            // 
            this.tabDatabase.Controls.Add(this.b_d_Clear);
            this.tabDatabase.Controls.Add(this.b_d_Create);
            this.tabDatabase.Controls.Add(this.tb_d_DatabaseUserPassword);
            this.tabDatabase.Controls.Add(this.tb_d_DatabaseUserName);
            this.tabDatabase.Controls.Add(this.tb_d_DatabaseName);
            this.tabDatabase.Controls.Add(this.tb_d_AdminUserName);
            this.tabDatabase.Controls.Add(this.tb_d_ServerLocation);
            this.tabDatabase.Controls.Add(this.tb_d_AdminUserPassword);
            this.tabDatabase.Controls.Add(this.cb_d_DatabaseType);
            this.tabDatabase.Controls.Add(this.l_d_DatabaseUserPassword);
            this.tabDatabase.Controls.Add(this.l_d_DatabaseUserName);
            this.tabDatabase.Controls.Add(this.l_d_DatabaseName);
            this.tabDatabase.Controls.Add(this.l_d_AdminUserPassword);
            this.tabDatabase.Controls.Add(this.l_d_AdminUserName);
            this.tabDatabase.Controls.Add(this.l_d_ServerLocation);
            this.tabDatabase.Controls.Add(this.l_d_DatabaseType);
            this.tabDatabase.Location = new System.Drawing.Point(4, 22);
            this.tabDatabase.Name = "tabDatabase";
            this.tabDatabase.Padding = new System.Windows.Forms.Padding(3);
            this.tabDatabase.Size = new System.Drawing.Size(714, 398);
            this.tabDatabase.TabIndex = 4;
            this.tabDatabase.Text = "Database";
            this.tabDatabase.UseVisualStyleBackColor = true;
            // 
            // b_d_Clear
            // 
            this.b_d_Clear.Location = new System.Drawing.Point(191, 282);
            this.b_d_Clear.Name = "b_d_Clear";
            this.b_d_Clear.Size = new System.Drawing.Size(75, 23);
            this.b_d_Clear.TabIndex = 15;
            this.b_d_Clear.Text = "Clear";
            this.b_d_Clear.UseVisualStyleBackColor = true;
            this.b_d_Clear.Click += new System.EventHandler(this.b_d_Clear_Click);
            // 
            // b_d_Create
            // 
            this.b_d_Create.Location = new System.Drawing.Point(67, 283);
            this.b_d_Create.Name = "b_d_Create";
            this.b_d_Create.Size = new System.Drawing.Size(75, 23);
            this.b_d_Create.TabIndex = 14;
            this.b_d_Create.Text = "Create";
            this.b_d_Create.UseVisualStyleBackColor = true;
            this.b_d_Create.Click += new System.EventHandler(this.b_d_Create_Click);
            // 
            // tb_d_DatabaseUserPassword
            // 
            this.tb_d_DatabaseUserPassword.Location = new System.Drawing.Point(160, 232);
            this.tb_d_DatabaseUserPassword.Name = "tb_d_DatabaseUserPassword";
            this.tb_d_DatabaseUserPassword.Size = new System.Drawing.Size(200, 20);
            this.tb_d_DatabaseUserPassword.TabIndex = 13;
            this.tb_d_DatabaseUserPassword.UseSystemPasswordChar = true;
            this.tb_d_DatabaseUserPassword.TextChanged += new System.EventHandler(this.tb_d_DatabaseUserPassword_TextChanged);
            // 
            // tb_d_DatabaseUserName
            // 
            this.tb_d_DatabaseUserName.Location = new System.Drawing.Point(160, 197);
            this.tb_d_DatabaseUserName.Name = "tb_d_DatabaseUserName";
            this.tb_d_DatabaseUserName.Size = new System.Drawing.Size(200, 20);
            this.tb_d_DatabaseUserName.TabIndex = 12;
            this.tb_d_DatabaseUserName.TextChanged += new System.EventHandler(this.tb_d_DatabaseUserName_TextChanged);
            // 
            // tb_d_DatabaseName
            // 
            this.tb_d_DatabaseName.Location = new System.Drawing.Point(160, 162);
            this.tb_d_DatabaseName.Name = "tb_d_DatabaseName";
            this.tb_d_DatabaseName.Size = new System.Drawing.Size(200, 20);
            this.tb_d_DatabaseName.TabIndex = 11;
            this.tb_d_DatabaseName.TextChanged += new System.EventHandler(this.tb_d_DatabaseName_TextChanged);
            // 
            // tb_d_AdminUserName
            // 
            this.tb_d_AdminUserName.Location = new System.Drawing.Point(160, 88);
            this.tb_d_AdminUserName.Name = "tb_d_AdminUserName";
            this.tb_d_AdminUserName.Size = new System.Drawing.Size(200, 20);
            this.tb_d_AdminUserName.TabIndex = 9;
            this.tb_d_AdminUserName.TextChanged += new System.EventHandler(this.tb_d_AdminUserName_TextChanged);
            // 
            // tb_d_ServerLocation
            // 
            this.tb_d_ServerLocation.Location = new System.Drawing.Point(160, 50);
            this.tb_d_ServerLocation.Name = "tb_d_ServerLocation";
            this.tb_d_ServerLocation.Size = new System.Drawing.Size(200, 20);
            this.tb_d_ServerLocation.TabIndex = 8;
            this.tb_d_ServerLocation.TextChanged += new System.EventHandler(this.tb_d_ServerLocation_TextChanged);
            // 
            // tb_d_AdminUserPassword
            // 
            this.tb_d_AdminUserPassword.Location = new System.Drawing.Point(160, 127);
            this.tb_d_AdminUserPassword.Name = "tb_d_AdminUserPassword";
            this.tb_d_AdminUserPassword.Size = new System.Drawing.Size(200, 20);
            this.tb_d_AdminUserPassword.TabIndex = 10;
            this.tb_d_AdminUserPassword.UseSystemPasswordChar = true;
            this.tb_d_AdminUserPassword.TextChanged += new System.EventHandler(this.tb_d_AdminUserPassword_TextChanged);
            // 
            // cb_d_DatabaseType
            // 
            this.cb_d_DatabaseType.FormattingEnabled = true;
            this.cb_d_DatabaseType.Location = new System.Drawing.Point(160, 17);
            this.cb_d_DatabaseType.Name = "cb_d_DatabaseType";
            this.cb_d_DatabaseType.Size = new System.Drawing.Size(200, 21);
            this.cb_d_DatabaseType.TabIndex = 7;
            this.cb_d_DatabaseType.SelectedIndexChanged += new System.EventHandler(this.cb_d_DatabaseType_SelectedIndexChanged);
            // 
            // l_d_DatabaseUserPassword
            // 
            this.l_d_DatabaseUserPassword.Location = new System.Drawing.Point(10, 230);
            this.l_d_DatabaseUserPassword.Name = "l_d_DatabaseUserPassword";
            this.l_d_DatabaseUserPassword.Size = new System.Drawing.Size(135, 23);
            this.l_d_DatabaseUserPassword.TabIndex = 6;
            this.l_d_DatabaseUserPassword.Text = "Database User Password:";
            this.l_d_DatabaseUserPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_d_DatabaseUserName
            // 
            this.l_d_DatabaseUserName.Location = new System.Drawing.Point(10, 195);
            this.l_d_DatabaseUserName.Name = "l_d_DatabaseUserName";
            this.l_d_DatabaseUserName.Size = new System.Drawing.Size(135, 23);
            this.l_d_DatabaseUserName.TabIndex = 5;
            this.l_d_DatabaseUserName.Text = "Database User Name:";
            this.l_d_DatabaseUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_d_DatabaseName
            // 
            this.l_d_DatabaseName.Location = new System.Drawing.Point(10, 160);
            this.l_d_DatabaseName.Name = "l_d_DatabaseName";
            this.l_d_DatabaseName.Size = new System.Drawing.Size(135, 23);
            this.l_d_DatabaseName.TabIndex = 4;
            this.l_d_DatabaseName.Text = "Database Name:";
            this.l_d_DatabaseName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_d_AdminUserPassword
            // 
            this.l_d_AdminUserPassword.Location = new System.Drawing.Point(10, 125);
            this.l_d_AdminUserPassword.Name = "l_d_AdminUserPassword";
            this.l_d_AdminUserPassword.Size = new System.Drawing.Size(135, 23);
            this.l_d_AdminUserPassword.TabIndex = 3;
            this.l_d_AdminUserPassword.Text = "Admin User Password:";
            this.l_d_AdminUserPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_d_AdminUserName
            // 
            this.l_d_AdminUserName.Location = new System.Drawing.Point(10, 85);
            this.l_d_AdminUserName.Name = "l_d_AdminUserName";
            this.l_d_AdminUserName.Size = new System.Drawing.Size(135, 23);
            this.l_d_AdminUserName.TabIndex = 2;
            this.l_d_AdminUserName.Text = "Admin User Name:";
            this.l_d_AdminUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_d_ServerLocation
            // 
            this.l_d_ServerLocation.Location = new System.Drawing.Point(10, 50);
            this.l_d_ServerLocation.Name = "l_d_ServerLocation";
            this.l_d_ServerLocation.Size = new System.Drawing.Size(135, 23);
            this.l_d_ServerLocation.TabIndex = 1;
            this.l_d_ServerLocation.Text = "Server Location:";
            this.l_d_ServerLocation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_d_DatabaseType
            // 
            this.l_d_DatabaseType.Location = new System.Drawing.Point(10, 15);
            this.l_d_DatabaseType.Name = "l_d_DatabaseType";
            this.l_d_DatabaseType.Size = new System.Drawing.Size(135, 23);
            this.l_d_DatabaseType.TabIndex = 0;
            this.l_d_DatabaseType.Text = "Database Type:";
            this.l_d_DatabaseType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabAlarmsServer
            // 
            this.tabAlarmsServer.Controls.Add(this.dgv_as_GridView);
            this.tabAlarmsServer.Controls.Add(this.b_as_StartStop);
            this.tabAlarmsServer.Controls.Add(this.b_as_Delete);
            this.tabAlarmsServer.Controls.Add(this.b_as_Add);
            this.tabAlarmsServer.Location = new System.Drawing.Point(4, 22);
            this.tabAlarmsServer.Name = "tabAlarmsServer";
            this.tabAlarmsServer.Padding = new System.Windows.Forms.Padding(3);
            this.tabAlarmsServer.Size = new System.Drawing.Size(714, 398);
            this.tabAlarmsServer.TabIndex = 2;
            this.tabAlarmsServer.Text = "Alarms Server";
            this.tabAlarmsServer.UseVisualStyleBackColor = true;
            // 
            // dgv_as_GridView
            // 
            this.dgv_as_GridView.AllowUserToAddRows = false;
            this.dgv_as_GridView.AllowUserToDeleteRows = false;
            this.dgv_as_GridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_as_GridView.Location = new System.Drawing.Point(7, 17);
            this.dgv_as_GridView.MultiSelect = false;
            this.dgv_as_GridView.Name = "dgv_as_GridView";
            this.dgv_as_GridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_as_GridView.Size = new System.Drawing.Size(701, 282);
            this.dgv_as_GridView.TabIndex = 5;
            this.dgv_as_GridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_as_GridView_CellValueChanged);
            this.dgv_as_GridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_as_GridView_DataError);
            this.dgv_as_GridView.SelectionChanged += new System.EventHandler(this.dgv_as_GridView_SelectionChanged);
            // 
            // b_as_StartStop
            // 
            this.b_as_StartStop.Location = new System.Drawing.Point(581, 304);
            this.b_as_StartStop.Name = "b_as_StartStop";
            this.b_as_StartStop.Size = new System.Drawing.Size(110, 23);
            this.b_as_StartStop.TabIndex = 3;
            this.b_as_StartStop.Text = "Start/Stop";
            this.b_as_StartStop.UseVisualStyleBackColor = true;
            this.b_as_StartStop.Click += new System.EventHandler(this.b_as_StartStop_Click);
            // 
            // b_as_Delete
            // 
            this.b_as_Delete.Location = new System.Drawing.Point(99, 305);
            this.b_as_Delete.Name = "b_as_Delete";
            this.b_as_Delete.Size = new System.Drawing.Size(75, 23);
            this.b_as_Delete.TabIndex = 2;
            this.b_as_Delete.Text = "Delete";
            this.b_as_Delete.UseVisualStyleBackColor = true;
            this.b_as_Delete.Click += new System.EventHandler(this.b_as_Delete_Click);
            // 
            // b_as_Add
            // 
            this.b_as_Add.Location = new System.Drawing.Point(7, 305);
            this.b_as_Add.Name = "b_as_Add";
            this.b_as_Add.Size = new System.Drawing.Size(75, 23);
            this.b_as_Add.TabIndex = 1;
            this.b_as_Add.Text = "Add";
            this.b_as_Add.UseVisualStyleBackColor = true;
            this.b_as_Add.Click += new System.EventHandler(this.b_as_Add_Click);
            // 
            // tabIPListener
            // 
            this.tabIPListener.Controls.Add(this.v_ip_CipherServer);
            this.tabIPListener.Controls.Add(this.l_ip_CipherServer);
            this.tabIPListener.Controls.Add(this.g_ip_Configure);
            this.tabIPListener.Controls.Add(this.b_ip_Delete);
            this.tabIPListener.Controls.Add(this.b_ip_StartStop);
            this.tabIPListener.Controls.Add(this.v_ip_Port);
            this.tabIPListener.Controls.Add(this.v_ip_ConnectString);
            this.tabIPListener.Controls.Add(this.l_ip_Port);
            this.tabIPListener.Controls.Add(this.l_ip_ConnectString);
            this.tabIPListener.Controls.Add(this.lb_ip_IPListenersAvailableOnThisServer);
            this.tabIPListener.Controls.Add(this.l_ip_IPListenersAvailableOnThisServer);
            this.tabIPListener.Location = new System.Drawing.Point(4, 22);
            this.tabIPListener.Name = "tabIPListener";
            this.tabIPListener.Size = new System.Drawing.Size(714, 398);
            this.tabIPListener.TabIndex = 1;
            this.tabIPListener.Text = "IPListener";
            this.tabIPListener.UseVisualStyleBackColor = true;
            // 
            // v_ip_CipherServer
            // 
            this.v_ip_CipherServer.Location = new System.Drawing.Point(305, 309);
            this.v_ip_CipherServer.Name = "v_ip_CipherServer";
            this.v_ip_CipherServer.Size = new System.Drawing.Size(395, 23);
            this.v_ip_CipherServer.TabIndex = 11;
            this.v_ip_CipherServer.Text = "v_ip_CipherServer";
            this.v_ip_CipherServer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_ip_CipherServer
            // 
            this.l_ip_CipherServer.Location = new System.Drawing.Point(214, 309);
            this.l_ip_CipherServer.Name = "l_ip_CipherServer";
            this.l_ip_CipherServer.Size = new System.Drawing.Size(80, 23);
            this.l_ip_CipherServer.TabIndex = 10;
            this.l_ip_CipherServer.Text = "Cipher Server:";
            this.l_ip_CipherServer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // g_ip_Configure
            // 
            this.g_ip_Configure.Controls.Add(this.cbUseCipher);
            this.g_ip_Configure.Controls.Add(this.cbUseDatabase);
            this.g_ip_Configure.Controls.Add(this.groupBox1);
            this.g_ip_Configure.Controls.Add(this.tb_ip_Port);
            this.g_ip_Configure.Controls.Add(this.l_ip_Port2);
            this.g_ip_Configure.Controls.Add(this.lb_ip_ConnectStrings);
            this.g_ip_Configure.Controls.Add(this.b_ip_Add);
            this.g_ip_Configure.Location = new System.Drawing.Point(23, 6);
            this.g_ip_Configure.Name = "g_ip_Configure";
            this.g_ip_Configure.Size = new System.Drawing.Size(679, 258);
            this.g_ip_Configure.TabIndex = 9;
            this.g_ip_Configure.TabStop = false;
            this.g_ip_Configure.Text = "Configure New IPListener";
            // 
            // cbUseCipher
            // 
            this.cbUseCipher.AutoSize = true;
            this.cbUseCipher.Location = new System.Drawing.Point(12, 106);
            this.cbUseCipher.Name = "cbUseCipher";
            this.cbUseCipher.Size = new System.Drawing.Size(56, 17);
            this.cbUseCipher.TabIndex = 16;
            this.cbUseCipher.Text = "Cipher";
            this.cbUseCipher.UseVisualStyleBackColor = true;
            this.cbUseCipher.CheckedChanged += new System.EventHandler(this.cbUseCipher_CheckedChanged);
            // 
            // cbUseDatabase
            // 
            this.cbUseDatabase.AutoSize = true;
            this.cbUseDatabase.Location = new System.Drawing.Point(12, 19);
            this.cbUseDatabase.Name = "cbUseDatabase";
            this.cbUseDatabase.Size = new System.Drawing.Size(72, 17);
            this.cbUseDatabase.TabIndex = 15;
            this.cbUseDatabase.Text = "Database";
            this.cbUseDatabase.UseVisualStyleBackColor = true;
            this.cbUseDatabase.CheckedChanged += new System.EventHandler(this.cbUseDatabase_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.b_cipherTest);
            this.groupBox1.Controls.Add(this.flicServerURLEdit);
            this.groupBox1.Controls.Add(this.flicServerLabel);
            this.groupBox1.Controls.Add(this.flicPasswordEdit);
            this.groupBox1.Controls.Add(this.flicPasswordLabel);
            this.groupBox1.Controls.Add(this.flicUsernameEdit);
            this.groupBox1.Controls.Add(this.flicUsernameLabel);
            this.groupBox1.Location = new System.Drawing.Point(10, 119);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(663, 104);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            // 
            // flicServerURLEdit
            // 
            this.flicServerURLEdit.Location = new System.Drawing.Point(80, 30);
            this.flicServerURLEdit.Name = "flicServerURLEdit";
            this.flicServerURLEdit.Size = new System.Drawing.Size(450, 20);
            this.flicServerURLEdit.TabIndex = 21;
            this.flicServerURLEdit.TextChanged += new System.EventHandler(this.flicServerURLEdit_TextChanged);
            // 
            // flicServerLabel
            // 
            this.flicServerLabel.AutoSize = true;
            this.flicServerLabel.Location = new System.Drawing.Point(5, 31);
            this.flicServerLabel.Name = "flicServerLabel";
            this.flicServerLabel.Size = new System.Drawing.Size(41, 13);
            this.flicServerLabel.TabIndex = 20;
            this.flicServerLabel.Text = "Server:";
            // 
            // flicPasswordEdit
            // 
            this.flicPasswordEdit.Location = new System.Drawing.Point(350, 61);
            this.flicPasswordEdit.Name = "flicPasswordEdit";
            this.flicPasswordEdit.Size = new System.Drawing.Size(180, 20);
            this.flicPasswordEdit.TabIndex = 19;
            this.flicPasswordEdit.UseSystemPasswordChar = true;
            this.flicPasswordEdit.TextChanged += new System.EventHandler(this.flicPasswordEdit_TextChanged);
            // 
            // flicPasswordLabel
            // 
            this.flicPasswordLabel.AutoSize = true;
            this.flicPasswordLabel.Location = new System.Drawing.Point(275, 64);
            this.flicPasswordLabel.Name = "flicPasswordLabel";
            this.flicPasswordLabel.Size = new System.Drawing.Size(56, 13);
            this.flicPasswordLabel.TabIndex = 18;
            this.flicPasswordLabel.Text = "Password:";
            // 
            // flicUsernameEdit
            // 
            this.flicUsernameEdit.Location = new System.Drawing.Point(80, 61);
            this.flicUsernameEdit.Name = "flicUsernameEdit";
            this.flicUsernameEdit.Size = new System.Drawing.Size(180, 20);
            this.flicUsernameEdit.TabIndex = 17;
            this.flicUsernameEdit.TextChanged += new System.EventHandler(this.flicUsernameEdit_TextChanged);
            // 
            // flicUsernameLabel
            // 
            this.flicUsernameLabel.AutoSize = true;
            this.flicUsernameLabel.Location = new System.Drawing.Point(5, 64);
            this.flicUsernameLabel.Name = "flicUsernameLabel";
            this.flicUsernameLabel.Size = new System.Drawing.Size(58, 13);
            this.flicUsernameLabel.TabIndex = 16;
            this.flicUsernameLabel.Text = "Username:";
            // 
            // tb_ip_Port
            // 
            this.tb_ip_Port.AllowSpace = false;
            this.tb_ip_Port.Location = new System.Drawing.Point(47, 232);
            this.tb_ip_Port.Name = "tb_ip_Port";
            this.tb_ip_Port.Size = new System.Drawing.Size(100, 20);
            this.tb_ip_Port.TabIndex = 11;
            this.tb_ip_Port.TextChanged += new System.EventHandler(this.tb_ip_Port_TextChanged);
            // 
            // l_ip_Port2
            // 
            this.l_ip_Port2.AutoSize = true;
            this.l_ip_Port2.Location = new System.Drawing.Point(12, 235);
            this.l_ip_Port2.Name = "l_ip_Port2";
            this.l_ip_Port2.Size = new System.Drawing.Size(29, 13);
            this.l_ip_Port2.TabIndex = 10;
            this.l_ip_Port2.Text = "Port:";
            // 
            // lb_ip_ConnectStrings
            // 
            this.lb_ip_ConnectStrings.FormattingEnabled = true;
            this.lb_ip_ConnectStrings.Location = new System.Drawing.Point(10, 37);
            this.lb_ip_ConnectStrings.Name = "lb_ip_ConnectStrings";
            this.lb_ip_ConnectStrings.Size = new System.Drawing.Size(663, 56);
            this.lb_ip_ConnectStrings.TabIndex = 9;
            this.lb_ip_ConnectStrings.SelectedIndexChanged += new System.EventHandler(this.lb_ip_ConnectStrings_SelectedIndexChanged);
            // 
            // b_ip_Add
            // 
            this.b_ip_Add.Location = new System.Drawing.Point(311, 230);
            this.b_ip_Add.Name = "b_ip_Add";
            this.b_ip_Add.Size = new System.Drawing.Size(75, 23);
            this.b_ip_Add.TabIndex = 7;
            this.b_ip_Add.Text = "Add";
            this.b_ip_Add.UseVisualStyleBackColor = true;
            this.b_ip_Add.Click += new System.EventHandler(this.b_ip_Add_Click);
            // 
            // b_ip_Delete
            // 
            this.b_ip_Delete.Location = new System.Drawing.Point(239, 370);
            this.b_ip_Delete.Name = "b_ip_Delete";
            this.b_ip_Delete.Size = new System.Drawing.Size(75, 23);
            this.b_ip_Delete.TabIndex = 8;
            this.b_ip_Delete.Text = "Delete";
            this.b_ip_Delete.UseVisualStyleBackColor = true;
            this.b_ip_Delete.Click += new System.EventHandler(this.b_ip_Delete_Click);
            // 
            // b_ip_StartStop
            // 
            this.b_ip_StartStop.Location = new System.Drawing.Point(356, 370);
            this.b_ip_StartStop.Name = "b_ip_StartStop";
            this.b_ip_StartStop.Size = new System.Drawing.Size(110, 23);
            this.b_ip_StartStop.TabIndex = 6;
            this.b_ip_StartStop.Text = "Start/Stop";
            this.b_ip_StartStop.UseVisualStyleBackColor = true;
            this.b_ip_StartStop.Click += new System.EventHandler(this.b_ip_StartStop_Click);
            // 
            // v_ip_Port
            // 
            this.v_ip_Port.Location = new System.Drawing.Point(305, 340);
            this.v_ip_Port.Name = "v_ip_Port";
            this.v_ip_Port.Size = new System.Drawing.Size(395, 23);
            this.v_ip_Port.TabIndex = 5;
            this.v_ip_Port.Text = "v_ip_Port";
            this.v_ip_Port.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // v_ip_ConnectString
            // 
            this.v_ip_ConnectString.Location = new System.Drawing.Point(305, 267);
            this.v_ip_ConnectString.Name = "v_ip_ConnectString";
            this.v_ip_ConnectString.Size = new System.Drawing.Size(395, 35);
            this.v_ip_ConnectString.TabIndex = 4;
            this.v_ip_ConnectString.Text = "v_ip_ConnectString";
            this.v_ip_ConnectString.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // l_ip_Port
            // 
            this.l_ip_Port.Location = new System.Drawing.Point(214, 340);
            this.l_ip_Port.Name = "l_ip_Port";
            this.l_ip_Port.Size = new System.Drawing.Size(80, 23);
            this.l_ip_Port.TabIndex = 3;
            this.l_ip_Port.Text = "Port:";
            this.l_ip_Port.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_ip_ConnectString
            // 
            this.l_ip_ConnectString.Location = new System.Drawing.Point(214, 274);
            this.l_ip_ConnectString.Name = "l_ip_ConnectString";
            this.l_ip_ConnectString.Size = new System.Drawing.Size(80, 23);
            this.l_ip_ConnectString.TabIndex = 2;
            this.l_ip_ConnectString.Text = "Database:";
            this.l_ip_ConnectString.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lb_ip_IPListenersAvailableOnThisServer
            // 
            this.lb_ip_IPListenersAvailableOnThisServer.FormattingEnabled = true;
            this.lb_ip_IPListenersAvailableOnThisServer.Location = new System.Drawing.Point(23, 287);
            this.lb_ip_IPListenersAvailableOnThisServer.Name = "lb_ip_IPListenersAvailableOnThisServer";
            this.lb_ip_IPListenersAvailableOnThisServer.Size = new System.Drawing.Size(179, 108);
            this.lb_ip_IPListenersAvailableOnThisServer.TabIndex = 1;
            this.lb_ip_IPListenersAvailableOnThisServer.SelectedIndexChanged += new System.EventHandler(this.lb_ip_IPListenersAvailableOnThisServer_SelectedIndexChanged);
            // 
            // l_ip_IPListenersAvailableOnThisServer
            // 
            this.l_ip_IPListenersAvailableOnThisServer.AutoSize = true;
            this.l_ip_IPListenersAvailableOnThisServer.Location = new System.Drawing.Point(20, 270);
            this.l_ip_IPListenersAvailableOnThisServer.Name = "l_ip_IPListenersAvailableOnThisServer";
            this.l_ip_IPListenersAvailableOnThisServer.Size = new System.Drawing.Size(182, 13);
            this.l_ip_IPListenersAvailableOnThisServer.TabIndex = 0;
            this.l_ip_IPListenersAvailableOnThisServer.Text = "IPListener(s) Available on this Server:";
            // 
            // tabDatabaseConnection
            // 
            this.tabDatabaseConnection.Controls.Add(this.b_dc_Open);
            this.tabDatabaseConnection.Controls.Add(this.b_dc_Save);
            this.tabDatabaseConnection.Controls.Add(this.lb_dc_ServerDatabases);
            this.tabDatabaseConnection.Controls.Add(this.l_dc_ServerDatabases);
            this.tabDatabaseConnection.Controls.Add(this.g_dc_DatabaseConnectionProperties);
            this.tabDatabaseConnection.Location = new System.Drawing.Point(4, 22);
            this.tabDatabaseConnection.Name = "tabDatabaseConnection";
            this.tabDatabaseConnection.Size = new System.Drawing.Size(714, 398);
            this.tabDatabaseConnection.TabIndex = 0;
            this.tabDatabaseConnection.Text = "Database Connection";
            this.tabDatabaseConnection.UseVisualStyleBackColor = true;
            // 
            // b_dc_Open
            // 
            this.b_dc_Open.Location = new System.Drawing.Point(591, 242);
            this.b_dc_Open.Name = "b_dc_Open";
            this.b_dc_Open.Size = new System.Drawing.Size(90, 23);
            this.b_dc_Open.TabIndex = 5;
            this.b_dc_Open.Text = "Open";
            this.b_dc_Open.UseVisualStyleBackColor = true;
            this.b_dc_Open.Click += new System.EventHandler(this.b_dc_Open_Click);
            // 
            // b_dc_Save
            // 
            this.b_dc_Save.Location = new System.Drawing.Point(590, 285);
            this.b_dc_Save.Name = "b_dc_Save";
            this.b_dc_Save.Size = new System.Drawing.Size(90, 23);
            this.b_dc_Save.TabIndex = 3;
            this.b_dc_Save.Text = "Save";
            this.b_dc_Save.UseVisualStyleBackColor = true;
            this.b_dc_Save.Click += new System.EventHandler(this.b_dc_Save_Click);
            // 
            // lb_dc_ServerDatabases
            // 
            this.lb_dc_ServerDatabases.FormattingEnabled = true;
            this.lb_dc_ServerDatabases.Location = new System.Drawing.Point(18, 242);
            this.lb_dc_ServerDatabases.Name = "lb_dc_ServerDatabases";
            this.lb_dc_ServerDatabases.Size = new System.Drawing.Size(566, 147);
            this.lb_dc_ServerDatabases.TabIndex = 2;
            this.lb_dc_ServerDatabases.SelectedIndexChanged += new System.EventHandler(this.lb_dc_ServerDatabases_SelectedIndexChanged);
            // 
            // l_dc_ServerDatabases
            // 
            this.l_dc_ServerDatabases.AutoSize = true;
            this.l_dc_ServerDatabases.Location = new System.Drawing.Point(18, 225);
            this.l_dc_ServerDatabases.Name = "l_dc_ServerDatabases";
            this.l_dc_ServerDatabases.Size = new System.Drawing.Size(126, 13);
            this.l_dc_ServerDatabases.TabIndex = 1;
            this.l_dc_ServerDatabases.Text = "List of Server Databases:";
            // 
            // g_dc_DatabaseConnectionProperties
            // 
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.b_dc_DeleteEntry);
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.b_dc_SaveEntry);
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.tb_dc_DatabaseName);
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.tb_dc_ServerLocation);
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.cb_dc_DatabaseType);
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.tb_dc_Password);
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.l_dc_DatabaseName);
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.l_dc_ServerLocation);
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.l_dc_DatabaseType);
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.l_dc_Password);
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.tb_dc_UserName);
            this.g_dc_DatabaseConnectionProperties.Controls.Add(this.l_dc_UserName);
            this.g_dc_DatabaseConnectionProperties.Location = new System.Drawing.Point(18, 16);
            this.g_dc_DatabaseConnectionProperties.Name = "g_dc_DatabaseConnectionProperties";
            this.g_dc_DatabaseConnectionProperties.Size = new System.Drawing.Size(444, 202);
            this.g_dc_DatabaseConnectionProperties.TabIndex = 0;
            this.g_dc_DatabaseConnectionProperties.TabStop = false;
            this.g_dc_DatabaseConnectionProperties.Text = "Database Connection Properties";
            // 
            // b_dc_DeleteEntry
            // 
            this.b_dc_DeleteEntry.Location = new System.Drawing.Point(348, 173);
            this.b_dc_DeleteEntry.Name = "b_dc_DeleteEntry";
            this.b_dc_DeleteEntry.Size = new System.Drawing.Size(75, 23);
            this.b_dc_DeleteEntry.TabIndex = 11;
            this.b_dc_DeleteEntry.Text = "Delete";
            this.b_dc_DeleteEntry.UseVisualStyleBackColor = true;
            this.b_dc_DeleteEntry.Click += new System.EventHandler(this.b_dc_DeleteEntry_Click);
            // 
            // b_dc_SaveEntry
            // 
            this.b_dc_SaveEntry.Location = new System.Drawing.Point(267, 173);
            this.b_dc_SaveEntry.Name = "b_dc_SaveEntry";
            this.b_dc_SaveEntry.Size = new System.Drawing.Size(75, 23);
            this.b_dc_SaveEntry.TabIndex = 10;
            this.b_dc_SaveEntry.Text = "Save";
            this.b_dc_SaveEntry.UseVisualStyleBackColor = true;
            this.b_dc_SaveEntry.Click += new System.EventHandler(this.b_dc_SaveEntry_Click);
            // 
            // tb_dc_DatabaseName
            // 
            this.tb_dc_DatabaseName.Location = new System.Drawing.Point(116, 152);
            this.tb_dc_DatabaseName.Name = "tb_dc_DatabaseName";
            this.tb_dc_DatabaseName.Size = new System.Drawing.Size(322, 20);
            this.tb_dc_DatabaseName.TabIndex = 9;
            // 
            // tb_dc_ServerLocation
            // 
            this.tb_dc_ServerLocation.Location = new System.Drawing.Point(116, 121);
            this.tb_dc_ServerLocation.Name = "tb_dc_ServerLocation";
            this.tb_dc_ServerLocation.Size = new System.Drawing.Size(322, 20);
            this.tb_dc_ServerLocation.TabIndex = 8;
            // 
            // cb_dc_DatabaseType
            // 
            this.cb_dc_DatabaseType.FormattingEnabled = true;
            this.cb_dc_DatabaseType.Location = new System.Drawing.Point(116, 83);
            this.cb_dc_DatabaseType.Name = "cb_dc_DatabaseType";
            this.cb_dc_DatabaseType.Size = new System.Drawing.Size(322, 21);
            this.cb_dc_DatabaseType.TabIndex = 7;
            this.cb_dc_DatabaseType.SelectedIndexChanged += new System.EventHandler(this.cb_dc_DatabaseType_SelectedIndexChanged);
            // 
            // tb_dc_Password
            // 
            this.tb_dc_Password.Location = new System.Drawing.Point(116, 53);
            this.tb_dc_Password.Name = "tb_dc_Password";
            this.tb_dc_Password.Size = new System.Drawing.Size(322, 20);
            this.tb_dc_Password.TabIndex = 6;
            this.tb_dc_Password.UseSystemPasswordChar = true;
            // 
            // l_dc_DatabaseName
            // 
            this.l_dc_DatabaseName.Location = new System.Drawing.Point(10, 152);
            this.l_dc_DatabaseName.Name = "l_dc_DatabaseName";
            this.l_dc_DatabaseName.Size = new System.Drawing.Size(100, 23);
            this.l_dc_DatabaseName.TabIndex = 5;
            this.l_dc_DatabaseName.Text = "Database Name:";
            this.l_dc_DatabaseName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_dc_ServerLocation
            // 
            this.l_dc_ServerLocation.Location = new System.Drawing.Point(10, 118);
            this.l_dc_ServerLocation.Name = "l_dc_ServerLocation";
            this.l_dc_ServerLocation.Size = new System.Drawing.Size(100, 23);
            this.l_dc_ServerLocation.TabIndex = 4;
            this.l_dc_ServerLocation.Text = "Server Location:";
            this.l_dc_ServerLocation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_dc_DatabaseType
            // 
            this.l_dc_DatabaseType.Location = new System.Drawing.Point(10, 83);
            this.l_dc_DatabaseType.Name = "l_dc_DatabaseType";
            this.l_dc_DatabaseType.Size = new System.Drawing.Size(100, 23);
            this.l_dc_DatabaseType.TabIndex = 3;
            this.l_dc_DatabaseType.Text = "Database Type:";
            this.l_dc_DatabaseType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // l_dc_Password
            // 
            this.l_dc_Password.Location = new System.Drawing.Point(10, 50);
            this.l_dc_Password.Name = "l_dc_Password";
            this.l_dc_Password.Size = new System.Drawing.Size(100, 23);
            this.l_dc_Password.TabIndex = 2;
            this.l_dc_Password.Text = "Password:";
            this.l_dc_Password.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tb_dc_UserName
            // 
            this.tb_dc_UserName.Location = new System.Drawing.Point(116, 20);
            this.tb_dc_UserName.Name = "tb_dc_UserName";
            this.tb_dc_UserName.Size = new System.Drawing.Size(322, 20);
            this.tb_dc_UserName.TabIndex = 1;
            // 
            // l_dc_UserName
            // 
            this.l_dc_UserName.Location = new System.Drawing.Point(10, 23);
            this.l_dc_UserName.Name = "l_dc_UserName";
            this.l_dc_UserName.Size = new System.Drawing.Size(100, 23);
            this.l_dc_UserName.TabIndex = 0;
            this.l_dc_UserName.Text = "User Name:";
            this.l_dc_UserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabDatabaseConnection);
            this.tabControl.Controls.Add(this.tabIPListener);
            this.tabControl.Controls.Add(this.tabAlarmsServer);
            this.tabControl.Controls.Add(this.tabDatabase);
            this.tabControl.Location = new System.Drawing.Point(12, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(722, 424);
            this.tabControl.TabIndex = 0;
            // 
            // b_cipherTest
            // 
            this.b_cipherTest.Location = new System.Drawing.Point(561, 46);
            this.b_cipherTest.Name = "b_cipherTest";
            this.b_cipherTest.Size = new System.Drawing.Size(75, 23);
            this.b_cipherTest.TabIndex = 22;
            this.b_cipherTest.Text = "Test";
            this.b_cipherTest.UseVisualStyleBackColor = true;
            this.b_cipherTest.Click += new System.EventHandler(this.b_cipherTest_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(746, 465);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOk);
            this.Controls.Add(this.bHelp);
            this.Controls.Add(this.tabControl);
            this.Name = "MainForm";
            this.Text = "FLServer Configuration";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
            this.tabDatabase.ResumeLayout(false);
            this.tabDatabase.PerformLayout();
            this.tabAlarmsServer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_as_GridView)).EndInit();
            this.tabIPListener.ResumeLayout(false);
            this.tabIPListener.PerformLayout();
            this.g_ip_Configure.ResumeLayout(false);
            this.g_ip_Configure.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabDatabaseConnection.ResumeLayout(false);
            this.tabDatabaseConnection.PerformLayout();
            this.g_dc_DatabaseConnectionProperties.ResumeLayout(false);
            this.g_dc_DatabaseConnectionProperties.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button bHelp;
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.TabPage tabDatabase;
        private System.Windows.Forms.Button b_d_Clear;
        private System.Windows.Forms.Button b_d_Create;
        private System.Windows.Forms.TextBox tb_d_DatabaseUserPassword;
        private System.Windows.Forms.TextBox tb_d_DatabaseUserName;
        private System.Windows.Forms.TextBox tb_d_DatabaseName;
        private System.Windows.Forms.TextBox tb_d_AdminUserName;
        private System.Windows.Forms.TextBox tb_d_ServerLocation;
        private System.Windows.Forms.TextBox tb_d_AdminUserPassword;
        private System.Windows.Forms.ComboBox cb_d_DatabaseType;
        private System.Windows.Forms.Label l_d_DatabaseUserPassword;
        private System.Windows.Forms.Label l_d_DatabaseUserName;
        private System.Windows.Forms.Label l_d_DatabaseName;
        private System.Windows.Forms.Label l_d_AdminUserPassword;
        private System.Windows.Forms.Label l_d_AdminUserName;
        private System.Windows.Forms.Label l_d_ServerLocation;
        private System.Windows.Forms.Label l_d_DatabaseType;
        private System.Windows.Forms.TabPage tabAlarmsServer;
        private System.Windows.Forms.DataGridView dgv_as_GridView;
        private System.Windows.Forms.Button b_as_StartStop;
        private System.Windows.Forms.Button b_as_Delete;
        private System.Windows.Forms.Button b_as_Add;
        private System.Windows.Forms.TabPage tabIPListener;
        private System.Windows.Forms.GroupBox g_ip_Configure;
        private NumericTextBox tb_ip_Port;
        private System.Windows.Forms.Label l_ip_Port2;
        private System.Windows.Forms.ListBox lb_ip_ConnectStrings;
        private System.Windows.Forms.Button b_ip_Add;
        private System.Windows.Forms.Button b_ip_Delete;
        private System.Windows.Forms.Button b_ip_StartStop;
        private System.Windows.Forms.Label v_ip_Port;
        private System.Windows.Forms.Label v_ip_ConnectString;
        private System.Windows.Forms.Label l_ip_Port;
        private System.Windows.Forms.Label l_ip_ConnectString;
        private System.Windows.Forms.ListBox lb_ip_IPListenersAvailableOnThisServer;
        private System.Windows.Forms.Label l_ip_IPListenersAvailableOnThisServer;
        private System.Windows.Forms.TabPage tabDatabaseConnection;
        private System.Windows.Forms.Button b_dc_Open;
        private System.Windows.Forms.Button b_dc_Save;
        private System.Windows.Forms.ListBox lb_dc_ServerDatabases;
        private System.Windows.Forms.Label l_dc_ServerDatabases;
        private System.Windows.Forms.GroupBox g_dc_DatabaseConnectionProperties;
        private System.Windows.Forms.Button b_dc_DeleteEntry;
        private System.Windows.Forms.Button b_dc_SaveEntry;
        private System.Windows.Forms.TextBox tb_dc_DatabaseName;
        private System.Windows.Forms.TextBox tb_dc_ServerLocation;
        private System.Windows.Forms.ComboBox cb_dc_DatabaseType;
        private System.Windows.Forms.TextBox tb_dc_Password;
        private System.Windows.Forms.Label l_dc_DatabaseName;
        private System.Windows.Forms.Label l_dc_ServerLocation;
        private System.Windows.Forms.Label l_dc_DatabaseType;
        private System.Windows.Forms.Label l_dc_Password;
        private System.Windows.Forms.TextBox tb_dc_UserName;
        private System.Windows.Forms.Label l_dc_UserName;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox flicPasswordEdit;
        private System.Windows.Forms.Label flicPasswordLabel;
        private System.Windows.Forms.TextBox flicUsernameEdit;
        private System.Windows.Forms.Label flicUsernameLabel;
        private System.Windows.Forms.TextBox flicServerURLEdit;
        private System.Windows.Forms.Label flicServerLabel;
        private System.Windows.Forms.CheckBox cbUseCipher;
        private System.Windows.Forms.CheckBox cbUseDatabase;
        private System.Windows.Forms.Label v_ip_CipherServer;
        private System.Windows.Forms.Label l_ip_CipherServer;
        private System.Windows.Forms.Button b_cipherTest;
    }
}
