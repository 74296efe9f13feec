/*
 * Handles several checkout steps on the retail page. It adjusts a member's points after a sale,
 * turns stored-value card item entitlements into payment lines, asks a supervisor to authorize
 * restricted operations and reads the scale weight for weighed goods. It also adds gift-ticket
 * payments, resets the page for a new sale (restoring a cached unfinished sale on first load) and
 * prepares data for an external price-tag printing tool. Most methods share state on
 * retailPageBase (vipMain, vipConsumeItemEntityList, vipCashFlowList, the header balance) and the
 * sale-line controls in leftList1.ItemListPanel, reading or rebuilding them. SaveBarcodePrintData
 * and OpenBarcodePrintTool both take the tool's location from ReadRegPriceTagToolDir.
 */
using System;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;
using TalleNia_Controls;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using BravoVo.App_Code;
using System.Windows.Forms;
using JalnoVo;
using BravoVo.UserControls.RetailPos;
using CybeLix;
using BravoVo.FuctionForm;
using BravoVo.MenuSetting;
using VelleVel;
using DorraVik;
using Quanerel.Core;
using PriroVex;
using System.Threading;
using Microsoft.Win32;
using BravoVo.VipForm;
using System.ServiceModel;
using PelroTor;

namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        /// <summary>
        /// 打印积分
        /// </summary>
        /// <param name="PosRetail"></param>
        /// <param name="integralFlow"></param>
        /// <returns>本次交易积分</returns>
        public double PrintIntegral(Retail PosRetail, double integralFlow)
        {
            // Holds the share of this sale's points credited to the member's introducer; it is
            // subtracted from the buyer's points below.
            var proceeds = 0.0;
            // The referral split happens only when Retail_OpenYs is off, a member is attached,
            // that member has an introducer card and there are points to split.
            if (!User.Retail_OpenYs && retailPageBase.vipMain != null &&
                !string.IsNullOrEmpty(retailPageBase.vipMain.IntroduceCard) && integralFlow != 0)
            {
                proceeds =
                    new VipReferComSettingBLL().IntroducerIntegreal(retailPageBase.vipMain.IntroduceCard, integralFlow);

            }

            //积分取整
            bool isInt = BufferList.GetSysSettingById("Vip_Integral_Integer").Value == "1" ? true : false;
            // With rounding on, the net points are floored, so negatives move away from zero: 12.7
            // gives 12, and -3.4 floors to -4, whose absolute value 4 negated gives -4 again.
            if (!User.Retail_OpenYs && isInt)
            {
                var ljTemp = Math.Floor(integralFlow - proceeds);
                if (ljTemp < 0)
                {
                    ljTemp = (Math.Floor(Math.Abs(ljTemp)) * -1);
                }
                else
                {
                    ljTemp = Math.Floor(ljTemp);
                }

                integralFlow = ljTemp;

            }
            else
            {
                // Without rounding, only the referral share is subtracted and fractions are kept.
                integralFlow -= proceeds;
            }
            /***********需求截取 #2620》》积分使用扣除*/
            if (!User.Retail_OpenYs)
            {
                // Factor from Retail_IntegralChangeCash_Modulus that converts cash paid with
                // points back into a point count.
                var convert = BaseUtil.VarToFloat(BufferList.GetSysSettingById("Retail_IntegralChangeCash_Modulus").Value);
                double integralChangeCash = 0;
                if (PosRetail.RetailPayList != null)
                {
                    // Sums pay lines with PayWay "L" and SellWay "A" and scales them. For example,
                    // 5.0 paid at factor 100 gives 500 points.
                    integralChangeCash = PosRetail.RetailPayList.Where(x => x.PayWay == "L" && x.SellWay == "A")
                                        .Sum(x => x.PayAmt) * convert;

                }
                if (integralChangeCash != 0)
                {
                    // The points-for-cash deduction goes straight onto the member balance and is
                    // not part of the returned value.
                    retailPageBase.vipMain.Integral -= integralChangeCash;

                }
            }

            // On returns the deduction is capped at the member's balance. For example, a balance
            // of 30 and a flow of -50 give -30, which leaves the balance at 0.
            if (integralFlow < 0 && retailPageBase.vipMain != null && retailPageBase.vipMain.Integral + integralFlow < 0)
            {
                //退货时，本次交易积分大于当前会员剩余积分
                integralFlow = Math.Abs(retailPageBase.vipMain.Integral) * (-1);
            }
            if (integralFlow != 0)
            {
                // Applies the net points to the cached member record on retailPageBase.
                retailPageBase.vipMain.Integral += integralFlow;
            }


            // Returns the points this transaction earned or removed, after the referral share,
            // rounding and the cap.
            return integralFlow;
        }
        /// <summary>
        /// 会员储值卡付款
        /// </summary>
        protected void PayMentByICCard(Retail PosRetail)
        {
            // Starts from an empty entitlement list so items from a previously read card are not
            // reused.
            retailPageBase.vipConsumeItemEntityList.Clear();

            // CardFlag "2" takes a single entitlement from returnIcCard. Without one, the method
            // returns before the payment list is touched.
            if (retailPageBase.vipMain.CardFlag == "2")//脱机
            {
                if (retailPageBase.returnIcCard != null && !string.IsNullOrEmpty(retailPageBase.returnIcCard.Id))
                {
                    VipConsumeItemEntity entity = new VipConsumeItemEntity();
                    entity.ItemId = retailPageBase.returnIcCard.ItemId;
                    entity.RemainCounter = BaseUtil.VarToStr(retailPageBase.returnIcCard.RemainCounter);

                    retailPageBase.vipConsumeItemEntityList.Add(entity);
                }
                else
                {
                    return; //停止支付
                }
            }

            // Any other card flag loads entitlements by member Id through VipClient, which needs
            // MainMenuForm.isInternet; offline it returns without building payments.
            if (retailPageBase.vipMain.CardFlag != "2")    //联机
            {
                if (MainMenuForm.isInternet)
                {
                    VipClient client = new VipClient();
                    retailPageBase.vipConsumeItemEntityList = client.GetVipConsumeItem(retailPageBase.vipMain.Id);
                }
                else
                {
                    return;
                }
            }


            // Replaces any existing pay lines and clears earlier cash-flow records. Everything
            // built below covers only card-item payments.
            PosRetail.RetailPayList = new List<RetailPay>();
            retailPageBase.vipCashFlowList.Clear();
            // Matches every sale-line control against every entitlement by trimmed item id,
            // skipping zero-price lines.
            for (int i = 0; i < leftList1.ItemListPanel.Controls.Count; i++)
            {
                ItemSellDetailEntry itemEntry = leftList1.ItemListPanel.Controls[i] as ItemSellDetailEntry;

                foreach (VipConsumeItemEntity entity in retailPageBase.vipConsumeItemEntityList)
                {
                    if (itemEntry.ItemId == entity.ItemId.Trim() && itemEntry.ItemSellprice != 0)
                    {
                        int useCounter = BaseUtil.VarToInt(itemEntry.ItemQuantity);
                        // Rejects an entitlement whose EndDate date part is before today, unless
                        // it is empty or the 1900-1-1 value. Pay lines already added for earlier
                        // matches stay in RetailPayList.
                        if (!string.IsNullOrEmpty(entity.EndDate)
                            && (DateTime.Parse(entity.EndDate) != (DateTime.Parse("1900-1-1 0:00:00"))
                            && DateTime.Parse(DateTime.Parse(entity.EndDate).ToShortDateString()) <
                                DateTime.Parse(DateTime.Now.ToShortDateString())))
                        {
                            MessageHelper.ShowInfo("储值卡消费项目可用次数不足或项目已过期，请现金支付。");
                            return;
                        }

                        // Class card flag "2" counts uses and needs a remaining count above zero;
                        // flag "1" has no count check. Any other flag value goes to the message in
                        // the else branch.
                        if ((retailPageBase.vipMain.VipClsMode.VipClsCardFlag == "2" &&
                            BaseUtil.VarToInt(entity.RemainCounter) > 0) ||
                            retailPageBase.vipMain.VipClsMode.VipClsCardFlag == "1")
                        {
                            if (retailPageBase.vipMain.VipClsMode.VipClsCardFlag == "2")
                            {
                                // For counted cards the use is capped at the remaining count. With
                                // quantity 5 and 3 remaining, 3 uses are paid by the card.
                                useCounter = (itemEntry.ItemQuantity > BaseUtil.VarToInt(entity.RemainCounter) ? BaseUtil.VarToInt(entity.RemainCounter) : BaseUtil.VarToInt(itemEntry.ItemQuantity));
                            }
                            else
                            {
                                useCounter = BaseUtil.VarToInt(itemEntry.ItemQuantity);
                            }
                            // Each match becomes its own pay line with PayWay "U", amount = uses ×
                            // sell price, in RMB at rate 1.
                            RetailPay pay = new RetailPay();
                            pay.Sequence = 1;
                            pay.SellWay = "A";
                            pay.PayWay = "U"; //都为已经支付               
                            pay.PayWayName = "项目付款";
                            pay.CardId = retailPageBase.vipMain.Id;
                            pay.CoinId = "RMB";
                            pay.ExchangeRate = 1;
                            pay.PayAmt = useCounter * itemEntry.ItemSellprice;
                            pay.PayDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            PosRetail.RetailPayList.Add(pay);
                            // Shows the promotion total less this line's card amount in the header
                            // balance.
                            retailPageBase.retailLogo1.headerBalance1.showInfo(null, retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice - pay.PayAmt);
                            //*********************************更新储值卡顾客消费项目*********
                            VipCashFlow cash = new VipCashFlow();
                            // The cash-flow record mirrors the pay line's amount and use count. It
                            // is stamped with operator, branch and duty time and collected in
                            // vipCashFlowList.
                            cash.VipId = retailPageBase.vipMain.Id;
                            cash.AcqtualAmt = useCounter * itemEntry.ItemSellprice;
                            cash.PayAmt = useCounter * itemEntry.ItemSellprice;
                            cash.Type = "1";
                            cash.OperId = User.userId;
                            cash.BranchId = User.posBranchId;
                            cash.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            cash.ItemId = itemEntry.ItemId;
                            cash.UseCounter = useCounter;
                            cash.DutyTime = App_Code._SysSetting.DutyTime;
                            retailPageBase.vipCashFlowList.Add(cash);

                            // Used count goes up and remaining count goes down by the uses, e.g.
                            // used "2" and remaining "3" with 3 uses become "5" and "0". An empty
                            // remaining count stays empty.
                            entity.UsedCounter =
                                Convert.ToString(Convert.ToDouble(entity.UsedCounter) + useCounter);
                            entity.RemainCounter = (entity.RemainCounter == ""
                                                        ? ""
                                                        : Convert.ToString(
                                                            Convert.ToDouble(entity.RemainCounter) - useCounter));


                            // Adds receipt lines for the member: item name plus remaining count
                            // for counted cards, and item name plus expiry date for flag "1".
                            if (retailPageBase.vipMain.VipClsMode.VipClsCardFlag == "2")
                            {
                                retailPageBase.vipMain.PrintProjectInfo.Add(entity.ItemName);
                                retailPageBase.vipMain.PrintProjectInfo.Add("剩余次数：" + entity.RemainCounter + "次");
                            }
                            else if (retailPageBase.vipMain.VipClsMode.VipClsCardFlag == "1")
                            {
                                retailPageBase.vipMain.PrintProjectInfo.Add(entity.ItemName);
                                retailPageBase.vipMain.PrintProjectInfo.Add("有效期：" + BaseUtil.VarToDate(entity.EndDate).ToString("yyyy-MM-dd"));
                            }
                        }
                        else
                        {
                            MessageHelper.ShowInfo("储值卡消费项目可用次数不足或项目已过期，请现金支付。");
                            return;
                        }



                    }
                }
            }
        }

        /// <summary>
        /// 授权
        /// </summary>
        /// <param name="operGrant"></param>
        /// <param name="operId"></param>
        /// <returns></returns>
        public static bool FuncGrant(OperGrant operGrant, ref string operId)
        {
            bool isSucced = false;
            // The enum value indexes the cashier's CashierGrant string; a '1' there grants the
            // operation at once and leaves operId unchanged. For example, value 3 checks the
            // fourth character.
            if (User.oper.CashierGrant.Substring((int)operGrant, 1) == "1") return true;
            string grantName = CNEnum.GetEnumDescription(operGrant);
            // Repeats the authorizing dialog until an operator with '1' at that position signs in.
            // A refusal is logged and shown, then the dialog reopens; cancelling returns false.
            while (!isSucced)
            {
                // System_Retail_RoleCard "1" selects the RoleCardInfo dialog, otherwise
                // CommisionOper; both are checked the same way.
                if (BufferList.GetSysSettingById("System_Retail_RoleCard").Value == "1")
                {
                    RoleCardInfo frm = new RoleCardInfo(grantName);
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        if (frm.CashierGrant.Substring((int)operGrant, 1) == "1")
                        {
                            // operId is written through ref only on success, so the caller learns
                            // who authorized.
                            operId = frm.OperId;
                            Share.Log(string.Format("[{0}]授权[{1}]成功。", frm.OperId, grantName), true);
                            isSucced = true;
                        }
                        else
                        {
                            Share.Log(string.Format("[{0}]授权[{1}]失败。", frm.OperId, grantName), true);
                            MessageHelper.ShowInfo(string.Format("[{0}]授权[{1}]失败。", frm.OperId, grantName));
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    CommisionOper frm = new CommisionOper(grantName);
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        if (frm.CashierGrant.Substring((int)operGrant, 1) == "1")
                        {
                            operId = frm.OperId;
                            Share.Log(string.Format("[{0}]授权[{1}]成功。", frm.OperId, grantName), true);
                            isSucced = true;
                        }
                        else
                        {
                            Share.Log(string.Format("[{0}]授权[{1}]失败。", frm.OperId, grantName), true);
                            MessageHelper.ShowInfo(string.Format("[{0}]授权[{1}]失败。", frm.OperId, grantName));
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return isSucced;
        }
        /// <summary>
        /// 称重获取
        /// </summary>
        /// <returns></returns>
        public double GetWeight(Item itemObj)
        {
            double result = 0;
            // Items sold by barcode unit count as quantity 1 and skip the scale.
            if (itemObj.IsItemBarcodeUnit) { return 1; }
            if (retailPageBase.retailLogo1.headerBalance1.showType && retailPageBase.retailLogo1.headerBalance1.NumScaleWeight < 0)
            {
                throw new App_Code.ExceptionInfo(LanguageHelper.GetValue("M10269")/*重量小于0,无法称重。*/);
            }
            if (retailPageBase.retailLogo1.headerBalance1.showType)
            {
                // When the header shows a weight, a weight of zero or less, or
                // Fresh_WeightOutCZ_Flag "1", opens itemRounding; answering No aborts through
                // ExceptionInfo(false).
                if (retailPageBase.retailLogo1.headerBalance1.NumScaleWeight <= 0 || BufferList.GetSysSettingById("Fresh_WeightOutCZ_Flag").Value == "1")
                {
                    itemRounding weightRounding = new itemRounding(itemObj, retailPageBase);
                    if (weightRounding.ShowDialog() == DialogResult.No) { throw new App_Code.ExceptionInfo(false); }
                    weightRounding.Dispose();
                }
            }            
            //计价秤发送单价
            var list = new List<string>() { "AcsAB", "Acs1SAB", "AclasPS1XScale" };
            var itemPrice = (itemObj.RetailPrice).ToString();
            // -100 marks "no weight read". If it survives to the end, the cashier is asked to type
            // a quantity.
            decimal decScaleWeight = -100;
            decimal decTotalPrice = 0;
            string strErrmsg = string.Empty;
            var arrPrice = new string[] { itemPrice };
            string strWeightScaleTypeMode = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            // Retail_WeighScale_Type "0" means no pricing scale. For others, the unit price is
            // sent first, and any failure is only logged, so weighing continues.
            if (strWeightScaleTypeMode != null && strWeightScaleTypeMode.Trim() != "0")
            {
                try
                {
                    CalculateWeightScale.weightCalculateFactory.SendPriceCommandToScale(strWeightScaleTypeMode, itemPrice);

                    if (list.Contains(strWeightScaleTypeMode))
                    {
                        CalculateWeightScale.weightCalculateFactory.GetWeightFromScale(strWeightScaleTypeMode,
                            MainMenuForm.ScaleSettingParams, arrPrice, ref decScaleWeight, ref decTotalPrice, ref strErrmsg);

                        if (!string.IsNullOrEmpty(strErrmsg))
                        {
                            throw new Exception(strErrmsg);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Share.Log("发送单价命令:" + ex.Message, false);
                }
            }


            // Non-listed scale types read the weight shown in the header, first waiting in
            // FrmAutoWeight until it is stable; closing that form without OK aborts.
            if (!list.Contains(strWeightScaleTypeMode) && strWeightScaleTypeMode.Trim() != "0")
            {
                if (!retailPageBase.retailLogo1.headerBalance1.IsStable)
                {
                    FrmAutoWeight frm = new FrmAutoWeight(1);
                    if (frm.ShowDialog() != DialogResult.OK)
                    {
                        throw new App_Code.ExceptionInfo(LanguageHelper.GetValue("M100540"));
                    }
                    frm.Dispose();
                }

                // Strips " kg" from the label and rounds to three decimals via "f3", e.g. "1.23456
                // kg" gives 1.235.
                result =
                    BaseUtil.VarToFloat(
                        BaseUtil.VarToFloat(
                            retailPageBase.retailLogo1.headerBalance1.lblNumScaleWeight.Text.Replace(" kg", ""))
                            .ToString("f3"));

                // When successive weighing is enabled in settings and both flags are set,
                // SuccessionWeightGetWeight turns the reading into the final value.
                if (BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_Scale_SuccessionWeight").Value) == "1" &&
                    BufferList.isPosWeights && SuccessionWeight.WeighScale_Type)
                {
                    result = SuccessionWeight.SuccessionWeightGetWeight(result);
                }
            }
            else
            {
                // Listed scale types, and type "0", use decScaleWeight. Type "0" never sets it, so
                // it stays -100 and leads to manual entry.
                result = BaseUtil.VarToFloat(decScaleWeight.ToString("f3"));
            }

            // A negative reading other than the -100 marker means nothing is on the scale, so it
            // throws.
            if (result < 0 && result != -100)
            {
                throw new App_Code.ExceptionInfo(LanguageHelper.GetValue("M10274")/*重量小于0,请放商品。*/);
            }
            if (result == -100)
            {
                result = 1;

                // Manual quantity prompt defaulting to "1"; cancelling or entering zero or less
                // aborts through ExceptionInfo(false).
                InputNumber getNumber = new InputNumber("Q");
                getNumber.InputDefault = "1";
                getNumber.valuationFlag = itemObj.ValuationFlag;
                var dialog = getNumber.ShowDialog();
                result = BaseUtil.VarToFloat(getNumber.InputValue);


                if (dialog == DialogResult.Cancel || result <= 0)
                {
                    throw new App_Code.ExceptionInfo(false);
                }

            }

            return result;
        }


        public void ItemGiftTopay(Retail PosRetail)
        {
            if (PosRetail != null)
            {
                //所有的代金券支付
                List<ItemSellDetailEntry> ticketControls = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                        .Where(a => !string.IsNullOrEmpty(a.GiftNo))
                        .ToList();
                // Each sale line with a GiftNo becomes a gift-ticket pay line (PayWay "N") whose
                // card id is that ticket number.
                foreach (ItemSellDetailEntry ele in ticketControls)
                {
                    if (PosRetail.RetailPayList == null)
                    {
                        PosRetail.RetailPayList = new List<RetailPay>();
                    }
                    // Sequence continues after existing pay lines; the amount is the absolute line
                    // total (e.g. -20 gives 20); each ticket carries the full item list from
                    // leftList1.
                    PosRetail.RetailPayList.Add(new RetailPay()
                    {
                        SheetId = PosRetail.Id,
                        Sequence = PosRetail.RetailPayList.Count + 1,
                        PayWay = "N",
                        PayWayName = "礼券",
                        CardId = ele.GiftNo,
                        CoinId = "RMB",
                        SellWay = "A",
                        PayAmt = Math.Abs(BaseUtil.VarToFloat(ele.ItemPriceSum)),
                        ExchangeRate = 1,
                        TicketItemList = leftList1.GetItemList(),
                        IsOnlineGiftItem = string.IsNullOrEmpty(ele.IsOnlineGiftItem) ? "0" : ele.IsOnlineGiftItem
                    });
                    // Refreshes the header balance with the current promotion total after each
                    // ticket.
                    retailPageBase.retailLogo1.headerBalance1.showInfo(null, retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice);

                }
            }

        }




        public void LoadRetailPage(Retail posRetail = null, string strType = null, bool IsFirstLoad = false)
        {
            // Clears per-sale state (return or exchange flag, held sheet id, customer, return
            // entries, assistant) before the page reloads.
            retailPageBase.IsReturnOrExchangeItemBySheetId = false;
            retailPageBase.HoldedId = string.Empty;
            retailPageBase.rCustomer = null;
            ReturnRetail.retailEntrydt = null;
            AssistantSets.AssistantId = string.Empty;
            // The base page loads first; then the member is detached and the header and totals
            // widgets are reset for posRetail.
            retailPageBase.LoadRetailPage(posRetail);
            CtrlTool.CtrlFocus(InputItemTxt);
            retailPageBase.SetVipMain(null);
            retailPageBase.retailLogo1.headerBalance1.Clear(posRetail);
            leftList1.ucLabSumPromotionPrice.Init();
            leftList1.ucReceiveAmt.Init();
            leftList1.ucChangeAmt.Init();
            leftList1.ucLKeyDiscount.Init();
            leftList1.ucLKeyItemSumAmt.Init();
            // The background image is reset only when the previous mode was not "销售"; the mode is
            // set back to "销售" after the list is cleared.
            if (TempRetail.Sellwaystr != "销售")
            {
                leftList1.SetRetailBackgroundImage("0");
            }
            leftList1.Clear(posRetail, IsGiveawayStock);



            TempRetail.SetSellwaystr("销售");
            retailPageBase.memoStr = string.Empty;
            RetailPageBase.ItemDefaultPickUpType = string.Empty;

            ShowItemCommendPicture2.ShowPayMoney(strType, posRetail); //轮播

            //判断缓存里是否有保存的未结账商品数据
            #region 判断缓存里是否有保存的未结账商品数据
            if (IsFirstLoad)
            {
                // On first load, sale lines cached by TempRetail are restored. Recreated controls
                // need their click handlers and panel width reattached before totals are summed.
                List<ItemSellDetailEntry> list = TempRetail.XmlToRetailEntry();

                if (list.Count > 0)
                {
                    retailPageBase.SetVipMain(TempRetail.XmlToVip());
                    int PayCount = TempRetail.XmlToRetailPay().Count;


                    foreach (ItemSellDetailEntry item in list)
                    {
                        item.Click += new EventHandler(leftList1.ele_RetailClick);
                        item.ItemManageClick += new EventHandler(leftList1.ele_ItemManageClick);
                        item.Width = leftList1.ItemListPanel.Width; //宽度
                        leftList1.ItemListPanel.Controls.Add(item);
                    }
                    leftList1.SumItemListAmt();


                    // If cached payments exist, Payment() resumes checkout. Otherwise the cached
                    // entries and customer are deleted, while the restored lines stay on the
                    // panel.
                    if (PayCount > 0)
                    {
                        Payment();
                    }
                    else
                    {
                        TempRetail.DeleteAllRetailEntry(true);
                        TempRetail.DeleteRetailCustomer();
                    }


                }
                else
                {
                    // With no cached lines, a leftover cached member is discarded.
                    TempRetail.DeleteVip();
                }

                // Held sales are restored from the cache on every first load, whether or not lines
                // were found.
                BravoVo.App_Code.SheetIdInfo.HoldList = TempRetail.XmlToHoldList();

            }
            else
            {
                // Later loads drop the cache, since the page now starts empty.
                TempRetail.DeleteAllRetailEntry(false);
                TempRetail.DeleteVip();
            }
            #endregion

            if (posRetail != null)
            {
                ShowItemCommendPicture2.Exec(leftList1);
            }

            //清重量累加
            SuccessionWeight.SuccessionScaleWeight = 0;
            // Resets successive-weighing totals so weights from the previous sale are not added to
            // the new one.
            SuccessionWeight.SumWeight = 0;
            Share.Log("开始新的交易", true);
            // Notifies vsc of the new sale with "branch name#pos id" and "Start".
            MainMenuForm.vsc.Show(User.posBranchName + "#" + User.posId, "Start");
        }



        /// <summary>
        /// 保存需要打印标签的商品数
        /// </summary>
        /// <param name="retailEntryList"></param>
        private void SaveBarcodePrintData(IList<RetailEntry> retailEntryList)
        {
            FileStream fs = null;
            try
            {
                //从标签库中查找，如果存在，尝试打开价签打印工具，并将商品数据位置在相应的文件中   
                IList<string> retailList = retailEntryList.GroupBy(p => p.ItemId)
                                                                .Select(x => x.Key.Trim()).ToList();
                string strItemIdList = "'" + string.Join("','", retailList) + "'";

                // Label copies per item are the summed ActualQty, e.g. two A01 lines of 2 and 3
                // give 5.
                Dictionary<string, double> priceTagCopy = retailEntryList.GroupBy(p => p.ItemId)
                                                            .Select(x => new { ItemId = x.Key.Trim(), ItemNum = x.Sum(p => p.ActualQty) })
                                                            .ToDictionary(x => x.ItemId, x => x.ItemNum);

                //获取商品标签实体列表
                string priceTagTxtPath = ReadRegPriceTagToolDir().Replace("km_barcode_print", "") + "barcode.txt";
                // Appends when the file exists, so data from several sales builds up until the
                // tool reads it.
                if (!File.Exists(priceTagTxtPath))
                {
                    fs = new FileStream(priceTagTxtPath, FileMode.Create, FileAccess.Write);
                }
                else
                {
                    fs = new FileStream(priceTagTxtPath, FileMode.Append, FileAccess.Write);
                }

                // Written in GB2312 through ItemBLL.GetBarcodePrintData, using the id list, branch
                // and copy counts built above.
                StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                sw.Write(new ItemBLL().GetBarcodePrintData(strItemIdList, User.posBranchId, priceTagCopy));
                sw.Flush();
                sw.Close();
                fs.Close();

                Share.Log("成功保存需要打印标签的商品数据！", true);
            }
            catch (Exception ex)
            {
                if (fs != null)
                {
                    fs.Close();
                }
                // iCount is a field: on the first failure the method waits one second and retries
                // once. It is not reset here, so later failures are only logged.
                iCount += 1;
                LogRecorder.AddExceptionRec("第" + iCount.ToString() + "次保存需要打印标签的商品数据失败", "SaveBarcodePrintData", "",
                                            ex.Message, ex);
                if (iCount == 1)
                {
                    Thread.Sleep(1000);
                    SaveBarcodePrintData(retailEntryList);
                }
            }
        }


        private bool OpenBarcodePrintTool()
        {
            bool isSucceed = false;
            try
            {
                // Starts the tool only when no process with that name is running; it also returns
                // true if the tool was already open.
                if (Process.GetProcessesByName("km_barcode_print").Length < 1)
                {
                    // The argument string is passed as it stands; UseShellExecute false starts the
                    // registry path directly as an executable.
                    Process.Start(new ProcessStartInfo
                                      {
                                          FileName = ReadRegPriceTagToolDir(),
                                          Arguments = "CALMELIX/ELTANOR",
                                          UseShellExecute = false
                                      });
                }
                isSucceed = true;
                Share.Log("成功打开价签打印工具！", true);
            }
            catch (Exception ex)
            {
                isSucceed = false;
                LogRecorder.AddExceptionRec("打开价签打印工具失败", "OpenBarcodePrintTool", "", ex.Message,
                                                     ex);
            }
            return isSucceed;
        }

        /// <summary>
        /// 读取注册表，默认的价签打印工具路径
        /// </summary>
        /// <returns>系统未设价签打印工具时为空</returns>
        private string ReadRegPriceTagToolDir()
        {
            string strResult = string.Empty;
            try
            {
                RegistryKey hklm = Registry.LocalMachine;
                // Opens the key read-only under HKEY_LOCAL_MACHINE. A missing key gives an empty
                // result.
                var kmTag = hklm.OpenSubKey(@"SOFTWARE\KM\PriceTagTool", false);
                if (kmTag != null)
                {
                    // If the value is missing, ToString on null throws; the catch logs it and
                    // returns empty.
                    strResult = kmTag.GetValue("PriceTagToolDir").ToString();
                    kmTag.Close();
                }
                hklm.Close();
                return strResult;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("读取注册表价签工具路径信息失败", "ReadRegPriceTagToolDir", "", ex.Message,
                                  ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取唯一单号
        /// </summary>
        /// <returns></returns>
        public static string GetUniqueSerial()
        {
            // Uses the last three characters of the branch's SystemId, which must be at least
            // three long or Substring throws.
            var systemId = new MiraRen.BranchDao().Load(User.posBranchId).SystemId;
            systemId = systemId.Substring(systemId.Length - 3, 3);
            // "FFFF" gives ten-thousandths of a second with trailing zeros dropped, padded back to
            // 4, plus a random number under 9999999 padded to 7. For example, SystemId "0001234",
            // fraction .12 and random 4567 give "RT23412004567000".
            return string.Format("RT{0}{1}{2}", systemId, DateTime.Now.ToString("FFFF").PadRight(4, '0'), rand.Next(9999999).ToString().PadRight(7, '0'));
        }

        //用Thread类创建线程
        private void ThreadWxOnLineWithParameters(Object data)
        {
            // Thread entry point, so all errors are caught and logged; an unhandled exception on a
            // worker thread would end the process.
            try
            {
                // The object is cast to WxOnLineSendData; a null argument passes the cast and is
                // skipped.
                WxOnLineSendData Sdata = (WxOnLineSendData)data;

                if (Sdata != null)
                {
                    string openid = Sdata.OpenId;
                    string VipClsNo = Sdata.VipClsNo;
                    double Amount = Sdata.Amount;

                    WXPayBLL.SetWxOnlineCostGiftInfo(openid, User.posBranchId, VipClsNo, Amount);
                }
            }
            catch (Exception ex)
            {
                Share.Log("微信消费送劵错误：" + ex.Message, false);
            }
        }

        public void FroeFoceVipPay(string isUse)
        {
            // Simulates Enter for "1" and Esc for anything else, confirming or cancelling
            // whichever window has focus.
            if (isUse == "1")
            {
                SendKeys.Send("{ENTER}");
            }
            else
            {
                SendKeys.Send("{ESC}");
            }
        }

        public void ClearFroeFoceVip()
        {
            // Does nothing when no FroeVip is set. Otherwise it clears its items, calls
            // ForeFacePayment(true, null) and drops the reference.
            if (MainMenuForm.FroeVip != null)
            {
                KmQwCommBLL.ClearFaceItem(MainMenuForm.FroeVip);
                KmQwCommBLL.ForeFacePayment(true, null);
                MainMenuForm.FroeVip = null;
            }
        }

        public bool SetFroeFoceVip(string VipId)
        {
            Vip vip = null;
            // Offline looks up the local card; online looks up by mobile number or id.
            if (!MainMenuForm.isInternet)
            {
                vip = VipHelper.GetLocalCardInfo(VipId);
            }
            else
            {
                vip = VipHelper.GetVipByMobileOrId(VipId);
            }
            if (vip == null)
            {
                MainMenuForm.FroeVip = null;
                MessageHelper.ShowInfo("没有顾客会员信息，请同步数据。");
                return false;
            }
            SearchVipInfoNew select = new SearchVipInfoNew(vip);
            // The class mode is loaded onto the member. Without it or its card flag, the card
            // cannot be used until data is synced.
            vip.VipClsMode = new VipClsBLL().Load(vip.VipClsId, User.Retail_OpenYs, vip);
            if (vip.VipClsMode == null || vip.VipClsMode.VipClsCardFlag == null)
            {
                MessageHelper.ShowInfo("该卡会员类别没有同步下来，请同步数据。");
                return false;
            }
            //如果强制使用机构参数，判断类型对应的机构是否有该卡
            if (vip.VipClsMode.SuperBranchGrantFlag == "1" && !new VipClsBranchGrantBLL().IsExistsVipClsBranchGrant(vip.VipClsId, User.posBranchId))
            {
                MessageHelper.ShowInfo("此会员卡[" + VipId + "]不能在当前机构使用!");
                return false;
            }

            // Confirming attaches the member to the sale. Cancelling clears FroeVip but also
            // returns true, so true does not mean a member was attached.
            if (select.ShowDialog() == DialogResult.OK)
            {
                retailPageBase.SetVipMain(vip);
                return true;
            }
            else
            {
                KmQwCommBLL.ClearFaceItem(MainMenuForm.FroeVip);
                MainMenuForm.FroeVip = null;
                return true;
            }
        }
        public void SheetBarcodePrint()
        {
            // Pre-pack labels are printed only in sale mode, not for returns or exchanges.
            if (!TempRetail.Sellwaystr.Equals("销售"))
            {
                MessageHelper.ShowInfo("请选择需要打印预包装的商品");
                return;
            }
            List<ItemSellDetailEntry> listItemsSellDetailEntry = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                                                                                    .ToList();
            if (listItemsSellDetailEntry == null || listItemsSellDetailEntry.Count < 1)
            {
                MessageHelper.ShowInfo("请选择需要打印预包装的商品");
                return;
            }
            // Decimal places of the barcode amount; defaults to 2 when the setting cannot be read.
            int monDecLength = BaseUtil.VarToInt(BufferList.GetSysSettingById("Fresh_Money_Decimal").Value, 2);
            foreach (var item in listItemsSellDetailEntry)
            {
                // Every line is checked before printing; a single bad line stops the whole print.
                if (item.ItemQuantity >= 100)
                {
                    MessageHelper.ShowInfo($"商品{item.ItemId}[{item.ItemName}]数量必须小于100，请核实！");
                    return;
                }
                // Amount limits shrink as decimals grow (100000, 10000, 1000), so the amount
                // always fits five digits counting decimals. With 2 decimals, 12 × 99.5 = 1194 is
                // rejected.
                double preAmount = item.ItemQuantity * item.ItemSellprice;
                if (monDecLength == 0)
                {
                    if (preAmount < 100000)
                    {
                        continue;
                    }
                    else
                    {
                        MessageHelper.ShowInfo($"生鲜设置：条码金额有效小数位数为0位，商品{item.ItemId}[{item.ItemName}]金额必须小于100000，请核实！");
                        return;
                    }
                }
                else if (monDecLength == 1)
                {
                    if (preAmount < 10000)
                    {
                        continue;
                    }
                    else
                    {
                        MessageHelper.ShowInfo($"生鲜设置：条码金额有效小数位数为1位，商品{item.ItemId}[{item.ItemName}]金额必须小于10000，请核实！");
                        return;
                    }
                }
                else
                {
                    if (preAmount < 1000)
                    {
                        continue;
                    }
                    else
                    {
                        MessageHelper.ShowInfo($"生鲜设置：条码金额有效小数位数为2位，商品{item.ItemId}[{item.ItemName}]金额必须小于1000，请核实！");
                        return;
                    }
                }
            }
            if (MessageHelper.ShowYesNo("商品预包装只会打印条码为5位长度的生鲜商品,是否打印商品预包装？") == DialogResult.Yes)
            {
                // Only lines with ValuationFlag "1" or "2" and a trimmed barcode of exactly five
                // characters are printed.
                List<ItemSellDetailEntry> yb_detailList = listItemsSellDetailEntry.Where(x =>
                {
                    if (("1".Equals(x.ValuationFlag) || "2".Equals(x.ValuationFlag)))
                    {
                        if (!string.IsNullOrEmpty(x.ItemBarcode))
                            return BaseUtil.VarToStr(x.ItemBarcode).Trim().Length == 5;
                    }
                    return false;
                }).ToList();
                if (yb_detailList == null || yb_detailList.Count < 1)
                {
                    MessageHelper.ShowInfo("所选商品不满足条码为5位且是生鲜商品，打印失败");
                    return;
                }
                FrmYbPrint yb = new FrmYbPrint(yb_detailList);
                yb.ShowDialog();
                // After printing, confirming clears the sale with a default LoadRetailPage (no
                // cache restore) and refreshes the item picture display.
                if (MessageHelper.ShowYesNo("是否已经打印完成？\r\n是：清除销售区商品信息 \r\n否：取消") == DialogResult.Yes)
                {
                    LoadRetailPage();
                    ShowItemCommendPicture2.Exec(leftList1);
                }
            }
        }
    }
}
