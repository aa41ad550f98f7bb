/*
 * Edits a flow-rate device's mounting settings (Y and X offsets, bed level, installation
 * orientation and reverse-install flag) and its channel shape, all taken from an MGDConfiguration.
 * Edits go through a UnitConversionBindingSource that wraps the configuration. The embedded
 * ChannelCtrl shares that binding source and also writes its channel type straight into the
 * configuration. Because the binding source and the channel control each track their own unapplied
 * edits, IsModified, Apply and Revert combine both, and either kind of change raises
 * SomethingChanged. Init binds the designer controls, so it must run after InitializeComponent.
 */
using Telnovex.MGDIntegration;
using System;
using System.Drawing;
using System.Windows.Forms;
using Telnovex.UI.ChannelCtrl;
using LorsaNor;
using Utility;

namespace Telnovex.UI
{
    public partial class HADFMFlowRateCtrl : UserControl, IDevicePropertyPage
    {
        private MGDConfiguration m_configuration;
        private UnitConversionBindingSourceErrorHelper m_bindingSourceHelper;
        private DeviceConnectionState m_connectionState;
        /// <summary>
        /// Both helpers are created by field initializers, so they exist before the constructor
        /// calls Init, which binds controls to them.
        /// </summary>
        private ChannelCtrl.ChannelCtrl m_channelCtrl = new ChannelCtrl.ChannelCtrl();
        private UnitConversionBindingSource m_unitConversionBindingSource = new UnitConversionBindingSource();

        /// <summary>
        /// Leaves Configuration null until the caller assigns one.
        /// </summary>
        public HADFMFlowRateCtrl()
        {
            InitializeComponent();
            Init();
        }

        public HADFMFlowRateCtrl(MGDConfiguration configuration) : this()
        {
            Configuration = configuration;
        }

        public MGDConfiguration Configuration
        {
            get { return m_configuration; }
            set
            {
                // Enabled changes only when the configuration switches between null and non-null.
                // Replacing one non-null configuration with another leaves Enabled as it is.
                if (value != null && m_configuration == null)
                {
                    Enabled = true;
                }
                else if (value == null && m_configuration != null)
                {
                    Enabled = false;
                }

                m_configuration = value;
                // The data source is swapped first, and the channel control is then given the
                // binding source again, so it reads the new configuration.
                m_unitConversionBindingSource.DataSource = m_configuration;
                m_channelCtrl.BindingSource = m_unitConversionBindingSource;
                if (m_configuration != null)
                {
                    // With a null configuration the channel control keeps its previous type, and
                    // the picture shows that type's bitmap.
                    m_channelCtrl.ChannelType = m_configuration.ChannelType;
                }
                channelPictureBox.Image = m_channelCtrl.ChannelBitmap;
            }
        }

        public bool IsModified
        {
            // True if either the bound fields or the channel control hold unapplied edits.
            get { return m_unitConversionBindingSource.IsModified || m_channelCtrl.IsModified; }
        }

        public DeviceConnectionState ConnectionState
        {
            get { return m_connectionState; }
            // Establishing disables the whole page and every other state enables it, even with no
            // configuration. Whichever of this setter or Configuration runs last decides Enabled.
            set
            {
                m_connectionState = value;
                if (value == DeviceConnectionState.Establishing)
                {
                    Enabled = false;
                }
                else
                {
                    Enabled = true;
                }
            }
        }

        private void Init()
        {
            // Created first because HookupBinding, reached from SetupBindings, attaches each
            // binding to this helper.
            m_bindingSourceHelper = new UnitConversionBindingSourceErrorHelper(this);

            NumericTextboxAdapter.Adapt(mounting_yOffsetTextBox);
            NumericTextboxAdapter.Adapt(mounting_xOffsetTextBox);
            NumericTextboxAdapter.Adapt(mounting_yBottomTextBox);

            channelGroupBox.Controls.Add(m_channelCtrl);
            m_channelCtrl.Dock = DockStyle.Fill;

            // The combo box gets its DataSource and ValueMember before SetupBindings binds its
            // SelectedValue, so the bound value maps onto an entry.
            SetupComboBox();
            SetupBindings();

            m_unitConversionBindingSource.BindingSourceDirty += OnBindingSourceDirty;
            m_channelCtrl.ValueChanged += OnChannelCtrlValueChanged;
            m_channelCtrl.ChannelTypeChanged += OnChannelCtrlChannelTypeChanged;
        }
        /// <summary>
        /// Keeps the preview picture in step with the shape chosen in the channel control.
        /// </summary>
        private void OnChannelCtrlChannelTypeChanged(object sender, EventArgs e)
        {
            channelPictureBox.Image = m_channelCtrl.ChannelBitmap;
        }

        public LorsaNor.DisplayUnitsMap UnitsMap
        {
            set
            {
                // Both targets get the same map, so the mounting fields and the channel control
                // show values in matching units.
                m_unitConversionBindingSource.UnitsMap = value;
                m_channelCtrl.UnitsMap = value;
            }
            get { return m_unitConversionBindingSource.UnitsMap; }
        }

        /// <summary>
        /// Each side is reverted on its own, and only if it has edits. Apply below follows the same
        /// pattern.
        /// </summary>
        public void Revert()
        {
            if (m_unitConversionBindingSource.IsModified)
            {
                m_unitConversionBindingSource.RevertChanges();
            }

            if (m_channelCtrl.IsModified)
            {
                m_channelCtrl.RevertChanges();
            }
        }

        public void Apply()
        {
            if (m_unitConversionBindingSource.IsModified)
            {
                m_unitConversionBindingSource.ApplyChanges();
            }

            if (m_channelCtrl.IsModified)
            {
                m_channelCtrl.ApplyChanges();
            }
        }

        private void HookupBinding(Binding binding)
        {
            // Uses the helper built in Init, so this must not run before Init creates it.
            m_bindingSourceHelper.AttachBindingHandler(binding);
        }

        private void SetupBindings()
        {
            // A null value shows as 0.0. The format "0.###" shows at most three decimals, so
            // 1.23456 shows as "1.235" and 2 shows as "2". OnPropertyChanged writes back on each
            // change to Text.
            HookupBinding(mounting_yOffsetTextBox.DataBindings.Add("Text", m_unitConversionBindingSource, "ZeroOffset", true, DataSourceUpdateMode.OnPropertyChanged, 0.0, "0.###"));
            // Unit labels are bound without formatting to read-only text properties, so they
            // follow the current units map.
            mounting_yOffsetUnitLabel.DataBindings.Add("Text", m_unitConversionBindingSource, "ZeroOffsetUnitsText");

            HookupBinding(mounting_xOffsetTextBox.DataBindings.Add("Text", m_unitConversionBindingSource, "HADFMXOffset", true, DataSourceUpdateMode.OnPropertyChanged, 0.0, "0.###"));
            mounting_xOffsetUnitLabel.DataBindings.Add("Text", m_unitConversionBindingSource, "HADFMXOffsetUnitsText");

            HookupBinding(mounting_yBottomTextBox.DataBindings.Add("Text", m_unitConversionBindingSource, "BedLevel", true, DataSourceUpdateMode.OnPropertyChanged, 0.0, "0.###"));
            mounting_yBottomUnitsLabel.DataBindings.Add("Text", m_unitConversionBindingSource, "BedLevelUnitsText");

            // Works because ValueMember "Value" makes SelectedValue the enum itself, not the entry
            // object.
            mounting_installationComboBox.DataBindings.Add("SelectedValue", m_unitConversionBindingSource, "HADFMInstallation", false, DataSourceUpdateMode.OnPropertyChanged);

            m_channelCtrl.DataBindings.Add("ChannelType", m_unitConversionBindingSource, "ChannelType", false, DataSourceUpdateMode.OnPropertyChanged);
            reverseInstallation_.DataBindings.Add("Checked", m_unitConversionBindingSource, "ReverseInstall", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        public event EventHandler SomethingChanged;

        private void NotifyChanged()
        {
            if (SomethingChanged != null)
            {
                SomethingChanged(this, new EventArgs());
            }
        }

        private void SetupComboBox()
        {
            // The order of this array sets the order of the drop-down items. DisplayMember shows
            // Text and ValueMember stores the enum.
            ComboBoxEntry<HADFMInstallationOrientation>[] orientations = {
				new ComboBoxEntry<HADFMInstallationOrientation>("Right (+)", HADFMInstallationOrientation.Right),
				new ComboBoxEntry<HADFMInstallationOrientation>("Left (-)", HADFMInstallationOrientation.Left),
				new ComboBoxEntry<HADFMInstallationOrientation>("Top (+)", HADFMInstallationOrientation.Top),
				new ComboBoxEntry<HADFMInstallationOrientation>("Bottom (+)", HADFMInstallationOrientation.Bottom)
			};


            mounting_installationComboBox.DataSource = orientations;
            mounting_installationComboBox.DisplayMember = "Text";
            mounting_installationComboBox.ValueMember = "Value";
        }

        private void OnChannelCtrlValueChanged(object sender, EventArgs e)
        {
            if (m_configuration != null)
            {
                // Copies the type into the configuration directly, alongside the ChannelType
                // binding, before notifying listeners.
                m_configuration.ChannelType = m_channelCtrl.ChannelType;
            }

            NotifyChanged();
        }

        private void OnBindingSourceDirty(object sender, EventArgs e)
        {
            NotifyChanged();
        }

        private void helpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control thisControl = (Control)sender;
            // Marks the request handled so it is not passed further, then opens this page's topic.
            hlpevent.Handled = true;
            ShowHelp();
        }

        public void ShowHelp()
        {
            Help.ShowHelp(this, TelnovexHelpFile.GetName(), "ADFMFlowRate.htm");
        }

        private void mounting_installationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue can be the entry object itself, for example before ValueMember takes
            // effect, or the enum. Any other type falls back to Bottom.
            var entry = HADFMInstallationOrientation.Bottom;
            var value = mounting_installationComboBox.SelectedValue;
            if(value.GetType() == typeof(ComboBoxEntry<HADFMInstallationOrientation>))
            {
                entry = ((ComboBoxEntry<HADFMInstallationOrientation>)mounting_installationComboBox.SelectedValue).Value;
            }
            else if(value.GetType() == typeof(HADFMInstallationOrientation))
            {
                entry = (HADFMInstallationOrientation)mounting_installationComboBox.SelectedValue;
            }
            // The reverse-install checkbox is offered only for Top and Bottom. Choosing Left or
            // Right hides it.
            reverseInstallation_.Visible = entry == HADFMInstallationOrientation.Top
                || entry == HADFMInstallationOrientation.Bottom;
        }
    }
}
