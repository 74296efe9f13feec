// Stand-in for BarcodeLib (Barcode.Encode and the enums the callers use): not served here, so the
// drawing is handed on to ZXing.Net.
using System.Drawing;

namespace BarcodeLib
{
    public enum TYPE
    {
        CODE128
    }

    public enum LabelPositions
    {
        BOTTOMCENTER
    }

    public class Barcode
    {
        /// <summary>
        /// Draws the text under the bars (ZXing places it bottom centre).
        /// </summary>
        public bool IncludeLabel { get; set; }

        public LabelPositions LabelPosition { get; set; }

        public RotateFlipType RotateFlipType { get; set; }

        public Image Encode(TYPE iType, string StringToEncode, Color ForeColor, Color BackColor, int Width, int Height)
        {
            var writer = new ZXing.BarcodeWriter();
            writer.Format = ZXing.BarcodeFormat.CODE_128;
            writer.Options = new ZXing.Common.EncodingOptions
            {
                Width = Width,
                Height = Height,
                Margin = 0,
                PureBarcode = !IncludeLabel
            };
            writer.Renderer = new ZXing.Rendering.BitmapRenderer { Foreground = ForeColor, Background = BackColor };
            Bitmap image = writer.Write(StringToEncode);
            image.RotateFlip(RotateFlipType);
            return image;
        }
    }
}
