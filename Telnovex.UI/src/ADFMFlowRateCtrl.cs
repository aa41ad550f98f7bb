/*
 * Edits a meter configuration's mounting values (zero offset, FCP thickness, bed level, reverse
 * install) and its channel type, through one unit-converting binding source shared with a channel
 * control created at runtime. The constructor builds the designer controls, then Init adds the
 * channel control, binds the text boxes and subscribes to change events. Assigning Configuration
 * points the binding source at the new object and refreshes the channel picture and FCP field
 * visibility. Edits from the binding source or the channel control raise SomethingChanged, and
 * Apply and Revert act on whichever of the two holds pending changes.
 */
using System;
using System.Windows.Forms;
using LorsaNor;
using Telnovex.MGDIntegration;
using Utility;

namespace Telnovex.UI
{
	
	public partial class ADFMFlowRateCtrl : UserControl, IDevicePropertyPage
	{
		#region member variables

		DeviceConnectionState m_connectionState;
		MGDConfiguration m_configuration;
		UnitConversionBindingSource m_unitConversionBindingSource = new UnitConversionBindingSource();
		UI.ChannelCtrl.ChannelCtrl m_channelCtrl;
		UnitConversionBindingSourceErrorHelper m_bindingSourceHelper;
		#endregion

		#region construction
		public ADFMFlowRateCtrl()
		{
			InitializeComponent();
			// Init must follow InitializeComponent, because it adds the channel control to
			// channelGroupBox and binds the designer's text boxes.
			Init();
		}
		
		public ADFMFlowRateCtrl(MGDConfiguration configuration) : this()
		{
			Configuration = configuration;
		}
		#endregion

		#region public interface
		public MGDConfiguration Configuration
		{
			get { return m_configuration; }
			set 
			{
                // Enabled changes only when the configuration goes between null and non-null;
                // replacing one configuration with another leaves Enabled as it was.
                if (value != null && m_configuration == null)
                {
                    Enabled = true;
                }
                else if (value == null && m_configuration != null)
                {
                    Enabled = false;
                }
                m_configuration = value;
				// The binding source and channel control are rebound even for null, so the page
				// detaches from the old configuration before the early return.
				m_unitConversionBindingSource.DataSource = m_configuration;
				m_channelCtrl.BindingSource = m_unitConversionBindingSource;
				if (m_configuration == null)
				{
					return;
				}
				m_channelCtrl.ChannelType = m_configuration.ChannelType;
				channelPictureBox.Image = m_channelCtrl.ChannelBitmap;
				// ADFM meters hide the FCP label, text box and unit label; every other meter type
				// shows them.
				if(m_configuration.MeterType == MGDMeterType.ADFM)
				{
					mounting_fcpUnitLabel.Visible = false;
					mounting_fcpTextBox.Visible = false;
					mounting_FCP.Visible = false;
				}
				else
				{
					mounting_fcpUnitLabel.Visible = true;
					mounting_fcpTextBox.Visible = true;
					mounting_FCP.Visible = true;
				}

			}
		}
		
		public bool IsModified
		{
			// Pending edits can sit in either the binding source or the channel control, so either
			// one being modified counts.
			get { return m_unitConversionBindingSource.IsModified || m_channelCtrl.IsModified; }
		}
		
		public DeviceConnectionState ConnectionState
		{
			get { return m_connectionState; }
			set
			{
				m_connectionState = value;
				// Only Establishing disables the page; any other state enables it, whether or not
				// a configuration is set.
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
		
		public DisplayUnitsMap UnitsMap 
		{ 
			set 
			{ 
				m_unitConversionBindingSource.UnitsMap = value; 
                // The binding source and channel control receive the same map.
                m_channelCtrl.UnitsMap = value;
			}

			get { return m_unitConversionBindingSource.UnitsMap; } 
		}
		#endregion

		#region member functions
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
			if ( m_unitConversionBindingSource.IsModified )
			{
				m_unitConversionBindingSource.ApplyChanges();
			}
			if ( m_channelCtrl.IsModified )
			{
				m_channelCtrl.ApplyChanges();
			}
		}	
		#endregion
		
		#region private implementation
		private void Init()
		{		
			// The helper must exist before SetupBindings, since HookupBinding hands each binding
			// to it.
			m_bindingSourceHelper = new UnitConversionBindingSourceErrorHelper(this);
			//Create a Channel Control at runtime, add it to channelGroupBox and make it visible
			m_channelCtrl = new UI.ChannelCtrl.ChannelCtrl();
			channelGroupBox.Controls.Add(m_channelCtrl);
			m_channelCtrl.Dock = DockStyle.Fill;
			
			NumericTextboxAdapter.Adapt(mounting_zeroOffsetTextBox);
			NumericTextboxAdapter.Adapt(mounting_fcpTextBox);
			NumericTextboxAdapter.Adapt(mounting_bedLevelTextBox);

			SetupBindings();

			m_unitConversionBindingSource.BindingSourceDirty+=new EventHandler(OnBindingSourceDirty);			
			m_channelCtrl.ValueChanged+=new EventHandler(OnChannelCtrlValueChanged);
			m_channelCtrl.ChannelTypeChanged+=new EventHandler(OnChannelCtrlChannelTypeChanged);
        }
  
		void OnChannelCtrlChannelTypeChanged(object sender, EventArgs e)
		{
			// Keeps the preview image in step with a channel type chosen inside the child control.
			channelPictureBox.Image = m_channelCtrl.ChannelBitmap;
		}
		
		void OnChannelCtrlValueChanged(object sender, EventArgs e)
		{
			NotifyChanged();
		}

		private void HookupBinding(Binding binding)
		{
			m_bindingSourceHelper.AttachBindingHandler(binding);
		}
		
		/// <summary>
		/// The numeric bindings push every change to the source as it happens and format with up to
		/// three decimals, so 2.0 shows as "2" and 1.23456 as "1.235".
		/// </summary>
		private void SetupBindings()
		{
			//zero offset
			HookupBinding(mounting_zeroOffsetTextBox.DataBindings.Add("Text",
				m_unitConversionBindingSource,
				"ZeroOffset",
				true,
				DataSourceUpdateMode.OnPropertyChanged,
				0d,
				"0.###"));

			mounting_zeroOffsetUnitLabel.DataBindings.Add("Text", m_unitConversionBindingSource, "ZeroOffsetUnitsText");
			
			//fcp
			HookupBinding(mounting_fcpTextBox.DataBindings.Add("Text",
				m_unitConversionBindingSource,
				"QFCPThickness",
				true,
				DataSourceUpdateMode.OnPropertyChanged,
				0d,
				"0.###"));

			mounting_fcpUnitLabel.DataBindings.Add("Text", m_unitConversionBindingSource, "QFCPThicknessUnitsText");
			
			//bedLevel
			HookupBinding(mounting_bedLevelTextBox.DataBindings.Add("Text",
				m_unitConversionBindingSource,
				"BedLevel",
				true,
				DataSourceUpdateMode.OnPropertyChanged,
				0d,
				"0.###"));
			mounting_bedLevelUnitsLabel.DataBindings.Add("Text", m_unitConversionBindingSource, "BedLevelUnitsText");

			// ChannelType is bound here and also set directly by the Configuration setter.
			m_channelCtrl.DataBindings.Add("ChannelType",m_unitConversionBindingSource, "ChannelType", false, DataSourceUpdateMode.OnPropertyChanged);
			reverseInstall_.DataBindings.Add("Checked",m_unitConversionBindingSource, "ReverseInstall", false, DataSourceUpdateMode.OnPropertyChanged);
		}

		private void NotifyChanged()
		{
            // Raising the event with no subscribers would throw, hence the null check.
            if(SomethingChanged != null)
            {
                SomethingChanged(this, new EventArgs());
            }
		}
		
		private void OnBindingSourceDirty(object sender, EventArgs e)
		{
			NotifyChanged();
		}
		
		public event EventHandler SomethingChanged;
		#endregion

		#region help
		private void helpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Mark that the Event was handled.
			Control ctrl = (Control)sender;
			// Marking the request handled stops it from reaching parent controls.
			hlpevent.Handled = true;

			ShowHelp();
		
		}

		public void ShowHelp()
		{
			// Opens the named page inside the help file whose name TelnovexHelpFile.GetName
			// returns.
			Help.ShowHelp(this, TelnovexHelpFile.GetName(), "ADFMFlowRate.htm");
		}

		#endregion

		
	}
}
