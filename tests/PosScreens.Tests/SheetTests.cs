using System;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.SheetInfo;
using BravoVo.UserControls;
using JalnoVo;
using Newtonsoft.Json.Linq;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>Sheet screens: the checks before saving and the request a save sends.</summary>
    [Collection("pos")]
    public class SheetTests
    {
        /// <summary>Loss/use sheet (报损) with its save exposed, as the screen's 保存审核 button calls it.</summary>
        private class StockAdjustScreen : Sheet_StockAdjustInfo
        {
            public bool Save() { return SaveAndApprove(); }
        }

        [Fact]
        public void SheetWithNoItems_IsRefusedWithTheProgramsMessage()
        {
            MainMenuForm.isInternet = true;
            SheetAgent.ItemListAll.Clear();
            MessageBoxWin.IsAutos = true;

            Assert.False(SheetAgent.Validation());
            Assert.Equal("没有商品信息", MessageBoxWin.LastText);
        }

        [Fact]
        public void LineWithoutQuantity_IsRefusedNamingItsBarcode()
        {
            MainMenuForm.isInternet = true;
            SheetAgent.sheetType = "OO";
            SheetAgent.ItemListAll.Clear();
            SheetAgent.ItemListAll.Add(new SheetDetailItem { ItemId = "100001", ItemBarcode = "6900000000017", InputNum = "" });
            MessageBoxWin.IsAutos = true;

            Assert.False(SheetAgent.Validation());
            Assert.Contains("条码为[6900000000017]的商品数量为空", MessageBoxWin.LastText);
            SheetAgent.ItemListAll.Clear();
        }

        [Fact]
        public void WeighedItem_TakesTheWeightTheScaleSettlesOnWhileTheWaitIsShown()
        {
            BufferList.ResetBufferList();
            string scaleType = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            BufferList.UpdateSessting("Retail_WeighScale_Type", "WeightScale", false);
            SheetAgent._IsStable = false;
            var scale = new System.Windows.Forms.Timer { Interval = 100 };
            scale.Tick += (s, e) => { SheetAgent._weight = "1.250"; SheetAgent._IsStable = true; };
            try
            {
                scale.Start();
                Assert.Equal(1.25, SheetAgent.GetWeight(new Item { RetailPrice = 10 }));
            }
            finally
            {
                scale.Dispose();
                SheetAgent._IsStable = false;
                BufferList.UpdateSessting("Retail_WeighScale_Type", scaleType, false);
            }
        }

        [Fact]
        public void StockAdjustSave_SendsTheSheetWithANewNumberAndItsLines()
        {
            var office = new HeadOffice(path => path.EndsWith("/GetSheetNo") ? (JToken)"OO010100001" : true);
            var requests = office.Requests;
            try
            {
                User.posBranchId = "0101";
                User.posBranchName = "一号门店";
                User.oper = new Operator { Id = "1001", BranchId = "0101" };
                SheetAgent.SheetId = "";
                SheetAgent.ItemListAll.Clear();
                SheetAgent.ItemListAll.Add(new SheetDetailItem { ItemId = "100001", ItemBarcode = "6900000000017", InputNum = "3" });
                MessageBoxWin.IsAutos = true;

                using (var screen = new StockAdjustScreen())
                {
                    Assert.True(screen.Save());
                }

                Assert.Equal("/posapi/Sheet/GetSheetNo", requests[0].Key);
                Assert.Equal("/posapi/Sheet/SaveAndApproveStockAdjust", requests[1].Key);
                JObject sent = JObject.Parse(requests[1].Value);
                Assert.Equal("OO010100001", (string)sent["StockAdjust"]["Id"]);
                Assert.Equal("OO", (string)sent["StockAdjust"]["Type"]);
                Assert.Equal("-1", (string)sent["StockAdjust"]["IOFlag"]);
                Assert.Equal("0101", (string)sent["StockAdjust"]["BranchId"]);
                Assert.Equal("1001", (string)sent["StockAdjust"]["OperId"]);
                Assert.True((bool)sent["IsApprove"]);
                JToken line = Assert.Single(sent["SheetDetailList"]);
                Assert.Equal("100001", (string)line["ItemId"]);
                Assert.Equal(3.0, (double)line["ItemQty"]);
                Assert.Equal("保存审核成功", MessageBoxWin.LastText);
            }
            finally
            {
                office.Dispose();
                SheetAgent.ItemListAll.Clear();
            }
        }
    }
}
