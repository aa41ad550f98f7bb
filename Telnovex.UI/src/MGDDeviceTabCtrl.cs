using System;
using System.Data;
using System.Windows.Forms;
using Telnovex.MGDIntegration;
using LorsaNor;

namespace Telnovex.UI
{
    /// <summary>
    /// This user control has the complete MGD device configuration UI, including the device type specific features.
    /// </summary>
    public partial class MGDDeviceTabCtrl : UserControl, IDevicePropertyPage
    {
        /// <summary>
        /// This variable is used to Control the Changes on the SecondaryDepthSensor_Span textbox so that could be a change only coming from the change
        /// PSI combobox and not accroos all the UI. ControlFlag = 1 that means PSI combobox Changing, ControlFlag =0 means Secondary Depth Sensor changes.
        /// </summary>
        public int ControlFlag = 0;

        /// <summary>
        /// This variable is used to control the behavio of the SecondaryDepthSensor span combobox so that could be possible to cancel any 
        /// action and make the combobox work as it was before the change of the Secondary Depth Sensor.
        /// </summary>
        public int ApplyCancelFlag = 0;

        MGDConfiguration m_configuration;

        private IMGDDeviceCommunications m_communications;

        DeviceConnectionState m_connectionState = DeviceConnectionState.Disconnected;

        private bool m_isModified;

        private UnitConversionBindingSource m_unitConversionBindingSource = new UnitConversionBindingSource();
        private UnitConversionBindingSourceErrorHelper m_bindingSourceHelper;

        #region Constructors
        public MGDDeviceTabCtrl()
        {
            InitializeComponent();
            // Stays disabled until a configuration is supplied.
            this.Enabled = false;
            Init();
        }

        public MGDDeviceTabCtrl(MGDConfiguration config) : this()
        {
            // Setting Configuration fills the controls, which raises handlers that call
            // NotifyChanged. The flag is cleared afterwards so a freshly loaded page is not
            // reported as modified.
            Configuration = config;
            m_isModified = false;
            this.Enabled = true;
        }
        #endregion

        #region Public methods and properties
        public MGDConfiguration Configuration
        {
            get { return m_configuration; }
            set
            {
                // Enabled changes only when the configuration goes to or from null.
                if (value == null)
                {
                    this.Enabled = false;
                }
                else if (m_configuration == null)
                {
                    this.Enabled = true;
                }
                m_configuration = value;
                // Set before the null check so that a null configuration also clears the binding
                // source.
                m_unitConversionBindingSource.DataSource = m_configuration;
                if (m_configuration == null)
                {
                    return;
                }

                // If the device and the config file don't match
                // make sure the UI goes through the proper initialization.
                SetupBatteryComboBoxEntries( m_configuration.MeterType );

                // Runs after m_configuration is assigned, because DisplayProjectedLife builds its
                // configuration from it.
                DisplayProjectedLife(m_configuration.BatteryType);

                WriteToUI(m_configuration);
                // Comes after WriteToUI. The span is passed in meters, and a preset is selected
                // only for a pressure sensor.
                SetSecSpan(m_configuration.SecSpan, m_configuration.SecSensor);

                siteIDLabel.Text = m_configuration.SiteID;
                firmwareVersionLabel.Text = m_configuration.FirmwareRevision;
            }
        }

        /// <summary>
        /// This method is used to set the value of the Secondary Depth Sensor Span for the PSI Combobox.
        /// </summary>
        /// <param name="nValue">The double value to be compared with the available items of the combobox.</param> 
        public void SetSecSpan(double nValue, SecondaryDepthSensor sType)
        {
            // Set the apply cancel flag to one to keep the combobox from changing in SetupSecondarySensorUI.
            ApplyCancelFlag = 1;

            // Only a pressure sensor has presets. For other types the span is left as bound.
            // ApplyCancelFlag is still left at 1, so OnSecondarySensorTypeChange skips
            // NotifyChanged until the pressure branch of SetupSecondarySensorUI clears the flag.
            if (sType == SecondaryDepthSensor.Pressure)
            {
                // set the control flag to 1, so that the textbox is not handled by
                // the span TextChanged handler
                ControlFlag = 1;

                // Convert the value to psi as we are getting it in meters.
                nValue = unitConversion_meter_PSI(nValue);

                // Round to cope with the machines inaccuracies
                nValue = Math.Round(nValue, 2);
                // Assumes SensorSpanComboBox holds exactly eight items, as the designer adds them.
                // The doubles are compared for exact equality, so only presets with at most two
                // decimals can match the rounded value. If nothing matches, the previous selection
                // stays.
                for (int i = 0; i <= 7; i++)
                {
                    if (nValue == Convert.ToDouble(SensorSpanComboBox.Items[i]))
                    {
                        // Changing the index raises SensorSpanComboBox_SelectedIndexChanged, which
                        // rewrites the span text from the preset and calls NotifyChanged.
                        SensorSpanComboBox.SelectedIndex = i;
                        break;
                    }
                }
                // put the Control flag back to 0 so the span TextChanged handler works
                // normaly when user touches the value
                ControlFlag = 0;
            }
        }


        public IMGDDeviceCommunications Communications
        {
            get { return m_communications; }
            set
            {
                // A null value is ignored and the previous object kept. A later Configuration
                // assignment overwrites the firmware label with FirmwareRevision.
                if( value != null )
                {
                    m_communications = value;
                    firmwareVersionLabel.Text = m_communications.FirmwareVersion;
                    systemVoltageLabel.Text = m_communications.Voltage.ToString();
                }
            }
        }


        #region IDevicePropertyPage Members
        public bool IsModified
        {
            get { return m_isModified; }
        }

        public DisplayUnitsMap UnitsMap
        {
            get { return m_unitConversionBindingSource.UnitsMap; }
            set
            {
                // A new delegate each time still removes the old subscription, because delegates
                // compare equal by target and method.
                EventHandler<UnitsChangedEventArgs> eventHandler = new EventHandler<UnitsChangedEventArgs>( OnUnitsChanged );
                if( m_unitConversionBindingSource.UnitsMap != null )
                {
                    m_unitConversionBindingSource.UnitsMap.UnitsChanged -= eventHandler;
                }
                m_unitConversionBindingSource.UnitsMap = value;
                m_unitConversionBindingSource.UnitsMap.UnitsChanged += eventHandler;
            }
        }

        public void Revert()
        {
            // Bindings are reverted first, then the connection controls are rewritten from the
            // configuration.
            m_unitConversionBindingSource.RevertChanges();
            WriteToUI( m_configuration );
            m_isModified = false;
        }

        public void Apply()
        {
            // Binding source changes are applied first, then the connection fields are read from
            // the controls into m_configuration.
            m_unitConversionBindingSource.ApplyChanges();
            ReadFromUI( ref m_configuration );
            m_isModified = false;
        }
        #endregion

        public DeviceConnectionState ConnectionState
        {
            get { return this.m_connectionState; }
            set
            {
                // Only a real change is acted on. Establishing leaves the port controls as they
                // were. They are editable while disconnected and locked while connected.
                if( this.m_connectionState != value )
                {
                    this.m_connectionState = value;
                    switch( this.m_connectionState )
                    {
                        case DeviceConnectionState.Establishing:
                            break;
                        case DeviceConnectionState.Disconnected:
                            this.comGroupBox.Enabled = true;
                            break;
                        case DeviceConnectionState.Connected:
                            this.comGroupBox.Enabled = false;
                            break;
                    }
                }
            }
        }

        #endregion

        #region Events and Handlers

        /// <summary>
        /// This method is called whenever the timing or type of data changes.
        /// </summary>
        public event EventHandler SomethingChanged;

        #endregion

        #region Private Methods

        private void Init()
        {
            #region temp ui disabling
            // Modem and pass-through controls stay disabled. ReadFromUI writes nothing back for a
            // modem choice.
            this.connectionTypeModemRadioButton.Enabled = false;
            this.phoneNumberTextBox.Enabled = false;
            this.passThroughComboBox.Enabled = false;
            this.label4.Enabled = false;
            this.passThroughLabel.Enabled = false;
            #endregion

            m_bindingSourceHelper = new UnitConversionBindingSourceErrorHelper(this);

            NumericTextboxAdapter.Adapt(secondaryDepthSensor_spanTextBox);
            NumericTextboxAdapter.Adapt(secondaryDepthSensor_offsetTextBox);

            // Entries are filled before the bindings are added, so the type combo already has its
            // values when SecSensor is bound.
            GenerateComboBoxEntries();
            SetupBindings();
            m_unitConversionBindingSource.BindingSourceDirty += this.OnBindingSourceDirty;
        }

        private void HookupBinding(Binding binding)
        {
            m_bindingSourceHelper.AttachBindingHandler(binding);
        }

        private void SetupBindings()
        {
            battery_typeComboBox.DataBindings.Add("SelectedValue", m_unitConversionBindingSource, "BatteryType",false, DataSourceUpdateMode.OnPropertyChanged);
            secondaryDepthSensor_typeComboBox.DataBindings.Add("SelectedValue", m_unitConversionBindingSource, "SecSensor", false, DataSourceUpdateMode.OnPropertyChanged);

            // Shown with up to three decimals, e.g. 1.23456 as 1.235. A null value shows as 0.
            HookupBinding(secondaryDepthSensor_spanTextBox.DataBindings.Add("Text", m_unitConversionBindingSource, "SecSpan", true, DataSourceUpdateMode.OnPropertyChanged, 0.0, "0.###" ));
            secondaryDepthSensor_spanUnitsLabel.DataBindings.Add("Text", m_unitConversionBindingSource, "SecSpanUnitsText");
          
            HookupBinding(secondaryDepthSensor_offsetTextBox.DataBindings.Add("Text", m_unitConversionBindingSource, "SecOffset", true, DataSourceUpdateMode.OnPropertyChanged, 0.0, "0.###" ));
            secondaryDepthSensor_offsetUnitsLabel.DataBindings.Add("Text", m_unitConversionBindingSource, "SecOffsetUnitsText" );
      
        }

        private void GenerateComboBoxEntries()
        {
            // Fill with a Com Entry for each available serial port.
            comPortComboBox.Items.Add("Default");
            // Index 0 is always Default, which the connection read and write methods treat as port
            // 0. Port names lose their COM prefix, so COM10 is listed as 10 and read back as 10.
            foreach (string portName in System.IO.Ports.SerialPort.GetPortNames())
            {
                comPortComboBox.Items.Add(portName.Replace("COM", ""));
            }
            comPortComboBox.SelectedIndex = 0;

            ComboBoxEntry<SecondaryDepthSensor>[] entries =
            {
                new ComboBoxEntry<SecondaryDepthSensor>("None", SecondaryDepthSensor.None),
                new ComboBoxEntry<SecondaryDepthSensor>("Pressure", SecondaryDepthSensor.Pressure),
                new ComboBoxEntry<SecondaryDepthSensor>("Other", SecondaryDepthSensor.Other),
            };
            secondaryDepthSensor_typeComboBox.DataSource = entries;
            secondaryDepthSensor_typeComboBox.DisplayMember = "Text";
            secondaryDepthSensor_typeComboBox.ValueMember = "Value";
            secondaryDepthSensor_typeComboBox.SelectedIndex = 0; // Seed the correct span ui.

            // Applies the None layout directly, whether or not setting the index raised the
            // type-change event.
            SetupSecondarySensorUI(SecondaryDepthSensor.None);

            // BAUD
            // list of mdg specific values. or bust. 
            baudRateComboBox.Items.Add("Default");
            // Index 0 is Default here too, and the rates follow it in this order.
            int[] BaudRates = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
            foreach (int baudRate in BaudRates)
            {
                baudRateComboBox.Items.Add(baudRate.ToString());
            }
            baudRateComboBox.SelectedIndex = 0;
            passThroughComboBox.SelectedIndex = 0;
        }

        private void SetupBatteryComboBoxEntries( MGDMeterType meterType )
        {
            battery_typeComboBox.DisplayMember = "Text";
            battery_typeComboBox.ValueMember = "Value";

            // DisplayMember and ValueMember are set before DataSource, so SelectedValue is a
            // BatteryType from the first event on. Binding raises
            // OnBatteryTypeSelectedValueChange, which uses m_configuration.
            if( meterType == MGDMeterType.ACCQMIN )
            {
                ComboBoxEntry<BatteryType>[] magEntries =
                {
                    new ComboBoxEntry<BatteryType>("None", BatteryType.None),
                    new ComboBoxEntry<BatteryType>("Internal", BatteryType.PowerInternalBattery),
                    new ComboBoxEntry<BatteryType>("Internal Plus ECB", BatteryType.PowerInternalBatteryPlusEcb),
                };
                battery_typeComboBox.DataSource = magEntries;
            }
            if( meterType == MGDMeterType.ADFM )
            {
                ComboBoxEntry<BatteryType>[] mccEntries =
                {
                    new ComboBoxEntry<BatteryType>("None", BatteryType.None),
                    new ComboBoxEntry<BatteryType>("Internal Lead Acid", BatteryType.InternalLeadAcid),
                    new ComboBoxEntry<BatteryType>("Internal Alkaline", BatteryType.InternalAlkaline),
                    new ComboBoxEntry<BatteryType>("External Alkaline", BatteryType.ExternalAlkaline),
                    new ComboBoxEntry<BatteryType>("External Other", BatteryType.ExternalOther),
                };
                battery_typeComboBox.DataSource = mccEntries;
            }
            if( meterType == MGDMeterType.HADFM )
            {
                // The battery choice is hidden, not emptied; the combo keeps whatever entries it
                // already had.
                batteryGroupBox.Visible = false;
            }
        }

        /// <summary>
        /// The MGD device can be talked to via a modem, or a direct serial port connection.
        /// </summary>
        /// <param name="connectionType"></param>
        private void SetConnectionType( ConnectionType connectionType )
        {
            // Only Direct changes the UI. Other types leave the radio buttons and phone number as
            // they are.
            if( connectionType == ConnectionType.Direct )
            {
                connectionTypeDirectRadioButton.Checked = true;
                phoneNumberTextBox.Enabled = false;
            }
        }

        /// <summary>
        /// Update the UI with projected battery life based on configuration parameters
        /// </summary>
        private void WriteProfileSettingsToUI(MGDConfiguration config)
        {
            MGDProfileSettings profileSettings = new MGDProfileSettings();
            // If the calculation reports failure, the label keeps its previous text and
            // visibility.
            if (profileSettings.CalculateProfilingSettings(config))
            {
                // The # pattern prints nothing for zero, so a life that rounds to 0 gives an empty
                // string and hides the label. Example: 12.345 becomes "12.35".
                string batteryLifeText = string.Format("{0:#.##}", profileSettings.BatteryLife );

                if (string.IsNullOrEmpty(batteryLifeText))
                {
                    battery_projectedLifeLabel.Visible = false;
                }
                else
                {
                    battery_projectedLifeLabel.Text = batteryLifeText + " days";
                    battery_projectedLifeLabel.Visible = true;
                }
            }
        }

        private void WriteToUI(MGDConfiguration config)
        {
            SetConnectionType(config.ConnectionType);

            switch(config.ConnectionType)
            {
                case ConnectionType.Direct:
                    SetDirectConnectionToUI(config.SerialPort, config.SerialBaud);
                    baudRateComboBox.SelectedValue = config.SerialBaud;
                    break;
            }
        }

        private void ReadFromUI(ref MGDConfiguration config)
        {
            // Only the direct choice writes back. With Modem selected, the connection fields in
            // config keep their loaded values.
            if ( connectionTypeDirectRadioButton.Checked )
            {
                config.ConnectionType = ConnectionType.Direct;
                GetDirectConnectionFromUI(ref config);
            }
            else if ( connectionTypeModemRadioButton.Checked )
            {
                // unsupported in this version
            }
            else
            {
                // unsupported
            }
        }

        private void SetupSecondarySensorUI(SecondaryDepthSensor sensorSetting)
        {
            double value;
            switch (sensorSetting)
            {
                case SecondaryDepthSensor.None:
                    // Reset the value to 0
                    // Disable both textboxes
                    this.secondaryDepthSensor_spanTextBox.Visible = true;
                    this.SensorSpanComboBox.Visible = false;
                    this.secondaryDepthSensor_spanTextBox.Enabled = false;
                    this.secondaryDepthSensor_offsetTextBox.Enabled = false;
                    // Through their bindings, zeroing these text boxes also writes 0 into SecSpan
                    // and SecOffset.
                    secondaryDepthSensor_spanTextBox.Text = Convert.ToString(0);
                    secondaryDepthSensor_offsetTextBox.Text = Convert.ToString(0);
                    // Copies the depth unit back onto the span label, since the pressure branch
                    // had set it to psi.
                    secondaryDepthSensor_spanUnitsLabel.Text = secondaryDepthSensor_offsetUnitsLabel.Text;
                    break;
                case SecondaryDepthSensor.Pressure:
                    // Disable Span
                    // Enable offset
                    // set units to psi
                    this.secondaryDepthSensor_spanTextBox.Visible = false;
                    this.SensorSpanComboBox.Visible = true;
                    this.secondaryDepthSensor_offsetTextBox.Enabled = true;
                    this.secondaryDepthSensor_spanUnitsLabel.Text = "psi";
                    // Setting index 0 raises SensorSpanComboBox_SelectedIndexChanged, which fills
                    // in the span text itself.
                    if (this.SensorSpanComboBox.SelectedIndex == -1)
                    {
                        // Set the index of the combobox to 0, so that it doesn't get empty 
                        // This can happen when the user change the contents of the device configuration file for instance.
                        this.SensorSpanComboBox.SelectedIndex = 0;
                    }
                    else if (ApplyCancelFlag == 0)
                    {
                        // get the item selected
                        value = Convert.ToDouble(this.SensorSpanComboBox.Items[this.SensorSpanComboBox.SelectedIndex]);

                        // Convert it to meters
                        value = this.unitConversion_PSI_meter(value);

                        // Convert to the units displayed on the user interface.
                        switch (this.unitCheck())
                        {
                            case "in":
                                value = this.unitConversion_meter_inch(value);
                                break;
                            case "ft":
                                value = this.unitConversion_meter_feet(value);
                                break;
                            case "mm":
                                value = this.unitConversion_meter_mm(value);
                                break;
                            case "m":
                            default:
                                break;
                        }

                        // Round
                        value = Math.Round(value, 2);

                        // Set textbox here
                        ControlFlag = 1;
                        // ControlFlag is held at 1 so the TextChanged handler ignores this write.
                        this.secondaryDepthSensor_spanTextBox.Text = value.ToString();
                        ControlFlag = 0;
                    }
                    else
                    {
                        // Reached when SetSecSpan left ApplyCancelFlag at 1. The span text is left
                        // untouched this once and the flag is cleared, so later switches to
                        // Pressure recompute it from the preset.
                        ApplyCancelFlag = 0;
                    }
                    break;
                default:
                case SecondaryDepthSensor.Other:
                    // Enable both textboxes
                    // Show span as undecided
                    this.secondaryDepthSensor_spanTextBox.Visible = true;
                    this.SensorSpanComboBox.Visible = false;
                    this.secondaryDepthSensor_spanTextBox.Enabled = true;
                    this.secondaryDepthSensor_offsetTextBox.Enabled = true;
                    // Needs UnitsMap to be set before this type is chosen.
                    string localString = this.UnitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.Abbreviation;
                    this.secondaryDepthSensor_spanUnitsLabel.Text = localString;
                    break;
            }
        }

        /// <summary>
        /// Called in the process of applying changes to configuration file
        /// </summary>
        private void GetDirectConnectionFromUI(ref MGDConfiguration config)
        {
            // 0 stands for Default in both fields. It is written first and kept whenever index 0
            // is selected.
            config.SerialPort = 0;
            config.SerialBaud = 0;

            if (comPortComboBox.SelectedIndex != 0)
            {
                object comSelection = comPortComboBox.SelectedItem;
                config.SerialPort = Convert.ToInt32(comSelection);
            }

            if (baudRateComboBox.SelectedIndex != 0)
            {
                object selectedItem = baudRateComboBox.SelectedItem;
                config.SerialBaud = Convert.ToInt32(selectedItem);
            }
        }

        private void SetDirectConnectionToUI(int commPort, int baudRate)
        {
            
            // -1 and 0 both select Default. Other values are matched as text, e.g. port 3 selects
            // item "3" and baud 9600 selects "9600".
            if (commPort == -1 || commPort == 0)
            {
                comPortComboBox.SelectedIndex = 0; // Set index to 0, this was causing the defaulf config error
            }
            else
            {
                comPortComboBox.SelectedItem = commPort.ToString();
            }
            if (baudRate == -1 || baudRate == 0)
            {
                baudRateComboBox.SelectedIndex = 0; // Set index to 0, this was causing the defaulf config error
            }
            else
            {
                baudRateComboBox.SelectedItem = baudRate.ToString();
            }
        }

        private void NotifyChanged()
        {
            // SomethingChanged is raised only on the first change after construction, Apply or
            // Revert. Later edits just keep the flag set.
            if (!m_isModified)
            {
                m_isModified = true;
                if (SomethingChanged != null)
                {
                    SomethingChanged(this, new EventArgs());
                }
            }
        }

        private void DisplayProjectedLife( BatteryType batteryType )
        {
            MGDProfileSettings profileSettings = new MGDProfileSettings();
			// Builds a new MGDConfiguration from m_configuration, so m_configuration must already
			// be set.
			MGDConfiguration config = new MGDConfiguration( m_configuration );
            config.BatteryType = batteryType;
            profileSettings.CalculateProfilingSettings(config);
            // Uses one decimal and a trailing period, unlike WriteProfileSettingsToUI, and
            // whichever of the two runs last sets the label. A life of 0 shows as " days." because
            // # prints nothing for zero.
            battery_projectedLifeLabel.Text = string.Format("{0:#.#} days.", profileSettings.BatteryLife );
        }
        #endregion

        #region ui handlers
        private void OnDirectCheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if(rb.Checked)
            {
                SetConnectionType(ConnectionType.Direct);
                NotifyChanged();
            }
        }

        private void OnModemCheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if(rb.Checked)
            {
                SetConnectionType(ConnectionType.Modem);
                NotifyChanged();
            }
        }

        private void OnBaudRateTextChanged(object sender, EventArgs e)
        {
            NotifyChanged();
        }

        private void OnTypeCheckedChanged(object sender, EventArgs e)
        {
            NotifyChanged();
        }

        private void OnModemSelectedIndexChanged(object sender, EventArgs e)
        {
            NotifyChanged();
        }

        private void OnPassThroughSelectedIndexChanged(object sender, EventArgs e)
        {
            NotifyChanged();
        }

        private void OnPhoneNumberTextChanged(object sender, EventArgs e)
        {
            NotifyChanged();
        }

        private void OnCOMPortSelectedIndexChanged(object sender, EventArgs e)
        {
            NotifyChanged();
        }

        private void OnBaudRateSelectedIndexChanged(object sender, EventArgs e)
        {
            NotifyChanged();
        }

        private void OnSecondarySensorTypeChange(object sender, EventArgs e)
        {
            // While ApplyCancelFlag is 1, a type change still updates the layout but does not mark
            // the page modified.
            if (ApplyCancelFlag == 0)
            {
                NotifyChanged();
            }

            // The type check skips events raised while the entries are being bound. Before
            // ValueMember is set, SelectedValue is the whole ComboBoxEntry rather than a
            // SecondaryDepthSensor.
            if (secondaryDepthSensor_typeComboBox.SelectedValue is SecondaryDepthSensor)
            {
                SetupSecondarySensorUI((SecondaryDepthSensor)secondaryDepthSensor_typeComboBox.SelectedValue);
            }
        }

        void OnBatteryTypeChanged(object sender, EventArgs e)
        {
            if (battery_typeComboBox.SelectedValue != null)
            {
                DisplayProjectedLife( (BatteryType) battery_typeComboBox.SelectedValue );
            }
        }

        void OnConfigurationCurrentItemChanged( object sender, System.EventArgs e )
        {
            NotifyChanged();
        }

        void OnBindingSourceDirty(object sender, System.EventArgs e)
        {
            NotifyChanged();
        }

        void OnUnitsChanged(object sender, UnitsChangedEventArgs e)
        {
            m_unitConversionBindingSource.ResetBindings();
            // ResetBindings rewrites the span units label from SecSpanUnitsText. Index 1 is
            // Pressure, whose span is shown in psi, so the label is restored afterwards.
            if (secondaryDepthSensor_typeComboBox.SelectedIndex == 1)
            {
                this.secondaryDepthSensor_spanUnitsLabel.Text = "psi";
            }
        }

        void OnBatteryTypeSelectedValueChange(object sender, EventArgs e)
        {
            if (m_configuration != null)
            {
                MGDConfiguration tmpConfig = new MGDConfiguration(m_configuration);
                ComboBox cb = sender as ComboBox;
                if (cb.SelectedValue != null)
                {
                    tmpConfig.BatteryType = (BatteryType)cb.SelectedValue;

                    WriteProfileSettingsToUI(tmpConfig);
                }
            }
        }


        private void helpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Get the control that was tbe target of the help request
            Control ctrl = (Control)sender;

            // Set the HelpEventArgs.Handled property to true to indicate
            // that the help request was handled in code.
            hlpevent.Handled = true;
            // Handled is set so the request is not passed on to the parent control as well.
            this.ShowHelp();
        }

        public void ShowHelp()
        {
            Help.ShowHelp(this, Utility.TelnovexHelpFile.GetName(), @"ADFMDevices.htm");
        }

        #endregion

        /// <summary>
        /// Turns the selected psi preset into the span in display units. Example with feet
        /// displayed: 10 psi -&gt; 7.034 m -&gt; 23.077 ft. Unlike the pressure branch of
        /// SetupSecondarySensorUI, this path does not round the value.
        /// </summary>
        private void SensorSpanComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            double value;

            // get the selected item in psi
            value = Convert.ToDouble(this.SensorSpanComboBox.Items[this.SensorSpanComboBox.SelectedIndex]);

            // Convert it to meters
            value = this.unitConversion_PSI_meter(value);

            // Convert to the units displayed on the user interface.
            switch (this.unitCheck())
            {
                case "in":
                    value = this.unitConversion_meter_inch(value);
                    break;
                case "ft":
                    value = this.unitConversion_meter_feet(value);
                    break;
                case "mm":
                    value = this.unitConversion_meter_mm(value);
                    break;
                case "m":
                default:
                    break;
            }

            this.secondaryDepthSensor_spanTextBox.Visible = true;
            this.secondaryDepthSensor_spanTextBox.Enabled = true;
            // and assign the value to the span textbox
            ControlFlag = 1;
            // With ControlFlag at 1 around this write,
            // secondaryDepthSensor_spanTextBox_TextChanged does not map the text back onto a
            // preset.
            this.secondaryDepthSensor_spanTextBox.Text = value.ToString();
            ControlFlag = 0;

            this.NotifyChanged();
        }

        private void secondaryDepthSensor_spanTextBox_TextChanged(object sender, EventArgs e)
        {
            double textValue;
            string unit;

            // Index 1 is Pressure, by the order of the entries in GenerateComboBoxEntries.
            // ControlFlag is 1 while this class writes the text itself, so only user edits are
            // mapped back onto a preset.
            if ((this.secondaryDepthSensor_typeComboBox.SelectedIndex == 1) && (ControlFlag == 0))
            {
                // Pressure does not have a tracked unit type.
                secondaryDepthSensor_spanUnitsLabel.Text = "psi";

                // Get the value
                if (!double.TryParse(this.secondaryDepthSensor_spanTextBox.Text, out textValue))
                {
                    return;
                }

                // Check the conversion it has to get to
                unit = this.unitCheck();

                // Convert it to meters
                switch (unit)
                {
                    case "in":
                        textValue = this.unitConversion_inch_meter(textValue);
                        break;
                    case "ft":
                        textValue = this.unitConversion_feet_meter(textValue);
                        break;
                    case "mm":
                        textValue = this.unitConversion_mm_meter(textValue);
                        break;
                }

                // Convert it to PSI so that we can compare to the available items on the combobox
                textValue = this.unitConversion_meter_PSI(textValue);

                // Round so that we can compare to the available items of the combobox
                textValue = Math.Round(textValue, 2);

                // select the value
                for (int i = 0; i <= 7; i++)
                {
                    if (textValue == Convert.ToDouble(SensorSpanComboBox.Items[i]))
                    {
                        this.SensorSpanComboBox.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
    

        private double unitConversion_meter_inch(double temp)
        {
            // 39.3700787... is 1 / 0.0254, the inverse of unitConversion_inch_meter: 1 m gives
            // 39.37 in.
            temp = temp * 39.37007874015748; // 39.37.. is the number to convert meter to inch

            return temp;
        }

        private double unitConversion_inch_meter(double temp)
        {
            // Convert from inch to meter
            temp = temp * 0.0254;

            return temp;
        }

        private double unitConversion_meter_mm(double temp)
         {
             temp = temp * 1000;

             return temp;
         }

        private double unitConversion_mm_meter(double temp)
        {
            temp = temp / 1000;

            return temp;
        }

        private double unitConversion_meter_feet(double temp)
        {
            // Goes through inches: 1 m -> 39.37 in -> 3.281 ft.
            temp = this.unitConversion_meter_inch(temp);

            // Convert to feet
            temp = temp / 12;

            return temp;
        }

        /// <summary>
        /// Example: 3 ft -&gt; 36 in -&gt; 0.9144 m.
        /// </summary>
        private double unitConversion_feet_meter(double temp)
        {
            // change the units
            temp = temp * 12;

            // Convert from inch to meter
            temp = this.unitConversion_inch_meter(temp);

            return temp;
        }

        /// <summary>
        /// The offset units label is bound to SecOffsetUnitsText and is never set to psi here. That
        /// makes it the label that still shows the display depth unit while the span label reads
        /// psi. Callers treat any abbreviation other than in, ft or mm as meters.
        /// </summary>
        private string unitCheck()
        {
            return secondaryDepthSensor_offsetUnitsLabel.Text;

        }

        /// <summary>
        /// Scales by 0.7034, the same factor unitConversion_meter_PSI divides by, so the two undo
        /// each other apart from floating-point error. Example: 10 psi becomes 7.034 m.
        /// </summary>
        private double unitConversion_PSI_meter(double temp)
        {
            // Convert from psi to meter
            temp = temp * 703.4 / 1000;

            return temp;
        }

        /// <summary>
        /// Inverse of unitConversion_PSI_meter: 7.034 m becomes 10 psi. Callers round the result to
        /// two places before comparing it with the span presets, because a round trip through
        /// display units rarely gives back the exact decimal.
        /// </summary>
        private double unitConversion_meter_PSI(double temp)
        {
            // Convert from meter to psi
            temp = temp / 0.7034;

            return temp;
        }
    }


}
