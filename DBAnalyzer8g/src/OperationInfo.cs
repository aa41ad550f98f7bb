using System;
using System.Drawing;
using System.Windows.Forms;
using DBAnalyzer8Lib;
using LorsaNor;

namespace DBAnalyzer8g
{
    /// <summary>
    /// One row of the window: a test or fix with its check box and Log button. A checked row runs
    /// its operation (an exception it throws is logged as a failure); the check box turns green
    /// when it passes and red when it fails, and the Log button opens what the run wrote.
    /// </summary>
    public class OperationInfo
    {
        private Color backColor_;
        private CheckBox checkBox_;
        private Button logButton_;
        private IOperation operation_;
        private Logger log_ = new Logger();
        private LogForm logForm_;

        public OperationInfo(Color backColor, CheckBox checkBox, Button logButton, IOperation operation)
        {
            backColor_ = backColor;
            checkBox_ = checkBox;
            logButton_ = logButton;
            operation_ = operation;
            logButton_.Enabled = false;
            logButton_.Click += new EventHandler(logButton_Click);
        }

        public void Select(bool selected)
        {
            checkBox_.Checked = selected;
        }

        /// <summary>
        /// Clears the last run's colour and log.
        /// </summary>
        public void Reset()
        {
            checkBox_.BackColor = backColor_;
            log_.Clear();
            logButton_.Enabled = false;
        }

        public void Execute(IDatabaseConnection conn)
        {
            if (!checkBox_.Checked)
                return;

            bool ok;
            try
            {
                ok = operation_.Run(conn, log_);
            }
            catch (Exception ex)
            {
                log_.Log("Error: " + ex.Message);
                Utility.Logger.LogError(ex);
                ok = false;
            }
            checkBox_.BackColor = ok ? Color.LightGreen : Color.LightCoral;
            logButton_.Enabled = true;
            checkBox_.Refresh();
        }

        public void Close()
        {
            if (logForm_ != null && !logForm_.IsDisposed)
                logForm_.Close();
        }

        private void logButton_Click(object sender, EventArgs e)
        {
            Close();
            logForm_ = new LogForm(log_.Lines);
            logForm_.Text = operation_.Description;
            logForm_.Show();
        }
    }

    public class TestInfo : OperationInfo
    {
        public TestInfo(Color backColor, CheckBox checkBox, Button logButton, IOperation test)
            : base(backColor, checkBox, logButton, test)
        {
        }
    }

    public class FixInfo : OperationInfo
    {
        public FixInfo(Color backColor, CheckBox checkBox, Button logButton, IOperation fix)
            : base(backColor, checkBox, logButton, fix)
        {
        }
    }
}
