/*
 * A Windows Forms window that shows command and IAM counters from an INetStatusModel. Assigning
 * Model subscribes OnModelUpdated to the model's ModelUpdated event, and each time that event is
 * raised the handler copies eight counters into value labels, first switching to the window's
 * thread if needed. InitializeComponent builds the labels and group boxes and takes their layout
 * and text from resources.
 */
using System.Windows.Forms;

namespace Telnovex.UI
{
	public class OmegaNetComDialog : Form
	{
		/// <summary>
		/// Stays null until Model is assigned; the setter subscribes only to a non-null model.
		/// </summary>
		private INetStatusModel m_model = null;

		private System.ComponentModel.IContainer components;
		private Label completedValueLabel;
		private Label initiatedValueLabel;
		private Label sentValueLabel;
		private Label totalRetriesValueLabel;
		private Label corruptedValueLabel;
		private Label recievedValueLabel;
		private Label errorValueLabel;
		private Label unsolicitedValueLabel;
		private Label connectionQualityValueLabel;
				
		public OmegaNetComDialog()
		{
			InitializeComponent();
		}

		public INetStatusModel Model
		{
			get
			{
				return m_model;
			}

			set
			{
				// Unhook OnModelUpdated from the outgoing model so it stops refreshing this
				// window, and hook it to the new one. On the first assignment there is nothing to unhook.
				if (m_model != null)
				{
					m_model.ModelUpdated -= OnModelUpdated;
				}
				m_model = value;
				if (m_model != null) m_model.ModelUpdated += OnModelUpdated;
			}
		}

		public void OnModelUpdated()
		{
			// Invoke is synchronous, so the thread raising ModelUpdated waits until the labels are
			// refreshed.
			if (InvokeRequired)
			{
				// If on the wrong thread, use Invoke to call our method on the window's thread and return.
				Invoke(new ModelUpdatedHandler(OnModelUpdated));
				return;
			} 

			initiatedValueLabel.Text = m_model.CommandsInitiated.ToString();
			totalRetriesValueLabel.Text = m_model.CommandsRetried.ToString();
			completedValueLabel.Text = m_model.CommandsComplete.ToString();
			sentValueLabel.Text = m_model.IAMsSent.ToString();
			errorValueLabel.Text = m_model.ErrorIAMs.ToString();
			recievedValueLabel.Text = m_model.IAMsReceived.ToString();
			corruptedValueLabel.Text = m_model.CorruptIAMsReceived.ToString();
			unsolicitedValueLabel.Text = m_model.UnsolicitedIAMsRecieved.ToString();			
		}
		
		protected override void Dispose(bool disposing)
		{
			// Child controls are disposed through the base Form; components holds only
			// designer-added components.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OmegaNetComDialog));
			this.completedValueLabel = new System.Windows.Forms.Label();
			this.totalRetriesValueLabel = new System.Windows.Forms.Label();
			this.initiatedValueLabel = new System.Windows.Forms.Label();
			this.sentValueLabel = new System.Windows.Forms.Label();
			this.errorValueLabel = new System.Windows.Forms.Label();
			this.unsolicitedValueLabel = new System.Windows.Forms.Label();
			this.corruptedValueLabel = new System.Windows.Forms.Label();
			this.recievedValueLabel = new System.Windows.Forms.Label();
			this.connectionQualityValueLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.GroupBox commandsGroupBox = new System.Windows.Forms.GroupBox();
			System.Windows.Forms.Label totalRetriesLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label completedLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label InitiatedLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.GroupBox outgoingIAMsGroupBox = new System.Windows.Forms.GroupBox();
			System.Windows.Forms.Label errorLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label sentLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.GroupBox incomingIAMsGroupBox = new System.Windows.Forms.GroupBox();
			System.Windows.Forms.Label unsolicitedLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label corruptedLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label recievedLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.Label connectionQualityLabel = new System.Windows.Forms.Label();
			commandsGroupBox.SuspendLayout();
			outgoingIAMsGroupBox.SuspendLayout();
			incomingIAMsGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// commandsGroupBox
			// 
			commandsGroupBox.Controls.Add(this.completedValueLabel);
			commandsGroupBox.Controls.Add(this.totalRetriesValueLabel);
			commandsGroupBox.Controls.Add(this.initiatedValueLabel);
			commandsGroupBox.Controls.Add(totalRetriesLabel);
			commandsGroupBox.Controls.Add(completedLabel);
			commandsGroupBox.Controls.Add(InitiatedLabel);
			resources.ApplyResources(commandsGroupBox, "commandsGroupBox");
			commandsGroupBox.Name = "commandsGroupBox";
			commandsGroupBox.TabStop = false;
			// 
			// completedValueLabel
			// 
			resources.ApplyResources(this.completedValueLabel, "completedValueLabel");
			this.completedValueLabel.Name = "completedValueLabel";
			// 
			// totalRetriesValueLabel
			// 
			resources.ApplyResources(this.totalRetriesValueLabel, "totalRetriesValueLabel");
			this.totalRetriesValueLabel.Name = "totalRetriesValueLabel";
			// 
			// initiatedValueLabel
			// 
			resources.ApplyResources(this.initiatedValueLabel, "initiatedValueLabel");
			this.initiatedValueLabel.Name = "initiatedValueLabel";
			// 
			// totalRetriesLabel
			// 
			resources.ApplyResources(totalRetriesLabel, "totalRetriesLabel");
			totalRetriesLabel.Name = "totalRetriesLabel";
			// 
			// completedLabel
			// 
			resources.ApplyResources(completedLabel, "completedLabel");
			completedLabel.Name = "completedLabel";
			// 
			// InitiatedLabel
			// 
			resources.ApplyResources(InitiatedLabel, "InitiatedLabel");
			InitiatedLabel.Name = "InitiatedLabel";
			// 
			// outgoingIAMsGroupBox
			// 
			outgoingIAMsGroupBox.Controls.Add(this.sentValueLabel);
			outgoingIAMsGroupBox.Controls.Add(errorLabel);
			outgoingIAMsGroupBox.Controls.Add(this.errorValueLabel);
			outgoingIAMsGroupBox.Controls.Add(sentLabel);
			resources.ApplyResources(outgoingIAMsGroupBox, "outgoingIAMsGroupBox");
			outgoingIAMsGroupBox.Name = "outgoingIAMsGroupBox";
			outgoingIAMsGroupBox.TabStop = false;
			// 
			// sentValueLabel
			// 
			resources.ApplyResources(this.sentValueLabel, "sentValueLabel");
			this.sentValueLabel.Name = "sentValueLabel";
			// 
			// errorLabel
			// 
			resources.ApplyResources(errorLabel, "errorLabel");
			errorLabel.Name = "errorLabel";
			// 
			// errorValueLabel
			// 
			resources.ApplyResources(this.errorValueLabel, "errorValueLabel");
			this.errorValueLabel.Name = "errorValueLabel";
			// 
			// sentLabel
			// 
			resources.ApplyResources(sentLabel, "sentLabel");
			sentLabel.Name = "sentLabel";
			// 
			// incomingIAMsGroupBox
			// 
			incomingIAMsGroupBox.Controls.Add(this.unsolicitedValueLabel);
			incomingIAMsGroupBox.Controls.Add(this.corruptedValueLabel);
			incomingIAMsGroupBox.Controls.Add(this.recievedValueLabel);
			incomingIAMsGroupBox.Controls.Add(unsolicitedLabel);
			incomingIAMsGroupBox.Controls.Add(corruptedLabel);
			incomingIAMsGroupBox.Controls.Add(recievedLabel);
			resources.ApplyResources(incomingIAMsGroupBox, "incomingIAMsGroupBox");
			incomingIAMsGroupBox.Name = "incomingIAMsGroupBox";
			incomingIAMsGroupBox.TabStop = false;
			// 
			// unsolicitedValueLabel
			// 
			resources.ApplyResources(this.unsolicitedValueLabel, "unsolicitedValueLabel");
			this.unsolicitedValueLabel.Name = "unsolicitedValueLabel";
			// 
			// corruptedValueLabel
			// 
			resources.ApplyResources(this.corruptedValueLabel, "corruptedValueLabel");
			this.corruptedValueLabel.Name = "corruptedValueLabel";
			// 
			// recievedValueLabel
			// 
			resources.ApplyResources(this.recievedValueLabel, "recievedValueLabel");
			this.recievedValueLabel.Name = "recievedValueLabel";
			// 
			// unsolicitedLabel
			// 
			resources.ApplyResources(unsolicitedLabel, "unsolicitedLabel");
			unsolicitedLabel.Name = "unsolicitedLabel";
			// 
			// corruptedLabel
			// 
			resources.ApplyResources(corruptedLabel, "corruptedLabel");
			corruptedLabel.Name = "corruptedLabel";
			// 
			// recievedLabel
			// 
			resources.ApplyResources(recievedLabel, "recievedLabel");
			recievedLabel.Name = "recievedLabel";
			// 
			// connectionQualityLabel
			// 
			resources.ApplyResources(connectionQualityLabel, "connectionQualityLabel");
			connectionQualityLabel.Name = "connectionQualityLabel";
			// 
			// connectionQualityValueLabel
			// 
			resources.ApplyResources(this.connectionQualityValueLabel, "connectionQualityValueLabel");
			this.connectionQualityValueLabel.Name = "connectionQualityValueLabel";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.connectionQualityValueLabel);
			this.Controls.Add(connectionQualityLabel);
			this.Controls.Add(incomingIAMsGroupBox);
			this.Controls.Add(outgoingIAMsGroupBox);
			this.Controls.Add(commandsGroupBox);
			this.Name = "OmegaNetComDialog";
			commandsGroupBox.ResumeLayout(false);
			commandsGroupBox.PerformLayout();
			outgoingIAMsGroupBox.ResumeLayout(false);
			outgoingIAMsGroupBox.PerformLayout();
			incomingIAMsGroupBox.ResumeLayout(false);
			incomingIAMsGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}		
	}
}
