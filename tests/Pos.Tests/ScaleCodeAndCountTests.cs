using BravoVo.App_Code;
using BravoVo.RetailPos;
using BravoVo.UserControls.RetailPos;
using Xunit;

namespace Pos.Tests
{
    /// <summary>
    /// The sale screen (as SaleScreenTests drives it): an 18-digit scale code priced by its code, and the list's
    /// piece count after the sale is cleared.
    /// </summary>
    [Collection("pos")]
    public class ScaleCodeAndCountTests
    {
        [Fact]
        public void EighteenDigitCode_WithCodePrice_KeepsTheCodesPrice()
        {
            // weight then amount; the unit price from the code
            BufferList.UpdateSessting("Fresh_18ScalesCode_Flag", "0", false);
            BufferList.UpdateSessting("ScaleCode_18_CodePrice_Flag", "1", false);
            SaleScreenTests.OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                // 22 | 10002 (20.00/kg in the item table) | 00800 (0.800 kg) | 00560 (5.60) | 0
                SaleScreenTests.Scan(page, "221000200800005600");
                ItemSellDetailEntry line = Assert.Single(SaleScreenTests.Lines(page));
                Assert.Equal(0.8, line.ItemQuantity);
                Assert.Equal(7.00, line.ItemSellprice, 2);
                Assert.Equal(5.60, line.ItemPriceSum);
            });
        }

        [Fact]
        public void WholeSaleCancel_SetsThePieceCountToZero()
        {
            SaleScreenTests.OnScreen(page =>
            {
                BufferList.SheetErrorCount = 0;
                page.leftList1.ItemListPanel.Controls.Clear();
                SaleScreenTests.Scan(page, PosDatabase.Barcode);
                SaleScreenTests.Scan(page, PosDatabase.Barcode);
                Assert.Equal("2", page.leftList1.itemQty.Text);
                SaleScreenTests.Answering("确定", SaleScreenTests.Server(page).RetailCancel);
                Assert.Empty(SaleScreenTests.Lines(page));
                Assert.Equal("0", page.leftList1.itemQty.Text);
            });
        }
    }
}
