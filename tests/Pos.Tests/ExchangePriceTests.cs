using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo;
using BravoVo.FuctionForm;
using BravoVo.UserControls.RetailPos;
using Xunit;

namespace Pos.Tests
{
    /// <summary>换货 (ShowExchangeItem) hands its lines to the sale screen.</summary>
    [Collection("pos")]
    public class ExchangePriceTests
    {
        [Fact]
        public void ExchangeLine_KeepsThePriceGivenInTheExchangeForm()
        {
            SaleScreenTests.OnScreen(page =>
            {
                page.leftList1.ItemListPanel.Controls.Clear();
                var timer = new Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    ExchangeItems form = Application.OpenForms.OfType<ExchangeItems>().FirstOrDefault();
                    if (form == null) return;
                    timer.Stop();
                    DataGridView grid = (DataGridView)form.Controls.Find("dgvReturnItem", true)[0];
                    DataGridViewRow row = grid.Rows[grid.Rows.Add(1)];
                    row.Cells["ItemId"].Value = "100001"; row.Cells["ItemName"].Value = "矿泉水"; row.Cells["Barcode"].Value = PosDatabase.Barcode;
                    row.Cells["ActualQty"].Value = "-2"; row.Cells["ActualPrice"].Value = "3.00"; row.Cells["ItemSum"].Value = "-6.00";
                    row.Cells["IsItemBarcodeUnit"].Value = "False"; row.Cells["UnitFactor"].Value = 1; row.Cells["AssistantId"].Value = "";
                    typeof(ExchangeItems).GetMethod("btn_ok_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
                };
                timer.Start();
                try
                {
                    SaleScreenTests.Server(page).ShowExchangeItem();
                    ItemSellDetailEntry line = Assert.Single(SaleScreenTests.Lines(page));
                    Assert.Equal(3.00, line.ItemSellprice);
                    Assert.Equal(-6.00, line.ItemPriceSum);
                }
                finally
                {
                    TempRetail.Sellwaystr = "销售";
                }
            });
        }
    }
}
