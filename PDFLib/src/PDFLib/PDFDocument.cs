/*
 * Wraps a PDFBox document so callers can build a PDF page by page: NewPage opens a page and its
 * content stream, the drawing methods write text, lines, boxes and images to that stream, and Save
 * writes the file and releases it. The current page, content stream, font and PointSize are shared
 * state, so every drawing call lands on the page opened most recently. DrawTextBox word-wraps a
 * string using StringWidth and DrawString, and DrawTableCell combines it with DrawBox. NewPage
 * must come before any drawing, because the content stream starts null.
 */
namespace PDFLib
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using org.apache.pdfbox.pdmodel;
    using org.apache.pdfbox.pdmodel.common;
    using org.apache.pdfbox.pdmodel.edit;
    using org.apache.pdfbox.pdmodel.font;
    using org.apache.pdfbox.pdmodel.graphics.xobject;

    public class PDFDocument : IDisposable
    {
        /// <summary>
        /// Owns the PDFBox document until Save or Dispose closes it and sets the field to null,
        /// after which no other member can be used.
        /// </summary>
        private PDDocument document_ = new PDDocument();
        /// <summary>
        /// Replaced on every NewPage; this first instance is never added to the document but backs
        /// PageWidth and PageHeight until then.
        /// </summary>
        private PDPage page_ = new PDPage();
        /// <summary>
        /// Null until the first NewPage; DrawImage swaps it for a new append-mode stream on the
        /// same page.
        /// </summary>
        private PDPageContentStream contentStream_;

        /// <summary>
        /// Maps each PDFFont value to one of the fourteen standard Type 1 fonts, so the Font setter
        /// needs no embedding.
        /// </summary>
        private Dictionary<PDFFont, PDFont> fonts_ = new Dictionary<PDFFont, PDFont>();
        private PDFont font_;

        public PDFDocument()
        {
            fonts_.Add(PDFFont.COURIER, PDType1Font.COURIER);
            fonts_.Add(PDFFont.COURIER_BOLD, PDType1Font.COURIER_BOLD);
            fonts_.Add(PDFFont.COURIER_BOLD_OBLIQUE, PDType1Font.COURIER_BOLD_OBLIQUE);
            fonts_.Add(PDFFont.COURIER_OBLIQUE, PDType1Font.COURIER_OBLIQUE);

            fonts_.Add(PDFFont.HELVETICA, PDType1Font.HELVETICA);
            fonts_.Add(PDFFont.HELVETICA_BOLD, PDType1Font.HELVETICA_BOLD);
            fonts_.Add(PDFFont.HELVETICA_BOLD_OBLIQUE, PDType1Font.HELVETICA_BOLD_OBLIQUE);
            fonts_.Add(PDFFont.HELVETICA_OBLIQUE, PDType1Font.HELVETICA_OBLIQUE);

            fonts_.Add(PDFFont.SYMBOL, PDType1Font.SYMBOL);

            fonts_.Add(PDFFont.TIMES_ROMAN, PDType1Font.TIMES_ROMAN);
            fonts_.Add(PDFFont.TIMES_BOLD, PDType1Font.TIMES_BOLD);
            fonts_.Add(PDFFont.TIMES_BOLD_ITALIC, PDType1Font.TIMES_BOLD_ITALIC);
            fonts_.Add(PDFFont.TIMES_ITALIC, PDType1Font.TIMES_ITALIC);

            fonts_.Add(PDFFont.ZAPF_DINGBATS, PDType1Font.ZAPF_DINGBATS);

            // Times Roman stays the current font until a caller assigns Font.
            font_ = fonts_[PDFFont.TIMES_ROMAN];

            PointSize = 12; //default font size
            // Computed once here as 18 from the 12 point default; changing PointSize later does
            // not update Leading.
            Leading = PointSize * 1.5f;

            // Sets up log4j's basic console configuration before any PDFBox work runs.
            org.apache.log4j.BasicConfigurator.configure();
        }

        public void NewPage(float width, float height, bool landscape)
        {
            // The previous page's stream must be closed before a new one is opened, or its
            // operators would never be flushed to that page.
            if (contentStream_ != null) contentStream_.close(); //close current stream
            page_ = new PDPage(); //create new page
            if (landscape)
            {
                // Landscape swaps the two sides, so a 612 by 792 request becomes a 792 wide by 612
                // high media box.
                page_.setMediaBox(new PDRectangle(height, width));	//default is Letter Portrait
            }
            else
            {
                page_.setMediaBox(new PDRectangle(width, height));	//default is Letter Portrait
            }
            document_.addPage(page_); //add it to the document
            // This stream stays current for all drawing calls until the next NewPage or DrawImage.
            contentStream_ = new PDPageContentStream(document_, page_); //create a new content stream
        }

        public void NewPage(PDFPageSize pageSize, bool landscape)
        {
            // Sizes are in PDF user units of 1/72 inch, so letter is 8.5 x 72 = 612 by 11 x 72 =
            // 792; any value the switch does not list keeps these.
            float width = 612; //default to letter
            float height = 792;

            switch (pageSize)
            {
                case PDFPageSize.LETTER:
                    width = 612;
                    height = 792;
                    break;
                // Same dimensions as LETTER.
                case PDFPageSize.PS85x11:
                    width = 612;
                    height = 792;
                    break;
                case PDFPageSize.PS11x17:
                    width = 792;
                    height = 1224;
                    break;
                case PDFPageSize.A0:
                    width = 2383.9370f;
                    height = 3370.3938f;
                    break;
                case PDFPageSize.A1:
                    width = 1683.7795f;
                    height = 2383.9370f;
                    break;
                case PDFPageSize.A2:
                    width = 1190.5513f;
                    height = 1683.7795f;
                    break;
                case PDFPageSize.A3:
                    width = 841.88977f;
                    height = 1190.5513f;
                    break;
                case PDFPageSize.A4:
                    width = 595.27563f;
                    height = 841.88977f;
                    break;
                case PDFPageSize.A5:
                    width = 419.52756f;
                    height = 595.27563f;
                    break;
                case PDFPageSize.A6:
                    width = 297.63782f;
                    height = 419.52756f;
                    break;
            }

            NewPage(width, height, landscape);
        }

        public float PointSize { get; set; }
        public float Leading { get; set; }
        /// <summary>
        /// Write-only; a PDFFont value missing from fonts_ makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public PDFFont Font { set { font_ = fonts_[value]; } }

        public void DrawString(float x, float y, string s, float rotation)
        {
            // Each call is a self-contained text object, so font, size and position are set again
            // every time and nothing carries over between strings.
            contentStream_.beginText();
            contentStream_.setFont(font_, PointSize);
            contentStream_.moveTextPositionByAmount(x, y);
            // Sets the text matrix to a rotation anchored at x, y.
            contentStream_.setTextRotation(rotation, x, y);
            contentStream_.drawString(s);
            contentStream_.endText();
        }

        public void DrawImage(float x, float y, string fileName, float w, float h)
        {
            // The page's stream is closed so the image can be written, then reopened below in
            // append mode.
            contentStream_.close(); //temporarily end this content stream 

            using (Bitmap img = new Bitmap(fileName))
            {
                java.awt.image.BufferedImage image = new java.awt.image.BufferedImage(img.Width, img.Height, java.awt.image.BufferedImage.TYPE_INT_RGB);
                //copy the bitmap pixel by pixel into an RGB image

                for (int i = 0; i < img.Width; i++)
                {
                    for (int j = 0; j < img.Height; j++)
                    {
                        System.Drawing.Color pixel = img.GetPixel(i, j);
                        // Packs the channels into one RGB int and drops any alpha, for example R
                        // 255, G 128, B 0 gives 16711680 + 32768 + 0 = 16744448.
                        int colorAsWord = (pixel.R << 16) + (pixel.G << 8) + pixel.B;
                        image.setRGB(i, j, colorAsWord);
                    }
                }

                // create a jpeg image from the pixels
                PDJpeg pdImage = new PDJpeg(document_, image);

                //start new content stream in append mode so image is added on top of the page as opposed to an entire new page
                contentStream_ = new PDPageContentStream(document_, page_, true, true);

                //if neither width nor height was given the image is drawn at its native resolution,
                //else it is drawn scaled to the given width and height

                if (w == 0 && h == 0)
                {
                    contentStream_.drawImage(pdImage, x, y);
                }
                else
                {
                    // Any other w or h, including only one of them being zero, scales the image to
                    // exactly w by h.
                    contentStream_.drawXObject(pdImage, x, y, w, h);
                }
            }
        }

        public float PageWidth
        {
            get
            {
                // Reads the current page's media box, which reflects the landscape swap made in
                // NewPage.
                return page_.findMediaBox().getWidth();
            }
        }

        public float PageHeight
        {
            get
            {
                return page_.findMediaBox().getHeight();
            }
        }

        public float StringWidth(string s)
        {
            // Font widths come in thousandths of a text unit, so a width of 500 at 12 points gives
            // 500 * 12 / 1000 = 6 units.
            return (font_.getStringWidth(s) * PointSize / 1000.0f);
        }

        public void SetStrokingColor(int r, int g, int b)
        {
            contentStream_.setStrokingColor(r, g, b);
        }

        public void SetNonStrokingColor(int r, int g, int b)
        {
            contentStream_.setNonStrokingColor(r, g, b);
        }

        public void SaveGraphicsState()
        {
            contentStream_.saveGraphicsState();
        }

        public void RestoreGraphicsState()
        {
            contentStream_.restoreGraphicsState();
        }

        public void DrawLine(float x1, float y1, float x2, float y2)
        {
            contentStream_.drawLine(x1, y1, x2, y2);
        }

        /// <summary>
        /// (x, y) is the bottom-left corner; the four sides are drawn counter-clockwise back to the
        /// start.
        /// </summary>
        public void DrawBox(float x, float y, float width, float height)
        {
            contentStream_.drawLine(x, y, x + width, y);
            contentStream_.drawLine(x + width, y, x + width, y + height);
            contentStream_.drawLine(x + width, y + height, x, y + height);
            contentStream_.drawLine(x, y + height, x, y);
        }

        public void DrawTableCell(float x, float y, float width, float height, float xpad, float ypad, string s, Justification justification)
        {
            DrawBox(x, y, width, height);
            // The text box keeps the full cell width; ypad lowers both the first baseline and the
            // bottom limit that stops wrapping.
            DrawTextBox(x + xpad, y - ypad, width, height, s, justification);
        }

        public void DrawTextBox(float x, float y, float width, float height, string s, Justification justification)
        {
            //draws string to the box defined by x and y and width and height

            float currentY = y + height - PointSize;

            // Splitting only on single spaces means runs of spaces yield empty tokens, which are
            // kept as extra spaces within a line.
            string[] tokens = s.Split(' ');

            string line = "";
            foreach (string token in tokens)
            {
                string testLine = "";

                if (string.IsNullOrEmpty(line))
                {
                    testLine = token;
                }
                else
                {
                    testLine = line + " " + token;
                }

                // A line is kept only while strictly narrower than the box; a single token wider
                // than the box is never split and is carried whole to the next line.
                if (StringWidth(testLine) < width)
                {
                    line = testLine;
                }
                else
                {
                    float currentX = x;
                    if (justification == Justification.RIGHT)
                    {
                        // Right and center alignment are measured from the finished line's width,
                        // so each line is aligned on its own.
                        currentX = x + width - StringWidth(line);
                    }
                    else if (justification == Justification.CENTER)
                    {
                        currentX = x + (width / 2) - (StringWidth(line) / 2);
                    }

                    DrawString(currentX, currentY, line, 0);
                    line = token;
                    // Lines go down the page; with y 100, height 50, PointSize 12 and Leading 18,
                    // baselines fall at 138, 120 and 102, then 84 is below y and the method
                    // returns.
                    currentY = currentY - Leading;

                    // Returning here drops the token just moved into line along with any remaining
                    // tokens.
                    if (currentY < y) return; //bail out of we're below the bottom
                }
            }

            // Flushes the last partial line, which the loop only draws once a following token
            // overflows.
            if (!string.IsNullOrEmpty(line))
            {
                float currentX = x;
                if (justification == Justification.RIGHT)
                {
                    currentX = x + width - StringWidth(line);
                }
                else if (justification == Justification.CENTER)
                {
                    currentX = x + (width / 2) - (StringWidth(line) / 2);
                }

                DrawString(currentX, currentY, line, 0);
            }
        }

        public void Save(string fileName)
        {
            if (contentStream_ != null)
            {
                contentStream_.close();

                if (document_ != null)
                {
                    document_.save(fileName);
                }

                // Both fields are set to null after saving, so this object cannot draw or save
                // again and a later Dispose finds nothing to close.
                contentStream_.close();
                contentStream_ = null;
            }

            if (document_ != null)
            {
                document_.close();
                document_ = null;
            }
        }

        public enum Justification { LEFT, RIGHT, CENTER };

        // Implementation of IDisposable pattern

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);

            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose closes the stream and document; the finalizer passes false
            // and so does nothing.
            if (disposing)
            {
                if (contentStream_ != null)
                {
                    contentStream_.close();
                    contentStream_ = null;
                }

                if (document_ != null)
                {
                    document_.close();
                    document_ = null;
                }
            }
        }

        ~PDFDocument()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

    }
}
