using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.Setting;
using BravoVo.UserControls.VipManage;
using BravoVo.VipManage;
using CybeLix;
using MiraRen;
using Newtonsoft.Json.Linq;
using PelroTor;
using PosApi;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>会员管理's 批量积分转储值 title, and the log-in dialog's 退出.</summary>
    [Collection("pos")]
    public class VipBatchAndLoginExitTests : SQLiteHelper
    {
        /// <summary>Cashier 2601, no password, every grant.</summary>
        private static void Cashier()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("insert or replace into Operator(Id,Name,Password,Status,BranchId,CashierGrant,CashierFlag) values('2601','收银员','','1','0101',@G,'1')",
                new[] { new SQLiteParameter("@G", new string('1', 80)) });
        }

        [Fact]
        public void BatchTitle_OpensTheBatchPage_WhoseTransferSendsEveryListedMember()
        {
            Cashier();
            User.userId = "2601";
            User.Retail_OpenYs = false;
            MainMenuForm.isInternet = false;
            BufferList.UpdateSessting("Vip_IntegralToBanlance_Integral", "100", false);
            BufferList.UpdateSessting("Vip_IntegralToBanlance_Money", "1", false);
            var office = new HeadOffice(new JArray(
                new JObject { ["Num"] = 1, ["Id"] = "8000001", ["Name"] = "会员一", ["Integral"] = 500, ["Balance"] = 100 },
                new JObject { ["Num"] = 2, ["Id"] = "8000003", ["Name"] = "会员三", ["Integral"] = 300, ["Balance"] = 0 }));
            var answerer = SettingsTests.Answerer();
            try
            {
                using (var form = new VipManageMain())
                {
                    form.Show();
                    MainMenuForm.isInternet = true;
                    var title = (VipOperateTitle)form.Controls.Find("vipOperateTitle1", true)[0];
                    title.btn_Click(title.OperateTitles.Single(b => b.BtnText == "批量积分转储值"), EventArgs.Empty);
                    var page = Assert.IsType<IntegralToBalanceVip>(form.Controls.Find("panelContainer", true)[0].Controls[0]);
                    page.Controls.Find("txtVipIdOrPhoneNum", true)[0].Text = "800000";
                    typeof(IntegralToBalanceVip).GetMethod("QueryList", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, null);
                    page.Controls.Find("txtUseIntegral", true)[0].Text = "200";
                    page.ConfirmToDo();
                }
                var sent = JObject.Parse(office.Requests.Single(r => r.Key == "/posapi/Vip/BatchIntegralToBanlance").Value);
                Assert.Equal("8000001;8000003", (string)sent["VipId"]);
                Assert.Equal(200.0, (double)sent["UseIntegral"]);
            }
            finally
            {
                answerer.Dispose();
                MainMenuForm.isInternet = false;
                office.Dispose();
            }
        }

        [Fact]
        public void LogInDialogsExit_TakesTheCashierOffLine_AtTheHeadOffice()
        {
            // the /posapi stand-in on the server the POS is set to, whose status page NetworkTool checks
            string dir = Path.Combine(Path.GetTempPath(), "posscreens-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "seed.json"), "{}");
            var store = new Store(Path.Combine(dir, "store.json"));
            var server = new PosApiServer(new Seed(Path.Combine(dir, "seed.json")), store, "", "");
            int port = new Uri(ConfigUtil.GetClickNodeAttr("IShopWCFService")).Port;
            server.Start("http://127.0.0.1:" + port + "/");
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            try
            {
                Cashier();
                User.posBranchId = "0101";
                User.posId = "1";
                MainMenuForm.isInternet = true;
                for (int i = 0; i < 40 && !NetworkTool.Instance().Internet; i++) Thread.Sleep(1000);
                Assert.Null(Logins.Login("2601", ""));
                Assert.True((bool)store.List("PosOnLineUser").Single()["IsOnline"]);

                using (var dialog = new Logins(null))
                {
                    dialog.Show();
                    dialog.Controls.OfType<Button>().Single(b => b.Text == "退出").PerformClick();
                }

                Assert.False((bool)store.List("PosOnLineUser").Single()["IsOnline"]);
            }
            finally
            {
                server.Stop();
                MainMenuForm.isInternet = false;
                Directory.Delete(dir, true);
            }
        }
    }
}
