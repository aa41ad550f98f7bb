namespace Telnovex.UI
{
    partial class ADFMRetrieveOptionsDlg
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
            System.Windows.Forms.Label to_label;
            System.Windows.Forms.GroupBox collectDataGroupBox;
            System.Windows.Forms.Label selectDataCaption;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ADFMRetrieveOptionsDlg));
            collectDataGroupBox = new System.Windows.Forms.GroupBox();
            this.collectSingleNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.collectRangeToNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.collectRangeFromNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.collectAllDeploymentsRadioButton = new System.Windows.Forms.RadioButton();
            this.collectRangeDeploymentRadioButton = new System.Windows.Forms.RadioButton();
            this.collectSingleDeploymentRadioButton = new System.Windows.Forms.RadioButton();
            selectDataCaption = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.label_FreeSpace = new System.Windows.Forms.Label();
            this.label_UsedSpace = new System.Windows.Forms.Label();
            this.label_Free_Space = new System.Windows.Forms.Label();
            this.label_Used_Space = new System.Windows.Forms.Label();
            this.groupBox_SystemInfo = new System.Windows.Forms.GroupBox();
            this.Unit_label2 = new System.Windows.Forms.Label();
            this.Unit_label1 = new System.Windows.Forms.Label();
            this.label_AvailableDeployments = new System.Windows.Forms.Label();
            this.label_LastDownloaded = new System.Windows.Forms.Label();
            this.AvailableDeployments = new System.Windows.Forms.Label();
            this.LastDownloaded = new System.Windows.Forms.Label();
            to_label = new System.Windows.Forms.Label();
            collectDataGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.collectSingleNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.collectRangeToNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.collectRangeFromNumericUpDown)).BeginInit();
            this.groupBox_SystemInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // to_label
            // 
            resources.ApplyResources(to_label, "to_label");
            to_label.Name = "to_label";
            // 
            // collectDataGroupBox
            // 
            collectDataGroupBox.Controls.Add(to_label);
            collectDataGroupBox.Controls.Add(this.collectSingleNumericUpDown);
            collectDataGroupBox.Controls.Add(this.collectRangeToNumericUpDown);
            collectDataGroupBox.Controls.Add(this.collectRangeFromNumericUpDown);
            collectDataGroupBox.Controls.Add(this.collectAllDeploymentsRadioButton);
            collectDataGroupBox.Controls.Add(this.collectRangeDeploymentRadioButton);
            collectDataGroupBox.Controls.Add(this.collectSingleDeploymentRadioButton);
            resources.ApplyResources(collectDataGroupBox, "collectDataGroupBox");
            collectDataGroupBox.Name = "collectDataGroupBox";
            collectDataGroupBox.TabStop = false;
            // 
            // collectSingleNumericUpDown
            // 
            resources.ApplyResources(this.collectSingleNumericUpDown, "collectSingleNumericUpDown");
            this.collectSingleNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.collectSingleNumericUpDown.Name = "collectSingleNumericUpDown";
            this.collectSingleNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // collectRangeToNumericUpDown
            // 
            resources.ApplyResources(this.collectRangeToNumericUpDown, "collectRangeToNumericUpDown");
            this.collectRangeToNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.collectRangeToNumericUpDown.Name = "collectRangeToNumericUpDown";
            this.collectRangeToNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // collectRangeFromNumericUpDown
            // 
            resources.ApplyResources(this.collectRangeFromNumericUpDown, "collectRangeFromNumericUpDown");
            this.collectRangeFromNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.collectRangeFromNumericUpDown.Name = "collectRangeFromNumericUpDown";
            this.collectRangeFromNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // collectAllDeploymentsRadioButton
            // 
            resources.ApplyResources(this.collectAllDeploymentsRadioButton, "collectAllDeploymentsRadioButton");
            this.collectAllDeploymentsRadioButton.Checked = true;
            this.collectAllDeploymentsRadioButton.Name = "collectAllDeploymentsRadioButton";
            this.collectAllDeploymentsRadioButton.TabStop = true;
            this.collectAllDeploymentsRadioButton.UseVisualStyleBackColor = true;
            // 
            // collectRangeDeploymentRadioButton
            // 
            resources.ApplyResources(this.collectRangeDeploymentRadioButton, "collectRangeDeploymentRadioButton");
            this.collectRangeDeploymentRadioButton.Name = "collectRangeDeploymentRadioButton";
            this.collectRangeDeploymentRadioButton.UseVisualStyleBackColor = true;
            // 
            // collectSingleDeploymentRadioButton
            // 
            resources.ApplyResources(this.collectSingleDeploymentRadioButton, "collectSingleDeploymentRadioButton");
            this.collectSingleDeploymentRadioButton.Name = "collectSingleDeploymentRadioButton";
            this.collectSingleDeploymentRadioButton.UseVisualStyleBackColor = true;
            // 
            // selectDataCaption
            // 
            selectDataCaption.BackColor = System.Drawing.Color.Yellow;
            resources.ApplyResources(selectDataCaption, "selectDataCaption");
            selectDataCaption.Name = "selectDataCaption";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // label_FreeSpace
            // 
            resources.ApplyResources(this.label_FreeSpace, "label_FreeSpace");
            this.label_FreeSpace.Name = "label_FreeSpace";
            // 
            // label_UsedSpace
            // 
            resources.ApplyResources(this.label_UsedSpace, "label_UsedSpace");
            this.label_UsedSpace.Name = "label_UsedSpace";
            // 
            // label_Free_Space
            // 
            resources.ApplyResources(this.label_Free_Space, "label_Free_Space");
            this.label_Free_Space.Name = "label_Free_Space";
            // 
            // label_Used_Space
            // 
            resources.ApplyResources(this.label_Used_Space, "label_Used_Space");
            this.label_Used_Space.Name = "label_Used_Space";
            // 
            // groupBox_SystemInfo
            // 
            this.groupBox_SystemInfo.Controls.Add(this.LastDownloaded);
            this.groupBox_SystemInfo.Controls.Add(this.AvailableDeployments);
            this.groupBox_SystemInfo.Controls.Add(this.label_LastDownloaded);
            this.groupBox_SystemInfo.Controls.Add(this.label_AvailableDeployments);
            this.groupBox_SystemInfo.Controls.Add(this.Unit_label2);
            this.groupBox_SystemInfo.Controls.Add(this.Unit_label1);
            this.groupBox_SystemInfo.Controls.Add(this.label_Used_Space);
            this.groupBox_SystemInfo.Controls.Add(this.label_Free_Space);
            this.groupBox_SystemInfo.Controls.Add(this.label_UsedSpace);
            this.groupBox_SystemInfo.Controls.Add(this.label_FreeSpace);
            resources.ApplyResources(this.groupBox_SystemInfo, "groupBox_SystemInfo");
            this.groupBox_SystemInfo.Name = "groupBox_SystemInfo";
            this.groupBox_SystemInfo.TabStop = false;
            // 
            // Unit_label2
            // 
            resources.ApplyResources(this.Unit_label2, "Unit_label2");
            this.Unit_label2.Name = "Unit_label2";
            // 
            // Unit_label1
            // 
            resources.ApplyResources(this.Unit_label1, "Unit_label1");
            this.Unit_label1.Name = "Unit_label1";
            // 
            // label_AvailableDeployments
            // 
            resources.ApplyResources(this.label_AvailableDeployments, "label_AvailableDeployments");
            this.label_AvailableDeployments.Name = "label_AvailableDeployments";
            // 
            // label_LastDownloaded
            // 
            resources.ApplyResources(this.label_LastDownloaded, "label_LastDownloaded");
            this.label_LastDownloaded.Name = "label_LastDownloaded";
            // 
            // AvailableDeployments
            // 
            resources.ApplyResources(this.AvailableDeployments, "AvailableDeployments");
            this.AvailableDeployments.Name = "AvailableDeployments";
            // 
            // LastDownloaded
            // 
            resources.ApplyResources(this.LastDownloaded, "LastDownloaded");
            this.LastDownloaded.Name = "LastDownloaded";
            // 
            // ADFMRetrieveOptionsDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox_SystemInfo);
            this.Controls.Add(selectDataCaption);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(collectDataGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ADFMRetrieveOptionsDlg";
            this.ShowInTaskbar = false;
            collectDataGroupBox.ResumeLayout(false);
            collectDataGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.collectSingleNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.collectRangeToNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.collectRangeFromNumericUpDown)).EndInit();
            this.groupBox_SystemInfo.ResumeLayout(false);
            this.groupBox_SystemInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.NumericUpDown collectSingleNumericUpDown;
        private System.Windows.Forms.NumericUpDown collectRangeToNumericUpDown;
        private System.Windows.Forms.NumericUpDown collectRangeFromNumericUpDown;
        private System.Windows.Forms.RadioButton collectAllDeploymentsRadioButton;
        private System.Windows.Forms.RadioButton collectRangeDeploymentRadioButton;
        private System.Windows.Forms.RadioButton collectSingleDeploymentRadioButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label label_FreeSpace;
        private System.Windows.Forms.Label label_UsedSpace;
        private System.Windows.Forms.Label label_Free_Space;
        private System.Windows.Forms.Label label_Used_Space;
        private System.Windows.Forms.GroupBox groupBox_SystemInfo;
        private System.Windows.Forms.Label Unit_label1;
        private System.Windows.Forms.Label Unit_label2;
        private System.Windows.Forms.Label label_LastDownloaded;
        private System.Windows.Forms.Label label_AvailableDeployments;
        private System.Windows.Forms.Label LastDownloaded;
        private System.Windows.Forms.Label AvailableDeployments;
    }
}
