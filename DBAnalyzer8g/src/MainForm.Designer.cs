namespace DBAnalyzer8g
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
            this.btnRunFixes = new System.Windows.Forms.Button();
            this.bDeselectAllFixes = new System.Windows.Forms.Button();
            this.bSelectAllFixes = new System.Windows.Forms.Button();
            this.btnSelectDatabase = new System.Windows.Forms.Button();
            this.lDatabase = new System.Windows.Forms.Label();
            this._testPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRunTests = new System.Windows.Forms.Button();
            this.bSelectAllTests = new System.Windows.Forms.Button();
            this.bDeselectAllTests = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this._fixPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // btnRunFixes
            // 
            this.btnRunFixes.Location = new System.Drawing.Point(467, 380);
            this.btnRunFixes.Name = "btnRunFixes";
            this.btnRunFixes.Size = new System.Drawing.Size(75, 23);
            this.btnRunFixes.TabIndex = 6;
            this.btnRunFixes.Text = "Run Fixes";
            this.btnRunFixes.UseVisualStyleBackColor = true;
            this.btnRunFixes.Click += new System.EventHandler(this.bRunAllFixes_Click);
            // 
            // bDeselectAllFixes
            // 
            this.bDeselectAllFixes.Location = new System.Drawing.Point(113, 380);
            this.bDeselectAllFixes.Name = "bDeselectAllFixes";
            this.bDeselectAllFixes.Size = new System.Drawing.Size(75, 23);
            this.bDeselectAllFixes.TabIndex = 5;
            this.bDeselectAllFixes.Text = "Deselect All";
            this.bDeselectAllFixes.UseVisualStyleBackColor = true;
            this.bDeselectAllFixes.Click += new System.EventHandler(this.bDeselectAllFixes_Click);
            // 
            // bSelectAllFixes
            // 
            this.bSelectAllFixes.Location = new System.Drawing.Point(30, 380);
            this.bSelectAllFixes.Name = "bSelectAllFixes";
            this.bSelectAllFixes.Size = new System.Drawing.Size(75, 23);
            this.bSelectAllFixes.TabIndex = 4;
            this.bSelectAllFixes.Text = "Select All";
            this.bSelectAllFixes.UseVisualStyleBackColor = true;
            this.bSelectAllFixes.Click += new System.EventHandler(this.bSelectAllFixes_Click);
            // 
            // btnSelectDatabase
            // 
            this.btnSelectDatabase.Location = new System.Drawing.Point(17, 13);
            this.btnSelectDatabase.Name = "btnSelectDatabase";
            this.btnSelectDatabase.Size = new System.Drawing.Size(100, 23);
            this.btnSelectDatabase.TabIndex = 1;
            this.btnSelectDatabase.Text = "Select Database";
            this.btnSelectDatabase.UseVisualStyleBackColor = true;
            this.btnSelectDatabase.Click += new System.EventHandler(this.btnSelectDatabase_Click);
            // 
            // lDatabase
            // 
            this.lDatabase.Location = new System.Drawing.Point(17, 43);
            this.lDatabase.Name = "lDatabase";
            this.lDatabase.Size = new System.Drawing.Size(361, 23);
            this.lDatabase.TabIndex = 2;
            this.lDatabase.Text = "database";
            // 
            // _testPanel
            // 
            this._testPanel.AutoScroll = true;
            this._testPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._testPanel.Location = new System.Drawing.Point(21, 86);
            this._testPanel.Name = "_testPanel";
            this._testPanel.Size = new System.Drawing.Size(534, 110);
            this._testPanel.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(18, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(537, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "TESTS";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnRunTests
            // 
            this.btnRunTests.Location = new System.Drawing.Point(467, 199);
            this.btnRunTests.Name = "btnRunTests";
            this.btnRunTests.Size = new System.Drawing.Size(75, 23);
            this.btnRunTests.TabIndex = 21;
            this.btnRunTests.Text = "Run Tests";
            this.btnRunTests.UseVisualStyleBackColor = true;
            this.btnRunTests.Click += new System.EventHandler(this.btnRunTests_Click);
            // 
            // bSelectAllTests
            // 
            this.bSelectAllTests.Location = new System.Drawing.Point(30, 199);
            this.bSelectAllTests.Name = "bSelectAllTests";
            this.bSelectAllTests.Size = new System.Drawing.Size(75, 23);
            this.bSelectAllTests.TabIndex = 22;
            this.bSelectAllTests.Text = "Select All";
            this.bSelectAllTests.UseVisualStyleBackColor = true;
            this.bSelectAllTests.Click += new System.EventHandler(this.bSelectAllTests_Click);
            // 
            // bDeselectAllTests
            // 
            this.bDeselectAllTests.Location = new System.Drawing.Point(113, 199);
            this.bDeselectAllTests.Name = "bDeselectAllTests";
            this.bDeselectAllTests.Size = new System.Drawing.Size(75, 23);
            this.bDeselectAllTests.TabIndex = 23;
            this.bDeselectAllTests.Text = "Deselect All";
            this.bDeselectAllTests.UseVisualStyleBackColor = true;
            this.bDeselectAllTests.Click += new System.EventHandler(this.bDeselectAllTests_Click);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(18, 250);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(537, 13);
            this.label2.TabIndex = 24;
            this.label2.Text = "FIXES";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _fixPanel
            // 
            this._fixPanel.AutoScroll = true;
            this._fixPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._fixPanel.Location = new System.Drawing.Point(21, 268);
            this._fixPanel.Name = "_fixPanel";
            this._fixPanel.Size = new System.Drawing.Size(534, 110);
            this._fixPanel.TabIndex = 25;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(567, 407);
            this.Controls.Add(this._fixPanel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnRunTests);
            this.Controls.Add(this.bSelectAllTests);
            this.Controls.Add(this.bDeselectAllTests);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._testPanel);
            this.Controls.Add(this.lDatabase);
            this.Controls.Add(this.btnSelectDatabase);
            this.Controls.Add(this.btnRunFixes);
            this.Controls.Add(this.bSelectAllFixes);
            this.Controls.Add(this.bDeselectAllFixes);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Text = "Database Analyzer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSelectDatabase;
        private System.Windows.Forms.Label lDatabase;
        private System.Windows.Forms.Button btnRunFixes;
        private System.Windows.Forms.Button bDeselectAllFixes;
        private System.Windows.Forms.Button bSelectAllFixes;
        private System.Windows.Forms.Panel _testPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnRunTests;
        private System.Windows.Forms.Button bSelectAllTests;
        private System.Windows.Forms.Button bDeselectAllTests;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel _fixPanel;
    }
}
