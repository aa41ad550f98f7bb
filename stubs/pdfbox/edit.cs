// Stand-in for org.apache.pdfbox.pdmodel.edit.PDPageContentStream (PDFBox 1.8 through IKVM): the drawing
// calls PDFLib makes, handed on to a PDFsharp XGraphics on the page. PDFBox puts the origin at the
// bottom left, PDFsharp at the top left, so every y is turned over against the page height.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using org.apache.pdfbox.pdmodel.font;
using org.apache.pdfbox.pdmodel.graphics.xobject;

namespace org.apache.pdfbox.pdmodel.edit
{
    public class PDPageContentStream
    {
        private XGraphics gfx_;
        private readonly double pageHeight_;
        private XColor stroke_ = XColors.Black, fill_ = XColors.Black;
        private readonly Stack<XColor[]> saved_ = new Stack<XColor[]>();
        private PDFont font_;
        private float fontSize_;
        private double textX_, textY_, textAngle_;

        public PDPageContentStream(PDDocument document, PDPage sourcePage)
            : this(document, sourcePage, false, true)
        {
        }

        /// <summary>
        /// document and compress are ignored in this stub, whereas PDFBox uses compress to decide
        /// whether the content stream is compressed.
        /// </summary>
        public PDPageContentStream(PDDocument document, PDPage sourcePage, bool appendContent, bool compress)
        {
            pageHeight_ = sourcePage.findMediaBox().getHeight();
            gfx_ = XGraphics.FromPdfPage(sourcePage.pdfPage,
                appendContent ? XGraphicsPdfPageOptions.Append : XGraphicsPdfPageOptions.Replace);
        }

        public void close()
        {
            if (gfx_ != null) gfx_.Dispose();
            gfx_ = null;
        }

        public void beginText()
        {
            textX_ = textY_ = textAngle_ = 0;
        }

        /// <summary>
        /// This stub leaves the body empty, where PDFBox writes the end-text operator; each
        /// drawString here already draws on its own.
        /// </summary>
        public void endText()
        {
        }

        public void setFont(PDFont font, float fontSize)
        {
            font_ = font;
            fontSize_ = fontSize;
        }

        public void moveTextPositionByAmount(float x, float y)
        {
            textX_ += x;
            textY_ += y;
        }

        /// <summary>Sets the text matrix to a rotation by angle (radians) about the point (tx, ty).</summary>
        public void setTextRotation(double angle, double tx, double ty)
        {
            textAngle_ = angle;
            textX_ = tx;
            textY_ = ty;
        }

        /// <summary>
        /// A PDF show-text operator moves the text position past the drawn string, but this stub
        /// leaves textX_ unchanged, so two calls in a row draw at the same point.
        /// </summary>
        public void drawString(string text)
        {
            gfx_.Save();
            gfx_.TranslateTransform(textX_, pageHeight_ - textY_);
            gfx_.RotateTransform(-textAngle_ * 180.0 / Math.PI);
            gfx_.DrawString(text, font_.ToXFont(fontSize_), new XSolidBrush(fill_), 0, 0, XStringFormats.BaseLineLeft);
            gfx_.Restore();
        }

        public void drawLine(float xStart, float yStart, float xEnd, float yEnd)
        {
            gfx_.DrawLine(new XPen(stroke_, 1), xStart, pageHeight_ - yStart, xEnd, pageHeight_ - yEnd);
        }

        public void drawImage(PDXObjectImage image, float x, float y)
        {
            drawXObject(image, x, y, image.width, image.height);
        }

        public void drawXObject(PDXObjectImage xobject, float x, float y, float width, float height)
        {
            gfx_.DrawImage(xobject.image, x, pageHeight_ - y - height, width, height);
        }

        public void setStrokingColor(int r, int g, int b)
        {
            stroke_ = XColor.FromArgb(r, g, b);
        }

        public void setNonStrokingColor(int r, int g, int b)
        {
            fill_ = XColor.FromArgb(r, g, b);
        }

        public void saveGraphicsState()
        {
            gfx_.Save();
            saved_.Push(new[] { stroke_, fill_ });
        }

        public void restoreGraphicsState()
        {
            gfx_.Restore();
            var colors = saved_.Pop();
            stroke_ = colors[0];
            fill_ = colors[1];
        }
    }
}
