/*
 * Shows live readings from a device connection in a scrolling grid and five ProEssentials charts.
 * The charts are a three-series trend of flow, velocity and level, plus depth profiles of
 * velocity, vector velocity, correlation and amplitude per beam. The constructor builds the grid
 * headers from the DisplayUnitsMap and styles the charts; after that, Communications must be set
 * so MessageReceived is hooked, and Configuration should be set because the profile charts read
 * its MeterType and ZeroOffset. Each ReadingReceived message is moved to the UI thread, where
 * UpdateData takes the first reading from RealTimeData, adds a grid row, updates the unit ratios
 * and the shared Y-axis maximum, redraws every chart and then clears RealTimeData. The meter type
 * sets how many beam subsets are drawn (4, 3 or 2) and whether the vector chart is drawn or greyed
 * out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telnovex.MGDIntegration;
using Telnovex.NORVIVOIntegration;
using LorsaNor;

namespace Telnovex.UI
{
	public partial class MGDDataDialog : Form
	{
        #region Field Members
        /// <summary>
        /// Marks a missing or invalid value. Every profile method compares raw values against it
        /// and also passes it to the charts as NullDataValue. Because it is negative, it can never
        /// raise the running depth maximum.
        /// </summary>
        private const int INVALID_VALUE = -32768;
		/// <summary>
		/// Can stay null. UpdateData then keeps the previous meter type, but the bin loops of the
		/// profile methods read ZeroOffset from it whenever a valid point is plotted.
		/// </summary>
		private MGDConfiguration m_mgdConfiguration = null;
		private IMGDDeviceCommunications m_mgdCommunications = null;
        /// <summary>
        /// Copied from each reading in UpdateData right before the graph methods run. Their loops
        /// use this copy, while they size the charts from the reading's own BinCount, so the two
        /// always agree.
        /// </summary>
        private int m_nBinCount;
        /// <summary>
        /// Selects the subset count and the special cases in every graph method. It is only updated
        /// when Configuration is set.
        /// </summary>
        private MGDMeterType m_nMeterType;
        private bool m_bGridProfile = false;
        private bool m_bVelocityProfile = false;
        /// <summary>
        /// Backing list for the grid. UpdateData appends one item per reading, and nothing in this
        /// class removes items, so the grid keeps every reading received while the dialog is open.
        /// </summary>
        private List<RowItem> m_rowModel = new List<RowItem>();
        /// <summary>
        /// Running maximum of raw depths across all readings so far, starting at 0. It is never
        /// reset, so the depth axis only grows, even when a later reading is shallower.
        /// </summary>
        private double m_tempYAxisMaxValue = 0;
        /// <summary>
        /// Shared depth-axis maximum in display units. UpdateData derives it from the running raw
        /// maximum and all four profile charts use it as ManualMaxY.
        /// </summary>
        private double m_YAxisMaxValue = 0;
        /// <summary>
        /// Ratio of raw velocity to displayed velocity. It is kept across readings and starts at
        /// 1.0, so raw values plot unchanged until a reading gives a usable ratio.
        /// </summary>
        double v_UnitMultiplier = 1.0;
        private DisplayUnitsMap m_unitsMap;
        double l_UnitMultiplier = 1.0;
        /// <summary>
        /// Float copies of the level and velocity ratios. UpdateData refreshes them before the
        /// graph methods divide raw depths and velocities by them.
        /// </summary>
        private float dlUnitMultiplyer = 1.0f;
        private float dvUnitMultiplyer = 1.0f;
        #endregion Field Members

        #region Constructors
        /// <summary>
        /// Takes the units map first because InitDataGrid, called right below, reads abbreviations
        /// from it when building the column headers.
        /// </summary>
        public MGDDataDialog(DisplayUnitsMap displayUnitsMap)
        {
            // Must be assigned before InitDataGrid runs. Otherwise the GetDisplayUnits calls there
            // would dereference a null map.
            m_unitsMap = displayUnitsMap;
            InitializeComponent();
            InitDataGrid();           
            // The four profile charts start empty. Each graph method sets the real point count
            // from the bin count on every reading.
            Pego2.PeData.Points = 0;
            VelocityVector.PeData.Points = 0;
            Correlation.PeData.Points = 0;
            Amplitude.PeData.Points = 0;
            BeamGraphSetting(Pego2);
            BeamGraphSetting(VelocityVector);
            BeamGraphSetting(Correlation);
            BeamGraphSetting(Amplitude);

            // The trend chart keeps a cached bitmap, while BeamGraphSetting turns both options off
            // for the profile charts.
            Pego1.PeConfigure.PrepareImages = true;
            Pego1.PeConfigure.CacheBmp = true;
            Pego1.PeData.Subsets = 3;
            // Gives the trend chart 400 slots, but the scrollbar shows only the last 10 at a time,
            // so older readings scroll out of view to the left.
            Pego1.PeData.Points = 400; // How many data points will there be?
            Pego1.PeUserInterface.Scrollbar.PointsToGraph = 10;
            Pego1.PeUserInterface.Scrollbar.PointsToGraphInit = Gigasoft.ProEssentials.Enums.PointsToGraphInit.LastPoints;

            Pego1.PePlot.Method = Gigasoft.ProEssentials.Enums.GraphPlottingMethod.PointsPlusLine;
                     
            Pego1.PeGrid.LineControl = Gigasoft.ProEssentials.Enums.GridLineControl.None;

            Pego1.PeUserInterface.Allow.Customization = false;
            // Users can neither zoom nor customize the trend chart, so the axis setup below stays
            // as configured.
            Pego1.PeUserInterface.Allow.Zooming = Gigasoft.ProEssentials.Enums.AllowZooming.None;  // alot - set to horz or vert if desired
            Pego1.PeString.MainTitle = "Quick graph";  // This command should always be used when the graph contains real data
            Pego1.PeString.SubTitle = "";            // This command should always be used when the graph contains real data


            // The Labels should always be used when the graph contains real data
            Pego1.PeString.XAxisLabel = "";   // User Title -        
            Pego1.PeString.YAxisLabel = "";   // User Title -



            // Set the Subset Legend Labels - Defaults like Subset 1, Subset 2, Subset 3 exist, but are pretty useless
            Pego1.PeString.SubsetLabels[0] = "Flowrate";
            Pego1.PeString.SubsetLabels[1] = "Velocity";
            Pego1.PeString.SubsetLabels[2] = "Level";

            // Below inidcates that the subsets will have multiple axes. Setup the "OverlapMultiAxes" variable to sample the graph.
            Pego1.PeGrid.MultiAxesSubsets[0] = 1;   // this puts subset 1 on axis 1
            Pego1.PeGrid.MultiAxesSubsets[1] = 1;   // this puts subset 2 on axis 2
            Pego1.PeGrid.MultiAxesSubsets[2] = 1;   // this puts subset 3 on axis 3
            Pego1.PeGrid.OverlapMultiAxes[0] = 3; // this puts all three axes on the same side.

            // The next three lines are optional customizations that I have chosen.

            Pego1.PeLegend.SubsetLineTypes[0] = Gigasoft.ProEssentials.Enums.LineType.ThinSolid;   // The Legend will display this as a solid line
            Pego1.PeLegend.SubsetLineTypes[1] = Gigasoft.ProEssentials.Enums.LineType.Dash;   // The Legend will display this as a dashed line
            Pego1.PeLegend.SubsetLineTypes[2] = Gigasoft.ProEssentials.Enums.LineType.Dot; // The Legend will display this as a dotted line

            // Point Type will define what the legend displays
            Pego1.PeLegend.SubsetPointTypes[0] = Gigasoft.ProEssentials.Enums.PointType.UpTriangleSolid;
            Pego1.PeLegend.SubsetPointTypes[1] = Gigasoft.ProEssentials.Enums.PointType.DiamondSolid;
            Pego1.PeLegend.SubsetPointTypes[2] = Gigasoft.ProEssentials.Enums.PointType.DotSolid;



            // Per-axis properties such as YAxis colour and AutoScaleData apply to whichever axis
            // WorkingAxis currently selects, which is why each block below first selects axis 0, 1
            // or 2.
            Pego1.PeGrid.WorkingAxis = 0;  // There are 3 axes, 0 through 2                      
            // Each axis colour equals the SubsetColors entry set further down for the same series,
            // so an axis can be matched to its line by colour.
            Pego1.PeColor.YAxis = System.Drawing.Color.FromArgb(0xC6, 0x0, 0x0);  // Use the best color for your look and feel

            Pego1.PeString.YAxisLabel = "";
            // Automatic data scaling is turned off on each of the three axes.
            Pego1.PeData.AutoScaleData = false;
            Pego1.PePlot.Method = Gigasoft.ProEssentials.Enums.GraphPlottingMethod.PointsPlusLine;

            Pego1.PeGrid.WorkingAxis = 1;  // There are 3 axes, 0 through 2
            Pego1.PeColor.YAxis = System.Drawing.Color.FromArgb(0x0, 0xC6, 0x0);
            Pego1.PeString.YAxisLabel = "";
            Pego1.PeData.AutoScaleData = false;
            Pego1.PePlot.Method = Gigasoft.ProEssentials.Enums.GraphPlottingMethod.PointsPlusLine;

            Pego1.PeGrid.WorkingAxis = 2;  // There are 3 axes, 0 through 2
            Pego1.PeColor.YAxis = System.Drawing.Color.FromArgb(0x0, 0x0, 0xC6);
            Pego1.PeString.YAxisLabel = "";
            Pego1.PeData.AutoScaleData = false;
            Pego1.PePlot.Method = Gigasoft.ProEssentials.Enums.GraphPlottingMethod.PointsPlusLine;


            // These three colours repeat the axis colours above, in the same subset order.
            Pego1.PeColor.SubsetColors[0] = System.Drawing.Color.FromArgb(0xC6, 0x0, 0x0);  // This is for the legend 
            Pego1.PeColor.SubsetColors[1] = System.Drawing.Color.FromArgb(0x0, 0xC6, 0x0);  // This is for the legend
            Pego1.PeColor.SubsetColors[2] = System.Drawing.Color.FromArgb(0x0, 0x0, 0xC6);  // This is for the legend
            // Puts the working axis back to 0, so later per-axis settings do not fall on the level
            // axis by accident.
            Pego1.PeGrid.WorkingAxis = 0;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The getter returns the current connection. The setter moves the MessageReceived
        /// subscription from the old connection to the new one.
        /// </summary>
        public IMGDDeviceCommunications Communications
		{
			get { return m_mgdCommunications; }
			set
			{
				// A new delegate on the same instance method still compares equal to the one added
				// earlier, so the -= below removes the earlier subscription.
				EventHandler<MGDCommunicationsEventArgs> handler = new EventHandler<MGDCommunicationsEventArgs>( OnMessageReceived);
				// On the first assignment this subscribes right away. The Equals check that
				// follows then finds the same object and does nothing, so the handler is never
				// added twice.
				if( m_mgdCommunications == null )
				{
					m_mgdCommunications = value;
					m_mgdCommunications.MessageReceived += handler;
				}
				// When a different connection is assigned later, the handler is taken off the old
				// connection before the new one is stored. Without this, both connections would
				// keep calling UpdateData.
				if( !m_mgdCommunications.Equals( value ) )
				{
					m_mgdCommunications.MessageReceived -= handler;
					m_mgdCommunications = value;
					m_mgdCommunications.MessageReceived += handler;

				}
			}
		}

		/// <summary>
		/// Plain holder. The meter type is only read from it when the next reading arrives, so
		/// changing it has no effect until then.
		/// </summary>
		public MGDConfiguration Configuration
		{
			get { return m_mgdConfiguration; }
			set { m_mgdConfiguration = value; }
		}

        /// <summary>
        /// Replacing the map changes chart axis labels and RowItem values from the next reading on.
        /// The grid headers keep the units appended in the constructor.
        /// </summary>
        public DisplayUnitsMap DisplayUnitsMap
        {
            get { return m_unitsMap; }
            set { m_unitsMap = value; }
        }
        #endregion Properties

        #region Methods       
        /// <summary>
        /// Reacts only to ReadingReceived and ignores every other message. The connection may raise
        /// the event from another thread, so the work is moved onto the UI thread.
        /// </summary>
        private void OnMessageReceived(object sender, MGDCommunicationsEventArgs e)
		{
			if( e.Message == CommunicationsMessages.ReadingReceived )
			{
				if( this.InvokeRequired )
				{
					// Invoke blocks the calling thread until UpdateData has finished on the UI
					// thread. RealTimeData is therefore already cleared when the event handler
					// returns.
					this.Invoke( new MethodInvoker( UpdateData ) );
				}
				else
				{
					UpdateData();
				}
			}
		}

		/// <summary>
		/// Points the grid at m_rowModel and adds a unit abbreviation to each header text loaded
		/// from resources. For example, a flow header gets " (" plus the abbreviation plus ")"
		/// appended. Only the constructor calls it; a second call would append the units again.
		/// </summary>
		private void InitDataGrid()
		{
			dataGridView.DataSource = mGDDataReadingBindingSource;
			// The binding source holds the list itself. Because List<T> raises no change
			// notifications, UpdateData has to reset the bindings after each add.
			mGDDataReadingBindingSource.DataSource = m_rowModel;
            flowDataGridViewTextBoxColumn.HeaderText += " (" + m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.FLOW_RATE).Units.Abbreviation + ")";
            velocityDataGridViewTextBoxColumn.HeaderText += " (" + m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.VELOCITY).Units.Abbreviation + ")";
			levelDataGridViewTextBoxColumn.HeaderText += " (" + m_unitsMap.GetDisplayUnits( ENUM_DATA_TYPE.LEVEL ).Units.Abbreviation + ")";
			// The secondary level column uses the same LEVEL units as the primary level.
			secondaryLevelDataGridViewTextBoxColumn.HeaderText += " (" + m_unitsMap.GetDisplayUnits( ENUM_DATA_TYPE.LEVEL ).Units.Abbreviation + ")";
            WaterTemperature.HeaderText += " (" + m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.TEMPERATURE).Units.Abbreviation + ")";
            // Voltage has no entry in the units map, so its header always says volts.
            voltageDataGridViewTextBoxColumn.HeaderText += " (volts)";
		}

		/// <summary>
		/// Runs on the UI thread for each ReadingReceived. It does nothing if RealTimeData is
		/// empty. Otherwise it takes the reading with ID 0, adds a grid row, updates ratios and the
		/// axis maximum, redraws every chart and clears the data set for the next message. Any
		/// other readings in the set are ignored, and the clear at the end discards them as well.
		/// </summary>
		private void UpdateData()
		{
			MGDDataSet dataSet = m_mgdCommunications.RealTimeData;
			if( dataSet.Count > 0 )
			{
				// RowItem turns the raw reading into display strings using the units map. The
				// string fields are read back below to derive the unit ratios and the trend
				// values.
				RowItem item = new RowItem( dataSet.GetDataReading( new ExtendedInfoID( 00 ) ), m_unitsMap );
                
                m_rowModel.Add(item);                

                // Fetches the same ID 0 reading again, this time as the raw object, so the graph
                // methods can read bins and grid points from it.
                NORVIVODataReading objMGDDataReading = dataSet.GetDataReading(new ExtendedInfoID(0x00));
                // Without a configuration the meter type keeps its previous value. Configuration
                // needs to be set before the first reading, or the profile charts may use the
                // wrong beam count.
                if (m_mgdConfiguration != null) { m_nMeterType = m_mgdConfiguration.MeterType; }
              
                // These three copies drive the branches in every graph method called below, so
                // they must be refreshed before those calls.
                m_nBinCount = objMGDDataReading.BinCount;
                m_bGridProfile = objMGDDataReading.HasGridProfile;
                m_bVelocityProfile = objMGDDataReading.HasVelocityProfile;
                double temp = 0.0;
                //Get Y-Axis Maximum value and Ratio.
                if (MGDMeterType.ACCQMIN == m_nMeterType && m_bGridProfile)
                {
                    // Scans the 3 by 3 grid-point depths into the running maximum, but only for
                    // ACCQMIN readings that carry a grid profile.
                    for (int nGridNumber = 0; nGridNumber < 3; nGridNumber++)
                    {
                        for (int nPointNumber = 0; nPointNumber < 3; nPointNumber++)
                        {
                            temp = objMGDDataReading.GetGridPointY(nGridNumber, nPointNumber);
                            if (m_tempYAxisMaxValue < temp)
                            {
                                m_tempYAxisMaxValue = temp;
                            }
                        }
                    }
                }
                // Includes both the beam-0 bin depth and the vector bin depth of every bin. The
                // axis then fits both the velocity profile and the vector chart. These are raw
                // depths, before ZeroOffset or unit scaling.
                if (m_bVelocityProfile)
                {
                    for (int nBinNumber = 0; nBinNumber < m_nBinCount; nBinNumber++)
                    {
                        temp = objMGDDataReading.GetBinDepth(nBinNumber, 0);
                        if (m_tempYAxisMaxValue < temp)
                        {
                            m_tempYAxisMaxValue = temp;
                        }
                        temp = objMGDDataReading.GetVectorBinDepth(nBinNumber);
                        if (m_tempYAxisMaxValue < temp)
                        {
                            m_tempYAxisMaxValue = temp;
                        }
                    }
                }
                //Y Axis Maximum Value.

                if (item.Level.Length != 0 && Convert.ToDouble(item.Level) != INVALID_VALUE)
                {
                    float lvLevel = (float)Convert.ToDouble(item.Level);
                    // Ratio of the raw reading to the displayed level string, so dividing any raw
                    // depth by it gives that depth in display units. Example: raw level 10 shown
                    // as "2.5" gives 4, and a raw bin depth of 8 then plots as 2. When the level
                    // is empty, zero or INVALID_VALUE the ratio from an earlier reading is kept,
                    // and it starts at 1.0.
                    if (lvLevel != 0)
                    {
                        l_UnitMultiplier = objMGDDataReading.Level / lvLevel;
                    }
                }

                if (item.Velocity.Length != 0 && Convert.ToDouble(item.Velocity) != INVALID_VALUE)
                {
                    float vvVelocity = (float)Convert.ToDouble(item.Velocity);
                    // Same ratio for velocity. Example: raw velocity 3 shown as "1.5" gives 2, so
                    // a raw bin velocity of 5 plots as 2.5. An empty, zero or INVALID_VALUE
                    // velocity keeps the previous ratio.
                    if (vvVelocity != 0)
                    {
                        v_UnitMultiplier = objMGDDataReading.Velocity / vvVelocity;
                    }
                }

                // Float copies for the graph methods. They are refreshed even when neither ratio
                // changed, so they always match the double values.
                dlUnitMultiplyer = (float)l_UnitMultiplier;
                dvUnitMultiplyer = (float)v_UnitMultiplier;

                // Converts the raw maximum into display units. Example: a running maximum of 40
                // with a level ratio of 4 gives 10.
                m_YAxisMaxValue = m_tempYAxisMaxValue / l_UnitMultiplier;

                // Adds a 5% margin so the deepest point does not sit on the top border. Continuing
                // the example, 10 becomes 10 + 10/20 = 10.5.
                m_YAxisMaxValue = m_YAxisMaxValue + m_YAxisMaxValue / 20;             

                VelocityBeamgraph(objMGDDataReading);
                Pego2.PeFunction.ReinitializeResetImage();
                Pego2.Refresh(); // This draws the current data image on the screen, before we add the next slice

                //Vector Bemagraphic.
                if (MGDMeterType.ADFM == m_nMeterType)
                {
                    // The vector chart is drawn only for ADFM meters.
                    VelocityVectorBeamGraph(objMGDDataReading);
                }
                else
                {
                    // For other meters the vector chart is greyed out and disabled, and its data
                    // is left as it was.
                    VelocityVector.PeColor.Desk = System.Drawing.Color.LightGray;
                    VelocityVector.PeColor.GraphBackground = System.Drawing.Color.LightGray;
                    VelocityVector.Enabled = false;
                }
                //Correlation Beamgraphic.
                CorrelationGraph(objMGDDataReading);
                //Amplitude Beamgraphic.
                AmplititudeGraph(objMGDDataReading);
                Pego1.PeString.PointLabels[499] = "";
                Pego1.PeData.Y[0, 0] = 0;
                Pego1.PeData.Y[0, 1] = 0;
                Pego1.PeData.Y[0, 2] = 0;
                Pego1.PeData.Y[0, 3] = 0;

                // The trend chart's style and fonts are applied again on every reading, after its
                // data has been touched and before the new values are passed in.
                Pego1.PeColor.BitmapGradientMode = false;
                Pego1.PeColor.QuickStyle = Gigasoft.ProEssentials.Enums.QuickStyle.LightInset;
                Pego1.PeFont.Fixed = true;
                Pego1.PeFont.MainTitle.Bold = true;
                Pego1.PeFont.SubTitle.Bold = true;
                Pego1.PeFont.Label.Bold = true;
                Pego1.PeConfigure.TextShadows = Gigasoft.ProEssentials.Enums.TextShadows.NoShadows;  // No shadows on numbers
                Pego1.PeFont.FontSize = Gigasoft.ProEssentials.Enums.FontSize.Large;
                // Slots follow the subset order set in the constructor: 0 flow, 1 velocity, 2
                // level. Any value that is empty or equal to INVALID_VALUE stays 0, so a missing
                // reading plots as zero instead of a gap.
                float[] visualArray = new float[3];
                if (item.Level.Length != 0 && Convert.ToDouble(item.Level) != INVALID_VALUE)
                {
                    visualArray[2] = (float)Convert.ToDouble(item.Level);
                }

                if (item.Velocity.Length != 0 && Convert.ToDouble(item.Velocity) != INVALID_VALUE)
                {
                    visualArray[1] = (float)Convert.ToDouble(item.Velocity);
                }

                if (item.Flow.Length != 0 && Convert.ToDouble(item.Flow) != INVALID_VALUE)
                {
                    visualArray[0] = (float)Convert.ToDouble(item.Flow);
                }

                //The Visual Array
                Gigasoft.ProEssentials.Api.PEvsetW(Pego1.PeSpecial.HObject, 3277, item.TimeStamp.ToString("hh:mm:ss"), 1);
                // Passes the three values to the chart through its native handle. The line before
                // passes the timestamp string the same way, formatted "hh:mm:ss", which is a
                // 12-hour clock without an AM/PM marker.
                Gigasoft.ProEssentials.Api.PEvsetW(Pego1.PeSpecial.HObject, 3276, visualArray, 1);

                // Rebuilds the trend chart's image so the newly passed point is drawn.
                Pego1.PeFunction.ReinitializeResetImage();
                // Empties the shared data set, so the next ReadingReceived only sees readings that
                // arrived after this one.
                m_mgdCommunications.RealTimeData.Clear();                
                // The new item was added straight to the List, so the binding source does not know
                // about it. Resetting the bindings makes the grid re-read the list and add the
                // row, which raises RowsAdded and scrolls to the bottom.
                mGDDataReadingBindingSource.ResetBindings( false );

            }
        }

        /// <summary>
        /// Sets up four beam subsets. The first three colours match accqminSetting and
        /// HADFMSetting, so Bm1 to Bm3 look the same for every meter type. It is called on every
        /// reading because the subset count can change with the meter type.
        /// </summary>
        private void ADFMSetting(Gigasoft.ProEssentials.Pesgo BeamGraph)
        {
            BeamGraph.PeData.Subsets = 4;
            BeamGraph.PeString.SubsetLabels[0] = "Bm1";
            BeamGraph.PeString.SubsetLabels[1] = "Bm2";
            BeamGraph.PeString.SubsetLabels[2] = "Bm3";
            BeamGraph.PeString.SubsetLabels[3] = "Bm4";
            BeamGraph.PeColor.SubsetColors[0] = System.Drawing.Color.FromArgb(0xC6, 0x0, 0x0);  // This is for the legend 
            BeamGraph.PeColor.SubsetColors[1] = System.Drawing.Color.FromArgb(0x0, 0xC6, 0xC6);  // This is for the legend
            BeamGraph.PeColor.SubsetColors[2] = System.Drawing.Color.FromArgb(0xC6, 0xC6, 0x0);  // This is for the legend
            BeamGraph.PeColor.SubsetColors[3] = System.Drawing.Color.FromArgb(0x0, 0x0, 0x0);  // This is for the legend
            BeamGraph.PeLegend.SubsetLineTypes[0] = Gigasoft.ProEssentials.Enums.LineType.ThinSolid;   // The Legend will display this as a solid line
            BeamGraph.PeLegend.SubsetLineTypes[1] = Gigasoft.ProEssentials.Enums.LineType.ThinSolid;   // The Legend will display this as a solid line
            BeamGraph.PeLegend.SubsetLineTypes[2] = Gigasoft.ProEssentials.Enums.LineType.ThinSolid;   // The Legend will display this as a solid line
            BeamGraph.PeLegend.SubsetLineTypes[3] = Gigasoft.ProEssentials.Enums.LineType.ThinSolid;   // The Legend will display this as a solid line
            BeamGraph.PeLegend.SubsetPointTypes[0] = Gigasoft.ProEssentials.Enums.PointType.DotSolid;
            BeamGraph.PeLegend.SubsetPointTypes[1] = Gigasoft.ProEssentials.Enums.PointType.DotSolid;
            BeamGraph.PeLegend.SubsetPointTypes[2] = Gigasoft.ProEssentials.Enums.PointType.DotSolid;
            BeamGraph.PeLegend.SubsetPointTypes[3] = Gigasoft.ProEssentials.Enums.PointType.DotSolid;
        }

        /// <summary>
        /// Three-beam version of the setup, using the same labels, colours and line styles as the
        /// first three ADFM beams.
        /// </summary>
        private void accqminSetting(Gigasoft.ProEssentials.Pesgo BeamGraph)
        {
            BeamGraph.PeData.Subsets = 3;
            BeamGraph.PeString.SubsetLabels[0] = "Bm1";
            BeamGraph.PeString.SubsetLabels[1] = "Bm2";
            BeamGraph.PeString.SubsetLabels[2] = "Bm3";
            BeamGraph.PeColor.SubsetColors[0] = System.Drawing.Color.FromArgb(0xC6, 0x0, 0x0);  // This is for the legend 
            BeamGraph.PeColor.SubsetColors[1] = System.Drawing.Color.FromArgb(0x0, 0xC6, 0xC6);  // This is for the legend
            BeamGraph.PeColor.SubsetColors[2] = System.Drawing.Color.FromArgb(0xC6, 0xC6, 0x0);  // This is for the legend
            BeamGraph.PeLegend.SubsetLineTypes[0] = Gigasoft.ProEssentials.Enums.LineType.ThinSolid;   // The Legend will display this as a solid line
            BeamGraph.PeLegend.SubsetLineTypes[1] = Gigasoft.ProEssentials.Enums.LineType.ThinSolid;   // The Legend will display this as a solid line
            BeamGraph.PeLegend.SubsetLineTypes[2] = Gigasoft.ProEssentials.Enums.LineType.ThinSolid;   // The Legend will display this as a solid line
            BeamGraph.PeLegend.SubsetPointTypes[0] = Gigasoft.ProEssentials.Enums.PointType.DotSolid;
            BeamGraph.PeLegend.SubsetPointTypes[1] = Gigasoft.ProEssentials.Enums.PointType.DotSolid;
            BeamGraph.PeLegend.SubsetPointTypes[2] = Gigasoft.ProEssentials.Enums.PointType.DotSolid;
        }

        /// <summary>
        /// Two-beam version of the setup, matching the first two entries of the other meter setups.
        /// </summary>
        private void HADFMSetting(Gigasoft.ProEssentials.Pesgo BeamGraph)
        {
            BeamGraph.PeData.Subsets = 2;
            BeamGraph.PeString.SubsetLabels[0] = "Bm1";
            BeamGraph.PeString.SubsetLabels[1] = "Bm2";
            BeamGraph.PeColor.SubsetColors[0] = System.Drawing.Color.FromArgb(0xC6, 0x0, 0x0);  // This is for the legend 
            BeamGraph.PeColor.SubsetColors[1] = System.Drawing.Color.FromArgb(0x0, 0xC6, 0xC6);  // This is for the legend
            BeamGraph.PeLegend.SubsetLineTypes[0] = Gigasoft.ProEssentials.Enums.LineType.ThinSolid;   // The Legend will display this as a solid line
            BeamGraph.PeLegend.SubsetLineTypes[1] = Gigasoft.ProEssentials.Enums.LineType.ThinSolid;   // The Legend will display this as a solid line
            BeamGraph.PeLegend.SubsetPointTypes[0] = Gigasoft.ProEssentials.Enums.PointType.DotSolid;
            BeamGraph.PeLegend.SubsetPointTypes[1] = Gigasoft.ProEssentials.Enums.PointType.DotSolid;
        }

        /// <summary>
        /// Common look for the four profile charts, applied once from the constructor. Subset
        /// counts, labels, axis limits and data are set per reading by the graph methods.
        /// </summary>
        private void BeamGraphSetting(Gigasoft.ProEssentials.Pesgo BeamGraph)
        {
            BeamGraph.PeString.MainTitle = "";
            BeamGraph.PeString.SubTitle = "";
            BeamGraph.PeColor.Desk = System.Drawing.Color.FromArgb(0xFF, 0xFF, 0xFF); // All the unused area around the graph            
            BeamGraph.PePlot.PointSize = Gigasoft.ProEssentials.Enums.PointSize.Small;
            BeamGraph.PeAnnotation.Show = false;
            BeamGraph.PeAnnotation.Graph.Show = true;    // Main 3D Graph Border
            BeamGraph.PeAnnotation.Axis.XShow = true;    // Axis Border
            BeamGraph.PeAnnotation.Axis.YShow = true;    // Axis Border
            BeamGraph.PeAnnotation.Line.YAxisShow = true;  // Min-Max line (horz)
            BeamGraph.PeAnnotation.Line.XAxisShow = true;    // Min-Max line (vert)
            BeamGraph.PeAnnotation.Table.Show = false;
            BeamGraph.PeFont.Fixed = true;
            BeamGraph.PeLegend.SimplePoint = true;
            BeamGraph.PeLegend.SimpleLine = true;
            BeamGraph.PeLegend.Style = Gigasoft.ProEssentials.Enums.LegendStyle.OneLineInsideAxis;
            BeamGraph.PeGrid.Option.MultiAxisStyle = Gigasoft.ProEssentials.Enums.MultiAxisStyle.GroupAllAxes;
            BeamGraph.PeUserInterface.Allow.UserInterface = Gigasoft.ProEssentials.Enums.AllowUserInterface.DisableKeyboard;
            BeamGraph.PePlot.DataShadows = Gigasoft.ProEssentials.Enums.DataShadows.None;
            BeamGraph.PeUserInterface.Allow.Maximization = true;    //Right mouse menu has maximize item
            // Automatic data scaling is off, and each graph method sets the Y maximum (and, for
            // correlation and amplitude, the X range) from its own values.
            BeamGraph.PeData.AutoScaleData = false;
            BeamGraph.PeSpecial.LogicalLimit = 0;
            BeamGraph.PeUserInterface.Allow.FocalRect = false; // the focal rect is that dotted outline for zooming
            BeamGraph.PeConfigure.PrepareImages = false;
            BeamGraph.PeConfigure.CacheBmp = false;
            // Step plotting joins each bin to the next in steps instead of sloped lines.
            BeamGraph.PePlot.Method = Gigasoft.ProEssentials.Enums.SGraphPlottingMethod.Step;
            BeamGraph.PeGrid.Style = Gigasoft.ProEssentials.Enums.GridStyle.Dash;
            BeamGraph.PeGrid.LineControl = Gigasoft.ProEssentials.Enums.GridLineControl.XAxis;
            BeamGraph.PeString.TextShadows = Gigasoft.ProEssentials.Enums.TextShadows.AllText;
            BeamGraph.PeFont.MainTitle.Bold = false;
            BeamGraph.PeFont.SubTitle.Bold = false;
            BeamGraph.PeFont.Label.Bold = true;
            BeamGraph.PeFont.FontSize = Gigasoft.ProEssentials.Enums.FontSize.Small;
            BeamGraph.PeUserInterface.Allow.Customization = false;
        }

        /// <summary>
        /// Draws each beam's velocity (X) against depth (Y). The point count comes from the bin
        /// count. For ACCQMIN readings with a complete 3 by 3 grid profile it draws the grid points
        /// instead, with one subset per grid. With no bins it draws a single zero point per beam.
        /// Meter types other than the three cases leave the subset count at 0, so nothing is
        /// plotted.
        /// </summary>
        private void VelocityBeamgraph(NORVIVODataReading objMGDDataReading)
        {
            // The string held in v_Unit is the depth label and goes to the Y axis; l_Unit holds
            // the velocity label for the X axis.
            string v_Unit = "Depth(" + m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.Abbreviation + ")";
            string l_Unit = "Velocity(" + m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.VELOCITY).Units.Abbreviation + ")";
            Pego2.PeString.XAxisLabel = l_Unit;
            Pego2.PeString.YAxisLabel = v_Unit;
            // Only the Y maximum is fixed, at the shared value from UpdateData, so every profile
            // chart shares the same depth scale. The velocity axis is left to the chart.
            Pego2.PeGrid.Configure.ManualScaleControlY = Gigasoft.ProEssentials.Enums.ManualScaleControl.Max;

            double YAXISMaxValue = m_YAxisMaxValue;
            Pego2.PeGrid.Configure.ManualMaxY = YAXISMaxValue;

            int nSubsets = 0;
            //NullDataValue for graph
            double nullData = INVALID_VALUE;

            Pego2.PeData.Points = objMGDDataReading.BinCount;
            Pego2.PeData.NullDataValue = nullData;
            // INVALID_VALUE is also the chart's null marker, so any point that still holds it is
            // drawn as a gap instead of a line down to -32768.
            Pego2.PePlot.Option.NullDataGaps = true;

            if (m_nBinCount > 0)
            {
                switch (m_nMeterType)
                {
                    case MGDMeterType.ADFM:
                        {
                            nSubsets = 4;
                            ADFMSetting(Pego2);

                        }
                        break;
                    case MGDMeterType.ACCQMIN:
                        {
                            nSubsets = 3;
                            accqminSetting(Pego2);
                            // Requires grid mode on the stored flag and on the reading itself,
                            // plus exactly 9 grid points. Otherwise it falls through to the
                            // ordinary bin loop with 3 beams.
                            if (m_bGridProfile && objMGDDataReading.HasGridProfile && objMGDDataReading.GridPointCount == 9)
                            {
                              
                                // Three points per subset, one for each point of a grid. Each of
                                // the three grids becomes its own subset.
                                Pego2.PeData.Points = 3;
                                for (int nGridNumber = 0; nGridNumber < 3; nGridNumber++)
                                {

                                    {

                                        for (int nPointNumber = 0; nPointNumber < 3; nPointNumber++)
                                        {
                                            float tempY = (float)objMGDDataReading.GetGridPointY(nGridNumber, nPointNumber);
                                            float tempX = (float)objMGDDataReading.GetGridPointVelocity(nGridNumber, nPointNumber);

                                            if (tempY != INVALID_VALUE && tempX != INVALID_VALUE)
                                            {
                                                // Grid depths are only divided by the level ratio;
                                                // unlike the bin path, no ZeroOffset is added.
                                                // Velocities are divided by the velocity ratio.
                                                tempY = tempY / dlUnitMultiplyer;
                                                tempX = tempX / dvUnitMultiplyer;

                                                Pego2.PeData.X[nGridNumber, nPointNumber] = tempX;
                                                Pego2.PeData.Y[nGridNumber, nPointNumber] = tempY;
                                            }
                                        }

                                    }
                                }

                                Pego2.PeFunction.ReinitializeResetImage();
                                Pego2.Refresh();
                              
                                // Returns early because the grid data is already drawn, so the bin
                                // loop and the final refresh below are skipped.
                                return;
                            }

                        }
                        break;
                    case MGDMeterType.HADFM:
                        {
                            nSubsets = 2;
                            HADFMSetting(Pego2);

                        }
                        break;
                }

                // Fills one point per bin for each beam subset. Bins where either value equals
                // INVALID_VALUE are not written.
                for (int nBinNumber = 0; nBinNumber < m_nBinCount; nBinNumber++)
                {

                    {

                        for (int nSubsetNumber = 0; nSubsetNumber < nSubsets; nSubsetNumber++)
                        {
                            float tempX = (float)objMGDDataReading.GetVelocityBin(nSubsetNumber, nBinNumber);

                            float tempY;
                            if (m_nMeterType == MGDMeterType.ADFM)
                            {
                                // For ADFM every beam is plotted at beam 0's depth for the bin.
                                // Other meters have a single depth per bin.
                                tempY = (float)objMGDDataReading.GetBinDepth(nBinNumber, 0);
                            }
                            else
                            {
                                tempY = (float)objMGDDataReading.GetBinDepth(nBinNumber);
                            }

                            if (tempX != INVALID_VALUE && tempY != INVALID_VALUE)
                            {
                                // Shifts the raw depth by ZeroOffset, then converts both values to
                                // display units. Example: depth 30, offset 2, level ratio 4 gives
                                // 8; velocity 5 with velocity ratio 2 gives 2.5.
                                tempY = (tempY + (float)m_mgdConfiguration.ZeroOffset) / dlUnitMultiplyer;
                                tempX = tempX / dvUnitMultiplyer;
                                Pego2.PeData.X[nSubsetNumber, nBinNumber] = tempX;
                                Pego2.PeData.Y[nSubsetNumber, nBinNumber] = tempY;
                            }

                        }
                       
                    }
                }
            }
            else
            {
                // With no bins the chart still gets one point at (0, 0) per subset, so it draws an
                // empty profile instead of keeping the previous reading's curves.
                Pego2.PeData.Points = 1;
                Pego2.PeData.NullDataValue = nullData;
                Pego2.PePlot.Option.NullDataGaps = true;
                switch (m_nMeterType)
                {
                    case MGDMeterType.ADFM:
                        {
                            nSubsets = 4;
                            ADFMSetting(Pego2);

                        }
                        break;
                    case MGDMeterType.ACCQMIN:
                        {
                            nSubsets = 3;
                            accqminSetting(Pego2);

                        }
                        break;
                    case MGDMeterType.HADFM:
                        {
                            nSubsets = 2;
                            HADFMSetting(Pego2);

                        }
                        break;
                }

                float tempX = 0.0F;
                float tempY = 0.0F;
                for (int nSubsetNumber = 0; nSubsetNumber < nSubsets; nSubsetNumber++)
                {
                    Pego2.PeData.X[nSubsetNumber, 0] = tempX;
                    Pego2.PeData.Y[nSubsetNumber, 0] = tempY;
                }
            }

            // Rebuilds and repaints the chart so this reading's data shows up at once.
            Pego2.PeFunction.ReinitializeResetImage();
            Pego2.Refresh(); // This draws the current data image on the screen, before we add the next slice

        }

        /// <summary>
        /// ADFM only: draws the X, Y, Z and E vector components per bin as four subsets against the
        /// vector bin depth. Bins where any of the five values equals INVALID_VALUE are left
        /// unwritten. For any other meter type the method sets the labels and point count but
        /// neither fills nor refreshes the chart.
        /// </summary>
        private void VelocityVectorBeamGraph(NORVIVODataReading objMGDDataReading)
        {
            string v_Unit = "Vector Velocity(" + m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.VELOCITY).Units.Abbreviation + ")";
            string l_Unit = "Depth(" + m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.Abbreviation + ")";
            VelocityVector.PeString.XAxisLabel = v_Unit;
            VelocityVector.PeString.YAxisLabel = l_Unit;
            VelocityVector.PeGrid.Configure.ManualScaleControlY = Gigasoft.ProEssentials.Enums.ManualScaleControl.Max;

            double YAXISMaxValue = m_YAxisMaxValue;
            VelocityVector.PeGrid.Configure.ManualMaxY = YAXISMaxValue;

            // Reuses the four-beam colours and styles, and the lines just below then rename the
            // subsets after the vector components.
            ADFMSetting(VelocityVector);
            //NullDataValue for graph
            double nullData = INVALID_VALUE;

            // Sized from the field copy of the bin count. When it is 0, the else branch below
            // writes a single zero point per component.
            VelocityVector.PeData.Points = m_nBinCount;
            VelocityVector.PeData.NullDataValue = nullData;
            VelocityVector.PePlot.Option.NullDataGaps = true;

            VelocityVector.PeString.SubsetLabels[0] = "X";
            VelocityVector.PeString.SubsetLabels[1] = "Y";
            VelocityVector.PeString.SubsetLabels[2] = "Z";
            VelocityVector.PeString.SubsetLabels[3] = "E";

            if (m_nMeterType == MGDMeterType.ADFM)
            {
                if (m_nBinCount > 0)
                {
                    for (int nBinNumber = 0; nBinNumber < m_nBinCount; nBinNumber++)
                    {
                        float tempX = (float)objMGDDataReading.GetVectorX(nBinNumber);
                        float tempY = (float)objMGDDataReading.GetVectorY(nBinNumber);
                        float tempZ = (float)objMGDDataReading.GetVectorZ(nBinNumber);
                        float tempE = (float)objMGDDataReading.GetVectorE(nBinNumber);
                        float tempBin = (float)objMGDDataReading.GetVectorBinDepth(nBinNumber);
                        if (tempBin != INVALID_VALUE &&
                            tempX != INVALID_VALUE && tempY != INVALID_VALUE &&
                            tempZ != INVALID_VALUE && tempE != INVALID_VALUE)
                        {
                            // All four components use the velocity ratio. The depth gets
                            // ZeroOffset and then the level ratio, the same as the bin path of the
                            // velocity chart.
                            tempX = tempX / dvUnitMultiplyer;
                            tempY = tempY / dvUnitMultiplyer;
                            tempZ = tempZ / dvUnitMultiplyer;
                            tempE = tempE / dvUnitMultiplyer;
                            tempBin = (tempBin + (float)m_mgdConfiguration.ZeroOffset) / dlUnitMultiplyer;


                            // All four components of a bin share one depth, so the four curves
                            // line up row by row.
                            VelocityVector.PeData.X[0, nBinNumber] = tempX;
                            VelocityVector.PeData.Y[0, nBinNumber] = tempBin;

                            VelocityVector.PeData.X[1, nBinNumber] = tempY;
                            VelocityVector.PeData.Y[1, nBinNumber] = tempBin;

                            VelocityVector.PeData.X[2, nBinNumber] = tempZ;
                            VelocityVector.PeData.Y[2, nBinNumber] = tempBin;

                            VelocityVector.PeData.X[3, nBinNumber] = tempE;
                            VelocityVector.PeData.Y[3, nBinNumber] = tempBin;
                        }
                    }
                }

                else
                {
                    float tempX = 0.0F;
                    float tempY = 0.0F;
                    for (int nSubsetNumber = 0; nSubsetNumber < 4; nSubsetNumber++)
                    {
                        VelocityVector.PeData.X[nSubsetNumber, 0] = tempX;
                        VelocityVector.PeData.Y[nSubsetNumber, 0] = tempY;
                    }
                }
                VelocityVector.PeFunction.ReinitializeResetImage();
                VelocityVector.Refresh();
                
            }

        }

        /// <summary>
        /// Draws each beam's correlation (X, fixed from 0 to 255) against depth (Y), following the
        /// same branches as the velocity chart: a 3 by 3 grid profile for ACCQMIN when available,
        /// otherwise per-bin data, or a single zero point when there are no bins.
        /// </summary>
        private void CorrelationGraph(NORVIVODataReading objMGDDataReading)
        {
            string v_Unit = "Correlation";
            string l_Unit = "Depth(" + m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.Abbreviation + ")";
            Correlation.PeString.XAxisLabel = v_Unit;
            Correlation.PeString.YAxisLabel = l_Unit;
            // The X range is fixed at both ends to 0 to 255, so charts of successive readings can
            // be compared.
            Correlation.PeGrid.Configure.ManualScaleControlX = Gigasoft.ProEssentials.Enums.ManualScaleControl.MinMax;
            double minimumValue = 0.0;
            Correlation.PeGrid.Configure.ManualMinX = minimumValue;
            minimumValue = 255.0;
            Correlation.PeGrid.Configure.ManualMaxX = minimumValue;
            Correlation.PeGrid.Configure.ManualScaleControlY = Gigasoft.ProEssentials.Enums.ManualScaleControl.Max;

            double YAXISMaxValue = m_YAxisMaxValue;

            Correlation.PeGrid.Configure.ManualMaxY = YAXISMaxValue;

            int nSubsets = 0;
            //NullDataValue for graph
            double nullData = INVALID_VALUE;

            Correlation.PeData.Points = objMGDDataReading.BinCount;
            Correlation.PeData.NullDataValue = nullData;
            Correlation.PePlot.Option.NullDataGaps = true;

            if (m_nBinCount > 0)
            {
                switch (m_nMeterType)
                {
                    case MGDMeterType.ADFM:
                        {
                            nSubsets = 4;
                            ADFMSetting(Correlation);

                        }
                        break;
                    case MGDMeterType.ACCQMIN:
                        {
                            nSubsets = 3;
                            accqminSetting(Correlation);
                            // Same grid-profile test as the velocity chart. Correlation values are
                            // plotted as they are, while depths are divided by the level ratio
                            // without ZeroOffset.
                            if (m_bGridProfile && objMGDDataReading.HasGridProfile && objMGDDataReading.GridPointCount == 9)
                            {
                               
                                Correlation.PeData.Points = 3;
                                for (int nGridNumber = 0; nGridNumber < 3; nGridNumber++)
                                {

                                    {

                                        for (int nPointNumber = 0; nPointNumber < 3; nPointNumber++)
                                        {
                                            float tempY = (float)objMGDDataReading.GetGridPointY(nGridNumber, nPointNumber);
                                            float tempCorrelation = (float)objMGDDataReading.GetGridPointCorrelation(nGridNumber, nPointNumber);

                                            if (tempY != INVALID_VALUE && tempCorrelation != INVALID_VALUE )
                                            {
                                                tempY = tempY / dlUnitMultiplyer;

                                                Correlation.PeData.X[nGridNumber, nPointNumber] = tempCorrelation;
                                                Correlation.PeData.Y[nGridNumber, nPointNumber] = tempY;
                                            }
                                        }

                                    }
                                }

                                Correlation.PeFunction.ReinitializeResetImage();
                                Correlation.Refresh();
                                return;
                            }

                        }
                        break;
                    case MGDMeterType.HADFM:
                        {
                            nSubsets = 2;
                            HADFMSetting(Correlation);

                        }
                        break;
                }

                for (int nBinNumber = 0; nBinNumber < m_nBinCount; nBinNumber++)
                {

                    {

                        for (int nSubsetNumber = 0; nSubsetNumber < nSubsets; nSubsetNumber++)
                        {
                            float tempX = (float)objMGDDataReading.GetCorrelation(nSubsetNumber, nBinNumber);

                            float tempY;
                            if (m_nMeterType == MGDMeterType.ADFM)
                            {
                                // Unlike the velocity chart, ADFM beams use their own depth here,
                                // from GetBinDepth with the beam number.
                                tempY = (float)objMGDDataReading.GetBinDepth(nBinNumber, nSubsetNumber);
                            }
                            else
                            {
                                tempY = (float)objMGDDataReading.GetBinDepth(nBinNumber);
                            }


                            // A correlation of 0 is also skipped, the same as an INVALID_VALUE, so
                            // such bins leave their point unwritten.
                            if (tempX != INVALID_VALUE && tempY != INVALID_VALUE && tempX != 0)
                            {
                                // Only the depth is converted: ZeroOffset is added, then it is
                                // divided by the level ratio. Correlation has no display unit.
                                tempY = (tempY + (float)m_mgdConfiguration.ZeroOffset) / dlUnitMultiplyer;
                                Correlation.PeData.X[nSubsetNumber, nBinNumber] = tempX;
                                Correlation.PeData.Y[nSubsetNumber, nBinNumber] = tempY;
                            }

                        }
                        
                    }
                }
            }
            else
            {
                switch (m_nMeterType)
                {
                    case MGDMeterType.ADFM:
                        {
                            nSubsets = 4;
                            ADFMSetting(Correlation);

                        }
                        break;
                    case MGDMeterType.ACCQMIN:
                        {
                            nSubsets = 3;
                            accqminSetting(Correlation);

                        }
                        break;
                    case MGDMeterType.HADFM:
                        {
                            nSubsets = 2;
                            HADFMSetting(Correlation);

                        }
                        break;
                }

                float tempX = 0.0F;
                float tempY = 0.0F;
                // One zero point per subset. The checks on nSubsets only write the third and
                // fourth subsets when the meter type has those beams.
                Correlation.PeData.Points = 1;
                Correlation.PeData.X[0, 0] = tempX; Correlation.PeData.Y[0, 0] = tempY;
                Correlation.PeData.X[1, 0] = tempX; Correlation.PeData.Y[1, 0] = tempY;
                if (nSubsets > 2) { Correlation.PeData.X[2, 0] = tempX; Correlation.PeData.Y[2, 0] = tempY; }
                if (nSubsets > 3) { Correlation.PeData.X[3, 0] = tempX; Correlation.PeData.Y[3, 0] = tempY; }
            }
            Correlation.PeFunction.ReinitializeResetImage();
            Correlation.Refresh();
        }

        /// <summary>
        /// Same layout and branches as the correlation chart, but for beam amplitude. X is fixed
        /// from 0 to 255, depth is on Y, ACCQMIN readings with a complete grid profile use the 3 by
        /// 3 grid points, and readings with no bins get a single zero point per beam.
        /// </summary>
        private void AmplititudeGraph(NORVIVODataReading objMGDDataReading)
        {
            string v_Unit = "Amplitude";
            string l_Unit = "Depth(" + m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units.Abbreviation + ")";
            Amplitude.PeString.XAxisLabel = v_Unit;
            Amplitude.PeString.YAxisLabel = l_Unit;
            Amplitude.PeGrid.Configure.ManualScaleControlX = Gigasoft.ProEssentials.Enums.ManualScaleControl.MinMax;
            double minimumValue = 0.0;
            Amplitude.PeGrid.Configure.ManualMinX = minimumValue;
            minimumValue = 255.0;
            Amplitude.PeGrid.Configure.ManualMaxX = minimumValue;
            Amplitude.PeGrid.Configure.ManualScaleControlY = Gigasoft.ProEssentials.Enums.ManualScaleControl.Max;

            double YAXISMaxValue = m_YAxisMaxValue;

            Amplitude.PeGrid.Configure.ManualMaxY = YAXISMaxValue;

            int nSubsets = 0;
            //NullDataValue for graph
            double nullData = INVALID_VALUE;

            Amplitude.PeData.Points = objMGDDataReading.BinCount;
            Amplitude.PeData.NullDataValue = nullData;
            Amplitude.PePlot.Option.NullDataGaps = true;

            if (m_nBinCount > 0)
            {
                switch (m_nMeterType)
                {
                    case MGDMeterType.ADFM:
                        {
                            nSubsets = 4;
                            ADFMSetting(Amplitude);

                        }
                        break;
                    case MGDMeterType.ACCQMIN:
                        {
                            nSubsets = 3;
                            accqminSetting(Amplitude);

                            // Grid-point amplitudes are plotted as they are, and depths are
                            // divided by the level ratio without ZeroOffset, the same as the
                            // correlation grid path.
                            if (m_bGridProfile && objMGDDataReading.HasGridProfile && objMGDDataReading.GridPointCount == 9)
                            {

                                Amplitude.PeData.Points = 3;
                                for (int nGridNumber = 0; nGridNumber < 3; nGridNumber++)
                                {

                                    {

                                        for (int nPointNumber = 0; nPointNumber < 3; nPointNumber++)
                                        {
                                            float tempY = (float)objMGDDataReading.GetGridPointY(nGridNumber, nPointNumber);
                                            float tempAmplitude = (float)objMGDDataReading.GetGridPointAmplitude(nGridNumber, nPointNumber);

                                            if (tempY != INVALID_VALUE && tempAmplitude != INVALID_VALUE)
                                            {
                                                tempY = tempY / dlUnitMultiplyer;

                                                Amplitude.PeData.X[nGridNumber, nPointNumber] = tempAmplitude;
                                                Amplitude.PeData.Y[nGridNumber, nPointNumber] = tempY;
                                            }
                                        }

                                    }
                                }

                                Amplitude.PeFunction.ReinitializeResetImage();
                                Amplitude.Refresh();
                                return;
                            }

                        }
                        break;
                    case MGDMeterType.HADFM:
                        {
                            nSubsets = 2;
                            HADFMSetting(Amplitude);

                        }
                        break;
                }

                // ADFM beams use their own bin depth. Amplitudes that are 0 or INVALID_VALUE, and
                // bins with an invalid depth, are not written.
                for (int nBinNumber = 0; nBinNumber < m_nBinCount; nBinNumber++)
                {
                    for (int nSubsetNumber = 0; nSubsetNumber < nSubsets; nSubsetNumber++)
                    {
                        float tempX = (float)objMGDDataReading.GetAmplitude(nSubsetNumber, nBinNumber);

                        float tempY;
                        if (m_nMeterType == MGDMeterType.ADFM)
                        {
                            tempY = (float)objMGDDataReading.GetBinDepth(nBinNumber, nSubsetNumber);
                        }
                        else
                        {
                            tempY = (float)objMGDDataReading.GetBinDepth(nBinNumber);
                        }

                        if (tempX != INVALID_VALUE && tempY != INVALID_VALUE && tempX != 0)
                        {
                            // Example: depth 30, offset 2, level ratio 4 plots at 8. The amplitude
                            // stays in raw units on the fixed 0 to 255 axis.
                            tempY = (tempY + (float)m_mgdConfiguration.ZeroOffset) / dlUnitMultiplyer;
                            Amplitude.PeData.X[nSubsetNumber, nBinNumber] = tempX;
                            Amplitude.PeData.Y[nSubsetNumber, nBinNumber] = tempY;
                        }

                    }
                }
            }
            else
            {
                switch (m_nMeterType)
                {
                    case MGDMeterType.ADFM:
                        {
                            nSubsets = 4;
                            ADFMSetting(Amplitude);

                        }
                        break;
                    case MGDMeterType.ACCQMIN:
                        {
                            nSubsets = 3;
                            accqminSetting(Amplitude);

                        }
                        break;
                    case MGDMeterType.HADFM:
                        {
                            nSubsets = 2;
                            HADFMSetting(Amplitude);

                        }
                        break;
                }

                float tempX = 0.0F;
                float tempY = 0.0F;
                // One zero point per subset. The checks on nSubsets only write the third and
                // fourth subsets when the meter type has those beams.
                Amplitude.PeData.Points = 1;
                Amplitude.PeData.X[0, 0] = tempX; Amplitude.PeData.Y[0, 0] = tempY;
                Amplitude.PeData.X[1, 0] = tempX; Amplitude.PeData.Y[1, 0] = tempY;
                if (nSubsets > 2) { Amplitude.PeData.X[2, 0] = tempX; Amplitude.PeData.Y[2, 0] = tempY; }
                if (nSubsets > 3) { Amplitude.PeData.X[3, 0] = tempX; Amplitude.PeData.Y[3, 0] = tempY; }
            }
            Amplitude.PeFunction.ReinitializeResetImage();
            Amplitude.Refresh();
        }

		/// <summary>
		/// Runs whenever the grid adds rows, including after ResetBindings in UpdateData. It
		/// scrolls so the newest reading is the first row shown.
		/// </summary>
		private void OnRowAdded( object sender, DataGridViewRowsAddedEventArgs e )
		{
			// The check avoids setting an index of -1 when the grid is empty.
			if( dataGridView.Rows.Count > 0 )
			{
				dataGridView.FirstDisplayedScrollingRowIndex = dataGridView.Rows.Count - 1;
			}
		}
        #endregion Methods
    }


}
