namespace Telnovex.UI
{
    partial class LogForm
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
            dataGridView = new System.Windows.Forms.DataGridView();
            btnDelete = new System.Windows.Forms.Button();
            btnExport = new System.Windows.Forms.Button();
            btnPrint = new System.Windows.Forms.Button();
            btnPrintPreview = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(dataGridView)).BeginInit();
            SuspendLayout();
            // 
            // dataGridView
            // 
            dataGridView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Location = new System.Drawing.Point(1, 1);
            dataGridView.Name = "dataGridView_";
            dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new System.Drawing.Size(356, 213);
            dataGridView.TabIndex = 0;
            dataGridView.SizeChanged += dataGridView__SizeChanged;
            dataGridView.KeyDown += dataGridView__KeyDown;
            // 
            // btnDelete
            // 
            btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            btnDelete.Location = new System.Drawing.Point(12, 218);
            btnDelete.Name = "btnDelete_";
            btnDelete.Size = new System.Drawing.Size(81, 23);
            btnDelete.TabIndex = 1;
            btnDelete.Text = "Delete";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += btnDelete_Click;
            // 
            // btnExport
            // 
            btnExport.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            btnExport.Location = new System.Drawing.Point(97, 218);
            btnExport.Name = "btnExport_";
            btnExport.Size = new System.Drawing.Size(81, 23);
            btnExport.TabIndex = 2;
            btnExport.Text = "Export";
            btnExport.UseVisualStyleBackColor = true;
            btnExport.Click += btnExport_Click;
            // 
            // btnPrint
            // 
            btnPrint.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            btnPrint.Location = new System.Drawing.Point(182, 218);
            btnPrint.Name = "btnPrint_";
            btnPrint.Size = new System.Drawing.Size(81, 23);
            btnPrint.TabIndex = 3;
            btnPrint.Text = "Print";
            btnPrint.UseVisualStyleBackColor = true;
            btnPrint.Click += btnPrint_Click;
            // 
            // btnPrintPreview
            // 
            btnPrintPreview.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            btnPrintPreview.Location = new System.Drawing.Point(266, 218);
            btnPrintPreview.Name = "btnPrintPreview_";
            btnPrintPreview.Size = new System.Drawing.Size(81, 23);
            btnPrintPreview.TabIndex = 4;
            btnPrintPreview.Text = "Print Preview";
            btnPrintPreview.UseVisualStyleBackColor = true;
            btnPrintPreview.Click += btnPrintPreview_Click;
            // 
            // LogForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(357, 253);
            Controls.Add(btnPrintPreview);
            Controls.Add(btnPrint);
            Controls.Add(btnExport);
            Controls.Add(btnDelete);
            Controls.Add(dataGridView);
            Name = "LogForm";
            Text = "Log";
            KeyUp += LogForm_KeyUp;
            ((System.ComponentModel.ISupportInitialize)(dataGridView)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
