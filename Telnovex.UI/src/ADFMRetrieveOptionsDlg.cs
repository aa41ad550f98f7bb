/*
 * Turns radio-button and spinner choices into a retrieval mode plus an inclusive low/high
 * deployment pair, and shows recorder space and deployment figures passed in by the caller. A
 * caller sets AvailableFiles before showing the dialog, since that value caps all three spinners
 * and supplies the upper bound for "All". After the dialog closes, the mode is read from whichever
 * radio button is checked, and LowDeploymentNumber and HightDeploymentNumber map that mode to
 * spinner values. Data bindings keep each spinner enabled only while its radio button is checked.
 */
using System;

using System.Windows.Forms;


namespace Telnovex.UI
{
    /// <summary>
    /// Dialog for choosing which deployments to retrieve from the recorder.
    /// </summary>
    public partial class ADFMRetrieveOptionsDlg : System.Windows.Forms.Form
    {
        public ADFMRetrieveOptionsDlg()
        {
            //
            // Required by the Windows Form Designer
            //
            InitializeComponent();

            // Must follow InitializeComponent, because the bindings refer to controls that it
            // creates.
            SetupBindings();
        }

        public RetrieveOptions RetrieveOptions
        {
            get
            {
                // The designer checks the "All" button by default, so the throw is reached only if
                // code unchecks all three buttons.
                if (collectSingleDeploymentRadioButton.Checked)
                    return RetrieveOptions.Single;
                else if (collectRangeDeploymentRadioButton.Checked)
                    return RetrieveOptions.Range;
                else if (collectAllDeploymentsRadioButton.Checked)
                    return RetrieveOptions.All;
                else
                    throw new Exception("Illegal UI state.");
            }

            set
            {
                // Values outside the three cases fall through to default and leave the current
                // selection unchanged.
                switch (value)
                {
                    case RetrieveOptions.Single:
                        collectSingleDeploymentRadioButton.Checked = true;
                        break;

                    case RetrieveOptions.Range:
                        collectRangeDeploymentRadioButton.Checked = true;
                        break;

                    case RetrieveOptions.All:
                        collectAllDeploymentsRadioButton.Checked = true;
                        break;

                    default:
                        break;
                }
            }
        }

        public int FreeRecorderSpace
        {
            set
            {
                // Negative values mean the figure is unknown, so "N/A" is shown; zero is shown as
                // "0".
                if (value >= 0)
                    label_Free_Space.Text = value.ToString();
                else
                    label_Free_Space.Text = "N/A";
            }
        }

        public int UsedRecorderSpace
        {
            set
            {
                if (value >= 0)
                    label_Used_Space.Text = value.ToString();
                else
                    label_Used_Space.Text = "N/A";
            }
        }

        public string RecorderSpaceUnit
        {
            set
            {
                // Only "KB" and "MB" are accepted; any other string, including null, leaves both
                // unit labels with their resource text.
                if (value == "KB" || value == "MB")
                {
                    Unit_label1.Text = value;
                    Unit_label2.Text = value;
                }
            }

        }

        public byte LastDownloadedDeployment
        {
            set
            {
                // Zero shows "N/A", so deployment numbering is taken to start at 1, which matches
                // the spinner minimum of 1.
                if (value > 0)
                    LastDownloaded.Text = value.ToString();
                else
                    LastDownloaded.Text = "N/A";
            }
        }

        public int AvailableFiles
        {
            get
            {
                return (int)collectSingleNumericUpDown.Maximum;
            }
            set
            {
                // The same cap applies to all three spinners, so no spinner can go past the last
                // available deployment.
                collectSingleNumericUpDown.Maximum = value;
                collectRangeFromNumericUpDown.Maximum = value;
                collectRangeToNumericUpDown.Maximum = value;
                // Presets the range end to the newest deployment, so a range defaults to ending at
                // the last one; for example, value 12 gives Maximum 12 and To 12.
                collectRangeToNumericUpDown.Value = value;
                AvailableDeployments.Text = value.ToString();
            }
        }
        public int LowDeploymentNumber
        {
            get
            {
                // Each case returns the inclusive start. For example, Single with 5 gives 5, and
                // All gives 1.
                switch (RetrieveOptions)
                {
                    case RetrieveOptions.All:
                        return 1;


                    case RetrieveOptions.Single:
                        return (int)collectSingleNumericUpDown.Value;


                    case RetrieveOptions.Range:
                        return (int)collectRangeFromNumericUpDown.Value;


                    default:
                        throw new Exception("Illegal RetrieveOptions  state.");


                }
            }
        }
        public int HightDeploymentNumber
        {
            get
            {
                switch (RetrieveOptions)
                {
                    case RetrieveOptions.All:
                        // With 12 available files, All yields the range 1..12; Single with value 5
                        // yields 5..5.
                        return AvailableFiles;


                    case RetrieveOptions.Single:
                        return (int)collectSingleNumericUpDown.Value;


                    case RetrieveOptions.Range:
                        return (int)collectRangeToNumericUpDown.Value;

                    default:
                        throw new Exception("Illegal RetrieveOptions  state.");


                }
            }
        }


        private void SetupBindings()
        {
            // OnPropertyChanged updates Enabled as soon as Checked changes. Both range spinners
            // follow the same radio button, so they are enabled and disabled together.
            collectSingleNumericUpDown.DataBindings.Add(
                    new Binding("Enabled", collectSingleDeploymentRadioButton, "Checked", false, DataSourceUpdateMode.OnPropertyChanged));

            collectRangeFromNumericUpDown.DataBindings.Add(
                new Binding("Enabled", collectRangeDeploymentRadioButton, "Checked", false, DataSourceUpdateMode.OnPropertyChanged));

            collectRangeToNumericUpDown.DataBindings.Add(
                            new Binding("Enabled", collectRangeDeploymentRadioButton, "Checked", false, DataSourceUpdateMode.OnPropertyChanged));
        }
    }
}
