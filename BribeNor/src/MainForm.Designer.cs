namespace BribeNor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.databasePanel = new System.Windows.Forms.Panel();
            this.selectTemplateLabel = new System.Windows.Forms.Label();
            this.selectTemplateText = new System.Windows.Forms.TextBox();
            this.selectTemplateBrowse = new System.Windows.Forms.Button();
            this.startDateLabel = new System.Windows.Forms.Label();
            this.startDateCalendar = new System.Windows.Forms.MonthCalendar();
            this.endDateLabel = new System.Windows.Forms.Label();
            this.endDateCalendar = new System.Windows.Forms.MonthCalendar();
            this.outputFileLabel = new System.Windows.Forms.Label();
            this.outputFileText = new System.Windows.Forms.TextBox();
            this.outputFileBrowse = new System.Windows.Forms.Button();
            this.generateReportButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.helpButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // databasePanel
            // 
            resources.ApplyResources(this.databasePanel, "databasePanel");
            this.databasePanel.Name = "databasePanel";
            // 
            // selectTemplateLabel
            // 
            resources.ApplyResources(this.selectTemplateLabel, "selectTemplateLabel");
            this.selectTemplateLabel.Name = "selectTemplateLabel";
            // 
            // selectTemplateText
            // 
            resources.ApplyResources(this.selectTemplateText, "selectTemplateText");
            this.selectTemplateText.Name = "selectTemplateText";
            this.selectTemplateText.TextChanged += new System.EventHandler(this.selectTemplateText_TextChanged);
            // 
            // selectTemplateBrowse
            // 
            resources.ApplyResources(this.selectTemplateBrowse, "selectTemplateBrowse");
            this.selectTemplateBrowse.Name = "selectTemplateBrowse";
            this.selectTemplateBrowse.UseVisualStyleBackColor = true;
            this.selectTemplateBrowse.Click += new System.EventHandler(this.selectTemplateBrowse_Click);
            // 
            // startDateLabel
            // 
            resources.ApplyResources(this.startDateLabel, "startDateLabel");
            this.startDateLabel.Name = "startDateLabel";
            // 
            // startDateCalendar
            // 
            resources.ApplyResources(this.startDateCalendar, "startDateCalendar");
            this.startDateCalendar.MaxSelectionCount = 1;
            this.startDateCalendar.Name = "startDateCalendar";
            this.startDateCalendar.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.startDateCalendar_DateChanged);
            // 
            // endDateLabel
            // 
            resources.ApplyResources(this.endDateLabel, "endDateLabel");
            this.endDateLabel.Name = "endDateLabel";
            // 
            // endDateCalendar
            // 
            resources.ApplyResources(this.endDateCalendar, "endDateCalendar");
            this.endDateCalendar.MaxSelectionCount = 1;
            this.endDateCalendar.Name = "endDateCalendar";
            this.endDateCalendar.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.endDateCalendar_DateChanged);
            // 
            // outputFileLabel
            // 
            resources.ApplyResources(this.outputFileLabel, "outputFileLabel");
            this.outputFileLabel.Name = "outputFileLabel";
            // 
            // outputFileText
            // 
            resources.ApplyResources(this.outputFileText, "outputFileText");
            this.outputFileText.Name = "outputFileText";
            this.outputFileText.TextChanged += new System.EventHandler(this.outputFileText_TextChanged);
            // 
            // outputFileBrowse
            // 
            resources.ApplyResources(this.outputFileBrowse, "outputFileBrowse");
            this.outputFileBrowse.Name = "outputFileBrowse";
            this.outputFileBrowse.UseVisualStyleBackColor = true;
            this.outputFileBrowse.Click += new System.EventHandler(this.outputFileBrowse_Click);
            // 
            // generateReportButton
            // 
            resources.ApplyResources(this.generateReportButton, "generateReportButton");
            this.generateReportButton.Name = "generateReportButton";
            this.generateReportButton.UseVisualStyleBackColor = true;
            this.generateReportButton.Click += new System.EventHandler(this.generateReportButton_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.generateReportButton);
            this.Controls.Add(this.outputFileBrowse);
            this.Controls.Add(this.outputFileText);
            this.Controls.Add(this.outputFileLabel);
            this.Controls.Add(this.endDateCalendar);
            this.Controls.Add(this.endDateLabel);
            this.Controls.Add(this.startDateCalendar);
            this.Controls.Add(this.startDateLabel);
            this.Controls.Add(this.selectTemplateBrowse);
            this.Controls.Add(this.selectTemplateText);
            this.Controls.Add(this.selectTemplateLabel);
            this.Controls.Add(this.databasePanel);
            this.Controls.Add(this.groupBox1);
            this.HelpButton = true;
            this.Name = "MainForm";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.MainForm_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.databasePanel.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel databasePanel;
        private System.Windows.Forms.Label selectTemplateLabel;
        private System.Windows.Forms.TextBox selectTemplateText;
        private System.Windows.Forms.Button selectTemplateBrowse;
        private System.Windows.Forms.Label startDateLabel;
        private System.Windows.Forms.MonthCalendar startDateCalendar;
        private System.Windows.Forms.Label endDateLabel;
        private System.Windows.Forms.MonthCalendar endDateCalendar;
        private System.Windows.Forms.Label outputFileLabel;
        private System.Windows.Forms.TextBox outputFileText;
        private System.Windows.Forms.Button outputFileBrowse;
        private System.Windows.Forms.Button generateReportButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button helpButton;
    }
}
