using System.ComponentModel;
namespace Telnovex.UI
{
    partial class CMDiagnosticControl2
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMDiagnosticControl2));
			this.bPrint = new System.Windows.Forms.Button();
			this.bPrintPreview = new System.Windows.Forms.Button();
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.SuspendLayout();
			// 
			// bPrint
			// 
			resources.ApplyResources(this.bPrint, "bPrint");
			this.bPrint.Name = "bPrint";
			this.bPrint.UseVisualStyleBackColor = true;
			this.bPrint.Click += new System.EventHandler(this.bPrint_Click);
			// 
			// bPrintPreview
			// 
			resources.ApplyResources(this.bPrintPreview, "bPrintPreview");
			this.bPrintPreview.Name = "bPrintPreview";
			this.bPrintPreview.UseVisualStyleBackColor = true;
			this.bPrintPreview.Click += new System.EventHandler(this.bPrintPreview_Click);
			// 
			// tableLayoutPanel
			// 
			resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			// 
			// CMDiagnosticControl2
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel);
			this.Controls.Add(this.bPrintPreview);
			this.Controls.Add(this.bPrint);
			this.Name = "CMDiagnosticControl2";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CMDiagnosticControl2_FormClosing);
			this.Load += new System.EventHandler(this.CMDiagnosticControl2_Load);
			this.Resize += new System.EventHandler(this.CMDiagnosticControl2_Resize);
			this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button bPrint;
		private System.Windows.Forms.Button bPrintPreview;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
    }
}
