namespace Telnovex.UI
{
	partial class MGDDataDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( MGDDataDialog ) );
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.readingNumberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.timestampDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.flowDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.velocityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.levelDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.secondaryLevelDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.WaterTemperature = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.voltageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.BIT = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.mGDDataReadingBindingSource = new System.Windows.Forms.BindingSource( this.components );
			this.closeButton = new System.Windows.Forms.Button();
			this.Pego1 = new Gigasoft.ProEssentials.Pego();
			this.Pego2 = new Gigasoft.ProEssentials.Pesgo();
			this.VelocityVector = new Gigasoft.ProEssentials.Pesgo();
			this.Correlation = new Gigasoft.ProEssentials.Pesgo();
			this.Amplitude = new Gigasoft.ProEssentials.Pesgo();
			( (System.ComponentModel.ISupportInitialize)( this.dataGridView ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.mGDDataReadingBindingSource ) ).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToDeleteRows = false;
			resources.ApplyResources( this.dataGridView, "dataGridView" );
			this.dataGridView.AutoGenerateColumns = false;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.readingNumberDataGridViewTextBoxColumn,
            this.timestampDataGridViewTextBoxColumn,
            this.flowDataGridViewTextBoxColumn,
            this.velocityDataGridViewTextBoxColumn,
            this.levelDataGridViewTextBoxColumn,
            this.secondaryLevelDataGridViewTextBoxColumn,
            this.WaterTemperature,
            this.voltageDataGridViewTextBoxColumn,
            this.BIT} );
			this.dataGridView.DataSource = this.mGDDataReadingBindingSource;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler( this.OnRowAdded );
			// 
			// readingNumberDataGridViewTextBoxColumn
			// 
			this.readingNumberDataGridViewTextBoxColumn.DataPropertyName = "ReadingNumber";
			resources.ApplyResources( this.readingNumberDataGridViewTextBoxColumn, "readingNumberDataGridViewTextBoxColumn" );
			this.readingNumberDataGridViewTextBoxColumn.Name = "readingNumberDataGridViewTextBoxColumn";
			this.readingNumberDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// timestampDataGridViewTextBoxColumn
			// 
			this.timestampDataGridViewTextBoxColumn.DataPropertyName = "Timestamp";
			dataGridViewCellStyle1.Format = "G";
			dataGridViewCellStyle1.NullValue = null;
			this.timestampDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
			resources.ApplyResources( this.timestampDataGridViewTextBoxColumn, "timestampDataGridViewTextBoxColumn" );
			this.timestampDataGridViewTextBoxColumn.Name = "timestampDataGridViewTextBoxColumn";
			this.timestampDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// flowDataGridViewTextBoxColumn
			// 
			this.flowDataGridViewTextBoxColumn.DataPropertyName = "Flow";
			resources.ApplyResources( this.flowDataGridViewTextBoxColumn, "flowDataGridViewTextBoxColumn" );
			this.flowDataGridViewTextBoxColumn.Name = "flowDataGridViewTextBoxColumn";
			this.flowDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// velocityDataGridViewTextBoxColumn
			// 
			this.velocityDataGridViewTextBoxColumn.DataPropertyName = "Velocity";
			resources.ApplyResources( this.velocityDataGridViewTextBoxColumn, "velocityDataGridViewTextBoxColumn" );
			this.velocityDataGridViewTextBoxColumn.Name = "velocityDataGridViewTextBoxColumn";
			this.velocityDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// levelDataGridViewTextBoxColumn
			// 
			this.levelDataGridViewTextBoxColumn.DataPropertyName = "Level";
			resources.ApplyResources( this.levelDataGridViewTextBoxColumn, "levelDataGridViewTextBoxColumn" );
			this.levelDataGridViewTextBoxColumn.Name = "levelDataGridViewTextBoxColumn";
			this.levelDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// secondaryLevelDataGridViewTextBoxColumn
			// 
			this.secondaryLevelDataGridViewTextBoxColumn.DataPropertyName = "SecondaryLevel";
			resources.ApplyResources( this.secondaryLevelDataGridViewTextBoxColumn, "secondaryLevelDataGridViewTextBoxColumn" );
			this.secondaryLevelDataGridViewTextBoxColumn.Name = "secondaryLevelDataGridViewTextBoxColumn";
			this.secondaryLevelDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// WaterTemperature
			// 
			this.WaterTemperature.DataPropertyName = "WaterTemperature";
			resources.ApplyResources( this.WaterTemperature, "WaterTemperature" );
			this.WaterTemperature.Name = "WaterTemperature";
			this.WaterTemperature.ReadOnly = true;
			// 
			// voltageDataGridViewTextBoxColumn
			// 
			this.voltageDataGridViewTextBoxColumn.DataPropertyName = "Voltage";
			resources.ApplyResources( this.voltageDataGridViewTextBoxColumn, "voltageDataGridViewTextBoxColumn" );
			this.voltageDataGridViewTextBoxColumn.Name = "voltageDataGridViewTextBoxColumn";
			this.voltageDataGridViewTextBoxColumn.ReadOnly = true;
			// 
			// BIT
			// 
			this.BIT.DataPropertyName = "BIT";
			resources.ApplyResources( this.BIT, "BIT" );
			this.BIT.Name = "BIT";
			this.BIT.ReadOnly = true;
			// 
			// mGDDataReadingBindingSource
			// 
			this.mGDDataReadingBindingSource.DataSource = typeof( Telnovex.NORVIVOIntegration.NORVIVODataReading );
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources( this.closeButton, "closeButton" );
			this.closeButton.Name = "closeButton";
			this.closeButton.UseVisualStyleBackColor = true;
			// 
			// Pego1
			// 
			resources.ApplyResources( this.Pego1, "Pego1" );
			this.Pego1.Name = "Pego1";
			// 
			// Pego2
			// 
			resources.ApplyResources( this.Pego2, "Pego2" );
			this.Pego2.Name = "Pego2";
			// 
			// VelocityVector
			// 
			resources.ApplyResources( this.VelocityVector, "VelocityVector" );
			this.VelocityVector.Name = "VelocityVector";
			// 
			// Correlation
			// 
			resources.ApplyResources( this.Correlation, "Correlation" );
			this.Correlation.Name = "Correlation";
			// 
			// Amplitude
			// 
			resources.ApplyResources( this.Amplitude, "Amplitude" );
			this.Amplitude.Name = "Amplitude";
			// 
			// MGDDataDialog
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.Amplitude );
			this.Controls.Add( this.Correlation );
			this.Controls.Add( this.VelocityVector );
			this.Controls.Add( this.Pego2 );
			this.Controls.Add( this.Pego1 );
			this.Controls.Add( this.closeButton );
			this.Controls.Add( this.dataGridView );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MGDDataDialog";
			this.ShowInTaskbar = false;
			( (System.ComponentModel.ISupportInitialize)( this.dataGridView ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.mGDDataReadingBindingSource ) ).EndInit();
			this.ResumeLayout( false );

		}

		#endregion

		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.BindingSource mGDDataReadingBindingSource;
		private Gigasoft.ProEssentials.Pego Pego1;
		private System.Windows.Forms.DataGridViewTextBoxColumn readingNumberDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn timestampDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn flowDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn velocityDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn levelDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn secondaryLevelDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn WaterTemperature;
		private System.Windows.Forms.DataGridViewTextBoxColumn voltageDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn BIT;
		private Gigasoft.ProEssentials.Pesgo Pego2;
		private Gigasoft.ProEssentials.Pesgo VelocityVector;
		private Gigasoft.ProEssentials.Pesgo Correlation;
		private Gigasoft.ProEssentials.Pesgo Amplitude;
	}
}
