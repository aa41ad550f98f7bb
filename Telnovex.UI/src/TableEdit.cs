/*
 * Lets a user view and edit one database table, described by a TableInfo, through a DataGridView
 * and Add and Delete buttons that the caller creates and passes in. RefreshGrid runs a generated
 * SELECT for the stored fields and fills calculated fields through their delegates. It then builds
 * a DataTable of the shown fields and binds it to the grid. It runs at construction and again
 * after each add or delete. The public event handlers are not subscribed in this class: they gray
 * out and lock key cells and rows flagged permanent, run each field's IValidateField before a cell
 * commits, and write edits back through TableManagement using the key column. All database work
 * goes through the one connection and transaction passed to the constructor, and the nested
 * validators report problems by throwing ValidateException, whose message becomes the row's error
 * text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Data;
using Utility;
using LorsaNor;

namespace Telnovex.UI
{
  //////////////////////////////////////////////////////////
  // Form for table editing
  //////////////////////////////////////////////////////////
  public class TableEdit : Form
  {
    /// <summary>
    /// The DataTable bound to the grid. It is rebuilt on every refresh, and its rows are in the
    /// same order as rows_, which lets SelectedRowIsPermanent map a grid row back to its read
    /// values.
    /// </summary>
    private DataTable table_;
    private IDatabaseConnection conn_ = null;
    private IDatabaseTransaction trans_ = null;
    /// <summary>
    /// Describes the table's fields, key and permanence rules. Every query and column lookup in
    /// this class is driven by it.
    /// </summary>
    private TableInfo ti_;
    /// <summary>
    /// Rows as read from the database, with calculated fields filled in. Each row is keyed by field
    /// name, and the list is indexed in the same order as the rows of table_. SelectedRowIsPermanent
    /// maps grid rows back to that order.
    /// </summary>
    private List<Dictionary<string, object>> rows_;
    private DataGridView dataGridView_;
    private Button addButton_;
    private Button deleteButton_;

    //////////////////////////////////////////////////////////
    // This is the construtor for any form. This function
    // configures the dialog given the database context,
    // the editing context, and the controls to populate.
    //////////////////////////////////////////////////////////
    public TableEdit(IDatabaseConnection conn, IDatabaseTransaction trans, TableInfo ti,
        DataGridView dataGridView, Button addButton, Button deleteButton)
    {
      try
      {
        conn_ = conn;
        trans_ = trans;
        ti_ = ti;
        dataGridView_ = dataGridView;
        addButton_ = addButton;
        deleteButton_ = deleteButton;
        // The grid is loaded here, so the connection and TableInfo must be fully set up before
        // construction. A failure is logged and rethrown, so the caller never receives a
        // half-loaded editor.
        RefreshGrid();
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    /// <summary>
    /// Lists only the stored (non-calculated) fields, in the dictionary's enumeration order. The
    /// calculated ones are counted first so the comma logic knows which stored field is last.
    /// Example: fields A, B (calculated), C give a bound of 3 - 1 - 1 = 1. A is at i=0 and gets ",
    /// ", and C is at i=1 and gets none, giving "SELECT A, C FROM T".
    /// </summary>
    private string BuildSQL(TableInfo ti)
    {
      try
      {
        int calculatedFields = 0;
        foreach (KeyValuePair<string, FieldInfo> pair in ti.Fields)
          if (pair.Value.IsCalculated)
            calculatedFields++;

        string sql = "SELECT ";
        int i = 0;
        foreach (string fieldName in ti.Fields.Keys)
        {
          if (!ti.Fields[fieldName].IsCalculated)
          {
            // Field and table names are placed into the SQL text as they are, not as parameters.
            sql += fieldName;
            if (i < ti.Fields.Count - calculatedFields - 1)
              sql += ", ";
            ++i;
          }
        }

        sql += " FROM " + ti.TableName;
        return sql;
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }


    //////////////////////////////////////////////////////////
    // Creates a list of dictionaries from the database table
    //////////////////////////////////////////////////////////
    private List<Dictionary<string, object>> ReadDatabaseTable(IDatabaseConnection conn, IDatabaseTransaction trans, TableInfo ti)
    {
      try
      {
        // Works in two passes. The first copies the stored fields of each row while the reader is
        // open. The second runs after the reader is disposed and adds the calculated fields.
        string sql = BuildSQL(ti);
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        using (IDataReader dr = conn.CreateSQLCommand(sql).ExecuteReader(trans))
        {
          while (dr.Read())
          {
            Dictionary<string, object> row = new Dictionary<string, object>();
            foreach (string fieldName in ti.Fields.Keys)
            {
              if (!ti.Fields[fieldName].IsCalculated)
                row[fieldName] = dr[fieldName];
            }
            rows.Add(row);
          }
        }

        List<Dictionary<string, object>> finalRows = new List<Dictionary<string, object>>();
        foreach (Dictionary<string, object> row in rows)
        {
          Dictionary<string, object> newRow = new Dictionary<string, object>();
          // newRow is filled in ti.Fields order. LoadDataTable places the values by position,
          // enumerating the row the same way it enumerated ti.Fields to add columns, so this order
          // must be kept.
          foreach (string fieldName in ti.Fields.Keys)
          {
            if (ti.Fields[fieldName].IsCalculated)
              newRow[fieldName] = ti.Fields[fieldName].CalculateField(conn, trans, row);
            else
              newRow[fieldName] = row[fieldName];
          }
          finalRows.Add(newRow);
        }

        return finalRows;
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // Creates a data table from a list of table rows
    //////////////////////////////////////////////////////////
    private DataTable LoadDataTable(TableInfo ti, List<Dictionary<string, object>> rows)
    {
      try
      {
        // Load the data table structure
        DataTable dt = new DataTable("Table");

        int keyCount = 0;
        int showCount = 0;
        foreach (KeyValuePair<string, FieldInfo> pair in ti.Fields)
        {
          if (pair.Value.Show)
          {
            // The column is created under the field name and then renamed to the display column
            // name. The grid column Name therefore equals FieldInfo.ColumnName, which the handlers
            // below rely on for lookups.
            DataColumn dc = dt.Columns.Add(pair.Key, pair.Value.FieldType);
            dc.ColumnName = pair.Value.ColumnName;
            showCount++;

            if (pair.Value.IsKey)
              keyCount++;
          }
        }

        // keyCount counts key fields among the shown columns. With a primary key set, the
        // DataTable rejects a duplicate key value when rows are added.
        if (keyCount > 0)
        {
          DataColumn[] keys = new DataColumn[keyCount];
          int k = 0;
          foreach (KeyValuePair<string, FieldInfo> pair in ti.Fields)
            if (pair.Value.IsKey)
              keys[k++] = dt.Columns[pair.Value.ColumnName];
          dt.PrimaryKey = keys;
        }

        // Add rows to the data table
        foreach (Dictionary<string, object> row in rows)
        {
          // Values go in by position. The i-th shown field of the row fills the i-th column added
          // above.
          object[] dbRow = new object[showCount];
          int i = 0;
          foreach (KeyValuePair<string, object> pair in row)
            if (ti.Fields[pair.Key].Show)
              dbRow[i++] = pair.Value;
          dt.Rows.Add(dbRow);
        }

        return dt;
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // Formats a grid view using the computed data table
    //////////////////////////////////////////////////////////
    private void PrepareGridView(DataTable table)
    {
      try
      {
        dataGridView_.DataSource = table;
        // The grid's own add and delete are turned off, so rows only appear or vanish through the
        // buttons, which write to the database and refresh. Single full-row selection makes
        // SelectedRows[0] the one row that UpdateButtons and deletion act on.
        dataGridView_.AllowUserToAddRows = false;
        dataGridView_.AllowUserToDeleteRows = false;
        dataGridView_.AllowUserToOrderColumns = false;
        dataGridView_.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dataGridView_.MultiSelect = false;
        dataGridView_.AllowUserToResizeRows = false;
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // Refreshes the grid view with new data
    //////////////////////////////////////////////////////////
    public void RefreshGrid()
    {
      try
      {
        // The order matters. rows_ must be read before LoadDataTable uses it, and UpdateButtons
        // comes last because it checks permanence against the new rows_ and table_.
        rows_ = ReadDatabaseTable(conn_, trans_, ti_);
        table_ = LoadDataTable(ti_, rows_);
        PrepareGridView(table_);
        UpdateButtons();
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // Determines whether the given row has fields that
    // mandate its permanence, which means whether someone
    // may edit or delete the row from the database.
    //////////////////////////////////////////////////////////
    private bool SelectedRowIsPermanent(int rowIndex)
    {
      try
      {
        // rowIndex is a grid row index. One past the read rows counts as not permanent.
        if (rowIndex >= rows_.Count)
          return false;

        // The grid's display order can differ from the DataTable's, so the bound DataRowView is
        // used to find the table row index. That index also indexes rows_, because both were built
        // in the same order.
        DataRowView view = dataGridView_.Rows[rowIndex].DataBoundItem as DataRowView;
        if (view != null)
          rowIndex = table_.Rows.IndexOf(view.Row);

        bool ret = false;

        // The row is permanent if any permanence field converts to true. For example, with fields
        // Locked=false and System=1, the result is true. Each value must be convertible by
        // Convert.ToBoolean.
        if (ti_.FieldDeterminesPermanence)
          foreach (string field in ti_.PermanenceField)
            if (Convert.ToBoolean(rows_[rowIndex][field]))
              ret = true;

        return ret;
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // Selects and scrolls to a given row index.
    //////////////////////////////////////////////////////////
    private void SelectRowByIndex(int index)
    {
      try
      {
        // The grid scrolls first so the target row is visible. Then the current cell moves to its
        // first column and the row is marked selected.
        dataGridView_.FirstDisplayedScrollingRowIndex = index;
        dataGridView_.CurrentCell = dataGridView_.Rows[index].Cells[0];
        dataGridView_.Rows[index].Selected = true;
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // Selects and scrolls to a row with the given key value
    //////////////////////////////////////////////////////////
    private void SelectRowByKey(object keyValue)
    {
      try
      {
        // A table with no key column can't be searched, so nothing is selected.
        if (!ti_.HasKeyField)
          return;

        Type keyColumnType = ti_.KeyFieldType;
        // Both sides are converted to the key type before comparing, because boxed values of
        // different types never compare equal. For example, an int 42 returned by AddRecord and a
        // long 42 in the cell both become 42L and match. The search stops at the first match, and
        // if nothing matches the selection stays as it is.
        object key = Convert.ChangeType(keyValue, keyColumnType);

        for (int i = 0; i < dataGridView_.RowCount; ++i)
        {
            if (Convert.ChangeType(dataGridView_.Rows[i].Cells[ti_.KeyColumn].Value, keyColumnType).Equals(key))
            {
                SelectRowByIndex(i);
                break;
            }
        }
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // A delegate to format the grid view every time data changes
    //////////////////////////////////////////////////////////
    public void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      try
      {
        // This flag is true for every cell in the key column, whether or not it was clicked, so
        // key values are never editable in the grid.
        bool keyColumnClicked = false;
        if (ti_.HasKeyField && e.ColumnIndex >= 0)
          keyColumnClicked = (dataGridView_.Columns[e.ColumnIndex].Name == ti_.KeyColumn);

        // The non-short-circuit | means the permanence check runs for every cell, even in the key
        // column. Cells set read-only here are not switched back in this class.
        if (SelectedRowIsPermanent(e.RowIndex) | keyColumnClicked)
        {
          e.CellStyle.ForeColor = Color.Gray;
          dataGridView_.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
        }
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // Updates the appearance of the Add and Delete buttons according to context
    //////////////////////////////////////////////////////////
    public void UpdateButtons()
    {
      try
      {
        // Adding is always allowed. Deleting is allowed only when a row is selected and that row
        // is not permanent.
        addButton_.Enabled = true;

        if (dataGridView_.SelectedRows.Count > 0)
        {
          deleteButton_.Enabled = !SelectedRowIsPermanent(dataGridView_.SelectedRows[0].Index);
        }
        else
        {
          deleteButton_.Enabled = false;
        }
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // A delegate to handle click event for Add button
    //////////////////////////////////////////////////////////
    public void addButton_Click(object sender, EventArgs e)
    {
      try
      {
        TableManagement tm = new TableManagement(conn_);
        Dictionary<string, object> initialFields = new Dictionary<string, object>();
        foreach (KeyValuePair<string, FieldInfo> kvp in ti_.Fields)
        {
          // An empty fieldName marks a field that contributes no initial value. Calculated non-key
          // fields are the case that reaches this.
          string fieldName = "";
          object defaultValue = null;
          if (kvp.Value.IsKey)
          {
            // For a key field, both the column name and the new ID come from the table's ID
            // delegate, which is called with a null second argument. The name it returns is used
            // instead of kvp.Key.
            TableManagement.Pair<string, string> idParams = ti_.GetIDDelegate(conn_, null);
            fieldName = idParams.First;
            defaultValue = idParams.Second;
          }
          else if (!kvp.Value.IsCalculated)
          {
            fieldName = kvp.Key;
            defaultValue = kvp.Value.DefaultValue;
          }

          if (fieldName != "")
            initialFields.Add(fieldName, defaultValue);
        }

        // The key returned by AddRecord is used after the refresh to select and scroll to the new
        // row.
        object keyValue = tm.AddRecord(trans_, ti_.TableName, initialFields);
        RefreshGrid();
        SelectRowByKey(keyValue);
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // A delegate to handle click event for Delete button
    //////////////////////////////////////////////////////////
    public void deleteButton_Click(object sender, EventArgs e)
    {
      try
      {
        // Nothing happens without a selected row or a key field, because the delete targets one
        // row by key.
        if (dataGridView_.SelectedRows.Count <= 0)
          return;

        if (!ti_.HasKeyField)
          return;

        // The button is disabled at once, and RefreshGrid re-enables it through UpdateButtons when
        // the newly selected row allows it.
        deleteButton_.Enabled = false;
        TableManagement tm = new TableManagement(conn_);
        object keyValue = Convert.ChangeType(dataGridView_.Rows[dataGridView_.SelectedRows[0].Index].Cells[ti_.KeyColumn].Value, ti_.KeyFieldType);
        tm.DeleteRecord(trans_, ti_.TableName, ti_.KeyField, keyValue);

        // The target index is read before RefreshGrid rebinds the grid and changes the selection.
        // Deleting grid row 3 then selects row 2. Deleting row 0 gives -1, so no row is selected
        // explicitly.
        int index = dataGridView_.SelectedRows[0].Index - 1;
        RefreshGrid();
        if (index >= 0)
          SelectRowByIndex(index);
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // A delegate to handle selection change of rows
    //////////////////////////////////////////////////////////
    public void dataGridView_SelectionChanged(object sender, EventArgs e)
    {
      try
      {
        UpdateButtons();
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // A delegate to validate values in cells of the grid view
    //////////////////////////////////////////////////////////
    public void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      try
      {
        // The grid column Name is the field's ColumnName. When no field matches, FieldByColumn
        // returns an empty FieldInfo whose validator is null, so the cell is accepted.
        IValidateField vf = ti_.FieldByColumn(dataGridView_.Columns[e.ColumnIndex].Name).ValidateField;
        if (vf == null)
          return;

        vf.Validate(conn_, trans_, e.FormattedValue, ti_, dataGridView_.Rows[e.RowIndex]);
      }
      catch (Exception err)
      {
        // Any exception from the validator, not only ValidateException, becomes the row's error
        // text. Cancelling keeps the cell in edit mode with its new value. Unlike the other
        // handlers, this one neither logs nor rethrows.
        dataGridView_.Rows[e.RowIndex].ErrorText = err.Message;
        e.Cancel = true;
      }
    }

    //////////////////////////////////////////////////////////
    // A delegate to clean up after editing end
    //////////////////////////////////////////////////////////
    public void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      try
      {
        // This clears the error text the validating handler may have set, once editing of the cell
        // ends.
        dataGridView_.Rows[e.RowIndex].ErrorText = string.Empty;
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }

    //////////////////////////////////////////////////////////
    // A delegate to handle value changes in cells of the grid view
    //////////////////////////////////////////////////////////
    public void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      try
      {
        TableManagement tm = new TableManagement(conn_);

        // The key comes from the selected row, while the values come from e.RowIndex. With single
        // full-row selection these are normally the same row.
        object keyValue = Convert.ChangeType(dataGridView_.Rows[dataGridView_.SelectedRows[0].Index].Cells[ti_.KeyColumn].Value, ti_.KeyFieldType);
        string keyField = ti_.KeyField;
        Dictionary<string, object> fields = new Dictionary<string, object>();

        // Every shown, stored, non-key field that has a grid column is sent, not just the cell
        // that changed. Each value is converted to its field type. Calculated columns in the grid
        // keep their old values until the next refresh.
        foreach (KeyValuePair<string, FieldInfo> pair in ti_.Fields)
        {
          int index = -1;
          for (int i = 0; i < dataGridView_.Columns.Count; ++i)
          {
            if (dataGridView_.Columns[i].Name == pair.Value.ColumnName)
            {
              index = i;
              break;
            }
          }

          if (index != -1)
          {
            if (!pair.Value.IsKey)
            {
              if (pair.Value.Show)
              {
                if (!pair.Value.IsCalculated)
                {
                  fields.Add(pair.Key, Convert.ChangeType(dataGridView_.Rows[e.RowIndex].Cells[index].Value, pair.Value.FieldType));
                }
              }
            }
          }
        }

        tm.UpdateRecord(trans_, ti_.TableName, keyField, keyValue, fields);
      }
      catch (Exception err)
      {
        Logger.LogError(err);
        throw;
      }
    }



    //////////////////////////////////////////////////////////
    // This class configures table info for the dialog
    //////////////////////////////////////////////////////////
    public class TableInfo
    {
      /// <summary>
      /// Keyed by database field name. A second Add with the same name throws from Dictionary.Add.
      /// </summary>
      private Dictionary<string, FieldInfo> fi_ = new Dictionary<string, FieldInfo>();
      private string tableName_ = "";
      /// <summary>
      /// Names of fields flagged as deciding permanence, in the order they were added. A non-empty
      /// list switches permanence checks on.
      /// </summary>
      private List<string> permanenceField_ = new List<string>();
      private string windowText_ = "";
      private TableManagement.GetIDDelegate getIDDelegate_;

      /// <summary>
      /// Adds a stored field. The overload below adds a calculated field, which is always shown,
      /// never a key, and has no default or validator.
      /// </summary>
      public void Add(string fieldName, string columnName, Type fieldType, bool show, bool isKey, bool fieldDeterminesPermanence, object defaultValue, IValidateField vf)
      {
        fi_.Add(fieldName, new FieldInfo(columnName, fieldType, show, isKey, fieldDeterminesPermanence, defaultValue, vf));
        if (fieldDeterminesPermanence)
          permanenceField_.Add(fieldName);
      }

      public void Add(string fieldName, string columnName, Type fieldType, bool fieldDeterminesPermanence, FieldInfo.CalculatedFieldDelegate calculatedFieldDelegate)
      {
        fi_.Add(fieldName, new FieldInfo(columnName, fieldType, fieldDeterminesPermanence, calculatedFieldDelegate));
        if (fieldDeterminesPermanence)
          permanenceField_.Add(fieldName);
      }

      public bool FieldDeterminesPermanence
      {
        get { return permanenceField_.Count > 0; }
      }

      public List<string> PermanenceField
      {
        get { return permanenceField_; }
      }

      public Dictionary<string, FieldInfo> Fields
      {
        get { return fi_; }
      }

      /// <summary>
      /// Scans the fields by display column name. When none matches, it returns a default FieldInfo
      /// with every flag false and every reference null.
      /// </summary>
      public FieldInfo FieldByColumn(string columnName)
      {
        foreach (FieldInfo value in fi_.Values)
          if (value.ColumnName == columnName)
            return value;
        return new FieldInfo();
      }

      public string TableName
      {
        get { return tableName_; }
        set { tableName_ = value; }
      }

      public string WindowText
      {
        get { return windowText_; }
        set { windowText_ = value; }
      }

      public int Count
      {
        get { return fi_.Count; }
      }

      public TableManagement.GetIDDelegate GetIDDelegate
      {
        get { return getIDDelegate_; }
        set { getIDDelegate_ = value; }
      }

      /// <summary>
      /// These key properties each scan the fields and use the first key found in enumeration
      /// order. With no key field, they return false, "", "" and null respectively.
      /// </summary>
      public bool HasKeyField
      {
        get
        {
          foreach (KeyValuePair<string, FieldInfo> pair in fi_)
            if (pair.Value.IsKey)
              return true;
          return false;
        }
      }

      public string KeyField
      {
        get
        {
          foreach (KeyValuePair<string, FieldInfo> pair in fi_)
            if (pair.Value.IsKey)
              return pair.Key;
          return "";
        }
      }

      public string KeyColumn
      {
        get
        {
          foreach (KeyValuePair<string, FieldInfo> pair in fi_)
            if (pair.Value.IsKey)
              return pair.Value.ColumnName;
          return "";
        }
      }

      public Type KeyFieldType
      {
        get
        {
          foreach (KeyValuePair<string, FieldInfo> pair in fi_)
            if (pair.Value.IsKey)
              return pair.Value.FieldType;
          return null;
        }
      }
    }






    //////////////////////////////////////////////////////////
    // This structure encapsulates field information for the table dialog
    //////////////////////////////////////////////////////////
    public struct FieldInfo
    {
      /// <summary>
      /// Computes a calculated field's value from the row's stored fields, keyed by field name. It
      /// may use the connection and transaction for its own queries.
      /// </summary>
      public delegate object CalculatedFieldDelegate(
        IDatabaseConnection conn, IDatabaseTransaction trans,
        Dictionary<string, object> fields);

      private string columnName_;
      private Type fieldType_;
      private bool show_;
      private bool isKey_;
      private bool fieldDeterminesPermanence_;
      private object defaultValue_;
      private IValidateField vf_;

      /// <summary>
      /// Only the calculated-field constructor sets this true. A default FieldInfo, like the one
      /// from FieldByColumn, leaves it false.
      /// </summary>
      private bool isCalculated_;
      private CalculatedFieldDelegate calculatedFieldDelegate_;

      /// <summary>
      /// Constructor for a stored field, which has no calculation delegate.
      /// </summary>
      public FieldInfo(string columnName, Type fieldType, bool show, bool isKey, bool fieldDeterminesPermanence, object defaultValue, IValidateField vf)
      {
        columnName_ = columnName;
        fieldType_ = fieldType;
        show_ = show;
        isKey_ = isKey;
        fieldDeterminesPermanence_ = fieldDeterminesPermanence;
        defaultValue_ = defaultValue;
        vf_ = vf;
        calculatedFieldDelegate_ = null;
        isCalculated_ = false;
      }

      /// <summary>
      /// Constructor for a calculated field. It is forced to be shown and never a key, and it
      /// carries no default value or validator.
      /// </summary>
      public FieldInfo(string columnName, Type fieldType, bool fieldDeterminesPermanence, CalculatedFieldDelegate calculatedFieldDelegate)
      {
        columnName_ = columnName;
        fieldType_ = fieldType;
        show_ = true;
        isKey_ = false;
        fieldDeterminesPermanence_ = fieldDeterminesPermanence;
        defaultValue_ = null;
        vf_ = null;

        calculatedFieldDelegate_ = calculatedFieldDelegate;
        isCalculated_ = true;
      }

      public Type FieldType
      {
        get { return fieldType_; }
      }

      public bool IsKey
      {
        get { return isKey_; }
      }

      public string ColumnName
      {
        get { return columnName_; }
      }

      public bool FieldDeterminesPermanence
      {
        get { return fieldDeterminesPermanence_; }
      }

      public bool Show
      {
        get { return show_; }
      }

      public object DefaultValue
      {
        get { return defaultValue_; }
      }

      public IValidateField ValidateField
      {
        get { return vf_; }
      }

      public bool IsCalculated
      {
        get { return isCalculated_; }
      }

      public CalculatedFieldDelegate CalculateField
      {
        get { return calculatedFieldDelegate_; }
      }
    }

    //////////////////////////////////////////////////////////
    // This interface defines field validate function semantics
    //////////////////////////////////////////////////////////
    public interface IValidateField
    {
      /// <summary>
      /// Accepts the value by returning and rejects it by throwing. The thrown message is what
      /// CellValidating shows as the row error. The row argument gives access to the other cells of
      /// the row being edited.
      /// </summary>
      void Validate(IDatabaseConnection conn, IDatabaseTransaction trans, object value,
        TableInfo ti, DataGridViewRow row);
    }

    //////////////////////////////////////////////////////////
    // This exception defines field validation error
    //////////////////////////////////////////////////////////
    public class ValidateException : Exception
    {
      public ValidateException(string msg)
        : base(msg)
      {
      }
    }

    //////////////////////////////////////////////////////////
    // This function validates a field against given minimum/maximum values
    //////////////////////////////////////////////////////////
    public class ValidateIntegerField : IValidateField
    {
      public ValidateIntegerField()
      {
      }

      /// <summary>
      /// Bounds are inclusive: with min 1 and max 10, both 1 and 10 pass. The parameterless
      /// constructor checks only that the value is a non-empty integer.
      /// </summary>
      public ValidateIntegerField(int min, int max)
      {
        min_ = min;
        max_ = max;
        haveminmax_ = true;
      }

      public void Validate(IDatabaseConnection conn, IDatabaseTransaction trans, object value,
        TableInfo ti, DataGridViewRow row)
      {
        try
        {
          // Every exception thrown inside this try, including the empty and range
          // ValidateExceptions, is caught below and replaced by the "must contain an integer"
          // message. For example, with range 1 to 10, "15" parses and then fails the range check,
          // and the user sees that message.
          if (value == null)
            throw new ValidateException("The field cannot be empty.");

          string newValue = Convert.ToString(value);
          if (string.IsNullOrEmpty(newValue))
            throw new ValidateException("The field cannot be empty.");

          // Convert.ToInt32 throws on text that is not an integer or is outside the Int32 range.
          int newInt = Convert.ToInt32(newValue);
          if (haveminmax_)
            if (newInt < min_ || newInt > max_)
              throw new ValidateException("The value must be between " + min_.ToString()
                + " and " + max_.ToString());
        }
        catch (Exception)
        {
          throw new ValidateException("The field must contain an integer.");
        }
      }

      private int min_;
      private int max_;
      private bool haveminmax_ = false;
    }

    //////////////////////////////////////////////////////////
    // This function validates a field against given minimum/maximum values
    //////////////////////////////////////////////////////////
    public class ValidateDoubleField : IValidateField
    {
      public ValidateDoubleField()
      {
      }

      /// <summary>
      /// Bounds are inclusive. As with the integer validator, every failure in the try ends up
      /// reported as the "floating-point number" message.
      /// </summary>
      public ValidateDoubleField(double min, double max)
      {
        min_ = min;
        max_ = max;
        haveminmax_ = true;
      }

      public void Validate(IDatabaseConnection conn, IDatabaseTransaction trans, object value,
        TableInfo ti, DataGridViewRow row)
      {
        try
        {
          if (value == null)
            throw new ValidateException("The field cannot be empty.");

          string newValue = Convert.ToString(value);
          if (string.IsNullOrEmpty(newValue))
            throw new ValidateException("The field cannot be empty.");

          double newDbl = Convert.ToDouble(newValue);
          if (haveminmax_)
            if (newDbl < min_ || newDbl > max_)
              throw new ValidateException("The value must be between " + min_.ToString()
                + " and " + max_.ToString());
        }
        catch (Exception)
        {
          throw new ValidateException("The field must contain a floating-point number.");
        }
      }

      private double min_;
      private double max_;
      private bool haveminmax_ = false;
    }

    //////////////////////////////////////////////////////////
    // This function validates a field against given maximum length
    //////////////////////////////////////////////////////////
    public class ValidateStringField : IValidateField
    {
      public ValidateStringField()
      {
      }

      /// <summary>
      /// A length equal to maxlen passes. With maxlen 5, "abcde" passes and "abcdef" fails, and
      /// like the other failures here it is reported as "must contain a string".
      /// </summary>
      public ValidateStringField(int maxlen)
      {
        maxlen_ = maxlen;
        havemaxlen_ = true;
      }

      public void Validate(IDatabaseConnection conn, IDatabaseTransaction trans, object value,
        TableInfo ti, DataGridViewRow row)
      {
        try
        {
          if (value == null)
            throw new ValidateException("The field cannot be empty.");

          string newValue = Convert.ToString(value);
          if (string.IsNullOrEmpty(newValue))
            throw new ValidateException("The field cannot be empty.");

          if (havemaxlen_)
            if (newValue.Length > maxlen_)
              throw new ValidateException("The string must be less than " + maxlen_.ToString()
                + " characters.");
        }
        catch (Exception)
        {
          throw new ValidateException("The field must contain a string.");
        }
      }

      private int maxlen_;
      private bool havemaxlen_ = false;
    }

    //////////////////////////////////////////////////////////
    // This function validates a field against values in a given table
    //////////////////////////////////////////////////////////
    public class ValidateExistsInDBField : IValidateField
    {
      public ValidateExistsInDBField(string table, string field, Type fieldType)
      {
        table_ = table;
        field_ = field;
        fieldType_ = fieldType;
      }

      public void Validate(IDatabaseConnection conn, IDatabaseTransaction trans, object value,
        TableInfo ti, DataGridViewRow row)
      {
        // The value is converted to the lookup column's type before formatting. A value that
        // cannot be converted throws, and CellValidating turns that into the row error.
        value = Convert.ChangeType(value, fieldType_);

        // FormatElement may add named parameters to this dictionary. AddParameters then binds each
        // one on the command as a string. The table and field names are placed in the SQL text as
        // they are.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        ISQLCommand cmd = conn.CreateSQLCommand("SELECT COUNT(" + field_ + ") FROM "
          + table_ + " WHERE " + field_ + " = " + conn.FormatElement(value, ref parameters));
        AddParameters(cmd, parameters);
        // Zero matching rows means the value does not exist in the referenced table.
        if (Convert.ToInt64(cmd.ExecuteScalar(trans)) == 0)
          throw new ValidateException("The field value is missing in table " + table_ + ".");
      }

      protected void AddParameters(ISQLCommand cmd, Dictionary<string, string> parameters)
      {
        foreach (string key in parameters.Keys)
          cmd.AddString(key, parameters[key]);
      }

      private string table_;
      private string field_;
      private Type fieldType_;
    }

    //////////////////////////////////////////////////////////
    // This function validates a field against an extra field
    // from the table being edited.  It's used to validate radio
    // buttons to allow only one to be selected.
    //////////////////////////////////////////////////////////
    public class ValidateRadioField : IValidateField
    {
      public ValidateRadioField(string table, string countField, string groupField,
        string groupColumn, Type groupFieldType)
      {
        table_ = table;
        countField_ = countField;
        groupField_ = groupField;
        groupColumn_ = groupColumn;
        groupFieldType_ = groupFieldType;
      }

      public void Validate(IDatabaseConnection conn, IDatabaseTransaction trans, object value,
        TableInfo ti, DataGridViewRow row)
      {
        // The group value is found by matching grid column names against groupColumn_ in the
        // edited row.
        object group = null;
        for (int i = 0; i < row.Cells[0].DataGridView.Columns.Count; ++i)
        {
          if (row.Cells[0].DataGridView.Columns[i].Name == groupColumn_)
          {
            group = row.Cells[i].Value;
            break;
          }
        }

        // Only a value that converts to true is checked. Clearing a selection is always allowed.
        if (!Convert.ToBoolean(value))
          return;

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // Counts other rows in the same group that are already marked true in the database. Any
        // nonzero count rejects the new selection.
        string groupElement = conn.FormatElement(Convert.ChangeType(group, groupFieldType_), ref parameters);
        string exclude = "";
        // With a key field, the edited row itself is excluded by its key. This lets a row that is
        // already stored as true be saved again without conflicting with itself.
        if (ti.HasKeyField)
          exclude = " AND " + ti.KeyField + " <> " + conn.FormatElement(Convert.ChangeType(row.Cells[ti.KeyColumn].Value, ti.KeyFieldType), ref parameters);
        ISQLCommand cmd = conn.CreateSQLCommand("SELECT COUNT(" + countField_ + ") FROM "
          + table_ + " WHERE " + countField_ + " = " + conn.FormatBoolean(true) + " AND "
          + groupField_ + " = " + groupElement + exclude);
        AddParameters(cmd, parameters);
        if (Convert.ToInt64(cmd.ExecuteScalar(trans)) > 0)
            throw new ValidateException("A value is already selected in this group.");
      }

      /// <summary>
      /// Binds the parameters collected by FormatElement for the group and key values, each as a
      /// string.
      /// </summary>
      protected void AddParameters(ISQLCommand cmd, Dictionary<string, string> parameters)
      {
        foreach (string key in parameters.Keys)
          cmd.AddString(key, parameters[key]);
      }

      private string table_;
      private string countField_;
      private string groupField_;
      private string groupColumn_;
      private Type groupFieldType_;
    }
  }
}
