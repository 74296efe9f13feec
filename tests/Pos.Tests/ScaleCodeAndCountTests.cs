using BravoVo.App_Code;
using BravoVo.RetailPos;
using BravoVo.UserControls.RetailPos;
using Xunit;

namespace Pos.Tests
{
    /// <summary>
    /// The sale screen (as SaleScreenTests drives it): an 18-digit scale code priced by its code, and the list's
    /// piece count and discount after the sale is held or cleared.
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
        public void HoldAndWholeSaleCancel_SetThePieceCountAndDiscountToZero()
        {
            BufferList.UpdateSessting("Retail_Sales_MaxPendingOrderNum", "5", false);
            SaleScreenTests.OnScreen(page =>
            {
                var server = SaleScreenTests.Server(page);
                foreach (System.Action clear in new System.Action[] { server.ItemHold, () => SaleScreenTests.Answering("确定", server.RetailCancel) })
                {
                    page.leftList1.ItemListPanel.Controls.Clear();
                    SaleScreenTests.Scan(page, PosDatabase.Barcode);
                    SaleScreenTests.Scan(page, PosDatabase.PromotionBarcode);
                    Assert.Equal("2", page.leftList1.itemQty.Text);
                    Assert.Equal("1.50", page.leftList1.PromtionPricelabel.Text);
                    BufferList.SheetErrorCount = 0; // two codes within a second count as a fast input, which asks for a grant first
                    clear();
                    Assert.Empty(SaleScreenTests.Lines(page));
                    Assert.Equal("0", page.leftList1.itemQty.Text);
                    Assert.Equal("0.00", page.leftList1.PromtionPricelabel.Text);
                }
                // the held sale taken back, as 取单 does (a held sale blocks practice mode and log-off)
                foreach (JalnoVo.Retail held in SheetIdInfo.HoldList.Keys) BravoVo.TempRetail.DeleteHold(held.Id);
                SheetIdInfo.HoldList.Clear();
            });
        }
    }
}
