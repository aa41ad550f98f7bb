/*
 * Shows the database log in a three-column grid and lets the user delete, export, print or preview
 * entries. ShowGrid builds the columns, fills them through Populate, sizes them and creates the
 * print document. Each row's Tag holds the entry's LogID, so deletion can address the stored
 * record. For printing, the grid is switched to a 6-point font, a DataGridViewPrinter is built
 * over it, and the screen font and widths are restored in finally. Delete runs from the button,
 * from the Delete key in the grid, or from key-up on the form. Each path deletes the selected rows
 * and then reloads.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LorsaNor;
using Utility;
using Properties = BradeTra.Properties;

namespace Telnovex.UI
{
    public partial class LogForm : Form
    {
        /// <summary>
        /// A new CLog is built on this database's Connection for each read or delete.
        /// </summary>
        private IDatabase m_db;
        private DataGridView dataGridView;
        private Button btnDelete;
        private Button btnExport;
        private Button btnPrint;
        private Button btnPrintPreview;
        private System.Drawing.Printing.PrintDocument printDocument;
        private PrintDialog printDialog;
        /// <summary>
        /// Rebuilt by SetupPrintView before each print or preview. HandlePrintPageEvent draws pages
        /// through it, so it must exist before printDocument prints.
        /// </summary>
        private DataGridViewPrinter dataGridViewPrinter;

        /// <summary>
        /// Print-only font. m_screenFont keeps the grid's designer font so it can be put back after
        /// printing.
        /// </summary>
        private Font m_printerFont = new Font("Arial", 6, FontStyle.Regular, GraphicsUnit.Point);
        private Font m_screenFont;

        public LogForm(IDatabase database)
        {
            m_db = database;
            InitializeComponent();

            btnDelete.Text = Properties.Resources.LogButtonDelete;
            btnExport.Text = Properties.Resources.LogButtonExport;
            btnPrint.Text = Properties.Resources.LogButtonPrint;
            btnPrintPreview.Text = Properties.Resources.LogButtonPrintPreview;
            Text = Properties.Resources.LogTitle;


            // Captured before any font switch, so it is the on-screen font.
            m_screenFont = dataGridView.Font;

            InitializePrintDialog();
            ShowGrid();
        }

        private String FormatType(ENUM_TYPE_EX type)
        {
            // Maps each known log type to a localized label. Any other value gets the Unknown
            // label.
            if (type == ENUM_TYPE_EX.ALARMS)
            {
                return Properties.Resources.LogTypeAlarms;
            }

            if (type == ENUM_TYPE_EX.DATABASE)
            {
                return Properties.Resources.LogTypeDatabase;
            }

            if (type == ENUM_TYPE_EX.DEVICE)
            {
                return Properties.Resources.LogTypeDeviceConnection;
            }

            if (type == ENUM_TYPE_EX.PACKETS)
            {
                return Properties.Resources.LogTypePackets;
            }

            if (type == ENUM_TYPE_EX.SCHEDULES)
            {
                return Properties.Resources.LogTypeSchedules;
            }

            return Properties.Resources.LogTypeUnknown;
        }

        private void Populate()
        {
            try
            {

                // Reloads from scratch, so deleted entries vanish. If reading fails, the error is
                // logged and the grid keeps whatever rows were added before the failure.
                dataGridView.Rows.Clear();

                CLog log = new CLog(m_db.Connection);
                foreach (CLogDataEx entry in log.GetLogEntries(null))
                {
                    // Cell values follow the column order set in ShowGrid: date and time, type,
                    // description.
                    int rowIdx = dataGridView.Rows.Add(entry.m_dtLog, FormatType(entry.m_eType), entry.m_strLogDesc);
                    // DeleteRows unboxes this Tag as LogID, so it must hold that type.
                    dataGridView.Rows[rowIdx].Tag = entry.m_nLogID;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Fits each column to its content, then spreads any spare width across the columns.
        /// Example: a 360-wide grid gives 356 usable width. With a row header of 41 and columns of
        /// 100, 60 and 150, the total is 351, leaving 5 spare. That gives 1 extra per column with 2
        /// left over, so columns 0 and 1 grow by 2, column 2 grows by 1, and the total becomes 356.
        /// When content is wider than the view, columns keep their fitted widths.
        /// </summary>
        private void ResizeColumns()
        {
            if (dataGridView.ColumnCount == 0)
            {
                return;
            }

            int columnWidth = dataGridView.RowHeadersWidth;

            for (int i = 0; i < dataGridView.ColumnCount; i++)
            {
                dataGridView.AutoResizeColumn(i);
                columnWidth += dataGridView.Columns[i].Width;
            }

            int viewableScreenWidth = dataGridView.Size.Width - 4; // 4 = Border around the dataGridView

            if (viewableScreenWidth > columnWidth)
            {
                int extraWidthPerColumn = (viewableScreenWidth - columnWidth) / dataGridView.ColumnCount;
                int leftOverWidth = (viewableScreenWidth - columnWidth) % dataGridView.ColumnCount;

                columnWidth = dataGridView.RowHeadersWidth;
                for (int i = 0; i < dataGridView.ColumnCount; i++)
                {
                    dataGridView.Columns[i].Width += extraWidthPerColumn + (i < leftOverWidth ? 1 : 0);
                    columnWidth += dataGridView.Columns[i].Width;
                }
            }
        }

        private void ShowGrid()
        {
            // Setting the count to 0 first drops any existing columns before three fresh ones are
            // made.
            dataGridView.ColumnCount = 0;
            dataGridView.ColumnCount = 3;

            dataGridView.Columns[0].Name = Properties.Resources.LogDateTime;
            dataGridView.Columns[1].Name = Properties.Resources.LogType;
            dataGridView.Columns[2].Name = Properties.Resources.LogDescription;

            // The grid must be unbound, because Rows.Add is not allowed on a data-bound
            // DataGridView, and Populate relies on it.
            dataGridView.DataSource = null;

            Populate();

            ResizeColumns();

            // A new document is created on each call. Its settings are seeded from a fresh
            // dialog's default printer before the user ever opens the dialog.
            printDocument = new System.Drawing.Printing.PrintDocument();
            printDocument.PrintPage += HandlePrintPageEvent;
            printDocument.DocumentName = Properties.Resources.LogTitle;
            InitializePrintDialog();
            SetPrintDocumentSettings(printDialog);
        }

        private void DeleteRows()
        {
            // Does nothing without a selection or without a Yes answer. The first failed delete
            // stops the rest and is logged. Callers reload the grid afterward.
            if (dataGridView.SelectedRows.Count == 0)
            {
                return;
            }

            if (MessageBox.Show(Properties.Resources.LogConfirmDelete, Properties.Resources.LogTitle, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            CLog log = new CLog(m_db.Connection);
            try
            {
                foreach (DataGridViewRow row in dataGridView.SelectedRows)
                {
                    log.DeleteServerLogByID(null, (LogID)row.Tag);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }


        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Reloads even when the user declined, so the grid always reflects the database.
            DeleteRows();
            Populate();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = Properties.Resources.LogExportTXT;
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.DefaultExt = Properties.Resources.LogExportTXTExt;

                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // Writes one line per grid row with no header, and each cell, the last included,
                // is followed by a tab.
                using (StreamWriter sw = new StreamWriter(saveFileDialog.FileName))
                {
                    foreach (DataGridViewRow dataGridViewRow in dataGridView.Rows)
                    {
                        foreach (DataGridViewCell cell in dataGridViewRow.Cells)
                        {
                            // Convert.ToString turns a null cell into an empty string, so empty
                            // cells still keep their tab.
                            sw.Write(Convert.ToString(cell.Value) + "\t");
                        }
                        sw.WriteLine();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        private void SetPrinterFont()
        {
            // Columns are fitted to the small font only, without spreading spare width, so print
            // widths follow the text.
            dataGridView.Font = m_printerFont;
            for (int i = 0; i < dataGridView.ColumnCount; i++)
            {
                dataGridView.AutoResizeColumn(i);
            }
        }

        private void SetScreenFont()
        {
            // Restoring the font needs ResizeColumns again to refit the on-screen width.
            dataGridView.Font = m_screenFont;
            ResizeColumns();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Printing happens only if the user confirms the dialog. The finally block restores
            // the screen font even if Print throws.
            if (GetPrintSettings())
            {
                try
                {
                    SetPrinterFont();
                    SetupPrintView();
                    printDocument.Print();
                }
                finally
                {
                    SetScreenFont();
                }
            }
        }
        private void btnPrintPreview_Click(object sender, EventArgs e)
        {
            if (GetPrintSettings())
            {
                try
                {
                    SetPrinterFont();
                    // The font is switched before the printer object is built, so it works from
                    // the grid in its print font.
                    SetupPrintView();

                    PrintPreviewDialog TbtnLibraryPrintDialog = new PrintPreviewDialog();
                    TbtnLibraryPrintDialog.Document = printDocument;
                    TbtnLibraryPrintDialog.Size = new Size(700, 900);

                    // Blocks until the preview closes, so the finally block restores the screen
                    // font only afterward.
                    TbtnLibraryPrintDialog.ShowDialog();
                }
                finally
                {
                    SetScreenFont();
                }
            }
        }

        private void InitializePrintDialog()
        {
            // Page ranges, selection, print-to-file, help and network browsing are all turned off,
            // so the user can choose only the printer and its options.
            printDialog = new PrintDialog();
            printDialog.AllowCurrentPage = false;
            printDialog.AllowPrintToFile = false;
            printDialog.AllowSelection = false;
            printDialog.AllowSomePages = false;
            printDialog.PrintToFile = false;
            printDialog.ShowHelp = false;
            printDialog.ShowNetwork = false;
        }

        private bool GetPrintSettings()
        {
            // On cancel, returns false and leaves the document's current settings unchanged.
            if (printDialog.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            SetPrintDocumentSettings(printDialog);
            return true;
        }

        private void SetPrintDocumentSettings(PrintDialog printDialog)
        {
            printDocument.PrinterSettings = printDialog.PrinterSettings;
            printDocument.DefaultPageSettings = printDialog.PrinterSettings.DefaultPageSettings;
            // Margins are in hundredths of an inch, so each side gets 0.4 inch.
            printDocument.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(40, 40, 40, 40);
        }


        private void SetupPrintView()
        {
            dataGridViewPrinter = new DataGridViewPrinter(dataGridView, printDocument,
                true, true, Properties.Resources.LogTitle,
                new Font("Arial", 18, FontStyle.Bold, GraphicsUnit.Point),
                Color.Black, true);
        }

        private void HandlePrintPageEvent(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // The print system keeps requesting pages while the printer reports that more remain.
            e.HasMorePages = dataGridViewPrinter.DrawDataGridView(e.Graphics);
        }


        private void LogForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Same action as the grid's KeyDown handler below. Handled stops further processing of
            // the key.
            if (e.KeyCode == Keys.Delete)
            {
                DeleteRows();
                Populate();
                e.Handled = true;
            }
        }

        private void dataGridView__SizeChanged(object sender, EventArgs e)
        {
            ResizeColumns();
        }

        private void dataGridView__KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteRows();
                Populate();
                e.Handled = true;
            }
        }
    }
}
