namespace Telnovex.UI
{
    partial class MGDDeviceTabCtrl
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

        private void InitializeComponent()
        {
            System.Windows.Forms.TextBox textBox1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MGDDeviceTabCtrl));
            this.systemVoltageLabel = new System.Windows.Forms.Label();
            this.firmwareVersionLabel = new System.Windows.Forms.Label();
            this.siteIDLabel = new System.Windows.Forms.Label();
            this.SensorSpanComboBox = new System.Windows.Forms.ComboBox();
            this.secondaryDepthSensor_offsetUnitsLabel = new System.Windows.Forms.Label();
            this.secondaryDepthSensor_spanUnitsLabel = new System.Windows.Forms.Label();
            this.secondaryDepthSensor_offsetTextBox = new System.Windows.Forms.TextBox();
            this.secondaryDepthSensor_spanTextBox = new System.Windows.Forms.TextBox();
            this.secondaryDepthSensor_typeComboBox = new System.Windows.Forms.ComboBox();
            this.batteryGroupBox = new System.Windows.Forms.GroupBox();
            this.battery_projectedLifeLabel = new System.Windows.Forms.Label();
            this.battery_typeComboBox = new System.Windows.Forms.ComboBox();
            this.comGroupBox = new System.Windows.Forms.GroupBox();
            this.passThroughLabel = new System.Windows.Forms.Label();
            this.passThroughComboBox = new System.Windows.Forms.ComboBox();
            this.phoneNumberTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.baudRateComboBox = new System.Windows.Forms.ComboBox();
            this.comPortComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.connectionTypeModemRadioButton = new System.Windows.Forms.RadioButton();
            this.connectionTypeDirectRadioButton = new System.Windows.Forms.RadioButton();
            textBox1 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox2 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.GroupBox groupBox3 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label systemVoltage = new System.Windows.Forms.Label();
            System.Windows.Forms.Label firmwareVersion = new System.Windows.Forms.Label();
            System.Windows.Forms.Label SiteID = new System.Windows.Forms.Label();
            System.Windows.Forms.Label battery_projectedLife = new System.Windows.Forms.Label();
            System.Windows.Forms.Label battery_type = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox SecondaryDepthSensorGroupBox = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label secondaryDepthSensor_offset = new System.Windows.Forms.Label();
            System.Windows.Forms.Label secondaryDepthSensor_span = new System.Windows.Forms.Label();
            System.Windows.Forms.Label secondaryDepthSensor_type = new System.Windows.Forms.Label();
            groupBox3.SuspendLayout();
            SecondaryDepthSensorGroupBox.SuspendLayout();
            this.batteryGroupBox.SuspendLayout();
            this.comGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            textBox1.BackColor = System.Drawing.Color.Yellow;
            textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(textBox1, "textBox1");
            textBox1.Name = "textBox1";
            textBox1.ReadOnly = true;
            // 
            // textBox2
            // 
            textBox2.BackColor = System.Drawing.Color.Yellow;
            textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(textBox2, "textBox2");
            textBox2.Name = "textBox2";
            textBox2.ReadOnly = true;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(this.systemVoltageLabel);
            groupBox3.Controls.Add(systemVoltage);
            groupBox3.Controls.Add(this.firmwareVersionLabel);
            groupBox3.Controls.Add(firmwareVersion);
            groupBox3.Controls.Add(this.siteIDLabel);
            groupBox3.Controls.Add(SiteID);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // systemVoltageLabel
            // 
            resources.ApplyResources(this.systemVoltageLabel, "systemVoltageLabel");
            this.systemVoltageLabel.Name = "systemVoltageLabel";
            // 
            // systemVoltage
            // 
            resources.ApplyResources(systemVoltage, "systemVoltage");
            systemVoltage.Name = "systemVoltage";
            // 
            // firmwareVersionLabel
            // 
            resources.ApplyResources(this.firmwareVersionLabel, "firmwareVersionLabel");
            this.firmwareVersionLabel.Name = "firmwareVersionLabel";
            // 
            // firmwareVersion
            // 
            resources.ApplyResources(firmwareVersion, "firmwareVersion");
            firmwareVersion.Name = "firmwareVersion";
            // 
            // siteIDLabel
            // 
            resources.ApplyResources(this.siteIDLabel, "siteIDLabel");
            this.siteIDLabel.Name = "siteIDLabel";
            // 
            // SiteID
            // 
            resources.ApplyResources(SiteID, "SiteID");
            SiteID.Name = "SiteID";
            // 
            // battery_projectedLife
            // 
            resources.ApplyResources(battery_projectedLife, "battery_projectedLife");
            battery_projectedLife.Name = "battery_projectedLife";
            // 
            // battery_type
            // 
            resources.ApplyResources(battery_type, "battery_type");
            battery_type.Name = "battery_type";
            // 
            // SecondaryDepthSensorGroupBox
            // 
            SecondaryDepthSensorGroupBox.Controls.Add(this.SensorSpanComboBox);
            SecondaryDepthSensorGroupBox.Controls.Add(this.secondaryDepthSensor_offsetUnitsLabel);
            SecondaryDepthSensorGroupBox.Controls.Add(this.secondaryDepthSensor_spanUnitsLabel);
            SecondaryDepthSensorGroupBox.Controls.Add(this.secondaryDepthSensor_offsetTextBox);
            SecondaryDepthSensorGroupBox.Controls.Add(this.secondaryDepthSensor_spanTextBox);
            SecondaryDepthSensorGroupBox.Controls.Add(this.secondaryDepthSensor_typeComboBox);
            SecondaryDepthSensorGroupBox.Controls.Add(secondaryDepthSensor_offset);
            SecondaryDepthSensorGroupBox.Controls.Add(secondaryDepthSensor_span);
            SecondaryDepthSensorGroupBox.Controls.Add(secondaryDepthSensor_type);
            resources.ApplyResources(SecondaryDepthSensorGroupBox, "SecondaryDepthSensorGroupBox");
            SecondaryDepthSensorGroupBox.Name = "SecondaryDepthSensorGroupBox";
            SecondaryDepthSensorGroupBox.TabStop = false;
            // 
            // SensorSpanComboBox
            // 
            this.SensorSpanComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SensorSpanComboBox.FormattingEnabled = true;
            this.SensorSpanComboBox.Items.AddRange(new object[] {
            resources.GetString("SensorSpanComboBox.Items"),
            resources.GetString("SensorSpanComboBox.Items1"),
            resources.GetString("SensorSpanComboBox.Items2"),
            resources.GetString("SensorSpanComboBox.Items3"),
            resources.GetString("SensorSpanComboBox.Items4"),
            resources.GetString("SensorSpanComboBox.Items5"),
            resources.GetString("SensorSpanComboBox.Items6"),
            resources.GetString("SensorSpanComboBox.Items7")});
            resources.ApplyResources(this.SensorSpanComboBox, "SensorSpanComboBox");
            this.SensorSpanComboBox.Name = "SensorSpanComboBox";
            this.SensorSpanComboBox.SelectedIndexChanged += new System.EventHandler(this.SensorSpanComboBox_SelectedIndexChanged);
            // 
            // secondaryDepthSensor_offsetUnitsLabel
            // 
            resources.ApplyResources(this.secondaryDepthSensor_offsetUnitsLabel, "secondaryDepthSensor_offsetUnitsLabel");
            this.secondaryDepthSensor_offsetUnitsLabel.Name = "secondaryDepthSensor_offsetUnitsLabel";
            // 
            // secondaryDepthSensor_spanUnitsLabel
            // 
            resources.ApplyResources(this.secondaryDepthSensor_spanUnitsLabel, "secondaryDepthSensor_spanUnitsLabel");
            this.secondaryDepthSensor_spanUnitsLabel.Name = "secondaryDepthSensor_spanUnitsLabel";
            // 
            // secondaryDepthSensor_offsetTextBox
            // 
            resources.ApplyResources(this.secondaryDepthSensor_offsetTextBox, "secondaryDepthSensor_offsetTextBox");
            this.secondaryDepthSensor_offsetTextBox.Name = "secondaryDepthSensor_offsetTextBox";
            // 
            // secondaryDepthSensor_spanTextBox
            // 
            resources.ApplyResources(this.secondaryDepthSensor_spanTextBox, "secondaryDepthSensor_spanTextBox");
            this.secondaryDepthSensor_spanTextBox.Name = "secondaryDepthSensor_spanTextBox";
            this.secondaryDepthSensor_spanTextBox.TextChanged += new System.EventHandler(this.secondaryDepthSensor_spanTextBox_TextChanged);
            // 
            // secondaryDepthSensor_typeComboBox
            // 
            this.secondaryDepthSensor_typeComboBox.CausesValidation = false;
            this.secondaryDepthSensor_typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.secondaryDepthSensor_typeComboBox.FormattingEnabled = true;
            this.secondaryDepthSensor_typeComboBox.Items.AddRange(new object[] {
            resources.GetString("secondaryDepthSensor_typeComboBox.Items"),
            resources.GetString("secondaryDepthSensor_typeComboBox.Items1"),
            resources.GetString("secondaryDepthSensor_typeComboBox.Items2")});
            resources.ApplyResources(this.secondaryDepthSensor_typeComboBox, "secondaryDepthSensor_typeComboBox");
            this.secondaryDepthSensor_typeComboBox.Name = "secondaryDepthSensor_typeComboBox";
            this.secondaryDepthSensor_typeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSecondarySensorTypeChange);
            // 
            // secondaryDepthSensor_offset
            // 
            resources.ApplyResources(secondaryDepthSensor_offset, "secondaryDepthSensor_offset");
            secondaryDepthSensor_offset.Name = "secondaryDepthSensor_offset";
            // 
            // secondaryDepthSensor_span
            // 
            resources.ApplyResources(secondaryDepthSensor_span, "secondaryDepthSensor_span");
            secondaryDepthSensor_span.Name = "secondaryDepthSensor_span";
            // 
            // secondaryDepthSensor_type
            // 
            resources.ApplyResources(secondaryDepthSensor_type, "secondaryDepthSensor_type");
            secondaryDepthSensor_type.Name = "secondaryDepthSensor_type";
            // 
            // batteryGroupBox
            // 
            this.batteryGroupBox.Controls.Add(this.battery_projectedLifeLabel);
            this.batteryGroupBox.Controls.Add(battery_projectedLife);
            this.batteryGroupBox.Controls.Add(battery_type);
            this.batteryGroupBox.Controls.Add(this.battery_typeComboBox);
            resources.ApplyResources(this.batteryGroupBox, "batteryGroupBox");
            this.batteryGroupBox.Name = "batteryGroupBox";
            this.batteryGroupBox.TabStop = false;
            // 
            // battery_projectedLifeLabel
            // 
            resources.ApplyResources(this.battery_projectedLifeLabel, "battery_projectedLifeLabel");
            this.battery_projectedLifeLabel.Name = "battery_projectedLifeLabel";
            // 
            // battery_typeComboBox
            // 
            this.battery_typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.battery_typeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.battery_typeComboBox, "battery_typeComboBox");
            this.battery_typeComboBox.Name = "battery_typeComboBox";
            this.battery_typeComboBox.SelectedValueChanged += new System.EventHandler(this.OnBatteryTypeSelectedValueChange);
            // 
            // comGroupBox
            // 
            this.comGroupBox.Controls.Add(this.passThroughLabel);
            this.comGroupBox.Controls.Add(this.passThroughComboBox);
            this.comGroupBox.Controls.Add(this.phoneNumberTextBox);
            this.comGroupBox.Controls.Add(this.label5);
            this.comGroupBox.Controls.Add(this.baudRateComboBox);
            this.comGroupBox.Controls.Add(this.comPortComboBox);
            this.comGroupBox.Controls.Add(this.label4);
            this.comGroupBox.Controls.Add(this.label2);
            this.comGroupBox.Controls.Add(this.label1);
            this.comGroupBox.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.comGroupBox, "comGroupBox");
            this.comGroupBox.Name = "comGroupBox";
            this.comGroupBox.TabStop = false;
            // 
            // passThroughLabel
            // 
            resources.ApplyResources(this.passThroughLabel, "passThroughLabel");
            this.passThroughLabel.Name = "passThroughLabel";
            // 
            // passThroughComboBox
            // 
            this.passThroughComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.passThroughComboBox.FormattingEnabled = true;
            this.passThroughComboBox.Items.AddRange(new object[] {
            resources.GetString("passThroughComboBox.Items"),
            resources.GetString("passThroughComboBox.Items1"),
            resources.GetString("passThroughComboBox.Items2"),
            resources.GetString("passThroughComboBox.Items3"),
            resources.GetString("passThroughComboBox.Items4"),
            resources.GetString("passThroughComboBox.Items5")});
            resources.ApplyResources(this.passThroughComboBox, "passThroughComboBox");
            this.passThroughComboBox.Name = "passThroughComboBox";
            this.passThroughComboBox.SelectedIndexChanged += new System.EventHandler(this.OnPassThroughSelectedIndexChanged);
            // 
            // phoneNumberTextBox
            // 
            resources.ApplyResources(this.phoneNumberTextBox, "phoneNumberTextBox");
            this.phoneNumberTextBox.Name = "phoneNumberTextBox";
            this.phoneNumberTextBox.TextChanged += new System.EventHandler(this.OnPhoneNumberTextChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // baudRateComboBox
            // 
            this.baudRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baudRateComboBox.FormatString = "N0";
            this.baudRateComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.baudRateComboBox, "baudRateComboBox");
            this.baudRateComboBox.Name = "baudRateComboBox";
            this.baudRateComboBox.SelectedIndexChanged += new System.EventHandler(this.OnBaudRateSelectedIndexChanged);
            // 
            // comPortComboBox
            // 
            this.comPortComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comPortComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.comPortComboBox, "comPortComboBox");
            this.comPortComboBox.Name = "comPortComboBox";
            this.comPortComboBox.SelectedIndexChanged += new System.EventHandler(this.OnCOMPortSelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.connectionTypeModemRadioButton);
            this.groupBox2.Controls.Add(this.connectionTypeDirectRadioButton);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // connectionTypeModemRadioButton
            // 
            resources.ApplyResources(this.connectionTypeModemRadioButton, "connectionTypeModemRadioButton");
            this.connectionTypeModemRadioButton.Name = "connectionTypeModemRadioButton";
            this.connectionTypeModemRadioButton.UseVisualStyleBackColor = true;
            this.connectionTypeModemRadioButton.CheckedChanged += new System.EventHandler(this.OnModemCheckedChanged);
            // 
            // connectionTypeDirectRadioButton
            // 
            resources.ApplyResources(this.connectionTypeDirectRadioButton, "connectionTypeDirectRadioButton");
            this.connectionTypeDirectRadioButton.Checked = true;
            this.connectionTypeDirectRadioButton.Name = "connectionTypeDirectRadioButton";
            this.connectionTypeDirectRadioButton.TabStop = true;
            this.connectionTypeDirectRadioButton.UseVisualStyleBackColor = true;
            this.connectionTypeDirectRadioButton.CheckedChanged += new System.EventHandler(this.OnDirectCheckedChanged);
            // 
            // MGDDeviceTabCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(textBox1);
            this.Controls.Add(SecondaryDepthSensorGroupBox);
            this.Controls.Add(this.batteryGroupBox);
            this.Controls.Add(groupBox3);
            this.Controls.Add(textBox2);
            this.Controls.Add(this.comGroupBox);
            this.Name = "MGDDeviceTabCtrl";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.helpRequested);
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            SecondaryDepthSensorGroupBox.ResumeLayout(false);
            SecondaryDepthSensorGroupBox.PerformLayout();
            this.batteryGroupBox.ResumeLayout(false);
            this.batteryGroupBox.PerformLayout();
            this.comGroupBox.ResumeLayout(false);
            this.comGroupBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton connectionTypeModemRadioButton;
        private System.Windows.Forms.RadioButton connectionTypeDirectRadioButton;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox baudRateComboBox;
        private System.Windows.Forms.ComboBox comPortComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox phoneNumberTextBox;
        private System.Windows.Forms.ComboBox passThroughComboBox;
        private System.Windows.Forms.Label passThroughLabel;
        private System.Windows.Forms.Label firmwareVersionLabel;
        private System.Windows.Forms.Label siteIDLabel;
        private System.Windows.Forms.Label systemVoltageLabel;
        private System.Windows.Forms.Label battery_projectedLifeLabel;
        private System.Windows.Forms.ComboBox battery_typeComboBox;
        private System.Windows.Forms.Label secondaryDepthSensor_offsetUnitsLabel;
        private System.Windows.Forms.Label secondaryDepthSensor_spanUnitsLabel;
        private System.Windows.Forms.TextBox secondaryDepthSensor_offsetTextBox;
        private System.Windows.Forms.TextBox secondaryDepthSensor_spanTextBox;
        private System.Windows.Forms.ComboBox secondaryDepthSensor_typeComboBox;
        private System.Windows.Forms.GroupBox comGroupBox;
        private System.Windows.Forms.GroupBox batteryGroupBox;
        private System.Windows.Forms.ComboBox SensorSpanComboBox;
    }
}
