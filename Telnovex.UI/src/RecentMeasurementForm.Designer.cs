namespace Telnovex.UI
{
    partial class RecentMeasurementForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecentMeasurementForm));
            this.dataGridRecentMeasurement = new System.Windows.Forms.DataGridView();
            this.buttonSiteConfig = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.buttonPrintPreview = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonFilter = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridRecentMeasurement)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridRecentMeasurement
            // 
            this.dataGridRecentMeasurement.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
            this.dataGridRecentMeasurement.AllowUserToAddRows = false;
            this.dataGridRecentMeasurement.AllowUserToDeleteRows = false;
            this.dataGridRecentMeasurement.AllowUserToOrderColumns = true;
            resources.ApplyResources(this.dataGridRecentMeasurement, "dataGridRecentMeasurement");
            this.dataGridRecentMeasurement.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridRecentMeasurement.Name = "dataGridRecentMeasurement";
            this.dataGridRecentMeasurement.ReadOnly = true;
            this.dataGridRecentMeasurement.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridRecentMeasurement_ColumnHeaderMouseClick);
            // 
            // buttonSiteConfig
            // 
            resources.ApplyResources(this.buttonSiteConfig, "buttonSiteConfig");
            this.buttonSiteConfig.Name = "buttonSiteConfig";
            this.buttonSiteConfig.UseVisualStyleBackColor = true;
            this.buttonSiteConfig.Click += new System.EventHandler(this.OnSiteConfigClicked);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonPrint
            // 
            resources.ApplyResources(this.buttonPrint, "buttonPrint");
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.UseVisualStyleBackColor = true;
            this.buttonPrint.Click += new System.EventHandler(this.OnPrintClicked);
            // 
            // buttonPrintPreview
            // 
            resources.ApplyResources(this.buttonPrintPreview, "buttonPrintPreview");
            this.buttonPrintPreview.Name = "buttonPrintPreview";
            this.buttonPrintPreview.UseVisualStyleBackColor = true;
            this.buttonPrintPreview.Click += new System.EventHandler(this.OnPrintPreviewClicked);
            // 
            // buttonRefresh
            // 
            resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.OnRefreshClicked);
            // 
            // buttonFilter
            // 
            resources.ApplyResources(this.buttonFilter, "buttonFilter");
            this.buttonFilter.Name = "buttonFilter";
            this.buttonFilter.UseVisualStyleBackColor = true;
            this.buttonFilter.Click += new System.EventHandler(this.OnFilterClicked);
            // 
            // RecentMeasurementForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonFilter);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonPrintPreview);
            this.Controls.Add(this.buttonPrint);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSiteConfig);
            this.Controls.Add(this.dataGridRecentMeasurement);
            this.Name = "RecentMeasurementForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridRecentMeasurement)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridRecentMeasurement;
        private System.Windows.Forms.Button buttonSiteConfig;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonPrint;
        private System.Windows.Forms.Button buttonPrintPreview;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonFilter;
        private int sortedColumn_ = -1;
        private System.Windows.Forms.SortOrder sortOrder_ = System.Windows.Forms.SortOrder.None;
    }
}
