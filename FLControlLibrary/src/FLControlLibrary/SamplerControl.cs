/*
 * Builds a Windows Forms user control that lays out sampler settings: an enable mode with an
 * equation box and latch, a pacing mode with a flow pulse interval, labels for module, measurement
 * and bottle, and setup buttons. The constructor calls InitializeComponent, which creates each
 * child control, places it in one of two group boxes or on the control itself, and then lays
 * everything out in one pass.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AssemblyVersion;
using AutoVer;

namespace FLControlLibrary
{
    public class SamplerControl : UserControl
    {
        /// <summary>
        /// InitializeComponent never assigns this field, so it stays null and Dispose only forwards
        /// to the base class.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Each group box makes its own radio buttons mutually exclusive, so the enable mode and
        /// the pacing mode are chosen separately.
        /// </summary>
        private GroupBox SamplerEnableGroupBox;
        private GroupBox SamplerPacingGroupBox;
        private RadioButton EnableOnStateRadioButton;
        private RadioButton EnableNeverRadioButton;
        private RadioButton EnableAlwaysRadioButton;
        private Button SetSamplerEquationButton;
        private TextBox SamplerEquationTextBox;
        private Button ResetLatchButton;
        private Label EnableStatusLabel;
        private Label EnableSamplerWhenLabel;
        private Label EnablePacingWhenLabel;
        private RadioButton SamplerPacingFlowPacedRadioButton;
        private RadioButton SamplerPacingNoneRadioButton;
        private ListBox FlowPulseIntervalVolumeListBox;
        private ComboBox FlowPulseIntervalUnitsComboBox;
        private Label ModuleNameLabel;
        private Label EnableSamplerIsTrueLabel;
        private CheckBox SamplerEnableLatchCheckBox;
        private Label BottleNumberLabel;
        private Button SetUpDataStorageButton;
        private Button DiagnosticsButton;
        private CheckBox HideInMeasurementsCheckBox;
        private Label MeasurementLabel;
        private Label CurrentModuleNameLabel;
        private Label CurrentMeasurementLabel;
        private Label CurrentBottleNumberLabel;

        public SamplerControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on both group boxes and the control before any bounds are set, and
        /// resumed at the end, so the positions are applied once rather than after every change.
        /// </summary>
        private void InitializeComponent()
        {
            this.SamplerEnableGroupBox = new GroupBox();
            this.SamplerEnableLatchCheckBox = new CheckBox();
            this.EnableSamplerIsTrueLabel = new Label();
            this.EnableSamplerWhenLabel = new Label();
            this.EnableStatusLabel = new Label();
            this.ResetLatchButton = new Button();
            this.SamplerEquationTextBox = new TextBox();
            this.SetSamplerEquationButton = new Button();
            this.EnableOnStateRadioButton = new RadioButton();
            this.EnableNeverRadioButton = new RadioButton();
            this.EnableAlwaysRadioButton = new RadioButton();
            this.SamplerPacingGroupBox = new GroupBox();
            this.FlowPulseIntervalUnitsComboBox = new ComboBox();
            this.FlowPulseIntervalVolumeListBox = new ListBox();
            this.SamplerPacingFlowPacedRadioButton = new RadioButton();
            this.SamplerPacingNoneRadioButton = new RadioButton();
            this.EnablePacingWhenLabel = new Label();
            this.ModuleNameLabel = new Label();
            this.BottleNumberLabel = new Label();
            this.SetUpDataStorageButton = new Button();
            this.DiagnosticsButton = new Button();
            this.HideInMeasurementsCheckBox = new CheckBox();
            this.MeasurementLabel = new Label();
            this.CurrentModuleNameLabel = new Label();
            this.CurrentMeasurementLabel = new Label();
            this.CurrentBottleNumberLabel = new Label();
            this.SamplerEnableGroupBox.SuspendLayout();
            this.SamplerPacingGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // SamplerEnableGroupBox
            // 
            this.SamplerEnableGroupBox.Controls.Add(this.SamplerEnableLatchCheckBox);
            this.SamplerEnableGroupBox.Controls.Add(this.EnableSamplerIsTrueLabel);
            this.SamplerEnableGroupBox.Controls.Add(this.EnableSamplerWhenLabel);
            this.SamplerEnableGroupBox.Controls.Add(this.EnableStatusLabel);
            this.SamplerEnableGroupBox.Controls.Add(this.ResetLatchButton);
            this.SamplerEnableGroupBox.Controls.Add(this.SamplerEquationTextBox);
            this.SamplerEnableGroupBox.Controls.Add(this.SetSamplerEquationButton);
            this.SamplerEnableGroupBox.Controls.Add(this.EnableOnStateRadioButton);
            this.SamplerEnableGroupBox.Controls.Add(this.EnableNeverRadioButton);
            this.SamplerEnableGroupBox.Controls.Add(this.EnableAlwaysRadioButton);
            this.SamplerEnableGroupBox.Location = new Point(13, 132);
            this.SamplerEnableGroupBox.Name = "SamplerEnableGroupBox";
            this.SamplerEnableGroupBox.Size = new Size(706, 153);
            this.SamplerEnableGroupBox.TabIndex = 0;
            this.SamplerEnableGroupBox.TabStop = false;
            this.SamplerEnableGroupBox.Text = "Sampler enable";
            // 
            // SamplerEnableLatchCheckBox
            // 
            this.SamplerEnableLatchCheckBox.AutoSize = true;
            this.SamplerEnableLatchCheckBox.Location = new Point(41, 98);
            this.SamplerEnableLatchCheckBox.Name = "SamplerEnableLatchCheckBox";
            this.SamplerEnableLatchCheckBox.Size = new Size(49, 17);
            this.SamplerEnableLatchCheckBox.TabIndex = 10;
            this.SamplerEnableLatchCheckBox.Text = "latch";
            this.SamplerEnableLatchCheckBox.UseVisualStyleBackColor = true;
            // 
            // EnableSamplerIsTrueLabel
            // 
            this.EnableSamplerIsTrueLabel.AutoSize = true;
            this.EnableSamplerIsTrueLabel.Location = new Point(390, 67);
            this.EnableSamplerIsTrueLabel.Name = "EnableSamplerIsTrueLabel";
            this.EnableSamplerIsTrueLabel.Size = new Size(35, 13);
            this.EnableSamplerIsTrueLabel.TabIndex = 9;
            this.EnableSamplerIsTrueLabel.Text = "is true";
            // 
            // EnableSamplerWhenLabel
            // 
            this.EnableSamplerWhenLabel.AutoSize = true;
            this.EnableSamplerWhenLabel.Location = new Point(90, 67);
            this.EnableSamplerWhenLabel.Name = "EnableSamplerWhenLabel";
            this.EnableSamplerWhenLabel.Size = new Size(36, 13);
            this.EnableSamplerWhenLabel.TabIndex = 8;
            this.EnableSamplerWhenLabel.Text = "when:";
            // 
            // EnableStatusLabel
            // 
            this.EnableStatusLabel.AutoSize = true;
            this.EnableStatusLabel.Location = new Point(112, 124);
            this.EnableStatusLabel.Name = "EnableStatusLabel";
            this.EnableStatusLabel.Size = new Size(77, 13);
            this.EnableStatusLabel.TabIndex = 7;
            this.EnableStatusLabel.Text = "Current Status:";
            // 
            // ResetLatchButton
            // 
            this.ResetLatchButton.Location = new Point(96, 94);
            this.ResetLatchButton.Name = "ResetLatchButton";
            this.ResetLatchButton.Size = new Size(94, 23);
            this.ResetLatchButton.TabIndex = 6;
            this.ResetLatchButton.Text = "Reset Latch";
            this.ResetLatchButton.UseVisualStyleBackColor = true;
            // 
            // SamplerEquationTextBox
            // 
            this.SamplerEquationTextBox.Location = new Point(132, 65);
            this.SamplerEquationTextBox.Multiline = true;
            this.SamplerEquationTextBox.Name = "SamplerEquationTextBox";
            this.SamplerEquationTextBox.ReadOnly = true;
            this.SamplerEquationTextBox.Size = new Size(252, 19);
            this.SamplerEquationTextBox.TabIndex = 5;
            // 
            // SetSamplerEquationButton
            // 
            this.SetSamplerEquationButton.Location = new Point(445, 63);
            this.SetSamplerEquationButton.Name = "SetSamplerEquationButton";
            this.SetSamplerEquationButton.Size = new Size(94, 23);
            this.SetSamplerEquationButton.TabIndex = 4;
            this.SetSamplerEquationButton.Text = "Set Equation";
            this.SetSamplerEquationButton.UseVisualStyleBackColor = true;
            // 
            // EnableOnStateRadioButton
            // 
            this.EnableOnStateRadioButton.AutoSize = true;
            this.EnableOnStateRadioButton.Location = new Point(17, 65);
            this.EnableOnStateRadioButton.Name = "EnableOnStateRadioButton";
            this.EnableOnStateRadioButton.Size = new Size(71, 17);
            this.EnableOnStateRadioButton.TabIndex = 2;
            this.EnableOnStateRadioButton.TabStop = true;
            this.EnableOnStateRadioButton.Text = "On trigger";
            this.EnableOnStateRadioButton.UseVisualStyleBackColor = true;
            // 
            // EnableNeverRadioButton
            // 
            this.EnableNeverRadioButton.AutoSize = true;
            this.EnableNeverRadioButton.Location = new Point(17, 42);
            this.EnableNeverRadioButton.Name = "EnableNeverRadioButton";
            this.EnableNeverRadioButton.Size = new Size(54, 17);
            this.EnableNeverRadioButton.TabIndex = 1;
            this.EnableNeverRadioButton.TabStop = true;
            this.EnableNeverRadioButton.Text = "Never";
            this.EnableNeverRadioButton.UseVisualStyleBackColor = true;
            // 
            // EnableAlwaysRadioButton
            // 
            this.EnableAlwaysRadioButton.AutoSize = true;
            this.EnableAlwaysRadioButton.Location = new Point(17, 19);
            this.EnableAlwaysRadioButton.Name = "EnableAlwaysRadioButton";
            this.EnableAlwaysRadioButton.Size = new Size(58, 17);
            this.EnableAlwaysRadioButton.TabIndex = 0;
            this.EnableAlwaysRadioButton.TabStop = true;
            this.EnableAlwaysRadioButton.Text = "Always";
            this.EnableAlwaysRadioButton.UseVisualStyleBackColor = true;
            // 
            // SamplerPacingGroupBox
            // 
            this.SamplerPacingGroupBox.Controls.Add(this.FlowPulseIntervalUnitsComboBox);
            this.SamplerPacingGroupBox.Controls.Add(this.FlowPulseIntervalVolumeListBox);
            this.SamplerPacingGroupBox.Controls.Add(this.SamplerPacingFlowPacedRadioButton);
            this.SamplerPacingGroupBox.Controls.Add(this.SamplerPacingNoneRadioButton);
            this.SamplerPacingGroupBox.Controls.Add(this.EnablePacingWhenLabel);
            this.SamplerPacingGroupBox.Location = new Point(13, 300);
            this.SamplerPacingGroupBox.Name = "SamplerPacingGroupBox";
            this.SamplerPacingGroupBox.Size = new Size(509, 110);
            this.SamplerPacingGroupBox.TabIndex = 1;
            this.SamplerPacingGroupBox.TabStop = false;
            this.SamplerPacingGroupBox.Text = "Sampler pacing";
            // 
            // FlowPulseIntervalUnitsComboBox
            // 
            this.FlowPulseIntervalUnitsComboBox.FormattingEnabled = true;
            this.FlowPulseIntervalUnitsComboBox.Location = new Point(325, 74);
            this.FlowPulseIntervalUnitsComboBox.Name = "FlowPulseIntervalUnitsComboBox";
            this.FlowPulseIntervalUnitsComboBox.Size = new Size(121, 21);
            this.FlowPulseIntervalUnitsComboBox.TabIndex = 13;
            // 
            // FlowPulseIntervalVolumeListBox
            // 
            this.FlowPulseIntervalVolumeListBox.AllowDrop = true;
            this.FlowPulseIntervalVolumeListBox.FormattingEnabled = true;
            this.FlowPulseIntervalVolumeListBox.Location = new Point(181, 74);
            this.FlowPulseIntervalVolumeListBox.Name = "FlowPulseIntervalVolumeListBox";
            this.FlowPulseIntervalVolumeListBox.Size = new Size(120, 17);
            this.FlowPulseIntervalVolumeListBox.TabIndex = 12;
            // 
            // SamplerPacingFlowPacedRadioButton
            // 
            this.SamplerPacingFlowPacedRadioButton.AutoSize = true;
            this.SamplerPacingFlowPacedRadioButton.Location = new Point(17, 58);
            this.SamplerPacingFlowPacedRadioButton.Name = "SamplerPacingFlowPacedRadioButton";
            this.SamplerPacingFlowPacedRadioButton.Size = new Size(81, 17);
            this.SamplerPacingFlowPacedRadioButton.TabIndex = 11;
            this.SamplerPacingFlowPacedRadioButton.TabStop = true;
            this.SamplerPacingFlowPacedRadioButton.Text = "Flow Paced";
            this.SamplerPacingFlowPacedRadioButton.UseVisualStyleBackColor = true;
            // 
            // SamplerPacingNoneRadioButton
            // 
            this.SamplerPacingNoneRadioButton.AutoSize = true;
            this.SamplerPacingNoneRadioButton.Location = new Point(17, 35);
            this.SamplerPacingNoneRadioButton.Name = "SamplerPacingNoneRadioButton";
            this.SamplerPacingNoneRadioButton.Size = new Size(51, 17);
            this.SamplerPacingNoneRadioButton.TabIndex = 10;
            this.SamplerPacingNoneRadioButton.TabStop = true;
            this.SamplerPacingNoneRadioButton.Text = "None";
            this.SamplerPacingNoneRadioButton.UseVisualStyleBackColor = true;
            // 
            // EnablePacingWhenLabel
            // 
            this.EnablePacingWhenLabel.AutoSize = true;
            this.EnablePacingWhenLabel.Location = new Point(38, 78);
            this.EnablePacingWhenLabel.Name = "EnablePacingWhenLabel";
            this.EnablePacingWhenLabel.Size = new Size(98, 13);
            this.EnablePacingWhenLabel.TabIndex = 9;
            this.EnablePacingWhenLabel.Text = "Flow Pulse interval:";
            // 
            // ModuleNameLabel
            // 
            this.ModuleNameLabel.Location = new Point(88, 22);
            this.ModuleNameLabel.Name = "ModuleNameLabel";
            this.ModuleNameLabel.Size = new Size(74, 13);
            this.ModuleNameLabel.TabIndex = 20;
            this.ModuleNameLabel.Text = "Module name:";
            // 
            // BottleNumberLabel
            // 
            this.BottleNumberLabel.Location = new Point(85, 67);
            this.BottleNumberLabel.Name = "BottleNumberLabel";
            this.BottleNumberLabel.Size = new Size(77, 13);
            this.BottleNumberLabel.TabIndex = 21;
            this.BottleNumberLabel.Text = "Bottle Number:";
            // 
            // SetUpDataStorageButton
            // 
            this.SetUpDataStorageButton.Location = new Point(577, 15);
            this.SetUpDataStorageButton.Name = "SetUpDataStorageButton";
            this.SetUpDataStorageButton.Size = new Size(142, 23);
            this.SetUpDataStorageButton.TabIndex = 22;
            this.SetUpDataStorageButton.Text = "Set Up Data Storage...";
            this.SetUpDataStorageButton.UseVisualStyleBackColor = true;
            // 
            // DiagnosticsButton
            // 
            this.DiagnosticsButton.Location = new Point(577, 44);
            this.DiagnosticsButton.Name = "DiagnosticsButton";
            this.DiagnosticsButton.Size = new Size(142, 23);
            this.DiagnosticsButton.TabIndex = 23;
            this.DiagnosticsButton.Text = "Diagnostics...";
            this.DiagnosticsButton.UseVisualStyleBackColor = true;
            // 
            // HideInMeasurementsCheckBox
            // 
            this.HideInMeasurementsCheckBox.AutoSize = true;
            this.HideInMeasurementsCheckBox.Location = new Point(582, 103);
            this.HideInMeasurementsCheckBox.Name = "HideInMeasurementsCheckBox";
            this.HideInMeasurementsCheckBox.Size = new Size(131, 17);
            this.HideInMeasurementsCheckBox.TabIndex = 24;
            this.HideInMeasurementsCheckBox.Text = "Hide in Measurements";
            this.HideInMeasurementsCheckBox.UseVisualStyleBackColor = true;
            // 
            // MeasurementLabel
            // 
            this.MeasurementLabel.Location = new Point(59, 44);
            this.MeasurementLabel.Name = "MeasurementLabel";
            this.MeasurementLabel.Size = new Size(103, 13);
            this.MeasurementLabel.TabIndex = 25;
            this.MeasurementLabel.Text = "Measurement name:";
            // 
            // CurrentModuleNameLabel
            // 
            this.CurrentModuleNameLabel.Location = new Point(176, 22);
            this.CurrentModuleNameLabel.Name = "CurrentModuleNameLabel";
            this.CurrentModuleNameLabel.Size = new Size(185, 13);
            this.CurrentModuleNameLabel.TabIndex = 27;
            this.CurrentModuleNameLabel.Text = "CurrentModuleName";
            // 
            // CurrentMeasurementLabel
            // 
            this.CurrentMeasurementLabel.Location = new Point(176, 44);
            this.CurrentMeasurementLabel.Name = "CurrentMeasurementLabel";
            this.CurrentMeasurementLabel.Size = new Size(185, 13);
            this.CurrentMeasurementLabel.TabIndex = 28;
            this.CurrentMeasurementLabel.Text = "CurrentMeasurement";
            // 
            // CurrentBottleNumberLabel
            // 
            this.CurrentBottleNumberLabel.Location = new Point(176, 67);
            this.CurrentBottleNumberLabel.Name = "CurrentBottleNumberLabel";
            this.CurrentBottleNumberLabel.Size = new Size(185, 13);
            this.CurrentBottleNumberLabel.TabIndex = 29;
            this.CurrentBottleNumberLabel.Text = "CurrentBottleNumber";
            // 
            // SamplerControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.CurrentBottleNumberLabel);
            this.Controls.Add(this.CurrentMeasurementLabel);
            this.Controls.Add(this.CurrentModuleNameLabel);
            this.Controls.Add(this.MeasurementLabel);
            this.Controls.Add(this.HideInMeasurementsCheckBox);
            this.Controls.Add(this.DiagnosticsButton);
            this.Controls.Add(this.SetUpDataStorageButton);
            this.Controls.Add(this.BottleNumberLabel);
            this.Controls.Add(this.ModuleNameLabel);
            this.Controls.Add(this.SamplerPacingGroupBox);
            this.Controls.Add(this.SamplerEnableGroupBox);
            this.Name = "SamplerControl";
            this.Size = new Size(787, 428);
            this.SamplerEnableGroupBox.ResumeLayout(false);
            this.SamplerEnableGroupBox.PerformLayout();
            this.SamplerPacingGroupBox.ResumeLayout(false);
            this.SamplerPacingGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
