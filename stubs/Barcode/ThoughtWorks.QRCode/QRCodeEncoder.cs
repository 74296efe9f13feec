// Stand-in for ThoughtWorks.QRCode (not served here). The POS only imports its namespaces and draws
// its QR codes with ZXing.Net; the encoder below hands the drawing on to ZXing.Net as well.
using System.Drawing;
using System.Text;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public QRCodeEncoder()
        {
            QRCodeScale = 4;
        }

        /// <summary>
        /// Pixels per module.
        /// </summary>
        public int QRCodeScale { get; set; }

        public Bitmap Encode(string content, Encoding encoding)
        {
            var writer = new ZXing.BarcodeWriter();
            writer.Format = ZXing.BarcodeFormat.QR_CODE;
            writer.Options = new ZXing.QrCode.QrCodeEncodingOptions { CharacterSet = encoding.WebName, Margin = 0 };
            // ZXing draws one pixel per module when no size is asked for; the scale enlarges it.
            int size = writer.Encode(content).Width * QRCodeScale;
            writer.Options.Width = size;
            writer.Options.Height = size;
            return writer.Write(content);
        }

        public Bitmap Encode(string content)
        {
            return Encode(content, Encoding.UTF8);
        }
    }
}

namespace ThoughtWorks.QRCode.Codec.Data
{
    /// <summary>
    /// A bitmap handed to the decoder, read pixel by pixel.
    /// </summary>
    public class QRCodeBitmapImage
    {
        private readonly Bitmap image;

        public QRCodeBitmapImage(Bitmap image)
        {
            this.image = image;
        }

        public int Width { get { return image.Width; } }

        public int Height { get { return image.Height; } }

        public int getPixel(int x, int y)
        {
            return image.GetPixel(x, y).ToArgb();
        }
    }
}
