using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.Common;
using BravoVo.MainMenu;
using BravoVo.MainMenu.NewSetting;
using BravoVo.MainMenu.SystemSetting;
using BravoVo.MainMenu.SystemSetting.RetailSet;
using BravoVo.MenuSetting;
using BravoVo.MenuSetting.SystemSetting;
using BravoVo.UserControls;
using MiraRen;
using Newtonsoft.Json.Linq;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The settings screen's pages, each saved as the cashier saves it; and platform orders kept by YSCommon.</summary>
    [Collection("pos")]
    public class SettingsPagesTests : SQLiteHelper, IDisposable
    {
        private static readonly string StyleXml = Path.Combine(Application.StartupPath, "RetailStyle.xml");
        private HeadOffice headOffice;

        public SettingsPagesTests()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from Branch where Id='0101'");
            ExecuteNonQuery_Base("insert into Branch(Id,Name,Property,POSFlag,UseFlag) values('0101','一号门店','1','1','1')");
            Grant('1');
            User.userId = "1001";
            User.posBranchId = User.posStorageId = "0101";
            User.posId = "A1";
            User.oper = new JalnoVo.Operator { Id = "1001", BranchId = "0101", CashierGrant = new string('1', 80) };
            User.Retail_OpenYs = false;
            MainMenuForm.isInternet = MainMenuForm.isInternetOld = false;
            BufferList.ResetBufferList();
            _SysSetting.loadStyle();
            _SysSetting.RetailStyle.IsUpdateStyle = false;
        }

        /// <summary>Puts back what other tests print or read; the cashier-screen page turns practice mode on while open.</summary>
        public void Dispose()
        {
            if (headOffice != null) headOffice.Dispose();
            File.Delete(StyleXml);
            _SysSetting.IsPracticeModel = false;
            foreach (string id in new[] { "PrinterTitle1", "IsDoubleScreen", "Pos_Skin" })
                BufferList.UpdateSessting(id, id == "PrinterTitle1" ? "" : "0", false);
        }

        /// <summary>Operator 1001, whose setting grants (CashierGrant 48..55) are all <paramref name="settings"/>.</summary>
        private static void Grant(char settings)
        {
            ExecuteNonQuery_Base("delete from Operator where Id='1001'");
            ExecuteNonQuery_Base("insert into Operator(Id,Name,Password,Status,BranchId,CashierGrant,CashierFlag) values('1001','收银员','1','1','0101',@G,'1')",
                new[] { new SQLiteParameter("@G", new string('1', 48) + new string(settings, 8) + new string('1', 24)) });
        }

        private static object Call(object page, string method, params object[] args)
        {
            return page.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(page, args.Length == 0 ? new object[] { null, EventArgs.Empty } : args);
        }

        private static T Field<T>(object page, string name)
        {
            return (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
        }

        private static string Setting(string id)
        {
            BufferList.ResetBufferList();
            return BufferList.GetSysSettingById(id).Value;
        }

        /// <summary>Shows the page and runs <paramref name="work"/> with every question answered Yes and the login dialog cancelled.</summary>
        private static void OnPage<T>(T page, Action<T> work) where T : Form
        {
            var timer = SettingsTests.Answerer();
            try
            {
                page.Show();
                work(page);
            }
            finally
            {
                timer.Dispose();
                page.Dispose();
            }
        }

        /// <summary>A head office answering every path with <paramref name="data"/>, stopped in Dispose; returns the requests (path, body).</summary>
        private List<KeyValuePair<string, string>> Server(JToken data)
        {
            return (headOffice = new HeadOffice(data)).Requests;
        }

        [Fact]
        public void SettingsScreen_OpensTheBasePage_OnlyWithTheSettingGrant()
        {
            OnPage(new SettingMenuNew(), screen => Assert.IsType<NewBaseSetting>(Field<Panel>(screen, "ContenBox").Controls[0]));

            Grant('0');
            OnPage(new SettingMenuNew(), screen =>
            {
                Assert.False(Field<Control>(screen, "baseMenuButton1").Visible);
                Call(screen, "baseMenuButton0_Click", Field<Control>(screen, "baseMenuButton1"), EventArgs.Empty);
                Assert.Equal("您没有修改设置的权限", MessageBoxWin.LastText);
                Assert.Empty(Field<Panel>(screen, "ContenBox").Controls);
            });
        }

        [Fact]
        public void BaseSetting_Save_WritesTheSwitches_AndCallsNoServer_WhenTillAndStorageStay()
        {
            BufferList.UpdateSessting("Pos_shutdown", "0", false);
            BufferList.UpdateSessting("Is_Open_Voice_Flag", "0", false);
            MainMenuForm.isInternetOld = true;
            var requests = Server(true);
            OnPage(new NewBaseSetting(), page =>
            {
                Field<CheckBox>(page, "chkShutDown").Checked = true;
                Field<CheckBox>(page, "chUseSpeech").Checked = true;
                Call(page, "btnSave_Click");
            });
            Assert.Equal("保存成功", MessageBoxWin.LastText);
            Assert.Empty(requests);
            Assert.Equal("1", Setting("Pos_shutdown"));
            Assert.Equal("1", Setting("Is_Open_Voice_Flag"));
            Assert.Equal("A1", Setting("Retail_PosId"));
            Assert.True(_SysSetting.RetailStyle.IsUpdateStyle);
        }

        [Fact]
        public void BaseSetting_NewTillNumberTakenOnTheServer_IsRefusedAndNotSaved()
        {
            BufferList.UpdateSessting("Retail_PosId", "A1", false);
            MainMenuForm.isInternetOld = true;
            var requests = Server(new JObject { ["State"] = 2 });
            OnPage(new NewBaseSetting(), page =>
            {
                Field<Control>(page, "txtPosId").Text = "B2";
                Call(page, "btnSave_Click");
            });
            Assert.Equal("门店对应的POS机号已经存在,请重新设置", MessageBoxWin.LastText);
            Assert.Equal("/posapi/Branch/SavePos", requests.Single().Key);
            Assert.Equal("B2", (string)JObject.Parse(requests.Single().Value)["POSId"]);
            Assert.Equal("A1", Setting("Retail_PosId"));
            Assert.Equal("A1", User.posId);
        }

        [Fact]
        public void OutterSetting_Save_WritesAChangedDevice_AndAsksARestartOnlyWhenSomethingChanged()
        {
            BufferList.UpdateSessting("IsDoubleScreen", "0", false);
            OnPage(new NewOutterSetting(), page =>
            {
                Field<CheckBox>(page, "chkDoubleScreen").Checked = true;
                Call(page, "btnSave_Click");
                Assert.Equal("1", Setting("IsDoubleScreen"));
                Assert.True(_SysSetting.RetailStyle.IsUpdateStyle);

                _SysSetting.RetailStyle.IsUpdateStyle = false;
                Call(page, "btnSave_Click");
                Assert.False(_SysSetting.RetailStyle.IsUpdateStyle);
            });
        }

        [Fact]
        public void PrintSetting_Save_WritesTheReceiptTitle_WithoutRestartWhileTheKitchenTemplateStays()
        {
            OnPage(new NewPrintSetting(), page =>
            {
                Field<System.Windows.Forms.TextBox>(page, "txtTitle1").Text = "欢迎光临";
                Call(page, "btnSave_Click");
            });
            Assert.Equal("欢迎光临", Setting("PrinterTitle1"));
            Assert.False(_SysSetting.RetailStyle.IsUpdateStyle);
        }

        [Fact]
        public void HotKeySetting_Save_WritesTheKeyGivenToAFunction_ButRefusesAKeyUsedTwice()
        {
            ExecuteNonQuery_Base("update SysHotKeyConfig set KeyCode=null,KeyName=''");
            OnPage(new NewHotKeySetting(), page =>
            {
                var tiles = Field<FlowLayoutPanel>(page, "panelContent").Controls.Cast<FuncBtn>().ToList();
                Action<int, Keys> press = (tile, key) =>
                {
                    Call(page, "OnFuncBtn_Enter", tiles[tile], EventArgs.Empty);
                    Call(page, "HotKeySetting_KeyUp", page, new KeyEventArgs(key));
                };
                press(0, Keys.Q);
                Call(page, "btnSave_Click");
                Assert.True(_SysSetting.RetailStyle.IsUpdateStyle);

                press(1, Keys.W);
                press(2, Keys.W);
                Call(page, "btnSave_Click");
                Assert.Equal("快捷键不允许重复定义", MessageBoxWin.LastText);
            });
            var saved = ExecuteDataTable_Base("select KeyName from SysHotKeyConfig where KeyName<>''");
            Assert.Equal("Q", saved.Rows.Cast<System.Data.DataRow>().Single()[0]);
        }

        [Fact]
        public void RetailSetInfo_Save_KeepsTheSaleAreaWidthInRetailStyleXml_AndTheSkinInTheSettings()
        {
            OnPage(new NewRetailSetInfo(), page =>
            {
                Field<Control>(page, "txtRetailLeftWeight").Text = "500";
                Field<RadioButton>(page, "rdoSkinYellow").Checked = true;
                Call(page, "enterCon1_Click");
            });
            Assert.Contains("<RetailLeftWeight>500</RetailLeftWeight>", File.ReadAllText(StyleXml));
            Assert.Equal("1", Setting("Pos_Skin"));
            Assert.True(_SysSetting.RetailStyle.IsUpdateStyle);
        }

        [Fact]
        public void RetailSetInfo_RestoreDefaults_RemovesTheSavedLayout_SoTheSaleScreenReadsTheDefaults()
        {
            OnPage(new NewRetailSetInfo(), page =>
            {
                Field<Control>(page, "txtRetailLeftWeight").Text = "500";
                Call(page, "enterCon1_Click");
                Call(page, "enterConRestore_Click");
            });
            Assert.False(File.Exists(StyleXml));
            Assert.Equal(365, _SysSetting.RetailStyle.RetailLeftWeight);
        }

        [Fact]
        public void RetailSetInfo_SaleAreaWidthBelow300_IsRefusedBeforeAnythingIsWritten()
        {
            File.Delete(StyleXml);
            OnPage(new NewRetailSetInfo(), page =>
            {
                Field<Control>(page, "txtRetailLeftWeight").Text = "200";
                Call(page, "enterCon1_Click");
            });
            Assert.Equal("销售区域宽度必须大于300并且小于900", MessageBoxWin.LastText);
            Assert.False(File.Exists(StyleXml));
        }

        [Fact]
        public void RetailSetInfo_Save_KeepsAFontSizeItsListDoesNotOffer()
        {
            _SysSetting.RetailStyle.ItemSize = 10; // a size the older settings screen (8 to 24) saves
            OnPage(new NewRetailSetInfo(), page => Call(page, "enterCon1_Click"));
            Assert.Equal("收银设置保存成功", MessageBoxWin.LastText);
            Assert.Contains("<ItemSize>10</ItemSize>", File.ReadAllText(StyleXml));
        }

        [Fact]
        public void PaymentSetting_RemovedPayment_IsSavedAsStoppedAndLeftOutOfTheLocalList()
        {
            ExecuteNonQuery_Base("delete from Payment where Id in ('T1','T2')");
            ExecuteNonQuery_Base("insert into Payment(Id,Name,PosFlag,orderNum) values('T1','现金券','1',1),('T2','储值卡','1',2)");
            OnPage(new NewPaymentSetting(), page =>
            {
                var rows = Field<FlowLayoutPanel>(page, "panCons").Controls.Cast<BravoVo.PaymentDeatil>();
                Call(page, "eleRemoveClick", rows.Single(r => r.payId == "T2"), EventArgs.Empty);
                Call(page, "btn_ok_Click");
            });
            Assert.Equal("保存成功", MessageBoxWin.LastText);
            Assert.Equal("0", ExecuteScalar_Base("select PosFlag from Payment where Id='T2'"));
            Assert.Equal("1", ExecuteScalar_Base("select PosFlag from Payment where Id='T1'"));
            Assert.Contains("T1", Setting("LocalPayment_Info").Split(';'));
            Assert.DoesNotContain("T2", Setting("LocalPayment_Info").Split(';'));
            ExecuteNonQuery_Base("delete from Payment where Id in ('T1','T2')");
        }

        [Fact]
        public void EvtatixSetInfo_Save_KeepsTheStoreCodeLocallyAndSendsItToHeadOffice()
        {
            var requests = Server(true);
            OnPage(new NewEvtatixSetInfo(), page =>
            {
                Field<Control>(page, "txtEvtatixCustID").Text = "";
                Field<Control>(page, "txtEvtatixBranchId").Text = "S01";
                Call(page, "btnSave_Click");
            });
            Assert.Equal("S01", Setting("EvtatixBranchId"));
            JObject sent = JObject.Parse(requests.Single(r => r.Key == "/posapi/Evtatix/UpLoadEvtatixBranchSet").Value);
            Assert.Equal("S01", (string)sent["EvtatixBranchId"]);
            Assert.Equal("0101", (string)sent["BranchId"]);
        }

        [Fact]
        public void AISetting_TurningTheScaleOff_IsSaved_ButTurningItOnWithoutAuthorisationIsRefused()
        {
            BufferList.UpdateSessting("IsAiAuthorization", "0", false);
            BufferList.UpdateSessting("Km_AIScale_V20", "1", false);
            OnPage(new AISetting(), page =>
            {
                Field<CheckBox>(page, "chkAIScale").Checked = false;
                Call(page, "btnSave_Click");
            });
            Assert.Equal("0", Setting("Km_AIScale_V20"));
            Assert.True(_SysSetting.RetailStyle.IsUpdateStyle);

            OnPage(new AISetting(), page =>
            {
                Field<CheckBox>(page, "chkAIScale").Checked = true;
                Call(page, "btnSave_Click");
            });
            Assert.Equal("慧眼AI未授权，不能开启", MessageBoxWin.LastText);
            Assert.Equal("0", Setting("Km_AIScale_V20"));
        }

        [Fact]
        public void YsOrder_IsKeptInTheLocalTablesOnce_ARepeatedOrderIdIsSkipped()
        {
            CreateConnectionString_Sale();
            ExecuteNonQuery_Sale("delete from YSOrder where orderId='YS0001'");
            ExecuteNonQuery_Sale("delete from YSOrderEntry where orderId='YS0001'");
            string order = "{orderId:'YS0001',orderTotal:{0},caution:'',orderItemVoList:[{productCode:'NOITEM',productName:'无此商品',price:1000,sendQuantity:1,itemAmount:1000}]}";

            YSCommon.AddYsOrder(order.Replace("{0}", "1000"), 6001);
            YSCommon.AddYsOrder(order.Replace("{0}", "2000"), 6001);

            var kept = EvtatixRetailBLL_YS.GetYSOrderList("", "YS0001");
            Assert.Single(kept);
            Assert.Equal(1000d, kept[0].orderTotal);
            Assert.Equal("0", kept[0].Sheet_status);
            Assert.Equal("NOITEM", kept[0].orderItemVoList.Single().productCode);
        }
    }
}
