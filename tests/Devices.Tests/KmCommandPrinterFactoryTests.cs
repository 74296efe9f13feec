using RentaRex;
using Xunit;

namespace Devices.Tests
{
    public class KmCommandPrinterFactoryTests
    {
        [Fact]
        public void PrinterAskedForAgainWithOtherPaperPrintsToThatPaper()
        {
            var narrow = KmCommandPrinterFactory.GetInstance("CommonPosPrinter", new PrinterInfo { PrintPort = "COM1", TotalPrintWidth = 58 });
            var wide = KmCommandPrinterFactory.GetInstance("CommonPosPrinter", new PrinterInfo { PrintPort = "COM1", TotalPrintWidth = 80 });

            Assert.Equal(32, narrow.GetWordCountByFontSize(10));
            Assert.Equal(45, wide.GetWordCountByFontSize(10));
        }
    }
}
