namespace Telnovex.UI
{
    using System;
    using System.Windows.Forms;
    using Telnovex.MGDIntegration;
    using LorsaNor;
    using BradeTra;
    using Properties = BradeTra.Properties;

    /// <summary>
    /// This dialog calibrates the sensor offsets against a manually measured depth. Each new
    /// real-time reading recomputes the offsets. The caller applies them through UltraApply and
    /// SecondaryApply.
    /// </summary>
    public class Adjust_Level : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label measuredDepth_label;
        private System.Windows.Forms.Label depth_label;
        private System.Windows.Forms.Label existingOffset_label;
        private System.Windows.Forms.Label secondaryDepth_label;
        private System.Windows.Forms.Label secondaryExistingOffset_label;
        private System.Windows.Forms.TextBox MeasuredDepthTextBox;
        private System.Windows.Forms.TextBox UltraDepthTextBox;
        private System.Windows.Forms.TextBox UltraOffsetTextBox;
        private System.Windows.Forms.TextBox SecondaryDepthTextBox;
        private System.Windows.Forms.TextBox SecondaryOffsetTextBox;
        private System.Windows.Forms.Button UltraApplyButton;
        private System.Windows.Forms.Button SecondaryApplyButton;
        private System.Windows.Forms.GroupBox ultrasonicDepth_groupBox;
        private System.Windows.Forms.GroupBox secondaryDepth_groupBox;
        private System.Windows.Forms.CheckBox ApplyChangesAllSensorsCheckBox;
        private System.Windows.Forms.Button ExitButton;
        private System.Windows.Forms.TextBox ReadingTextBox;
        private System.Windows.Forms.TextBox UltraNewOffsetTextBox;
        private System.Windows.Forms.Label newOffset_label;
        private System.Windows.Forms.TextBox SecondaryNewOffsetTextBox;
        private System.Windows.Forms.Label secondaryNewOffset_label;
        private System.Windows.Forms.Label MesuredDepthUnitLabel;
        /// <summary>
        /// The measured depth, the levels and the new offsets are in display units. m_ultraoffset
        /// and m_secondaryoffset hold values taken from the configuration.
        /// </summary>
        private double m_MeasuredDepth;
        private double m_ultraoffset;
        private double m_secondaryoffset;
        private double m_ultralevel;
        private double m_secondarylevel;
        private double m_ultranewoffset;
        private double m_secondarynewoffset;

        private SecondaryDepthSensor eSecsensor;
        private DisplayUnitsMap m_unitsMap;
        private IMGDDeviceCommunications m_mgdCommunications;
        private MGDConfiguration m_mgdConfiguration;

        //GetUltraApply for Meter Program
        public System.EventHandler UltraApply;
        //GetSecondaryApply for Meter Program
        public System.EventHandler SecondaryApply;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider AdjustLevelErrorProvider;

        public Adjust_Level()
        {
            InitializeComponent();
        }

        #region Properties
        public IMGDDeviceCommunications Communications
        {
            get { return m_mgdCommunications; }
            set
            {
                //Create the event handler outside of the if statements
                //so they use the same instance of their event handler delegate
                EventHandler<MGDCommunicationsEventArgs> eventHandler =
                    new EventHandler<MGDCommunicationsEventArgs>(OnMessageReceived);

                //If there is no current communications, then simply update the
                //reference and subscribe
                if (this.m_mgdCommunications == null)
                {
                    // The value must not be null. The subscription on the next line dereferences
                    // it, as does the switch below.
                    m_mgdCommunications = value;
                    m_mgdCommunications.MessageReceived += eventHandler;
                    return;
                }

                //If the current communications and provided communications are
                //not the same object, then detach the current communications
                //and switch to (and attach to) the provided communications.
                if (!m_mgdCommunications.Equals(value))
                {
                    // Delegate removal matches target and method, so a fresh delegate instance
                    // still detaches the handler added earlier.
                    m_mgdCommunications.MessageReceived -= eventHandler;
                    m_mgdCommunications = value;
                    m_mgdCommunications.MessageReceived += eventHandler;
                    return;
                }

                //If we're here, it means we were passed the same communications
                //object that we're already using, so do nothing.
            }
        }

        public MGDConfiguration Configuration
        {
            get { return this.m_mgdConfiguration; }
            set
            {
                // Init reads m_unitsMap, so DisplayUnitsMap must be set before a non-null
                // Configuration.
                this.m_mgdConfiguration = value;

                if (this.m_mgdConfiguration != null)
                {
                    this.ReadingTextBox.Text = Properties.Resources.ListeningIncomingData;
                    eSecsensor = m_mgdConfiguration.SecSensor;
                    Init();
                }
            }
        }

        public double UltraOffset
        {
            get { return m_ultraoffset; }
            set { m_ultraoffset = value; }
        }

        public double SecondaryOffset
        {
            get { return m_secondaryoffset; }
            set { m_secondaryoffset = value; }
        }

        public DisplayUnitsMap DisplayUnitsMap
        {
            get { return m_unitsMap; }
            set
            {
                // A null map is ignored and the previous one is kept.
                if (value != null)
                    m_unitsMap = value;
            }
        }
        #endregion

        #region Event Handlers
        private void OnMessageReceived(object sender, MGDCommunicationsEventArgs e)
        {
            if (e.Message == CommunicationsMessages.MonitoringEventRecdMessage)
            {
                if (this.InvokeRequired)
                {
                    // MessageReceived may be raised off the UI thread. Invoke runs UpdateData on
                    // the UI thread and blocks until it finishes.
                    this.Invoke(new MethodInvoker(UpdateData));
                }
                else
                {
                    this.UpdateData();
                }
            }
        }
        #endregion

        #region Private Helper Methods

        private void Init()
        {
            this.MeasuredDepthTextBox.Text = "0.0";
            NumericTextboxAdapter.Adapt(this.MeasuredDepthTextBox);
            IDataTypeDisplayUnits distanceUnits =
                    m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL);
            this.MesuredDepthUnitLabel.Text = distanceUnits.Units.Abbreviation;
            this.AdjustLevelErrorProvider.ContainerControl = this;
            this.UltraDepthTextBox.Text = "0.0";
            this.UltraOffsetTextBox.Text = "0.0";
            this.UltraNewOffsetTextBox.Text = "0.0";
            // A SecSensor value of None marks every secondary field NotApplicable, and the
            // secondary calculations are skipped.
            if (eSecsensor == SecondaryDepthSensor.None)
            {
                this.SecondaryDepthTextBox.Text = Properties.Resources.NotApplicable;
                this.SecondaryOffsetTextBox.Text = Properties.Resources.NotApplicable;
                this.SecondaryNewOffsetTextBox.Text = Properties.Resources.NotApplicable;
            }
            else
            {
                this.SecondaryDepthTextBox.Text = "0.0";
                this.SecondaryOffsetTextBox.Text = "0.0";
                this.SecondaryNewOffsetTextBox.Text = "0.0";
            }
        }

        private void UpdateData()
        {

            MGDDataSet realTimeData = this.m_mgdCommunications.RealTimeData;

            if (realTimeData.Count > 0)
            {
                Telnovex.NORVIVOIntegration.NORVIVODataReading reading = realTimeData.GetDataReading(new ExtendedInfoID(0L));

                this.ReadingTextBox.Text = String.Format(Properties.Resources.DataReceivedAt,
                    reading.Timestamp.ToString());

                if (this.m_mgdConfiguration != null)
                {
                    // The stored offset is refreshed from the configuration on every reading. Any
                    // value set through UltraOffset is overwritten.
                    this.m_ultraoffset = this.m_mgdConfiguration.ZeroOffset;
                    this.UltraOffsetTextBox.Text = String.Format(
                        "{0:0.###}",
                        m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(m_ultraoffset));

                    this.eSecsensor = this.m_mgdConfiguration.SecSensor;
                    if (eSecsensor == SecondaryDepthSensor.None)
                    {
                        this.SecondaryDepthTextBox.Text = Properties.Resources.NotApplicable;
                        this.SecondaryOffsetTextBox.Text = Properties.Resources.NotApplicable;
                        this.SecondaryNewOffsetTextBox.Text = Properties.Resources.NotApplicable;
                    }
                    else
                    {
                        this.SecondaryDepthTextBox.Text = "0.0";
                        this.m_secondaryoffset = this.m_mgdConfiguration.SecOffset;
                        // A stored secondary offset of -32768 is shown as 0.0. The new-offset
                        // calculation then parses that text as zero.
                        if (this.m_secondaryoffset != -32768)
                        {

                            this.SecondaryOffsetTextBox.Text = String.Format(
                                "{0:0.###}",
                                m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(m_secondaryoffset));
                        }
                        else
                            this.SecondaryOffsetTextBox.Text = "0.0";
                    }
                }
                if (eSecsensor != SecondaryDepthSensor.None)
                {
                    // A level equal to -32768 is shown as InvalidValue and takes no part in the
                    // offset calculation.
                    if (reading.SecondaryLevel != -32768)
                    {
                        this.m_secondarylevel = reading.SecondaryLevel;
                        this.SecondaryDepthTextBox.Text = String.Format(
                            "{0:0.###}",
                            m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(m_secondarylevel));

                        this.m_secondarylevel = System.Convert.ToDouble(this.SecondaryDepthTextBox.Text);
                        // The partial entries "", "-" and "-." cannot be parsed while typing, so
                        // they count as a measured depth of 0.
                        if (this.MeasuredDepthTextBox.Text != ""
                            && this.MeasuredDepthTextBox.Text != "-."
                            && this.MeasuredDepthTextBox.Text != "-")
                        {
                            this.m_MeasuredDepth = System.Convert.ToDouble(this.MeasuredDepthTextBox.Text);
                        }
                        else
                            this.m_MeasuredDepth = 0;
                        this.m_secondarynewoffset = m_MeasuredDepth - m_secondarylevel +
                            System.Convert.ToDouble(this.SecondaryOffsetTextBox.Text);
                        this.SecondaryNewOffsetTextBox.Text = this.m_secondarynewoffset.ToString();
                    }
                    else
                    {
                        this.SecondaryDepthTextBox.Text = Properties.Resources.InvalidValue;
                        this.SecondaryOffsetTextBox.Text = Properties.Resources.InvalidValue;
                        this.SecondaryNewOffsetTextBox.Text = Properties.Resources.InvalidValue;
                    }
                }
                if (reading.UltrasonicLevel != -32768)
                {
                    this.m_ultralevel = reading.UltrasonicLevel;
                    this.UltraDepthTextBox.Text = String.Format(
                        "{0:0.###}",
                        m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(m_ultralevel));
                    this.m_ultralevel = System.Convert.ToDouble(this.UltraDepthTextBox.Text);
                    if (this.MeasuredDepthTextBox.Text != ""
                        && this.MeasuredDepthTextBox.Text != "-."
                        && this.MeasuredDepthTextBox.Text != "-")
                    {
                        this.m_MeasuredDepth = System.Convert.ToDouble(this.MeasuredDepthTextBox.Text);
                    }
                    else
                        this.m_MeasuredDepth = 0;
                    // The new offset is measured depth minus sensor level plus the current offset.
                    // For example, measured 1.2, level 1.05 and offset 0.1 give a new offset of
                    // 0.25.
                    this.m_ultranewoffset = this.m_MeasuredDepth - this.m_ultralevel +
                       System.Convert.ToDouble(this.UltraOffsetTextBox.Text);
                    this.UltraNewOffsetTextBox.Text = this.m_ultranewoffset.ToString();
                }
                else
                {
                    this.UltraDepthTextBox.Text = Properties.Resources.InvalidValue;
                    this.UltraOffsetTextBox.Text = Properties.Resources.InvalidValue;
                    this.UltraNewOffsetTextBox.Text = Properties.Resources.InvalidValue;
                }

                // Clearing the consumed readings means the next event sees only newer data. If it
                // arrives empty, Count is zero and the display is left as it is.
                this.m_mgdCommunications.RealTimeData.Clear();
            }
        }

        #endregion

        private void MeasuredDepthTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.MeasuredDepthTextBox.Text != ""
                       && this.MeasuredDepthTextBox.Text != "-."
                       && this.MeasuredDepthTextBox.Text != "-")
            {
                this.m_MeasuredDepth = System.Convert.ToDouble(this.MeasuredDepthTextBox.Text);
            }
            else
                this.m_MeasuredDepth = 0;
            // The InvalidValue text marks a level that cannot be used. m_secondarylevel keeps the
            // value from the last valid reading.
            if (eSecsensor != SecondaryDepthSensor.None && this.SecondaryDepthTextBox.Text != Properties.Resources.InvalidValue)
            {
                this.m_secondarynewoffset = m_MeasuredDepth - m_secondarylevel +
                    System.Convert.ToDouble(this.SecondaryOffsetTextBox.Text);
                this.SecondaryNewOffsetTextBox.Text = this.m_secondarynewoffset.ToString();
            }
            // With an invalid ultrasonic reading, neither range check runs. The error text and
            // both buttons stay as they were.
            if (this.UltraDepthTextBox.Text != Properties.Resources.InvalidValue)
            {
                this.m_ultranewoffset = this.m_MeasuredDepth - this.m_ultralevel +
                    System.Convert.ToDouble(this.UltraOffsetTextBox.Text);
                this.UltraNewOffsetTextBox.Text = this.m_ultranewoffset.ToString();

                string units = m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.Abbreviation;
                string lowropechecker = String.Format(
                "{0:0.###}",
                m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(-.5));
                string highropechecker = String.Format(
                        "{0:0.###}",
                        m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(3.0));
                string highchecker = String.Format(
                        "{0:0.###}",
                        m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(9.999));

                //Range checking -.5m to 3m for ultrasonic offset.
                //FL401-251:Ultrasonic sensor allows -.5m to 3 m and for secondary sensor allows -.5m to 10 m.
                if (m_ultranewoffset < Convert.ToDouble(lowropechecker)
                     || m_ultranewoffset > Convert.ToDouble(highropechecker))
                {
                    this.AdjustLevelErrorProvider.SetError(this.MeasuredDepthTextBox,
                        Properties.Resources.NewOffsetValueCanNotExceed + " " +
                        lowropechecker + units + " " +
                        Properties.Resources.To + " " +
                        highropechecker + units + " " +
                        Properties.Resources.ForUltrasonicSensor);

                    this.UltraApplyButton.Enabled = false;
                    this.SecondaryApplyButton.Enabled = m_secondarynewoffset >= Convert.ToDouble(lowropechecker)
                        && m_secondarynewoffset <= Convert.ToDouble(highchecker);
                }
                else if (m_secondarynewoffset < Convert.ToDouble(lowropechecker)
                    || m_secondarynewoffset > Convert.ToDouble(highchecker))
                {
                    this.AdjustLevelErrorProvider.SetError(this.MeasuredDepthTextBox,
                       Properties.Resources.NewOffsetValueCanNotExceed + " " +
                       lowropechecker + units + " " +
                       Properties.Resources.To + " " +
                       highchecker + units + " " +
                       Properties.Resources.ForSecondarySensor);

                    // The ultrasonic apply button keeps its state from before.
                    this.SecondaryApplyButton.Enabled = false;
                }
                else
                {
                    // An empty string clears the error icon beside the measured depth.
                    this.AdjustLevelErrorProvider.SetError(this.MeasuredDepthTextBox, "");
                    this.UltraApplyButton.Enabled = true;
                    this.SecondaryApplyButton.Enabled = true;
                }
                this.UltraNewOffsetTextBox.Text = this.m_ultranewoffset.ToString();
            }
        }

        private void UltraApplyButton_Click(object sender, EventArgs e)
        {
            this.ReadingTextBox.Text = Properties.Resources.PerformingMeterProgram;
            // Handlers run synchronously on the UI thread, so Update forces the status text to
            // paint before they block it.
            this.ReadingTextBox.Update();
            IUnits standardDistanceUnits = this.m_unitsMap.GetUnit(Units.Meters);
            IDataTypeDisplayUnits distanceUnits =
                    m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL);
            double ultranewoffset = this.m_ultranewoffset, secondarynewoffset = this.m_secondarynewoffset;

            if (distanceUnits != null)
            {
                // The new offsets are held in display units. Copies of both are converted to
                // standard units, then expressed through the meter unit, whichever sensor is applied.
                ultranewoffset = distanceUnits.Units.ConvertToStandardUnits(ultranewoffset);
                secondarynewoffset = distanceUnits.Units.ConvertToStandardUnits(secondarynewoffset);
            }

            if (standardDistanceUnits != null)
            {
                ultranewoffset = standardDistanceUnits.ConvertFromStandardUnits(ultranewoffset);
                secondarynewoffset = standardDistanceUnits.ConvertFromStandardUnits(secondarynewoffset);
            }

            // Apply handlers get no values in their EventArgs. They read UltraOffset and
            // SecondaryOffset, so both must be set before either event is raised.
            m_ultraoffset = ultranewoffset;
            m_secondaryoffset = secondarynewoffset;

            if (ApplyChangesAllSensorsCheckBox.Checked)
            {
                if (this.UltraApply != null)
                {
                    this.UltraApply(this, new EventArgs());
                }
                if (this.SecondaryApply != null)
                {
                    this.SecondaryApply(this, new EventArgs());
                }

            }
            else
            {
                if (this.UltraApply != null)
                {
                    this.UltraApply(this, new EventArgs());
                }
            }
            this.ReadingTextBox.Text = Properties.Resources.PerformingMeterRestart;
            this.ReadingTextBox.Update();

            if (this.UltraDepthTextBox.Text != Properties.Resources.InvalidValue)
            {
                // Re-reading from the configuration after the handlers run shows whatever offset
                // it now holds, whether or not the apply took effect.
                m_ultraoffset = m_mgdConfiguration.ZeroOffset;
                this.UltraOffsetTextBox.Text = String.Format(
                    "{0:0.###}",
                    m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(m_ultraoffset));
            }
            if (this.SecondaryDepthTextBox.Text != Properties.Resources.InvalidValue)
            {
                // The secondary field is rewritten even when it shows NotApplicable.
                m_secondaryoffset = m_mgdConfiguration.SecOffset;
                this.SecondaryOffsetTextBox.Text = String.Format(
                    "{0:0.###}",
                    m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(m_secondaryoffset));
            }
        }

        /// <summary>
        /// This mirrors the ultrasonic apply. Without the checkbox, only SecondaryApply is raised.
        /// </summary>
        private void SecondaryApplyButton_Click(object sender, EventArgs e)
        {
            this.ReadingTextBox.Text = Properties.Resources.PerformingMeterProgram;
            this.ReadingTextBox.Update();
            IUnits standardDistanceUnits = this.m_unitsMap.GetUnit(Units.Meters);
            IDataTypeDisplayUnits distanceUnits =
                     m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL);
            double ultranewoffset = this.m_ultranewoffset, secondarynewoffset = this.m_secondarynewoffset;

            if (distanceUnits != null)
            {
                ultranewoffset = distanceUnits.Units.ConvertToStandardUnits(ultranewoffset);
                secondarynewoffset = distanceUnits.Units.ConvertToStandardUnits(secondarynewoffset);
            }

            if (standardDistanceUnits != null)
            {
                ultranewoffset = standardDistanceUnits.ConvertFromStandardUnits(ultranewoffset);
                secondarynewoffset = standardDistanceUnits.ConvertFromStandardUnits(secondarynewoffset);
            }
            m_ultraoffset = ultranewoffset;
            m_secondaryoffset = secondarynewoffset;

            if (ApplyChangesAllSensorsCheckBox.Checked)
            {
                if (this.UltraApply != null)
                {
                    this.UltraApply(this, new EventArgs());
                }
                if (this.SecondaryApply != null)
                {
                    this.SecondaryApply(this, new EventArgs());
                }

            }
            else
            {
                if (this.SecondaryApply != null)
                {
                    this.SecondaryApply(this, new EventArgs());
                }
            }
            this.ReadingTextBox.Text = Properties.Resources.PerformingMeterRestart;
            this.ReadingTextBox.Update();
            if (this.UltraDepthTextBox.Text != Properties.Resources.InvalidValue)
            {
                m_ultraoffset = m_mgdConfiguration.ZeroOffset;
                this.UltraOffsetTextBox.Text = String.Format(
                    "{0:0.###}",
                    m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(m_ultraoffset));
            }
            if (this.SecondaryDepthTextBox.Text != Properties.Resources.InvalidValue)
            {
                m_secondaryoffset = m_mgdConfiguration.SecOffset;
                this.SecondaryOffsetTextBox.Text = String.Format(
                    "{0:0.###}",
                    m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(m_secondaryoffset));
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            if (disposing && m_mgdCommunications != null)
                m_mgdCommunications.MessageReceived -= new EventHandler<MGDCommunicationsEventArgs>(OnMessageReceived);
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Adjust_Level));
            this.measuredDepth_label = new System.Windows.Forms.Label();
            this.depth_label = new System.Windows.Forms.Label();
            this.existingOffset_label = new System.Windows.Forms.Label();
            this.secondaryDepth_label = new System.Windows.Forms.Label();
            this.secondaryExistingOffset_label = new System.Windows.Forms.Label();
            this.MeasuredDepthTextBox = new System.Windows.Forms.TextBox();
            this.UltraDepthTextBox = new System.Windows.Forms.TextBox();
            this.UltraOffsetTextBox = new System.Windows.Forms.TextBox();
            this.SecondaryDepthTextBox = new System.Windows.Forms.TextBox();
            this.SecondaryOffsetTextBox = new System.Windows.Forms.TextBox();
            this.UltraApplyButton = new System.Windows.Forms.Button();
            this.SecondaryApplyButton = new System.Windows.Forms.Button();
            this.ultrasonicDepth_groupBox = new System.Windows.Forms.GroupBox();
            this.UltraNewOffsetTextBox = new System.Windows.Forms.TextBox();
            this.newOffset_label = new System.Windows.Forms.Label();
            this.secondaryDepth_groupBox = new System.Windows.Forms.GroupBox();
            this.SecondaryNewOffsetTextBox = new System.Windows.Forms.TextBox();
            this.secondaryNewOffset_label = new System.Windows.Forms.Label();
            this.ApplyChangesAllSensorsCheckBox = new System.Windows.Forms.CheckBox();
            this.ExitButton = new System.Windows.Forms.Button();
            this.ReadingTextBox = new System.Windows.Forms.TextBox();
            this.MesuredDepthUnitLabel = new System.Windows.Forms.Label();
            this.AdjustLevelErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.ultrasonicDepth_groupBox.SuspendLayout();
            this.secondaryDepth_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdjustLevelErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // measuredDepth_label
            // 
            resources.ApplyResources(this.measuredDepth_label, "measuredDepth_label");
            this.measuredDepth_label.Name = "measuredDepth_label";
            // 
            // depth_label
            // 
            resources.ApplyResources(this.depth_label, "depth_label");
            this.depth_label.Name = "depth_label";
            // 
            // existingOffset_label
            // 
            resources.ApplyResources(this.existingOffset_label, "existingOffset_label");
            this.existingOffset_label.Name = "existingOffset_label";
            // 
            // secondaryDepth_label
            // 
            resources.ApplyResources(this.secondaryDepth_label, "secondaryDepth_label");
            this.secondaryDepth_label.Name = "secondaryDepth_label";
            // 
            // secondaryExistingOffset_label
            // 
            resources.ApplyResources(this.secondaryExistingOffset_label, "secondaryExistingOffset_label");
            this.secondaryExistingOffset_label.Name = "secondaryExistingOffset_label";
            // 
            // MeasuredDepthTextBox
            // 
            resources.ApplyResources(this.MeasuredDepthTextBox, "MeasuredDepthTextBox");
            this.MeasuredDepthTextBox.Name = "MeasuredDepthTextBox";
            this.MeasuredDepthTextBox.TextChanged += new System.EventHandler(this.MeasuredDepthTextBox_TextChanged);
            // 
            // UltraDepthTextBox
            // 
            resources.ApplyResources(this.UltraDepthTextBox, "UltraDepthTextBox");
            this.UltraDepthTextBox.Name = "UltraDepthTextBox";
            this.UltraDepthTextBox.ReadOnly = true;
            // 
            // UltraOffsetTextBox
            // 
            resources.ApplyResources(this.UltraOffsetTextBox, "UltraOffsetTextBox");
            this.UltraOffsetTextBox.Name = "UltraOffsetTextBox";
            this.UltraOffsetTextBox.ReadOnly = true;
            // 
            // SecondaryDepthTextBox
            // 
            resources.ApplyResources(this.SecondaryDepthTextBox, "SecondaryDepthTextBox");
            this.SecondaryDepthTextBox.Name = "SecondaryDepthTextBox";
            this.SecondaryDepthTextBox.ReadOnly = true;
            // 
            // SecondaryOffsetTextBox
            // 
            resources.ApplyResources(this.SecondaryOffsetTextBox, "SecondaryOffsetTextBox");
            this.SecondaryOffsetTextBox.Name = "SecondaryOffsetTextBox";
            this.SecondaryOffsetTextBox.ReadOnly = true;
            // 
            // UltraApplyButton
            // 
            resources.ApplyResources(this.UltraApplyButton, "UltraApplyButton");
            this.UltraApplyButton.Name = "UltraApplyButton";
            this.UltraApplyButton.UseVisualStyleBackColor = true;
            this.UltraApplyButton.Click += new System.EventHandler(this.UltraApplyButton_Click);
            // 
            // SecondaryApplyButton
            // 
            resources.ApplyResources(this.SecondaryApplyButton, "SecondaryApplyButton");
            this.SecondaryApplyButton.Name = "SecondaryApplyButton";
            this.SecondaryApplyButton.UseVisualStyleBackColor = true;
            this.SecondaryApplyButton.Click += new System.EventHandler(this.SecondaryApplyButton_Click);
            // 
            // ultrasonicDepth_groupBox
            // 
            this.ultrasonicDepth_groupBox.Controls.Add(this.UltraNewOffsetTextBox);
            this.ultrasonicDepth_groupBox.Controls.Add(this.newOffset_label);
            this.ultrasonicDepth_groupBox.Controls.Add(this.UltraApplyButton);
            this.ultrasonicDepth_groupBox.Controls.Add(this.UltraOffsetTextBox);
            this.ultrasonicDepth_groupBox.Controls.Add(this.UltraDepthTextBox);
            this.ultrasonicDepth_groupBox.Controls.Add(this.existingOffset_label);
            this.ultrasonicDepth_groupBox.Controls.Add(this.depth_label);
            resources.ApplyResources(this.ultrasonicDepth_groupBox, "ultrasonicDepth_groupBox");
            this.ultrasonicDepth_groupBox.Name = "ultrasonicDepth_groupBox";
            this.ultrasonicDepth_groupBox.TabStop = false;
            // 
            // UltraNewOffsetTextBox
            // 
            resources.ApplyResources(this.UltraNewOffsetTextBox, "UltraNewOffsetTextBox");
            this.UltraNewOffsetTextBox.Name = "UltraNewOffsetTextBox";
            this.UltraNewOffsetTextBox.ReadOnly = true;
            // 
            // newOffset_label
            // 
            resources.ApplyResources(this.newOffset_label, "newOffset_label");
            this.newOffset_label.Name = "newOffset_label";
            // 
            // secondaryDepth_groupBox
            // 
            this.secondaryDepth_groupBox.Controls.Add(this.SecondaryNewOffsetTextBox);
            this.secondaryDepth_groupBox.Controls.Add(this.secondaryNewOffset_label);
            this.secondaryDepth_groupBox.Controls.Add(this.SecondaryApplyButton);
            this.secondaryDepth_groupBox.Controls.Add(this.SecondaryOffsetTextBox);
            this.secondaryDepth_groupBox.Controls.Add(this.SecondaryDepthTextBox);
            this.secondaryDepth_groupBox.Controls.Add(this.secondaryExistingOffset_label);
            this.secondaryDepth_groupBox.Controls.Add(this.secondaryDepth_label);
            resources.ApplyResources(this.secondaryDepth_groupBox, "secondaryDepth_groupBox");
            this.secondaryDepth_groupBox.Name = "secondaryDepth_groupBox";
            this.secondaryDepth_groupBox.TabStop = false;
            // 
            // SecondaryNewOffsetTextBox
            // 
            resources.ApplyResources(this.SecondaryNewOffsetTextBox, "SecondaryNewOffsetTextBox");
            this.SecondaryNewOffsetTextBox.Name = "SecondaryNewOffsetTextBox";
            this.SecondaryNewOffsetTextBox.ReadOnly = true;
            // 
            // secondaryNewOffset_label
            // 
            resources.ApplyResources(this.secondaryNewOffset_label, "secondaryNewOffset_label");
            this.secondaryNewOffset_label.Name = "secondaryNewOffset_label";
            // 
            // ApplyChangesAllSensorsCheckBox
            // 
            resources.ApplyResources(this.ApplyChangesAllSensorsCheckBox, "ApplyChangesAllSensorsCheckBox");
            this.ApplyChangesAllSensorsCheckBox.Name = "ApplyChangesAllSensorsCheckBox";
            this.ApplyChangesAllSensorsCheckBox.UseVisualStyleBackColor = true;
            // 
            // ExitButton
            // 
            this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.ExitButton, "ExitButton");
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.UseVisualStyleBackColor = true;
            // 
            // ReadingTextBox
            // 
            resources.ApplyResources(this.ReadingTextBox, "ReadingTextBox");
            this.ReadingTextBox.Name = "ReadingTextBox";
            this.ReadingTextBox.ReadOnly = true;
            // 
            // MesuredDepthUnitLabel
            // 
            resources.ApplyResources(this.MesuredDepthUnitLabel, "MesuredDepthUnitLabel");
            this.MesuredDepthUnitLabel.Name = "MesuredDepthUnitLabel";
            // 
            // AdjustLevelErrorProvider
            // 
            this.AdjustLevelErrorProvider.ContainerControl = this;
            // 
            // Adjust_Level
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ExitButton;
            this.Controls.Add(this.MesuredDepthUnitLabel);
            this.Controls.Add(this.ReadingTextBox);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.ApplyChangesAllSensorsCheckBox);
            this.Controls.Add(this.secondaryDepth_groupBox);
            this.Controls.Add(this.ultrasonicDepth_groupBox);
            this.Controls.Add(this.MeasuredDepthTextBox);
            this.Controls.Add(this.measuredDepth_label);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Adjust_Level";
            this.ultrasonicDepth_groupBox.ResumeLayout(false);
            this.ultrasonicDepth_groupBox.PerformLayout();
            this.secondaryDepth_groupBox.ResumeLayout(false);
            this.secondaryDepth_groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdjustLevelErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
