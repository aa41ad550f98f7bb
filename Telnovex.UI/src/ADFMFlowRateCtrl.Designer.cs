namespace Telnovex.UI
{
	partial class ADFMFlowRateCtrl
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ADFMFlowRateCtrl));
			this.mounting_FCP = new System.Windows.Forms.Label();
			this.mounting_bedLevelUnitsLabel = new System.Windows.Forms.Label();
			this.mounting_zeroOffsetUnitLabel = new System.Windows.Forms.Label();
			this.mounting_fcpUnitLabel = new System.Windows.Forms.Label();
			this.mounting_bedLevelTextBox = new System.Windows.Forms.TextBox();
			this.mounting_fcpTextBox = new System.Windows.Forms.TextBox();
			this.mounting_zeroOffsetTextBox = new System.Windows.Forms.TextBox();
			this.channelPictureBox = new System.Windows.Forms.PictureBox();
			this.channelGroupBox = new System.Windows.Forms.GroupBox();
			this.reverseInstall_ = new System.Windows.Forms.CheckBox();
			System.Windows.Forms.GroupBox mountingGroupBox = new System.Windows.Forms.GroupBox();
			System.Windows.Forms.Label mounting_bedLevel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label mounting_zeroOffset = new System.Windows.Forms.Label();
			System.Windows.Forms.GroupBox previewGroupBox = new System.Windows.Forms.GroupBox();
			mountingGroupBox.SuspendLayout();
			previewGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.channelPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// moutingGroupBox
			// 
			mountingGroupBox.Controls.Add(this.reverseInstall_);
			mountingGroupBox.Controls.Add(this.mounting_FCP);
			mountingGroupBox.Controls.Add(this.mounting_bedLevelUnitsLabel);
			mountingGroupBox.Controls.Add(this.mounting_zeroOffsetUnitLabel);
			mountingGroupBox.Controls.Add(mounting_bedLevel);
			mountingGroupBox.Controls.Add(this.mounting_fcpUnitLabel);
			mountingGroupBox.Controls.Add(mounting_zeroOffset);
			mountingGroupBox.Controls.Add(this.mounting_bedLevelTextBox);
			mountingGroupBox.Controls.Add(this.mounting_fcpTextBox);
			mountingGroupBox.Controls.Add(this.mounting_zeroOffsetTextBox);
			resources.ApplyResources(mountingGroupBox, "moutingGroupBox");
			mountingGroupBox.Name = "moutingGroupBox";
			mountingGroupBox.TabStop = false;
			// 
			// mounting_FCP
			// 
			resources.ApplyResources(this.mounting_FCP, "mounting_FCP");
			this.mounting_FCP.Name = "mounting_FCP";
			// 
			// mounting_bedLevelUnitsLabel
			// 
			resources.ApplyResources(this.mounting_bedLevelUnitsLabel, "mounting_bedLevelUnitsLabel");
			this.mounting_bedLevelUnitsLabel.Name = "mounting_bedLevelUnitsLabel";
			// 
			// mounting_zeroOffsetUnitLabel
			// 
			resources.ApplyResources(this.mounting_zeroOffsetUnitLabel, "mounting_zeroOffsetUnitLabel");
			this.mounting_zeroOffsetUnitLabel.Name = "mounting_zeroOffsetUnitLabel";
			// 
			// mounting_bedLevel
			// 
			resources.ApplyResources(mounting_bedLevel, "mounting_bedLevel");
			mounting_bedLevel.Name = "mounting_bedLevel";
			// 
			// mounting_fcpUnitLabel
			// 
			resources.ApplyResources(this.mounting_fcpUnitLabel, "mounting_fcpUnitLabel");
			this.mounting_fcpUnitLabel.Name = "mounting_fcpUnitLabel";
			// 
			// mounting_zeroOffset
			// 
			resources.ApplyResources(mounting_zeroOffset, "mounting_zeroOffset");
			mounting_zeroOffset.Name = "mounting_zeroOffset";
			// 
			// mounting_bedLevelTextBox
			// 
			resources.ApplyResources(this.mounting_bedLevelTextBox, "mounting_bedLevelTextBox");
			this.mounting_bedLevelTextBox.Name = "mounting_bedLevelTextBox";
			// 
			// mounting_fcpTextBox
			// 
			resources.ApplyResources(this.mounting_fcpTextBox, "mounting_fcpTextBox");
			this.mounting_fcpTextBox.Name = "mounting_fcpTextBox";
			// 
			// mounting_zeroOffsetTextBox
			// 
			resources.ApplyResources(this.mounting_zeroOffsetTextBox, "mounting_zeroOffsetTextBox");
			this.mounting_zeroOffsetTextBox.Name = "mounting_zeroOffsetTextBox";
			// 
			// previewGroupBox
			// 
			previewGroupBox.Controls.Add(this.channelPictureBox);
			resources.ApplyResources(previewGroupBox, "previewGroupBox");
			previewGroupBox.Name = "previewGroupBox";
			previewGroupBox.TabStop = false;
			// 
			// channelPictureBox
			// 
			resources.ApplyResources(this.channelPictureBox, "channelPictureBox");
			this.channelPictureBox.Name = "channelPictureBox";
			this.channelPictureBox.TabStop = false;
			// 
			// channelGroupBox
			// 
			resources.ApplyResources(this.channelGroupBox, "channelGroupBox");
			this.channelGroupBox.Name = "channelGroupBox";
			this.channelGroupBox.TabStop = false;
			// 
			// reverseInstall_
			// 
			resources.ApplyResources(this.reverseInstall_, "reverseInstall_");
			this.reverseInstall_.Name = "reverseInstall_";
			this.reverseInstall_.UseVisualStyleBackColor = true;
			// 
			// ADFMFlowRateCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(mountingGroupBox);
			this.Controls.Add(previewGroupBox);
			this.Controls.Add(this.channelGroupBox);
			this.Name = "ADFMFlowRateCtrl";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.helpRequested);
			mountingGroupBox.ResumeLayout(false);
			mountingGroupBox.PerformLayout();
			previewGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.channelPictureBox)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label mounting_bedLevelUnitsLabel;
		private System.Windows.Forms.Label mounting_zeroOffsetUnitLabel;
		private System.Windows.Forms.Label mounting_fcpUnitLabel;
		private System.Windows.Forms.TextBox mounting_bedLevelTextBox;
		private System.Windows.Forms.TextBox mounting_fcpTextBox;
		private System.Windows.Forms.TextBox mounting_zeroOffsetTextBox;
		private System.Windows.Forms.GroupBox channelGroupBox;
		private System.Windows.Forms.PictureBox channelPictureBox;
		private System.Windows.Forms.Label mounting_FCP;
		private System.Windows.Forms.CheckBox reverseInstall_;
	}
}
