using System;
using System.Reflection;
using BravoVo.App_Code;
using CybeLix;
using MiraRen;
using Xunit;

namespace Pos.Tests
{
    /// <summary>The sale screen's modes, and what it reports of them to the head office (Branch/UploadPosOpertion).</summary>
    [Collection("pos")]
    public class ReturnModeTests : SQLiteHelper
    {
        [Fact]
        public void LeavingReturnMode_IsReportedAsLeavingReturnMode()
        {
            // the head office: keeps the requests posted to it
            var office = new PosScreens.Tests.HeadOffice(path => 1);
            // the network check's answer, kept 30 seconds (the test's config names no server for it to ask)
            NetworkTool net = NetworkTool.Instance();
            typeof(NetworkTool).GetProperty("InternetCode").GetSetMethod(true).Invoke(net, new object[] { "1" });
            typeof(NetworkTool).GetField("checkTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(net, DateTime.Now);
            // returns not tied to a receipt: the mode is entered with no receipt dialog
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("insert or replace into SysSetting(Id,Name,Value) values('Retail_ReturnItem_ByRetailId','按单退货','0')");
            try
            {
                SaleScreenTests.OnScreen(page =>
                {
                    page.leftList1.ItemListPanel.Controls.Clear();
                    SaleScreenTests.Answering("确定", SaleScreenTests.Server(page).RetailReturn);
                    Assert.Equal("退货", BravoVo.TempRetail.Sellwaystr);
                    SaleScreenTests.Answering("确定", SaleScreenTests.Server(page).RetailReturn);
                });
                lock (office.Requests)
                {
                    Assert.Contains("\"OpertionContent\":\"进入退货模式\"", office.Requests[0].Value);
                    Assert.Contains("\"OpertionContent\":\"退出退货模式\"", office.Requests[1].Value);
                }
            }
            finally
            {
                typeof(NetworkTool).GetProperty("InternetCode").GetSetMethod(true).Invoke(net, new object[] { "-1" });
                ExecuteNonQuery_Base("delete from SysSetting where Id='Retail_ReturnItem_ByRetailId'");
                office.Dispose();
            }
        }
    }
}
