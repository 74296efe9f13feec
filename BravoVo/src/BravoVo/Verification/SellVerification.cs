/*
 * Decides whether a retail POS line may be sold, given away or returned, mostly by comparing the
 * quantity in the sale with branch stock fetched from the server. Check routes by sale mode to
 * CheckReturn or CheckStock. CheckStock and CheckStock1 refuse by throwing ExceptionInfo and may
 * ask the user to confirm; YsCheckStock and OrderCheckStock return false instead. Quantities are
 * compared in base units, with entered quantities multiplied by the item's UnitFactor. The
 * server's negative-stock flag picks the rule: "0" means no check, "1" means warn and confirm, and
 * "2" sets a limit of stock plus ExtraSaleQty plus what the bill of materials can assemble.
 * Offline, service items and non-stock items are not checked.
 */
using CybeLix;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.RetailPos;
using BravoVo.UserControls.RetailPos;
using Quanerel.Core;
using System;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;
using System.Data;
using System.Linq;
using PelroTor;

namespace BravoVo.Verification
{
    public class SellVerification
    {
        /// <summary>
        /// Read from the system settings on every access, so a changed setting applies at once; it
        /// is the extra allowance over stock under flag "2".
        /// </summary>
        public static double ExtraSaleQty
        {
            get
            {
                var or = BufferList.GetSysSettingById("Retail_ExtraSaleQty");
                return BaseUtil.VarToFloat(or.Value);
            }
        }

        /// <summary>
        /// sellWay is matched against the literal mode names. A return is checked only for the swap
        /// flag, with no stock check. CheckStock's return value is discarded here, so only its
        /// exceptions and prompts take effect.
        /// </summary>
        public static void Check(string sellWay, JalnoVo.Item itemObj, double eleOldNum, double eleNewNum, double itemListNum, leftList leftList = null)
        {
            Share.DebugLog("开始检查库存", true);
            switch (sellWay)
            {
                case "赠送":
                    if (itemObj.POSPresentFlag == "0")//不允许赠送
                        throw new ExceptionInfo("该商品不允许赠送。");
                    CheckStock(itemObj, eleOldNum, eleNewNum, itemListNum, leftList);
                    break;
                case "退货":
                    CheckReturn(itemObj);
                    break;
                default:
                    CheckStock(itemObj, eleOldNum, eleNewNum, itemListNum, leftList);
                    break;
            }
            Share.DebugLog("库存检查结束", true);
        }

        /// <summary>
        /// 判断库存
        /// </summary>
        public static bool CheckStock(JalnoVo.Item itemObj, double eleOldNum, double eleNewNum, double itemListNum, leftList leftList = null)
        {
            bool isLastFlag = false;
            double eleConvertNum = eleNewNum;
            // From here eleNewNum is in base units, while eleConvertNum keeps the entered quantity
            // for the message.
            eleNewNum = eleNewNum * itemObj.UnitFactor;

            //自动提货商品
            if (BufferList.GetPickUpTypeDt.AsEnumerable().Where(a => a["PickUpType"].ToString() == itemObj.PickUpType.Trim()).ToList().Count() > 0)
                RetailPageBase.ItemDefaultPickUpType = itemObj.PickUpType;

            // Set from the item on every call; any pick-up type other than "0" skips the stock
            // check and returns true.
            RetailPageBase.ItemDefaultPickUpType = itemObj.PickUpType;
            if (RetailPageBase.ItemDefaultPickUpType != "0")
                return true;

            //非库存类或非联网不做判断
            if (itemObj.ServesItemFlag == "1" || itemObj.StockFlag == "0")
                return true;

            // When System_Auto_CombineSplit is "1", "0" is passed to GetBranchStockNum; otherwise
            // "1" is passed.
            var CombineSplit = BufferList.GetSysSettingById("System_Auto_CombineSplit").Value;

            var itemClientFlag = "1";
            if (CombineSplit == "1")
                itemClientFlag = "0";

            string flag = "";
            // When offline, flag stays empty, so the check below is skipped and the method falls
            // through to return false.
            if (MainMenuForm.isInternet)
            {
                Share.DebugLog("联网检查后台库存", true);
                flag = new SheetClient().GetStockNegative(itemObj.Id, User.posBranchId, "1");
                Share.DebugLog("联网检查后台库存结束", true);
            }

            if (flag != "0" && MainMenuForm.isInternet)
            {
                ItemClient item = new ItemClient();
                Share.DebugLog("联网获取门店库存数量", true);
                double stockNum = item.GetBranchStockNum(itemObj.Id, User.posStorageId, itemClientFlag);
                Share.DebugLog("联网获取门店库存数量结束", true);
                // The projected total is the list's quantity, minus this line's old quantity, plus
                // its new quantity. Example with UnitFactor 1: 5 in the list and a line changed
                // from 2 to 4 give 5 - 2 + 4 = 7, which exceeds a stock of 6.
                if (itemListNum - eleOldNum + eleNewNum > stockNum)
                {
                    if (flag == "1")
                    {
                        if (MessageHelper.ShowOKReturn("库存数量不足" + eleConvertNum.ToString("0.###") + itemObj.UnitName + ",当前库存" + (stockNum / itemObj.UnitFactor).ToString("0.###") + itemObj.UnitName + ",确定销售吗？") == System.Windows.Forms.DialogResult.No)
                        {
                            // With continuous weighing on for a weighed item, the rejected item's
                            // weight is taken off the running total before aborting.
                            if (BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_Scale_SuccessionWeight").Value) == "1" && itemObj.ValuationFlag == "1" && BufferList.isPosWeights && RetailPos.SuccessionWeight.WeighScale_Type)
                            {
                                RetailPos.SuccessionWeight.SuccessionScaleWeight = RetailPos.SuccessionWeight.SumWeight - BaseUtil.VarToFloat(itemObj.ItemQty.ToString("f3"));
                            }
                            // If the user declines, the entry is aborted with
                            // ExceptionInfo(false); if the user accepts, execution falls through
                            // and the sale goes ahead.
                            throw new ExceptionInfo(false);
                        }

                    }

                    // Flag "2" first allows ExtraSaleQty beyond stock, and the bill of materials
                    // is fetched only above that.
                    if (flag == "2" && itemListNum - eleOldNum + eleNewNum > (stockNum + ExtraSaleQty))
                    {
                        Share.DebugLog("联网获取商品Bom清单", true);
                        DataTable bomDt = new SheetClient().GetBOMInfo(itemObj.Id, User.posStorageId);
                        Share.DebugLog("联网获取商品Bom清单结束", true);
                        double bomNum = 0, minBomQty = 0;
                        // A row with Flag "1" gives the quantity one assembly yields; each other
                        // row is a component, and StockQty / BOMQty is how many assemblies its
                        // stock covers. A minBomQty of 0 means not yet set. Example: yield 1,
                        // component A at 10/2 = 5 and B at 7/3 ≈ 2.33 give a minimum of 2.33,
                        // floored to 2, so 2 more units may be sold.
                        foreach (DataRow dr in bomDt.Rows)
                        {
                            if (dr["Flag"].ToString().Trim() == "1")
                            {
                                bomNum = BaseUtil.VarToFloat(dr["BOMQty"].ToString());
                            }
                            else
                            {
                                double qty = BaseUtil.VarToFloat(dr["StockQty"].ToString()) / BaseUtil.VarToFloat(dr["BOMQty"].ToString());
                                if (qty < 1)
                                {
                                    // One component short of a single assembly stops the scan and
                                    // leaves nothing assemblable.
                                    minBomQty = 0;
                                    break;
                                }
                                if (qty < minBomQty || minBomQty == 0)
                                {
                                    minBomQty = qty;
                                }
                            }
                        }

                        var bomStockQty = bomNum * Math.Floor(minBomQty);

                        if (itemListNum - eleOldNum + eleNewNum > (stockNum + ExtraSaleQty + bomStockQty))
                        {
                            // Rows other than Retail_PickUpType_Now are the alternative pick-up
                            // modes. With none, the sale is refused; otherwise the user may switch
                            // the item to the first of them instead of selling from stock.
                            var pickUpTypeModel = BufferList.GetPickUpTypeDt.AsEnumerable().Where(a => a["Id"].ToString() != "Retail_PickUpType_Now").ToList();
                            if (pickUpTypeModel.Count() == 0)
                            {
                                throw new ExceptionInfo("当前商品负库存不允许销售。");
                            }
                            if (MessageHelper.ShowOKReturn("负库存不允许销售，是否采用其他方式销售。") == System.Windows.Forms.DialogResult.No)
                            {
                                throw new ExceptionInfo(false);
                            }
                            RetailPageBase.ItemDefaultPickUpType = pickUpTypeModel.First()["PickUpType"].ToString();
                        }
                    }
                }
            }
            // isLastFlag is never set, so every path that reaches this point returns false; a
            // refusal is signalled by an exception, not by this value.
            return isLastFlag;
        }

        /// <summary>
        /// Enforces only flag "2", as a plain stockNum &lt; outQty test with no ExtraSaleQty, bill
        /// of materials or prompt. outQty is first converted to base units, and a shortfall returns
        /// false without any message.
        /// </summary>
        public static bool YsCheckStock(JalnoVo.Item itemObj, double outQty)
        {
            outQty = outQty * itemObj.UnitFactor;
            //非库存类或非联网不做判断
            if (itemObj.ServesItemFlag == "1" || itemObj.StockFlag == "0")
                return true;


            var CombineSplit = BufferList.GetSysSettingById("System_Auto_CombineSplit").Value;

            var itemClientFlag = "1";
            if (CombineSplit == "1")
                itemClientFlag = "0";

            string flag = "";
            if (MainMenuForm.isInternet)
                flag = new SheetClient().GetStockNegative(itemObj.Id, User.posBranchId, "1");

            if (flag == "2" && MainMenuForm.isInternet)
            {
                ItemClient item = new ItemClient();
                double stockNum = item.GetBranchStockNum(itemObj.Id, User.posStorageId, itemClientFlag);
                if (stockNum < outQty)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 线上订单出货前的库存检查：outQty 已是基本单位数量。门店不允许负库存（"2"）且库存不足时提示并返回 false。
        /// </summary>
        public static bool OrderCheckStock(JalnoVo.Item itemObj, double outQty)
        {
            // Flag "1" and any value other than "2" return true, and neither ExtraSaleQty nor the
            // bill of materials is counted.
            if (itemObj.ServesItemFlag == "1" || itemObj.StockFlag == "0" || !MainMenuForm.isInternet)
                return true;
            var itemClientFlag = BufferList.GetSysSettingById("System_Auto_CombineSplit").Value == "1" ? "0" : "1";
            if (new SheetClient().GetStockNegative(itemObj.Id, User.posBranchId, "1") != "2")
                return true;
            double stockNum = new ItemClient().GetBranchStockNum(itemObj.Id, User.posStorageId, itemClientFlag);
            if (stockNum < outQty)
            {
                MessageHelper.ShowInfo("商品[" + itemObj.ItemName + "]库存不足：需出货" + (outQty / itemObj.UnitFactor).ToString("0.###") + itemObj.UnitName + "，当前库存" + (stockNum / itemObj.UnitFactor).ToString("0.###") + itemObj.UnitName + "。");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 计算数量
        /// </summary>
        /// <param name="itemListNum"></param>
        /// <param name="itemid"></param>
        /// <param name="dt"></param>
        /// <param name="leftList"></param>
        /// <returns></returns>
        private static double GetItemNum(double itemListNum, string itemid, DataTable dt, leftList leftList, double itemNum)
        {
            // Sums, in base units, the pick-up type "0" lines in the list panel whose item is
            // itemid or appears in dt's ItemId column. Only lines with the same sign as itemNum
            // count: positive quantities when itemNum > 0, and negative ones otherwise, including
            // when itemNum is 0. Without itemid, or with an empty dt, itemListNum is returned
            // unchanged.
            if (!string.IsNullOrEmpty(itemid))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    return leftList.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a =>
                    {
                        if ((a.ItemId == itemid) || dt.Select("ItemId=" + a.ItemId).Count() > 0)
                        {
                            if (a.PickUpType == "0")
                            {
                                return itemNum > 0 ? a.ItemQuantity > 0 : a.ItemQuantity < 0;
                            }
                        }
                        return false;

                    }).ToList().Sum(a => a.ItemQuantity * a.UnitFactor);

                }
            }
            return itemListNum;
        }

        /// <summary>
        /// Runs the same test as CheckStock but skips the pick-up type step. Flag "1" asks for
        /// confirmation, and under flag "2" the bill of materials is fetched as soon as stock is
        /// exceeded. The sale is refused only when PicType is "0"; other pick-up types pass even
        /// over the limit.
        /// </summary>
        public static bool CheckStock1(JalnoVo.Item itemObj, double eleOldNum, double eleNewNum, double itemListNum, string PicType, leftList leftList = null)
        {
            bool isLastFlag = false;
            double eleConvertNum = eleNewNum;
            eleNewNum = eleNewNum * itemObj.UnitFactor;
            if (itemObj.ServesItemFlag == "1" || itemObj.StockFlag == "0")
                return true;
            var CombineSplit = BufferList.GetSysSettingById("System_Auto_CombineSplit").Value;
            var itemClientFlag = "1";
            if (CombineSplit == "1")
                itemClientFlag = "0";
            string flag = "";
            if (MainMenuForm.isInternet)
                flag = new SheetClient().GetStockNegative(itemObj.Id, User.posBranchId, "1");
            if (flag != "0" && MainMenuForm.isInternet)
            {
                ItemClient item = new ItemClient();
                double stockNum = item.GetBranchStockNum(itemObj.Id, User.posStorageId, itemClientFlag);
                if (itemListNum - eleOldNum + eleNewNum > stockNum)
                {
                    if (flag == "1")
                    {
                        if (MessageHelper.ShowOKReturn("库存数量不足" + eleConvertNum.ToString("0.###") + itemObj.UnitName + ",当前库存" + (stockNum / itemObj.UnitFactor).ToString("0.###") + itemObj.UnitName + ",确定销售吗？") == System.Windows.Forms.DialogResult.No)
                        {
                            if (BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_Scale_SuccessionWeight").Value) == "1" && itemObj.ValuationFlag == "1" && BufferList.isPosWeights && RetailPos.SuccessionWeight.WeighScale_Type)
                            {
                                RetailPos.SuccessionWeight.SuccessionScaleWeight = RetailPos.SuccessionWeight.SumWeight - BaseUtil.VarToFloat(itemObj.ItemQty.ToString("f3"));
                            }
                            throw new ExceptionInfo(false);
                        }
                    }
                    if (flag == "2")
                    {
                        DataTable dt = new SheetClient().GetBOMInfo(itemObj.Id, User.posStorageId);
                        double bomNum = 0, minBomQty = 0;
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (dr["Flag"].ToString().Trim() == "1")
                            {
                                bomNum = BaseUtil.VarToFloat(dr["BOMQty"].ToString());
                            }
                            else
                            {
                                double qty = BaseUtil.VarToFloat(dr["StockQty"].ToString()) / BaseUtil.VarToFloat(dr["BOMQty"].ToString());
                                if (qty < 1)
                                {
                                    minBomQty = 0;
                                    break;
                                }
                                if (qty < minBomQty || minBomQty == 0)
                                {
                                    minBomQty = qty;
                                }
                            }
                        }

                        var bomStockQty = bomNum * Math.Floor(minBomQty);
                        if (itemListNum - eleOldNum + eleNewNum > (stockNum + ExtraSaleQty + bomStockQty))
                        {
                            if (PicType == "0")
                            {
                                throw new ExceptionInfo(itemObj.ItemName + "[" + itemObj.Id + "]负库存不允许销售。");
                            }
                        }
                    }
                }
            }
            return isLastFlag;
        }

        /// <summary>
        /// 判断退货
        /// </summary>
        public static void CheckReturn(JalnoVo.Item ItemObj)
        {
            // Only the swap flag is checked; any value other than "0" allows the return.
            if (ItemObj.POSSwapFlag == "0")//不允许退换货
                throw new ExceptionInfo("该商品不允许退换货。");
        }
    }
}
