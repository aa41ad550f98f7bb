using System.ComponentModel;
using System.Windows.Forms;
namespace Telnovex.UI
{
    partial class CMDiagnosticControl : System.Windows.Forms.Form
    {
        private IContainer components = null;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMDiagnosticControl));
			this.bPrint = new System.Windows.Forms.Button();
			this.panel = new System.Windows.Forms.Panel();
			this.listView = new System.Windows.Forms.ListView();
			this.ID = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.bPreview = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// bPrint
			// 
			this.bPrint.Location = new System.Drawing.Point(13, 13);
			this.bPrint.Name = "bPrint";
			this.bPrint.Size = new System.Drawing.Size(75, 23);
			this.bPrint.TabIndex = 1;
			this.bPrint.Text = "Print";
			this.bPrint.UseVisualStyleBackColor = true;
			this.bPrint.Click += new System.EventHandler(this.bPrint_Click);
			// 
			// panel
			// 
			this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panel.Location = new System.Drawing.Point(65, 61);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(489, 338);
			this.panel.TabIndex = 2;
			// 
			// listView
			// 
			this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)));
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ID});
			this.listView.Location = new System.Drawing.Point(13, 61);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(47, 338);
			this.listView.TabIndex = 3;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.List;
			this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
			// 
			// bPreview
			// 
			this.bPreview.Location = new System.Drawing.Point(104, 12);
			this.bPreview.Name = "bPreview";
			this.bPreview.Size = new System.Drawing.Size(75, 23);
			this.bPreview.TabIndex = 4;
			this.bPreview.Text = "Preview";
			this.bPreview.UseVisualStyleBackColor = true;
			this.bPreview.Click += new System.EventHandler(this.bPreview_Click);
			// 
			// CMDiagnosticControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(571, 412);
			this.Controls.Add(this.bPreview);
			this.Controls.Add(this.listView);
			this.Controls.Add(this.panel);
			this.Controls.Add(this.bPrint);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CMDiagnosticControl";
			this.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
			this.Text = "Diagnostics";
			this.Load += new System.EventHandler(this.CMDiagnosticControl_Load);
			this.ResumeLayout(false);

        }

        #endregion

        private Button bPrint;
        private Panel panel;
        private ListView listView;
        private System.Windows.Forms.ColumnHeader ID;
        private Button bPreview;
    }
}
