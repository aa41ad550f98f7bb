namespace Telnovex.UI
{
    partial class MGDMeasurmentsCtrl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MGDMeasurmentsCtrl));
            this.actionsGroupBox = new System.Windows.Forms.GroupBox();
            this.actionButtonsPanel = new System.Windows.Forms.Panel();
            this.AdjustLevelButton = new System.Windows.Forms.Button();
            this.eraseRecorderButton = new System.Windows.Forms.Button();
            this.programAndRestartButton = new System.Windows.Forms.Button();
            this.benchTestButton = new System.Windows.Forms.Button();
            this.fieldTestButton = new System.Windows.Forms.Button();
            this.sleepButton = new System.Windows.Forms.Button();
            this.quickDataButton = new System.Windows.Forms.Button();
            this.restartButton = new System.Windows.Forms.Button();
            this.output_label = new System.Windows.Forms.Label();
            this.outputTextBox = new System.Windows.Forms.TextBox();
            this.advancedCommandsButton = new System.Windows.Forms.Button();
            this.displayUnitsGroupBox = new System.Windows.Forms.GroupBox();
            this.displayUnits_temperatureComboBox = new System.Windows.Forms.ComboBox();
            this.displayUnits_levelComboBox = new System.Windows.Forms.ComboBox();
            this.displayUnits_velocityComboBox = new System.Windows.Forms.ComboBox();
            this.displayUnits_flowComboBox = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.Label flow_label = new System.Windows.Forms.Label();
            System.Windows.Forms.Label velocity_label = new System.Windows.Forms.Label();
            System.Windows.Forms.Label level_label = new System.Windows.Forms.Label();
            System.Windows.Forms.Label temperature_label = new System.Windows.Forms.Label();
            this.actionsGroupBox.SuspendLayout();
            this.actionButtonsPanel.SuspendLayout();
            this.displayUnitsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // flow_label
            // 
            resources.ApplyResources(flow_label, "flow_label");
            flow_label.Name = "flow_label";
            // 
            // velocity_label
            // 
            resources.ApplyResources(velocity_label, "velocity_label");
            velocity_label.Name = "velocity_label";
            // 
            // level_label
            // 
            resources.ApplyResources(level_label, "level_label");
            level_label.Name = "level_label";
            // 
            // temperature_label
            // 
            resources.ApplyResources(temperature_label, "temperature_label");
            temperature_label.Name = "temperature_label";
            // 
            // actionsGroupBox
            // 
            this.actionsGroupBox.Controls.Add(this.actionButtonsPanel);
            this.actionsGroupBox.Controls.Add(this.output_label);
            this.actionsGroupBox.Controls.Add(this.outputTextBox);
            this.actionsGroupBox.Controls.Add(this.advancedCommandsButton);
            resources.ApplyResources(this.actionsGroupBox, "actionsGroupBox");
            this.actionsGroupBox.Name = "actionsGroupBox";
            this.actionsGroupBox.TabStop = false;
            // 
            // actionButtonsPanel
            // 
            this.actionButtonsPanel.Controls.Add(this.AdjustLevelButton);
            this.actionButtonsPanel.Controls.Add(this.eraseRecorderButton);
            this.actionButtonsPanel.Controls.Add(this.programAndRestartButton);
            this.actionButtonsPanel.Controls.Add(this.benchTestButton);
            this.actionButtonsPanel.Controls.Add(this.fieldTestButton);
            this.actionButtonsPanel.Controls.Add(this.sleepButton);
            this.actionButtonsPanel.Controls.Add(this.quickDataButton);
            this.actionButtonsPanel.Controls.Add(this.restartButton);
            resources.ApplyResources(this.actionButtonsPanel, "actionButtonsPanel");
            this.actionButtonsPanel.Name = "actionButtonsPanel";
            // 
            // AdjustLevelButton
            // 
            resources.ApplyResources(this.AdjustLevelButton, "AdjustLevelButton");
            this.AdjustLevelButton.Name = "AdjustLevelButton";
            this.AdjustLevelButton.UseVisualStyleBackColor = true;
            this.AdjustLevelButton.Click += new System.EventHandler(this.AdjustLevelButton_Click);
            // 
            // eraseRecorderButton
            // 
            resources.ApplyResources(this.eraseRecorderButton, "eraseRecorderButton");
            this.eraseRecorderButton.Name = "eraseRecorderButton";
            this.eraseRecorderButton.UseVisualStyleBackColor = true;
            this.eraseRecorderButton.Click += new System.EventHandler(this.OnEraseRecorderButtonClick);
            // 
            // programAndRestartButton
            // 
            resources.ApplyResources(this.programAndRestartButton, "programAndRestartButton");
            this.programAndRestartButton.Name = "programAndRestartButton";
            this.programAndRestartButton.Click += new System.EventHandler(this.OnProgramAndRestartButtonClick);
            // 
            // benchTestButton
            // 
            resources.ApplyResources(this.benchTestButton, "benchTestButton");
            this.benchTestButton.Name = "benchTestButton";
            this.benchTestButton.UseVisualStyleBackColor = true;
            this.benchTestButton.Click += new System.EventHandler(this.OnBenchTestButtonClick);
            // 
            // fieldTestButton
            // 
            resources.ApplyResources(this.fieldTestButton, "fieldTestButton");
            this.fieldTestButton.Name = "fieldTestButton";
            this.fieldTestButton.UseVisualStyleBackColor = true;
            this.fieldTestButton.Click += new System.EventHandler(this.OnFieldTestButtonClick);
            // 
            // sleepButton
            // 
            resources.ApplyResources(this.sleepButton, "sleepButton");
            this.sleepButton.Name = "sleepButton";
            this.sleepButton.UseVisualStyleBackColor = true;
            this.sleepButton.Click += new System.EventHandler(this.OnSleepButtonClick);
            // 
            // quickDataButton
            // 
            resources.ApplyResources(this.quickDataButton, "quickDataButton");
            this.quickDataButton.Name = "quickDataButton";
            this.quickDataButton.Click += new System.EventHandler(this.OnQuickDataButtonClick);
            // 
            // restartButton
            // 
            resources.ApplyResources(this.restartButton, "restartButton");
            this.restartButton.Name = "restartButton";
            this.restartButton.UseVisualStyleBackColor = true;
            this.restartButton.Click += new System.EventHandler(this.OnRestartButtonClick);
            // 
            // output_label
            // 
            resources.ApplyResources(this.output_label, "output_label");
            this.output_label.Name = "output_label";
            // 
            // outputTextBox
            // 
            this.outputTextBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.outputTextBox, "outputTextBox");
            this.outputTextBox.Name = "outputTextBox";
            this.outputTextBox.ReadOnly = true;
            // 
            // advancedCommandsButton
            // 
            resources.ApplyResources(this.advancedCommandsButton, "advancedCommandsButton");
            this.advancedCommandsButton.Name = "advancedCommandsButton";
            this.advancedCommandsButton.UseVisualStyleBackColor = true;
            this.advancedCommandsButton.Click += new System.EventHandler(this.OnAdvancedCommandsClick);
            // 
            // displayUnitsGroupBox
            // 
            this.displayUnitsGroupBox.Controls.Add(this.displayUnits_temperatureComboBox);
            this.displayUnitsGroupBox.Controls.Add(this.displayUnits_levelComboBox);
            this.displayUnitsGroupBox.Controls.Add(this.displayUnits_velocityComboBox);
            this.displayUnitsGroupBox.Controls.Add(this.displayUnits_flowComboBox);
            this.displayUnitsGroupBox.Controls.Add(temperature_label);
            this.displayUnitsGroupBox.Controls.Add(level_label);
            this.displayUnitsGroupBox.Controls.Add(velocity_label);
            this.displayUnitsGroupBox.Controls.Add(flow_label);
            resources.ApplyResources(this.displayUnitsGroupBox, "displayUnitsGroupBox");
            this.displayUnitsGroupBox.Name = "displayUnitsGroupBox";
            this.displayUnitsGroupBox.TabStop = false;
            // 
            // displayUnits_temperatureComboBox
            // 
            this.displayUnits_temperatureComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.displayUnits_temperatureComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.displayUnits_temperatureComboBox, "displayUnits_temperatureComboBox");
            this.displayUnits_temperatureComboBox.Name = "displayUnits_temperatureComboBox";
            this.displayUnits_temperatureComboBox.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChanged);
            // 
            // displayUnits_levelComboBox
            // 
            this.displayUnits_levelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.displayUnits_levelComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.displayUnits_levelComboBox, "displayUnits_levelComboBox");
            this.displayUnits_levelComboBox.Name = "displayUnits_levelComboBox";
            this.displayUnits_levelComboBox.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChanged);
            // 
            // displayUnits_velocityComboBox
            // 
            this.displayUnits_velocityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.displayUnits_velocityComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.displayUnits_velocityComboBox, "displayUnits_velocityComboBox");
            this.displayUnits_velocityComboBox.Name = "displayUnits_velocityComboBox";
            this.displayUnits_velocityComboBox.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChanged);
            // 
            // displayUnits_flowComboBox
            // 
            this.displayUnits_flowComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.displayUnits_flowComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.displayUnits_flowComboBox, "displayUnits_flowComboBox");
            this.displayUnits_flowComboBox.Name = "displayUnits_flowComboBox";
            this.displayUnits_flowComboBox.SelectedValueChanged += new System.EventHandler(this.OnSelectedValueChanged);
            // 
            // MGDMeasurmentsCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.displayUnitsGroupBox);
            this.Controls.Add(this.actionsGroupBox);
            this.Name = "MGDMeasurmentsCtrl";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.helpRequested);
            this.actionsGroupBox.ResumeLayout(false);
            this.actionsGroupBox.PerformLayout();
            this.actionButtonsPanel.ResumeLayout(false);
            this.displayUnitsGroupBox.ResumeLayout(false);
            this.displayUnitsGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox actionsGroupBox;
        private System.Windows.Forms.Button fieldTestButton;
        private System.Windows.Forms.Button benchTestButton;
        private System.Windows.Forms.Button quickDataButton;
        private System.Windows.Forms.Button programAndRestartButton;
        private System.Windows.Forms.Button sleepButton;
        private System.Windows.Forms.Button restartButton;
        private System.Windows.Forms.TextBox outputTextBox;
        private System.Windows.Forms.GroupBox displayUnitsGroupBox;
        private System.Windows.Forms.Label output_label;
        private System.Windows.Forms.Panel actionButtonsPanel;
        private System.Windows.Forms.ComboBox displayUnits_temperatureComboBox;
        private System.Windows.Forms.ComboBox displayUnits_levelComboBox;
        private System.Windows.Forms.ComboBox displayUnits_velocityComboBox;
        private System.Windows.Forms.ComboBox displayUnits_flowComboBox;
        private System.Windows.Forms.Button eraseRecorderButton;
        private System.Windows.Forms.Button advancedCommandsButton;
        private System.Windows.Forms.Button AdjustLevelButton;
    }
}
