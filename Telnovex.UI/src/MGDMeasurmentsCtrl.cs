/*
 * Lets the user pick display units for flow, level, temperature and velocity, and offers buttons
 * that ask the host to run commands on a meter. The UnitsMap setter fills each combo box with its
 * available units and stores that type's display-units object in the box's Tag. The Configuration
 * setter selects the configuration's unit IDs in those boxes. A user change marks the page
 * modified and disables the action buttons until Apply or Revert runs. Apply writes the selections
 * into the units map and then into the configuration. Each action button writes a line to the
 * output box and raises a matching event for the host to handle.
 */
using Telnovex.MGDIntegration;
using BradeTra.Properties;
using LorsaNor;
using System;
using System.Data;
using System.Windows.Forms;
using Utility;

namespace Telnovex.UI
{
    /// <summary>
    ///  This control is used to control the Measurement command.
    /// </summary>
    public partial class MGDMeasurmentsCtrl : UserControl, IDevicePropertyPage
    {
        /// <summary>
        /// Decides whether the action buttons are enabled, here and in Revert and Apply; Init
        /// starts it at Disconnected.
        /// </summary>
        private DeviceConnectionState m_connectionState;
        /// <summary>
        /// Source of the combo box lists and Tag objects; Apply writes the chosen units into it.
        /// </summary>
        private DisplayUnitsMap m_unitsMap;
        /// <summary>
        /// Set by a combo selection change and cleared by Apply and Revert; read through
        /// IsModified.
        /// </summary>
        private bool m_isModified;
        /// <summary>
        /// Its unit IDs pick the initial combo selections, Apply writes IDs back to it, and the
        /// advanced-commands dialog edits its command list.
        /// </summary>
        private MGDConfiguration m_configuration;

        /// <summary>
        /// Each action event is raised by its button's handler right after a line is added to the
        /// output box, and only if a handler is attached.
        /// </summary>
        public event EventHandler BenchTestInvoked;
        public event EventHandler FieldTestInvoked;
        public event EventHandler QuickDataInvoked;
        public event EventHandler RestartInvoked;
        public event EventHandler SleepInvoked;
        public event EventHandler ProgramRestartInvoked;
        public event EventHandler EraseRecorderInvoked;
        public event EventHandler AdvancedCommandsInvoked;
        /// <summary>
        /// Raised whenever a display-unit combo box changes selection, after the page is marked
        /// modified.
        /// </summary>
        public event EventHandler SomethingChanged;
        public event EventHandler AdjustLevelInvoked;

        #region Properties
        public bool IsModified
        {
            get { return m_isModified; }
        }
        
        /// <summary>
        /// The setter reads m_configuration.MeterType when the state is Connected, so Configuration
        /// is expected to be set before a Connected state is assigned.
        /// </summary>
        public DeviceConnectionState ConnectionState
        {
            get { return m_connectionState; }
            set
            {
                m_connectionState = value;
                if (m_connectionState == DeviceConnectionState.Connected)
                {
                    actionButtonsPanel.Enabled = true;

                    // For SL2 meters the Adjust Level button stays disabled even while connected;
                    // for other meter types it is enabled.
                    if(m_configuration.MeterType == MGDMeterType.SL2)
                    {
                        AdjustLevelButton.Enabled = false;
                    }
                    else
                    {
                        AdjustLevelButton.Enabled = true;
                    }
                }
                else
                {
                    // Only the panel is disabled here; AdjustLevelButton keeps its own Enabled
                    // value but cannot be used inside a disabled panel.
                    actionButtonsPanel.Enabled = false;
                }
            }
        }

        public DisplayUnitsMap UnitsMap
        {
            get { return m_unitsMap; }
            set
            {
                m_unitsMap = value;

                // Each box lists the AvailableUnits of its data type; because Init set ValueMember
                // to ID, SelectedValue is matched against unit IDs.
                displayUnits_flowComboBox.DataSource = m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.FLOW_RATE).AvailableUnits;
                displayUnits_levelComboBox.DataSource = m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).AvailableUnits;
                displayUnits_temperatureComboBox.DataSource = m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.TEMPERATURE).AvailableUnits;
                displayUnits_velocityComboBox.DataSource = m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.VELOCITY).AvailableUnits;

                // The Tag links each box to its display-units object, which is what Revert and
                // Apply find by looping over the group box's controls.
                displayUnits_flowComboBox.Tag = m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.FLOW_RATE);
                displayUnits_levelComboBox.Tag = m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL);
                displayUnits_temperatureComboBox.Tag = m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.TEMPERATURE);
                displayUnits_velocityComboBox.Tag = m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.VELOCITY);

                // Reapplies a configuration that was set before the map, so the two properties may
                // be assigned in either order.
                if (m_configuration != null) Configuration = m_configuration;
            }
        }

        public MGDConfiguration Configuration  
        {
            get { return m_configuration; }
            set
            {
                m_configuration = value;

                // Without both the lists and the configuration there is nothing to select, so the
                // boxes are left as they are.
                if (m_unitsMap != null && m_configuration != null)
                {
                    displayUnits_flowComboBox.SelectedValue = m_configuration.FlowUnits;
                    displayUnits_levelComboBox.SelectedValue = m_configuration.LevelUnits;
                    displayUnits_temperatureComboBox.SelectedValue = m_configuration.TemperatureUnits;
                    displayUnits_velocityComboBox.SelectedValue = m_configuration.VelocityUnits;

                    //display unit combo boxes will not have SelectedValue and SelectedIndex properties set
                    //if the m_configuration unit types don't match what is in the combo box lists
                    //therefore set the index to zero if the combo boxes did not get an existing unit type
                    //from configuration
                    if (displayUnits_flowComboBox.SelectedIndex == (-1))
                        displayUnits_flowComboBox.SelectedIndex = 0;
                    if (displayUnits_levelComboBox.SelectedIndex == (-1))
                        displayUnits_levelComboBox.SelectedIndex = 0;
                    if (displayUnits_temperatureComboBox.SelectedIndex == (-1))
                        displayUnits_temperatureComboBox.SelectedIndex = 0;
                    if (displayUnits_velocityComboBox.SelectedIndex == (-1))
                        displayUnits_velocityComboBox.SelectedIndex = 0;

                    // Copies what the boxes now show into the map, so the map agrees with the
                    // display even when a box fell back to index 0. For example, a flow unit ID
                    // missing from the list leaves SelectedIndex at -1, the box is set to index 0,
                    // and that first unit is stored as the flow units.
                    m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.FLOW_RATE).Units =
                        (IUnits)displayUnits_flowComboBox.SelectedItem;
                    m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units = 
                        (IUnits)displayUnits_levelComboBox.SelectedItem;
                    m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.TEMPERATURE).Units =
                        (IUnits)displayUnits_temperatureComboBox.SelectedItem;
                    m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.VELOCITY).Units =
                        (IUnits)displayUnits_velocityComboBox.SelectedItem;
                }
            }
        }
        #endregion

        #region Construction
        public MGDMeasurmentsCtrl()
        {
            InitializeComponent();
            Init();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Discards unapplied choices by selecting, in each combo box, the ID of the units
        /// currently held in its Tag object; labels in the group box fail the ComboBox cast and are
        /// skipped.
        /// </summary>
        public void Revert()
        {
            m_isModified = false;

            foreach (Control control in displayUnitsGroupBox.Controls)
            {
                ComboBox cb = control as ComboBox;
                if (cb != null)
                {
                    IDataTypeDisplayUnits dtdu = (IDataTypeDisplayUnits)cb.Tag;
                    if (dtdu != null)
                    {
                        cb.SelectedValue = dtdu.Units.ID;
                    }
                }
            }
            // This comes after the loop because reselecting a box raises SelectedValueChanged, and
            // that handler disables the panel.
            if (m_connectionState == DeviceConnectionState.Connected)
            {
                actionButtonsPanel.Enabled = true;
            }
            else
            {
                actionButtonsPanel.Enabled = false;
            }
        }

        /// <summary>
        /// Commits in two steps: each box's selected item goes into its Tag object, then each
        /// type's ID is read back from the units map into the configuration.
        /// </summary>
        public void Apply()
        {
            m_isModified = false;

            foreach (Control control in displayUnitsGroupBox.Controls)
            {
                ComboBox cb = control as ComboBox;
                if (cb != null)
                {
                    IDataTypeDisplayUnits dtdu = (IDataTypeDisplayUnits)cb.Tag;
                    if (dtdu != null)
                    {
                        dtdu.Units = (IUnits)cb.SelectedItem;
                    }
                }
            }

            m_configuration.TemperatureUnits = m_unitsMap[ENUM_DATA_TYPE.TEMPERATURE].ID;
            m_configuration.FlowUnits = m_unitsMap[ENUM_DATA_TYPE.FLOW_RATE].ID;
            m_configuration.LevelUnits = m_unitsMap[ENUM_DATA_TYPE.LEVEL].ID;
            m_configuration.VelocityUnits = m_unitsMap[ENUM_DATA_TYPE.VELOCITY].ID;

            // Re-enables the actions that a selection change turned off, but only while connected.
            if (m_connectionState == DeviceConnectionState.Connected)
            {
                actionButtonsPanel.Enabled = true;
            }
            else
            {
                actionButtonsPanel.Enabled = false;
            }
        }

        /// <summary>
        /// Appends one line by copying Lines into an array one element longer. For example, with 2
        /// existing lines the array grows to 3 and index 2 gets the new line. The caret is then
        /// moved to the end and scrolled into view.
        /// </summary>
        public void AddOutput(String line)
        {
            String[] lines = outputTextBox.Lines;
            int count = lines.Length;
            System.Array.Resize(ref lines, outputTextBox.Lines.Length + 1);
            lines[count] = line;
            outputTextBox.Lines = lines;
            outputTextBox.SelectionStart = outputTextBox.Text.Length;
            outputTextBox.ScrollToCaret();
            // Repaints at once, so the message is visible before the event that the calling
            // handler raises next is processed.
            outputTextBox.Update();
        }
        #endregion
        
        #region Private Methods
        /// <summary>
        /// The action buttons start disabled until a Connected state is assigned.
        /// </summary>
        private void Init()
        {
            actionButtonsPanel.Enabled = false;
            m_connectionState = DeviceConnectionState.Disconnected;

            // Name is what the list shows and ID is what SelectedValue compares, matching the IDs
            // assigned in the Configuration setter and in Revert.
            displayUnits_flowComboBox.DisplayMember = "Name";
            displayUnits_flowComboBox.ValueMember = "ID";

            displayUnits_levelComboBox.DisplayMember = "Name";
            displayUnits_levelComboBox.ValueMember = "ID";

            displayUnits_temperatureComboBox.DisplayMember = "Name";
            displayUnits_temperatureComboBox.ValueMember = "ID";

            displayUnits_velocityComboBox.DisplayMember = "Name";
            displayUnits_velocityComboBox.ValueMember = "ID";
        }

        private void SetupBindings()
        {
        }

        #region Action Buttons
        /// <summary>
        /// Writes the message first and then raises the event, so the output box shows the request
        /// before the host acts on it.
        /// </summary>
        private void OnSleepButtonClick(object sender, EventArgs e)
        {
            AddOutput(Resources.PerformingSleep);

            //send out the sleep
            if (SleepInvoked != null)
                SleepInvoked(this, new EventArgs());
        }

        private void OnFieldTestButtonClick(object sender, EventArgs e)
        {
            AddOutput(Resources.PerformingFieldTest);

            //send out a field test
            if (FieldTestInvoked != null)
                FieldTestInvoked(this, new EventArgs());
        }

        private void OnBenchTestButtonClick(object sender, EventArgs e)
        {
            AddOutput(Resources.PerformingBenchTest);

            //send out the bench test
            if (BenchTestInvoked != null)
                BenchTestInvoked(this, new EventArgs());
        }

        private void OnQuickDataButtonClick(object sender, EventArgs e)
        {
            AddOutput(Resources.PerformingQuickData);

            //send out the quick data
            if (QuickDataInvoked != null)
                QuickDataInvoked(this, new EventArgs());
        }

        /// <summary>
        /// Asks for confirmation first; answering No logs that the meter was not restarted and
        /// returns without raising RestartInvoked.
        /// </summary>
        private void OnRestartButtonClick(object sender, EventArgs e)
        {
            if (MessageBox.Show(Resources.WarningMsgBeforeRestart, Resources.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
            {
                AddOutput(Resources.MeterNotRestarted);
                return;
            }

            AddOutput(Resources.PerformingRestart);
            //send out the restart
            if (RestartInvoked != null)
                RestartInvoked(this, new EventArgs());
        }

        /// <summary>
        /// Unlike Restart, this raises its event without asking for confirmation.
        /// </summary>
        private void OnProgramAndRestartButtonClick(object sender, EventArgs e)
        {
            AddOutput(Resources.ProgrammingMeter);

            //send out prog & restart
            if (ProgramRestartInvoked != null)
                ProgramRestartInvoked(this, new EventArgs());

        }
        #endregion

        /// <summary>
        /// Notify the host that someting changed so that the host can Enable/Disable the "Apply" button.
        /// </summary>
        private void OnCurrentItemChanged(object sender, EventArgs e)
        {
            m_isModified = true;

            if (SomethingChanged != null)
                SomethingChanged(this, EventArgs.Empty);
        }        

        /// <summary>
        /// Shared by all four unit boxes. It disables the action buttons until Apply or Revert sets
        /// them again from the connection state, and it lets the host know the page has changed.
        /// </summary>
        private void OnSelectedValueChanged(object sender, EventArgs e)
        {
            actionButtonsPanel.Enabled = false;
            m_isModified = true;

            if (SomethingChanged != null)
                SomethingChanged(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// Uses the same Yes/No confirmation as Restart; No logs that nothing was erased and raises
        /// no event.
        /// </summary>
        private void OnEraseRecorderButtonClick(object sender, EventArgs e)
        {
            if (MessageBox.Show(Resources.WarningMsgBeforeErase, Resources.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
            {
                AddOutput(Resources.MeterNotErased);
                return;
            }

            AddOutput(Resources.PerformingErase);
            //send out the erase
            if (EraseRecorderInvoked != null)
                EraseRecorderInvoked(this, EventArgs.Empty);
        }


        /// <summary>
        /// The dialog is given the current configuration. On OK, the configuration's advanced
        /// commands are replaced by the dialog's commands and the host is notified. On Cancel
        /// nothing changes, and any exception is logged without raising the event.
        /// </summary>
        private void OnAdvancedCommandsClick(object sender, EventArgs e)
        {
            try
            {
                MGDAdvancedCommandsDlg dlg = new MGDAdvancedCommandsDlg(m_configuration);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string[] commands = dlg.Commands;
                    // Clear the commands in the configuration, then update with the new commands.
                    m_configuration.ClearAdvancedCommands();
                    foreach (string command in commands)
                    {
                        // Empty strings are skipped, so blank entries from the dialog add no
                        // command.
                        if (command.Length > 0 )
                        {
                            Logger.LogDebug(command);
                            if (m_configuration != null)
                            {
                                m_configuration.SetAdvancedCommandsAsString(command);
                            }
                            else
                            {
                                Logger.LogDebug("m_configuration is null");
                            }
                        }
                    }
                    // Notify our host so they can send the commands to the meter.
                    if (AdvancedCommandsInvoked != null)
                        AdvancedCommandsInvoked(this, EventArgs.Empty);
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        #endregion

        /// <summary>
        /// Setting Handled stops the help request from passing up to the parent control, so only
        /// this page's topic opens.
        /// </summary>
        private void helpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control c = ((Control)sender);

            hlpevent.Handled = true;
            ShowHelp();
        }

        public void ShowHelp()
        {
            // Always opens the same topic of the product help file, whichever control requested
            // help.
            Help.ShowHelp(this, TelnovexHelpFile.GetName(), "ADFMMeasure.htm");
        }

        /// <summary>
        /// Reachable only when the button is enabled, which the ConnectionState setter prevents for
        /// SL2 meters.
        /// </summary>
        private void AdjustLevelButton_Click(object sender, EventArgs e)
        {
            AddOutput(Resources.PerformingAdjustLevel);

            //send out the Adjust Level command to MGDM
            if (AdjustLevelInvoked != null)
                AdjustLevelInvoked(this, new EventArgs());
        }
    }
}
