namespace Telnovex.Services.Scheduler.Configuration
{
	partial class SchedulerConfigurationForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl configurationTabControl;
		private System.Windows.Forms.TabPage databasesTabPage;
		private System.Windows.Forms.TabPage serviceTabPage;
		private System.Windows.Forms.Label pollingIntervalLabel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.ListBox databasesListBox;
		private System.Windows.Forms.Label completedTaskRemovalTimeLabel;
		private System.Windows.Forms.Button removeDatabaseButton;
		private System.Windows.Forms.Button addDatabasesButton;
		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.PrintDialog printDialog;
        private System.Windows.Forms.GroupBox printingOptionsGroupBox;
        private System.Windows.Forms.Button configurePrinterButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button stopServiceButton;
		private System.Windows.Forms.Button startServiceButton;
		private System.Windows.Forms.TextBox pollingIntervalTextBox;
		private System.Windows.Forms.TextBox taskRemovalTimeTextBox;
		private System.Windows.Forms.CheckBox serviceStartupCheckBox;
        private System.Windows.Forms.Label TaskExecutionTimeoutLabel;
        private System.Windows.Forms.TextBox taskExecutionTimeoutTextBox;
        private System.Windows.Forms.Label MinutesLabel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerConfigurationForm));
            this.configurationTabControl = new System.Windows.Forms.TabControl();
            this.databasesTabPage = new System.Windows.Forms.TabPage();
            this.removeDatabaseButton = new System.Windows.Forms.Button();
            this.addDatabasesButton = new System.Windows.Forms.Button();
            this.databasesListBox = new System.Windows.Forms.ListBox();
            this.serviceTabPage = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.MinutesLabel = new System.Windows.Forms.Label();
            this.taskExecutionTimeoutTextBox = new System.Windows.Forms.TextBox();
            this.TaskExecutionTimeoutLabel = new System.Windows.Forms.Label();
            this.serviceStartupCheckBox = new System.Windows.Forms.CheckBox();
            this.taskRemovalTimeTextBox = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.stopServiceButton = new System.Windows.Forms.Button();
            this.startServiceButton = new System.Windows.Forms.Button();
            this.pollingIntervalTextBox = new System.Windows.Forms.TextBox();
            this.pollingIntervalLabel = new System.Windows.Forms.Label();
            this.printingOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.configurePrinterButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.completedTaskRemovalTimeLabel = new System.Windows.Forms.Label();
            this.configurationTabControl.SuspendLayout();
            this.databasesTabPage.SuspendLayout();
            this.serviceTabPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.printingOptionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // configurationTabControl
            // 
            resources.ApplyResources(this.configurationTabControl, "configurationTabControl");
            this.configurationTabControl.Controls.Add(this.databasesTabPage);
            this.configurationTabControl.Controls.Add(this.serviceTabPage);
            this.configurationTabControl.Name = "configurationTabControl";
            this.configurationTabControl.SelectedIndex = 0;
            // 
            // databasesTabPage
            // 
            this.databasesTabPage.Controls.Add(this.removeDatabaseButton);
            this.databasesTabPage.Controls.Add(this.addDatabasesButton);
            this.databasesTabPage.Controls.Add(this.databasesListBox);
            resources.ApplyResources(this.databasesTabPage, "databasesTabPage");
            this.databasesTabPage.Name = "databasesTabPage";
            this.databasesTabPage.UseVisualStyleBackColor = true;
            // 
            // removeDatabaseButton
            // 
            resources.ApplyResources(this.removeDatabaseButton, "removeDatabaseButton");
            this.removeDatabaseButton.Name = "removeDatabaseButton";
            this.removeDatabaseButton.UseVisualStyleBackColor = true;
            this.removeDatabaseButton.Click += new System.EventHandler(this.OnRemoveButtonClick);
            // 
            // addDatabasesButton
            // 
            resources.ApplyResources(this.addDatabasesButton, "addDatabasesButton");
            this.addDatabasesButton.Name = "addDatabasesButton";
            this.addDatabasesButton.UseVisualStyleBackColor = true;
            this.addDatabasesButton.Click += new System.EventHandler(this.OnAddDatabaseButtonClick);
            // 
            // databasesListBox
            // 
            this.databasesListBox.FormattingEnabled = true;
            resources.ApplyResources(this.databasesListBox, "databasesListBox");
            this.databasesListBox.Name = "databasesListBox";
            this.databasesListBox.SelectedIndexChanged += new System.EventHandler(this.OnDatabaseListBoxSelectedIndexChanged);
            // 
            // serviceTabPage
            // 
            this.serviceTabPage.Controls.Add(this.groupBox1);
            this.serviceTabPage.Controls.Add(this.printingOptionsGroupBox);
            resources.ApplyResources(this.serviceTabPage, "serviceTabPage");
            this.serviceTabPage.Name = "serviceTabPage";
            this.serviceTabPage.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.MinutesLabel);
            this.groupBox1.Controls.Add(this.taskExecutionTimeoutTextBox);
            this.groupBox1.Controls.Add(this.TaskExecutionTimeoutLabel);
            this.groupBox1.Controls.Add(this.serviceStartupCheckBox);
            this.groupBox1.Controls.Add(this.completedTaskRemovalTimeLabel);
            this.groupBox1.Controls.Add(this.taskRemovalTimeTextBox);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.stopServiceButton);
            this.groupBox1.Controls.Add(this.startServiceButton);
            this.groupBox1.Controls.Add(this.pollingIntervalTextBox);
            this.groupBox1.Controls.Add(this.pollingIntervalLabel);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // MinutesLabel
            // 
            resources.ApplyResources(this.MinutesLabel, "MinutesLabel");
            this.MinutesLabel.Name = "MinutesLabel";
            // 
            // taskExecutionTimeoutTextBox
            // 
            resources.ApplyResources(this.taskExecutionTimeoutTextBox, "taskExecutionTimeoutTextBox");
            this.taskExecutionTimeoutTextBox.Name = "taskExecutionTimeoutTextBox";
            // 
            // TaskExecutionTimeoutLabel
            // 
            resources.ApplyResources(this.TaskExecutionTimeoutLabel, "TaskExecutionTimeoutLabel");
            this.TaskExecutionTimeoutLabel.Name = "TaskExecutionTimeoutLabel";
            // 
            // serviceStartupCheckBox
            // 
            resources.ApplyResources(this.serviceStartupCheckBox, "serviceStartupCheckBox");
            this.serviceStartupCheckBox.Name = "serviceStartupCheckBox";
            this.serviceStartupCheckBox.UseVisualStyleBackColor = true;
            this.serviceStartupCheckBox.CheckedChanged += new System.EventHandler(this.OnServiceStartTypeChanged);
            // 
            // taskRemovalTimeTextBox
            // 
            resources.ApplyResources(this.taskRemovalTimeTextBox, "taskRemovalTimeTextBox");
            this.taskRemovalTimeTextBox.Name = "taskRemovalTimeTextBox";
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            // 
            // stopServiceButton
            // 
            resources.ApplyResources(this.stopServiceButton, "stopServiceButton");
            this.stopServiceButton.Name = "stopServiceButton";
            this.stopServiceButton.UseVisualStyleBackColor = true;
            this.stopServiceButton.Click += new System.EventHandler(this.OnStopServiceButtonClick);
            // 
            // startServiceButton
            // 
            resources.ApplyResources(this.startServiceButton, "startServiceButton");
            this.startServiceButton.Name = "startServiceButton";
            this.startServiceButton.UseVisualStyleBackColor = true;
            this.startServiceButton.Click += new System.EventHandler(this.OnStartServiceButtonClick);
            // 
            // pollingIntervalTextBox
            // 
            resources.ApplyResources(this.pollingIntervalTextBox, "pollingIntervalTextBox");
            this.pollingIntervalTextBox.Name = "pollingIntervalTextBox";
            // 
            // pollingIntervalLabel
            // 
            resources.ApplyResources(this.pollingIntervalLabel, "pollingIntervalLabel");
            this.pollingIntervalLabel.Name = "pollingIntervalLabel";
            // 
            // printingOptionsGroupBox
            // 
            this.printingOptionsGroupBox.Controls.Add(this.configurePrinterButton);
            resources.ApplyResources(this.printingOptionsGroupBox, "printingOptionsGroupBox");
            this.printingOptionsGroupBox.Name = "printingOptionsGroupBox";
            this.printingOptionsGroupBox.TabStop = false;
            // 
            // configurePrinterButton
            // 
            resources.ApplyResources(this.configurePrinterButton, "configurePrinterButton");
            this.configurePrinterButton.Name = "configurePrinterButton";
            this.configurePrinterButton.UseVisualStyleBackColor = true;
            this.configurePrinterButton.Click += new System.EventHandler(this.OnConfigurePrinterClick);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOkButtonClick);
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.Name = "applyButton";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.OnApplyButtonClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // printDialog
            // 
            this.printDialog.UseEXDialog = true;
            // 
            // completedTaskRemovalTimeLabel
            // 
            resources.ApplyResources(this.completedTaskRemovalTimeLabel, "completedTaskRemovalTimeLabel");
            this.completedTaskRemovalTimeLabel.Name = "completedTaskRemovalTimeLabel";
            // 
            // SchedulerConfigurationForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.configurationTabControl);
            this.Name = "SchedulerConfigurationForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SchedulerConfigurationForm_FormClosed);
            this.Load += new System.EventHandler(this.OnLoad);
            this.configurationTabControl.ResumeLayout(false);
            this.databasesTabPage.ResumeLayout(false);
            this.serviceTabPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.printingOptionsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion
	}
}
