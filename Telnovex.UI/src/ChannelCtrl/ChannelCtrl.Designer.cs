namespace Telnovex.UI.ChannelCtrl
{
    partial class ChannelCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label channel_TypeLabel;
        private System.Windows.Forms.ComboBox typeComboBox;
        private System.Windows.Forms.Panel channelPanel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelCtrl));
            this.typeComboBox = new System.Windows.Forms.ComboBox();
            this.channel_TypeLabel = new System.Windows.Forms.Label();
            this.channelPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // typeComboBox
            // 
            resources.ApplyResources(this.typeComboBox, "typeComboBox");
            this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeComboBox.FormattingEnabled = true;
            this.typeComboBox.Name = "typeComboBox";
            this.typeComboBox.SelectedValueChanged += new System.EventHandler(this.OnTypeComboBoxSelectedValueChanged);
            // 
            // channel_TypeLabel
            // 
            resources.ApplyResources(this.channel_TypeLabel, "channel_TypeLabel");
            this.channel_TypeLabel.Name = "channel_TypeLabel";
            // 
            // channelPanel
            // 
            resources.ApplyResources(this.channelPanel, "channelPanel");
            this.channelPanel.Name = "channelPanel";
            // 
            // ChannelCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.channelPanel);
            this.Controls.Add(this.channel_TypeLabel);
            this.Controls.Add(this.typeComboBox);
            this.Name = "ChannelCtrl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
