/*
 * Shows a list of text lines in a single-column list and lets the user copy the selected line to
 * the clipboard with Ctrl+C. The constructor only stores the list, and its items are added when
 * the form loads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace DBAnalyzer8g
{
    public partial class LogForm : Form
    {
        private List<string> strings_;

        public LogForm(List<string> strings)
        {
            InitializeComponent();
            strings_ = strings;
        }

        private void LogForm_Load(object sender, EventArgs e)
        {
            foreach (string s in strings_)
            {
                listView.Items.Add(s);
            }
        }

        private void listView_KeyUp(object sender, KeyEventArgs e)
        {
            if (sender != listView)
                return;

            if (e.Control && e.KeyCode == Keys.C)
            {
                StringBuilder sb = new StringBuilder();
                foreach (ListViewItem item in listView.SelectedItems)
                {
                    sb.AppendLine(item.SubItems[0].Text);
                }
                // With nothing selected, the clipboard is left unchanged.
                if (sb.Length > 0)
                    Clipboard.SetText(sb.ToString());
            }
        }
    }
}
