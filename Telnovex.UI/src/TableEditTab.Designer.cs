using System;
using System.Windows.Forms;
using LorsaNor;
using TableManagement = LorsaNor.TableManagement;
using System.Collections.Generic;


namespace Telnovex.UI
{
	public class TableEditTab : System.Windows.Forms.Form
	{
	  private IDatabaseConnection conn_;
	  private IDatabaseTransaction trans_;
	  private TableEdit.TableInfo tiDataTypes_ = null;
	  private TableEdit.TableInfo tiElnonoQuantities_ = null;
	  private TableEdit.TableInfo tiGenericQuantities_ = null;
	  private TableEdit.TableInfo tiDataUnits_ = null;
	  private TableEdit.TableInfo tiDataUnitNames_ = null;

	  private TableEdit teDataTypes_ = null;
	  private TableEdit teElnonoQuantities_ = null;
	  private TableEdit teGenericQuantities_ = null;
	  private TableEdit teDataUnits_ = null;
	  private TableEdit teDataUnitNames_ = null;

	  public TableEditTab(IDatabaseConnection conn, IDatabaseTransaction trans)
        {
            conn_ = conn;
            trans_ = trans;

            // table info for DataTypes
            tiDataTypes_ = new TableEdit.TableInfo();
            tiDataTypes_.Add("ID", "ID", typeof(long), true, true, false, null, null);
            tiDataTypes_.Add("ElnonoQuantityID", "Elnono Quantity ID", typeof(long), true, false, false, 0, new TableEdit.ValidateExistsInDBField("tblElnonoQuantities", "uilElnonoQuantityID", typeof(long)));
            tiDataTypes_.Add("DataLabel", "Label", typeof(string), true, false, false, "<text>", new TableEdit.ValidateStringField());
            tiDataTypes_.Add("UnitsLabel", "Units", typeof(string), true, false, false, "<text>", new TableEdit.ValidateStringField());
            tiDataTypes_.Add("HasData", "Has a Data Set", typeof(bool), true,
                            new TableEdit.FieldInfo.CalculatedFieldDelegate(
                            delegate(IDatabaseConnection con, IDatabaseTransaction tran, Dictionary<string, object> fields)
                            {
                              ISQLCommand cmd1 = con.CreateSQLCommand("SELECT COUNT(uilDataSetID) FROM tblDataSets WHERE uiwDataTypeID = " + fields["ID"]);
                              return (Convert.ToInt64(cmd1.ExecuteScalar(tran)) != 0);
                            }));
            tiDataTypes_.Add("Type", "Type", typeof(DataTypeType), false, false, false, DataTypeType.DATA, null);
            tiDataTypes_.Add("IsPermanent", "Is Permanent", typeof(bool), false, false, true, false, null);
            tiDataTypes_.TableName = "DataTypes";
            tiDataTypes_.WindowText = "Edit Data Types";
            tiDataTypes_.GetIDDelegate =
              new TableManagement.GetIDDelegate
              (
                delegate(IDatabaseConnection con, IDatabaseTransaction tran)
                {
                  ISQLCommand cmd3 = con.CreateSQLCommand("SELECT MAX(ID) FROM DataTypes");
                  long lVal = (Convert.ToInt64(cmd3.ExecuteScalar(tran)) + 1);
                  if(lVal < 10000)
                    lVal = 10000;
                  return new TableManagement.Pair<string, string>("%ID%", lVal.ToString());
                }
              );

            // table info for Elnono Quantities
            tiElnonoQuantities_ = new TableEdit.TableInfo();
            tiElnonoQuantities_.Add("uilElnonoQuantityID", "ID", typeof(long), true, true, false, null, null);
            tiElnonoQuantities_.Add("uilGenericQuantityID", "Generic Quantity ID", typeof(long), true, false, false, 1, new TableEdit.ValidateExistsInDBField("tblGenericQuantities", "uilGenericQuantityID", typeof(long)));
            tiElnonoQuantities_.Add("sDescription", "Description", typeof(string), true, false, false, "<text>", new TableEdit.ValidateStringField());
            tiElnonoQuantities_.Add("sAbbrDescription", "Abbreviation", typeof(string), true, false, false, "<text>", new TableEdit.ValidateStringField());
            tiElnonoQuantities_.Add("IsUsed", "Is Referenced by Other Tables", typeof(bool), true,
                            new TableEdit.FieldInfo.CalculatedFieldDelegate(
                            delegate(IDatabaseConnection con, IDatabaseTransaction tran, Dictionary<string, object> fields)
                            {
                              ISQLCommand cmd1 = con.CreateSQLCommand("SELECT COUNT(ElnonoQuantityID) FROM DataTypes WHERE ElnonoQuantityID = " + fields["uilElnonoQuantityID"]);
                              return (Convert.ToInt64(cmd1.ExecuteScalar(tran)) != 0);
                            }));
            tiElnonoQuantities_.Add("IsPermanent", "Is Permanent", typeof(bool), false, false, true, false, null);
            tiElnonoQuantities_.TableName = "tblElnonoQuantities";
            tiElnonoQuantities_.WindowText = "Edit Elnono Quantities";
            tiElnonoQuantities_.GetIDDelegate =
              new TableManagement.GetIDDelegate
              (
                delegate(IDatabaseConnection con, IDatabaseTransaction tran)
                {
                  return new TableManagement.Pair<string, string>("%uilElnonoQuantityID%", "%%");
                }
              );

            // table info for generic quantities
            tiGenericQuantities_ = new TableEdit.TableInfo();
            tiGenericQuantities_.Add("uilGenericQuantityID", "Generic Quantity ID", typeof(long), true, true, false, null, new TableEdit.ValidateExistsInDBField("tblGenericQuantities", "uilGenericQuantityID", typeof(long)));
            tiGenericQuantities_.Add("sDescription", "Description", typeof(string), true, false, false, "<text>", new TableEdit.ValidateStringField());
            tiGenericQuantities_.Add("IsUsed", "Is Referenced by Other Tables", typeof(bool), true,
                            new TableEdit.FieldInfo.CalculatedFieldDelegate(
                            delegate(IDatabaseConnection con, IDatabaseTransaction tran, Dictionary<string, object> fields)
                            {
                              ISQLCommand cmd1 = con.CreateSQLCommand("SELECT COUNT(uilGenericQuantityID) FROM tblElnonoQuantities WHERE uilGenericQuantityID = " + fields["uilGenericQuantityID"]);
                              if(Convert.ToInt64(cmd1.ExecuteScalar(tran)) != 0)
                                return true;
                              ISQLCommand cmd3 = con.CreateSQLCommand("SELECT COUNT(uilGenericQuantityID) FROM tblDataUnits WHERE uilGenericQuantityID = " + fields["uilGenericQuantityID"]);
                              return (Convert.ToInt64(cmd3.ExecuteScalar(tran)) != 0);
                            }));
            tiGenericQuantities_.Add("IsPermanent", "Is Permanent", typeof(bool), false, false, true, false, null);
            tiGenericQuantities_.TableName = "tblGenericQuantities";
            tiGenericQuantities_.WindowText = "Edit Generic Quantities";
            tiGenericQuantities_.GetIDDelegate =
              new TableManagement.GetIDDelegate
              (
                delegate(IDatabaseConnection con, IDatabaseTransaction tran)
                {
                  return new TableManagement.Pair<string, string>("%uilGenericQuantityID%", "%%");
                }
              );

            // table info for data units
            tiDataUnits_ = new TableEdit.TableInfo();
            tiDataUnits_.Add("uilDataUnitID", "ID", typeof(long), true, true, false, null, null);
            tiDataUnits_.Add("uilGenericQuantityID", "Generic Quantity ID", typeof(long), true, false, false, 1, new TableEdit.ValidateExistsInDBField("tblGenericQuantities", "uilGenericQuantityID", typeof(long)));
            tiDataUnits_.Add("bStandard", "Is Standard Unit", typeof(bool), true, false, false, false, new TableEdit.ValidateRadioField("tblDataUnits", "bStandard", "uilGenericQuantityID", "Generic Quantity ID", typeof(long)));
            tiDataUnits_.Add("sUnitsName", "Units", typeof(string), true, false, false, "<text>", new TableEdit.ValidateStringField());
            tiDataUnits_.Add("sAbbrUnitsName", "Abbreviation", typeof(string), true, false, false, "<text>", new TableEdit.ValidateStringField());
            tiDataUnits_.Add("dStdUnitMultiplier", "Standard Unit Multiplier", typeof(double), true, false, false, 1.0, new TableEdit.ValidateDoubleField());
            tiDataUnits_.Add("dStdUnitOffset", "Standard Unit Offset", typeof(double), true, false, false, 0.0, new TableEdit.ValidateDoubleField());
            tiDataUnits_.Add("IsPermanent", "Is Permanent", typeof(bool), false, false, true, false, null);
            tiDataUnits_.TableName = "tblDataUnits";
            tiDataUnits_.WindowText = "Edit Data Units";
            tiDataUnits_.GetIDDelegate =
              new TableManagement.GetIDDelegate
              (
                delegate(IDatabaseConnection con, IDatabaseTransaction tran)
                {
                  return new TableManagement.Pair<string, string>("%uilDataUnitID%", "%%");
                }
              );

            // table info for data unit names
            tiDataUnitNames_ = new TableEdit.TableInfo();
            tiDataUnitNames_.Add("ID", "ID", typeof(long), true, true, false, null, null);
            tiDataUnitNames_.Add("GroupID", "Group", typeof(long), true, false, false, -1, new TableEdit.ValidateIntegerField());
            tiDataUnitNames_.Add("Name", "Name", typeof(string), true, false, false, "<text>", new TableEdit.ValidateStringField());
            tiDataUnitNames_.Add("PrimaryRepresentation", "Primary Representation", typeof(bool), true, false, false, false, new TableEdit.ValidateRadioField("DataUnitNames", "PrimaryRepresentation", "GroupID", "Group", typeof(long)));
            tiDataUnitNames_.Add("IsPermanent", "Is Permanent", typeof(bool), false, false, true, false, null);
            tiDataUnitNames_.TableName = "DataUnitNames";
            tiDataUnitNames_.WindowText = "Edit Data Unit Synonyms";
            tiDataUnitNames_.GetIDDelegate =
              new TableManagement.GetIDDelegate
              (
                delegate(IDatabaseConnection con, IDatabaseTransaction tran)
                {
                  return new TableManagement.Pair<string, string>("%ID%", "%%");
                }
              );

            InitializeComponent();

            teDataTypes_ = new TableEdit(conn_, trans_, tiDataTypes_, dataGridViewDataTypes, addDataTypes, deleteDataTypes);
            teElnonoQuantities_ = new TableEdit(conn_, trans_, tiElnonoQuantities_, dataGridViewElnonoQuantities, addElnonoQuantities, deleteElnonoQuantities);
            teGenericQuantities_ = new TableEdit(conn_, trans_, tiGenericQuantities_, dataGridViewGenericQuantities, addGenericQuantities, deleteGenericQuantities);
            teDataUnits_ = new TableEdit(conn_, trans_, tiDataUnits_, dataGridViewDataUnits, addDataUnits, deleteDataUnits);
            teDataUnitNames_ = new TableEdit(conn_, trans_, tiDataUnitNames_, dataGridViewDataUnitNames, addDataUnitNames, deleteDataUnitNames);
        }

        private void addDataTypes_Click(object sender, EventArgs e)
        {
          teDataTypes_.addButton_Click(sender, e);
        }

        private void deleteDataTypes_Click(object sender, EventArgs e)
        {
          teDataTypes_.deleteButton_Click(sender, e);
          teElnonoQuantities_.RefreshGrid();
        }

        private void dataGridViewDataTypes_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
          teDataTypes_.dataGridView_CellFormatting(sender, e);
        }

        private void dataGridViewDataTypes_SelectionChanged(object sender, EventArgs e)
        {
          teDataTypes_?.dataGridView_SelectionChanged(sender, e);
        }

        private void dataGridViewDataTypes_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
          teDataTypes_.dataGridView_CellValidating(sender, e);
        }

        private void dataGridViewDataTypes_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
          teDataTypes_.dataGridView_CellEndEdit(sender, e);
        }

        private void dataGridViewDataTypes_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
          teDataTypes_.dataGridView_CellValueChanged(sender, e);
          teElnonoQuantities_.RefreshGrid();
        }

        private void addElnonoQuantities_Click(object sender, EventArgs e)
        {
          teElnonoQuantities_.addButton_Click(sender, e);
        }

        private void deleteElnonoQuantities_Click(object sender, EventArgs e)
        {
          teElnonoQuantities_.deleteButton_Click(sender, e);
          teGenericQuantities_.RefreshGrid();
        }

        private void dataGridViewElnonoQuantities_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
          teElnonoQuantities_.dataGridView_CellFormatting(sender, e);
        }

        private void dataGridViewElnonoQuantities_SelectionChanged(object sender, EventArgs e)
        {
          teElnonoQuantities_?.dataGridView_SelectionChanged(sender, e);
        }

        private void dataGridViewElnonoQuantities_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
          teElnonoQuantities_.dataGridView_CellValidating(sender, e);
        }

        private void dataGridViewElnonoQuantities_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
          teElnonoQuantities_.dataGridView_CellEndEdit(sender, e);
        }

        private void dataGridViewElnonoQuantities_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
          teElnonoQuantities_.dataGridView_CellValueChanged(sender, e);
          teGenericQuantities_.RefreshGrid();
        }

        private void addGenericQuantities_Click(object sender, EventArgs e)
        {
          teGenericQuantities_.addButton_Click(sender, e);
        }

        private void deleteGenericQuantities_Click(object sender, EventArgs e)
        {
          teGenericQuantities_.deleteButton_Click(sender, e);
        }

       
        private void dataGridViewGenericQuantities_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
          teGenericQuantities_.dataGridView_CellFormatting(sender, e);
        }

        private void dataGridViewGenericQuantities_SelectionChanged(object sender, EventArgs e)
        {
          teGenericQuantities_?.dataGridView_SelectionChanged(sender, e);
        }

        private void dataGridViewGenericQuantities_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
          teGenericQuantities_.dataGridView_CellValidating(sender, e);
        }

        private void dataGridViewGenericQuantities_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
          teGenericQuantities_.dataGridView_CellEndEdit(sender, e);
        }

        private void dataGridViewGenericQuantities_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
          teGenericQuantities_.dataGridView_CellValueChanged(sender, e);
        }

        private void addDataUnits_Click(object sender, EventArgs e)
        {
          teDataUnits_.addButton_Click(sender, e);
        }

        private void deleteDataUnits_Click(object sender, EventArgs e)
        {
          teDataUnits_.deleteButton_Click(sender, e);
          teGenericQuantities_.RefreshGrid();
        }

        private void dataGridViewDataUnits_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
          teDataUnits_.dataGridView_CellFormatting(sender, e);
        }

        private void dataGridViewDataUnits_SelectionChanged(object sender, EventArgs e)
        {
          teDataUnits_?.dataGridView_SelectionChanged(sender, e);
        }

        private void dataGridViewDataUnits_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
          teDataUnits_.dataGridView_CellValidating(sender, e);
        }

        private void dataGridViewDataUnits_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
          teDataUnits_.dataGridView_CellEndEdit(sender, e);
        }

        private void dataGridViewDataUnits_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
          teDataUnits_.dataGridView_CellValueChanged(sender, e);
          teGenericQuantities_.RefreshGrid();
        }

        private void addDataUnitNames_Click(object sender, EventArgs e)
        {
          teDataUnitNames_.addButton_Click(sender, e);
        }

        private void deleteDataUnitNames_Click(object sender, EventArgs e)
        {
          teDataUnitNames_.deleteButton_Click(sender, e);
        }

        private void dataGridViewDataUnitNames_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
          teDataUnitNames_.dataGridView_CellFormatting(sender, e);
        }

        private void dataGridViewDataUnitNames_SelectionChanged(object sender, EventArgs e)
        {
          teDataUnitNames_?.dataGridView_SelectionChanged(sender, e);
        }

        private void dataGridViewDataUnitNames_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
          teDataUnitNames_.dataGridView_CellValidating(sender, e);
        }

        private void dataGridViewDataUnitNames_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
          teDataUnitNames_.dataGridView_CellEndEdit(sender, e);
        }

        private void dataGridViewDataUnitNames_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
          teDataUnitNames_.dataGridView_CellValueChanged(sender, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

	#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableEditTab));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDataTypes = new System.Windows.Forms.TabPage();
            this.deleteDataTypes = new System.Windows.Forms.Button();
            this.addDataTypes = new System.Windows.Forms.Button();
            this.dataGridViewDataTypes = new System.Windows.Forms.DataGridView();
            this.tabElnonoQuantities = new System.Windows.Forms.TabPage();
            this.deleteElnonoQuantities = new System.Windows.Forms.Button();
            this.addElnonoQuantities = new System.Windows.Forms.Button();
            this.dataGridViewElnonoQuantities = new System.Windows.Forms.DataGridView();
            this.tabGenericQuantities = new System.Windows.Forms.TabPage();
            this.deleteGenericQuantities = new System.Windows.Forms.Button();
            this.addGenericQuantities = new System.Windows.Forms.Button();
            this.dataGridViewGenericQuantities = new System.Windows.Forms.DataGridView();
            this.tabDataUnits = new System.Windows.Forms.TabPage();
            this.deleteDataUnits = new System.Windows.Forms.Button();
            this.addDataUnits = new System.Windows.Forms.Button();
            this.dataGridViewDataUnits = new System.Windows.Forms.DataGridView();
            this.tabDataUnitNames = new System.Windows.Forms.TabPage();
            this.deleteDataUnitNames = new System.Windows.Forms.Button();
            this.addDataUnitNames = new System.Windows.Forms.Button();
            this.dataGridViewDataUnitNames = new System.Windows.Forms.DataGridView();
            this.tabControl1.SuspendLayout();
            this.tabDataTypes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDataTypes)).BeginInit();
            this.tabElnonoQuantities.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewElnonoQuantities)).BeginInit();
            this.tabGenericQuantities.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGenericQuantities)).BeginInit();
            this.tabDataUnits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDataUnits)).BeginInit();
            this.tabDataUnitNames.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDataUnitNames)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabDataTypes);
            this.tabControl1.Controls.Add(this.tabElnonoQuantities);
            this.tabControl1.Controls.Add(this.tabGenericQuantities);
            this.tabControl1.Controls.Add(this.tabDataUnits);
            this.tabControl1.Controls.Add(this.tabDataUnitNames);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabDataTypes
            // 
            this.tabDataTypes.Controls.Add(this.deleteDataTypes);
            this.tabDataTypes.Controls.Add(this.addDataTypes);
            this.tabDataTypes.Controls.Add(this.dataGridViewDataTypes);
            resources.ApplyResources(this.tabDataTypes, "tabDataTypes");
            this.tabDataTypes.Name = "tabDataTypes";
            this.tabDataTypes.UseVisualStyleBackColor = true;
            // 
            // deleteDataTypes
            // 
            resources.ApplyResources(this.deleteDataTypes, "deleteDataTypes");
            this.deleteDataTypes.Name = "deleteDataTypes";
            this.deleteDataTypes.UseVisualStyleBackColor = true;
            this.deleteDataTypes.Click += new System.EventHandler(this.deleteDataTypes_Click);
            // 
            // addDataTypes
            // 
            resources.ApplyResources(this.addDataTypes, "addDataTypes");
            this.addDataTypes.Name = "addDataTypes";
            this.addDataTypes.UseVisualStyleBackColor = true;
            this.addDataTypes.Click += new System.EventHandler(this.addDataTypes_Click);
            // 
            // dataGridViewDataTypes
            // 
            resources.ApplyResources(this.dataGridViewDataTypes, "dataGridViewDataTypes");
            this.dataGridViewDataTypes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewDataTypes.Name = "dataGridViewDataTypes";
            this.dataGridViewDataTypes.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDataTypes_CellValueChanged);
            this.dataGridViewDataTypes.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewDataTypes_CellFormatting);
            this.dataGridViewDataTypes.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewDataTypes_CellValidating);
            this.dataGridViewDataTypes.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDataTypes_CellEndEdit);
            this.dataGridViewDataTypes.SelectionChanged += new System.EventHandler(this.dataGridViewDataTypes_SelectionChanged);
            // 
            // tabElnonoQuantities
            // 
            this.tabElnonoQuantities.Controls.Add(this.deleteElnonoQuantities);
            this.tabElnonoQuantities.Controls.Add(this.addElnonoQuantities);
            this.tabElnonoQuantities.Controls.Add(this.dataGridViewElnonoQuantities);
            resources.ApplyResources(this.tabElnonoQuantities, "tabElnonoQuantities");
            this.tabElnonoQuantities.Name = "tabElnonoQuantities";
            this.tabElnonoQuantities.UseVisualStyleBackColor = true;
            // 
            // deleteElnonoQuantities
            // 
            resources.ApplyResources(this.deleteElnonoQuantities, "deleteElnonoQuantities");
            this.deleteElnonoQuantities.Name = "deleteElnonoQuantities";
            this.deleteElnonoQuantities.UseVisualStyleBackColor = true;
            this.deleteElnonoQuantities.Click += new System.EventHandler(this.deleteElnonoQuantities_Click);
            // 
            // addElnonoQuantities
            // 
            resources.ApplyResources(this.addElnonoQuantities, "addElnonoQuantities");
            this.addElnonoQuantities.Name = "addElnonoQuantities";
            this.addElnonoQuantities.UseVisualStyleBackColor = true;
            this.addElnonoQuantities.Click += new System.EventHandler(this.addElnonoQuantities_Click);
            // 
            // dataGridViewElnonoQuantities
            // 
            resources.ApplyResources(this.dataGridViewElnonoQuantities, "dataGridViewElnonoQuantities");
            this.dataGridViewElnonoQuantities.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewElnonoQuantities.Name = "dataGridViewElnonoQuantities";
            this.dataGridViewElnonoQuantities.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewElnonoQuantities_CellValueChanged);
            this.dataGridViewElnonoQuantities.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewElnonoQuantities_CellFormatting);
            this.dataGridViewElnonoQuantities.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewElnonoQuantities_CellValidating);
            this.dataGridViewElnonoQuantities.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewElnonoQuantities_CellEndEdit);
            this.dataGridViewElnonoQuantities.SelectionChanged += new System.EventHandler(this.dataGridViewElnonoQuantities_SelectionChanged);
            // 
            // tabGenericQuantities
            // 
            this.tabGenericQuantities.Controls.Add(this.deleteGenericQuantities);
            this.tabGenericQuantities.Controls.Add(this.addGenericQuantities);
            this.tabGenericQuantities.Controls.Add(this.dataGridViewGenericQuantities);
            resources.ApplyResources(this.tabGenericQuantities, "tabGenericQuantities");
            this.tabGenericQuantities.Name = "tabGenericQuantities";
            this.tabGenericQuantities.UseVisualStyleBackColor = true;
            // 
            // deleteGenericQuantities
            // 
            resources.ApplyResources(this.deleteGenericQuantities, "deleteGenericQuantities");
            this.deleteGenericQuantities.Name = "deleteGenericQuantities";
            this.deleteGenericQuantities.UseVisualStyleBackColor = true;
            this.deleteGenericQuantities.Click += new System.EventHandler(this.deleteGenericQuantities_Click);
            // 
            // addGenericQuantities
            // 
            resources.ApplyResources(this.addGenericQuantities, "addGenericQuantities");
            this.addGenericQuantities.Name = "addGenericQuantities";
            this.addGenericQuantities.UseVisualStyleBackColor = true;
            this.addGenericQuantities.Click += new System.EventHandler(this.addGenericQuantities_Click);
            // 
            // dataGridViewGenericQuantities
            // 
            resources.ApplyResources(this.dataGridViewGenericQuantities, "dataGridViewGenericQuantities");
            this.dataGridViewGenericQuantities.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewGenericQuantities.Name = "dataGridViewGenericQuantities";
            this.dataGridViewGenericQuantities.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewGenericQuantities_CellValueChanged);
            this.dataGridViewGenericQuantities.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewGenericQuantities_CellFormatting);
            this.dataGridViewGenericQuantities.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewGenericQuantities_CellValidating);
            this.dataGridViewGenericQuantities.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewGenericQuantities_CellEndEdit);
            this.dataGridViewGenericQuantities.SelectionChanged += new System.EventHandler(this.dataGridViewGenericQuantities_SelectionChanged);
            // 
            // tabDataUnits
            // 
            this.tabDataUnits.Controls.Add(this.deleteDataUnits);
            this.tabDataUnits.Controls.Add(this.addDataUnits);
            this.tabDataUnits.Controls.Add(this.dataGridViewDataUnits);
            resources.ApplyResources(this.tabDataUnits, "tabDataUnits");
            this.tabDataUnits.Name = "tabDataUnits";
            this.tabDataUnits.UseVisualStyleBackColor = true;
            // 
            // deleteDataUnits
            // 
            resources.ApplyResources(this.deleteDataUnits, "deleteDataUnits");
            this.deleteDataUnits.Name = "deleteDataUnits";
            this.deleteDataUnits.UseVisualStyleBackColor = true;
            this.deleteDataUnits.Click += new System.EventHandler(this.deleteDataUnits_Click);
            // 
            // addDataUnits
            // 
            resources.ApplyResources(this.addDataUnits, "addDataUnits");
            this.addDataUnits.Name = "addDataUnits";
            this.addDataUnits.UseVisualStyleBackColor = true;
            this.addDataUnits.Click += new System.EventHandler(this.addDataUnits_Click);
            // 
            // dataGridViewDataUnits
            // 
            resources.ApplyResources(this.dataGridViewDataUnits, "dataGridViewDataUnits");
            this.dataGridViewDataUnits.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewDataUnits.Name = "dataGridViewDataUnits";
            this.dataGridViewDataUnits.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDataUnits_CellValueChanged);
            this.dataGridViewDataUnits.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewDataUnits_CellFormatting);
            this.dataGridViewDataUnits.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewDataUnits_CellValidating);
            this.dataGridViewDataUnits.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDataUnits_CellEndEdit);
            this.dataGridViewDataUnits.SelectionChanged += new System.EventHandler(this.dataGridViewDataUnits_SelectionChanged);
            // 
            // tabDataUnitNames
            // 
            this.tabDataUnitNames.Controls.Add(this.deleteDataUnitNames);
            this.tabDataUnitNames.Controls.Add(this.addDataUnitNames);
            this.tabDataUnitNames.Controls.Add(this.dataGridViewDataUnitNames);
            resources.ApplyResources(this.tabDataUnitNames, "tabDataUnitNames");
            this.tabDataUnitNames.Name = "tabDataUnitNames";
            this.tabDataUnitNames.UseVisualStyleBackColor = true;
            // 
            // deleteDataUnitNames
            // 
            resources.ApplyResources(this.deleteDataUnitNames, "deleteDataUnitNames");
            this.deleteDataUnitNames.Name = "deleteDataUnitNames";
            this.deleteDataUnitNames.UseVisualStyleBackColor = true;
            this.deleteDataUnitNames.Click += new System.EventHandler(this.deleteDataUnitNames_Click);
            // 
            // addDataUnitNames
            // 
            resources.ApplyResources(this.addDataUnitNames, "addDataUnitNames");
            this.addDataUnitNames.Name = "addDataUnitNames";
            this.addDataUnitNames.UseVisualStyleBackColor = true;
            this.addDataUnitNames.Click += new System.EventHandler(this.addDataUnitNames_Click);
            // 
            // dataGridViewDataUnitNames
            // 
            resources.ApplyResources(this.dataGridViewDataUnitNames, "dataGridViewDataUnitNames");
            this.dataGridViewDataUnitNames.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewDataUnitNames.Name = "dataGridViewDataUnitNames";
            this.dataGridViewDataUnitNames.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDataUnitNames_CellValueChanged);
            this.dataGridViewDataUnitNames.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewDataUnitNames_CellFormatting);
            this.dataGridViewDataUnitNames.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewDataUnitNames_CellValidating);
            this.dataGridViewDataUnitNames.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewDataUnitNames_CellEndEdit);
            this.dataGridViewDataUnitNames.SelectionChanged += new System.EventHandler(this.dataGridViewDataUnitNames_SelectionChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "TableEditTab";
            this.tabControl1.ResumeLayout(false);
            this.tabDataTypes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDataTypes)).EndInit();
            this.tabElnonoQuantities.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewElnonoQuantities)).EndInit();
            this.tabGenericQuantities.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGenericQuantities)).EndInit();
            this.tabDataUnits.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDataUnits)).EndInit();
            this.tabDataUnitNames.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDataUnitNames)).EndInit();
            this.ResumeLayout(false);

        }
	#endregion

	#region Private Variable Declarations

	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.TabControl tabControl1;
	private System.Windows.Forms.TabPage tabDataTypes;
	private System.Windows.Forms.TabPage tabElnonoQuantities;
	private System.Windows.Forms.Button deleteDataTypes;
	private System.Windows.Forms.Button addDataTypes;
	private System.Windows.Forms.DataGridView dataGridViewDataTypes;
	private System.Windows.Forms.TabPage tabGenericQuantities;
	private System.Windows.Forms.TabPage tabDataUnits;
	private System.Windows.Forms.TabPage tabDataUnitNames;
	private System.Windows.Forms.DataGridView dataGridViewElnonoQuantities;
	private System.Windows.Forms.DataGridView dataGridViewGenericQuantities;
	private System.Windows.Forms.DataGridView dataGridViewDataUnits;
	private System.Windows.Forms.DataGridView dataGridViewDataUnitNames;
	private System.Windows.Forms.Button deleteElnonoQuantities;
	private System.Windows.Forms.Button addElnonoQuantities;
	private System.Windows.Forms.Button deleteGenericQuantities;
	private System.Windows.Forms.Button addGenericQuantities;
	private System.Windows.Forms.Button deleteDataUnits;
	private System.Windows.Forms.Button addDataUnits;
	private System.Windows.Forms.Button deleteDataUnitNames;
	private System.Windows.Forms.Button addDataUnitNames;

	#endregion
  }
}
