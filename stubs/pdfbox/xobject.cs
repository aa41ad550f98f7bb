// Stand-in for org.apache.pdfbox.pdmodel.graphics.xobject (PDFBox 1.8 through IKVM): PDXObjectImage and
// PDJpeg, a JPEG image made from a BufferedImage; PDFsharp embeds the JPEG.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;

namespace org.apache.pdfbox.pdmodel.graphics.xobject
{
    public abstract class PDXObjectImage
    {
        internal XImage image;
        internal int width, height;
    }

    public class PDJpeg : PDXObjectImage
    {
        /// <summary>
        /// doc is ignored in this stub, whereas PDFBox creates the image stream in it.
        /// </summary>
        public PDJpeg(PDDocument doc, java.awt.image.BufferedImage bi)
        {
            width = bi.getWidth();
            height = bi.getHeight();
            var jpeg = new MemoryStream();
            using (var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                for (int x = 0; x < width; x++)
                    for (int y = 0; y < height; y++)
                        bmp.SetPixel(x, y, Color.FromArgb(bi.getRGB(x, y) | unchecked((int)0xFF000000)));
                bmp.Save(jpeg, ImageFormat.Jpeg);
            }
            jpeg.Position = 0;
            image = XImage.FromStream(jpeg);
        }
    }
}
