/*
 * Provides a property page for editing the sampling, burst-sampling and data-format settings held
 * in an MGDConfiguration. Most controls are data-bound through m_unitConversionBindingSource,
 * whose DataSource is swapped whenever Configuration is set. The primary samples-averaged combo
 * box is not bound: WriteToUI fills it from the configuration and ReadFromUI copies it back during
 * Apply. The lists of averaging counts are rebuilt from the chosen sample interval and the
 * firmware revision. Changes are tracked in m_isModified together with the binding source's own
 * flag, and the first change after a reset raises SomethingChanged so the hosting window can
 * react.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using Telnovex.MGDIntegration;
using LorsaNor;
using System.Data;
using System.Globalization;

namespace Telnovex.UI
{
    public partial class AccQMinDataCtrl : UserControl, IDevicePropertyPage
    {
        /// <summary>
        /// Leaves the control disabled, because Init sets Enabled to false and no configuration has
        /// been assigned yet.
        /// </summary>
        public AccQMinDataCtrl()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Configuration is assigned before Init, so GenerateComboBoxEntries can preselect the
        /// stored sample interval. Init disables the control, which is why Enabled is set back to
        /// true afterwards.
        /// </summary>
        public AccQMinDataCtrl(MGDConfiguration configuration)
        {
            InitializeComponent();

            Configuration = configuration;
            Init();

            Enabled = true;
        }

        /// <summary>
        /// Used to compute the velocity precision shown in sampling_velocityPrecisionLabel;
        /// DisplayVelocityPrecision recalculates it on each call.
        /// </summary>
        MGDProfileSettings m_profileSettings = new MGDProfileSettings();
        /// <summary>
        /// Sits between the bound controls and the configuration. It holds UnitsMap, tracks its own
        /// modified state, and supports ApplyChanges and RevertChanges.
        /// </summary>
        UnitConversionBindingSource m_unitConversionBindingSource = new UnitConversionBindingSource();

        /// <summary>
        /// Gets or sets the Configuration object that is associated with this AccQMinDataCtrl
        /// </summary>
        public MGDConfiguration Configuration
        {
            get { return m_configuration; }
            set
            {
                // Enabled changes only on a switch between null and non-null. Replacing one
                // configuration with another leaves Enabled as it is.
                if (value != null && m_configuration == null)
                {
                    Enabled = true;
                    m_profileSettings.CalculateProfilingSettings(value);
                }
                else if (value == null && m_configuration != null)
                {
                    Enabled = false;
                }

                m_configuration = value;
                // The binding source is repointed before WriteToUI, so the bound controls and the
                // unbound averaging combos show the same configuration.
                m_unitConversionBindingSource.DataSource = m_configuration;

                // With a null configuration WriteToUI does nothing, and the controls keep showing
                // their previous values.
                WriteToUI();
            }
        }

        public bool IsModified
        {
            // Combines binding-source edits with the changes recorded by this control's handlers,
            // such as the unbound samples-averaged selection.
            get { return m_unitConversionBindingSource.IsModified || m_isModified; }
        }

        /// <summary>
        /// Gets or sets the state of the instrument
        /// </summary>
        public DeviceConnectionState ConnectionState
        {
            get { return m_connectionState; }
            set
            {
                // Only the Establishing state disables the page. Every other state enables it,
                // even when no configuration is set.
                m_connectionState = value;
                if (value == DeviceConnectionState.Establishing)
                    Enabled = false;
                else
                    Enabled = true;
            }
        }

        #region IDevicePropertyPage Members

        public LorsaNor.DisplayUnitsMap UnitsMap
        {
            get { return m_unitConversionBindingSource.UnitsMap; }
            set
            {
                m_unitConversionBindingSource.UnitsMap = value;
            }
        }

        /// <summary>
        /// The binding source is reverted first so WriteToUI rebuilds the unbound combos from
        /// restored values. The flag is cleared afterwards because WriteToUI clears it only when a
        /// configuration exists.
        /// </summary>
        public void Revert()
        {
            m_unitConversionBindingSource.RevertChanges();
            WriteToUI();
            m_isModified = false;
        }

        /// <summary>
        /// ApplyChanges commits the bound values, and ReadFromUI then writes QSampleAvg, which has
        /// no binding. Apply needs a configuration and a selected averaging entry.
        /// </summary>
        public void Apply()
        {
            m_unitConversionBindingSource.ApplyChanges();
            ReadFromUI();
            m_isModified = false;
        }

        private void ReadFromUI()
        {
            // The selected value is unboxed from the ComboBoxEntry<Int16> list built in
            // SetupAverageSampleComboBox.
            m_configuration.QSampleAvg = (short)sampling_samplesAveragedComboBox.SelectedValue;
        }

        private void WriteToUI()
        {
            if (m_configuration != null)
            {
                // The averaging list depends on the interval, so it is rebuilt before QSampleAvg
                // is selected. Example: 600 s with a 45 s window gives 13 entries, so a stored
                // average of 20 is not found and index 0 (value 1) is chosen.
                SetupAverageSampleComboBox(m_configuration.SampleInterval);
                sampling_samplesAveragedComboBox.SelectedValue = m_configuration.QSampleAvg;
                // If the m_configuration.QSampleAvg is not contained in the combo box, we should set
                // the selected index to 0.
                if(sampling_samplesAveragedComboBox.SelectedIndex == -1)
                {
                    sampling_samplesAveragedComboBox.SelectedIndex = 0;
                }

                // SetupSecondaryAverageSampleComboBox does not select anything, so the burst
                // average is selected here with the same fallback to index 0.
                SetupSecondaryAverageSampleComboBox(m_configuration.BurstSampleInterval);
                secondaryRate_SamplesAvgComboBox.SelectedValue = m_configuration.BurstSampleAvg;
                // If the m_configuration.BurstSampleAvg is not contained in the combo box, we should set
                // the selected index to 0.
                if (secondaryRate_SamplesAvgComboBox.SelectedIndex == -1)
                {
                    secondaryRate_SamplesAvgComboBox.SelectedIndex = 0;
                }
                
                DisplayVelocityPrecision(m_configuration);
                // Clears any flag set by handlers that fired while selections were restored, for
                // example when the index-0 fallback differs from QSampleAvg. SomethingChanged may
                // already have been raised by then.
                m_isModified = false;
            }
        }

        #region Dirty hooks

        /// <summary>
        /// Becomes true at the first change since the last Apply, Revert or WriteToUI, and gates
        /// SomethingChanged so it fires once per change cycle.
        /// </summary>
        private bool m_isModified;

        /// <summary>
        /// Raised by NotifyChanged, either when m_isModified goes from false to true or when a
        /// handler clears the flag first to force it.
        /// </summary>
        public event EventHandler SomethingChanged;

        #endregion

        private DeviceConnectionState m_connectionState;
        private MGDConfiguration m_configuration;

        /// <summary>
        /// The order matters. The error helper must exist before SetupBindings calls HookupBinding,
        /// and the combo lists must exist before SelectedValue bindings attach. The dirty handler
        /// is attached last so the initial binding pushes do not count as user edits.
        /// </summary>
        private void Init()
        {
            Enabled = false;
            m_isModified = false;

            m_bindingSourceHelper = new UnitConversionBindingSourceErrorHelper(this);

            GenerateComboBoxEntries();
            ConfigureTextBoxes();
            SetupBindings();

            // Register an event handler now that the inital data binding has been bound to the UI
            m_unitConversionBindingSource.BindingSourceDirty += new EventHandler(OnBindingSourceDirty);
        }

        /// <summary>
        /// The configuration passed in may be a temporary copy, as in OnSampleAverageValueChanged.
        /// The format "{0:0.##} %" shows 3.456 as "3.46 %" and 2 as "2 %".
        /// </summary>
        private void DisplayVelocityPrecision(MGDConfiguration mgdConfig)
        {
            if (mgdConfig != null)
            {
                m_profileSettings.CalculateProfilingSettings(mgdConfig);
                sampling_velocityPrecisionLabel.Text = String.Format("{0:0.##} %", m_profileSettings.QVelocityPrecision);
            }
            else
            {
                sampling_velocityPrecisionLabel.Text = "N/A";
            }
        }

        /// <summary>
        /// Adapts all six burst enter/exit threshold boxes and the data interval box as numeric
        /// text boxes.
        /// </summary>
        private void ConfigureTextBoxes()
        {
            NumericTextboxAdapter.Adapt(secondaryRate_depthEnterValueTextBox);
            NumericTextboxAdapter.Adapt(secondaryRate_depthExitValueTextBox);
            NumericTextboxAdapter.Adapt(secondaryRate_flowEnterValueTextBox);
            NumericTextboxAdapter.Adapt(secondaryRate_flowExitValueTextBox);
            NumericTextboxAdapter.Adapt(secondaryRate_velocityEnterValueTextBox);
            NumericTextboxAdapter.Adapt(secondaryRate_velocityExitValueTextBox);
            NumericTextboxAdapter.Adapt(dataFormat_fullDataIntervalTextBox);
        }

        UnitConversionBindingSourceErrorHelper m_bindingSourceHelper;

        /// <summary>
        /// Used only for the formatted numeric Text bindings, so binding errors on those boxes pass
        /// through m_bindingSourceHelper.
        /// </summary>
        private void HookupBinding(Binding binding)
        {
            m_bindingSourceHelper.AttachBindingHandler(binding);
        }

        private void SetupBindings()
        {
            // Specially handling interactions between controls
            secondaryRate_DataIntervalComboBox.DataBindings.Add("Enabled", secondaryRate_enableBurstSamplingCheckBox, "Checked");
            // Enable-state bindings: the burst controls follow the burst check box, and the
            // recorder mode combo follows the record-internally check box. These bind control to
            // control, not to the configuration.
            secondaryRate_depthEnterValueTextBox.DataBindings.Add("Enabled", secondaryRate_enableBurstSamplingCheckBox, "Checked");
            secondaryRate_depthExitValueTextBox.DataBindings.Add("Enabled", secondaryRate_enableBurstSamplingCheckBox, "Checked");
            secondaryRate_flowEnterValueTextBox.DataBindings.Add("Enabled", secondaryRate_enableBurstSamplingCheckBox, "Checked");
            secondaryRate_flowExitValueTextBox.DataBindings.Add("Enabled", secondaryRate_enableBurstSamplingCheckBox, "Checked");
            secondaryRate_SamplesAvgComboBox.DataBindings.Add("Enabled", secondaryRate_enableBurstSamplingCheckBox, "Checked");
            secondaryRate_velocityEnterValueTextBox.DataBindings.Add("Enabled", secondaryRate_enableBurstSamplingCheckBox, "Checked");
            secondaryRate_velocityExitValueTextBox.DataBindings.Add("Enabled", secondaryRate_enableBurstSamplingCheckBox, "Checked");

            dataFormat_recorderModeComboBox.DataBindings.Add("Enabled", dataFormat_recordInternallyCheckBox, "Checked");

            // Binding controls to the property object one by one

            sampling_SampleIntervalComboBox.DataBindings.Add("SelectedValue",
                m_unitConversionBindingSource, "SampleInterval", false, DataSourceUpdateMode.OnPropertyChanged);

            // Each binding uses OnPropertyChanged, so a value is pushed to the binding source as
            // soon as the control changes, not when it is validated.
            secondaryRate_enableBurstSamplingCheckBox.DataBindings.Add("Checked",
                m_unitConversionBindingSource, "BurstEnable", false, DataSourceUpdateMode.OnPropertyChanged);

            secondaryRate_DataIntervalComboBox.DataBindings.Add("SelectedValue",
                m_unitConversionBindingSource, "BurstSampleInterval", false, DataSourceUpdateMode.OnPropertyChanged);

            secondaryRate_SamplesAvgComboBox.DataBindings.Add("SelectedValue",
                m_unitConversionBindingSource, "BurstSampleAvg", false, DataSourceUpdateMode.OnPropertyChanged);

            // Formatted binding with 0d as the null value and "0.###" as the format: 1.23456 is
            // shown as "1.235" and 2.5 as "2.5".
            HookupBinding(secondaryRate_flowEnterValueTextBox.DataBindings.Add("Text",
                m_unitConversionBindingSource, "BurstFlowEnter", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));

            HookupBinding(secondaryRate_flowExitValueTextBox.DataBindings.Add("Text",
                m_unitConversionBindingSource, "BurstFlowExit", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));

            // Only the exit units text is bound; this one label serves both the enter and exit
            // boxes in its row.
            secondaryRate_flowUnitsLabel.DataBindings.Add("Text",
                m_unitConversionBindingSource, "BurstFlowExitUnitsText", false, DataSourceUpdateMode.OnPropertyChanged);

            HookupBinding(secondaryRate_velocityEnterValueTextBox.DataBindings.Add("Text",
                m_unitConversionBindingSource, "BurstVelocityEnter", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));

            HookupBinding(secondaryRate_velocityExitValueTextBox.DataBindings.Add("Text",
                m_unitConversionBindingSource, "BurstVelocityExit", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));

            secondaryRate_velocityUnitsLabel.DataBindings.Add("Text",
                m_unitConversionBindingSource, "BurstVelocityExitUnitsText", false, DataSourceUpdateMode.OnPropertyChanged);

            HookupBinding(secondaryRate_depthEnterValueTextBox.DataBindings.Add("Text",
                m_unitConversionBindingSource, "BurstDepthEnter", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));

            HookupBinding(secondaryRate_depthExitValueTextBox.DataBindings.Add("Text",
                m_unitConversionBindingSource, "BurstDepthExit", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));

            secondaryRate_depthUnitsLabel.DataBindings.Add("Text",
                m_unitConversionBindingSource, "BurstDepthExitUnitsText", false, DataSourceUpdateMode.OnPropertyChanged);

            // Besides this binding, the combo's SelectedValueChanged runs
            // OnDataFormatValueChanged, which enables or disables the interval box.
            dataFormat_dataFormatComboBox.DataBindings.Add("SelectedValue",
                m_unitConversionBindingSource, "DataFormat", false, DataSourceUpdateMode.OnPropertyChanged);

            // ReducedInterval is edited in dataFormat_fullDataIntervalTextBox.
            // OnValidatingFullDataInterval keeps the entry between 1 and 99.
            HookupBinding(dataFormat_fullDataIntervalTextBox.DataBindings.Add("Text",
                m_unitConversionBindingSource, "ReducedInterval", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));

            dataFormat_dataTypeVelocityCheckBox.DataBindings.Add("Checked",
                m_unitConversionBindingSource, "DataVelocity", false, DataSourceUpdateMode.OnPropertyChanged);

            dataFormat_dataTypeAmplitudeCheckBox.DataBindings.Add("Checked",
                m_unitConversionBindingSource, "DataAmplitude", false, DataSourceUpdateMode.OnPropertyChanged);

            dataFormat_dataTypeCorrelationCheckBox.DataBindings.Add("Checked",
                m_unitConversionBindingSource, "DataCorrelation", false, DataSourceUpdateMode.OnPropertyChanged);

            dataFormat_dataTypePercentGoodCheckBox.DataBindings.Add("Checked",
                m_unitConversionBindingSource, "DataPercentGood", false, DataSourceUpdateMode.OnPropertyChanged);

            dataFormat_recordInternallyCheckBox.DataBindings.Add("Checked",
                m_unitConversionBindingSource, "RecordInternal", false, DataSourceUpdateMode.OnPropertyChanged);

            dataFormat_recorderModeComboBox.DataBindings.Add("SelectedValue",
                m_unitConversionBindingSource, "QRecordMode", false, DataSourceUpdateMode.OnPropertyChanged);

            dataFormat_outputOverSerialCheckBox.DataBindings.Add("Checked",
                m_unitConversionBindingSource, "OutputSerial", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Interval entries show minutes and store seconds, so "15" maps to 900. The largest, 120 *
        /// 60 = 7200, fits in Int16.
        /// </summary>
        private void GenerateComboBoxEntries()
        {
            #region Generate Sample Interval Combobox

            ComboBoxEntry<Int16>[] quickMinSampleInterval =
            {
                new ComboBoxEntry<Int16>("1", 1 * 60),
                new ComboBoxEntry<Int16>("2", 2 * 60),
                new ComboBoxEntry<Int16>("5", 5 * 60),
                new ComboBoxEntry<Int16>("10", 10 * 60),
                new ComboBoxEntry<Int16>("15", 15 * 60),
                new ComboBoxEntry<Int16>("20", 20 * 60),
                new ComboBoxEntry<Int16>("30", 30 * 60),
                new ComboBoxEntry<Int16>("60", 60 * 60),
                new ComboBoxEntry<Int16>("120", 120 * 60)
            };

            sampling_SampleIntervalComboBox.DisplayMember = "Text";
            sampling_SampleIntervalComboBox.ValueMember = "Value";
            // Assigning DataSource fills the list; DisplayMember and ValueMember are set first so
            // entries show Text and yield Value.
            sampling_SampleIntervalComboBox.DataSource = quickMinSampleInterval;

            // fill in value in sapmle interval combobox
            if (m_configuration != null)
                sampling_SampleIntervalComboBox.SelectedValue = m_configuration.SampleInterval;
            // If the m_configuration.SampleInterval is not contained in the combo box, we should set
            // the selected index to 0.
            if (sampling_SampleIntervalComboBox.SelectedIndex == -1)
            {
                // Falls back to the first entry (60 s) when there is no configuration or its
                // interval is not in the list.
                sampling_SampleIntervalComboBox.SelectedIndex = 0;
            }

            // Update averaging synchroniously with the Sample Interval Combobox
            SetupAverageSampleComboBox((Int16)sampling_SampleIntervalComboBox.SelectedValue);
            #endregion

            #region Initialize Secondary Rate DataInterval Combobox
            ComboBoxEntry<Int16>[] burstRateSampleInterval =
            {
                new ComboBoxEntry<Int16>("1", 1 * 60),
                new ComboBoxEntry<Int16>("2", 2 * 60),
                new ComboBoxEntry<Int16>("5", 5 * 60),
                new ComboBoxEntry<Int16>("10", 10 * 60),
                new ComboBoxEntry<Int16>("15", 15 * 60),
                new ComboBoxEntry<Int16>("20", 20 * 60),
                new ComboBoxEntry<Int16>("30", 30 * 60),
                new ComboBoxEntry<Int16>("60", 60 * 60),
                new ComboBoxEntry<Int16>("120", 120 * 60)
            };

            secondaryRate_DataIntervalComboBox.DisplayMember = "Text";
            secondaryRate_DataIntervalComboBox.ValueMember = "Value";
            // No selection is made here; the BurstSampleInterval binding supplies it.
            secondaryRate_DataIntervalComboBox.DataSource = burstRateSampleInterval;
            #endregion

            #region Initialize Data Format
            ComboBoxEntry<DataFormat>[] dataFormatEntries =
            {
                new ComboBoxEntry<DataFormat>("Standard", DataFormat.k_Standard),
                new ComboBoxEntry<DataFormat>("Reduced", DataFormat.k_Reduced)
            };
            dataFormat_dataFormatComboBox.DisplayMember = "Text";
            dataFormat_dataFormatComboBox.ValueMember = "Value";
            dataFormat_dataFormatComboBox.DataSource = dataFormatEntries;
            #endregion

            #region Initialize Recorder Mode
            // Offers the two recorder modes; this combo's Enabled follows the record-internally
            // check box through SetupBindings.
            ComboBoxEntry<AccQMinRecorderMode>[] recorderModes =
            {
                new ComboBoxEntry<AccQMinRecorderMode>("Wrap", AccQMinRecorderMode.k_Wrap),
                new ComboBoxEntry<AccQMinRecorderMode>("Slate", AccQMinRecorderMode.k_Slate)
            };
            dataFormat_recorderModeComboBox.DisplayMember = "Text";
            dataFormat_recorderModeComboBox.ValueMember = "Value";
            dataFormat_recorderModeComboBox.DataSource = recorderModes;
            #endregion
        }

        private void SetupAverageSampleComboBox(Int16 sampleInterval)
        {
            // The window is 45 s by default and 30 s when FirmwareRevision parses, in invariant
            // culture, to 4.1 or higher. Any parse failure or missing Configuration is swallowed
            // and leaves 45.
            int sampleWindowSize = 45;
            try
            {
                // the sample window size when firmware version greater then 4.1 is 30 (seconds),
                // because of new firmware command for length
                if (Convert.ToDouble(Configuration.FirmwareRevision, CultureInfo.InvariantCulture) >= 4.1)
                {
                    sampleWindowSize = 30;
                }
            }
            // eat any exceptions
            catch (Exception)
            {
            }
          
            // Integer division gives the most samples that fit. Examples: 300 / 45 = 6, 300 / 30 =
            // 10, and 7200 / 30 = 240, which is then capped at 26.
            Int16 maxNumberOfSamples = (Int16)(sampleInterval / sampleWindowSize);

            #region Quickmin Sampling and Averaging
            if (maxNumberOfSamples > 26) { maxNumberOfSamples = 26; }
            List<ComboBoxEntry<Int16>> sampleAvgs = new List<ComboBoxEntry<Int16>>(maxNumberOfSamples);
            for (Int16 i = 1; i <= maxNumberOfSamples; ++i)
            {
                // Each Int16 becomes a ComboBoxEntry<Int16> through an implicit conversion, giving
                // the entries 1 through the maximum.
                sampleAvgs.Add(i);
            }

            sampling_samplesAveragedComboBox.DisplayMember = "Text";
            sampling_samplesAveragedComboBox.ValueMember = "Value";
            sampling_samplesAveragedComboBox.DataSource = sampleAvgs;
            // The stored QSampleAvg is kept when it still fits the new range; otherwise the first
            // entry, 1, is selected.
            if (m_configuration != null)
                sampling_samplesAveragedComboBox.SelectedValue = m_configuration.QSampleAvg;
            if (sampling_samplesAveragedComboBox.SelectedIndex == -1)
            {
                sampling_samplesAveragedComboBox.SelectedIndex = 0;
            }
            #endregion
        }

        /// <summary>
        /// Uses the same window and cap as SetupAverageSampleComboBox but leaves the selection to
        /// the caller.
        /// </summary>
        private void SetupSecondaryAverageSampleComboBox(Int16 sampleInterval)
        {
            int sampleWindowSize = 45;
            try
            {
                // the sample window size when firmware version greater then 4.1 is 30 (seconds),
                // because of new firmware command for length
                if (Convert.ToDouble(Configuration.FirmwareRevision, CultureInfo.InvariantCulture) >= 4.1)
                {
                    sampleWindowSize = 30;
                }
            }
            // eat any exceptions
            catch (Exception)
            {
            }
          
            Int16 maxNumberOfSamples = (Int16)(sampleInterval / sampleWindowSize);

            #region Quickmin Burst Sampling and Averaging
            if (maxNumberOfSamples > 26) { maxNumberOfSamples = 26; }
            List<ComboBoxEntry<Int16>> burstSampleAvgs = new List<ComboBoxEntry<Int16>>(maxNumberOfSamples);
            for (Int16 i = 1; i <= maxNumberOfSamples; ++i)
            {
                burstSampleAvgs.Add(i);
            }

            secondaryRate_SamplesAvgComboBox.DisplayMember = "Text";
            secondaryRate_SamplesAvgComboBox.ValueMember = "Value";
            secondaryRate_SamplesAvgComboBox.DataSource = burstSampleAvgs;

            #endregion
        }

        /// <summary>
        /// Clamps whole numbers to 1..99, so "0" becomes "1" and "150" becomes "99". Text that
        /// Convert.ToInt32 cannot parse, such as an empty box, cancels validation and keeps focus
        /// in the box.
        /// </summary>
        private void OnValidatingFullDataInterval(object sender, CancelEventArgs e)
        {
            try
            {
                TextBox textBox = sender as TextBox;
                int data = Convert.ToInt32(textBox.Text);
                if (data < 1)
                {
                    textBox.Text = Convert.ToString(1);
                }
                if (data > 99)
                {
                    textBox.Text = Convert.ToString(99);
                }
            }
            catch
            {
                e.Cancel = true;
            }
        }
        #region Event Handlers

        /// <summary>
        /// Raises SomethingChanged only on the first change, so later edits do not notify
        /// repeatedly until the flag is reset.
        /// </summary>
        private void NotifyChanged()
        {
            if (m_isModified == false)
            {
                m_isModified = true;

                // if we are the first notifier of any change, make sure the 
                // instrument config window can enable the buttons
                if (SomethingChanged != null)
                    SomethingChanged(this, new EventArgs());
            }
        }

        private void OnConfigBindingSourceCurrentItemChanged(object sender, EventArgs e)
        {
            NotifyChanged();
        }

        /// <summary>
        /// Runs only when the chosen interval differs from the configuration's. It rebuilds the
        /// averaging list for the new interval and refreshes the precision. The flag is cleared
        /// before NotifyChanged so SomethingChanged is raised again.
        /// </summary>
        private void OnDataStorageIntervalSelectedValueChanged(object sender, EventArgs e)
        {
            if (sampling_SampleIntervalComboBox.SelectedValue != null && m_configuration != null
                && m_configuration.SampleInterval != (Int16)sampling_SampleIntervalComboBox.SelectedValue)
            {
                SetupAverageSampleComboBox((Int16)sampling_SampleIntervalComboBox.SelectedValue);
                DisplayVelocityPrecision(m_configuration);
                m_isModified = false;
                NotifyChanged();
            }
        }

        /// <summary>
        /// Runs only while burst sampling is enabled and the interval differs from the
        /// configuration's. It rebuilds the burst averaging list and keeps BurstSampleAvg when it
        /// still fits, otherwise selecting the first entry.
        /// </summary>
        private void OnSecondaryRateDataIntervalComboBoxSelectedValueChanged(object sender, EventArgs e)
        {
            if (secondaryRate_DataIntervalComboBox.SelectedValue != null && secondaryRate_enableBurstSamplingCheckBox.Checked
                && m_configuration != null
                && m_configuration.BurstSampleInterval != (Int16)secondaryRate_DataIntervalComboBox.SelectedValue)
            {
                SetupSecondaryAverageSampleComboBox((Int16)secondaryRate_DataIntervalComboBox.SelectedValue);
                secondaryRate_SamplesAvgComboBox.SelectedValue = m_configuration.BurstSampleAvg;
                // If the m_configuration.BurstSampleAvg is not contained in the combo box, we should set
                // the selected index to 0.
                if (secondaryRate_SamplesAvgComboBox.SelectedIndex == -1)
                {
                    secondaryRate_SamplesAvgComboBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Forwards the binding source's dirty event into this control's change tracking.
        /// </summary>
        private void OnBindingSourceDirty(object sender, EventArgs e)
        {
            NotifyChanged();
        }

        /// <summary>
        /// The copy keeps the real configuration unchanged while the precision is previewed for the
        /// candidate average. QSampleAvg itself is written only in Apply.
        /// </summary>
        private void OnSampleAverageValueChanged(object sender, EventArgs e)
        {
            ComboBox averageComboBox = sender as ComboBox;
            if (averageComboBox.SelectedValue != null && m_configuration != null
                && m_configuration.QSampleAvg != (Int16)averageComboBox.SelectedValue)
            {
                MGDConfiguration mgdConfig = new MGDConfiguration(m_configuration);
                mgdConfig.QSampleAvg = (Int16)averageComboBox.SelectedValue;
                DisplayVelocityPrecision(mgdConfig);
                NotifyChanged();
            }
        }

        private void helpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control control = (Control)sender;

            // Marking the event handled stops it from reaching parent controls.
            hlpevent.Handled = true; // No more events
            ShowHelp();
        }

        public void ShowHelp()
        {
            // Opens the "ADFMData.htm" topic in the application's help file.
            Help.ShowHelp(this, Utility.TelnovexHelpFile.GetName(), @"ADFMData.htm");
        }
        #endregion

        /// <summary>
        /// The interval box is updated on every selection, but notification happens only when the
        /// format differs from the configuration. Clearing the flag first forces SomethingChanged
        /// to be raised.
        /// </summary>
        private void OnDataFormatValueChanged(object sender, EventArgs e)
        {
            if (dataFormat_dataFormatComboBox.SelectedValue != null)
            {
                SetupDataFormatUI((DataFormat)dataFormat_dataFormatComboBox.SelectedValue);

                if (m_configuration != null
                    && m_configuration.DataFormat != (DataFormat)dataFormat_dataFormatComboBox.SelectedValue)
                {
                    m_isModified = false;
                    NotifyChanged();
                }
            }
        }

        /// <summary>
        /// The Standard format disables the interval box; any other format, here Reduced, enables
        /// it.
        /// </summary>
        private void SetupDataFormatUI(DataFormat dataFormat)
        {
            if (dataFormat == DataFormat.k_Standard)
            {
                dataFormat_fullDataIntervalTextBox.Enabled = false;
            }
            else
            {
                dataFormat_fullDataIntervalTextBox.Enabled = true;
            }
        }
        #endregion
    }
}
