using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.MainMenu;
using BravoVo.MenuSetting;
using MiraRen;
using PelroTor;
using Newtonsoft.Json.Linq;
using VELTELIX.print;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The function menu's 班结 (shift settlement) screen.</summary>
    [Collection("pos")]
    public class SettlementTests : SQLiteHelper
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

        /// <summary>收银统计's 班结 view: the cashier's takings on the chosen duty date, a convenience service paid in the same shift too.</summary>
        [Fact]
        public void RetailStatisticShiftView_ShowsTheCashiersTakingsOfTheDutyDate()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from Payment where Id='A'; insert into Payment(Id,Name,PosFlag) values('A','现金','1')");
            CreateConnectionString_Sale();
            ExecuteNonQuery_Sale("delete from Retail where DutyTime='2026-12-15'; delete from RetailPay where SheetId='RT01012612150000001'; delete from ConvenienceServices where Id='CS01'");
            ExecuteNonQuery_Sale("insert into Retail(Id,Type,BranchId,SellWay,Amount,SheetIntegralAmt,EarnedReward,BusinessDate,OperId,OperDate,OperBranchId,PosId,DutyTime)"
                + " values('RT01012612150000001','RT','0101','A',12.5,0,0,'2026-12-15','1001','2026-12-15 09:30:00','0101','1','2026-12-15')");
            ExecuteNonQuery_Sale("insert into RetailPay(SheetId,Sequence,SellWay,PayWay,CoinId,ExchangeRate,PayAmt,IsOnLineGift) values('RT01012612150000001',1,'A','A','RMB',1,12.5,'0')");
            ExecuteNonQuery_Sale("insert into ConvenienceServices(Id,Type,BranchId,ServiceId,Amount,OperId,OperDate,OperBranchId) values('CS01','RD','0101','S1',3,'1001','2026-12-15 10:00:00','0101');"
                + " insert into ConvenienceServicesEntry(SheetId,PayWay,CoinId,PayAmt) values('CS01','A','RMB',3)");
            MainMenuForm.isInternet = false;
            User.posBranchId = User.posStorageId = "0101";
            User.oper = new JalnoVo.Operator { Id = "1001", Name = "收银员", BranchId = "0101" };

            using (var screen = new RetailStatistic())
            {
                ((DateTimePicker)screen.Controls.Find("Start_CashierDaysum_date", true)[0]).Value = new DateTime(2026, 12, 15, 8, 0, 0);
                typeof(RetailStatistic).GetMethod("GetCashierDaysum", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, null);

                var texts = screen.Controls.Find("panDaysum", true)[0].Controls.Cast<Control>()
                    .Where(c => c.Name.StartsWith("Daysums") || c.Name.StartsWith("SumMoney")).Select(c => c.Text);
                Assert.Equal(new[] { "POS销售", "现金:", "12.50", "交易笔数:", "1.00", "总金额:", "12.50" }, texts);
            }
        }
    }
}
