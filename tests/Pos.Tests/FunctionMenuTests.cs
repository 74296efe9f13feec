using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.RetailPos;
using BravoVo.UserControls.Btn;
using Xunit;

namespace Pos.Tests
{
    /// <summary>The function menu, opened from the sale screen's "more" function button.</summary>
    [Collection("pos")]
    public class FunctionMenuTests
    {
        [Fact]
        public void MoreButton_OpensTheFunctionMenu_WherePracticeSwitchesTheTillToPracticeMode()
        {
            string opened = null;
            SaleScreenTests.OnScreen(page =>
            {
                var clicker = new Timer { Interval = 300 };
                clicker.Tick += (s, e) =>
                {
                    Form menu = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "FuctionMore");
                    if (menu == null) return;
                    clicker.Stop();
                    opened = menu.Text;
                    Control practice = menu.Controls.Find("btnPractice", true)[0];
                    typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(practice, new object[] { EventArgs.Empty });
                };
                clicker.Start();
                try
                {
                    typeof(RetailPages).GetMethod("retailFunSelect1_eleFunsClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(page, new object[] { new HotKeyButton { labId = "10021" }, EventArgs.Empty });
                    Assert.Equal("更多功能", opened);
                    Assert.True(_SysSetting.IsPracticeModel);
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
