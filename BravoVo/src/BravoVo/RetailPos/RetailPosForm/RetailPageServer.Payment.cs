/*
 * Runs the checkout of a retail sale from start to finish. It first checks the cart,
 * sales-assistant commission, the pending member and the stored-value balance rules. It then
 * builds a Retail sheet through the handler for TempRetail.Sellwaystr and shows PayMentForm for
 * the part still unpaid. After that it redeems tickets, uploads and stores the sheet, and runs
 * receipt, voice, cash-drawer, order and barcode steps before reloading the page. State is shared
 * through BufferList, TempRetail, retailPageBase.vipMain, MainMenuForm.FroeVip and
 * MainMenuForm.isInternet, and leftList1's item panel. The item list is saved before any price
 * rewrite, and the abort paths after that call leftList1.reductionItemList(true).
 */
using System;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CybeLix;
using DorraVik;
using VelleVel;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.Common;
using BravoVo.MenuSetting;
using BravoVo.UserControls.RetailPos;
using BravoVo.VipForm;
using BravoVo.YSOrderYsApiHelper;
using Quanerel.Core;
using Newtonsoft.Json;
using PelroTor;
using SysSettingEnum = BravoVo.App_Code.SysSettingEnum;

namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        #region 结账

        /// <summary>
        /// payId becomes the dialog's first payment method unless usable member tickets push it to
        /// second place. A non-empty payEvtatixBarcode marks a scan-pay call, and the
        /// redeem-by-points step is then skipped. Returning false means checkout stopped and the
        /// sale stays open for another try. Every ExceptionInfo thrown further down is caught by
        /// the handler at the end of the method, which then falls through to return true.
        /// </summary>
        public bool Payment(string payId = null, string payEvtatixBarcode = "")
        {
            try
            {
                Share.DebugLog("-------------------------------------结算逻辑-----------------------------------------", true);
                Share.DebugLog("触发开始结算", true);
                // FreeTimes is set to zero at the start of every checkout and again when gift
                // certificates are built for the receipt.
                BufferList.FreeTimes = 0;
                // With no scan barcode, both scan-pay fields are cleared so state from an earlier
                // sale is not reused. With a barcode, only the barcode is stored; IsPayEvtatixBarcode
                // keeps whatever value it already had.
                if (string.IsNullOrEmpty(payEvtatixBarcode))
                {
                    BufferList.PayEvtatixBarcode = string.Empty;
                    BufferList.IsPayEvtatixBarcode = false;
                }
                else
                {
                    BufferList.PayEvtatixBarcode = payEvtatixBarcode;
                }
                //导购结算
                string PosAssistant = BufferList.GetSysSettingById(SysSettingEnum.Retail_RetailItem_AssistantCheck.ToString()).Value;
                // The setting test sits inside the Where, so with the assistant-check setting off
                // this query is always empty. The query is deferred: Count, Select, Where and
                // First each run it again over the current panel controls.
                var itemargs = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => string.IsNullOrEmpty(a.ItemAssisentId) && PosAssistant == "1");
                // Commission plans come from the server, so this check runs only while online.
                // Offline, lines without an assistant go straight on to the member checks.
                if (itemargs.Count() > 0 && MainMenuForm.isInternet)
                {
                    var retailClient = new RetailClient();
                    var itemids = itemargs.Select(t => t.ItemId).ToArray();
                    // Item ids are joined with ';'. For example, cart lines "A1" and "B2" without
                    // an assistant become "A1;B2" in a single request.
                    var commissionPlanDt = retailClient.GetCommissionPlanByBranchIdAndItemIds(User.posBranchId, string.Join(";", itemids));
                    if (commissionPlanDt.Rows.Count > 0)
                    {
                        var assItems = commissionPlanDt.AsEnumerable().Select(d => d.Field<string>("ItemName")).ToArray();
                        var commandNames = string.Join(",", assItems);
                        // The item list in the message is cut to 60 characters. A 75-character
                        // list shows its first 60 characters followed by "...", and a 40-character
                        // list shows unchanged.
                        commandNames = commandNames.Length > 60 ? commandNames.Substring(0, 60) + "..." : commandNames;
                        MessageHelper.ShowInfo("以下商品有营业员提成：" + commandNames);
                        // The selected line is the first unassigned line whose name contains the
                        // first plan item's name, and the first unassigned line otherwise.
                        // SetAssistant then runs and checkout returns false, so the cashier must
                        // start payment again after assigning.
                        var goItem = itemargs.Where(x => x.ItemName.Contains(assItems[0])).FirstOrDefault();
                        if (goItem != null)
                        {
                            leftList1.ele_RetailClick(goItem, null);
                        }
                        else
                        {
                            leftList1.ele_RetailClick(itemargs.First(), null);
                        }
                        SetAssistant();
                        return false;
                    }
                }

                //如果没有会员查询会员
                if (MainMenuForm.FroeVip != null && retailPageBase.vipMain == null && payEvtatixBarcode == "" && MainMenuForm.FroeVip.vipcardno.Equals("xxxxxxxxxxx"))
                {
                    MainMenuForm.FroeVip = null;
                    MessageHelper.ShowInfo("不是有效会员信息，请重新操作！");
                    return false;
                }


                // The pending member is attached through SetFroeFoceVip before any price work.
                // Either a false result or an exception aborts checkout; an exception is only
                // logged, not shown.
                if (MainMenuForm.FroeVip != null && retailPageBase.vipMain == null && payEvtatixBarcode == "")
                {
                    try
                    {
                        if (!SetFroeFoceVip(MainMenuForm.FroeVip.vipcardno))
                        {
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        Share.Log(string.Format("SetFroeFoceVip exp:{0}", e.Message), true);
                        return false;
                    }
                }

                // Entering payment mode and saving the item list happen before any repricing or
                // promotion swap below. From here on, the abort paths call
                // leftList1.reductionItemList(true).
                TempRetail.SetIsInPayMent(true);
                leftList1.SaveItemList();
                // These per-sale lists are cleared so entries collected by an earlier checkout
                // cannot be charged or printed with this one.
                retailPageBase.vipConsumeItemEntityList.Clear();

                //每次结账，后台显示积分和会员卡
                retailPageBase.vipCashFlowList.Clear(); //计次卡、期限卡
                if (retailPageBase.vipMain != null)
                {
                    retailPageBase.vipMain.PrintProjectInfo.Clear();//充值开卡
                }

                SystemTime systemTimeService = new SystemTime();
                // The last-retail-data check and the empty-cart check both return false without
                // showing a message here.
                if (!systemTimeService.ValidateLastRetailData())
                {
                    return false;
                }
                if (leftList1.ItemListPanel.Controls.Count == 0)
                {
                    return false;
                }

                //本次零售会员余额在【会员卡允许余额】不享受会员折扣、会员价
                Share.DebugLog("本单金额大于会员卡余额, 不享受折扣以及会员价", true);
                // The balance rule applies only to a sale with a stored member Id, and only when
                // both the no-discount setting and the balance-type setting are "1". Without the
                // Ys flag, the member class must also have SavingFlag "1" and VipTypeFlag other
                // than "2". The class floor is then subtracted from the balance: Balance 100,
                // LimitBalance 20 and a total of 90 give 90 > 80, so the rule triggers.
                if (retailPageBase.vipMain != null && !string.IsNullOrEmpty(retailPageBase.vipMain.Id) && TempRetail.Sellwaystr == "销售")
                {
                    var sysSetting = BufferList.GetSysSettingById("Retail_Balance_NoDiscount"); //余额不足不享受会员折扣、会员价
                    var sysSetting1 = BufferList.GetSysSettingById("Retail_Balance_Type"); //检查余额类型
                    if (!User.Retail_OpenYs)
                    {
                        var vipCls = new VipClsBLL().Load(retailPageBase.vipMain.VipClsId, false, null);//获取会员类型
                        if (sysSetting.Value == "1" && sysSetting1.Value == "1" && vipCls.SavingFlag == "1" && vipCls.VipTypeFlag != "2")
                        {
                            List<ItemSellDetailEntry> ItemListPanel = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList();
                            if (retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice > (retailPageBase.vipMain.Balance - vipCls.LimitBalance))
                            {
                                // The prompt appears only if some line is at status A with a
                                // RetailPrice different from its sell price. Otherwise nothing is
                                // repriced even when the balance is short.
                                if (ItemListPanel.Exists(a => a.ItemPriceStatus == ItemElePriceStatus.A && a.RetailPrice != a.ItemSellprice))//判断是否有会员价
                                {
                                    Share.Log("结算时会员卡允余额" + retailPageBase.vipMain.Balance.ToString("f2") + ",(含保底：" + vipCls.LimitBalance + ")小于本单金额" + retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice.ToString("f2"), true);
                                    if (MessageHelper.ShowYesNo("会员卡余额" + retailPageBase.vipMain.Balance.ToString("f2") + "除去保底" + vipCls.LimitBalance + "小于本单金额" + retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice.ToString("f2") + "，将不享受会员折扣、会员价，是否需要充值？") == DialogResult.Yes)//提示余额不足，不享受会员价及折扣，是否需要充值
                                    {
                                        // After a recharge, the same comparison is made again with
                                        // the refreshed balance. If it still falls short, checkout
                                        // stops and the prices stay as they were.
                                        RechargeVip();   //充值
                                        if (retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice > (retailPageBase.vipMain.Balance - vipCls.LimitBalance))
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        Share.Log("放弃充值,取消会员折扣、会员价", true);
                                        foreach (ItemSellDetailEntry item in ItemListPanel)
                                        {
                                            // When the cashier declines, every line is repriced
                                            // with the member but with both trailing flags false,
                                            // which the log line describes as dropping member
                                            // discount and member price. Checkout then goes on
                                            // with the new prices.
                                            leftList1.UpdateItemPrice(item.ItemId, item.ItemBarcode, item.ItemQuantity, retailPageBase.vipMain, item.IsItemBarodeUnit, false, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //有数
                        if (sysSetting.Value == "1" && sysSetting1.Value == "1")
                        {
                            // With the Ys flag on, no member class is loaded and there is no
                            // floor, so the total is compared with the whole balance. Balance 80
                            // and a total of 90 trigger the prompt; Balance 90 and a total of 90
                            // do not.
                            List<ItemSellDetailEntry> ItemListPanel = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList();
                            if (retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice > retailPageBase.vipMain.Balance)
                            {
                                if (ItemListPanel.Exists(a => a.ItemPriceStatus == ItemElePriceStatus.A && a.RetailPrice != a.ItemSellprice))//判断是否有会员价
                                {
                                    Share.Log("结算时会员卡允余额" + retailPageBase.vipMain.Balance.ToString("f2") + ",小于本单金额" + retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice.ToString("f2"), true);
                                    if (MessageHelper.ShowYesNo("会员卡余额" + retailPageBase.vipMain.Balance.ToString("f2") + "小于本单金额" + retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice.ToString("f2") + "，将不享受会员折扣、会员价，是否需要充值？") == DialogResult.Yes)//提示余额不足，不享受会员价及折扣，是否需要充值
                                    {
                                        RechargeVip();   //充值
                                        if (retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice > retailPageBase.vipMain.Balance)
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        Share.Log("放弃充值,取消会员折扣、会员价", true);
                                        foreach (ItemSellDetailEntry item in ItemListPanel)
                                        {
                                            leftList1.UpdateItemPrice(item.ItemId, item.ItemBarcode, item.ItemQuantity, retailPageBase.vipMain, item.IsItemBarodeUnit, false, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                Share.DebugLog("非扫码支付才走换购逻辑", true);
                // The redeem-by-points step is skipped only when the scan-pay flag is set and a
                // barcode is stored. It runs for sales and exchanges whose member has more than
                // zero points.
                if (!BufferList.IsPayEvtatixBarcode || string.IsNullOrEmpty(BufferList.PayEvtatixBarcode))
                {
                    if (TempRetail.Sellwaystr == "销售" || TempRetail.Sellwaystr == "换货")
                    {
                        if ((retailPageBase.vipMain != null) && (retailPageBase.vipMain.Integral > 0))
                        {
                            var ItemListPanel = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList();
                            var ItemListTemp = new List<ItemSellDetailEntry>();
                            for (int i = 0; i < ItemListPanel.Count; i++)
                            {
                                // Lines at status C are left out. Every other line is looked up
                                // again for this branch, and its quantity and retail price are
                                // copied from the cart line, so the promotion lookup prices what
                                // is actually in the cart.
                                if (ItemListPanel[i].ItemPriceStatus != ItemElePriceStatus.C)
                                {
                                    ItemSellDetailEntry temp = new ItemSellDetailEntry();
                                    ItemBLL itemBLL = new ItemBLL();
                                    Item tempItem = itemBLL.SelectItem(User.posBranchId, ItemListPanel[i].ItemId, "", true, "", "", false, false).First();
                                    tempItem.ItemQty = ItemListPanel[i].ItemQuantity;
                                    tempItem.RetailPrice = ItemListPanel[i].RetailPrice;
                                    //要把条形单位也考虑进去
                                    ItemBarcodeUnit barCode = null;
                                    // For a barcode-unit line, the unit's barcode, unit, factor,
                                    // prices and name replace the item's base values. The
                                    // promotion lookup then works on that unit rather than on the
                                    // base item.
                                    if (ItemListPanel[i].IsItemBarodeUnit)
                                    {
                                        barCode = itemBLL.SelectItemBarcodeUnit(ItemListPanel[i].ItemBarcode, User.posBranchId);
                                        if (barCode != null)
                                        {
                                            tempItem.BarCode = barCode.BarCode;
                                            tempItem.IsItemBarcodeUnit = true;
                                            tempItem.UnitId = barCode.UnitId;
                                            tempItem.UnitFactor = barCode.UnitFactor;
                                            tempItem.UnitName = barCode.UnitName;
                                            tempItem.BranchPrice = barCode.BranchPrice;
                                            tempItem.RetailPrice = barCode.RetailPrice;
                                            tempItem.ItemName = barCode.BarCodeName;
                                            if (string.IsNullOrEmpty(barCode.BarCodeName))
                                            {
                                                tempItem.ItemName = tempItem.ItemName + "(" + tempItem.UnitName + ")";
                                            }
                                            else
                                            {
                                                tempItem.ItemName = barCode.BarCodeName;
                                            }
                                        }
                                    }
                                    // Only the first promotion record is used. A line becomes a
                                    // candidate only when that record has a non-zero
                                    // PromotionIntegral, and it then carries the promotion price,
                                    // the points and the promotion sheet ids.
                                    List<ItemrecordModel> itemList = new PromotionManage().GetItemPricebyPromotion(User.posBranchId, retailPageBase.vipMain, tempItem, true, true);
                                    temp.ItemId = tempItem.Id;
                                    temp.ItemBarcode = tempItem.BarCode;
                                    temp.ItemName = tempItem.ItemName;
                                    temp.ItemQuantity = itemList[0].ItemQuantity;
                                    temp.AllPromotionSheet = itemList[0].AllPromotionSheetId;
                                    temp.PromotionHidden = itemList[0].PromotionSheetId;
                                    if (itemList.FirstOrDefault().PromotionIntegral != 0)
                                    {
                                        temp.ItemSellprice = itemList.FirstOrDefault().ItemPrice;
                                        temp.PromotionIntegral = itemList.FirstOrDefault().PromotionIntegral;
                                        ItemListTemp.Add(temp);
                                    }
                                }
                            }
                            if (ItemListTemp.Count > 0)
                            {
                                selectPromotionItem selectPromotionItem = new selectPromotionItem(ItemListPanel, retailPageBase, ItemListTemp);
                                // If the dialog returns OK, the whole panel is replaced with its
                                // returned list. Each entry gets the same click handlers, width
                                // and pickup type as ordinary lines, and the totals are
                                // recomputed. Any other result leaves the cart untouched.
                                if (selectPromotionItem.ShowDialog() == DialogResult.OK)
                                {
                                    leftList1.ItemListPanel.Controls.Clear();
                                    List<ItemSellDetailEntry> ItemListTempTp = selectPromotionItem.ItemListTemp;
                                    for (int i = 0; i < ItemListTempTp.Count; i++)
                                    {
                                        ItemListTempTp[i].Click += leftList1.ele_RetailClick;
                                        ItemListTempTp[i].ItemManageClick += leftList1.ele_ItemManageClick;
                                        ItemListTempTp[i].Width = leftList1.Width - 10;
                                        ItemListTempTp[i].PickUpType = RetailPageBase.ItemDefaultPickUpType;
                                        this.leftList1.ItemListPanel.Controls.Add(selectPromotionItem.ItemListTemp[i]);
                                    }
                                    leftList1.SumItemListAmt();
                                }
                            }

                        }
                    }
                }

                Share.Log("开始结算 (Payment)", true);
                MainMenuForm.vsc.Show(leftList1.labSumPromotionPrice.Text, "Settle");
                Retail retail = new Retail();
                retail.PrintCertificateList = new List<PromotionCertificate>();
                retail.DutyTime = _SysSetting.DutyTime;
                retail.PosId = User.posId;
                YsCalcCouponDeductionMoney couponresult = null;
                #region 零售调用
                // Each sell way fills the Retail sheet through its own handler. A sell way not
                // listed here, such as "托收", leaves the sheet with only the fields set just above.
                switch (TempRetail.Sellwaystr)
                {
                    case "销售":
                        RetailSale(retail);
                        break;
                    case "退货":
                        RetailReturns(retail);
                        break;
                    case "赠送":
                        RetailGive(retail);
                        break;
                    case "换货":
                        RetailExchange(retail);
                        break;
                    case "退订金":
                        RetailReturnOrder(retail);
                        break;
                }
                #endregion

                commisionOper = "";
                ShowItemCommendPicture2.Exec(leftList1);

                try
                {
                    // Without the Ys flag, an online gift-item ticket (pay way N with
                    // IsOnlineGiftItem "1") is checked before any money is taken. Being offline,
                    // or having more than one such ticket, throws. The check itself must return
                    // Success with code "0000".
                    if (!User.Retail_OpenYs)
                    {
                        if (retail.RetailPayList != null)
                        {
                            //验证微商城券使用条件和用券情况
                            Share.DebugLog("验证微商城券使用条件和用券情况（商品券）", true);
                            List<RetailPay> wxGiftItemTicket = retail.RetailPayList.Where(a => a.PayWay == "N" && "1".Equals(a.IsOnlineGiftItem)).ToList();
                            if (wxGiftItemTicket.Any())
                            {
                                if (!MainMenuForm.isInternet)
                                {
                                    throw new Exception("断网不能使用礼券。");
                                }

                                if (wxGiftItemTicket.Count > 1)
                                {
                                    throw new Exception("不允许同时核销多张微信礼品券。");
                                }

                                RetailPay yc = wxGiftItemTicket[0];
                                var wxReturn = WXPayBLL.RestrictedCheckTicket(yc.CardId, User.posBranchId, yc.TicketItemList);
                                if (!wxReturn.Success || wxReturn.ErrorCode != "0000")
                                {
                                    string str = "调用接口出错,请检查网络";
                                    if (!string.IsNullOrEmpty(wxReturn.ErrorCode))
                                    {
                                        // When the service returns an error code, the message is
                                        // mapped from that code. With no code, the generic network
                                        // message is kept.
                                        str = WxCommon.GetWxReturnMsg(wxReturn.ErrorCode, str);
                                    }
                                    throw new Exception(str);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // This local catch handles plain exceptions as well, unlike the ExceptionInfo
                    // handler at the end. The list is restored, the reason is shown and checkout
                    // returns false.
                    leftList1.reductionItemList(true);
                    MessageHelper.ShowInfo(e.Message);
                    Share.Log(e.Message, false);
                    return false;
                }

                double payAmtTemp = retail.Amount;
                if (retail.RetailPayList != null)
                {
                    // The unpaid rest is the sheet amount minus the pay lines the handler already
                    // added. Amount 100 with 30 pre-filled leaves 70 and opens the dialog. Amount
                    // 100 with 100 pre-filled leaves 0, which skips everything up to the Ys ticket
                    // step.
                    payAmtTemp -= retail.RetailPayList.Sum(s => s.PayAmt);
                }

                if (payAmtTemp != 0)
                {
                    if (!User.Retail_OpenYs)
                    {
                        //会员卡余额联网取余额
                        if (retailPageBase.vipMain != null && (!string.IsNullOrEmpty(retailPageBase.vipMain.Id)))
                        {
                            if (MainMenuForm.isInternet)
                            {
                                // Without the Ys flag and while online, the member's points are
                                // refreshed from the server before payment. A null result keeps
                                // the points already loaded.
                                var vipinfo = VipHelper.GetVipAssetsById(retailPageBase.vipMain.Id);
                                if (vipinfo != null)
                                {
                                    retailPageBase.vipMain.Integral = vipinfo.Integral;
                                }
                            }
                        }
                    }

                    if (BufferList.GetSysSettingById("Retail_RetailByVipCostRemind").Value == "1")
                    {
                        // The balance reminder runs only when the setting is "1" and the caller
                        // asked for pay id "E" or gave none. A false result from CheckVipBalance
                        // aborts checkout.
                        if (payId == "E" || string.IsNullOrEmpty(payId))
                        {
                            Share.DebugLog("前台销售会员储值卡余额不足时", true);
                            if (!CheckVipBalance(retail))
                            {
                                return false;
                            }
                        }
                    }
                    string LockResultErrorMsg = string.Empty;

                    // Ys coupons are locked only for sell way A with a login key, a member, and a
                    // cached "YY" payment. YsCoupon may change the sheet through ref. A lock error
                    // asks the cashier whether to continue, and answering No aborts.
                    if (User.Retail_OpenYs && retail.SellWay == "A" && !string.IsNullOrEmpty(User.loginKey) && null != retailPageBase.vipMain)
                    {
                        if (BufferList.GetCachedPaymentById("YY") != null)
                        {
                            Share.Log("获取有数优惠券开始", true);
                            couponresult = YsCoupon(ref retail, ref LockResultErrorMsg);

                            if (!string.IsNullOrEmpty(LockResultErrorMsg))
                            {
                                if (MessageHelper.ShowYesNo(string.Format("锁定有数优惠券失败：{0},是否继续？", LockResultErrorMsg)) == DialogResult.No)
                                {
                                    return false;
                                }
                            }
                            Share.Log("获取有数优惠券结束", true);
                        }
                    }
                    string firstPayId = string.Empty;
                    string secondPayId = string.Empty;
                    string thirdPayId = "";
                    //有可用卡券时，卡券核销作为第一支付方式
                    bool IsShowVipTicketListresult = ShowVipTicketList(retail, retailPageBase.vipMain, payId, out thirdPayId);
                    Share.DebugLog("会员前台结算时显示卡券完成", true);
                    if (TempRetail.Sellwaystr == "销售")
                    {
                        if (retail != null && retail.RetailEntryList != null && retail.RetailEntryList.Any())
                        {
                            // Gift numbers on sale lines need the server. Offline, checkout stops.
                            // Otherwise any certificate whose Status is "9" is listed by id and
                            // checkout stops.
                            var giftnos = retail.RetailEntryList.Where(s => !string.IsNullOrEmpty(s.GiftNo)).Select(s => s.GiftNo).ToList();
                            if (giftnos.Any())
                            {
                                if (!MainMenuForm.isInternet)
                                {
                                    MessageHelper.ShowInfo("断网状态不可以使用礼券...");
                                    return false;
                                }

                                DataTable dt = new GiftTicketClient().GetGiftCertificateEntitys(giftnos);
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    var rows = dt.AsEnumerable().ToList().Where(s => s["Status"].ToString().Trim() == "9").ToList();
                                    if (rows != null && rows.Any())
                                    {
                                        MessageHelper.ShowInfo("商品券[" + string.Join(",", rows.Select(s => s["GiftTicketId"].ToString()).ToList()) + "]已作废...");
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    #region 退货一次，再退货设置为负的一元钱问题

                    double roundMoney = 0;

                    // On a return, a full return is detected by comparing the original sheet's
                    // total ActualQty with this return's total negated, to 4 decimals. Original
                    // rows of 2 and 1 against return lines totalling -3 give 3 = 3. Partial
                    // returns keep roundMoney at 0.
                    if (TempRetail.Sellwaystr == "退货")
                    {
                        if (ReturnRetail.retailEntrydt != null && ReturnRetail.retailEntrydt.Rows.Count > 0)
                        {
                            double yishouqian = 0;
                            double tuihuoqian = 0;
                            try
                            {
                                yishouqian = ReturnRetail.retailEntrydt.AsEnumerable().ToList().Sum(s => double.Parse(s["ActualQty"].ToString()));
                                if (retail != null && retail.RetailEntryList != null && retail.RetailEntryList.Any())
                                {
                                    tuihuoqian = retail.RetailEntryList.Sum(s => s.ActualQty);
                                }
                            }
                            catch
                            {
                                yishouqian = 0;
                                tuihuoqian = 0;
                            }

                            if (Quanerel.Core.BaseUtil.Dequal(yishouqian, tuihuoqian * -1, 4))
                            {
                                string SheetID = ReturnRetail.retailEntrydt.Rows[0]["SheetId"].ToString();
                                List<RetailPay> rp = new RetailBLL().GetRetailPayListById(SheetID);
                                // The original sheet's pay lines are read locally when stored on
                                // this machine, and from the server otherwise. The server path
                                // needs a connection, and offline it stops with the cross-machine
                                // refund message.
                                if (rp == null || !rp.Any())
                                {
                                    if (!MainMenuForm.isInternet)
                                    {
                                        MessageHelper.ShowInfo("断网状态不可以跨机器退款...");
                                        return false;
                                    }
                                    var payInfo = new RetailClient().GetRetailPayById(SheetID).Where(s => s.PayWay == "X").ToList();
                                    if (payInfo.Any())
                                    {
                                        // The first pay-way X line of the original sheet is
                                        // negated and rounded to 2 places. A PayAmt of 0.4 gives a
                                        // RoundMoney of -0.4 for the dialog.
                                        roundMoney = Math.Round(-1 * Convert.ToDouble(payInfo[0].PayAmt), 2);
                                    }
                                }
                                else
                                {
                                    var payOrder = new RetailBLL().GetRetailPayListById(SheetID).Where(s => s.PayWay == "X").ToList();
                                    if (payOrder.Any())
                                    {
                                        roundMoney = Math.Round(-1 * payOrder[0].PayAmt, 2);
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    Share.Log("加载PayMentForm结算界面", true);
                    PayMentForm payMentForm;
                    //第一种：方案
                    if (BufferList.GetSysSettingById("Pos_MustClearBalanceWhenVipDiscount").Value == "1" &&
                        retailPageBase.vipMain != null &&
                        TempRetail.Sellwaystr == "销售" &&
                        retailPageBase.vipMain.Balance > 0 &&
                        retail.Amount > 0
                        )
                    {
                        //会员卡作为第一支付方式
                        firstPayId = "E";
                        if (IsShowVipTicketListresult)
                        {
                            secondPayId = firstPayId;
                            firstPayId = thirdPayId;
                        }

                        payMentForm = new PayMentForm
                        {
                            RoundMoney = roundMoney,
                            SaveRetail = retail,
                            theVip = retailPageBase.vipMain,
                            FirstPayId = firstPayId,
                            SecondPayId = secondPayId,
                            ShowTicketPay = IsShowVipTicketListresult,
                            VipBalanceClearMode = true,
                            Couponresult = couponresult
                        };
                    }
                    else
                    {
                        //第二种
                        // 第一支付方式为传入的支付方式，有卡券可使用时卡券核销优先
                        firstPayId = payId;
                        // For example, with payId "E" and usable tickets, FirstPayId becomes the
                        // ticket pay id and SecondPayId becomes "E". Without tickets, SecondPayId
                        // stays empty.
                        if (IsShowVipTicketListresult)
                        {
                            secondPayId = firstPayId;
                            firstPayId = thirdPayId;
                        }

                        payMentForm = new PayMentForm
                        {
                            RoundMoney = roundMoney,
                            SaveRetail = retail,
                            theVip = retailPageBase.vipMain,
                            FirstPayId = firstPayId,
                            SecondPayId = secondPayId,
                            ShowTicketPay = IsShowVipTicketListresult,
                            Couponresult = couponresult
                        };
                    }

                    if (BufferList.Retail_Must_Balance_Full_Payment)
                    {
                        // The dialog is given the item list control only when full balance payment
                        // is required.
                        payMentForm.leftList1 = leftList1;
                    }

                    DialogResult result = payMentForm.ShowDialog();
                    payMentForm.Dispose();
                    // On any result other than OK, locked Ys coupons are released first. "托收" and
                    // "退订金" reload the page. Every other sell way restores the item list, and
                    // checkout returns false.
                    if (result != DialogResult.OK)
                    {
                        if (User.Retail_OpenYs && retailPageBase.vipMain != null && !string.IsNullOrEmpty(User.loginKey))
                        {
                            YsUnlockCoupon(retail, retailPageBase.vipMain.userId, couponresult);
                        }

                        //点击回退仍调用归位方法 
                        if (TempRetail.Sellwaystr == "托收" || TempRetail.Sellwaystr == "退订金")
                        {
                            LoadRetailPage(null, null, false);
                            ShowItemCommendPicture2.Exec(leftList1);
                            return false;
                        }
                        leftList1.reductionItemList(true);
                        ShowItemCommendPicture2.Exec(leftList1);
                        return false;
                    }

                    Share.DebugLog("PayMentForm结算界面关闭", true);

                    //同时开启小程序购和有数,微商城线下有数支付,需要通过微信OpenId获取会员信息
                    var msg = "";
                    // With the Ys flag on, an OpenId on the sheet and no member chosen in the
                    // dialog, the member is looked up by OpenId. This happens only if the card
                    // setting discernMemberByWxPay is 1. The first result's userId loads the
                    // member, and a lookup error is only logged, so checkout goes on without a
                    // member.
                    if (User.Retail_OpenYs && Quanerel.Core.BaseUtil.VarToStr(retail.OpenId) != "" && payMentForm.theVip == null)
                    {
                        YsCardExVoByCardId req = null;
                        Share.DebugLog("有数识别openid", true);
                        if (YsApiHelper.GetCardExVoByCardId(ref req, ref msg))
                        {
                            Share.Log("获取有数设置，微信付款即积分设置" + req.discernMemberByWxPay, true);
                            if (req.discernMemberByWxPay == 1)
                            {
                                YSMemberByOpenidReqVoRequst quest = new YSMemberByOpenidReqVoRequst();
                                quest.loginKey = User.loginKey;
                                quest.openid = Quanerel.Core.BaseUtil.VarToStr(retail.OpenId);
                                //用OpenId查询会员信息
                                VipClient vipClient = new VipClient();
                                try
                                {
                                    YSErpMemberVoResult yRspMemberType = vipClient.QueryMemberByOpenid(quest);

                                    if (yRspMemberType != null && yRspMemberType.results.Count > 0)
                                    {
                                        string userId = yRspMemberType.results[0].userId;
                                        payMentForm.theVip = VipHelper.GetVipByMobileOrId(userId, "", VipQueryEnum.MemberId);
                                    }
                                }
                                catch (Exception e)
                                {
                                    msg = e.Message;
                                    //写日志
                                    InterfaceLog.AddEventRec("获取OpenId有数会员[QueryMemberByOpenid]", "错误：" + msg, false, "有数会员");
                                }
                            }
                        }
                        Share.DebugLog("有数识别openid完成", true);
                    }

                    // The dialog's member, whether chosen in the dialog or found by OpenId,
                    // replaces the page's member. Everything after this point uses it.
                    retailPageBase.SetVipMain(payMentForm.theVip);

                    //有数结算如果已经有会员信息就补充会员信息
                    if (User.Retail_OpenYs && retailPageBase.vipMain != null && string.IsNullOrEmpty(retail.VipId))
                    {
                        // VipId is filled from the page member only when the handler left it
                        // empty.
                        retail.VipId = retailPageBase.vipMain.Id;
                    }

                    //设置有数微商城结算会员有数userId
                    if (User.Retail_OpenYs && payMentForm.theVip != null)
                    {
                        retail.YsUserId = payMentForm.theVip.userId;
                    }

                    //增加商品推荐记录
                    if (retailPageBase.ItemRecommendList != null)
                    {
                        retail.RecommendList = new List<ItemRecommend>();
                        retail.RecommendList.AddRange(retailPageBase.ItemRecommendList);
                    }
                    // A deposit refund needs a connection and throws ExceptionInfo offline. A
                    // positive receivable amount adds a negative S pay line after the existing
                    // ones and lowers the sheet amount: Amount 50 and a receivable of 20 give a
                    // pay line of -20 and an Amount of 30. The return record's state is then
                    // updated on the server.
                    if (TempRetail.Sellwaystr == "退订金")
                    {
                        if (!MainMenuForm.isInternet)
                        {
                            throw new ExceptionInfo("断网不能退订金。");
                        }
                        if (Quanerel.Core.BaseUtil.VarToFloat(ReturnAmtForm.ReturnReceivalAmt) > 0)
                        {

                            RetailPay payWayBack = new RetailPay();
                            payWayBack.SheetId = retail.Id;
                            payWayBack.Sequence = retail.RetailPayList.Count + 1;
                            payWayBack.PayWay = "S";
                            payWayBack.PayWayName = "待收";
                            payWayBack.CardId = "";
                            payWayBack.CoinId = "RMB";
                            payWayBack.SellWay = "F";
                            payWayBack.PayAmt = -Math.Abs(Quanerel.Core.BaseUtil.VarToFloat(ReturnAmtForm.ReturnReceivalAmt));
                            payWayBack.ExchangeRate = 1;
                            retail.RetailPayList.Add(payWayBack);
                            retail.Amount += payWayBack.PayAmt;
                        }
                        RetailClient retailClient = new RetailClient();
                        var request = new UpdateStateByReturnIdRequest()
                        {
                            returnAmtIdNum = ReturnAmtForm.ReturnAmtId
                        };
                        retailClient.UpdateStateByReturnId(request);
                    }
                }

                // The Ys consume ticket is fetched even when the payment dialog was skipped, and
                // it is passed to the order builder at the end.
                YsConsume ticket = YsConsumeTicket();

                if (retail.SellWay == "A")
                {
                    if (retailPageBase.vipMain != null && MainMenuForm.FroeVip != null)
                    {
                        // For sell way A with both a page member and a pending front-end member,
                        // the amount is recomputed as the sum of line SubAmt.
                        retail.Amount = retail.RetailEntryList.Sum(a => a.SubAmt);
                    }
                }

                // For sell way B with a voucher and "E" pay lines, the gift amount left to return
                // is taken from the voucher sheet. It is read from the server when online and from
                // local storage otherwise. It equals the sum of positive PayPresentAmt minus the
                // first such line's ReturnPresentAmt.
                if (retail.SellWay == "B")
                {
                    if (retail.VoucherId != "")
                    {
                        if (retail.RetailPayList != null)
                        {
                            if (retail.RetailPayList.Any(a => a.PayWay == "E"))
                            {
                                Share.DebugLog("区分会员赠送金额", true);
                                double canPresent = 0;
                                var voucherReturnPay = new PaymentClient();
                                if (MainMenuForm.isInternet)
                                {
                                    List<RetailPayEntity> lst = voucherReturnPay.GetRetailPayListById(retail.VoucherId);
                                    if (lst != null && lst.Count > 0)
                                    {
                                        var rp = lst.Where(a => a.PayPresentAmt > 0);
                                        if (rp != null && rp.Count() > 0)
                                        {
                                            canPresent = rp.Sum(a => a.PayPresentAmt) - rp.First().ReturnPresentAmt;
                                        }
                                    }
                                }
                                else
                                {
                                    List<RetailPay> lst = new RetailBLL().GetRetailPayListById(retail.VoucherId);
                                    if (lst != null && lst.Count > 0)
                                    {
                                        var rp = lst.Where(a => a.PayPresentAmt > 0);
                                        if (rp != null && rp.Count() > 0)
                                        {
                                            canPresent = rp.Sum(a => a.PayPresentAmt) - rp.First().ReturnPresentAmt;
                                        }
                                    }
                                }

                                // The remaining gift amount is spread over the "E" lines in order,
                                // each taking at most its own absolute amount, stored as a
                                // negative PayPresentAmt. With 30 available and lines of -20 and
                                // -25, the results are -20 and -10. A negative total leaves the
                                // lines untouched.
                                if (canPresent >= 0)
                                {
                                    foreach (var pay in retail.RetailPayList.Where(a => a.PayWay == "E"))
                                    {
                                        double tempresent = 0;
                                        if (canPresent > Math.Abs(pay.PayAmt))
                                        {
                                            tempresent = Math.Abs(pay.PayAmt);
                                        }
                                        else if (canPresent > 0)
                                        {
                                            tempresent = canPresent;
                                        }
                                        canPresent -= tempresent;
                                        pay.PayPresentAmt = -1 * tempresent;
                                    }
                                }
                                Share.DebugLog("区分会员赠送金额完成", true);
                            }
                        }
                    }
                }

                double eIntegral = 0;      //有数积分

                if (!User.Retail_OpenYs)
                {
                    Share.DebugLog("积分计算(非有数)", true);
                    // Without the Ys flag, a sale with no member but an OpenId tries to find the
                    // member online. The OpenId is converted to a union id, OperId is used when
                    // that comes back empty, and the member found becomes the page member before
                    // points are computed.
                    if (retailPageBase.vipMain == null && !string.IsNullOrEmpty(retail.OpenId))
                    {
                        if (MainMenuForm.isInternet)
                        {
                            //微商城消费产生积分 
                            string unionId = WXPayBLL.OpenIDToUnionID(retail.OpenId);
                            if (string.IsNullOrEmpty(unionId))
                            {
                                unionId = retail.OperId;
                            }
                            VipMEntity vipModel = WSPayCommon.GetVipByIdOrOpenid("2", unionId);
                            if (vipModel != null)
                            {
                                if (!string.IsNullOrEmpty(vipModel.Id))
                                {
                                    Vip vipModelTemp = VipHelper.GetVipById(vipModel.Id);
                                    retailPageBase.SetVipMain(vipModelTemp);
                                }
                            }
                        }
                    }

                    // The same points value is stored as both earned reward and total points for
                    // this sheet. PrintIntegral's result is what the order builder receives later.
                    double integral = Integral(retail, retailPageBase.vipMain);
                    retail.EarnedReward = integral;//本次得到的积分
                    retail.IntegralFlow = integral;//本次产生的总积分

                    eIntegral = PrintIntegral(retail, integral);
                    Share.DebugLog("积分计算(非有数)完成", true);
                }
                Share.DebugLog("计次卡、期限卡扣减次数", true);
                // Count and period card use is written to the IC card only for a member with
                // CardFlag "2". A null read aborts with false, and an empty card id throws. The
                // card counter is reduced only when the class card flag is "2": a RemainCounter of
                // 10 with a UseCounter of 3 writes 7, and a failed write throws.
                foreach (VipCashFlow item in retailPageBase.vipCashFlowList)
                {
                    if (retailPageBase.vipMain != null && retailPageBase.vipMain.CardFlag == "2")
                    {
                        ReturnICCard cardInfo = new ReturnICCard();
                        cardInfo = ICCardService.ReaderCard(true);
                        if (cardInfo == null)
                        {
                            return false;
                        }

                        if (!string.IsNullOrEmpty(cardInfo.Id))
                        {
                            if (retailPageBase.vipMain.VipClsMode.VipClsCardFlag == "2")
                            {
                                cardInfo.RemainCounter = cardInfo.RemainCounter - item.UseCounter;
                                var bResult = ICCardService.WriteCard(cardInfo);
                                if (!bResult)
                                {
                                    throw new ExceptionInfo("付款刷卡失败。");
                                }
                            }
                        }
                        else
                        {
                            throw new ExceptionInfo("付款读不到卡号，不能继续付款。");
                        }
                    }
                }
                Share.DebugLog("计次卡、期限卡扣减次数完成", true);
                var saveResult = true;
                bool isUploadfail = false;

                // In practice mode, redemption, upload and the local insert are all skipped.
                // saveResult stays true, so the success path still runs, but without keeping the
                // sheet id.
                if (!_SysSetting.IsPracticeModel)
                {
                    if (retail.RetailPayList != null)
                    {
                        if (retail.SellWay != "B")
                        {
                            Share.DebugLog("核销礼券【线下】", true);
                            // Redemption runs only for sell ways other than B. Offline gift
                            // tickets (pay way N or 05, not online items) require a connection.
                            // The ids sent are taken from the N/05 lines whose SellWay is not D.
                            if (retail.RetailPayList.Where(a => (a.PayWay == "N" || a.PayWay == "05") && !"1".Equals(a.IsOnlineGiftItem)).Count() > 0)
                            {
                                if (!MainMenuForm.isInternet)
                                {
                                    throw new ExceptionInfo("断网不能使用礼券。");
                                }
                                List<string> cardIds = new List<string>();
                                var giftPays = retail.RetailPayList.Where(a => (a.PayWay == "N" || a.PayWay == "05") && a.SellWay != "D").ToList();
                                foreach (var item in giftPays)
                                {
                                    cardIds.Add(item.CardId);
                                }

                                string vipId = retailPageBase.vipMain == null || string.IsNullOrEmpty(retailPageBase.vipMain.Id) ? "" : retailPageBase.vipMain.Id;
                                VipClient client = new VipClient();
                                var request = new GiftUseByIdRequest();
                                Payment giftpay = new PaymentBLL().LoadPosPayMent().Where(t => t.Name == "礼券").ToList().FirstOrDefault();
                                request.GiftList = cardIds;
                                request.VipId = vipId;
                                request.BranchId = retail.BranchId;
                                string useRet = "2";  //默认是失败

                                // The server call is made only when a POS payment named "礼券"
                                // exists with IsshowNo other than "0". Otherwise useRet stays "2",
                                // which matches neither failure code, so checkout goes on.
                                if (giftpay != null && giftpay.IsshowNo != "0")
                                {
                                    useRet = client.GiftUseById(request);
                                }

                                if (useRet == "1")
                                {
                                    throw new ExceptionInfo("礼券状态异常");
                                }
                                if (useRet == "3")
                                {
                                    throw new ExceptionInfo("礼券兑换失败");
                                }
                            }
                            Share.DebugLog("核销礼券【线下】完成", true);

                            if (!User.Retail_OpenYs)
                            {
                                Share.DebugLog("核销微商城商品券【微商城】", true);
                                // Without the Ys flag, each pay-way "2" ticket is used one after
                                // another, and the first failure stops the rest. Rethrowing as
                                // ExceptionInfo lets plain exceptions from the service reach the
                                // handler at the end, which restores the list.
                                List<RetailPay> wxGiftCards = retail.RetailPayList.Where(a => a.PayWay == "2").ToList();
                                if (wxGiftCards.Count > 0)
                                {
                                    try
                                    {
                                        WXOnLineReturnInfo wxRetGC = new WXOnLineReturnInfo();
                                        foreach (RetailPay rp in wxGiftCards)
                                        {
                                            wxRetGC = WXPayBLL.RestrictedUseTicket(rp.CardId, User.posBranchId, rp.TicketItemList);
                                            if (!wxRetGC.Success || wxRetGC.ErrorCode != "0000")
                                            {
                                                string rtnMsg = "调用接口出错,请检查网络";
                                                if (!string.IsNullOrEmpty(wxRetGC.ErrorCode))
                                                {
                                                    rtnMsg = WxCommon.GetWxReturnMsg(wxRetGC.ErrorCode.Trim(), rtnMsg);
                                                }
                                                throw new ExceptionInfo(rtnMsg);
                                            }
                                        }
                                    }
                                    catch (ExceptionInfo e)
                                    {
                                        throw new ExceptionInfo(e.Message);
                                    }
                                    catch (Exception e)
                                    {
                                        throw new ExceptionInfo(e.Message);
                                    }
                                }

                                // More than one online gift-item ticket throws. Exactly one is
                                // used against the current panel items from GetItemList, not
                                // against the ticket's stored item list used in the earlier check.
                                List<RetailPay> wxGiftTicket = retail.RetailPayList.Where(a => a.PayWay == "N" && "1".Equals(a.IsOnlineGiftItem)).ToList();
                                if (wxGiftTicket.Count > 1)
                                {
                                    throw new ExceptionInfo("不允许同时核销多张微信礼品券");
                                }
                                if (wxGiftTicket.Count == 1)
                                {
                                    try
                                    {
                                        WXOnLineReturnInfo wxRetGC = new WXOnLineReturnInfo();
                                        wxRetGC = WXPayBLL.RestrictedUseTicket(wxGiftTicket[0].CardId, User.posBranchId, leftList1.GetItemList());
                                        if (!wxRetGC.Success || wxRetGC.ErrorCode != "0000")
                                        {
                                            string rtnMsg = "调用接口出错,请检查网络";
                                            if (!string.IsNullOrEmpty(wxRetGC.ErrorCode))
                                            {
                                                rtnMsg = WxCommon.GetWxReturnMsg(wxRetGC.ErrorCode, rtnMsg);
                                            }
                                            throw new ExceptionInfo(rtnMsg);
                                        }
                                    }
                                    catch (ExceptionInfo e)
                                    {
                                        throw new ExceptionInfo(e.Message);
                                    }
                                    catch (Exception e)
                                    {
                                        throw new ExceptionInfo(e.Message);
                                    }
                                }
                            }
                            Share.DebugLog("核销微商城商品券【微商城】完成", true);

                            if (retail.RetailPayList.Count(a => a.PayWay == "KQ" || a.PayWayName == "卡券核销") > 0
                                )
                            {
                                Share.DebugLog("邮储卡券核销", true);
                                // The first line for this pay way that is not SellWay D is sent
                                // with the sheet amount as text. The full response is logged, and
                                // any code other than "0000" throws, as does being offline.
                                var ycpay = retail.RetailPayList.Where(a => (a.PayWay == "KQ" || a.PayWayName == "卡券核销") && a.SellWay != "D").FirstOrDefault(); //卡券核销支付方式
                                if (MainMenuForm.isInternet)
                                {
                                    var result = YCCommon.GetCouponUsingInfo(ycpay.CardId, retail.Amount.ToString(), "");
                                    Share.Log("邮储卡券核销：【单据编号】" + retail.Id + " ,【单据金额】" + retail.Amount + ",【券号】" + ycpay.CardId +
                                        ",【返回码】" + result.code + ",【返回信息】" + result.message + ",【全部返回信息】" + JsonConvert.SerializeObject(result), true);
                                    if (result.code != "0000")
                                    {
                                        throw new ExceptionInfo("卡券核销失败:" + result.message);
                                    }
                                }
                                else
                                {
                                    throw new ExceptionInfo("卡券核销失败：断网状态无法使用卡券核销，请检查网络是否通畅");
                                }
                                Share.DebugLog("邮储卡券核销完成", true);
                            }
                        }
                    }

                    if (retail.RetailPayList != null)
                    {
                        bool needcheck = false;
                        if (!User.Retail_OpenYs)
                        {
                            Share.DebugLog("上传数据，重新验证会员(非有数)", true);
                            //上传数据，重新验证会员
                            foreach (var item in retail.RetailPayList.Where(a => a.PayWay == "E"))
                            {
                                Vip oldvip = VipHelper.GetLocalCardInfo(item.CardId, true);
                                if (oldvip != null && !string.IsNullOrEmpty(oldvip.Id))
                                {
                                    if (oldvip.CardFlag != "2" || (oldvip.CardFlag == "2" && BufferList.GetSysSettingById("Vip_ICBalance_Flag").Value == "1"))
                                    {
                                        needcheck = true;
                                    }
                                }
                                else
                                {
                                    needcheck = true;
                                }
                            }
                            Share.DebugLog("上传数据，重新验证会员(非有数)完成", true);
                        }
                        else
                        {
                            needcheck = false;
                        }

                        // The order cipher runs whenever the sheet has pay lines, whether or not
                        // an upload is needed.
                        EvtatixOrderCipher(retail);

                        if (needcheck)
                        {
                            if (MainMenuForm.isInternet)
                            {
                                Share.DebugLog("开始上传零售单", true);
                                var objupload = UploadSheet.RetailExec(retail, retailPageBase.vipCashFlowList);
                                // An Err upload opens the exception dialog. Cancelling it restores
                                // the list and aborts, while OK keeps going with isUploadfail set.
                                // Fail always aborts and asks for a new checkout.
                                if (objupload.retailUploadStatu == ResultStatus.Err)
                                {
                                    Share.Log("进入零售单异常处理,零售单：" + retail.Id + "上传异常。原因：" + objupload.message, true);
                                    //零售单异常处理
                                    RetailUploadErr retailUploadErr = new RetailUploadErr(retail.Id, retail.Amount, retail.VipId, objupload);
                                    if (retailUploadErr.ShowDialog() != DialogResult.OK)
                                    {
                                        Share.Log("零售单：" + retail.Id + "异常处理失败", true);
                                        leftList1.reductionItemList(true);
                                        return false;
                                    }
                                }

                                if (objupload.retailUploadStatu == ResultStatus.Fail)
                                {
                                    Share.Log("零售单：" + retail.Id + "上传失败。原因：" + objupload.message, true);
                                    MessageHelper.ShowError("会员卡联网消费失败，请重新结算。");
                                    leftList1.reductionItemList(true);
                                    return false;
                                }

                                if (objupload.retailUploadStatu == ResultStatus.Err)
                                {
                                    isUploadfail = true;
                                }
                            }
                            else
                            {
                                // A card payment that needs checking cannot be completed offline,
                                // so checkout stops before anything is saved.
                                MessageHelper.ShowError("当前断网，不能结算，请检查网络通畅后重试。");
                                leftList1.reductionItemList(true);
                                return false;
                            }
                        }
                    }
                    if (retail.SellWay == "A")
                    {
                        // For sell way A, the amount is recomputed from the line SubAmt values
                        // again just before the local insert.
                        retail.Amount = retail.RetailEntryList.Sum(a => a.SubAmt);
                    }

                    Share.DebugLog("插入本地零售单", true);
                    saveResult = new RetailBLL().InsertRetail(retail, retailPageBase.vipCashFlowList);
                    Share.DebugLog("插入本地零售单完成", true);
                }

                // A failed local insert only logs and shows a generic message. None of the
                // receipt, upload, drawer or reload steps run.
                if (!saveResult)
                {
                    Share.Log("× 交易保存失败！", true);
                    MessageHelper.ShowInfo("操作异常。");
                }
                else
                {
                    if (retail != null && !string.IsNullOrEmpty(retail.Id) && !_SysSetting.IsPracticeModel)
                    {
                        SheetIdInfo.KeepSheetId = retail.Id;
                    }

                    // The online-scheme setting chooses between two steps: local gift certificates
                    // for the receipt when it is off, and the consume-coupon thread further down
                    // when it is on.
                    bool isonlineprogram = BufferList.GetSysSettingById("Vip_OnlineDepositEnable").Value == "1"; //启用线上方案(充值方案，消费赠券)
                    Share.DebugLog("启用线上方案(充值方案，消费赠券)：" + isonlineprogram.ToString(), true);
                    //将礼品券生成小票
                    if (retail.RetailPayList != null && !isonlineprogram)
                    {
                        Share.DebugLog("礼券付款金额", true);
                        // The total of all pay-way N amounts is passed to certificate generation.
                        // Gift-certificate print data is built only when that fills
                        // PrintCertificateList.
                        var payTotal = Quanerel.Core.BaseUtil.VarToFloat(retail.RetailPayList.Where(x => x.PayWay == "N").Sum(x => x.PayAmt));
                        GetGiftCertificate(retail, payTotal);
                        if (retail.PrintCertificateList.Count > 0)
                        {
                            BufferList.FreeTimes = 0;
                            retail.PrintGiftCertificateInfo = new GiftInfo().CreateGiftTicketActivityEntry(retail.PrintCertificateList, retail.VipId, "");
                        }
                        Share.DebugLog("完成", true);
                    }

                    #region 马来西亚非离线数据回写

                    if (MainMenuForm.FroeVip != null)
                    {
                        // The pending front-end member gets the save result and the pay lines, and
                        // is then cleared so the member checks at the start of the next checkout
                        // do not pick it up.
                        KmQwCommBLL.ForeFacePayment(saveResult, retail.RetailPayList);
                        MainMenuForm.FroeVip = null;
                    }

                    #endregion
                    bool manualLoading = false;

                    // Background upload starts right away for every sell way except "托收". After an
                    // accepted upload error, the upload flag is reset instead, and the sheet is
                    // left to the background exception upload.
                    if (TempRetail.Sellwaystr != "托收")
                    {
                        manualLoading = true;

                        if (isUploadfail)
                        {
                            manualLoading = false;//会员上传失败，统一后台异常上传
                            new RetailBLL().ResetUploadTransFlag(retail.Id);
                        }
                    }

                    if (manualLoading)
                    {
                        UploadSheet.RetailStart(retail, retailPageBase.vipCashFlowList);
                    }

                    if (User.posEvtatixWSPay)
                    {
                        WSPayCommon.Reset();
                    }

                    //微会员消费送券
                    if (!User.Retail_OpenYs & isonlineprogram && MainMenuForm.isInternet && retailPageBase.vipMain != null && !string.IsNullOrEmpty(retailPageBase.vipMain.Other3))
                    {
                        Share.DebugLog("微会员消费送券", true);
                        WxOnLineSendData wxParameter = new WxOnLineSendData();
                        wxParameter.OpenId = retailPageBase.vipMain.Other3;
                        wxParameter.VipClsNo = retailPageBase.vipMain.VipClsId;
                        wxParameter.Amount = retail.Amount;
                        Thread sendWx = new Thread(ThreadWxOnLineWithParameters);
                        sendWx.Start(wxParameter);
                        Share.DebugLog("微会员消费送券完成", true);
                    }

                    string voiceRequestPaylistStr = string.Empty;    //语音播报中声明支付方式
                    string voiceSpeackReceiptText = string.Empty;    //语音播报收款支付方式
                    if (retail.RetailPayList != null)
                    {
                        // Every pay line is appended to the log text as "name：amount coin；" with
                        // the amount to 2 decimals.
                        foreach (var item in retail.RetailPayList)
                        {
                            voiceRequestPaylistStr += item.PayWayName + "：" + item.PayAmt.ToString("f2") + " " + item.CoinId + "；";
                        }


                        //语音播报
                        if (BufferList.GetSysSettingById("Is_Open_Voice_Flag").Value == "1")
                        {
                            // For voice output, pay lines are grouped by PayWay, name and SellWay
                            // with their amounts summed, and names containing any of the listed
                            // words are skipped. SellWay D outside pay way W is read as change.
                            // Pay way W is read as name plus amount, and any other as name plus
                            // "收款" plus amount, so two lines of 50 and 30 in one group are spoken
                            // as 80.
                            var payGroups = retail.RetailPayList.GroupBy(s => new { s.PayWay, s.PayWayName, s.SellWay })
                                .Select(s => new RetailPay { PayWay = s.Key.PayWay, PayWayName = s.Key.PayWayName, SellWay = s.Key.SellWay, PayAmt = s.Sum(ss => ss.PayAmt) })
                                .ToList();
                            foreach (var item in payGroups)
                            {
                                if (!item.PayWayName.Contains("抹零") && !item.PayWayName.Contains("让价") && !item.PayWayName.Contains("待收") &&
                                    !item.PayWayName.Contains("券") && !item.PayWayName.Contains("积分") && !item.PayWayName.Contains("享钱-"))
                                {
                                    if (item.SellWay == "D" && item.PayWay != "W")
                                    {
                                        voiceSpeackReceiptText += "找零" + item.PayAmt + "元，";
                                    }
                                    else
                                    {
                                        voiceSpeackReceiptText += item.PayWayName + (item.PayWay == "W" ? "" : "收款") + item.PayAmt + "元，";
                                    }
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(voiceRequestPaylistStr))
                    {
                        Share.Log("付款方式 " + voiceRequestPaylistStr, true);
                    }

                    Share.Log("√ 交易保存成功！" + retail.Id, true);

                    if (!string.IsNullOrEmpty(voiceSpeackReceiptText))
                    {
                        VoiceHelper.SpeakAsync(voiceSpeackReceiptText);
                    }

                    bool open = TempRetail.Sellwaystr != "托收";
                    Share.Log("开始打开钱箱 ", true);
                    // The cash drawer opens only when IsOpenMoneyBox allows it for this sheet and
                    // the sell way is not "托收".
                    if (IsOpenMoneyBox(retail) & open)
                    {
                        this.OpenMoneyBox();
                    }

                    MainMenuForm.vsc.Show(retail.Id + "#" + TempRetail.Sellwaystr, "End");
                    // The order builder gets the final member, locked coupons, Ys ticket, sell way
                    // and the printed points, after the sheet is saved.
                    OrderProcessServer.BuidOrder(retail, retailPageBase.vipMain, couponresult, ticket, TempRetail.Sellwaystr, eIntegral);

                    #region 发送条码打印数据

                    var printFlag = retail.RetailEntryList.Where(x => x.PosPrintFlag == "1").ToList();
                    // Barcode print data is sent only for sell way A lines with PosPrintFlag "1".
                    // The print tool is opened only when such lines exist.
                    if (retail.SellWay == "A" && printFlag.Count > 0 && OpenBarcodePrintTool())
                    {
                        SaveBarcodePrintData(printFlag);
                    }

                    #endregion

                    //刷新页面并为下次交易做好准备
                    Share.Log("重新刷新页面开始", true);
                    // The page is reloaded with the saved sheet to get ready for the next sale,
                    // and the member is then set again automatically.
                    LoadRetailPage(retail, "SP", false);
                    Share.Log("重新刷新页面结束", true);

                    Share.Log("结算完成", true);
                    Share.DebugLog("-------------------------------------结算逻辑结束-----------------------------------------", true);
                    retailPageBase.RetailAutoSetVip();
                }
            }
            catch (ExceptionInfo ex)
            {
                // Every ExceptionInfo thrown during redemption, card writing or deposit refund
                // ends here. The item list is restored and the message logged, and the message is
                // shown only when IsShow is set.
                leftList1.reductionItemList(true);
                Share.Log("交易保存失败！异常信息：" + ex.Message, false);
                if (ex.IsShow)
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
            }
            return true;
        }

        #endregion
    }
}
