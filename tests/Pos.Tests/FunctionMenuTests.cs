using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo;
using BravoVo.App_Code;
using BravoVo.RetailPos;
using BravoVo.UserControls;
using BravoVo.UserControls.Btn;
using Xunit;

namespace Pos.Tests
{
    /// <summary>The function menu, opened from the sale screen's "more" function button.</summary>
    [Collection("pos")]
    public class FunctionMenuTests
    {
        [Fact]
        public void MoreButton_OpensTheFunctionMenu_WherePracticeReloadsTheSaleScreenInPracticeMode_AndReceiveCashLeavesIt()
        {
            string opened = null, press = "btnPractice";
            SaleScreenTests.OnScreen(page =>
            {
                var clicker = new Timer { Interval = 300 };
                clicker.Tick += (s, e) =>
                {
                    Form menu = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "FuctionMore");
                    if (menu == null) return;
                    clicker.Stop();
                    opened = menu.Text;
                    Control button = menu.Controls.Find(press, true)[0];
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
                };
                var more = new HotKeyButton { labId = "10021" };
                MethodInfo click = typeof(RetailPages).GetMethod("retailFunSelect1_eleFunsClick", BindingFlags.Instance | BindingFlags.NonPublic);
                try
                {
                    // no sale or held sale kept from other tests
                    TempRetail.DocDelete();
                    clicker.Start();
                    click.Invoke(page, new object[] { more, EventArgs.Empty });
                    Assert.Equal("更多功能", opened);
                    Assert.True(_SysSetting.IsPracticeModel);
                    Assert.Equal("练习模式", MessageBoxWin.LastText);

                    // a practice sale is not kept: the reload on returning to the till clears it
                    page.leftList1.ItemListPanel.Controls.Clear();
                    SaleScreenTests.Scan(page, PosDatabase.Barcode);
                    Assert.Single(SaleScreenTests.Lines(page));
                    press = "btnReceiveCash";
                    clicker.Start();
                    click.Invoke(page, new object[] { more, EventArgs.Empty });
                    Assert.False(_SysSetting.IsPracticeModel);
                    Assert.Empty(SaleScreenTests.Lines(page));
                }
                finally
                {
                    clicker.Dispose();
                    _SysSetting.IsPracticeModel = false;
                }
            });
        }
    }
}
