using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.MainMenu.NewSetting;
using BravoVo.MainMenu.SystemSetting.RetailSet;
using BravoVo.MenuSetting.SystemSetting;
using BravoVo.UserControls;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The older settings menu (SettingMenu) opening the settings pages inside itself.</summary>
    [Collection("pos")]
    public class OldSettingMenuTests
    {
        private static Control Page(SettingMenu menu)
        {
            var box = (Control)typeof(SettingMenu).GetField("ContenBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
            return box.Controls.Cast<Control>().SingleOrDefault();
        }

        private static void Click(SettingMenu menu, string button)
        {
            object sender = typeof(SettingMenu).GetField(button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
            typeof(SettingMenu).GetMethod("eleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new[] { sender, EventArgs.Empty });
        }

        [Fact]
        public void Opens_BasePageFirst_KitchenOnThePrintPage_AndRefusesAPageWithoutItsGrant()
        {
            User.posBranchId = "0101";
            User.userId = "1001";
            // every settings grant except payments (position 56)
            User.oper = new JalnoVo.Operator { Id = "1001", BranchId = "0101", CashierGrant = new string('1', 56) + "0" + new string('1', 30) };
            var answerer = SettingsTests.Answerer();
            try
            {
                using (var menu = new SettingMenu())
                {
                    menu.Show();
                    Assert.IsType<NewBaseSetting>(Page(menu));
                    Click(menu, "baseMenuButton8");
                    Assert.IsType<NewPrintSetting>(Page(menu));
                    Click(menu, "baseMenuButton6");
                    Assert.Null(Page(menu));
                    Assert.Equal("您没有付款设置操作的权限", MessageBoxWin.LastText);
                }
            }
            finally
            {
                answerer.Dispose();
            }
        }
    }
}
