namespace RESTDataExport
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.databasePanel = new System.Windows.Forms.Panel();
            this.endDateLabel = new System.Windows.Forms.Label();
            this.startDateLabel = new System.Windows.Forms.Label();
            this.bExport = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabDatabase = new System.Windows.Forms.TabPage();
            this.bOpenDatabase = new System.Windows.Forms.Button();
            this.tabDateRange = new System.Windows.Forms.TabPage();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.timeDataEnd = new System.Windows.Forms.DateTimePicker();
            this.timeDataStart = new System.Windows.Forms.DateTimePicker();
            this.dateDataEnd = new System.Windows.Forms.DateTimePicker();
            this.dateDataStart = new System.Windows.Forms.DateTimePicker();
            this.tabData = new System.Windows.Forms.TabPage();
            this.selectedData = new DataExport.NodeTree();
            this.bRemoveData = new System.Windows.Forms.Button();
            this.bAddData = new System.Windows.Forms.Button();
            this.nodeTree = new DataExport.NodeTree();
            this.timeIntervalLabel = new System.Windows.Forms.Label();
            this.timeInterval = new System.Windows.Forms.ComboBox();
            this.emitSiteInfo = new System.Windows.Forms.CheckBox();
            this.emitDeviceInfo = new System.Windows.Forms.CheckBox();
            this.authUrlText = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.authUnameText = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.authPassText = new System.Windows.Forms.TextBox();
            this.emitDataInfo = new System.Windows.Forms.CheckBox();
            this.emitEventInfo = new System.Windows.Forms.CheckBox();
            this.dateStartExport = new System.Windows.Forms.DateTimePicker();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.dateStopExport = new System.Windows.Forms.DateTimePicker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textDatabaseStatus = new System.Windows.Forms.TextBox();
            this.intervalLabel = new System.Windows.Forms.TextBox();
            this.startLabel = new System.Windows.Forms.TextBox();
            this.endLabel = new System.Windows.Forms.TextBox();
            this.timeStartExport = new System.Windows.Forms.DateTimePicker();
            this.timeStopExport = new System.Windows.Forms.DateTimePicker();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.tabControl.SuspendLayout();
            this.tabDatabase.SuspendLayout();
            this.tabDateRange.SuspendLayout();
            this.tabData.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // databasePanel
            // 
            resources.ApplyResources(this.databasePanel, "databasePanel");
            this.databasePanel.Name = "databasePanel";
            // 
            // endDateLabel
            // 
            resources.ApplyResources(this.endDateLabel, "endDateLabel");
            this.endDateLabel.Name = "endDateLabel";
            // 
            // startDateLabel
            // 
            resources.ApplyResources(this.startDateLabel, "startDateLabel");
            this.startDateLabel.Name = "startDateLabel";
            // 
            // bExport
            // 
            resources.ApplyResources(this.bExport, "bExport");
            this.bExport.Name = "bExport";
            this.bExport.UseVisualStyleBackColor = true;
            this.bExport.Click += new System.EventHandler(this.bExport_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabDatabase);
            this.tabControl.Controls.Add(this.tabDateRange);
            this.tabControl.Controls.Add(this.tabData);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabDatabase
            // 
            this.tabDatabase.Controls.Add(this.bOpenDatabase);
            this.tabDatabase.Controls.Add(this.databasePanel);
            resources.ApplyResources(this.tabDatabase, "tabDatabase");
            this.tabDatabase.Name = "tabDatabase";
            this.tabDatabase.UseVisualStyleBackColor = true;
            this.tabDatabase.Click += new System.EventHandler(this.tabDatabase_Click);
            // 
            // bOpenDatabase
            // 
            resources.ApplyResources(this.bOpenDatabase, "bOpenDatabase");
            this.bOpenDatabase.Name = "bOpenDatabase";
            this.bOpenDatabase.UseVisualStyleBackColor = true;
            this.bOpenDatabase.Click += new System.EventHandler(this.bOpenDatabase_Click);
            // 
            // tabDateRange
            // 
            this.tabDateRange.Controls.Add(this.checkBox2);
            this.tabDateRange.Controls.Add(this.timeDataEnd);
            this.tabDateRange.Controls.Add(this.timeDataStart);
            this.tabDateRange.Controls.Add(this.dateDataEnd);
            this.tabDateRange.Controls.Add(this.dateDataStart);
            this.tabDateRange.Controls.Add(this.startDateLabel);
            this.tabDateRange.Controls.Add(this.endDateLabel);
            resources.ApplyResources(this.tabDateRange, "tabDateRange");
            this.tabDateRange.Name = "tabDateRange";
            this.tabDateRange.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            resources.ApplyResources(this.checkBox2, "checkBox2");
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // timeDataEnd
            // 
            resources.ApplyResources(this.timeDataEnd, "timeDataEnd");
            this.timeDataEnd.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.timeDataEnd.Name = "timeDataEnd";
            this.timeDataEnd.ShowUpDown = true;
            // 
            // timeDataStart
            // 
            resources.ApplyResources(this.timeDataStart, "timeDataStart");
            this.timeDataStart.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.timeDataStart.Name = "timeDataStart";
            this.timeDataStart.ShowUpDown = true;
            // 
            // dateDataEnd
            // 
            resources.ApplyResources(this.dateDataEnd, "dateDataEnd");
            this.dateDataEnd.Name = "dateDataEnd";
            // 
            // dateDataStart
            // 
            resources.ApplyResources(this.dateDataStart, "dateDataStart");
            this.dateDataStart.Name = "dateDataStart";
            // 
            // tabData
            // 
            this.tabData.Controls.Add(this.selectedData);
            this.tabData.Controls.Add(this.bRemoveData);
            this.tabData.Controls.Add(this.bAddData);
            this.tabData.Controls.Add(this.nodeTree);
            resources.ApplyResources(this.tabData, "tabData");
            this.tabData.Name = "tabData";
            this.tabData.UseVisualStyleBackColor = true;
            // 
            // selectedData
            // 
            this.selectedData.Database = null;
            resources.ApplyResources(this.selectedData, "selectedData");
            this.selectedData.Name = "selectedData";
            this.selectedData.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.selectedData_AfterSelect);
            this.selectedData.DoubleClick += new System.EventHandler(this.selectedData_DoubleClick);
            // 
            // bRemoveData
            // 
            resources.ApplyResources(this.bRemoveData, "bRemoveData");
            this.bRemoveData.Name = "bRemoveData";
            this.bRemoveData.UseVisualStyleBackColor = true;
            this.bRemoveData.Click += new System.EventHandler(this.bRemoveData_Click);
            // 
            // bAddData
            // 
            resources.ApplyResources(this.bAddData, "bAddData");
            this.bAddData.Name = "bAddData";
            this.bAddData.UseVisualStyleBackColor = true;
            this.bAddData.Click += new System.EventHandler(this.bAddData_Click);
            // 
            // nodeTree
            // 
            this.nodeTree.Database = null;
            resources.ApplyResources(this.nodeTree, "nodeTree");
            this.nodeTree.Name = "nodeTree";
            this.nodeTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.nodeTree_AfterSelect);
            this.nodeTree.DoubleClick += new System.EventHandler(this.nodeTree_DoubleClick);
            // 
            // timeIntervalLabel
            // 
            resources.ApplyResources(this.timeIntervalLabel, "timeIntervalLabel");
            this.timeIntervalLabel.Name = "timeIntervalLabel";
            // 
            // timeInterval
            // 
            this.timeInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.timeInterval.FormattingEnabled = true;
            resources.ApplyResources(this.timeInterval, "timeInterval");
            this.timeInterval.Name = "timeInterval";
            // 
            // emitSiteInfo
            // 
            resources.ApplyResources(this.emitSiteInfo, "emitSiteInfo");
            this.emitSiteInfo.Name = "emitSiteInfo";
            this.emitSiteInfo.UseVisualStyleBackColor = true;
            // 
            // emitDeviceInfo
            // 
            resources.ApplyResources(this.emitDeviceInfo, "emitDeviceInfo");
            this.emitDeviceInfo.Name = "emitDeviceInfo";
            this.emitDeviceInfo.UseVisualStyleBackColor = true;
            // 
            // authUrlText
            // 
            resources.ApplyResources(this.authUrlText, "authUrlText");
            this.authUrlText.Name = "authUrlText";
            this.authUrlText.TextChanged += new System.EventHandler(this.restTextFields_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // authUnameText
            // 
            resources.ApplyResources(this.authUnameText, "authUnameText");
            this.authUnameText.Name = "authUnameText";
            this.authUnameText.TextChanged += new System.EventHandler(this.restTextFields_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // authPassText
            // 
            resources.ApplyResources(this.authPassText, "authPassText");
            this.authPassText.Name = "authPassText";
            this.authPassText.TextChanged += new System.EventHandler(this.restTextFields_TextChanged);
            // 
            // emitDataInfo
            // 
            resources.ApplyResources(this.emitDataInfo, "emitDataInfo");
            this.emitDataInfo.Name = "emitDataInfo";
            this.emitDataInfo.UseVisualStyleBackColor = true;
            // 
            // emitEventInfo
            // 
            resources.ApplyResources(this.emitEventInfo, "emitEventInfo");
            this.emitEventInfo.Name = "emitEventInfo";
            this.emitEventInfo.UseVisualStyleBackColor = true;
            // 
            // dateStartExport
            // 
            resources.ApplyResources(this.dateStartExport, "dateStartExport");
            this.dateStartExport.Name = "dateStartExport";
            this.dateStartExport.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            // 
            // listBox1
            // 
            this.listBox1.AllowDrop = true;
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Items.AddRange(new object[] {
            resources.GetString("listBox1.Items"),
            resources.GetString("listBox1.Items1"),
            resources.GetString("listBox1.Items2"),
            resources.GetString("listBox1.Items3"),
            resources.GetString("listBox1.Items4"),
            resources.GetString("listBox1.Items5"),
            resources.GetString("listBox1.Items6"),
            resources.GetString("listBox1.Items7")});
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // dateStopExport
            // 
            resources.ApplyResources(this.dateStopExport, "dateStopExport");
            this.dateStopExport.Name = "dateStopExport";
            this.dateStopExport.ValueChanged += new System.EventHandler(this.dateTimePicker2_ValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.authPassText);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // textDatabaseStatus
            // 
            this.textDatabaseStatus.BackColor = System.Drawing.Color.Gainsboro;
            this.textDatabaseStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textDatabaseStatus, "textDatabaseStatus");
            this.textDatabaseStatus.ForeColor = System.Drawing.Color.Blue;
            this.textDatabaseStatus.Name = "textDatabaseStatus";
            this.textDatabaseStatus.ReadOnly = true;
            this.textDatabaseStatus.TabStop = false;
            // 
            // intervalLabel
            // 
            this.intervalLabel.BackColor = System.Drawing.Color.Gainsboro;
            this.intervalLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.intervalLabel, "intervalLabel");
            this.intervalLabel.ForeColor = System.Drawing.Color.Red;
            this.intervalLabel.Name = "intervalLabel";
            this.intervalLabel.ReadOnly = true;
            this.intervalLabel.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // startLabel
            // 
            this.startLabel.BackColor = System.Drawing.Color.Gainsboro;
            this.startLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.startLabel, "startLabel");
            this.startLabel.ForeColor = System.Drawing.Color.Red;
            this.startLabel.Name = "startLabel";
            this.startLabel.ReadOnly = true;
            // 
            // endLabel
            // 
            this.endLabel.BackColor = System.Drawing.Color.Gainsboro;
            this.endLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.endLabel, "endLabel");
            this.endLabel.ForeColor = System.Drawing.Color.Red;
            this.endLabel.Name = "endLabel";
            this.endLabel.ReadOnly = true;
            // 
            // timeStartExport
            // 
            resources.ApplyResources(this.timeStartExport, "timeStartExport");
            this.timeStartExport.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.timeStartExport.Name = "timeStartExport";
            this.timeStartExport.ShowUpDown = true;
            this.timeStartExport.ValueChanged += new System.EventHandler(this.timeStartExport_ValueChanged);
            // 
            // timeStopExport
            // 
            resources.ApplyResources(this.timeStopExport, "timeStopExport");
            this.timeStopExport.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.timeStopExport.Name = "timeStopExport";
            this.timeStopExport.ShowUpDown = true;
            this.timeStopExport.ValueChanged += new System.EventHandler(this.timeStopExport_ValueChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.emitEventInfo);
            this.groupBox2.Controls.Add(this.emitDataInfo);
            this.groupBox2.Controls.Add(this.emitDeviceInfo);
            this.groupBox2.Controls.Add(this.emitSiteInfo);
            this.groupBox2.Controls.Add(this.timeInterval);
            this.groupBox2.Controls.Add(this.timeIntervalLabel);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.ForeColor = System.Drawing.Color.Blue;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            this.groupBox2.Enter += new System.EventHandler(this.groupBox2_Enter);
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.ForeColor = System.Drawing.Color.Green;
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged_1);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.timeStopExport);
            this.Controls.Add(this.timeStartExport);
            this.Controls.Add(this.textDatabaseStatus);
            this.Controls.Add(this.endLabel);
            this.Controls.Add(this.startLabel);
            this.Controls.Add(this.intervalLabel);
            this.Controls.Add(this.dateStopExport);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.dateStartExport);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.authUnameText);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.authUrlText);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.bExport);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tabDatabase.ResumeLayout(false);
            this.tabDateRange.ResumeLayout(false);
            this.tabDateRange.PerformLayout();
            this.tabData.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel databasePanel;
        private System.Windows.Forms.Label endDateLabel;
        private System.Windows.Forms.Label startDateLabel;
        private System.Windows.Forms.Button bExport;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabDatabase;
        private System.Windows.Forms.TabPage tabDateRange;
        private System.Windows.Forms.TabPage tabData;
        private DataExport.NodeTree nodeTree;
        private System.Windows.Forms.Button bRemoveData;
        private System.Windows.Forms.Button bAddData;
        private System.Windows.Forms.Label timeIntervalLabel;
        private System.Windows.Forms.ComboBox timeInterval;
        private System.Windows.Forms.Button bOpenDatabase;
        private DataExport.NodeTree selectedData;
        private System.Windows.Forms.CheckBox emitSiteInfo;
        private System.Windows.Forms.CheckBox emitDeviceInfo;
        private System.Windows.Forms.TextBox authUrlText;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox authUnameText;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox authPassText;
        private System.Windows.Forms.CheckBox emitDataInfo;
        private System.Windows.Forms.CheckBox emitEventInfo;
        private System.Windows.Forms.DateTimePicker dateStartExport;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.DateTimePicker dateStopExport;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textDatabaseStatus;
        private System.Windows.Forms.TextBox intervalLabel;
        private System.Windows.Forms.TextBox startLabel;
        private System.Windows.Forms.TextBox endLabel;
        private System.Windows.Forms.DateTimePicker dateDataEnd;
        private System.Windows.Forms.DateTimePicker dateDataStart;
        private System.Windows.Forms.DateTimePicker timeStartExport;
        private System.Windows.Forms.DateTimePicker timeStopExport;
        private System.Windows.Forms.DateTimePicker timeDataStart;
        private System.Windows.Forms.DateTimePicker timeDataEnd;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
    }
}
