using System;
using System.Drawing;
using System.IO;
using CalculateWeightScale;
using Xunit;

namespace Devices.Tests
{
    public class ScaleToolTests
    {
        [Fact]
        public void LabelBarcodeImageIsWrittenAndReadsBack()
        {
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "barcode"));

            string file = new ScaleTool().CreateImageByBarcode("2001234500", 432, 150, true);

            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "barcode", "2001234500.bmp"), file);
            using (var bmp = new Bitmap(file))
            {
                var result = new ZXing.BarcodeReader().Decode(bmp);
                Assert.Equal("2001234500", result.Text);
                Assert.Equal(ZXing.BarcodeFormat.CODE_128, result.BarcodeFormat);
            }
        }
    }
}
