/*
 * Edits the dimensions of a trapezoidal channel by binding six numeric text boxes two-way to
 * properties on a UnitConversionBindingSource, with six labels beside them showing each value's
 * unit text. Assigning BindingSource rebuilds every binding, and each text box binding is passed
 * to an error helper that is created once in the constructor. The constructor must run
 * InitializeComponent before Init, because Init wraps text boxes that InitializeComponent creates.
 * The helper must also exist before any binding is hooked up.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CMLib;

namespace Telnovex.UI.ChannelCtrl
{
    public class TrapezoidalChannelCtrl : UserControl
    {
        /// <summary>
        /// Source that every field binds to; it stays null until the BindingSource setter runs.
        /// </summary>
        private UnitConversionBindingSource m_bindingSource;
        /// <summary>
        /// Created with this control in Init; it receives every text box binding through
        /// HookUpBinding.
        /// </summary>
        private UnitConversionBindingSourceErrorHelper m_bindingSourceHelper;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox h1TextBox;
        private System.Windows.Forms.TextBox w1TextBox;
        private System.Windows.Forms.TextBox h2TextBox;
        private System.Windows.Forms.TextBox w2TextBox;
        private System.Windows.Forms.TextBox h3TextBox;
        private System.Windows.Forms.Label h1UnitsLabel;
        private System.Windows.Forms.Label w1UnitsLabel;
        private System.Windows.Forms.Label h2UnitsLabel;
        private System.Windows.Forms.Label w2UnitsLabel;
        private System.Windows.Forms.Label h3UnitsLabel;
        private System.Windows.Forms.Label w4UnitsLabel;
        private System.Windows.Forms.TextBox w4TextBox;
        private System.Windows.Forms.ErrorProvider errorProvider;

        //=========================================================================
        // Constructor.
        //=========================================================================
        public TrapezoidalChannelCtrl()
        {
            InitializeComponent();
            Init();
        }

        public UnitConversionBindingSource BindingSource
        {
            get
            {
                return m_bindingSource;
            }
            set
            {
                m_bindingSource = value;
                // The flow-rate pages assign it again with each configuration, so SetupBindings
                // first drops the bindings of an earlier assignment.
                SetupBindings(m_bindingSource);
            }
        }

        /// <summary>
        /// Runs once, after the designer has created the fields.
        /// </summary>
        private void Init()
        {
            m_bindingSourceHelper = new UnitConversionBindingSourceErrorHelper(this);

            NumericTextboxAdapter.Adapt(w1TextBox);
            NumericTextboxAdapter.Adapt(h2TextBox);
            NumericTextboxAdapter.Adapt(w2TextBox);
            NumericTextboxAdapter.Adapt(h3TextBox);
            NumericTextboxAdapter.Adapt(w4TextBox);
        }

        /// <summary>
        /// Text boxes use formatting with the format "0.###", so a value of 2.34567 shows as 2.346
        /// and 3.0 shows as 3. They write back to the source on each property change, and a null
        /// source value maps to 0d.
        /// </summary>
        private void SetupBindings(UnitConversionBindingSource bindingSource)
        {
            // Clears the bindings of every direct child, including the caption labels. Without
            // this, a second assignment would add another "Text" binding to the same control,
            // which the bindings collection rejects.
            foreach (Control control in Controls)
                control.DataBindings.Clear();

            // Height 1
            HookUpBinding(h1TextBox.DataBindings.Add("Text", bindingSource, "TrapHeight1", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));
            // Unit labels are display-only: they use no formatting and DataSourceUpdateMode.Never,
            // so label text never flows back to the source, and they are not passed to
            // HookUpBinding.
            h1UnitsLabel.DataBindings.Add("Text", bindingSource, "TrapHeight1UnitsText", false, DataSourceUpdateMode.Never);

            // Width 1
            HookUpBinding(w1TextBox.DataBindings.Add("Text", bindingSource, "TrapWidth1", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));
            w1UnitsLabel.DataBindings.Add("Text", bindingSource, "TrapWidth1UnitsText", false, DataSourceUpdateMode.Never);

            // Height 2
            HookUpBinding(h2TextBox.DataBindings.Add("Text", bindingSource, "TrapHeight2", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));
            h2UnitsLabel.DataBindings.Add("Text", bindingSource, "TrapHeight2UnitsText", false, DataSourceUpdateMode.Never);

            // Width 2
            HookUpBinding(w2TextBox.DataBindings.Add("Text", bindingSource, "TrapWidth2", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));
            w2UnitsLabel.DataBindings.Add("Text", bindingSource, "TrapWidth2UnitsText", false, DataSourceUpdateMode.Never);

            // Height 3
            HookUpBinding(h3TextBox.DataBindings.Add("Text", bindingSource, "TrapHeight3", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));
            h3UnitsLabel.DataBindings.Add("Text", bindingSource, "TrapHeight3UnitsText", false, DataSourceUpdateMode.Never);

            // Width 4
            HookUpBinding(w4TextBox.DataBindings.Add("Text", bindingSource, "TrapWidth4", true, DataSourceUpdateMode.OnPropertyChanged, 0d, "0.###"));
            w4UnitsLabel.DataBindings.Add("Text", bindingSource, "TrapWidth4UnitsText", false, DataSourceUpdateMode.Never);
        }

        // ============================================================================

        private void HookUpBinding(Binding binding)
        {
            m_bindingSourceHelper.AttachBindingHandler(binding);
        }

        /// <summary>
        /// components owns the ErrorProvider, so disposing it also releases that provider.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Positions and texts come from the resource file, and the six caption
        /// labels are locals held only by the Controls collection.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrapezoidalChannelCtrl));
            this.h1TextBox = new System.Windows.Forms.TextBox();
            this.w1TextBox = new System.Windows.Forms.TextBox();
            this.h2TextBox = new System.Windows.Forms.TextBox();
            this.w2TextBox = new System.Windows.Forms.TextBox();
            this.h3TextBox = new System.Windows.Forms.TextBox();
            this.h1UnitsLabel = new System.Windows.Forms.Label();
            this.w1UnitsLabel = new System.Windows.Forms.Label();
            this.h2UnitsLabel = new System.Windows.Forms.Label();
            this.w2UnitsLabel = new System.Windows.Forms.Label();
            this.h3UnitsLabel = new System.Windows.Forms.Label();
            this.w4UnitsLabel = new System.Windows.Forms.Label();
            this.w4TextBox = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            System.Windows.Forms.Label h1Label = new System.Windows.Forms.Label();
            System.Windows.Forms.Label w1Label = new System.Windows.Forms.Label();
            System.Windows.Forms.Label h2Label = new System.Windows.Forms.Label();
            System.Windows.Forms.Label w2Label = new System.Windows.Forms.Label();
            System.Windows.Forms.Label h3Label = new System.Windows.Forms.Label();
            System.Windows.Forms.Label w4Label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // h1
            // 
            resources.ApplyResources(h1Label, "h1");
            h1Label.Name = "h1";
            // 
            // w1
            // 
            resources.ApplyResources(w1Label, "w1");
            w1Label.Name = "w1";
            // 
            // h2
            // 
            resources.ApplyResources(h2Label, "h2");
            h2Label.Name = "h2";
            // 
            // w2
            // 
            resources.ApplyResources(w2Label, "w2");
            w2Label.Name = "w2";
            // 
            // h3
            // 
            resources.ApplyResources(h3Label, "h3");
            h3Label.Name = "h3";
            // 
            // w4
            // 
            resources.ApplyResources(w4Label, "w4");
            w4Label.Name = "w4";
            // 
            // h1TextBox
            // 
            resources.ApplyResources(this.h1TextBox, "h1TextBox");
            this.h1TextBox.Name = "h1TextBox";
            // 
            // w1TextBox
            // 
            resources.ApplyResources(this.w1TextBox, "w1TextBox");
            this.w1TextBox.Name = "w1TextBox";
            // 
            // h2TextBox
            // 
            resources.ApplyResources(this.h2TextBox, "h2TextBox");
            this.h2TextBox.Name = "h2TextBox";
            // 
            // w2TextBox
            // 
            resources.ApplyResources(this.w2TextBox, "w2TextBox");
            this.w2TextBox.Name = "w2TextBox";
            // 
            // h3TextBox
            // 
            resources.ApplyResources(this.h3TextBox, "h3TextBox");
            this.h3TextBox.Name = "h3TextBox";
            // 
            // h1UnitsLabel
            // 
            resources.ApplyResources(this.h1UnitsLabel, "h1UnitsLabel");
            this.h1UnitsLabel.Name = "h1UnitsLabel";
            // 
            // w1UnitsLabel
            // 
            resources.ApplyResources(this.w1UnitsLabel, "w1UnitsLabel");
            this.w1UnitsLabel.Name = "w1UnitsLabel";
            // 
            // h2UnitsLabel
            // 
            resources.ApplyResources(this.h2UnitsLabel, "h2UnitsLabel");
            this.h2UnitsLabel.Name = "h2UnitsLabel";
            // 
            // w2UnitsLabel
            // 
            resources.ApplyResources(this.w2UnitsLabel, "w2UnitsLabel");
            this.w2UnitsLabel.Name = "w2UnitsLabel";
            // 
            // h3UnitsLabel
            // 
            resources.ApplyResources(this.h3UnitsLabel, "h3UnitsLabel");
            this.h3UnitsLabel.Name = "h3UnitsLabel";
            // 
            // w4UnitsLabel
            // 
            resources.ApplyResources(this.w4UnitsLabel, "w4UnitsLabel");
            this.w4UnitsLabel.Name = "w4UnitsLabel";
            // 
            // w4TextBox
            // 
            resources.ApplyResources(this.w4TextBox, "w4TextBox");
            this.w4TextBox.Name = "w4TextBox";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // TrapezoidalChannelCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.w4UnitsLabel);
            this.Controls.Add(this.w4TextBox);
            this.Controls.Add(w4Label);
            this.Controls.Add(this.h3UnitsLabel);
            this.Controls.Add(this.w2UnitsLabel);
            this.Controls.Add(this.h2UnitsLabel);
            this.Controls.Add(this.w1UnitsLabel);
            this.Controls.Add(this.h1UnitsLabel);
            this.Controls.Add(this.h3TextBox);
            this.Controls.Add(this.w2TextBox);
            this.Controls.Add(this.h2TextBox);
            this.Controls.Add(this.w1TextBox);
            this.Controls.Add(this.h1TextBox);
            this.Controls.Add(h3Label);
            this.Controls.Add(w2Label);
            this.Controls.Add(h2Label);
            this.Controls.Add(w1Label);
            this.Controls.Add(h1Label);
            this.Name = "TrapezoidalChannelCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
