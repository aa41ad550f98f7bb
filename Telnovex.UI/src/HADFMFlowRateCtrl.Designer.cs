using System;
using System.Windows.Forms;

namespace Telnovex.UI
{
    partial class HADFMFlowRateCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HADFMFlowRateCtrl));
            this.previewGroupBox = new System.Windows.Forms.GroupBox();
            this.channelPictureBox = new System.Windows.Forms.PictureBox();
            this.moutingGroupBox = new System.Windows.Forms.GroupBox();
            this.mounting_installationComboBox = new System.Windows.Forms.ComboBox();
            this.mounting_yBottomUnitsLabel = new System.Windows.Forms.Label();
            this.mounting_yOffsetUnitLabel = new System.Windows.Forms.Label();
            this.mounting_xOffsetUnitLabel = new System.Windows.Forms.Label();
            this.mounting_yBottomTextBox = new System.Windows.Forms.TextBox();
            this.channelGroupBox = new System.Windows.Forms.GroupBox();
            this.mounting_xOffsetTextBox = new System.Windows.Forms.TextBox();
            this.mounting_yOffsetTextBox = new System.Windows.Forms.TextBox();
            this.mounting_yBotton = new System.Windows.Forms.Label();
            this.mouting_installation = new System.Windows.Forms.Label();
            this.mounting_xOffset = new System.Windows.Forms.Label();
            this.mounting_yOffset = new System.Windows.Forms.Label();
            this.reverseInstallation_ = new System.Windows.Forms.CheckBox();
            this.previewGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.channelPictureBox)).BeginInit();
            this.moutingGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // previewGroupBox
            // 
            this.previewGroupBox.Controls.Add(this.channelPictureBox);
            resources.ApplyResources(this.previewGroupBox, "previewGroupBox");
            this.previewGroupBox.Name = "previewGroupBox";
            this.previewGroupBox.TabStop = false;
            // 
            // channelPictureBox
            // 
            resources.ApplyResources(this.channelPictureBox, "channelPictureBox");
            this.channelPictureBox.Name = "channelPictureBox";
            this.channelPictureBox.TabStop = false;
            // 
            // moutingGroupBox
            // 
            this.moutingGroupBox.Controls.Add(this.reverseInstallation_);
            this.moutingGroupBox.Controls.Add(this.mounting_installationComboBox);
            this.moutingGroupBox.Controls.Add(this.mounting_yBottomUnitsLabel);
            this.moutingGroupBox.Controls.Add(this.mounting_yOffsetUnitLabel);
            this.moutingGroupBox.Controls.Add(this.mounting_yBotton);
            this.moutingGroupBox.Controls.Add(this.mounting_xOffsetUnitLabel);
            this.moutingGroupBox.Controls.Add(this.mouting_installation);
            this.moutingGroupBox.Controls.Add(this.mounting_xOffset);
            this.moutingGroupBox.Controls.Add(this.mounting_yOffset);
            this.moutingGroupBox.Controls.Add(this.mounting_yBottomTextBox);
            this.moutingGroupBox.Controls.Add(this.mounting_xOffsetTextBox);
            this.moutingGroupBox.Controls.Add(this.mounting_yOffsetTextBox);
            resources.ApplyResources(this.moutingGroupBox, "moutingGroupBox");
            this.moutingGroupBox.Name = "moutingGroupBox";
            this.moutingGroupBox.TabStop = false;
            // 
            // mounting_installationComboBox
            // 
            this.mounting_installationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mounting_installationComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.mounting_installationComboBox, "mounting_installationComboBox");
            this.mounting_installationComboBox.Name = "mounting_installationComboBox";
            this.mounting_installationComboBox.SelectedIndexChanged += new System.EventHandler(this.mounting_installationComboBox_SelectedIndexChanged);
            // 
            // mounting_yBottomUnitsLabel
            // 
            resources.ApplyResources(this.mounting_yBottomUnitsLabel, "mounting_yBottomUnitsLabel");
            this.mounting_yBottomUnitsLabel.Name = "mounting_yBottomUnitsLabel";
            // 
            // mounting_yOffsetUnitLabel
            // 
            resources.ApplyResources(this.mounting_yOffsetUnitLabel, "mounting_yOffsetUnitLabel");
            this.mounting_yOffsetUnitLabel.Name = "mounting_yOffsetUnitLabel";
            // 
            // mounting_xOffsetUnitLabel
            // 
            resources.ApplyResources(this.mounting_xOffsetUnitLabel, "mounting_xOffsetUnitLabel");
            this.mounting_xOffsetUnitLabel.Name = "mounting_xOffsetUnitLabel";
            // 
            // mounting_yBottomTextBox
            // 
            resources.ApplyResources(this.mounting_yBottomTextBox, "mounting_yBottomTextBox");
            this.mounting_yBottomTextBox.Name = "mounting_yBottomTextBox";
            // 
            // channelGroupBox
            // 
            resources.ApplyResources(this.channelGroupBox, "channelGroupBox");
            this.channelGroupBox.Name = "channelGroupBox";
            this.channelGroupBox.TabStop = false;
            // 
            // mounting_xOffsetTextBox
            // 
            resources.ApplyResources(this.mounting_xOffsetTextBox, "mounting_xOffsetTextBox");
            this.mounting_xOffsetTextBox.Name = "mounting_xOffsetTextBox";
            // 
            // mounting_yOffsetTextBox
            // 
            resources.ApplyResources(this.mounting_yOffsetTextBox, "mounting_yOffsetTextBox");
            this.mounting_yOffsetTextBox.Name = "mounting_yOffsetTextBox";
            // 
            // mounting_yBotton
            // 
            resources.ApplyResources(this.mounting_yBotton, "mounting_yBotton");
            this.mounting_yBotton.Name = "mounting_yBotton";
            // 
            // mouting_installation
            // 
            resources.ApplyResources(this.mouting_installation, "mouting_installation");
            this.mouting_installation.Name = "mouting_installation";
            // 
            // mounting_xOffset
            // 
            resources.ApplyResources(this.mounting_xOffset, "mounting_xOffset");
            this.mounting_xOffset.Name = "mounting_xOffset";
            // 
            // mounting_yOffset
            // 
            resources.ApplyResources(this.mounting_yOffset, "mounting_yOffset");
            this.mounting_yOffset.Name = "mounting_yOffset";
            // 
            // reverseInstallation_
            // 
            resources.ApplyResources(this.reverseInstallation_, "reverseInstallation_");
            this.reverseInstallation_.Name = "reverseInstallation_";
            this.reverseInstallation_.UseVisualStyleBackColor = true;
            // 
            // HADFMFlowRateCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.moutingGroupBox);
            this.Controls.Add(this.previewGroupBox);
            this.Controls.Add(this.channelGroupBox);
            this.Name = "HADFMFlowRateCtrl";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.helpRequested);
            this.previewGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.channelPictureBox)).EndInit();
            this.moutingGroupBox.ResumeLayout(false);
            this.moutingGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private GroupBox previewGroupBox;
        private GroupBox moutingGroupBox;
        private TextBox mounting_yBottomTextBox;
        private TextBox mounting_xOffsetTextBox;
        private TextBox mounting_yOffsetTextBox;
        private Label mounting_yBotton;
        private ComboBox mounting_installationComboBox;
        private Label mounting_yBottomUnitsLabel;
        private Label mounting_yOffsetUnitLabel;
        private Label mounting_xOffsetUnitLabel;
        private Label mouting_installation;
        private Label mounting_xOffset;
        private Label mounting_yOffset;
        private GroupBox channelGroupBox;
        private PictureBox channelPictureBox;
        private CheckBox reverseInstallation_;
    }
}
