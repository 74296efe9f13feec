/*
 * Holds the checkout-page actions for exiting the till, adding a scanned or typed item to the sale
 * list, opening stock query and leave dialogs, applying a whole-sheet discount and editing the
 * sheet memo. Every action works on the detail rows in leftList1.ItemListPanel and reads the
 * current sale mode from TempRetail.Sellwaystr and switches from BufferList.GetSysSettingById.
 * AddItemToList and SheetDicount stop on a rule failure by throwing ExceptionInfo and catching it
 * at the end of the same method. There, ex.IsShow decides whether a message is shown, and a
 * cancelled dialog throws ExceptionInfo(false).
 */
using DorraVik;
using MiraRen;
using BravoVo.App_Code;
using BravoVo.Common;

using BravoVo.DecodeItem;
using BravoVo.MenuSetting;
using BravoVo.UserControls.RetailPos;
using BelleLin;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using JalnoVo;
using VelleVel;
using System.Security.Cryptography;
using CybeLix;
using BravoVo.SheetInfo;
using BravoVo.Verification;
using ZenveVia;
using BravoVo.CameraAI;
using FenveLix;
using PelroTor;

namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        /// <summary>
        /// 退出零售程序。
        /// 返回值：
        /// 0：退出
        /// 1：不退出
        /// 2：存在错误。有未付款的明细。
        /// </summary>
        public int RetailExc()
        {
            // Starts at 1 (stay), so a No or closed dialog returns 1 without tearing anything
            // down.
            int result = 1;

            // Any detail row left in the list counts as unpaid goods, so 2 is returned before the
            // exit question is even asked.
            if (this.leftList1.ItemListPanel.Controls.Count > 0)
            {
                result = 2;
                MessageHelper.ShowInfo("当前有未付款的商品，不能退出。");
                return result;
            }

            DialogResult dr = MessageHelper.ShowYesNoAndMini("是否退出程序？");
            // Yes runs the full exit, Retry only minimises the window, and any other answer
            // returns 1 without tearing anything down.
            if (dr == DialogResult.Yes)
            {
                ///切断会员信息
                this.retailPageBase.SetVipMain(null);

                result = 0;

                // Blanks the customer display by sending "0.00" with the "CLEAR" command before
                // the page goes away.
                MainMenuForm.customerDisplayInstance.CustomerDisplayShowData("0.00", "CLEAR");

                // The weight timer is stopped here and cleared further down, before the page
                // itself is disposed.
                this.retailPageBase.retailLogo1.headerBalance1.WeightTimer.Stop();

                FuctionForm.AssistantSets.AssistantId = string.Empty;
                // Practice mode only drops the held sheets, and it skips every external device and
                // payment teardown below.
                if (_SysSetting.IsPracticeModel)
                {
                    SheetIdInfo.HoldList.Clear();
                }
                if (MainMenuForm.EvtatixTakeOut && !_SysSetting.IsPracticeModel)
                {
                    EvtatixPayBLL.unassistant();
                }
                // Closes the face-payment link in a fixed order: payment call, unregister
                // notifications, close the port. Then it resets FroeVip and OpenFrogFaceCom, so a
                // later exit skips this block until the link is opened again.
                if (MainMenuForm.OpenFrogFaceCom && !_SysSetting.IsPracticeModel)
                {
                    KmQwCommBLL.ForeFacePayment(true, null);
                    KmQwCommBLL.ForeFaceUnRegisterNotify();
                    KmQwCommBLL.CloseForeFaceCom();
                    MainMenuForm.FroeVip = null;
                    MainMenuForm.OpenFrogFaceCom = false;
                }

                this.retailPageBase.retailLogo1.headerBalance1.TimerClear();
                this.retailPageBase.Dispose();
                // Both scale accumulators go back to zero, so a new session does not carry weight
                // over from this one.
                SuccessionWeight.SuccessionScaleWeight = 0;//连续重量为0
                SuccessionWeight.SumWeight = 0;//总量重量为0
                Share.Log("退出收银", true);
                // Sends userId#userName#退出收银 on the "Func" channel.
                MainMenuForm.vsc.Show(User.userId + "#" + User.userName + "#退出收银", "Func");
                if (User.posEvtatixWSPay)
                {
                    WSPayCommon.Close();
                }
            }
            else if (dr == DialogResult.Retry)
            {
                result = 1;
                // Retry only minimises the page and keeps the sale state as it is.
                this.retailPageBase.WindowState = FormWindowState.Minimized;
            }

            return result;
        }

        /// <summary>
        /// 功能一：输入DOC查找商品加载到ListPanel中。
        /// 功能二：输入条码查找商品加载到ListPanel中。
        /// 功能三：进入查询状态。
        /// </summary>
        /// <param name="inputStr">查询字符</param>
        /// <param name="isIdsearch">是否按货号查询</param>
        /// <param name="GiftNo"></param>
        /// <param name="isScan">是否扫描输入</param>
        public void AddItemToList(String inputStr, Boolean isIdsearch = false, String GiftNo = "", Boolean isSearch = false, String itemId = "", Boolean isScan = false, Double itemQty = 0, Boolean isOnlineGift = false,
            Boolean IsBarcodeUnit = false, Boolean IsSearchBarcodeUnit = false, Item ysOnlineGiftItem = null, Boolean IsMcodeFresh = false)
        {
            // Every rejection below is an ExceptionInfo caught at the bottom, after which
            // GetSheetItemCount runs and the input box is cleared. The early returns for empty
            // input and fast pay leave the method directly, so they skip that status count and the
            // clear.
            try
            {

                Share.Log("------------------------------------------------开始检索商品------------------------------------------------", true);
                if (PosBaseUnit.IsSpecialChar(inputStr))
                {
                    throw new ExceptionInfo("输入值不能包含特殊字符！");
                }

                // Any input, even one rejected later, restarts the idle counter.
                BufferList.FreeTimes = 0;//有输入时，重置系统空闲计时器

                Share.Log("检索码：" + inputStr, true);

                //如果当前有管理类面板则取消
                var managementItem = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHasManage);
                // Only the first row flagged IsHasManage is reset; the query is lazy and is
                // evaluated again by both Count and First.
                if (managementItem != null && managementItem.Count() > 0)
                {
                    managementItem.First().IsHasManage = false;
                }


                //检索编码为空则取消
                if (String.IsNullOrEmpty(inputStr))
                {
                    return;
                }


                // The caller-supplied gift item is used only when all three conditions hold. It
                // then replaces the lookup, takes RetailPrice as its selling price and a quantity
                // of 1.
                bool isYsOnlineGiftItem = false;
                if (isOnlineGift && User.Retail_OpenYs && ysOnlineGiftItem != null)
                {
                    isYsOnlineGiftItem = true;
                }


                // The factory picks a decoder for this input. The two barcode-unit flags must be
                // set on it before GetItemInfo runs.
                DecodeItems di = ItemFactory.CreateDecodeItem(inputStr);
                di.IsBarcodeUnit = IsBarcodeUnit;
                di.IsSearchBarcodeUnit = IsSearchBarcodeUnit;

                Item itemObj = null;///////
                if (isYsOnlineGiftItem)
                {
                    itemObj = ysOnlineGiftItem;
                    itemObj.ItemSellprice = itemObj.RetailPrice;
                    itemObj.ItemQty = 1;
                }
                else
                {
                    itemObj = di.GetItemInfo(isIdsearch, true, false, "", "PosSale", IsMcodeFresh);
                }

                if (itemObj != null && itemObj.FreshFlag == "1")
                {
                    // The AI selection call runs on a background thread, so it neither blocks the
                    // till nor keeps the process alive at exit.
                    if (YouYouSetting.IsAiStuding)
                    {
                        Thread aiThread = new Thread(() =>
                        {
                            YouYouAIUtil.Select(itemObj.Id, AISelectType.SearchSelect);
                        })
                        {
                            IsBackground = true,
                        };
                        aiThread.Start();
                    }
                }

                // A positive itemQty overrides the looked-up quantity; the default 0 keeps it.
                if (itemQty > 0 && itemObj != null)
                {
                    itemObj.ItemQty = itemQty;
                }


                //找不到商品, 数据库也没找到
                if (itemObj == null)
                {


                    // Fast pay applies only when setting PosEvtatixFastPay is "1", the input came
                    // from a scan, and the text box holds a payment code. It reads
                    // InputItemTxt.Text rather than inputStr, raises IsPayEvtatixBarcode and
                    // returns with no error.
                    Share.DebugLog("判断是否是快捷支付", true);

                    //快捷支付判断
                    String payStr = Quanerel.Core.BaseUtil.VarToStr(InputItemTxt.Text).Trim();

                    if (Quanerel.Core.BaseUtil.VarToStr(BufferList.GetSysSettingById("PosEvtatixFastPay").Value, "0").Equals("1") && isScan == true && PaymentCodeTool.IsEvtatixPay(payStr))
                    {
                        BufferList.IsPayEvtatixBarcode = true;
                        return;
                    }
                    else
                    {
                        SysBuzzer.Beep(3000, 100);
                        throw new ExceptionInfo("此商品不存在。");
                    }


                }


                // From here each gate throws on failure, so the first rule that fails decides the
                // message and nothing is added to the list.
                if (itemObj.POSSalesFlag == "0")
                {
                    throw new ExceptionInfo("此商品不允许前台销售。");
                }

                if (BufferList.OnlySaleReserveItem && !itemObj.IsReserve)
                {
                    throw new ExceptionInfo(string.Format("商品[{0}]不是预设商品,不允许前台销售。", itemObj.ItemName));
                }

                if (itemObj.Enable == "1")
                {
                    throw new ExceptionInfo("商品[" + itemObj.Id + "]多包装条码" + itemObj.BarCode + "已停用。");
                }

                string[] NSstatus = new string[] { "RT", "" };
                string[] RTTstatus = new string[] { "RTT" };
                // Status "4" is blocked only when the sheet type is "RT" or empty, and status "2"
                // is blocked for every sheet type except "RTT". For example, type "RTT" with
                // status "2" passes both checks.
                if (NSstatus.Contains(SheetAgent.sheetType) && itemObj.ItemStatus == "4")
                {

                    throw new ExceptionInfo("此商品已停售");
                }
                else if (!RTTstatus.Contains(SheetAgent.sheetType) && itemObj.ItemStatus == "2")
                {
                    throw new ExceptionInfo("此商品已淘汰");
                }

                //无商品，有退货单
                if (!String.IsNullOrEmpty(ReturnRetail.sheetId))
                {

                    if (TempRetail.Sellwaystr == "退货")
                    {
                        throw new ExceptionInfo("按单退货不能选择商品。");
                    }
                }

                //ReturnRetail_ByRetailId // 开单退货[强制]必须单据----不加入列表  开单退货[开放]必须单据（按销售型退货方式）---加入列表
                if (BufferList.GetSysSettingById("Retail_ReturnItem_ByRetailId").Value == "1" || BufferList.GetSysSettingById("Retail_ReturnItem_ByRetailId").Value == "2" && retailReturnFlag == "1")
                {
                    if (TempRetail.Sellwaystr == "退货")
                    {
                        throw new ExceptionInfo("按单退货不能选择商品。");
                    }
                }


                if (itemObj.POSSwapFlag == "0" && TempRetail.Sellwaystr == "退货")
                {
                    throw new ExceptionInfo("此商品不允许退货。");
                }
                // The item's class must be in canRetailCls. The message names the current mode,
                // for example 退货.
                if (!BufferList.canRetailCls.AsParallel().Contains(itemObj.ItemClsId))
                {
                    throw new ExceptionInfo("该商品的类别不允许" + TempRetail.Sellwaystr + "。");
                }
                // Both the item id and its parent id are trimmed and checked against the till's
                // blocked list, so a child item of a blocked parent is refused too.
                if (BufferList.PosSettingNotRetailItem != null && BufferList.PosSettingNotRetailItem.Any())
                {
                    if (BufferList.PosSettingNotRetailItem.Contains(Quanerel.Core.BaseUtil.VarToStr(itemObj.Id).Trim()))
                    {
                        throw new ExceptionInfo("该商品前台设置不允许销售。");
                    }
                    if (BufferList.PosSettingNotRetailItem.Contains(Quanerel.Core.BaseUtil.VarToStr(itemObj.ParentId).Trim()))
                    {
                        throw new ExceptionInfo("该商品的主商品前台设置不允许销售。");
                    }
                }

                Share.DebugLog("判断最低价格", true);
                // A positive minimum price acts as a floor: a sell price of 8.00 with a minimum of
                // 9.50 becomes 9.50.
                if (itemObj.MinRetailPrice > itemObj.ItemSellprice && itemObj.MinRetailPrice > 0)
                {
                    itemObj.ItemSellprice = itemObj.MinRetailPrice;
                }

                // Weighed items (ValuationFlag "1") that are not fresh, not online gifts and have
                // no GiftNo take their quantity from the scale. The tare step below uses the same
                // condition.
                if (!isYsOnlineGiftItem && !itemObj.IsFresh && itemObj.ValuationFlag == "1" && BaseUtil.IsEmpty(GiftNo))
                {
                    Share.DebugLog("开始取重", true);
                    itemObj.ItemQty = GetWeight(itemObj);
                }


                string errStr = "";
                Share.DebugLog("检查商品是否允许销售或做业务单据", true);
                // CheckBulkItem returns true when the item is refused and puts the reason in
                // errStr.
                if (!isYsOnlineGiftItem && new ItemBLL().CheckBulkItem(User.posStorageId, itemObj, out errStr, 1))
                {
                    throw new ExceptionInfo(errStr);
                }

                Share.DebugLog("允许前台定价", true);
                // Manual pricing runs for RetailSetPriceFlag "1" items outside gift mode. The
                // entered price must not go below MinRetailPrice, and, when the purchase-price
                // setting is "1", not below PurchasePrice either.
                if (!isYsOnlineGiftItem && TempRetail.Sellwaystr != "赠送" && itemObj.RetailSetPriceFlag == "1" && !itemObj.IsFresh)
                {
                    InputRetailPrice ifp = new InputRetailPrice();
                    if (ifp.ShowDialog() == DialogResult.OK)
                    {
                        itemObj.ItemSellprice = Convert.ToDouble(ifp.InputValue);
                        Share.Log(itemObj.ItemName + "前台定价：" + itemObj.ItemSellprice.ToString(), true);
                        if (itemObj.MinRetailPrice > 0 && itemObj.MinRetailPrice > itemObj.ItemSellprice)
                        {
                            throw new ExceptionInfo(itemObj.ItemName + "[" + itemObj.Id + "]不允许低于最低售价销售。");
                        }
                        if (BufferList.GetSysSettingById("Retail_RetailItem_UnderPurchasePrice").Value.Equals("1") && itemObj.ItemSellprice < itemObj.PurchasePrice)
                        {
                            throw new ExceptionInfo(itemObj.ItemName + "[" + itemObj.Id + "]不允许低于进价销售。");
                        }
                    }
                    else
                    {
                        if ((Quanerel.Core.BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_Scale_SuccessionWeight").Value) == "1") && (BufferList.isPosWeights) && SuccessionWeight.WeighScale_Type)
                        {
                            // On cancel with succession weighing active, the weight of this item
                            // is taken back off the running total: SumWeight 2.5 and quantity 0.8
                            // give 1.7.
                            SuccessionWeight.SuccessionScaleWeight = SuccessionWeight.SumWeight - itemObj.ItemQty;
                        }
                        throw new ExceptionInfo(false);
                    }
                }

                // This runs after the minimum-price floor and manual pricing, so it checks the
                // final price; a price of 0 with no minimum ends here.
                if (itemObj.ItemSellprice <= 0)
                {
                    throw new ExceptionInfo("商品售价为0,不允许销售。");
                }



                Share.DebugLog("包装盒去皮", true);
                //包装盒去皮
                if (!isYsOnlineGiftItem && !itemObj.IsFresh && itemObj.ValuationFlag == "1" && BaseUtil.IsEmpty(GiftNo))
                {
                    List<JalnoVo.ItemBox> itemBox = new ItemBoxBll().SelectItemBoxById(User.posBranchId);
                    if (itemObj.OpenBoxState && itemBox.Count > 0)
                    {
                        SelectPackingBoxForm sbf = new SelectPackingBoxForm(itemBox);
                        if (sbf.ShowDialog() == DialogResult.OK)
                        {
                            Int32 BoxWeight = sbf.BoxWeight;
                            sbf.Dispose();
                            // BoxWeight is divided by 500 when Pos_Scale_KGtoG is "1" and by 1000
                            // otherwise. For example, 50 gives 0.1 or 0.05, which is stored as
                            // ItemBoxWeight and subtracted from the weighed quantity.
                            Int32 Pos_Scale_KGtoG = BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1" ? 1 : 0;
                            double dd = 0;

                            if (Pos_Scale_KGtoG != 0)
                            {
                                dd = Quanerel.Core.BaseUtil.VarToFloat(BoxWeight) / 500;
                            }
                            else
                            {
                                dd = Quanerel.Core.BaseUtil.VarToFloat(BoxWeight) / 1000;
                            }
                            itemObj.ItemBoxWeight = dd;
                            itemObj.ItemQty = itemObj.ItemQty - dd;
                            // A tare equal to or above the weight leaves nothing to sell, and the
                            // message depends on the mode.
                            if (itemObj.ItemQty <= 0)
                            {
                                if (TempRetail.Sellwaystr == "退货")
                                {
                                    throw new ExceptionInfo("商品去皮后重量小于或等于0,不允许退货。");
                                }
                                else
                                {
                                    throw new ExceptionInfo("商品去皮后重量小于或等于0,不允许销售。");
                                }
                            }
                        }
                    }
                }

                Share.DebugLog("获取商品在列表中所有个数", true);
                if (TempRetail.Sellwaystr == "退货")
                {
                    // Return mode forces a negative quantity and a negative ItemAmt taken from the
                    // unit price. Quantity 2 at 5.00 becomes -2 and -5.00.
                    itemObj.ItemQty = Math.Abs(itemObj.ItemQty) * -1;
                    itemObj.ItemAmt = Math.Abs(itemObj.ItemSellprice) * -1;
                }

                // Only positive quantities go through SellVerification. sumCount is the count for
                // this item id in the list including the new quantity, and online gifts with a
                // GiftNo are exempt.
                if (itemObj.ItemQty > 0)
                {
                    double sumCount = leftList1.GetItemAllCount(itemObj.Id, "0", itemObj.ItemQty);

                    if (!(!String.IsNullOrEmpty(GiftNo) & isOnlineGift))
                    {
                        SellVerification.Check(TempRetail.Sellwaystr, itemObj, 0, itemObj.ItemQty, sumCount, leftList1);
                    }
                }

                if (TempRetail.Sellwaystr == "赠送")
                {
                    // Gift mode zeroes price and amount after all price checks, so the zero-price
                    // rule above does not block gifts.
                    itemObj.ItemSellprice = 0;
                    itemObj.ItemAmt = 0;
                }
                ItemSellDetailEntry itemSellDetailEntry = null;

                // The first row of an empty list sends the mode name as the title to the second
                // screen.
                if (this.leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Count() == 0)
                {
                    //自定义标题
                    MainMenuForm.vsc.Show(TempRetail.Sellwaystr, "InitItem");
                }


                if (!String.IsNullOrEmpty(GiftNo))
                {
                    // Gift-number rows are added with the extra flag, locked to price status L,
                    // and tagged with GiftNo and "1" or "0" for the online-gift mark.
                    itemSellDetailEntry = this.leftList1.AddItem(itemObj, TempRetail.Sellwaystr, true);
                    itemSellDetailEntry.ItemPriceStatus = ItemElePriceStatus.L;
                    itemSellDetailEntry.GiftNo = GiftNo;
                    itemSellDetailEntry.IsOnlineGiftItem = isOnlineGift ? "1" : "0";
                }
                else
                {
                    itemSellDetailEntry = this.leftList1.AddItem(itemObj, TempRetail.Sellwaystr);
                }

                // The commission operator held by the page is stamped on every new row.
                itemSellDetailEntry.CommisionOper = commisionOper;

                if (TempRetail.Sellwaystr != "赠送")
                {
                    // Non-gift rows are repriced for the current member and quantity, which can
                    // replace the price set above. Gift rows only need the list total recomputed.
                    this.leftList1.UpdateItemPrice(itemObj.Id, itemObj.BarCode, itemSellDetailEntry.ItemQuantity, retailPageBase.vipMain, itemObj.IsItemBarcodeUnit, false, true);
                }
                else
                {
                    this.leftList1.SumItemListAmt();
                }

                //客显            
                var showStr = BufferList.GetSysSettingById("Pos_CustomerDisplay_ShowInfo").Value;

                // PRICE sends the unit price, TOTAL the row total and SUMTOTAL the list total
                // label. Any other non-empty value leaves isok false, so the display warning label
                // is shown.
                if (!String.IsNullOrEmpty(showStr))
                {
                    Boolean isok = false;
                    if (showStr == "PRICE")
                    {
                        isok = MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(itemSellDetailEntry.ItemSellprice.ToString("f2"), showStr);
                    }
                    else if (showStr == "TOTAL")
                    {
                        isok = MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(itemSellDetailEntry.ItemPriceSum.ToString("f2"), showStr);
                    }
                    else if (showStr == "SUMTOTAL")
                    {
                        isok = MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(leftList1.ucLabSumPromotionPrice.GetText(), showStr);
                    }

                    if (!isok)
                    {
                        retailPageBase.retailLogo1.lblCustomerDisMessage.Visible = true;
                    }
                    else
                    {
                        retailPageBase.retailLogo1.lblCustomerDisMessage.Visible = false;
                    }
                }


                //主副屏操作
                ShowItemCommendPicture2.Exec(leftList1);
                // The second screen receives the sum of ItemPriceSum over all rows, not just the
                // new one.
                ShowItemCommendPicture2.ExecTotalMoney(this.leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Sum(a => a.ItemPriceSum));


                Share.Log("交易数量为" + itemObj.ItemQty.ToString("f4") + "的商品：" + inputStr + (itemObj.MinRetailPrice > 0 ? " 最低零售价(会员价、会员折扣、促销价、促销折扣，低于最低售价时取最低售价)：" + itemObj.MinRetailPrice.ToString("f2") : ""), true);

                if (itemObj.ValuationFlag == "1")
                {
                    // Only weighed items send match feedback to the scale camera, keyed by item
                    // id.
                    CameraAI.ZHJScaleAI20.Instance().SetMatchFeedBack(itemObj.Id);
                }

                //登记序列号
                if (itemSellDetailEntry.SerialNumberFlag == "1")
                {
                    var sellDetail = new SetSaleMemoForm("", "登记序列号");
                    if (sellDetail.ShowDialog() == DialogResult.OK)
                    {
                        // Serial numbers are cut to 50 characters after a notice. Cancelling the
                        // dialog leaves Memo unset, and the row stays in the list.
                        if (sellDetail.MemoStr.Length > 50)
                        {
                            MessageHelper.ShowInfo("序列号只能输入五十个字,已自动截取");
                            sellDetail.MemoStr = sellDetail.MemoStr.Substring(0, 50);
                        }
                        itemSellDetailEntry.Memo = sellDetail.MemoStr;
                        Share.Log(itemSellDetailEntry.ItemId + itemSellDetailEntry.ItemName + "序列号为：" + sellDetail.MemoStr, true);
                    }
                }

                //输入店员
                if (Quanerel.Core.BaseUtil.VarToStr(BufferList.GetSysSettingById("Retail_ShowAssistantForm_Flag").Value) == "1")
                {
                    // The assistant form opens after every successful add when
                    // Retail_ShowAssistantForm_Flag is "1".
                    SetAssistant();
                }
            }
            catch (ExceptionInfo ex)
            {
                // Only ExceptionInfo is handled here; any other exception leaves the method
                // without the status count or the input clear below.
                Share.Log("取消 检索：" + inputStr, true);

                if (ex.IsShow)
                {
                    Share.Log(ex.Info, false);
                    // Messages containing 不存在 or 不允许销售 use the Esc-closable box; all others use
                    // the plain info box.
                    if (ex.Info.Contains("不存在") || ex.Info.Contains("不允许销售"))
                    {
                        MessageHelper.ShowOKReturnByEsc(ex.Info);
                    }
                    else
                    {
                        MessageHelper.ShowInfo(ex.Info);
                    }
                }
            }

            //状态统计
            GetSheetItemCount(inputStr);
            InputItemTxt.Text = string.Empty;
            Share.Log("------------------------------------------------检索商品结束------------------------------------------------", true);
        }

        /// <summary>
        /// 进入库存查询
        /// </summary>
        public void StockQuery()
        {
            Share.Log("库存查询 (StockQuery)", true);
            // Live stock needs the network, so the offline check comes before the permission
            // check.
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowError("联网情况下才能进行库存实时查询。");
                return;
            }
            string err = string.Empty;
            // Without the StockQuery grant the method returns without opening the query.
            if (!FuncGrant(OperGrant.StockQuery, ref err))
            {
                return;
            }

            QueryStock qs = new QueryStock();
            qs.ShowDialog();
        }

        /// <summary>
        /// 离职
        /// </summary>
        public void LeaveWork()
        {
            // Shown modally, so the till waits until the dialog closes.
            LeaveSeatOnWork los = new LeaveSeatOnWork();
            los.ShowDialog();
        }

        /// <summary>
        /// 零售整单折扣
        /// </summary>
        public void SheetDicount()
        {

            try
            {

                // Gift rows are priced at zero, so whole-sheet discount is refused in gift mode.
                if (TempRetail.Sellwaystr == "赠送")
                {
                    throw new ExceptionInfo("赠送模式下,整单折扣不能使用。");
                }


                // An empty list returns quietly, before any permission or input dialog.
                if (this.leftList1.ItemListPanel.Controls.Count == 0)
                {
                    return;
                }


                string errStr = string.Empty;
                if (!FuncGrant(OperGrant.SaleAllInOARateSell, ref errStr))
                {
                    return;
                }

                InputQuantity iq = new InputQuantity("R");
                if (iq.ShowDialog() != DialogResult.OK)
                {
                    throw new ExceptionInfo(false);
                }

                // The entry is a percentage: 85 becomes 0.85 of the base price.
                double discountValue = Quanerel.Core.BaseUtil.VarToFloat(iq.InputValue) / 100;

                string operId = "";

                // A rate below the operator's own positive DiscountRate needs another operator
                // whose rate is at or below the requested one. For example, with an own rate of
                // 0.9, an entry of 80 needs an approver with a rate of 0.8 or lower, and that
                // approver's id is then stamped on each changed row.
                if (discountValue < User.oper.DiscountRate && User.oper.DiscountRate > 0)
                {
                    string commName = "折扣范围";
                    CommisionOper co = new CommisionOper(commName);
                    if (co.ShowDialog() == DialogResult.OK)
                    {
                        if (co.DiscountRate <= discountValue)
                        {
                            operId = co.OperId;
                            Share.Log(string.Format("[{0}]授权[{1}]成功。", co.OperId, commName), true);
                        }
                        else
                        {
                            Share.Log(string.Format("[{0}]授权[{1}]失败。", co.OperId, commName), true);
                            MessageHelper.ShowInfo(string.Format("[{0}]授权[{1}]失败。", co.OperId, commName));
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // Rows with a zero or negative price are never discounted. In exchange mode the
                // returned rows with negative quantity are skipped too.
                var line = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemSellprice > 0).ToList();
                string isItemSheetDiscountPrice = BufferList.GetSysSettingById("Retail_DiscountItem_DiscountByOper").Value;
                foreach (var itemEntry in line)
                {

                    if (TempRetail.Sellwaystr == "换货" && itemEntry.ItemQuantity < 0)
                    {
                        continue;
                    }

                    // The item is reloaded for each row to read its current discount flag, minimum
                    // price and purchase price.
                    Item item = new ItemBLL().SelectItem(User.posBranchId, itemEntry.ItemId, "").First();


                    //严格按照设置商品的PosDiscountFlag是否可以折扣 和 是否允许做折扣方式
                    if (item.POSDiscountFlag == "0" && BufferList.GetSysSettingById("Retail_ForbidDiscount_DiscountByOper").Value == "0")
                    {
                        continue;
                    }

                    double discountPrice = 0;


                    // Setting "0" discounts only rows in status N or E, "1" discounts every row,
                    // and any other value leaves discountPrice at 0, so the row is skipped below.
                    // The base is ItemSellprice when Retail_handcraft_SheetDiscount is "1" and
                    // RetailPrice otherwise. For example, RetailPrice 20, sell price 18 and 0.85
                    // give 15.3 or 17.
                    if (isItemSheetDiscountPrice == "0")
                    {
                        if (itemEntry.ItemPriceStatus == ItemElePriceStatus.N || itemEntry.ItemPriceStatus == ItemElePriceStatus.E)
                        {
                            if (BufferList.GetSysSettingById("Retail_handcraft_SheetDiscount").Value.Equals("1"))
                            {
                                discountPrice = itemEntry.ItemSellprice * discountValue;
                            }
                            else
                            {
                                discountPrice = itemEntry.RetailPrice * discountValue;
                            }
                        }
                    }
                    else if (isItemSheetDiscountPrice == "1")
                    {
                        if (BufferList.GetSysSettingById("Retail_handcraft_SheetDiscount").Value.Equals("1"))
                        {
                            discountPrice = itemEntry.ItemSellprice * discountValue;
                        }
                        else
                        {
                            discountPrice = itemEntry.RetailPrice * discountValue;
                        }
                    }

                    // The new price must be non-zero and at least MinRetailPrice, and also at
                    // least PurchasePrice when that setting is "1". Rows that fail keep their
                    // price without any message.
                    if (discountPrice >= item.MinRetailPrice && discountPrice != 0)
                    {
                        /*折扣需要判断进价*/
                        if (!BufferList.GetSysSettingById("Retail_RetailItem_UnderPurchasePrice").Value.Equals("1") || discountPrice >= item.PurchasePrice)
                        {
                            if (operId != "")
                            {
                                itemEntry.CommisionOper = operId;
                            }
                            // Non-weighed rows are rounded to one decimal, away from zero, when
                            // PriceJiaoRound is on: 15.37 becomes 15.4.
                            if (itemEntry.ValuationFlag == "0" && BufferList.PriceJiaoRound)
                            {
                                discountPrice = Math.Round(discountPrice, 1, MidpointRounding.AwayFromZero);
                            }
                            itemEntry.DiscountValue = Quanerel.Core.BaseUtil.VarToFloat(iq.InputValue) / 100;
                            itemEntry.ItemSellprice = discountPrice;
                            // Status E keeps the row eligible for a second sheet discount. With
                            // the RetailPrice base a repeat gives the same price (20 at 0.9 twice
                            // is 18), while the ItemSellprice base compounds it (18, then 16.2).
                            itemEntry.ItemPriceSum = itemEntry.ItemSellprice * itemEntry.ItemQuantity;
                            itemEntry.ItemPriceStatus = ItemElePriceStatus.E;
                            itemEntry.PromotionFlag = "2";//2表示整单折扣
                            itemEntry.ChangeItem = true;
                        }
                    }
                }

                // Totals are recomputed once, after all rows have changed.
                this.leftList1.SumItemListAmt();

                //客显
                var showStr = BufferList.GetSysSettingById("Pos_CustomerDisplay_ShowInfo").Value;

                // Only the SUMTOTAL display mode is refreshed, because unit and row values shown
                // earlier are not resent here.
                if (!String.IsNullOrEmpty(showStr) && showStr == "SUMTOTAL")
                {
                    MainMenuForm.customerDisplayInstance.CustomerDisplayShowData(leftList1.ucLabSumPromotionPrice.GetText(), showStr);
                }

                ShowItemCommendPicture2.Exec(leftList1);

                Share.Log("整单折扣：" + discountValue.ToString("f4") + " (SheetDicount)", true);
            }
            catch (ExceptionInfo ex)
            {
                if (ex.IsShow)
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
            }
        }
        /// <summary>
        /// 编辑备注(销售单备注)
        /// </summary>
        public void RetailMemo()
        {
            // The memo dialog opens with the current text, and cancelling keeps it unchanged.
            SetSaleMemoForm memo = new SetSaleMemoForm(retailPageBase.memoStr);
            if (memo.ShowDialog() == DialogResult.OK)
            {
                retailPageBase.memoStr = memo.MemoStr;
                Share.Log("更改开单备注为：" + retailPageBase.memoStr + " (RetailMemo)", true);
            }
        }

    }

}
