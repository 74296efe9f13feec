using System.Data;
using System.IO;
using BravoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls.RetailPos;
using BravoVo.Verification;
using CybeLix;
using JalnoVo;
using MiraRen;
using Newtonsoft.Json.Linq;
using PelroTor;
using PosApi;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The sale screen's price rules: its line totals, and the discount codes it asks the head office (the /posapi stand-in) about.</summary>
    [Collection("pos")]
    public class SaleRulesTests : SQLiteHelper
    {
        [Fact]
        public void DiscountCode_ScannedAfterAnItem_DiscountsItsLine_AndIsCheckedForReuse()
        {
            string dir = Path.Combine(Path.GetTempPath(), "salerules-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "seed.json"), "{\"Tables\":{\"CommonDiscountCode\":[{\"FlowId\":1,\"Id\":\"CD01\",\"BranchId\":\"\",\"DiscountCode\":\"B0001\","
                + "\"DBeginDate\":\"2024-01-01\",\"DEndDate\":\"2099-12-31\",\"DiscountValue\":\"8\",\"ReuseFlag\":\"0\",\"DiscountFlag\":\"1\",\"Details\":[{\"SheetId\":\"CD01\",\"ItemId\":\"100001\",\"ItemClsId\":\"\"}]}]}}");
            int port = HeadOffice.FreePort();
            var server = new PosApiServer(new Seed(Path.Combine(dir, "seed.json")), new Store(null), "", "");
            server.Start("http://127.0.0.1:" + port + "/");
            try
            {
                ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
                MainMenuForm.isInternet = true;
                User.posBranchId = User.posStorageId = "0101";
                TempRetail.Sellwaystr = "销售";
                using (var list = new leftList())
                {
                    // the sale screen (RetailPages) takes the totals through this event
                    list.ItemSumEvent += delegate { };
                    var line = new ItemSellDetailEntry { ItemId = "100001", ItemName = "矿泉水", ItemBarcode = "6900000000017", ItemClsId = "01", ItemBrandId = "", FreshFlag = "0", ValuationFlag = "0",
                        PresentFlag = "0", PromotionFlag = "0", PickUpType = "", PosPrintFlag = "", RetailPrice = 2, ItemSellprice = 2, ItemQuantity = 1, ItemPriceSum = 2, SeqNum = 1 };
                    list.ItemListPanel.Controls.Add(line);
                    string message;
                    list.DiscountByCode("B0001", out message);
                    Assert.Equal("", message);
                    Assert.Equal(1.6, line.ItemSellprice, 6);
                    Assert.Equal("B0001", line.DiscountCode);
                }
            }
            finally
            {
                MainMenuForm.isInternet = false;
                server.Stop();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LineRoundingToJiao_TruncatesTheCentAmount()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("insert into SysSetting(Id,Name,Value) values('Retail_ReceivableAmt_ValueRoundP','商品金额抹零','1')");
            BufferList.ResetBufferList();
            try
            {
                using (var list = new leftList())
                {
                    list.ItemSumEvent += delegate { };
                    var line = new ItemSellDetailEntry { ItemId = "100003", ItemName = "散装糖果", ItemBarcode = "6900000000048", ItemClsId = "01", ItemBrandId = "", FreshFlag = "0", ValuationFlag = "0",
                        PresentFlag = "0", PromotionFlag = "0", PickUpType = "", PosPrintFlag = "", RetailPrice = 0.7, ItemSellprice = 0.7, ItemQuantity = 3, SeqNum = 1 };
                    list.ItemListPanel.Controls.Add(line);
                    list.SumItemListAmt();
                    // 3 x 0.70 is 2.10; the product in binary is 2.0999...
                    Assert.Equal(2.1, line.ItemPriceSum, 6);
                }
            }
            finally
            {
                ExecuteNonQuery_Base("delete from SysSetting where Id='Retail_ReceivableAmt_ValueRoundP'");
                BufferList.ResetBufferList();
            }
        }

        /// <summary>负库存不允许销售: with one component short of a single assembly nothing can be assembled, so a sale beyond stock is refused.</summary>
        [Fact]
        public void NegativeStockBlock_OneComponentShort_LeavesNothingAssemblable()
        {
            var office = new HeadOffice(path => path.EndsWith("GetStockNegative") ? (JToken)"2"
                : path.EndsWith("GetBranchStockNum") ? (JToken)0
                : new JArray(new JObject { ["Flag"] = "1", ["StockQty"] = 0, ["BOMQty"] = 1 },
                    new JObject { ["Flag"] = "0", ["StockQty"] = 10, ["BOMQty"] = 1 },
                    new JObject { ["Flag"] = "0", ["StockQty"] = 0, ["BOMQty"] = 1 }));
            BufferList.PickUpTypeDt = new DataTable();
            BufferList.PickUpTypeDt.Columns.Add("Id");
            BufferList.PickUpTypeDt.Columns.Add("PickUpType");
            try
            {
                MainMenuForm.isInternet = true;
                var item = new Item { Id = "100010", ItemName = "礼盒", PickUpType = "0", ServesItemFlag = "0", StockFlag = "1", UnitFactor = 1 };
                var refused = Assert.Throws<ExceptionInfo>(() => SellVerification.CheckStock(item, 0, 1, 0));
                Assert.Equal("当前商品负库存不允许销售。", refused.Info);
            }
            finally
            {
                MainMenuForm.isInternet = false;
                BufferList.PickUpTypeDt = null;
                office.Dispose();
            }
        }
    }
}
