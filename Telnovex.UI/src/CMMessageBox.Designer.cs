using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Telnovex.UI
{
    partial class CMMessageBox
    {
        private IContainer components = null;
        private PictureBox authenticatedBox;
        private PictureBox typeBox;
        private RichTextBox textBox;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMMessageBox));
			this.authenticatedBox = new System.Windows.Forms.PictureBox();
			this.typeBox = new System.Windows.Forms.PictureBox();
			this.textBox = new System.Windows.Forms.RichTextBox();
			((System.ComponentModel.ISupportInitialize)(this.authenticatedBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.typeBox)).BeginInit();
			this.SuspendLayout();
			// 
			// authenticatedBox
			// 
			this.authenticatedBox.Location = new System.Drawing.Point(60, 12);
			this.authenticatedBox.Name = "authenticatedBox";
			this.authenticatedBox.Size = new System.Drawing.Size(33, 33);
			this.authenticatedBox.TabIndex = 0;
			this.authenticatedBox.TabStop = false;
			// 
			// typeBox
			// 
			this.typeBox.Location = new System.Drawing.Point(15, 12);
			this.typeBox.Name = "typeBox";
			this.typeBox.Size = new System.Drawing.Size(33, 33);
			this.typeBox.TabIndex = 2;
			this.typeBox.TabStop = false;
			// 
			// textBox
			// 
			this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox.Location = new System.Drawing.Point(15, 53);
			this.textBox.Name = "textBox";
			this.textBox.ReadOnly = true;
			this.textBox.Size = new System.Drawing.Size(538, 350);
			this.textBox.TabIndex = 3;
			this.textBox.Text = "";
			this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
			this.textBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyUp);
			this.textBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseUp);
			// 
			// CMMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(566, 416);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.typeBox);
			this.Controls.Add(this.authenticatedBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CMMessageBox";
			this.Text = "CMMessageBox";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CMMessageBox_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.authenticatedBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.typeBox)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion
    }
}
