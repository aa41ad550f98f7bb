namespace Telnovex.UI
{
    partial class AccQMinDataCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccQMinDataCtrl));
            this.sampling_velocityPrecisionLabel = new System.Windows.Forms.Label();
            this.sampling_samplesAveragedComboBox = new System.Windows.Forms.ComboBox();
            this.sampling_SampleIntervalComboBox = new System.Windows.Forms.ComboBox();
            this.secondaryRate_SamplesAvgComboBox = new System.Windows.Forms.ComboBox();
            this.secondaryRate_DataIntervalComboBox = new System.Windows.Forms.ComboBox();
            this.secondaryRate_depthExitValueTextBox = new System.Windows.Forms.TextBox();
            this.secondaryRate_depthEnterValueTextBox = new System.Windows.Forms.TextBox();
            this.secondaryRate_velocityExitValueTextBox = new System.Windows.Forms.TextBox();
            this.secondaryRate_velocityEnterValueTextBox = new System.Windows.Forms.TextBox();
            this.secondaryRate_flowExitValueTextBox = new System.Windows.Forms.TextBox();
            this.secondaryRate_flowEnterValueTextBox = new System.Windows.Forms.TextBox();
            this.secondaryRate_depthUnitsLabel = new System.Windows.Forms.Label();
            this.secondaryRate_velocityUnitsLabel = new System.Windows.Forms.Label();
            this.secondaryRate_flowUnitsLabel = new System.Windows.Forms.Label();
            this.secondaryRate_enableBurstSamplingCheckBox = new System.Windows.Forms.CheckBox();
            this.dataFormat_fullDataIntervalTextBox = new System.Windows.Forms.TextBox();
            this.dataFormat_outputOverSerialCheckBox = new System.Windows.Forms.CheckBox();
            this.dataFormat_recordInternallyCheckBox = new System.Windows.Forms.CheckBox();
            this.dataFormat_dataTypePercentGoodCheckBox = new System.Windows.Forms.CheckBox();
            this.dataFormat_dataTypeCorrelationCheckBox = new System.Windows.Forms.CheckBox();
            this.dataFormat_dataTypeAmplitudeCheckBox = new System.Windows.Forms.CheckBox();
            this.dataFormat_dataTypeVelocityCheckBox = new System.Windows.Forms.CheckBox();
            this.dataFormat_recorderModeComboBox = new System.Windows.Forms.ComboBox();
            this.dataFormat_dataFormatComboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.samplingGroupBox = new System.Windows.Forms.GroupBox();
            this.sampling_velcoityPrecision = new System.Windows.Forms.Label();
            this.sampling_samplesAveraged = new System.Windows.Forms.Label();
            this.sampling_dataInterval = new System.Windows.Forms.Label();
            this.burstSamplingGroupBox = new System.Windows.Forms.GroupBox();
            this.secondaryRate_depthLabel = new System.Windows.Forms.Label();
            this.secondaryRate_velocityLabel = new System.Windows.Forms.Label();
            this.secondaryRate_flow = new System.Windows.Forms.Label();
            this.burstSamplingExitValue = new System.Windows.Forms.Label();
            this.burstSamplingEnterValue = new System.Windows.Forms.Label();
            this.secondaryRate_samplesAvg = new System.Windows.Forms.Label();
            this.secondaryRate_dataInterval = new System.Windows.Forms.Label();
            this.dataFormatGroupBox = new System.Windows.Forms.GroupBox();
            this.dataFormat_dataOutput = new System.Windows.Forms.Label();
            this.dataFormat_dataTypes = new System.Windows.Forms.Label();
            this.dataFormat_readings = new System.Windows.Forms.Label();
            this.dataFormat_fullDataInterval = new System.Windows.Forms.Label();
            this.dataFormat_dataFormat = new System.Windows.Forms.Label();
            this.samplingGroupBox.SuspendLayout();
            this.burstSamplingGroupBox.SuspendLayout();
            this.dataFormatGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // samplingGroupBox
            // 
            this.samplingGroupBox.Controls.Add(this.sampling_velocityPrecisionLabel);
            this.samplingGroupBox.Controls.Add(this.sampling_samplesAveragedComboBox);
            this.samplingGroupBox.Controls.Add(this.sampling_SampleIntervalComboBox);
            this.samplingGroupBox.Controls.Add(this.sampling_velcoityPrecision);
            this.samplingGroupBox.Controls.Add(this.sampling_samplesAveraged);
            this.samplingGroupBox.Controls.Add(this.sampling_dataInterval);
            resources.ApplyResources(this.samplingGroupBox, "samplingGroupBox");
            this.samplingGroupBox.Name = "samplingGroupBox";
            this.samplingGroupBox.TabStop = false;
            // 
            // sampling_velocityPrecisionLabel
            // 
            resources.ApplyResources(this.sampling_velocityPrecisionLabel, "sampling_velocityPrecisionLabel");
            this.sampling_velocityPrecisionLabel.Name = "sampling_velocityPrecisionLabel";
            // 
            // sampling_samplesAveragedComboBox
            // 
            this.sampling_samplesAveragedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sampling_samplesAveragedComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.sampling_samplesAveragedComboBox, "sampling_samplesAveragedComboBox");
            this.sampling_samplesAveragedComboBox.Name = "sampling_samplesAveragedComboBox";
            this.sampling_samplesAveragedComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSampleAverageValueChanged);
            // 
            // sampling_SampleIntervalComboBox
            // 
            this.sampling_SampleIntervalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sampling_SampleIntervalComboBox.FormattingEnabled = true;
            this.sampling_SampleIntervalComboBox.Items.AddRange(new object[] {
            resources.GetString("sampling_SampleIntervalComboBox.Items"),
            resources.GetString("sampling_SampleIntervalComboBox.Items1"),
            resources.GetString("sampling_SampleIntervalComboBox.Items2"),
            resources.GetString("sampling_SampleIntervalComboBox.Items3"),
            resources.GetString("sampling_SampleIntervalComboBox.Items4"),
            resources.GetString("sampling_SampleIntervalComboBox.Items5"),
            resources.GetString("sampling_SampleIntervalComboBox.Items6"),
            resources.GetString("sampling_SampleIntervalComboBox.Items7"),
            resources.GetString("sampling_SampleIntervalComboBox.Items8")});
            resources.ApplyResources(this.sampling_SampleIntervalComboBox, "sampling_SampleIntervalComboBox");
            this.sampling_SampleIntervalComboBox.Name = "sampling_SampleIntervalComboBox";
            this.sampling_SampleIntervalComboBox.SelectedValueChanged += new System.EventHandler(this.OnDataStorageIntervalSelectedValueChanged);
            // 
            // sampling_velcoityPrecision
            // 
            resources.ApplyResources(this.sampling_velcoityPrecision, "sampling_velcoityPrecision");
            this.sampling_velcoityPrecision.Name = "sampling_velcoityPrecision";
            // 
            // sampling_samplesAveraged
            // 
            resources.ApplyResources(this.sampling_samplesAveraged, "sampling_samplesAveraged");
            this.sampling_samplesAveraged.Name = "sampling_samplesAveraged";
            // 
            // sampling_dataInterval
            // 
            resources.ApplyResources(this.sampling_dataInterval, "sampling_dataInterval");
            this.sampling_dataInterval.Name = "sampling_dataInterval";
            // 
            // burstSamplingGroupBox
            // 
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_SamplesAvgComboBox);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_DataIntervalComboBox);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_depthExitValueTextBox);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_depthEnterValueTextBox);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_velocityExitValueTextBox);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_velocityEnterValueTextBox);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_flowExitValueTextBox);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_flowEnterValueTextBox);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_depthUnitsLabel);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_velocityUnitsLabel);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_flowUnitsLabel);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_depthLabel);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_velocityLabel);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_flow);
            this.burstSamplingGroupBox.Controls.Add(this.burstSamplingExitValue);
            this.burstSamplingGroupBox.Controls.Add(this.burstSamplingEnterValue);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_samplesAvg);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_dataInterval);
            this.burstSamplingGroupBox.Controls.Add(this.secondaryRate_enableBurstSamplingCheckBox);
            resources.ApplyResources(this.burstSamplingGroupBox, "burstSamplingGroupBox");
            this.burstSamplingGroupBox.Name = "burstSamplingGroupBox";
            this.burstSamplingGroupBox.TabStop = false;
            // 
            // secondaryRate_SamplesAvgComboBox
            // 
            this.secondaryRate_SamplesAvgComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.secondaryRate_SamplesAvgComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.secondaryRate_SamplesAvgComboBox, "secondaryRate_SamplesAvgComboBox");
            this.secondaryRate_SamplesAvgComboBox.Name = "secondaryRate_SamplesAvgComboBox";
            // 
            // secondaryRate_DataIntervalComboBox
            // 
            this.secondaryRate_DataIntervalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.secondaryRate_DataIntervalComboBox.FormattingEnabled = true;
            this.secondaryRate_DataIntervalComboBox.Items.AddRange(new object[] {
            resources.GetString("secondaryRate_DataIntervalComboBox.Items"),
            resources.GetString("secondaryRate_DataIntervalComboBox.Items1"),
            resources.GetString("secondaryRate_DataIntervalComboBox.Items2"),
            resources.GetString("secondaryRate_DataIntervalComboBox.Items3"),
            resources.GetString("secondaryRate_DataIntervalComboBox.Items4"),
            resources.GetString("secondaryRate_DataIntervalComboBox.Items5"),
            resources.GetString("secondaryRate_DataIntervalComboBox.Items6"),
            resources.GetString("secondaryRate_DataIntervalComboBox.Items7"),
            resources.GetString("secondaryRate_DataIntervalComboBox.Items8")});
            resources.ApplyResources(this.secondaryRate_DataIntervalComboBox, "secondaryRate_DataIntervalComboBox");
            this.secondaryRate_DataIntervalComboBox.Name = "secondaryRate_DataIntervalComboBox";
            this.secondaryRate_DataIntervalComboBox.SelectedValueChanged += new System.EventHandler(this.OnSecondaryRateDataIntervalComboBoxSelectedValueChanged);
            // 
            // secondaryRate_depthExitValueTextBox
            // 
            resources.ApplyResources(this.secondaryRate_depthExitValueTextBox, "secondaryRate_depthExitValueTextBox");
            this.secondaryRate_depthExitValueTextBox.Name = "secondaryRate_depthExitValueTextBox";
            // 
            // secondaryRate_depthEnterValueTextBox
            // 
            resources.ApplyResources(this.secondaryRate_depthEnterValueTextBox, "secondaryRate_depthEnterValueTextBox");
            this.secondaryRate_depthEnterValueTextBox.Name = "secondaryRate_depthEnterValueTextBox";
            // 
            // secondaryRate_velocityExitValueTextBox
            // 
            resources.ApplyResources(this.secondaryRate_velocityExitValueTextBox, "secondaryRate_velocityExitValueTextBox");
            this.secondaryRate_velocityExitValueTextBox.Name = "secondaryRate_velocityExitValueTextBox";
            // 
            // secondaryRate_velocityEnterValueTextBox
            // 
            resources.ApplyResources(this.secondaryRate_velocityEnterValueTextBox, "secondaryRate_velocityEnterValueTextBox");
            this.secondaryRate_velocityEnterValueTextBox.Name = "secondaryRate_velocityEnterValueTextBox";
            // 
            // secondaryRate_flowExitValueTextBox
            // 
            resources.ApplyResources(this.secondaryRate_flowExitValueTextBox, "secondaryRate_flowExitValueTextBox");
            this.secondaryRate_flowExitValueTextBox.Name = "secondaryRate_flowExitValueTextBox";
            // 
            // secondaryRate_flowEnterValueTextBox
            // 
            resources.ApplyResources(this.secondaryRate_flowEnterValueTextBox, "secondaryRate_flowEnterValueTextBox");
            this.secondaryRate_flowEnterValueTextBox.Name = "secondaryRate_flowEnterValueTextBox";
            // 
            // secondaryRate_depthUnitsLabel
            // 
            resources.ApplyResources(this.secondaryRate_depthUnitsLabel, "secondaryRate_depthUnitsLabel");
            this.secondaryRate_depthUnitsLabel.Name = "secondaryRate_depthUnitsLabel";
            // 
            // secondaryRate_velocityUnitsLabel
            // 
            resources.ApplyResources(this.secondaryRate_velocityUnitsLabel, "secondaryRate_velocityUnitsLabel");
            this.secondaryRate_velocityUnitsLabel.Name = "secondaryRate_velocityUnitsLabel";
            // 
            // secondaryRate_flowUnitsLabel
            // 
            resources.ApplyResources(this.secondaryRate_flowUnitsLabel, "secondaryRate_flowUnitsLabel");
            this.secondaryRate_flowUnitsLabel.Name = "secondaryRate_flowUnitsLabel";
            // 
            // secondaryRate_depthLabel
            // 
            resources.ApplyResources(this.secondaryRate_depthLabel, "secondaryRate_depthLabel");
            this.secondaryRate_depthLabel.Name = "secondaryRate_depthLabel";
            // 
            // secondaryRate_velocityLabel
            // 
            resources.ApplyResources(this.secondaryRate_velocityLabel, "secondaryRate_velocityLabel");
            this.secondaryRate_velocityLabel.Name = "secondaryRate_velocityLabel";
            // 
            // secondaryRate_flow
            // 
            resources.ApplyResources(this.secondaryRate_flow, "secondaryRate_flow");
            this.secondaryRate_flow.Name = "secondaryRate_flow";
            // 
            // burstSamplingExitValue
            // 
            resources.ApplyResources(this.burstSamplingExitValue, "burstSamplingExitValue");
            this.burstSamplingExitValue.Name = "burstSamplingExitValue";
            // 
            // burstSamplingEnterValue
            // 
            resources.ApplyResources(this.burstSamplingEnterValue, "burstSamplingEnterValue");
            this.burstSamplingEnterValue.Name = "burstSamplingEnterValue";
            // 
            // secondaryRate_samplesAvg
            // 
            resources.ApplyResources(this.secondaryRate_samplesAvg, "secondaryRate_samplesAvg");
            this.secondaryRate_samplesAvg.Name = "secondaryRate_samplesAvg";
            // 
            // secondaryRate_dataInterval
            // 
            resources.ApplyResources(this.secondaryRate_dataInterval, "secondaryRate_dataInterval");
            this.secondaryRate_dataInterval.Name = "secondaryRate_dataInterval";
            // 
            // secondaryRate_enableBurstSamplingCheckBox
            // 
            resources.ApplyResources(this.secondaryRate_enableBurstSamplingCheckBox, "secondaryRate_enableBurstSamplingCheckBox");
            this.secondaryRate_enableBurstSamplingCheckBox.Name = "secondaryRate_enableBurstSamplingCheckBox";
            this.secondaryRate_enableBurstSamplingCheckBox.UseVisualStyleBackColor = true;
            // 
            // dataFormatGroupBox
            // 
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_fullDataIntervalTextBox);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_outputOverSerialCheckBox);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_recordInternallyCheckBox);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_dataOutput);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_dataTypePercentGoodCheckBox);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_dataTypeCorrelationCheckBox);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_dataTypeAmplitudeCheckBox);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_dataTypeVelocityCheckBox);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_recorderModeComboBox);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_dataFormatComboBox);
            this.dataFormatGroupBox.Controls.Add(this.label5);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_dataTypes);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_readings);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_fullDataInterval);
            this.dataFormatGroupBox.Controls.Add(this.dataFormat_dataFormat);
            resources.ApplyResources(this.dataFormatGroupBox, "dataFormatGroupBox");
            this.dataFormatGroupBox.Name = "dataFormatGroupBox";
            this.dataFormatGroupBox.TabStop = false;
            // 
            // dataFormat_fullDataIntervalTextBox
            // 
            resources.ApplyResources(this.dataFormat_fullDataIntervalTextBox, "dataFormat_fullDataIntervalTextBox");
            this.dataFormat_fullDataIntervalTextBox.Name = "dataFormat_fullDataIntervalTextBox";
            this.dataFormat_fullDataIntervalTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidatingFullDataInterval);
            // 
            // dataFormat_outputOverSerialCheckBox
            // 
            resources.ApplyResources(this.dataFormat_outputOverSerialCheckBox, "dataFormat_outputOverSerialCheckBox");
            this.dataFormat_outputOverSerialCheckBox.Name = "dataFormat_outputOverSerialCheckBox";
            this.dataFormat_outputOverSerialCheckBox.UseVisualStyleBackColor = true;
            // 
            // dataFormat_recordInternallyCheckBox
            // 
            resources.ApplyResources(this.dataFormat_recordInternallyCheckBox, "dataFormat_recordInternallyCheckBox");
            this.dataFormat_recordInternallyCheckBox.Name = "dataFormat_recordInternallyCheckBox";
            this.dataFormat_recordInternallyCheckBox.UseVisualStyleBackColor = true;
            // 
            // dataFormat_dataOutput
            // 
            resources.ApplyResources(this.dataFormat_dataOutput, "dataFormat_dataOutput");
            this.dataFormat_dataOutput.Name = "dataFormat_dataOutput";
            // 
            // dataFormat_dataTypePercentGoodCheckBox
            // 
            resources.ApplyResources(this.dataFormat_dataTypePercentGoodCheckBox, "dataFormat_dataTypePercentGoodCheckBox");
            this.dataFormat_dataTypePercentGoodCheckBox.Name = "dataFormat_dataTypePercentGoodCheckBox";
            this.dataFormat_dataTypePercentGoodCheckBox.UseVisualStyleBackColor = true;
            // 
            // dataFormat_dataTypeCorrelationCheckBox
            // 
            resources.ApplyResources(this.dataFormat_dataTypeCorrelationCheckBox, "dataFormat_dataTypeCorrelationCheckBox");
            this.dataFormat_dataTypeCorrelationCheckBox.Name = "dataFormat_dataTypeCorrelationCheckBox";
            this.dataFormat_dataTypeCorrelationCheckBox.UseVisualStyleBackColor = true;
            // 
            // dataFormat_dataTypeAmplitudeCheckBox
            // 
            resources.ApplyResources(this.dataFormat_dataTypeAmplitudeCheckBox, "dataFormat_dataTypeAmplitudeCheckBox");
            this.dataFormat_dataTypeAmplitudeCheckBox.Name = "dataFormat_dataTypeAmplitudeCheckBox";
            this.dataFormat_dataTypeAmplitudeCheckBox.UseVisualStyleBackColor = true;
            // 
            // dataFormat_dataTypeVelocityCheckBox
            // 
            resources.ApplyResources(this.dataFormat_dataTypeVelocityCheckBox, "dataFormat_dataTypeVelocityCheckBox");
            this.dataFormat_dataTypeVelocityCheckBox.Name = "dataFormat_dataTypeVelocityCheckBox";
            this.dataFormat_dataTypeVelocityCheckBox.UseVisualStyleBackColor = true;
            // 
            // dataFormat_recorderModeComboBox
            // 
            this.dataFormat_recorderModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataFormat_recorderModeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.dataFormat_recorderModeComboBox, "dataFormat_recorderModeComboBox");
            this.dataFormat_recorderModeComboBox.Name = "dataFormat_recorderModeComboBox";
            // 
            // dataFormat_dataFormatComboBox
            // 
            this.dataFormat_dataFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataFormat_dataFormatComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.dataFormat_dataFormatComboBox, "dataFormat_dataFormatComboBox");
            this.dataFormat_dataFormatComboBox.Name = "dataFormat_dataFormatComboBox";
            this.dataFormat_dataFormatComboBox.SelectedValueChanged += new System.EventHandler(this.OnDataFormatValueChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // dataFormat_dataTypes
            // 
            resources.ApplyResources(this.dataFormat_dataTypes, "dataFormat_dataTypes");
            this.dataFormat_dataTypes.Name = "dataFormat_dataTypes";
            // 
            // dataFormat_readings
            // 
            resources.ApplyResources(this.dataFormat_readings, "dataFormat_readings");
            this.dataFormat_readings.Name = "dataFormat_readings";
            // 
            // dataFormat_fullDataInterval
            // 
            resources.ApplyResources(this.dataFormat_fullDataInterval, "dataFormat_fullDataInterval");
            this.dataFormat_fullDataInterval.Name = "dataFormat_fullDataInterval";
            // 
            // dataFormat_dataFormat
            // 
            resources.ApplyResources(this.dataFormat_dataFormat, "dataFormat_dataFormat");
            this.dataFormat_dataFormat.Name = "dataFormat_dataFormat";
            // 
            // AccQMinDataCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataFormatGroupBox);
            this.Controls.Add(this.burstSamplingGroupBox);
            this.Controls.Add(this.samplingGroupBox);
            this.Name = "AccQMinDataCtrl";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.helpRequested);
            this.samplingGroupBox.ResumeLayout(false);
            this.samplingGroupBox.PerformLayout();
            this.burstSamplingGroupBox.ResumeLayout(false);
            this.burstSamplingGroupBox.PerformLayout();
            this.dataFormatGroupBox.ResumeLayout(false);
            this.dataFormatGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox sampling_samplesAveragedComboBox;
        private System.Windows.Forms.ComboBox sampling_SampleIntervalComboBox;
        private System.Windows.Forms.Label sampling_velocityPrecisionLabel;
        private System.Windows.Forms.CheckBox secondaryRate_enableBurstSamplingCheckBox;
        private System.Windows.Forms.Label secondaryRate_depthUnitsLabel;
        private System.Windows.Forms.Label secondaryRate_velocityUnitsLabel;
        private System.Windows.Forms.Label secondaryRate_flowUnitsLabel;
        private System.Windows.Forms.TextBox secondaryRate_depthExitValueTextBox;
        private System.Windows.Forms.TextBox secondaryRate_depthEnterValueTextBox;
        private System.Windows.Forms.TextBox secondaryRate_velocityExitValueTextBox;
        private System.Windows.Forms.TextBox secondaryRate_velocityEnterValueTextBox;
        private System.Windows.Forms.TextBox secondaryRate_flowExitValueTextBox;
        private System.Windows.Forms.TextBox secondaryRate_flowEnterValueTextBox;
        private System.Windows.Forms.Label secondaryRate_flow;
        private System.Windows.Forms.Label burstSamplingExitValue;
        private System.Windows.Forms.Label burstSamplingEnterValue;
        private System.Windows.Forms.ComboBox secondaryRate_SamplesAvgComboBox;
        private System.Windows.Forms.Label secondaryRate_samplesAvg;
        private System.Windows.Forms.ComboBox secondaryRate_DataIntervalComboBox;
        private System.Windows.Forms.Label secondaryRate_dataInterval;
        private System.Windows.Forms.GroupBox samplingGroupBox;
        private System.Windows.Forms.Label sampling_velcoityPrecision;
        private System.Windows.Forms.Label sampling_samplesAveraged;
        private System.Windows.Forms.Label sampling_dataInterval;
        private System.Windows.Forms.GroupBox burstSamplingGroupBox;
        private System.Windows.Forms.Label secondaryRate_depthLabel;
        private System.Windows.Forms.Label secondaryRate_velocityLabel;
        private System.Windows.Forms.GroupBox dataFormatGroupBox;
        private System.Windows.Forms.CheckBox dataFormat_outputOverSerialCheckBox;
        private System.Windows.Forms.CheckBox dataFormat_recordInternallyCheckBox;
        private System.Windows.Forms.Label dataFormat_dataOutput;
        private System.Windows.Forms.CheckBox dataFormat_dataTypePercentGoodCheckBox;
        private System.Windows.Forms.CheckBox dataFormat_dataTypeCorrelationCheckBox;
        private System.Windows.Forms.CheckBox dataFormat_dataTypeAmplitudeCheckBox;
        private System.Windows.Forms.CheckBox dataFormat_dataTypeVelocityCheckBox;
        private System.Windows.Forms.ComboBox dataFormat_recorderModeComboBox;
        private System.Windows.Forms.ComboBox dataFormat_dataFormatComboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label dataFormat_dataTypes;
        private System.Windows.Forms.Label dataFormat_readings;
        private System.Windows.Forms.Label dataFormat_fullDataInterval;
        private System.Windows.Forms.Label dataFormat_dataFormat;
        private System.Windows.Forms.TextBox dataFormat_fullDataIntervalTextBox;

    }
}
