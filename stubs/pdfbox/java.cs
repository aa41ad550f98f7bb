// Stand-ins for the Java classes PDFLib calls through IKVM: java.awt.image.BufferedImage (an RGB pixel
// buffer) and org.apache.log4j.BasicConfigurator (PDFBox's logging set-up; there is no log4j here, so
// configure() sets up nothing).
namespace java.awt.image
{
    public class BufferedImage
    {
        public const int TYPE_INT_RGB = 1;

        private readonly int width, height;
        private readonly int[] rgb;

        public BufferedImage(int width, int height, int imageType)
        {
            this.width = width;
            this.height = height;
            rgb = new int[width * height];
        }

        public int getWidth() { return width; }
        public int getHeight() { return height; }
        public void setRGB(int x, int y, int rgb) { this.rgb[y * width + x] = rgb & 0xFFFFFF; }
        public int getRGB(int x, int y) { return rgb[y * width + x]; }
    }
}

namespace org.apache.log4j
{
    public static class BasicConfigurator
    {
        public static void configure() { }
    }
}
