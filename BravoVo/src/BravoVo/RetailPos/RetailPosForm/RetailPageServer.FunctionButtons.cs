/*
 * Runs the actions behind the retail screen's function buttons: exchanges, deposit refunds,
 * small-change refunds, member management, scale tare and zero, line deletion, quantity and price
 * edits, UnionPay reprint and settlement, and several settings dialogs. Many handlers follow one
 * pattern: stop in practice mode or when offline, check an operator permission through FuncGrant,
 * open a modal form, and act only when it returns DialogResult.OK. The handlers share state
 * through TempRetail.Sellwaystr, which holds the current selling mode, the item list leftList1,
 * and retailPageBase, which carries the current member vipMain and the exchange-by-sheet flag.
 * Items are added to leftList1 first, and totals are recomputed afterwards with SumItemListAmt.
 */
using System;
using System.Windows.Forms;
using CybeLix;
using DorraVik;
using MiraRen;
using VelleVel;
using JalnoVo;
using BravoVo.UserControls.RetailPos;using System.Management;using System.Net;using System.Threading;using System.Media;using System.Xml;using System.ServiceModel;using Factoty_PayUnionPay;using BravoVo.App_Code;using BravoVo.FuctionForm;using BravoVo.UserControls;using System.Data;using System.Linq;using Quanerel.Core;using BravoVo.VipForm;using BravoVo.Common;using System.Collections;using System.Text.RegularExpressions;using System.Linq;
using BravoVo.MenuSetting;
using PelroTor;

namespace BravoVo.RetailPos.RetailPosForm
{
    /// <summary>
    /// RetailPageBase的实现类
    /// </summary>
    public partial class RetailPageServer
    {
        /// <summary>
        /// 换货
        /// </summary>
        public void ShowExchangeItem()
        {
            // An exchange can only start on an empty sale, so any line already in the item panel
            // blocks it before any mode checks or permission prompts run.
            if (this.leftList1.ItemListPanel.Controls.Count > 0)
            {
                MessageHelper.ShowInfo("当前正在开单，不能进行换货。");
                return;
            }
            // Pressing the button while already in exchange mode works as a toggle. After
            // confirmation it reloads the retail page back into normal sales mode instead of
            // starting a second exchange.
            if (TempRetail.Sellwaystr.Equals("换货"))
            {
                if (MessageHelper.ShowOKReturn("确定回到销售模式？") == DialogResult.No)
                {
                    return;
                }

                // Reloading with null arguments and false resets the page to a fresh sale. The
                // recommended-item pictures are then refreshed for the now empty list.
                LoadRetailPage(null, null, false);
                ShowItemCommendPicture2.Exec(this.leftList1);
                Share.Log("换货--进入销售模式", true);
                return;
            }
            string susseStr = string.Empty;
            // FuncGrant checks the DLoss permission and fills susseStr by reference. A refusal
            // ends the handler silently, so any prompt or message is left to FuncGrant.
            if (!FuncGrant(OperGrant.DLoss, ref susseStr))
            {
                return;
            }
            // The exchange dialog receives retailPageBase and, on OK, exposes the items chosen for
            // exchange in posItemList. The static ExchangeItems.sheetId tells whether they came
            // from an original sale sheet.
            BravoVo.FuctionForm.ExchangeItems exchgForm = new BravoVo.FuctionForm.ExchangeItems(retailPageBase);
            if (exchgForm.ShowDialog() == DialogResult.OK)
            {
                // Setting the exchange-by-sheet flag and switching Sellwaystr to "换货" must happen
                // before items are added, because AddItem receives Sellwaystr as the mode for each
                // new entry.
                retailPageBase.IsReturnOrExchangeItemBySheetId = true;
                TempRetail.Sellwaystr = "换货";
                Share.Log("进入换货模式", true);
                // The customer display is told to start a new item list only when no entries exist
                // yet. Because of the check at the top, the panel is normally empty here.
                if (this.leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Count() == 0)
                {
                    BravoVo.MenuSetting.MainMenuForm.vsc.Show(TempRetail.Sellwaystr, "InitItem");
                }

                this.leftList1.SetRetailBackgroundImage("3");
                string act = string.Empty;
                // Each chosen item is looked up again in the branch item data, so the line starts
                // from current master data. Quantity, sell price and promotion details are then
                // copied over from the dialog's item.
                foreach (Item item in exchgForm.posItemList)
                {
                    ItemBLL bll = new ItemBLL();
                    Item newItem = bll.SelectItem(User.posBranchId, item.Id, "", false, "", "", false, false).First();
                    // Items whose POSSwapFlag is "0" are skipped with a message, and the remaining
                    // items are still processed.
                    if (newItem.POSSwapFlag == "0")
                    {
                        MessageHelper.ShowInfo(newItem.ItemName + "不允许退货。");
                        continue;
                    }
                    // For a barcode-unit item, the unit's barcode, factor, unit and prices replace
                    // the base item's values. The display name becomes the unit's BarCodeName, or
                    // "name(unit)" when that is empty; for example "Milk" with unit "Box" and no
                    // barcode name gives "Milk(Box)".
                    if (item.IsItemBarcodeUnit)
                    {
                        var newItemBarcodeUnit = bll.SelectItemBarcodeUnit(item.BarCode, User.posBranchId);
                        newItem.BarCode = item.BarCode;
                        newItem.UnitFactor = item.UnitFactor;
                        newItem.UnitId = newItemBarcodeUnit.UnitId;
                        newItem.UnitName = newItemBarcodeUnit.UnitName;
                        newItem.BranchPrice = newItemBarcodeUnit.BranchPrice;
                        newItem.RetailPrice = newItemBarcodeUnit.RetailPrice;
                        if (string.IsNullOrEmpty(newItemBarcodeUnit.BarCodeName))
                        {
                            newItem.ItemName = string.Format("{0}({1})", item.ItemName, newItemBarcodeUnit.UnitName);
                        }
                        else
                        {
                            newItem.ItemName = newItemBarcodeUnit.BarCodeName;
                        }
                        newItem.IsItemBarcodeUnit = true;
                    }
                    // This retail price is captured after any unit override, so the comparison
                    // further down is made against the unit price when one applies.
                    double oldRetailPrice = newItem.RetailPrice;
                    newItem.ItemSellprice = item.ItemSellprice;
                    newItem.ItemQty = item.ItemQty;
                    // Builds the audit text for the final log entry. Quantity is written with four
                    // decimals and price with two; for example item 1001, quantity 2 and price 3.5
                    // give "商品：1001数量：2.0000价格：3.50；".
                    act += "商品：" + newItem.Id + "数量：" + newItem.ItemQty.ToString("f4") + "价格：" + newItem.ItemSellprice.ToString("f2") + "；";
                    // The line is added to the list first. Its promotion, voucher and assistant
                    // details are copied onto the returned entry afterwards.
                    ItemSellDetailEntry entry = this.leftList1.AddItem(newItem, TempRetail.Sellwaystr, true);
                    entry.PickUpType = "0";
                    entry.PromotionHidden = item.promotionsheet;
                    entry.AllPromotionSheet = item.AllPromotionSheet;
                    entry.PromotionIntegral = item.PromotionIntegral;
                    entry.VoucherSequence = item.VoucherSequence;
                    entry.ItemAssisentId = item.AssistantId;
                    //如果收银员手动改变商品价格，则在这段后面
                    if (oldRetailPrice != item.RetailPrice && string.IsNullOrEmpty(BravoVo.FuctionForm.ExchangeItems.sheetId))
                    {
                        entry.ItemPriceStatus = ItemElePriceStatus.C;
                    }
                    if (!string.IsNullOrEmpty(BravoVo.FuctionForm.ExchangeItems.sheetId))
                    {
                        entry.ItemPriceStatus = ItemElePriceStatus.C;
                    }
                    //商品价格更新
                    if (string.IsNullOrEmpty(BravoVo.FuctionForm.ExchangeItems.sheetId))
                    {
                        this.leftList1.UpdateItemPrice(item.Id, item.BarCode, item.ItemQty, retailPageBase.vipMain, item.IsItemBarcodeUnit, false, true);
                    }
                }
                // Payment data is reloaded and the list total recomputed once, after all lines are
                // in place, rather than per item.
                retailPageBase.LoadPay();
                this.leftList1.SumItemListAmt();
                ShowItemCommendPicture2.Exec(this.leftList1);
                // The log records the original sheet number for sheet-based exchanges, or "普通换货"
                // otherwise, followed by the per-item text collected in act.
                Share.Log((!string.IsNullOrEmpty(BravoVo.FuctionForm.ExchangeItems.sheetId) ? "按单换货，原始单号：" + BravoVo.FuctionForm.ExchangeItems.sheetId : "普通换货") + " 换货 " + act, true);
            }
        }

        /// <summary>
        /// Show预设商品
        /// </summary>
        public void ShowReSoldItemButton()
        {
            ReserveItemSetting res = new ReserveItemSetting();
            res.ShowDialog();
            Share.Log("预设商品", true);
        }

        /// <summary>
        /// Show前台商品排序设置
        /// </summary>
        public void SetItemSort() 
        {
            RetailItemSortSetting risv = new RetailItemSortSetting();
            risv.ShowDialog();
        }

        /// <summary>
        /// 银联补打
        /// </summary>
        public void UnionPayRePrint()
        {
            // A UnionPay type of "0" turns this button into a no-op. Otherwise the agent is called
            // with this method's command letter and two empty arguments.
            if (MainMenuForm.System_UnionPayType == "0")
            {
                return;
            }
            UnionPayAgent.UnionPayFunc("F", "", "");
        }

        /// <summary>
        /// 银联结算
        /// </summary>
        public void UnionPaySettle()
        {
            // Uses the same "0" check as the reprint button, and then passes a different command
            // letter to the same agent function.
            if (MainMenuForm.System_UnionPayType == "0")
            {
                return;
            }
            UnionPayAgent.UnionPayFunc("D", "", "");
        }

        /// <summary>
        /// 礼券作费
        /// </summary>
        public void GiftTicketCancel()
        {
            string susseStr = string.Empty;
            // When the GIC permission is refused, the message is built from the enum's description
            // text followed by "授权取消".
            if (!FuncGrant(OperGrant.GIC, ref susseStr))
            {
                MessageHelper.ShowInfo(string.Format("{0}授权取消", VelleVel.CNEnum.GetEnumDescription(OperGrant.GIC)));
                return;
            }
            // Gift ticket cancellation is only allowed while MainMenuForm reports an internet
            // connection. This check runs after the permission check.
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("当前为断网状态，无法礼券作废。");
                return;
            }

            FrmGiftTicketCancel giftTicketCancelFrm = new FrmGiftTicketCancel();
            giftTicketCancelFrm.ShowDialog();
        }
        /// <summary>
        /// ShowHandInMoney
        /// </summary>
        public void ShowHandInMoneyButton()
        {
            if (_SysSetting.IsPracticeModel)
            {
                MessageHelper.ShowInfo("练习模式不能使用缴款。");
                return;
            }
            Share.Log("ShowHandInMoneyButton 缴款", true);
            // The cashier permission string is loaded again for the current user, so changes saved
            // since login take effect here.
            string grant = new OperatorBLL().Load(User.userId).CashierGrant;
            // Position 71 of the permission string controls hand-in money. A string shorter than
            // 72 characters, or any character other than "0" at that position, allows it; for
            // example a 50-character string allows it, while "0" at index 71 denies it.
            if (grant.Length < 72 || !grant.Substring(71, 1).Equals("0"))
            {
                if (BravoVo.MenuSetting.MainMenuForm.isInternet)
                {
                    HandInMoney hand = new HandInMoney();
                    hand.ShowDialog();
                    Share.Log("缴款", true);
                }
                else
                {
                    MessageHelper.ShowInfo("联网情况下才能缴款。");
                }

            }
            else
            {
                MessageHelper.ShowInfo("您没有缴款的权限。");
                return;
            }
        }

        /// <summary>
        /// Show修改密码
        /// </summary>
        public void ShowOperChangePWButton()
        {
            Share.Log("修改密码 (ShowOperChangePWButton)", true);
            if (BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                OperChangePW operCh = new OperChangePW();
                operCh.ShowDialog();
                Share.Log("修改密码", true);
            }
            else
            {
                MessageHelper.ShowInfo("联网情况下才能修改密码。");;
            }
        }

        /// <summary>
        /// Show退订金
        /// </summary>
        public void ShowReturnAmtButton()
        {
            if (_SysSetting.IsPracticeModel)
            {
                MessageHelper.ShowInfo("练习模式不能使用退订金。");
                return;
            }
            Share.Log("退订金 (ShowReturnAmtButton)", true);

            if (BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                // Like exchange, a deposit refund needs an empty item list, because the refunded
                // lines are added to it and then paid out.
                if (this.leftList1.ItemListPanel.Controls.Count > 0)
                {
                    MessageHelper.ShowInfo("当前正在开单，不能进行退订金。");
                    return;
                }
                string susseStr = string.Empty;
                // OrderSecurity permission is required. A refusal returns without logging the
                // final "退订金" entry.
                if (!FuncGrant(OperGrant.OrderSecurity, ref susseStr))
                {
                    return;
                }
                ReturnAmtForm frm = new ReturnAmtForm();
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        DataTable tabItem = new DataTable();
                        // The first two characters of the chosen id pick the data source: "DA"
                        // reads delivery-note entries and "RA" reads retail-indent entries. Any
                        // other prefix leaves the table empty, so no lines are added and no
                        // payment is made.
                        if (ReturnAmtForm.ReturnAmtId.Substring(0, 2) == "DA")
                        {
                            tabItem = new RetailClient().GetDeliveryNoteEntryById(ReturnAmtForm.ReturnAmtId, User.posBranchId);
                        }
                        if (ReturnAmtForm.ReturnAmtId.Substring(0, 2) == "RA")
                        {
                            tabItem = new RetailClient().GetRetailIndentEntityById(ReturnAmtForm.ReturnAmtId, User.posBranchId);
                        }
                        // The mode is switched to "退订金" before the lines are added, because
                        // AddItem takes it as the mode for each line.
                        TempRetail.Sellwaystr = "退订金";
                        for (int i = 0; i < tabItem.Rows.Count; i++)
                        {
                            Item item = new Item();
                            var ItemId = Convert.ToString(tabItem.Rows[i]["ItemId"]).Trim();
                            item = new ItemBLL().SelectItem(User.posBranchId, ItemId, "", true, "", "", false, false).First();
                            // Quantities are negated so each line is a refund; for example an
                            // ActualQty of 2 becomes an ItemQty of -2. OriginalPrice fills the
                            // retail price and ActualPrice the sell price.
                            item.ItemQty = -BaseUtil.VarToFloat(tabItem.Rows[i]["ActualQty"]);
                            item.RetailPrice = Convert.ToDouble(tabItem.Rows[i]["OriginalPrice"]);
                            item.ItemSellprice = Convert.ToDouble(tabItem.Rows[i]["ActualPrice"]);
                            this.leftList1.AddItem(item, TempRetail.Sellwaystr, false);
                            // The total is recomputed after each added row, so it is current once
                            // the loop ends.
                            this.leftList1.SumItemListAmt();
                        }
                        if (tabItem.Rows.Count > 0)
                        {
                            // Payment runs only when at least one row was loaded. The success log
                            // is written only when Payment returns true.
                            if (Payment(null, ""))
                            {
                                Share.Log("单号" + ReturnAmtForm.VoucherId + "退订金成功，订金:" + ReturnAmtForm.ReturnOrderAmt, true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageHelper.ShowInfo("退订金失败。" + ex.Message);
                        Share.Log("退订金--单号" + ReturnAmtForm.VoucherId + "退订金失败，订金:" + ReturnAmtForm.ReturnOrderAmt + ex.Message, false);
                        PriroVex.LogRecorder.AddExceptionRec("RetailPageServer", "ShowReturnAmtButton", "", "单号" + ReturnAmtForm.VoucherId + "退订金失败，订金:" + ReturnAmtForm.ReturnOrderAmt, ex, "");;
                        // An exception anywhere in the lookup, add or payment steps is shown,
                        // logged twice, and returns early, which also skips the final "退订金" log
                        // entry.
                        return;
                    }
                }
                Share.Log("退订金", true);
            }
            else
            {
                MessageHelper.ShowInfo("联网情况下才能退订金。");
            }
        }

        /// <summary>
        /// Show退零钱
        /// </summary>
        public void ShowReturnSmallChangeButton()
        {
            // When Retail_OpenYs is set, the button does nothing at all.
            if (User.Retail_OpenYs)
            {
                return;
            }
            
            if (BravoVo.App_Code._SysSetting.IsPracticeModel)
            {
                MessageHelper.ShowInfo("练习模式不能使用退零钱。");
                return;
            }
            Share.Log("退零钱 (ShowReturnSmallChangeButton)", true);
            if (MainMenuForm.isInternet)
            {
                string susseStr = string.Empty;
                if (!FuncGrant(OperGrant.ChargeBack, ref susseStr))
                {
                    return;
                }
                double SmallChange = 0;
                string VipId = "";

                // The cast to object makes this a plain reference null check, even if the member
                // type defines its own == operator.
                if ((object)retailPageBase.vipMain == null)
                {
                    if (!User.Retail_OpenYs)
                    {
                        // With no member on the sale, the cashier must enter a member and then
                        // confirm it in the search dialog. Cancelling either dialog ends the
                        // handler without a message.
                        InputVip vip = new InputVip(false);
                        if (vip.ShowDialog() == DialogResult.OK)
                        {
                            JalnoVo.Vip v = new JalnoVo.Vip();
                            v = vip.Vip;
                            SearchVipInfoNew viw = new SearchVipInfoNew(v, null);
                            if (viw.ShowDialog() == DialogResult.OK)
                            {
                                if (v != null)
                                {
                                    SmallChange = v.SmallChange;
                                    VipId = v.Id;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (!User.Retail_OpenYs)
                    {
                        // For the member already on the sale, the balance is read from fresh asset
                        // data, where it is stored encrypted. A value that fails to parse leaves
                        // SmallChange at 0.
                        var vipAssetsModel = VipHelper.GetVipAssetsById(retailPageBase.vipMain.Id);
                        string smallChange = vipAssetsModel.SmallChange;
                        if (!BaseUtil.IsEmpty(smallChange))
                        {
                            double.TryParse(StreamUtil.Decrypt(smallChange, "DECRYPT_KEY_PLACEHOLDER"), out SmallChange);
                        }
                        VipId = retailPageBase.vipMain.Id;
                    }
                    else
                    {
                        VipId = retailPageBase.vipMain.Id;
                        SmallChange = retailPageBase.vipMain.SmallChange;
                    }

                }
                // A zero or negative balance, including the failed-parse case, stops here with a
                // message, so the refund form only opens for a positive amount.
                if (SmallChange <= 0)
                {
                    MessageHelper.ShowInfo("当前会员没有可退的零钱。");
                    return;
                }

                ReturnSmallChange rtsm = new ReturnSmallChange(VipId, SmallChange);
                rtsm.ShowDialog();
                Share.Log("退零钱", true);
            }
            else
            {
                MessageHelper.ShowInfo("联网情况下才能退零钱。");
            }
        }

        /// <summary>
        /// Click会员管理按钮之后操作
        /// </summary>
        public void operVipManage()
        {
            if (_SysSetting.IsPracticeModel)
            {
                MessageHelper.ShowInfo("练习模式不能使用会员管理。");
                return;
            }
            Share.Log("opervipmanage 打开会员管理", true);
            // CheckVipMain decides the member-management permission here, instead of FuncGrant.
            if (!MainMenuForm.CheckVipMain())
            {
                MessageHelper.ShowInfo("您没有当前操作的权限。");
                return;
            }

            BravoVo.VipManage.VipManageMain vipManage = new BravoVo.VipManage.VipManageMain("");

            // The event handler is attached before the modal ShowDialog, so events raised while
            // the dialog is open reach VipPage_VipManageEvent.
            vipManage.VipManageEvent += new VipManage.VipManageMain.VipManageDelegate(VipPage_VipManageEvent);
            //会员管理开启之后会员ID传之
            if ((object)retailPageBase.vipMain != null && !BaseUtil.IsEmpty(retailPageBase.vipMain.Id))
            {
                vipManage.RetailVipId = retailPageBase.vipMain.Id;
            }
            vipManage.ShowDialog();

        }

        /// <summary>
        /// 向上翻滚行
        /// </summary>
        public void lastItemInfo()
        {
            // Reuses the list's scroll-up mouse handler with null sender and arguments, so the
            // button scrolls the same way as pressing the panel.
            this.leftList1.panTop_MouseDown(null, null);
        }

        /// <summary>
        /// 向下翻滚行
        /// </summary>
        public void nextItemInfo()
        {
            // Reuses the scroll-down mouse handler in the same way as the scroll-up button.
            this.leftList1.panDown_MouseDown(null, null);
        }

        /// <summary>
        /// 去皮操作
        /// </summary>
        public void ItemRemovePi()
        {
            // Version types "A" and "C" make all three scale buttons (tare, clear tare, zero)
            // return without doing anything.
            if (_SysSetting.VersionType == "A" || BravoVo.App_Code._SysSetting.VersionType == "C")
            {
                return;
            }
            Share.Log("去皮", true);
            try
            {
                // The Retail_WeighScale_Type setting selects how the weight factory talks to the
                // scale, and is passed to each scale command.
                string WeightType = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
                // Tare is only sent while the header balance reports a stable reading. The weight
                // text shown there is both sent as the tare value and recorded in the user log.
                if (this.retailPageBase.retailLogo1.headerBalance1.IsStable)
                {
                    string weight = this.retailPageBase.retailLogo1.headerBalance1.lblNumScaleWeight.Text;
                    CalculateWeightScale.weightCalculateFactory.SendTare(WeightType, weight);
                    new UserLogBll().InsertRemovePi(BaseUtil.VarToFloat(weight), RetailFun.ItemRemovePi.ToString(), User.oper.Id, _SysSetting.DutyTime, User.posId);
                }
                else
                {
                    // An unstable reading is raised as an exception so that it goes through the
                    // same catch as a scale failure: it is logged, and the cashier sees one
                    // generic message covering both.
                    throw new ExceptionInfo("秤未稳定，无法去皮。");
                }
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("RetailPageServer", "ItemRemovePi", "", "去皮失败", ex, "");
                MessageHelper.ShowInfo("请检测秤是否连接或秤未稳定。");
            }
        }

        /// <summary>
        /// 清皮
        /// </summary>
        public void ItemClearPi()
        {
            if (_SysSetting.VersionType == "A" || BravoVo.App_Code._SysSetting.VersionType == "C")
            {
                return;
            }
            Share.Log("清皮", true);
            try
            {
                string WeightType = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
                if (this.retailPageBase.retailLogo1.headerBalance1.IsStable)
                {
                    // Clearing the tare sends "0.000" and, like tare, needs a stable reading.
                    // Unlike tare, it writes no user-log record.
                    CalculateWeightScale.weightCalculateFactory.CleanTare(WeightType, "0.000");
                }
                else
                {
                    throw new ExceptionInfo("秤未稳定，无法清皮。");
                }
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("RetailPageServer", "ItemClearPi", "", "清皮失败", ex, "");
                MessageHelper.ShowInfo("请检测秤是否连接或秤未稳定。");
            }
        }

        /// <summary>
        /// 更多功能页面
        /// </summary>
        public void RetailOther()
        {
            retailPageBase.RetailOther();
        }

        /// <summary>
        /// 销售键盘页面
        /// </summary>
        public void RetailKeys()
        {
            retailPageBase.RetailKeys();
        }

        /// <summary>
        /// 清零操作
        /// </summary>
        public void zero()
        {
            if (_SysSetting.VersionType == "A" || BravoVo.App_Code._SysSetting.VersionType == "C")
            {
                return;
            }
            Share.Log("清零", true);
            try
            {
                string WeightType = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
                // Zeroing has no stability check; only exceptions from the factory reach the
                // catch.
                CalculateWeightScale.weightCalculateFactory.SendZero(WeightType);

            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("RetailPageServer", "zero", "", "清零失败", ex, "");
                MessageHelper.ShowInfo("请检测秤是否连接或秤未稳定。");
            }
        }

        /// <summary>
        /// 删除商品
        /// </summary>
        public void DeleteItem()
        {
            string susseStr = string.Empty;
            if (!FuncGrant(OperGrant.Del, ref susseStr))
            {
                return;
            }
            //////更新当前单未结单的挂单状态
            //////判断当前的单是从挂单界面载入的。还是说以前直接挂单的
            if (!string.IsNullOrEmpty(this.retailPageBase.HoldedId))
            {
                // If the sale was loaded from a held order, the matching log record is updated.
                // Its key is the ItemHold function name followed by the held id.
                new UserLogBll().UpdateByDelete(RetailFun.ItemHold.ToString() + this.retailPageBase.HoldedId);
            }

            // The sheet type passed to the delete is "XS" by default, and "ZS" when the selling
            // mode is "赠送".
            var sheettyppe = "XS";
            if (TempRetail.Sellwaystr == "赠送")
            {
                sheettyppe = "ZS";
            }
            this.leftList1.DeleteItem(retailPageBase.vipMain, sheettyppe, this.retailPageBase.IsReturnOrExchangeItemBySheetId);
            // With continuous weighing on, an open scale and a scale-type flag, the expected
            // weight is compared with the displayed weight after the delete, both rounded to three
            // decimals. For example 1.2346 and "1.235 kg" both become 1.235, so no warning is
            // shown.
            if (BaseUtil.VarToStr(BravoVo.App_Code.BufferList.GetSysSettingById("Pos_Scale_SuccessionWeight").Value) == "1")
            {//判断是否是连续性称重并且是打开称
                if (BravoVo.App_Code.BufferList.isPosWeights && SuccessionWeight.WeighScale_Type)
                {
                    if (BaseUtil.VarToFloat(SuccessionWeight.SuccessionScaleWeight.ToString("f3")) !=
                        BaseUtil.VarToFloat(BaseUtil.VarToFloat(retailPageBase.retailLogo1.headerBalance1.lblNumScaleWeight.Text.Replace(" kg", "")).ToString("f3")))
                    {
                        MessageHelper.ShowInfo("请检测秤是否拿下对应的商品。");
                    }
                }
            }
        }

        /// <summary>
        /// 改数量操作
        /// </summary>
        public void UpdateItemNum()
        {
            string susseStr = string.Empty;
            if (!FuncGrant(OperGrant.Num, ref susseStr))
            {
                return;
            }
            // Quantity changes go through the list with the current member, so member pricing can
            // be applied to the new quantity.
            this.leftList1.QuantityChange(retailPageBase.vipMain);
        }

        /// <summary>
        /// 改价操作
        /// </summary>
        public void UpdateItemPrice()
        {
            string susseStr = string.Empty;
            if (!FuncGrant(OperGrant.Price, ref susseStr))
            {
                return;
            }
            // The text that FuncGrant filled by reference for the price permission is passed on to
            // the price input.
            this.leftList1.InputPrice(this.retailPageBase.vipMain, susseStr);
        }

        /// <summary>
        /// 销售键盘设置/取消相关按钮
        /// </summary>
        public void KeySet()
        {
            // The keyboard flag is flipped before retailPageBase.KeySet runs, so that call sees
            // the new state.
            TempRetail.IsOpenKeys = !TempRetail.IsOpenKeys;
            retailPageBase.KeySet();
        }

        /// <summary>
        /// 快捷键说明
        /// </summary>
        public void ShowKeyHelp()
        {
            HotKeyHelp helpkeys = new HotKeyHelp();
            helpkeys.ShowDialog();
        }
    }
}
