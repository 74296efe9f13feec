using System;
using System.IO;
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

        [Fact]
        public void ShippedLayout_PutsTheFunctionMenuOnASaleScreenButton()
        {
            // RetailStyle.xml as the build puts it beside BravoVo.exe, where the sale screen's loadStyle reads it (here the test host's folder)
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(RetailPages).Assembly.Location), "RetailStyle.xml");
            string beside = Path.Combine(Application.StartupPath, "RetailStyle.xml");
            string before = File.Exists(beside) ? File.ReadAllText(beside) : null;
            File.Copy(shipped, beside, true);
            string opened = null;
            try
            {
                SaleScreenTests.OnScreen(page =>
                {
                    var closer = new Timer { Interval = 300 };
                    closer.Tick += (s, e) =>
                    {
                        Form menu = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "FuctionMore");
                        if (menu == null) return;
                        closer.Stop();
                        opened = menu.Text;
                        menu.Close();
                    };
                    closer.Start();
                    // the fourth button is always 更多 (the function list); 更多功能 is one of the three function buttons
                    Control button = page.Controls.Find("retailFunSelect1", true)[0].Controls.Find("panCon", true)[0].Controls.Cast<HotKeyButton>().Take(3).Single(b => b.labId == "10021");
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
                    closer.Dispose();
                });
            }
            finally
            {
                if (before == null) File.Delete(beside); else File.WriteAllText(beside, before);
                _SysSetting.loadStyle();
            }
            Assert.Equal("更多功能", opened);
        }
    }
}
