using System;
using System.IO;
using System.Reflection;
using BravoVo.MainMenu;
using BravoVo.MenuSetting;
using Newtonsoft.Json.Linq;
using VELTELIX.print;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The function menu's 班结 (shift settlement) screen.</summary>
    [Collection("pos")]
    public class SettlementTests
    {
        [Fact]
        public void ShiftSettlement_Print_GivesTheFirstAndLastSaleTimeOfTheHeadOfficeSum()
        {
            var office = new HeadOffice(JArray.Parse("[{Group:'Retail',Name:'销售笔数',Value:'2',"
                + "BeginWorkTime:'2026-12-14 09:05:00',EndWorkTime:'2026-12-14 18:30:00'}]"));
            var answerer = SettingsTests.Answerer();
            try
            {
                MainMenuForm.isInternet = true;
                using (var screen = new ShiftsSettlementForm(true))
                {
                    screen.Show();
                    System.Windows.Forms.Application.DoEvents();
                    typeof(DaySettlementForm).GetMethod("btnPrint_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(screen, new object[] { null, EventArgs.Empty });
                }

                string slip = File.ReadAllText(new PosPrint().PrintXmlName);
                Assert.Contains("开始日期:2026-12-14 09:05:00", slip);
                Assert.Contains("结束日期:2026-12-14 18:30:00", slip);
            }
            finally
            {
                answerer.Dispose();
                MainMenuForm.isInternet = false;
                office.Dispose();
            }
        }
    }
}
