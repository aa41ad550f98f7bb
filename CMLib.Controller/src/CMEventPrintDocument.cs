using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;

namespace CMLib
{
    /// <summary>
    /// A class that derives from .NET's printdocument and is able to print CMTableRows
    /// </summary>
    public class CMEventPrintDocument : PrintDocument
    {
        /// <summary>
        /// Created in OnBeginPrint and disposed in OnEndPrint, so it only exists during a print
        /// job.
        /// </summary>
        private Font _printFont;
        private int _rowIndex;          //index of the current row to print
        /// <summary>
        /// Kept across OnPrintPage calls so a row taller than one page continues on the next page.
        /// </summary>
        private string[] _lines;        //lines of a row that can not fit on a page
        /// <summary>
        /// Zero means the current row has not been split into lines yet.
        /// </summary>
        private int _lineIndex;         //current line index
        private int _pageNumber;        //page number

        /// <summary>
        /// The rows that should be printed
        /// </summary>
        public List<CMTableRow> Rows { get; set; }

        /// <summary>
        /// Name of the site printed on the top of each page
        /// </summary>
        public string SiteName { get; set; }

        /// <summary>
        /// Date saved in the header of each page
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Construct a new printdocument that can print CMTableRow objects.
        /// For printing to work you should set up the printdocument and a printpreviewdialog like this
        /// CMEventPrintDocument myPrintDocument = new CMEventPrintDocument();
        /// myPrintDocument.Rows = list of rows to print;
        /// PrintPreviewDialog ppd = new PrintPreviewDialog();
        /// ppd.Document = myPrintDocument;
        /// ppd.ShowDialog();
        /// </summary>
        public CMEventPrintDocument()
        {
            Rows = null;
            SiteName = "";
            Date = DateTime.Now;
        }

        /// <summary>
        /// Overrides the print document class. The printpreview sets up the printdocument
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBeginPrint(PrintEventArgs e)
        {
            // Counters are reset here so a second preview or print starts again from the first row
            // and page one.
            base.OnBeginPrint(e);
            _printFont = new Font("Verdana", 10);
            _rowIndex = 0;
            _pageNumber = 1;
        }

        /// <summary>
        /// Overrides the printdocuments class OnEndPrint. Makes sure we release resources after we are done with them.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEndPrint(PrintEventArgs e)
        {
            base.OnEndPrint(e);
            // Disposed per job; the next OnBeginPrint creates a new font.
            _printFont.Dispose();
        }

        /// <summary>
        /// Called whenever the print document class needs to print. Prints one CMTableRow at the time
        /// and puts the text on a page. If the text does not fits in the page the text fills the page
        /// and the rest of the text is printed in the next page.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);

            Graphics g = e.Graphics;

            //position where we start printing
            float x = e.MarginBounds.Left;
            float top = e.MarginBounds.Top;

            //height of a row
            float rowHeight = _printFont.GetHeight(g);
            
            //max number of rows per page
            float max = e.MarginBounds.Height / rowHeight;

            //print sitename on the top
            SizeF pixelSize = g.MeasureString(SiteName, _printFont);

            // Centred horizontally between the margins and drawn halfway into the top margin.
            g.DrawString(SiteName, _printFont, Brushes.Black, e.MarginBounds.Width / 2 - pixelSize.Width / 2 + e.MarginBounds.Left, e.MarginBounds.Top / 2); //print the sitename on top

            // Two row heights below the bottom margin, so the footer sits in the bottom margin.
            float y = e.MarginBounds.Bottom + 2 * rowHeight;

            //print date at the bottom left
            g.DrawString(Date.ToString(), _printFont, Brushes.Black, e.MarginBounds.Left, y);

            //print pagenumber at the bottom right
            pixelSize = g.MeasureString(_pageNumber.ToString(), _printFont);

            g.DrawString(_pageNumber.ToString(), _printFont, Brushes.Black, e.MarginBounds.Right - pixelSize.Width, y);

            if (Rows == null || _rowIndex >= Rows.Count)
            {
                e.HasMorePages = false;
                return;
            }

            // i counts rows on this page; the row date takes slot 0 and slots 1 and 2 are left
            // blank.
            int i = 0;
            y = top + i++ * rowHeight;

            // The row date is printed on every page, including pages that continue a split row.
            g.DrawString(Rows[_rowIndex].Date.ToString(), _printFont, Brushes.Black, x, y);

            i += 2;

            //print text
            if (_lineIndex == 0)
            {
                //get the lines of this row
                _lines = Rows[_rowIndex].Text.Split(new char[] { '\n' });
            }

            // Available width in page units, for example 850 - 100 = 750.
            int pixels = e.MarginBounds.Right - e.MarginBounds.Left;

            // Stops when the page is full or the row's lines run out, whichever comes first.
            while (i < max && _lineIndex < _lines.Length)
            {
                y = top + i++ * rowHeight;

                // Measured again on each pass, because the stored line is replaced by its
                // unprinted remainder.
                if (g.MeasureString(_lines[_lineIndex], _printFont).Width > pixels) //if the line is longer then the width of the page
                {
                    List<string> splits = SplitLine(_lines[_lineIndex], pixels, g); //split the line

                    // The remainder replaces the current line, so _lineIndex stays put and the
                    // next loop pass prints it.
                    if (splits.Count > 1)
                        _lines[_lineIndex] = splits[1]; //overwrite the remaining part of the line next row
                    else
                        _lineIndex++; //didn't split. Just jump to the next line

                    g.DrawString(splits[0], _printFont, Brushes.Black, x, y);  //print the first part of the split
                }
                else
                {
                    g.DrawString(_lines[_lineIndex++], _printFont, Brushes.Black, x, y);
                }
            }

            //if we have printed all the lines for the current row jump
            //to the next row and reset the line index to the beginning
            if (_lineIndex >= _lines.Length)
            {
                _rowIndex++;
                _lineIndex = 0;
            }

            // Only one row is started per page, so every row begins on a new page.
            e.HasMorePages = _rowIndex < Rows.Count; //set haspages to false to stop printing

            _pageNumber++;
        }

        /// <summary>
        /// Split a text line into two parts at a whitespace
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pixels"></param>
        /// <param name="gdiPage"></param>
        /// <returns></returns>
        private List<string> SplitLine(string line, int pixels, Graphics gdiPage)
        {
            List<string> splits = new List<string>();
            string[] text = line.Split(' ');

            if (text.Length > 1)
            {
                StringBuilder sb = new StringBuilder();
                int i;
                string prev = "";
                for (i = 0; i < text.Length; ++i)
                {
                    sb.Append(text[i]);
                    if (gdiPage.MeasureString(sb.ToString(), _printFont).Width > pixels) //if the string is too long
                    {
                        // A first word that is too wide on its own is taken whole, and i moves
                        // past it so the rest begins at the next word.
                        if (i == 0)
                            splits.Add(text[i++]);
                        else
                            splits.Add(prev);

                        // Cleared so the rest is rebuilt from word i onward in the second loop.
                        sb.Clear();
                        break;
                    }
                    prev = sb.ToString();
                    sb.Append(' '); //add whitespace to the string
                }

                // A space goes between words but not after the last one.
                int end = text.Length - 1;
                for (; i < text.Length; ++i)
                {
                    sb.Append(text[i]);
                    if (i < end)
                        sb.Append(' '); //add whitespace
                }
                // Can be empty when every word fits, for example when the line is only too wide
                // because of spaces.
                splits.Add(sb.ToString()); //add the rest of the string
            }
            else
            {
                splits.Add(line);
            }

            return splits;
        }       
    }
}
