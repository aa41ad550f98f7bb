/*
 * Draws a DataGridView onto print pages, one page per call, for a PrintDocument page handler. The
 * next row index and the page count live in fields between calls, so one printer object must serve
 * a whole job in order. When all rows are drawn it resets itself for the next job. Layout comes
 * from the document's default margins and paper size, and column widths come from the grid, so the
 * printout matches what is on screen.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Telnovex.UI
{
    /// <summary>
    /// Prints a grid page by page, as LogForm and RecentMeasurementForm call it (its source is not
    /// in the suite): the title on the first page, the column headers on every page, the rows at
    /// the grid's column widths and an optional page number. DrawDataGridView draws one page and
    /// returns true while rows are left for another.
    /// </summary>
    public class DataGridViewPrinter
    {
        private DataGridView m_grid;
        private PrintDocument m_document;
        private bool m_centerOnPage;
        private bool m_withTitle;
        private string m_title;
        private Font m_titleFont;
        private Color m_titleColor;
        private bool m_withPaging;
        /// <summary>
        /// Index of the next row to print; it carries over from one page to the next.
        /// </summary>
        private int m_row;
        /// <summary>
        /// Pages drawn in the current job; it is incremented before drawing, so the first page is
        /// 1.
        /// </summary>
        private int m_page;

        public DataGridViewPrinter(DataGridView grid, PrintDocument document, bool centerOnPage, bool withTitle,
            string title, Font titleFont, Color titleColor, bool withPaging)
        {
            m_grid = grid;
            m_document = document;
            m_centerOnPage = centerOnPage;
            m_withTitle = withTitle;
            m_title = title;
            m_titleFont = titleFont;
            m_titleColor = titleColor;
            m_withPaging = withPaging;
        }

        public bool DrawDataGridView(Graphics g)
        {
            // Taken from DefaultPageSettings rather than the per-page event, so every page gets
            // the same layout. The usable bottom is the paper height minus the bottom margin.
            PageSettings ps = m_document.DefaultPageSettings;
            float left = ps.Margins.Left;
            float top = ps.Margins.Top;
            float bottom = ps.PaperSize.Height - ps.Margins.Bottom;
            float width = 0;
            foreach (DataGridViewColumn column in m_grid.Columns)
            {
                width += column.Width;
            }
            if (m_centerOnPage)
            {
                // Centring ignores the left margin; for example, paper 850 wide and columns
                // totalling 300 gives left = 275.
                left = (ps.PaperSize.Width - width) / 2;
            }
            m_page++;

            float y = top;
            // The title goes on page 1 only, and moves the header down by its height plus 10.
            if (m_withTitle && m_page == 1)
            {
                using (Brush brush = new SolidBrush(m_titleColor))
                {
                    g.DrawString(m_title, m_titleFont, brush, left, y);
                }
                y += g.MeasureString(m_title, m_titleFont).Height + 10;
            }

            Font font = m_grid.Font;
            // Rows are the font height plus 6; text is inset 2 across and 3 down and clipped to
            // column width minus 4.
            float rowHeight = font.GetHeight(g) + 6;
            float x = left;
            // The header row is drawn on every page before the data rows.
            foreach (DataGridViewColumn column in m_grid.Columns)
            {
                g.FillRectangle(Brushes.LightGray, x, y, column.Width, rowHeight);
                g.DrawRectangle(Pens.Black, x, y, column.Width, rowHeight);
                g.DrawString(column.HeaderText, font, Brushes.Black, new RectangleF(x + 2, y + 3, column.Width - 4, rowHeight));
                x += column.Width;
            }
            y += rowHeight;

            while (m_row < m_grid.Rows.Count)
            {
                DataGridViewRow row = m_grid.Rows[m_row];
                // The new-row placeholder is skipped without using any space.
                if (row.IsNewRow)
                {
                    m_row++;
                    continue;
                }
                // A row that would cross the bottom ends the page without advancing m_row, so the
                // next call starts with that row.
                if (y + rowHeight > bottom)
                {
                    break;
                }
                x = left;
                foreach (DataGridViewColumn column in m_grid.Columns)
                {
                    g.DrawRectangle(Pens.Black, x, y, column.Width, rowHeight);
                    g.DrawString(System.Convert.ToString(row.Cells[column.Index].FormattedValue), font, Brushes.Black,
                        new RectangleF(x + 2, y + 3, column.Width - 4, rowHeight));
                    x += column.Width;
                }
                y += rowHeight;
                m_row++;
            }

            if (m_withPaging)
            {
                // The page number goes 5 below the bottom-margin line, under the last possible
                // row.
                g.DrawString("Page " + m_page, font, Brushes.Black, left, bottom + 5);
            }

            // Once no rows are left, both counters reset so a second print or preview starts at
            // row 0, page 1. The caller should pass the return value to HasMorePages.
            bool more = m_row < m_grid.Rows.Count;
            if (!more)
            {
                m_row = 0;
                m_page = 0;
            }
            return more;
        }
    }
}
