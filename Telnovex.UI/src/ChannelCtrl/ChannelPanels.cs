/*
 * Builds the channel-dimension panels and the multi-point channel editor. DimensionsChannelCtrl
 * takes label and property-name pairs and lays out one row per pair. Its BindingSource setter
 * binds each text box to the named property and each units label to "<property>UnitsText" when the
 * source exposes it. The three subclasses only supply those pairs. MultiPointChannelCtrl loads
 * configuration points into a grid, converting meters to level display units. Edits set IsModified
 * and raise CellValueChanged. ApplyChanges replaces the configuration's points with the grid rows
 * converted back to meters and reloads, and RevertChanges just reloads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LorsaNor;
using Telnovex.MGDIntegration;

// The channel panels ChannelCtrl shows, whose source is not in the suite (written from ChannelCtrl
// and TrapezoidalChannelCtrl, whose layout and bindings they follow).
namespace Telnovex.UI.ChannelCtrl
{
    /// <summary>
    /// A column of "label, text box, units" rows, each text box bound to one configuration
    /// property of the attached UnitConversionBindingSource.
    /// </summary>
    public abstract class DimensionsChannelCtrl : UserControl
    {
        private UnitConversionBindingSource m_bindingSource;
        private UnitConversionBindingSourceErrorHelper m_bindingSourceHelper;
        /// <summary>
        /// Keyed by property name, not label text, in constructor order; the BindingSource setter
        /// walks this list to rebind each box.
        /// </summary>
        private List<KeyValuePair<string, TextBox>> m_boxes = new List<KeyValuePair<string, TextBox>>();
        private List<KeyValuePair<string, Label>> m_unitLabels = new List<KeyValuePair<string, Label>>();

        /// <summary>
        /// The arguments are read in pairs: the even index is the label text and the next index is
        /// the bound property name.
        /// </summary>
        protected DimensionsChannelCtrl(params string[] labelsAndProperties)
        {
            for (int i = 0; i < labelsAndProperties.Length; i += 2)
            {
                // Rows are 28 px apart from y = 8; for example the third pair (i = 4) is row 2, so
                // y = 64. The labels sit 3 px lower so their text lines up with the box text.
                int y = 8 + (i / 2) * 28;
                Label label = new Label();
                label.Text = labelsAndProperties[i];
                label.Location = new System.Drawing.Point(8, y + 3);
                label.AutoSize = true;
                TextBox box = new TextBox();
                box.Location = new System.Drawing.Point(90, y);
                box.Size = new Size(80, 20);
                Label units = new Label();
                units.Location = new System.Drawing.Point(176, y + 3);
                units.AutoSize = true;
                Controls.Add(label);
                Controls.Add(box);
                Controls.Add(units);
                NumericTextboxAdapter.Adapt(box);
                m_boxes.Add(new KeyValuePair<string, TextBox>(labelsAndProperties[i + 1], box));
                m_unitLabels.Add(new KeyValuePair<string, Label>(labelsAndProperties[i + 1], units));
            }
            // Created only after every row exists; the setter hands it each new Text binding.
            m_bindingSourceHelper = new UnitConversionBindingSourceErrorHelper(this);
        }

        public UnitConversionBindingSource BindingSource
        {
            get { return m_bindingSource; }
            set
            {
                m_bindingSource = value;
                foreach (KeyValuePair<string, TextBox> box in m_boxes)
                {
                    // Cleared first because a second binding on the same Text property throws when
                    // a source is set again.
                    box.Value.DataBindings.Clear();
                    // Formatting is on and the box writes back on each change. A null value shows
                    // as 0, and "0.###" shows at most three decimals, so 1.23456 reads "1.235" and
                    // 2 reads "2".
                    m_bindingSourceHelper.AttachBindingHandler(box.Value.DataBindings.Add("Text", value, box.Key, true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));
                }
                foreach (KeyValuePair<string, Label> units in m_unitLabels)
                {
                    units.Value.DataBindings.Clear();
                    // Units labels stay blank for properties with no matching
                    // "<property>UnitsText" descriptor.
                    if (value.GetItemProperties(null).Find(units.Key + "UnitsText", false) != null)
                    {
                        // Display only, so the label never writes back
                        // (DataSourceUpdateMode.Never).
                        units.Value.DataBindings.Add("Text", value, units.Key + "UnitsText", false, DataSourceUpdateMode.Never);
                    }
                }
            }
        }
    }

    public class CircleChannelCtrl : DimensionsChannelCtrl
    {
        public CircleChannelCtrl() : base("Diameter", "CircDiameter") { }
    }

    public class RectangularChannelCtrl : DimensionsChannelCtrl
    {
        public RectangularChannelCtrl() : base("Width", "RectWidth", "Height", "RectHeight") { }
    }

    public class EllipticalChannelCtrl : DimensionsChannelCtrl
    {
        /// <summary>
        /// Six pairs give six rows; the last one sits at y = 8 + 5 * 28 = 148.
        /// </summary>
        public EllipticalChannelCtrl()
            : base("Radius 1", "EllipseRadius1", "Radius 2", "EllipseRadius2", "Radius 3", "EllipseRadius3",
                   "Angle 1", "EllipseAngle1", "Angle 2", "EllipseAngle2", "Angle 3", "EllipseAngle3") { }
    }

    /// <summary>
    /// The points of a multi-point channel in a grid, in display level units. Edits stay in the
    /// grid until ApplyChanges writes them to the configuration.
    /// </summary>
    public class MultiPointChannelCtrl : UserControl
    {
        private DataGridView m_grid = new DataGridView();
        private MGDConfiguration m_configuration;
        private DisplayUnitsMap m_unitsMap;
        /// <summary>
        /// Set by user edits and cleared by every LoadPoints, including the one at the end of
        /// ApplyChanges.
        /// </summary>
        private bool m_isModified;
        /// <summary>
        /// True only while LoadPoints fills the grid, so a reload isn't counted as an edit.
        /// </summary>
        private bool m_loading;

        public event EventHandler CellValueChanged;

        public MultiPointChannelCtrl()
        {
            m_grid.Dock = DockStyle.Fill;
            m_grid.ColumnCount = 2;
            m_grid.Columns[0].Name = "X";
            m_grid.Columns[1].Name = "Y";
            m_grid.CellValueChanged += OnCellValueChanged;
            Controls.Add(m_grid);
        }

        public MGDConfiguration Configuration
        {
            get { return m_configuration; }
            set
            {
                m_configuration = value;
                // Each of the two setters reloads, so the grid ends up right whichever is set
                // last. A load with no map yet shows raw meters.
                LoadPoints();
            }
        }

        public DisplayUnitsMap UnitsMap
        {
            get { return m_unitsMap; }
            set
            {
                m_unitsMap = value;
                LoadPoints();
            }
        }

        public bool IsModified
        {
            get { return m_isModified; }
        }

        public void RevertChanges()
        {
            LoadPoints();
        }

        public void ApplyChanges()
        {
            if (m_configuration != null)
            {
                // The grid rows become the whole point list. The new-row placeholder and rows with
                // an empty X or Y cell are dropped.
                m_configuration.ClearPoints();
                foreach (DataGridViewRow row in m_grid.Rows)
                {
                    if (!row.IsNewRow && row.Cells[0].Value != null && row.Cells[1].Value != null)
                    {
                        m_configuration.AddPoint(new Telnovex.MGDIntegration.Point(
                            ToMeters(Convert.ToDouble(row.Cells[0].Value)), ToMeters(Convert.ToDouble(row.Cells[1].Value))));
                    }
                }
            }
            // Reloading shows the points as stored, rounded to "0.###", and resets IsModified;
            // with no configuration the grid is simply cleared.
            LoadPoints();
        }

        private IUnits Units
        {
            // Null when there is no map, which makes both conversions pass values through
            // unchanged.
            get { return (m_unitsMap == null) ? null : m_unitsMap.GetDisplayUnits(ENUM_DATA_TYPE.LEVEL).Units; }
        }

        private double ToMeters(double value)
        {
            // Display level units go to standard units, then from standard units into meters;
            // FromMeters runs the same chain in reverse.
            return (Units == null) ? value : m_unitsMap.GetUnit(LorsaNor.Units.Meters).ConvertFromStandardUnits(Units.ConvertToStandardUnits(value));
        }

        private double FromMeters(double value)
        {
            return (Units == null) ? value : Units.ConvertFromStandardUnits(m_unitsMap.GetUnit(LorsaNor.Units.Meters).ConvertToStandardUnits(value));
        }

        private void LoadPoints()
        {
            m_loading = true;
            m_grid.Rows.Clear();
            if (m_configuration != null)
            {
                for (int i = 0; i < m_configuration.MultipointCount; i++)
                {
                    Telnovex.MGDIntegration.Point p = m_configuration.GetPoint(i);
                    // Stored as current-culture text with at most three decimals, so 1.23456 m in
                    // a meters display becomes "1.235".
                    m_grid.Rows.Add(FromMeters(p.X).ToString("0.###"), FromMeters(p.Y).ToString("0.###"));
                }
            }
            m_isModified = false;
            m_loading = false;
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores the CellValueChanged the grid raises for rows added by LoadPoints.
            if (m_loading)
            {
                return;
            }
            m_isModified = true;
            if (CellValueChanged != null)
            {
                // Re-raised with this control as sender, so listeners need not know about the
                // inner grid.
                CellValueChanged(this, EventArgs.Empty);
            }
        }
    }
}
