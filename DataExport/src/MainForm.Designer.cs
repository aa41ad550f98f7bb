namespace DataExport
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.databasePanel = new System.Windows.Forms.Panel();
            this.outputFileBrowse = new System.Windows.Forms.Button();
            this.outputFileText = new System.Windows.Forms.TextBox();
            this.outputFileLabel = new System.Windows.Forms.Label();
            this.endDateLabel = new System.Windows.Forms.Label();
            this.startDateLabel = new System.Windows.Forms.Label();
            this.bExport = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabDatabase = new System.Windows.Forms.TabPage();
            this.bOpenDatabase = new System.Windows.Forms.Button();
            this.tabDateRange = new System.Windows.Forms.TabPage();
            this.timeEndClock = new System.Windows.Forms.Button();
            this.timeStartClock = new System.Windows.Forms.Button();
            this.dateEnd = new System.Windows.Forms.MonthCalendar();
            this.dateStart = new System.Windows.Forms.MonthCalendar();
            this.timeEnd = new System.Windows.Forms.DateTimePicker();
            this.timeStart = new System.Windows.Forms.DateTimePicker();
            this.tabData = new System.Windows.Forms.TabPage();
            this.selectedData = new NodeTree();
            this.bRemoveData = new System.Windows.Forms.Button();
            this.bAddData = new System.Windows.Forms.Button();
            this.nodeTree = new NodeTree();
            this.timeIntervalLabel = new System.Windows.Forms.Label();
            this.timeInterval = new System.Windows.Forms.ComboBox();
            this.gapHandlingLabel = new System.Windows.Forms.Label();
            this.gapHandling = new System.Windows.Forms.ComboBox();
            this.errorHandlingLabel = new System.Windows.Forms.Label();
            this.errorHandling = new System.Windows.Forms.ComboBox();
            this.oneSitePerFile = new System.Windows.Forms.CheckBox();
            this.emitDeviceNames = new System.Windows.Forms.CheckBox();
            this.emitSiteInfo = new System.Windows.Forms.CheckBox();
            this.emitDeviceInfo = new System.Windows.Forms.CheckBox();
            this.tabControl.SuspendLayout();
            this.tabDatabase.SuspendLayout();
            this.tabDateRange.SuspendLayout();
            this.tabData.SuspendLayout();
            this.SuspendLayout();
            // 
            // databasePanel
            // 
            resources.ApplyResources(this.databasePanel, "databasePanel");
            this.databasePanel.Name = "databasePanel";
            // 
            // outputFileBrowse
            // 
            resources.ApplyResources(this.outputFileBrowse, "outputFileBrowse");
            this.outputFileBrowse.Name = "outputFileBrowse";
            this.outputFileBrowse.UseVisualStyleBackColor = true;
            this.outputFileBrowse.Click += new System.EventHandler(this.outputFileBrowse_Click);
            // 
            // outputFileText
            // 
            resources.ApplyResources(this.outputFileText, "outputFileText");
            this.outputFileText.Name = "outputFileText";
            this.outputFileText.TextChanged += new System.EventHandler(this.outputFileText_TextChanged);
            // 
            // outputFileLabel
            // 
            resources.ApplyResources(this.outputFileLabel, "outputFileLabel");
            this.outputFileLabel.Name = "outputFileLabel";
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
            this.tabDateRange.Controls.Add(this.timeEndClock);
            this.tabDateRange.Controls.Add(this.timeStartClock);
            this.tabDateRange.Controls.Add(this.dateEnd);
            this.tabDateRange.Controls.Add(this.dateStart);
            this.tabDateRange.Controls.Add(this.timeEnd);
            this.tabDateRange.Controls.Add(this.timeStart);
            this.tabDateRange.Controls.Add(this.startDateLabel);
            this.tabDateRange.Controls.Add(this.endDateLabel);
            resources.ApplyResources(this.tabDateRange, "tabDateRange");
            this.tabDateRange.Name = "tabDateRange";
            this.tabDateRange.UseVisualStyleBackColor = true;
            // 
            // timeEndClock
            // 
            this.timeEndClock.Image = global::DataExport.Properties.Resources.AlarmClockBitmap;
            resources.ApplyResources(this.timeEndClock, "timeEndClock");
            this.timeEndClock.Name = "timeEndClock";
            this.timeEndClock.UseVisualStyleBackColor = true;
            this.timeEndClock.Click += new System.EventHandler(this.timeEndClock_Click);
            // 
            // timeStartClock
            // 
            this.timeStartClock.Image = global::DataExport.Properties.Resources.AlarmClockBitmap;
            resources.ApplyResources(this.timeStartClock, "timeStartClock");
            this.timeStartClock.Name = "timeStartClock";
            this.timeStartClock.UseVisualStyleBackColor = true;
            this.timeStartClock.Click += new System.EventHandler(this.timeStartClock_Click);
            // 
            // dateEnd
            // 
            resources.ApplyResources(this.dateEnd, "dateEnd");
            this.dateEnd.Name = "dateEnd";
            this.dateEnd.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.dateEnd_DateChanged);
            // 
            // dateStart
            // 
            resources.ApplyResources(this.dateStart, "dateStart");
            this.dateStart.Name = "dateStart";
            this.dateStart.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.dateStart_DateChanged);
            // 
            // timeEnd
            // 
            this.timeEnd.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.timeEnd, "timeEnd");
            this.timeEnd.Name = "timeEnd";
            this.timeEnd.ShowUpDown = true;
            this.timeEnd.ValueChanged += new System.EventHandler(this.timeEnd_ValueChanged);
            // 
            // timeStart
            // 
            this.timeStart.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.timeStart, "timeStart");
            this.timeStart.Name = "timeStart";
            this.timeStart.ShowUpDown = true;
            this.timeStart.ValueChanged += new System.EventHandler(this.timeStart_ValueChanged);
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
            // gapHandlingLabel
            // 
            resources.ApplyResources(this.gapHandlingLabel, "gapHandlingLabel");
            this.gapHandlingLabel.Name = "gapHandlingLabel";
            // 
            // gapHandling
            // 
            this.gapHandling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gapHandling.FormattingEnabled = true;
            resources.ApplyResources(this.gapHandling, "gapHandling");
            this.gapHandling.Name = "gapHandling";
            // 
            // errorHandlingLabel
            // 
            resources.ApplyResources(this.errorHandlingLabel, "errorHandlingLabel");
            this.errorHandlingLabel.Name = "errorHandlingLabel";
            // 
            // errorHandling
            // 
            this.errorHandling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.errorHandling.FormattingEnabled = true;
            resources.ApplyResources(this.errorHandling, "errorHandling");
            this.errorHandling.Name = "errorHandling";
            // 
            // oneSitePerFile
            // 
            resources.ApplyResources(this.oneSitePerFile, "oneSitePerFile");
            this.oneSitePerFile.Name = "oneSitePerFile";
            this.oneSitePerFile.UseVisualStyleBackColor = true;
            // 
            // emitDeviceNames
            // 
            resources.ApplyResources(this.emitDeviceNames, "emitDeviceNames");
            this.emitDeviceNames.Name = "emitDeviceNames";
            this.emitDeviceNames.UseVisualStyleBackColor = true;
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
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.emitDeviceInfo);
            this.Controls.Add(this.emitSiteInfo);
            this.Controls.Add(this.emitDeviceNames);
            this.Controls.Add(this.oneSitePerFile);
            this.Controls.Add(this.errorHandling);
            this.Controls.Add(this.errorHandlingLabel);
            this.Controls.Add(this.gapHandling);
            this.Controls.Add(this.gapHandlingLabel);
            this.Controls.Add(this.timeInterval);
            this.Controls.Add(this.timeIntervalLabel);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.bExport);
            this.Controls.Add(this.outputFileBrowse);
            this.Controls.Add(this.outputFileText);
            this.Controls.Add(this.outputFileLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tabDatabase.ResumeLayout(false);
            this.tabDateRange.ResumeLayout(false);
            this.tabData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel databasePanel;
        private System.Windows.Forms.Button outputFileBrowse;
        private System.Windows.Forms.TextBox outputFileText;
        private System.Windows.Forms.Label outputFileLabel;
        private System.Windows.Forms.Label endDateLabel;
        private System.Windows.Forms.Label startDateLabel;
        private System.Windows.Forms.Button bExport;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabDatabase;
        private System.Windows.Forms.TabPage tabDateRange;
        private System.Windows.Forms.DateTimePicker timeEnd;
        private System.Windows.Forms.DateTimePicker timeStart;
        private System.Windows.Forms.MonthCalendar dateEnd;
        private System.Windows.Forms.MonthCalendar dateStart;
        private System.Windows.Forms.TabPage tabData;
        private NodeTree nodeTree;
        private System.Windows.Forms.Button bRemoveData;
        private System.Windows.Forms.Button bAddData;
        private System.Windows.Forms.Label timeIntervalLabel;
        private System.Windows.Forms.ComboBox timeInterval;
        private System.Windows.Forms.Label gapHandlingLabel;
        private System.Windows.Forms.ComboBox gapHandling;
        private System.Windows.Forms.Label errorHandlingLabel;
        private System.Windows.Forms.ComboBox errorHandling;
        private System.Windows.Forms.Button bOpenDatabase;
        private NodeTree selectedData;
        private System.Windows.Forms.Button timeStartClock;
        private System.Windows.Forms.Button timeEndClock;
        private System.Windows.Forms.CheckBox oneSitePerFile;
        private System.Windows.Forms.CheckBox emitDeviceNames;
        private System.Windows.Forms.CheckBox emitSiteInfo;
        private System.Windows.Forms.CheckBox emitDeviceInfo;
    }
}
