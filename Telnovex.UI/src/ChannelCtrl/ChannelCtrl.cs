/*
 * Lets the user pick a channel shape from a drop-down and shows the matching editor panel inside
 * channelPanel, swapping it whenever the selection changes. The circle, elliptical, rectangular
 * and trapezoidal panels share one UnitConversionBindingSource, whose DataSource is the
 * MGDConfiguration. The multi-point panel is handed that configuration and the units map directly
 * instead. Modification state, apply and revert combine the multi-point panel with the binding
 * source, so callers treat the whole control as one editable unit. Changing the type raises
 * ChannelTypeChanged, and cell edits in the multi-point panel are forwarded as ValueChanged.
 */
namespace Telnovex.UI.ChannelCtrl
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Telnovex.MGDIntegration;
    using Telnovex.UI;
    using FLResources;

    /// <summary>
    ///   Control for a Channel
    /// </summary>
    public partial class ChannelCtrl : UserControl
    {
        #region Member Data

        /* The map of user options to images */
        private Dictionary<ChannelType, Bitmap> m_bitmapMap = new Dictionary<ChannelType, Bitmap>();

        /* The available panels */
        private CircleChannelCtrl m_circleChannelCtrl = new CircleChannelCtrl();
        /// <summary>
        /// Every panel is created once and kept for the control's lifetime, so switching types
        /// never loses a panel's state.
        /// </summary>
        private EllipticalChannelCtrl m_ellipticalChannelCtrl = new EllipticalChannelCtrl();
        private MultiPointChannelCtrl m_multiPointChannelCtrl = new MultiPointChannelCtrl();
        private RectangularChannelCtrl m_rectangularChannelCtrl = new RectangularChannelCtrl();
        private TrapezoidalChannelCtrl m_trapezoidalChannelCtrl = new TrapezoidalChannelCtrl();

        /* The panel currently being displayed */
        private UserControl m_displayedControl = null;

        /// <summary>
        /// This initializer's instance is replaced in Init, and again by either constructor that
        /// takes a binding source or by the BindingSource setter.
        /// </summary>
        UnitConversionBindingSource m_unitConversionBindingSource= new UnitConversionBindingSource();
        MGDConfiguration m_configuration = null;

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Constructor - Initializes the Channel Control
        /// </summary>
        /// <returns>None</returns>
        public ChannelCtrl()
        {
            InitializeComponent();
            // Init runs after InitializeComponent because it fills typeComboBox and selects a
            // value, which fires the handler that adds a panel to channelPanel.
            Init();
        }

        /// <summary>
        /// Constructor - Initializes the Channel Control with the given binding source
        /// </summary>
        /// <param name="bindingSource">Binding Source</param>
        public ChannelCtrl(UnitConversionBindingSource bindingSource)
            : this()
        {
            // The chained this() has already run Init, which created its own binding source, so
            // this assignment replaces it. Only this path calls SetBindingSource; with the default
            // constructor the shape panels get no binding source until BindingSource is set.
            m_unitConversionBindingSource = bindingSource;
            SetBindingSource(m_unitConversionBindingSource);
        }

        #endregion

        #region Public Properties

        ///<summary>
        /// The Channel Type
        ///</summary>
        public ChannelType ChannelType
        {
            // Unboxes SelectedValue, which throws if nothing is selected because a null cannot be
            // cast to the enum.
            get { return (ChannelType)this.typeComboBox.SelectedValue; }
            set { this.typeComboBox.SelectedValue = value; }
        }

        ///<summary>
        /// The Bitmap associated with this channel type
        ///</summary>
        public Bitmap ChannelBitmap
        {
            // Multi-point has no picture, so it yields the blank 10x10 bitmap created in Init.
            get { return m_bitmapMap[ChannelType]; }
        }

        ///<summary>
        /// The MGD Configuration
        ///</summary>
        public MGDConfiguration Configuration
        {
            get { return m_configuration; }
            set
            {
                // Enabled is changed only on a transition between null and non-null. For example,
                // replacing one configuration with another leaves Enabled as it was.
                if ((value != null) && (m_configuration == null))
                {
                    Enabled = true;  
                }
                else if ((value == null) && (m_configuration != null))
                {
                    Enabled = false;
                }

               

                m_configuration = value;
                // Rebinding the shared source updates all four shape panels at once. The
                // multi-point panel does not use it, so it must be given the configuration
                // separately on the next line.
                m_unitConversionBindingSource.DataSource = m_configuration;
                m_multiPointChannelCtrl.Configuration = m_configuration;
            }
        }

        public LorsaNor.DisplayUnitsMap UnitsMap
        {
            get { return m_unitConversionBindingSource.UnitsMap; }
            set 
            { 
                // The multi-point panel keeps its own units map, so the value is passed on both
                // here and to it.
                m_unitConversionBindingSource.UnitsMap = value;

                if (m_multiPointChannelCtrl != null)
                {
                    m_multiPointChannelCtrl.UnitsMap = value;
                }
            }
        }

        public UnitConversionBindingSource BindingSource
        {
            get { return m_unitConversionBindingSource; }
            set
            {
                m_unitConversionBindingSource = value;

                // propogate
                SetBindingSource(m_unitConversionBindingSource);
            }
        }

        public bool IsModified
        {
            // True if either part has unapplied edits. The shape panels' edits are reflected
            // through the shared binding source.
            get { return m_multiPointChannelCtrl.IsModified || m_unitConversionBindingSource.IsModified; }
        }

        #endregion

        #region Public Events
        ///<summary>
        /// Event when user changes channel type selection
        ///</summary>
        public event EventHandler ChannelTypeChanged;
        public event EventHandler ValueChanged;
        #endregion 

        #region Public Methods
        /// <summary>
        /// Revert changes to the control and underlying datasource
        /// </summary>
        public void RevertChanges()
        {
            // Each part is reverted only if it reports a change, so an unmodified part is left
            // alone.
            if (m_multiPointChannelCtrl.IsModified)
            {
                m_multiPointChannelCtrl.RevertChanges();
            }
            if (m_unitConversionBindingSource.IsModified)
            {
                m_unitConversionBindingSource.RevertChanges();
            }
              
        }

                /// <summary>
        /// Apply changes to underlying datasource
        /// </summary>
        public void ApplyChanges()
        {
            // This mirrors RevertChanges, with each part applied independently.
            if (m_multiPointChannelCtrl.IsModified)
            {
                m_multiPointChannelCtrl.ApplyChanges();
            }
            if (m_unitConversionBindingSource.IsModified)
            {
                m_unitConversionBindingSource.ApplyChanges();
            }
        }
        #endregion 

        #region Private Methods

        /// <summary>
        /// Initializes the Channel Control based on UI
        /// </summary>
        /// <returns>None</returns>
        private void Init()
        {
            // initialize combobox
            GenerateComboBoxEntries();
            // Forces Circular as the starting selection so a panel is shown as soon as the control
            // is built.
            this.typeComboBox.SelectedValue = ChannelType.Circular;

            m_unitConversionBindingSource = new UnitConversionBindingSource();


            // Only multi-point cell edits are forwarded as ValueChanged. Edits in the other panels
            // do not raise it.
            m_multiPointChannelCtrl.CellValueChanged += new EventHandler(OnMultiPointCellValueChanged);


            /* Set bitmap references */
            m_bitmapMap[ChannelType.Circular] = global::ChannelCtrl.Resources.BitmapResources.CircularChannel;
            // CustomElliptical gets a bitmap and a panel even though the drop-down does not list
            // it.
            m_bitmapMap[ChannelType.CustomElliptical] = global::ChannelCtrl.Resources.BitmapResources.EllipticalChannel;
            m_bitmapMap[ChannelType.Rectangular] = global::ChannelCtrl.Resources.BitmapResources.RectangularChannel;
            m_bitmapMap[ChannelType.Trapezoidal] = global::ChannelCtrl.Resources.BitmapResources.TrapizoidalChannel;
            m_bitmapMap[ChannelType.MultiPoint] = new Bitmap(10, 10);
        }

        /// <summary>
        /// Generates all combobox entries for this control
        /// </summary>
        /// <returns>None</returns>
        private void GenerateComboBoxEntries()
        {
            // These are set before DataSource so that SelectedValue returns the ChannelType rather
            // than the entry object. The casts in the handler and in ChannelType depend on this.
            this.typeComboBox.DisplayMember = "Text";
            this.typeComboBox.ValueMember = "Value";
            ComboBoxEntry<ChannelType>[] entries =
            {
                new ComboBoxEntry<ChannelType>("Circular", ChannelType.Circular),
                new ComboBoxEntry<ChannelType>("Rectangular", ChannelType.Rectangular),
                new ComboBoxEntry<ChannelType>("Trapezoidal", ChannelType.Trapezoidal),
                new ComboBoxEntry<ChannelType>("Multi-point", ChannelType.MultiPoint)
            };

            this.typeComboBox.DataSource = entries; 
        }

        /// <summary>
        /// Shows the given data control and hides the current one.
        /// </summary>
        /// <param name="control">
        /// Control to Show
        /// </param>
        /// <returns>None</returns>
        private void ShowPanel(UserControl control)
        {
            /* First hide the current window */
            if (m_displayedControl != null)
            {
                // The old panel is only detached, not disposed, because it stays in a field and is
                // reused.
                this.channelPanel.Controls.Remove(m_displayedControl);
            }

            // The field is recorded even when control is null, so ShowPanel(null) empties
            // channelPanel.
            m_displayedControl = control;

            /* Now show the given window */
            if (control != null)
            {
                this.channelPanel.Controls.Add(control);
                // This keeps the new panel above any other child of channelPanel, such as one left
                // by the designer layout.
                control.BringToFront();
            }
        }

        /// <summary>
        /// Set BindingSource
        /// </summary>
        /// <param name="bindingSource">New Binding Source Value</param>
        /// <returns>None</returns>
        private void SetBindingSource(UnitConversionBindingSource bindingSource)
        {
            m_circleChannelCtrl.BindingSource = bindingSource;
            m_ellipticalChannelCtrl.BindingSource = bindingSource;
            m_rectangularChannelCtrl.BindingSource = bindingSource;
            m_trapezoidalChannelCtrl.BindingSource = bindingSource;
            // The multi-point panel gets null here when the binding source's DataSource is not an
            // MGDConfiguration.
            m_multiPointChannelCtrl.Configuration = bindingSource.DataSource as MGDConfiguration;
        }
        #endregion 

        /// <summary>
        /// event that shows the configuration panel matching the selected channel type
        /// </summary>
        /// <returns>None</returns>
        private void OnTypeComboBoxSelectedValueChanged(object sender, EventArgs e)
        {
            // This can be null while the list is being rebound. In that case no panel changes and
            // no event is raised.
            if (this.typeComboBox.SelectedValue == null)
            {
                return;
            }

            ChannelType channelType = (ChannelType)this.typeComboBox.SelectedValue;

            /* Show the configuration panel for this ctrl */
            switch (channelType)
            {
                case ChannelType.Circular:
                    {
                        ShowPanel(m_circleChannelCtrl);
                        break;
                    }
                case ChannelType.Rectangular:
                    {
                        ShowPanel(m_rectangularChannelCtrl);
                        break;
                    }
                case ChannelType.Trapezoidal:
                    {
                        ShowPanel(m_trapezoidalChannelCtrl);
                        break;
                    }
                case ChannelType.MultiPoint: // custom
                    {
                        ShowPanel(m_multiPointChannelCtrl);
                        break;
                    }
                case ChannelType.CustomElliptical:
                    {
                        ShowPanel(m_ellipticalChannelCtrl);
                        break;
                    }
            }

            // The event is raised after the panel swap, so subscribers that read ChannelType or
            // ChannelBitmap see the new selection.
            if (ChannelTypeChanged != null)
            {
                ChannelTypeChanged(this, new EventArgs());
            }
        }

        private void OnMultiPointCellValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

    }
}
