using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MainMenu;
using BravoVo.MainMenu.NewSetting;
using BravoVo.MenuSetting;
using MiraRen;
using Newtonsoft.Json.Linq;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The cashier-screen layout goes up with the settings upload, as RetailStyle_XML, which the download writes back.</summary>
    [Collection("pos")]
    public class SettingsStyleUploadTests : SQLiteHelper
    {
        [Fact]
        public void Upload_AfterTheCashierScreenIsSaved_SendsItsLayout()
        {
            string styleXml = Path.Combine(Application.StartupPath, "RetailStyle.xml");
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from Operator where Id='1001'");
            ExecuteNonQuery_Base("insert into Operator(Id,Name,Password,Status,BranchId,CashierGrant,CashierFlag) values('1001','收银员','1','1','0101','" + new string('1', 80) + "','1')");
            User.userId = "1001";
            User.posBranchId = User.posStorageId = "0101";
            User.oper = new JalnoVo.Operator { Id = "1001", BranchId = "0101", CashierGrant = new string('1', 80) };
            MainMenuForm.isInternet = MainMenuForm.isInternetOld = false;
            BufferList.ResetBufferList();
            _SysSetting.loadStyle();
            var office = new HeadOffice(true);
            var answerer = SettingsTests.Answerer();
            try
            {
                using (var page = new NewRetailSetInfo())
                {
                    page.Show();
                    ((Control)typeof(NewRetailSetInfo).GetField("txtRetailLeftWeight", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page)).Text = "500";
                    typeof(NewRetailSetInfo).GetMethod("enterCon1_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { null, EventArgs.Empty });
                }
                MainMenuForm.isInternet = true;
                using (var screen = new SettingMenuNew())
                {
                    typeof(SettingMenuNew).GetMethod("panUp_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { null, EventArgs.Empty });
                }

                string sent = office.Requests.Single(r => r.Key == "/posapi/Sys/UpLoadSysSetting").Value;
                JToken style = JObject.Parse(sent)["ListUpload"].Single(x => (string)x["Id"] == "RetailStyle_XML");
                Assert.Contains("<RetailLeftWeight>500</RetailLeftWeight>", (string)style["Value"]);
            }
            finally
            {
                answerer.Dispose();
                office.Dispose();
                MainMenuForm.isInternet = false;
                _SysSetting.IsPracticeModel = false;
                File.Delete(styleXml);
                ExecuteNonQuery_Base("delete from SysSetting where Id='RetailStyle_XML'");
                BufferList.ResetBufferList();
            }
        }
    }
}
