// Stand-in for org.apache.pdfbox.pdmodel (PDFBox 1.8 through IKVM, not to be had here): PDDocument and
// PDPage, the members PDFLib calls; the document is a PDFsharp PdfDocument that really writes the file.
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using org.apache.pdfbox.pdmodel.common;

namespace org.apache.pdfbox.pdmodel
{
    public class PDDocument
    {
        internal PdfDocument pdf = new PdfDocument();

        public void addPage(PDPage page)
        {
            page.pdfPage = pdf.AddPage();
            var box = page.findMediaBox();
            page.pdfPage.MediaBox = new PdfRectangle(new XRect(0, 0, box.getWidth(), box.getHeight()));
        }

        public void save(string fileName)
        {
            pdf.Save(fileName);
        }

        public void close()
        {
            pdf.Dispose();
        }
    }

    public class PDPage
    {
        internal PdfPage pdfPage;
        private PDRectangle mediaBox = new PDRectangle(612, 792); // Letter, as PDFBox's default

        public void setMediaBox(PDRectangle mediaBox)
        {
            this.mediaBox = mediaBox;
        }

        public PDRectangle findMediaBox()
        {
            return mediaBox;
        }
    }
}

namespace org.apache.pdfbox.pdmodel.common
{
    // Stand-in for org.apache.pdfbox.pdmodel.common.PDRectangle: a box of the given width and height.
    public class PDRectangle
    {
        private readonly float width, height;

        public PDRectangle(float width, float height)
        {
            this.width = width;
            this.height = height;
        }

        public float getWidth() { return width; }
        public float getHeight() { return height; }
    }
}
