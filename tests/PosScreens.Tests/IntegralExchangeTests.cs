using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using BravoVo.VipManage;
using MiraRen;
using Newtonsoft.Json.Linq;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>Points exchange (积分兑换, IntegralExChange): a gift's quantity totals its points once; a picked gift counts.</summary>
    [Collection("pos")]
    public class IntegralExchangeTests : SQLiteHelper
    {
        [Fact]
        public void GiftQuantity_TotalsItsPoints_WithoutReenteringTheTotal()
        {
            OnScreen(screen =>
            {
                var grid = (DataGridView)screen.Controls.Find("dvgGiftByIntegralExchange", true)[0];
                int changes = 0;
                // a total that sets its cell again and again is stopped here instead of overflowing the stack
                grid.CellValueChanged += (s, e) => { if (++changes > 10) throw new InvalidOperationException("CellValueChanged re-entered"); };

                grid.Rows[0].Cells["ItemQty"].Value = 2.0;

                Assert.InRange(changes, 1, 3);
                Assert.Equal("200.00", screen.Controls.Find("lblIntegralSum", true)[0].Text);
                Assert.Equal("300.00", screen.Controls.Find("lblRemainIntegral", true)[0].Text);
            });
        }

        /// <summary>选择礼品: a gift picked from the picker's table (QueryItem's DtGift) counts on the exchange page.</summary>
        [Fact]
        public void PickedGift_AddsOneToItsLine()
        {
            OnScreen(screen =>
            {
                DataTable picked = new DataTable();
                foreach (string c in new[] { "SheetId", "Id", "Barcode", "ItemName", "UnitId", "UnitName", "ItemQty", "UnitFactor", "ActualIntegral" }) picked.Columns.Add(c);
                picked.Rows.Add("IE0001", "100001", "6900000000017", "矿泉水", "01", "瓶", "1", "1", "100");

                typeof(IntegralExChange).GetMethod("addItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { "100001", "6900000000017", picked });

                var grid = (DataGridView)screen.Controls.Find("dvgGiftByIntegralExchange", true)[0];
                Assert.Equal("1", grid.Rows[0].Cells["ItemQty"].Value.ToString());
                Assert.Equal("100.00", screen.Controls.Find("lblIntegralSum", true)[0].Text);
            });
        }

        /// <summary>兑换后为负库存: under the blocking setting "2" a gift short of stock is refused, not only confirmed.</summary>
        [Fact]
        public void GiftShortOfStock_UnderTheBlockingSetting_IsRefused()
        {
            OnScreen(screen =>
            {
                var grid = (DataGridView)screen.Controls.Find("dvgGiftByIntegralExchange", true)[0];
                grid.Rows[0].Cells["ItemQty"].Value = 1.0;

                screen.IntegralExchangeGift();

                Assert.StartsWith("兑换后为负库存，不允许兑换", MessageBoxWin.LastText);
            }, path => path.EndsWith("GetStockNegative") ? (JToken)"2" : path.EndsWith("GetBranchStockNum") ? (JToken)0 : null);
        }

        /// <summary>The exchange page shown with member 8000001 (500 points) and one gift of 100 points looked up.</summary>
        private void OnScreen(Action<IntegralExChange> act, Func<string, JToken> stock = null)
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from VipClsBranchGrant");
            ExecuteNonQuery_Base("insert into VipClsBranchGrant(VipClsId,BranchId) values('01','0101')");
            var office = new HeadOffice(path => stock?.Invoke(path) ?? (path.EndsWith("GetVipByInputStr")
                ? new JArray(new JObject { ["Id"] = "8000001", ["Name"] = "会员一", ["BranchId"] = "0101", ["VipClsId"] = "01", ["VipClsName"] = "普通会员",
                    ["Status"] = "2", ["CardFlag"] = "0", ["Integral"] = 500, ["Mobile"] = "13800000001" })
                : path.EndsWith("GetVipIntegralChange")
                ? new JArray(new JObject { ["SheetId"] = "IE0001", ["ItemId"] = "100001", ["Barcode"] = "6900000000017", ["ItemName"] = "矿泉水",
                    ["UnitId"] = "01", ["UnitName"] = "瓶", ["ItemQty"] = 0.0, ["UnitFactor"] = 1.0, ["Integral"] = 100.0 })
                : (JToken)new JArray()));
            var answerer = SettingsTests.Answerer();
            try
            {
                MainMenuForm.isInternet = true;
                User.Retail_OpenYs = false;
                User.posBranchId = "0101";
                BufferList.reserveItem = new List<JalnoVo.Item>(); // loaded at the log-in
                using (var form = new Form())
                {
                    var screen = new IntegralExChange();
                    form.Controls.Add(screen);
                    form.Show();
                    screen.Controls.Find("txtVipCard", true)[0].Text = "8000001";
                    Assert.True((bool)typeof(IntegralExChange).GetMethod("Validate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { false }));
                    act(screen);
                }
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
