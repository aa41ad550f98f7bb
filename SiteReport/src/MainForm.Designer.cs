namespace SiteReport
{
    partial class MainForm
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
            this.siteListBox = new System.Windows.Forms.CheckedListBox();
            this.fieldListBox = new System.Windows.Forms.CheckedListBox();
            this.siteSelectAllButton = new System.Windows.Forms.Button();
            this.siteSelectNoneButton = new System.Windows.Forms.Button();
            this.fieldSelectAllButton = new System.Windows.Forms.Button();
            this.fieldSelectNoneButton = new System.Windows.Forms.Button();
            this.exportButton = new System.Windows.Forms.Button();
            this.openDatabaseButton = new System.Windows.Forms.Button();
            this.databaseLabel = new System.Windows.Forms.Label();
            this.fieldSelectSiteFieldsButton = new System.Windows.Forms.Button();
            this.siteSelectRecentButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // siteListBox
            // 
            this.siteListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.siteListBox.FormattingEnabled = true;
            this.siteListBox.Location = new System.Drawing.Point(12, 40);
            this.siteListBox.Name = "siteListBox";
            this.siteListBox.Size = new System.Drawing.Size(307, 259);
            this.siteListBox.TabIndex = 0;
            // 
            // fieldListBox
            // 
            this.fieldListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fieldListBox.FormattingEnabled = true;
            this.fieldListBox.Location = new System.Drawing.Point(335, 40);
            this.fieldListBox.Name = "fieldListBox";
            this.fieldListBox.Size = new System.Drawing.Size(237, 259);
            this.fieldListBox.TabIndex = 1;
            // 
            // siteSelectAllButton
            // 
            this.siteSelectAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.siteSelectAllButton.Location = new System.Drawing.Point(12, 305);
            this.siteSelectAllButton.Name = "siteSelectAllButton";
            this.siteSelectAllButton.Size = new System.Drawing.Size(75, 23);
            this.siteSelectAllButton.TabIndex = 2;
            this.siteSelectAllButton.Text = "Select All";
            this.siteSelectAllButton.UseVisualStyleBackColor = true;
            this.siteSelectAllButton.Click += new System.EventHandler(this.siteSelectAllButton_Click);
            // 
            // siteSelectNoneButton
            // 
            this.siteSelectNoneButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.siteSelectNoneButton.Location = new System.Drawing.Point(93, 305);
            this.siteSelectNoneButton.Name = "siteSelectNoneButton";
            this.siteSelectNoneButton.Size = new System.Drawing.Size(75, 23);
            this.siteSelectNoneButton.TabIndex = 3;
            this.siteSelectNoneButton.Text = "Select None";
            this.siteSelectNoneButton.UseVisualStyleBackColor = true;
            this.siteSelectNoneButton.Click += new System.EventHandler(this.siteSelectNoneButton_Click);
            // 
            // fieldSelectAllButton
            // 
            this.fieldSelectAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fieldSelectAllButton.Location = new System.Drawing.Point(335, 305);
            this.fieldSelectAllButton.Name = "fieldSelectAllButton";
            this.fieldSelectAllButton.Size = new System.Drawing.Size(75, 23);
            this.fieldSelectAllButton.TabIndex = 4;
            this.fieldSelectAllButton.Text = "Select All";
            this.fieldSelectAllButton.UseVisualStyleBackColor = true;
            this.fieldSelectAllButton.Click += new System.EventHandler(this.fieldSelectAllButton_Click);
            // 
            // fieldSelectNoneButton
            // 
            this.fieldSelectNoneButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fieldSelectNoneButton.Location = new System.Drawing.Point(497, 305);
            this.fieldSelectNoneButton.Name = "fieldSelectNoneButton";
            this.fieldSelectNoneButton.Size = new System.Drawing.Size(75, 23);
            this.fieldSelectNoneButton.TabIndex = 5;
            this.fieldSelectNoneButton.Text = "Select None";
            this.fieldSelectNoneButton.UseVisualStyleBackColor = true;
            this.fieldSelectNoneButton.Click += new System.EventHandler(this.fieldSelectNoneButton_Click);
            // 
            // exportButton
            // 
            this.exportButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.exportButton.Location = new System.Drawing.Point(255, 305);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(75, 23);
            this.exportButton.TabIndex = 6;
            this.exportButton.Text = "Export";
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // openDatabaseButton
            // 
            this.openDatabaseButton.Location = new System.Drawing.Point(12, 11);
            this.openDatabaseButton.Name = "openDatabaseButton";
            this.openDatabaseButton.Size = new System.Drawing.Size(98, 23);
            this.openDatabaseButton.TabIndex = 7;
            this.openDatabaseButton.Text = "Open Database";
            this.openDatabaseButton.UseVisualStyleBackColor = true;
            this.openDatabaseButton.Click += new System.EventHandler(this.openDatabaseButton_Click);
            // 
            // databaseLabel
            // 
            this.databaseLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.databaseLabel.AutoSize = true;
            this.databaseLabel.Location = new System.Drawing.Point(116, 16);
            this.databaseLabel.Name = "databaseLabel";
            this.databaseLabel.Size = new System.Drawing.Size(80, 13);
            this.databaseLabel.TabIndex = 8;
            this.databaseLabel.Text = "database name";
            // 
            // fieldSelectSiteFieldsButton
            // 
            this.fieldSelectSiteFieldsButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fieldSelectSiteFieldsButton.Location = new System.Drawing.Point(416, 305);
            this.fieldSelectSiteFieldsButton.Name = "fieldSelectSiteFieldsButton";
            this.fieldSelectSiteFieldsButton.Size = new System.Drawing.Size(75, 23);
            this.fieldSelectSiteFieldsButton.TabIndex = 9;
            this.fieldSelectSiteFieldsButton.Text = "Site Fields";
            this.fieldSelectSiteFieldsButton.UseVisualStyleBackColor = true;
            this.fieldSelectSiteFieldsButton.Click += new System.EventHandler(this.fieldSelectSiteFieldsButton_Click);
            // 
            // siteSelectRecentButton
            // 
            this.siteSelectRecentButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.siteSelectRecentButton.Location = new System.Drawing.Point(174, 305);
            this.siteSelectRecentButton.Name = "siteSelectRecentButton";
            this.siteSelectRecentButton.Size = new System.Drawing.Size(75, 23);
            this.siteSelectRecentButton.TabIndex = 10;
            this.siteSelectRecentButton.Text = "Recent";
            this.siteSelectRecentButton.UseVisualStyleBackColor = true;
            this.siteSelectRecentButton.Click += new System.EventHandler(this.siteSelectRecentButton_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(583, 336);
            this.Controls.Add(this.siteSelectRecentButton);
            this.Controls.Add(this.fieldSelectSiteFieldsButton);
            this.Controls.Add(this.databaseLabel);
            this.Controls.Add(this.openDatabaseButton);
            this.Controls.Add(this.exportButton);
            this.Controls.Add(this.fieldSelectNoneButton);
            this.Controls.Add(this.fieldSelectAllButton);
            this.Controls.Add(this.siteSelectNoneButton);
            this.Controls.Add(this.siteSelectAllButton);
            this.Controls.Add(this.fieldListBox);
            this.Controls.Add(this.siteListBox);
            this.Name = "MainForm";
            this.Text = "Site Report";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckedListBox siteListBox;
        private System.Windows.Forms.CheckedListBox fieldListBox;
        private System.Windows.Forms.Button siteSelectAllButton;
        private System.Windows.Forms.Button siteSelectNoneButton;
        private System.Windows.Forms.Button fieldSelectAllButton;
        private System.Windows.Forms.Button fieldSelectNoneButton;
        private System.Windows.Forms.Button exportButton;
        private System.Windows.Forms.Button openDatabaseButton;
        private System.Windows.Forms.Label databaseLabel;
        private System.Windows.Forms.Button fieldSelectSiteFieldsButton;
        private System.Windows.Forms.Button siteSelectRecentButton;
    }
}
