using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.FuctionForm;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using MiraRen;
using Newtonsoft.Json.Linq;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>Function screens of the sale screen's function menu.</summary>
    [Collection("pos")]
    public class FunctionScreenTests : SQLiteHelper
    {
        /// <summary>The hot-function setting screen with its F5 (save) key pressed, as the cashier does.</summary>
        private class HotSettingScreen : FunsHotSetting
        {
            public void PressF5()
            {
                Message m = Message.Create(Handle, 0x100, (IntPtr)Keys.F5, IntPtr.Zero);
                ProcessCmdKey(ref m, Keys.F5);
            }
        }

        [Fact]
        public void HotSetting_SavedWithOneRow_KeepsTheFirstThreeFunctionsInRetailStyleXml()
        {
            string xml = Path.Combine(Application.StartupPath, "RetailStyle.xml");
            _SysSetting.RetailStyle.FunList = new List<string> { "10011,钱箱", "10004,挂单", "115,会员管理", "10014,重打印", "10005,取单" };
            try
            {
                using (var screen = new HotSettingScreen())
                {
                    screen.Show();
                    RadioButton twoRows = (RadioButton)screen.Controls.Find("radioButton2", true)[0];
                    Assert.True(twoRows.Checked);

                    ((RadioButton)screen.Controls.Find("radioButton1", true)[0]).Checked = true;
                    screen.PressF5();
                }

                _SysSetting.RetailStyle = null;
                _SysSetting.loadStyle();
                Assert.Equal(new[] { "10011,钱箱", "10004,挂单", "115,会员管理" }, _SysSetting.RetailStyle.FunList);
            }
            finally
            {
                File.Delete(xml);
            }
        }

        /// <summary>The member-points window with its Enter (redeem) key pressed, as the cashier does.</summary>
        private class PointScreen : VipPoint
        {
            public PointScreen(JalnoVo.Vip vip) : base(null, vip) { }

            public void PressEnter()
            {
                Message m = Message.Create(Handle, 0x100, (IntPtr)Keys.Enter, IntPtr.Zero);
                ProcessCmdKey(ref m, Keys.Enter);
            }
        }

        [Fact]
        public void VipPoint_CouponPromotion_IsRedeemedOnlineForTheMember()
        {
            using (var office = new HeadOffice(path => path.EndsWith("/GetVipPointList")
                ? JArray.Parse("[{Id:'P01',Name:'积点换券',EndDate:'2026-12-31',PresentFlag:'1',GiftItemFlag:'1',IsConvertible:true,"
                    + "GiftItems:[{ItemId:'Q01',Barcode:'Q01',ItemName:'十元券',Qty:'1'}]}]")
                : (JToken)true))
            {
                MainMenuForm.isInternet = true;
                User.posBranchId = "0101";
                User.oper = new JalnoVo.Operator { Id = "1001", BranchId = "0101" };
                MessageBoxWin.IsAutos = true;

                using (var screen = new PointScreen(new JalnoVo.Vip { Id = "88000001" }))
                {
                    Assert.True(screen.CanShow);
                    screen.Show();
                    screen.PressEnter();
                    Assert.True(screen.VipGiftItemFlag);
                }

                Assert.Equal("/posapi/Vip/VipPointExchange", office.Requests[1].Key);
                JObject sent = JObject.Parse(office.Requests[1].Value);
                Assert.Equal("88000001", (string)sent["VipId"]);
                Assert.Equal("0101", (string)sent["BranchId"]);
                Assert.Equal("P01", (string)sent["PromotionObj"]["Id"]);
                Assert.Equal("赠券成功", MessageBoxWin.LastText);
            }
        }

        [Fact]
        public void VipPoint_AllGiftsPromotion_SavesEachGiftOnTheLocalSheet()
        {
            using (new HeadOffice(path => path.EndsWith("/GetVipPointList")
                ? JArray.Parse("[{Id:'P02',Name:'积点全送',EndDate:'2026-12-31',PresentFlag:'1',GiftItemFlag:'0',IsConvertible:true,"
                    + "GiftItems:[{ItemId:'VP01',Barcode:'VP01',ItemName:'毛巾',Qty:'2',ItemClsId:'01'}]}]")
                : path.EndsWith("/GetBranchStockNum") ? 100 : (JToken)true))
            {
                CreateConnectionString_Sale();
                ExecuteNonQuery_Sale("delete from RetailEntry where ItemId='VP01'");
                MainMenuForm.isInternet = true;
                User.posBranchId = User.posStorageId = "0101";
                User.oper = new JalnoVo.Operator { Id = "1001", Name = "收银员", BranchId = "0101" };
                MessageBoxWin.IsAutos = true;

                using (var screen = new PointScreen(new JalnoVo.Vip { Id = "88000001" }))
                {
                    screen.Show();
                    screen.PressEnter();
                }

                Assert.Equal(2.0, Convert.ToDouble(ExecuteScalar_Sale("select e.ActualQty from RetailEntry e join Retail r on r.Id=e.SheetId where e.ItemId='VP01' and r.Memo='会员积点赠送产生'")));
            }
        }

        [Fact]
        public void HandIn_ShowsThePaymentGridInItsFrame_AndSavesTheHandedInAmount()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from Payment; insert into Payment(Id,Name,PosFlag) values('A','现金','1')");
            CreateConnectionString_Sale();
            ExecuteNonQuery_Sale("delete from PayAndCheckAccountFlow");
            User.posBranchId = "0101";
            User.userId = "1001";
            _SysSetting.DutyTime = "2026-12-14";
            var answerer = SettingsTests.Answerer();
            MainMenuForm.isInternet = true;
            try
            {
                using (new HeadOffice(path => path.EndsWith("/GetCheckAccountFlag") ? true : (JToken)new JArray()))
                using (var form = new BravoVo.HandInMoney())
                {
                    form.Show();
                    var frame = (BravoVo.UserControls.function.pageBorder)form.Controls.Find("HINpageBorder", false)[0];
                    Assert.Equal(Color.White.ToArgb(), frame.BackColor.ToArgb());
                    Assert.Equal(Color.FromArgb(97, 116, 140).ToArgb(), frame.TitleBackColor.ToArgb());
                    var grid = (DataGridView)form.Controls.Find("HandInMoneyTable", false)[0];
                    Control handIn = form.Controls.Find("HandIn", false)[0];
                    // the grid and the buttons stand in the frame's body, below its title strip
                    Assert.True(frame.Bounds.Contains(grid.Bounds) && grid.Top > frame.Controls[0].Bottom && handIn.Visible && handIn.Enabled);

                    // typed into the cash row's amount, as the cashier does
                    grid.CurrentCell = grid.Rows[0].Cells["PayAmt"];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = "100";
                    typeof(BravoVo.HandInMoney).GetMethod("HandIn_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { handIn, EventArgs.Empty });
                }
            }
            finally
            {
                answerer.Dispose();
                MainMenuForm.isInternet = false;
            }

            var row = ExecuteDataTable_Sale("select PayWay,PayAmt,DutyTime from PayAndCheckAccountFlow").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(new object[] { "A", 100.0, "2026-12-14" }, new object[] { row["PayWay"], Convert.ToDouble(row["PayAmt"]), row["DutyTime"] });
            Assert.Equal("缴款成功", MessageBoxWin.LastText);
        }

        /// <summary>退零钱 (ReturnSmallChange): a negative amount is refused like an empty one and never reaches the head office.</summary>
        [Fact]
        public void ReturnSmallChange_NegativeAmount_IsRefusedAndNotSent()
        {
            var answerer = SettingsTests.Answerer();
            try
            {
                using (var office = new HeadOffice(true))
                using (var form = new BravoVo.ReturnSmallChange("8000001", 10))
                {
                    ((Control)typeof(BravoVo.ReturnSmallChange).GetField("txtSmallChange", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text = "-5";
                    typeof(BravoVo.ReturnSmallChange).GetMethod("Ok", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                    Assert.Equal("请输入要退的零钱", MessageBoxWin.LastText);
                    Assert.Empty(office.Requests);
                }
            }
            finally
            {
                answerer.Dispose();
            }
        }
    }
}
