using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using BravoVo.MenuSetting;
using BravoVo.OnlineOrder;
using BravoVo.UserControls;
using JalnoVo;
using MiraRen;
using Newtonsoft.Json.Linq;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The takeaway-order fetcher (EvtatixOrders): a fetched order becomes a sale, its partial refund a return sale.</summary>
    [Collection("pos")]
    public class EvtatixOrdersTests : SQLiteHelper
    {
        private static bool Run(string method, EVTATIXRetail order)
        {
            return (bool)typeof(EvtatixOrders).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(EvtatixOrders.GetInstance(), new object[] { order });
        }

        [Fact]
        public void PartialRefund_ReturnsOnlyTheRefundedLinesOfTheImportedSale_Once()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from Item where Id in ('300001','300002')");
            ExecuteNonQuery_Base("insert or ignore into Unit(Id,Name) values('U1','个')");
            ExecuteNonQuery_Base(@"insert into Item(Id,Barcode,Name,UnitId,RetailPrice,VipPrice,ItemStatus,StockFlag,FreshFlag,ValuationFlag,POSSalesFlag,DisplayObsoleteFlag,ParentId,ItemClsId)
                                   values('300001','6900000003001','外卖汉堡','U1',15.00,15.00,'0','1','0','0','1','0','','01'),
                                         ('300002','6900000003002','外卖可乐','U1',5.00,5.00,'0','1','0','0','1','0','','01')");
            ExecuteNonQuery_Base("delete from Branch where Id='0101'");
            ExecuteNonQuery_Base("insert into Branch(Id,Name,ManageScope,SystemId) values('0101','一店','','000101')");
            // no receipt printer chosen: the slips are only written
            ExecuteNonQuery_Base("delete from SysSetting where Id='PrintType'");
            CreateConnectionString_Sale();
            ExecuteNonQuery_Sale("delete from EvtatixRetail where id=880001");
            ExecuteNonQuery_Sale("delete from Retail where UniquenessStr in ('880001','RF7001')");
            BravoVo.App_Code.BufferList.ResetBufferList();
            MainMenuForm.isInternet = false;
            User.posBranchId = User.posStorageId = "0101";
            User.userId = "1001";
            User.posId = "01";
            User.oper = new Operator { Id = "1001", Name = "收银员", BranchId = "0101" };
            BravoVo.App_Code._SysSetting.DutyTime = "2026-01-05 08:00:00";
            MessageBoxWin.IsAutos = true;

            var order = new EVTATIXRetail
            {
                id = 880001, status = 4, payType = 2, caution = "", createDate = "2026-01-05 10:00:00", wmCode = "MT", wmName = "外卖",
                orderItems = new List<EVTATIXRetailEntry>
                {
                    new EVTATIXRetailEntry { appFoodCode = "300001", foodName = "外卖汉堡", price = 15, quantity = 2 },
                    new EVTATIXRetailEntry { appFoodCode = "300002", foodName = "外卖可乐", price = 5, quantity = 1 },
                }
            };
            Assert.True(Run("runEvtatixRetail", order));
            string saleId = ExecuteScalar_Sale("select Id from Retail where UniquenessStr='880001'").ToString();

            order.orderRefundVo = new EVTATIXRefund
            {
                id = "RF7001", type = "1", money = -15,
                foodDetail = new List<EVTATIXRetailEntry> { new EVTATIXRetailEntry { appFoodCode = "300001", foodName = "外卖汉堡", price = 15, quantity = 1 } }
            };
            var office = new HeadOffice(JToken.FromObject(true));
            try
            {
                Assert.True(Run("runEvtatixReturnRetail", order));
                // the platform's return flag is reported as a partial return
                Assert.Contains(office.Requests, r => r.Key == "/posapi/Evtatix/UpdateEvtatixReturnFlag");
                // the same refund fetched again is not returned twice
                Assert.False(Run("runEvtatixReturnRetail", order));
            }
            finally
            {
                office.Dispose();
            }

            DataRow ret = ExecuteDataTable_Sale("select * from Retail where UniquenessStr='RF7001'").Rows.Cast<DataRow>().Single();
            Assert.Equal("F", ret["SellWay"].ToString());
            Assert.Equal(saleId, ret["VoucherId"].ToString());
            Assert.Equal(-15.0, Convert.ToDouble(ret["Amount"]));
            DataRow line = ExecuteDataTable_Sale("select * from RetailEntry where SheetId=@Id", new[] { new System.Data.SQLite.SQLiteParameter("@Id", ret["Id"]) }).Rows.Cast<DataRow>().Single();
            Assert.Equal("300001", line["ItemId"].ToString());
            Assert.Equal(-1.0, Convert.ToDouble(line["ActualQty"]));
            Assert.Equal(-15.0, Convert.ToDouble(line["SubAmt"]));
            Assert.Equal(1, Convert.ToInt32(ExecuteScalar_Sale("select count(1) from EvtatixReturnRetail where refundId='RF7001' and orderId='880001'")));
        }

        /// <summary>An automatic run whose order query fails (the vendor DLL is not here) keeps the saved window, so the next run asks for it again.</summary>
        [Fact]
        public void FailedQuery_KeepsTheSavedWindow()
        {
            CreateConnectionString_Base();
            BravoVo.App_Code.BufferList.ResetBufferList();
            string since = DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:05";
            BravoVo.App_Code.BufferList.UpdateSessting("AutoEvtatixOnlineOrder_QueryHisOrders_Date", since, false);
            MainMenuForm.isInternet = MainMenuForm.EvtatixTakeOut = true;
            try
            {
                Assert.Equal(0, EvtatixOrders.GetInstance().GetEvtatixOrders());
                Assert.Equal(since, BravoVo.App_Code.BufferList.GetSysSettingById("AutoEvtatixOnlineOrder_QueryHisOrders_Date").Value);
            }
            finally
            {
                MainMenuForm.isInternet = MainMenuForm.EvtatixTakeOut = false;
            }
        }

        /// <summary>The first automatic run of a day, after the last window ended at 23:55 the day before, asks for the orders from 23:55 on.</summary>
        [Fact]
        public void FirstRunOfTheDay_QueriesFromYesterdaysSavedEnd()
        {
            CreateConnectionString_Base();
            BravoVo.App_Code.BufferList.ResetBufferList();
            DateTime since = DateTime.Today.AddDays(-1).AddHours(23).AddMinutes(55);
            BravoVo.App_Code.BufferList.UpdateSessting("AutoEvtatixOnlineOrder_QueryHisOrders_Date", since.ToString("yyyy-MM-dd HH:mm:ss"), false);
            MainMenuForm.isInternet = MainMenuForm.EvtatixTakeOut = true;
            try
            {
                EvtatixOrders.GetInstance().GetEvtatixOrders();
            }
            finally
            {
                MainMenuForm.isInternet = MainMenuForm.EvtatixTakeOut = false;
            }
            // the window asked for, as the fetcher logs it
            string logDir = (string)typeof(DorraVik.InterfaceLog).GetField("LogDir", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            string log = System.IO.File.ReadAllText(System.IO.Path.Combine(logDir, "外卖订单" + DateTime.Today.ToString("yyyy-MM-dd") + ".txt"));
            string window = log.Substring(log.LastIndexOf("开始时间："));
            Assert.StartsWith(string.Format("开始时间：{0}，", since), window);
        }
    }
}
