// Stand-in for org.apache.pdfbox.pdmodel.font (PDFBox 1.8 through IKVM): PDFont and the fourteen standard
// PDType1Font faces PDFLib names. PDFsharp draws TrueType faces only and this machine has no files for
// the standard fonts, so each face is a PDFsharp XFont of that name and style, which PDFsharp's
// FailsafeFontResolver (shipped in the PDFsharp package) resolves to its embedded Segoe WP faces.
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Snippets.Font;

namespace org.apache.pdfbox.pdmodel.font
{
    public abstract class PDFont
    {
        private static XGraphics measure_;

        internal readonly string family;
        internal readonly XFontStyleEx style;

        static PDFont()
        {
            if (GlobalFontSettings.FallbackFontResolver == null)
                GlobalFontSettings.FallbackFontResolver = new FailsafeFontResolver();
        }

        protected PDFont(string family, XFontStyleEx style)
        {
            this.family = family;
            this.style = style;
        }

        internal XFont ToXFont(double size)
        {
            return new XFont(family, size, style);
        }

        /// <summary>Width of the string in thousandths of the font size, as PDFBox gives it.</summary>
        public float getStringWidth(string s)
        {
            if (measure_ == null)
                measure_ = XGraphics.CreateMeasureContext(new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards);
            return (float)measure_.MeasureString(s, ToXFont(1000)).Width;
        }
    }

    public class PDType1Font : PDFont
    {
        private PDType1Font(string family, XFontStyleEx style) : base(family, style) { }

        public static readonly PDType1Font COURIER = new PDType1Font("Courier", XFontStyleEx.Regular);
        public static readonly PDType1Font COURIER_BOLD = new PDType1Font("Courier", XFontStyleEx.Bold);
        public static readonly PDType1Font COURIER_BOLD_OBLIQUE = new PDType1Font("Courier", XFontStyleEx.BoldItalic);
        public static readonly PDType1Font COURIER_OBLIQUE = new PDType1Font("Courier", XFontStyleEx.Italic);
        public static readonly PDType1Font HELVETICA = new PDType1Font("Helvetica", XFontStyleEx.Regular);
        public static readonly PDType1Font HELVETICA_BOLD = new PDType1Font("Helvetica", XFontStyleEx.Bold);
        public static readonly PDType1Font HELVETICA_BOLD_OBLIQUE = new PDType1Font("Helvetica", XFontStyleEx.BoldItalic);
        public static readonly PDType1Font HELVETICA_OBLIQUE = new PDType1Font("Helvetica", XFontStyleEx.Italic);
        public static readonly PDType1Font SYMBOL = new PDType1Font("Symbol", XFontStyleEx.Regular);
        public static readonly PDType1Font TIMES_ROMAN = new PDType1Font("Times", XFontStyleEx.Regular);
        public static readonly PDType1Font TIMES_BOLD = new PDType1Font("Times", XFontStyleEx.Bold);
        public static readonly PDType1Font TIMES_BOLD_ITALIC = new PDType1Font("Times", XFontStyleEx.BoldItalic);
        public static readonly PDType1Font TIMES_ITALIC = new PDType1Font("Times", XFontStyleEx.Italic);
        public static readonly PDType1Font ZAPF_DINGBATS = new PDType1Font("ZapfDingbats", XFontStyleEx.Regular);
    }
}
