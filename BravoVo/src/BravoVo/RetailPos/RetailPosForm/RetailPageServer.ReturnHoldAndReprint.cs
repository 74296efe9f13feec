/*
 * Handles the retail page's till actions and a set of print-template string helpers. The actions
 * are switching between sale and return mode, holding and recalling a sheet, opening the cash
 * drawer, the bank card window, and reprinting a past receipt, recharge slip or online order.
 * Entering return mode, holding a sheet that has lines, opening the drawer and reprinting each
 * require an operator grant through FuncGrant. Return by sheet reads the rows and flow ids that
 * the ReturnRetail dialog leaves in its static fields and adds each as a negative-quantity line to
 * leftList1. Reprint reads a serialized sheet file from the print folder, and CreateRetailXmlById
 * rebuilds a missing retail file from the server copy. The string helpers split template lines of
 * the form numbers,"text"); to move the top value and swap the text.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;
using VELTELIX.print;
using JalnoVo;
using System.Management;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using DorraVik;
using Quanerel.Core;
using FenveLix;
using BelleLin;
using BravoVo.App_Code;
using BravoVo.FuctionForm;
using BravoVo.VipForm;
using CybeLix;
using VelleVel;
using BravoVo.MenuSetting;
using BravoVo.UserControls.RetailPos;
using System.Speech.Synthesis;
using BravoVo.WCF.Common;
using ZenveVia;
using System.Web;
using PelroTor;




namespace BravoVo.RetailPos.RetailPosForm
{
    public partial class RetailPageServer
    {
        /// <summary>
        /// 退货功能
        /// </summary>
        public void RetailReturn()
        {
            // Switching is refused while any line is on the item list, both when entering and when
            // leaving return mode.
            if (leftList1.ItemListPanel.Controls.Count > 0)
            {
                MessageHelper.ShowInfo("当前正在开单，不能进行退货。");
                return;
            }
            // Sellwaystr serves as the mode flag. When it already holds the return value this call
            // leaves return mode; otherwise it enters it, so the same action toggles.
            if (TempRetail.Sellwaystr.Equals("退货"))
            {
                if (MessageHelper.ShowOKReturn("确定回到销售模式？") == DialogResult.No)
                {
                    return;
                }
                // Leaving return mode uses background key "0", reloads the page through
                // LoadRetailPage and sets both copies of the return flag, on this page and on
                // leftList1, to "-1" together.
                leftList1.SetRetailBackgroundImage("0");
                Share.Log("退出退货模式", true);
                WCF.Common.ServiceOpertion.UploadPosOpertion(OpertionType.SaleView, "退出退货模式", OpertionPattern.退出);
                LoadRetailPage(null, null, false);
                ShowItemCommendPicture2.Exec(leftList1);
                retailReturnFlag = "-1";
                leftList1.RetailReturnFlag = "-1";
            }
            else
            {
                if (MessageHelper.ShowOKReturn("确定进入退货模式？") == DialogResult.No)
                {
                    return;
                }
                // FuncGrant fills commisionOper with the authorizing operator. It is kept in the
                // static field and copied onto every line returned below.
                string commisionOper = "";
                //如果是无效授权，则不允许退货
                if (!FuncGrant(OperGrant.退货, ref commisionOper))
                {
                    return;
                }
                RetailPageServer.commisionOper = commisionOper;
                leftList1.SetRetailBackgroundImage("1");
                // From here the page stays in return mode even if the dialog below is cancelled.
                // ReturnRetail.sheetId is cleared so the closing log line carries only the sheet
                // chosen in this call.
                TempRetail.Sellwaystr = "退货";
                Share.Log("进入退货模式", true);
                ReturnRetail.sheetId = "";
                WCF.Common.ServiceOpertion.UploadPosOpertion(OpertionType.SaleView, "进入退货模式", OpertionPattern.进入);

                // The setting Retail_ReturnItem_ByRetailId decides whether the original sheet is
                // used. Value "0" stops here, leaving an empty return-mode list for lines entered
                // by hand. A missing setting or any other value opens the ReturnRetail dialog.
                SysSettingBLL sysSettingBLL = new SysSettingBLL();
                SysSetting item = sysSettingBLL.Load("Retail_ReturnItem_ByRetailId");

                if (item != null && item.Value == "0")
                {
                    return;
                }
                else
                {
                    ReturnRetail f = new ReturnRetail();
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        // On OK the page is marked as returning by sheet and the member is
                        // cleared. The original sheet's member is set again after the lines are
                        // added.
                        retailPageBase.IsReturnOrExchangeItemBySheetId = true;
                        retailPageBase.SetVipMain(null);
                        if (leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Count() == 0)
                        {
                            MainMenuForm.vsc.Show(TempRetail.Sellwaystr, "InitItem");
                        }

                        // The member id is taken from the first row of the dialog's entry table.
                        // selectItemFlows lists the FlowId values picked in the dialog, and each
                        // one is matched against that table.
                        string vipId = ReturnRetail.retailEntrydt.Rows[0]["vipid"].ToString().Trim();

                        string itemInfo = string.Empty;
                        string failItemInfo = string.Empty;
                        // Each selected FlowId becomes one return line, and only the first
                        // matching row is read. ItemId, Barcode, UnitFactor and VoucherSequence
                        // all come from that row.
                        foreach (string flowId in ReturnRetail.selectItemFlows)
                        {
                            List<DataRow> itemDrs = ReturnRetail.retailEntrydt.Rows.Cast<DataRow>().Where(a => a["FlowId"].ToString() == flowId).ToList();
                            string itemId = itemDrs.First()["ItemId"].ToString();
                            string barcode = itemDrs.First()["Barcode"].ToString();

                            double _unitFactor = BaseUtil.VarToFloat(itemDrs.First()["UnitFactor"]);
                            string voucherSequence = BaseUtil.VarToStr(itemDrs.First()["VoucherSequence"]);
                            ItemBLL itemBLL = new ItemBLL();
                            // The item is looked up again for the POS branch. No result is treated
                            // as hidden: the item is named in failItemInfo and skipped, and the
                            // rest of the sheet continues.
                            List<Item> itemList = itemBLL.SelectItem(User.posBranchId, itemId, "", false, "", "", false, false);
                            if (itemList == null || itemList.Any() == false)
                            {
                                failItemInfo += "商品：" + itemId.Trim() + " 为隐藏商品，无法退货；";
                                continue;
                            }
                            Item returnItem = itemList.First();
                            // With a unit factor above 1, the sheet's barcode and factor go on the
                            // item. When the barcode-unit record exists, its unit, prices and name
                            // replace the base item's. Example: base name Cola, unit name Box and
                            // an empty barcode name give Cola(Box).
                            if (_unitFactor > 1)
                            {
                                ItemBarcodeUnit ibu = itemBLL.SelectItemBarcodeUnit(barcode, User.posBranchId);
                                returnItem.BarCode = barcode;
                                returnItem.UnitFactor = _unitFactor;
                                if (ibu != null)
                                {
                                    returnItem.UnitId = ibu.UnitId;
                                    returnItem.UnitName = ibu.UnitName;
                                    returnItem.RetailPrice = ibu.RetailPrice;
                                    returnItem.BranchPrice = ibu.BranchPrice;
                                    if (string.IsNullOrEmpty(ibu.BarCodeName))
                                    {
                                        returnItem.ItemName = string.Format("{0}({1})", returnItem.ItemName, ibu.UnitName);
                                    }
                                    else
                                    {
                                        returnItem.ItemName = ibu.BarCodeName;
                                    }
                                    returnItem.IsItemBarcodeUnit = true;
                                }
                            }
                            //计算折扣后金额
                            returnItem.ItemSellprice = BaseUtil.VarToFloat(itemDrs.First()["ActualPrice"].ToString());
                            // The price is the sheet's actual price. The quantity is forced
                            // negative whatever its stored sign, so ActualQty 3 or -3 both give
                            // -3. SubAmt and Integral below follow the same rule, and SubAmt is
                            // set only when the column exists.
                            returnItem.ItemQty = -Math.Abs(BaseUtil.VarToFloat(itemDrs.First()["ActualQty"].ToString()));

                            if (itemDrs.First().Table.Columns.Contains("SubAmt"))
                            {
                                returnItem.SubAmt = -1 * Math.Abs(BaseUtil.VarToFloat(itemDrs.First()["SubAmt"]));
                            }
                            returnItem.ReturnByPrimary = true;//按单退货标识
                            // AddItem creates the line control. The fields set after it copy the
                            // original line's assistant, promotion sheets, pick-up type, unit
                            // factor and discount data, and ParentId links the entry to the
                            // original FlowId.
                            ItemSellDetailEntry entry = leftList1.AddItem(returnItem, TempRetail.Sellwaystr, true);
                            entry.ParentId = flowId;
                            entry.ItemAssisentId = itemDrs.First()["AssistantId"].ToString();
                            entry.PromotionHidden = itemDrs.First()["promotionsheet"].ToString();
                            entry.AllPromotionSheet = itemDrs.First()["AllPromotionSheet"].ToString();
                            entry.PickUpType = itemDrs.First()["PickUpType"].ToString();
                            entry.UnitFactor = _unitFactor;
                            entry.PromotionIntegral = -Math.Abs(BaseUtil.VarToFloat(itemDrs.First()["Integral"].ToString()));
                            entry.CommisionOper = commisionOper;
                            entry.VoucherSequence = voucherSequence;
                            entry.YsDiscountAmt = BaseUtil.VarToFloat(itemDrs.First()["YsDiscountAmt"].ToString());
                            entry.YsDiscountReturnAmt = BaseUtil.VarToFloat(itemDrs.First()["YsDiscountReturnAmt"].ToString());
                            entry.YsCashGiftNo = itemDrs.First()["YsCashGiftNo"].ToString();


                            // PromotionFlag "1" sets price status B and "2" sets status C. Any
                            // other value, or a table without the column, leaves the status as
                            // AddItem set it.
                            if (ReturnRetail.retailEntrydt.Columns.Contains("PromotionFlag"))
                            {
                                if (itemDrs.First()["PromotionFlag"].ToString() == "1")
                                {
                                    entry.ItemPriceStatus = ItemElePriceStatus.B;
                                    entry.PromotionFlag = "1";
                                }
                            }
                            if (ReturnRetail.retailEntrydt.Columns.Contains("PromotionFlag"))
                            {
                                if (itemDrs.First()["PromotionFlag"].ToString() == "2")
                                {
                                    entry.ItemPriceStatus = ItemElePriceStatus.C;
                                    entry.PromotionFlag = "2";
                                }
                            }

                            // itemInfo collects id, quantity with four decimals and price with two
                            // for the closing log. Example: 商品：1001数量：-3.0000价格：4.50；.
                            itemInfo += "商品：" + returnItem.Id + "数量：" + returnItem.ItemQty.ToString("f4") + "价格：" + returnItem.ItemSellprice.ToString("f2") + "；";
                        }
                        // Hidden items are reported in one message after the loop, so all other
                        // selected lines have already been added.
                        if (!string.IsNullOrEmpty(failItemInfo))
                        {
                            MessageHelper.ShowInfo(failItemInfo);
                        }
                        // Totals are recomputed once, after all lines are in. The original member
                        // is restored only outside practice mode: offline from the local card
                        // store, online through the id lookup with argument "2".
                        leftList1.SumItemListAmt();
                        if (!string.IsNullOrEmpty(vipId) && !_SysSetting.IsPracticeModel)
                        {
                            if (!MainMenuForm.isInternet)
                            {
                                retailPageBase.SetVipMain(VipHelper.GetLocalCardInfo(vipId, true));
                            }
                            else
                            {
                                retailPageBase.SetVipMain(VipHelper.GetVipByMobileOrId(vipId, "2"));
                            }
                        }
                        ShowItemCommendPicture2.Exec(leftList1);
                        Share.Log("按单退货，原始单号：" + ReturnRetail.sheetId + " 退货 " + itemInfo, true);
                    }
                    else
                    {
                        // Cancelling the dialog leaves return mode on. The page is reloaded only
                        // when the cached setting is "1", or when it is "2" and retailReturnFlag
                        // is "1". This reads BufferList's copy of the setting, not the
                        // SysSettingBLL load above.
                        if (BufferList.GetSysSettingById("Retail_ReturnItem_ByRetailId").Value == "1" ||
                            (BufferList.GetSysSettingById("Retail_ReturnItem_ByRetailId").Value == "2" && retailReturnFlag == "1"))
                        {
                            LoadRetailPage(null, null, false);
                            Share.Log("退货--不按单退货", true);
                        }
                    }
                }

   
            }
        }

        /// <summary>
        /// 挂单功能
        /// </summary>
        public void ItemHold()
        {
            try
            {
                // When IsCodeFalg is set, the InputCode dialog is shown first. Its result is not
                // checked, so holding continues after it closes.
                if (BufferList.IsCodeFalg)
                {
                    InputCode f = new InputCode();
                    f.ShowDialog();
                }
                // The per-sheet counters, last input and last time are reset before the mode
                // check, so they are cleared even when the hold is then refused.
                BufferList.SheetItemCount = 0;
                BufferList.SheetErrorCount = 0;
                BufferList.LastInputTxt = "";
                BufferList.lastTime = DateTime.Now;
                Share.Log("ItemHold 挂单", true);
                // Only sale and exchange modes may hold. The refusal is thrown as ExceptionInfo
                // and is shown by the catch below only when its IsShow flag is set.
                if (!TempRetail.Sellwaystr.Equals("销售") && !TempRetail.Sellwaystr.Equals("换货"))
                {
                    throw new ExceptionInfo("非销售和换货模式下,挂单不能使用。");
                }

                // The same call toggles. An empty list recalls a held sheet through
                // LoadHoldedRetail without a grant. A list with lines needs the hold grant and is
                // stored by SaveHoldedRetail. vsc receives the user id and name with the matching
                // label in each case.
                if (leftList1.ItemListPanel.Controls.Count == 0)
                {
                    LoadHoldedRetail();
                    MainMenuForm.vsc.Show(User.userId + "#" + User.userName + "#挂单", "Func");
                }
                else
                {
                    string commisionOper = string.Empty;
                    //如果是无效授权，则不允许挂单
                    if (!FuncGrant(OperGrant.挂单, ref commisionOper))
                    {
                        return;
                    }
                    SaveHoldedRetail();
                    MainMenuForm.vsc.Show(User.userId + "#" + User.userName + "#取单", "Func");
                }

                // This runs after either branch, but it is skipped when the refusal is thrown or
                // the grant fails.
                ShowItemCommendPicture2.Exec(leftList1);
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
        /// 银联跟多功能窗口
        /// </summary>
        public void UnionPayFunc()
        {
            // System_UnionPayType "0" turns the feature off. Any other value opens the bank card
            // function window with empty arguments, logged before and after.
            if (MainMenuForm.System_UnionPayType == "0")
            {
                return;
            }
            Share.Log("银联跟多功能窗口", true);
            UnionPayAgent.UnionPayFunc("", "", "");
            Share.Log("银联跟多功能窗口结束", true);
        }

        /// <summary>
        /// 钱箱功能
        /// </summary>
        public void OpenBox()
        {
            // The drawer opens only after the grant succeeds. When Retail_OpenMoneyBox_WithPwd is
            // "1", it also needs the operator password dialog to return OK; a cancelled password
            // dialog ends without a message.
            string commisionOper = "";
            bool granted = false;

            //如果是无效授权，则不允许开钱箱
            granted = FuncGrant(OperGrant.打开钱箱, ref commisionOper);
            if (!granted)
            {
                MessageHelper.ShowInfo(string.Format("{0}授权取消", CNEnum.GetEnumDescription(OperGrant.打开钱箱)));
                return;
            }

            if (BufferList.GetSysSettingById("Retail_OpenMoneyBox_WithPwd").Value == "1")
            {
                //弹出要求一次验证密码
                Share.Log("OpenBox 手动打开钱箱输入密码", true);
                FrmOperPwd f = new FrmOperPwd();
                if (f.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }

            // This uses a non-short-circuit OR. Because granted is already true when execution gets
            // here, this branch always runs and the CashVerification path is unreachable.
            if ((!string.IsNullOrEmpty(commisionOper)) |  granted)
            {
                Share.Log("OpenBox 手动打开钱箱", true);
                // Each manual opening is written to the user log with the OpenBox function name,
                // the operator id and the POS id.
                OpenMoneyBox();
                UserLogBll itemLogBll = new UserLogBll();
                itemLogBll.InsertItemOpenBox(RetailFun.OpenBox.ToString(), User.oper.Id, User.posId);
            }
            else
            {
                CashVerification f = new CashVerification();
                if (f.ShowDialog() == DialogResult.OK)
                {
                    Share.Log("OpenBox 手动打开钱箱", true);
                    OpenMoneyBox();
                    UserLogBll itemLogBll = new UserLogBll();
                    itemLogBll.InsertItemOpenBox(RetailFun.OpenBox.ToString(), User.oper.Id, User.posId);
                }
            }
        }
        /// <summary>
        /// 小票重打功能
        /// </summary>
        public void RetailPrint()
        {
            // A failed grant is reported with the enum description of the reprint grant and ends
            // the call.
            string commisionOper = string.Empty;
            //如果是无效授权，则不允许小票重打
            if (!FuncGrant(OperGrant.小票重打, ref commisionOper))
            {
                MessageHelper.ShowInfo(string.Format("{0}授权取消", CNEnum.GetEnumDescription(OperGrant.小票重打)));
                return;
            }
            // QuerySheet supplies the sheet id, a date string, the sheet type and whether an
            // invoice was asked for. The date string is used verbatim in the folder name, so it
            // must match the name under which the file was written.
            QuerySheet f = new QuerySheet(true, "", true);
            if (f.ShowDialog() == DialogResult.OK)
            {
                string sheetid = f.retailId;
                string dt = f.retailDate;
                string sheettype = f.sheetType;
                bool invoicePrint = f.InvoicePrint;

                string xmlFile = string.Empty;
                // Invoice printing works only on retail sheet files. A missing file is first
                // rebuilt from the server, and the page memo seeds the header dialog. Line breaks
                // are stripped from the header before InvoicePrint, and cancelling the header ends
                // without printing or logging.
                if (invoicePrint)
                {
                    xmlFile = Path.Combine(Application.StartupPath, "print", "Retail", "Retail" + dt, sheetid + ".xml");
                    if (!System.IO.File.Exists(xmlFile))
                    {
                        CreateRetailXmlById(sheetid);
                    }
                    Retail r = XmlUtil.Deserialize(typeof(Retail), System.IO.File.ReadAllText(xmlFile)) as Retail;
                    SetHeaderForm f2 = new SetHeaderForm(retailPageBase.memoStr);
                    DialogResult res = f2.ShowDialog();
                    string headerText = string.Empty;
                    if (res == DialogResult.OK)
                    {
                        headerText = f2.HeaderStr.Replace("\r", "").Replace("\n", "");
                        InvoicePrint(r, headerText);

                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    //小票
                    if (sheettype == "1")
                    {
                        // Type "1" is a retail receipt. A missing file is rebuilt from the server,
                        // then RetailXmlToEntry is given the sheet together with its own member.
                        xmlFile = Path.Combine(Application.StartupPath, "print", "Retail", "Retail" + dt, sheetid + ".xml");
                        if (!System.IO.File.Exists(xmlFile))
                        {
                            CreateRetailXmlById(sheetid);
                        }
                        Retail r = XmlUtil.Deserialize(typeof(Retail), System.IO.File.ReadAllText(xmlFile)) as Retail;
                        new VELTELIX.print.PosPrint().RetailXmlToEntry(r, r.vip, false, false, true);
                    }
                    else if (sheettype == "2")
                    {
                        // Type "2" is a member recharge slip. There is no server fallback, so a
                        // missing file ends with a message. Recharge scheme entries are loaded
                        // only when the slip names a scheme; otherwise an empty list is passed.
                        xmlFile = Path.Combine(Application.StartupPath, "print", "vipDeposit", "Recharge" + dt, sheetid + ".xml");
                        if (!System.IO.File.Exists(xmlFile))
                        {
                            MessageHelper.ShowInfo("单据信息不存在。");
                            return;
                        }
                        VipRecharge vr = XmlUtil.Deserialize(typeof(VipRecharge), System.IO.File.ReadAllText(xmlFile)) as VipRecharge;
                        List<RechargeSchemeManage> recharges = new List<RechargeSchemeManage>();
                        if (vr.RechargeSchemeId != null && vr.RechargeSchemeId.Length > 0)
                        {
                            RechargeSchemeManageDao rechargeSchemeManageDao = new RechargeSchemeManageDao();
                            recharges = rechargeSchemeManageDao.GetRechargeSchemeEntryList(vr.RechargeSchemeId, User.posBranchId);
                        }
                        new VELTELIX.print.PosPrint().VipCardDepositXmlToEntry(vr.vip, vr, vr.retailPay, true, false, recharges, vr.PrintGift);
                    }
                    else if (sheettype == "3")
                    {
                        // Type "3" reads an online order file from the RetailIndent folder and,
                        // like type "2", ends with a message when the file is missing.
                        xmlFile = Path.Combine(Application.StartupPath, "print", "RetailIndent", "RetailIndent" + dt, sheetid + ".xml");
                        if (!System.IO.File.Exists(xmlFile))
                        {
                            MessageHelper.ShowInfo("单据信息不存在。");
                            return;
                        }
                        OnLineRetailIndent retail = XmlUtil.Deserialize(typeof(OnLineRetailIndent), System.IO.File.ReadAllText(xmlFile)) as OnLineRetailIndent;
                        DataTable dtPay = new DataTable();
                        // Payment rows are fetched by the order's voucher id only when online and
                        // the order amount is above zero. Otherwise an empty table is passed to
                        // the print step.
                        if (MainMenuForm.isInternet && retail.OrderAmt > 0)
                        {
                            string orderId = retail.VoucherId;
                            dtPay = new PaymentClient().GetRetailPayEntity(orderId);
                        }
                        new VELTELIX.print.PosPrint().RetailIndentEntryToXml(retail, null, dtPay, true);
                    }

                    // isPosPrint is forced true for this print run and put back afterwards, so the
                    // global flag keeps its earlier value. A sheet type other than "1" to "3"
                    // reaches this step with nothing prepared above.
                    bool flag_Cash_PosPrint = BufferList.isPosPrint;
                    BufferList.isPosPrint = true;
                    VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                    BufferList.isPosPrint = flag_Cash_PosPrint;

                    Share.Log("重打印小票号：" + sheetid + " (RetailPrint)", true);
                }
            }
        }
        /// <summary>
        /// Rebuilds a retail sheet from the server copy. Header, entry and payment fields are
        /// copied with numeric conversions, and the customer and member details are added. The
        /// result is serialized to print/Retail/Retail{OperDate as yyyyMMdd}/{Id}.xml.
        /// </summary>
        private void CreateRetailXmlById(string id)
        {
            RetailBLL rbll = new RetailBLL();
            Retail retail = new Retail();
            VipBLL vipBLL = new VipBLL();
            // When the server returns no sheet, all copying in the block below is skipped. The
            // lists set after the block are still created.
            var serverRetail = new RetailClient().GetRetailEntityById(id);
            if (serverRetail != null)
            {
                retail.Id = serverRetail.Id;
                retail.Type = serverRetail.Type;
                retail.BranchId = serverRetail.BranchId;
                retail.SellWay = serverRetail.SellWay;
                retail.VoucherId = serverRetail.VoucherId;
                retail.Amount = serverRetail.Amount;
                retail.SheetIntegralAmt = serverRetail.SheetIntegralAmt;
                retail.EarnedReward = serverRetail.EarnedReward;
                retail.CrmReceiptNo = serverRetail.CrmReceiptNo;
                retail.TicketChangedFlag = serverRetail.TicketChangedFlag;
                retail.ShiftId = serverRetail.ShiftId;
                retail.BusinessDate = serverRetail.BusinessDate;
                retail.VipId = serverRetail.VipId;
                retail.PosId = serverRetail.PosId;
                retail.OperId = serverRetail.OperId;
                retail.OperDate = serverRetail.OperDate;
                retail.OperBranchId = serverRetail.OperBranchId;
                retail.Memo = serverRetail.Memo;
                retail.TransFlag = serverRetail.TransFlag;
                // A null IntegralFlow becomes 0, and the same value is copied to printIntegral for
                // the printed copy.
                retail.IntegralFlow = serverRetail.IntegralFlow ?? 0;
                retail.printIntegral = retail.IntegralFlow;
                retail.UniquenessStr = serverRetail.UniquenessStr;
                retail.DutyTime = serverRetail.DutyTime;
                // The entry, payment and customer objects are created before filling, so an empty
                // or missing server list still yields an empty list in the file.
                retail.RetailEntryList = new List<RetailEntry>();
                if (serverRetail.Details != null && serverRetail.Details.Count > 0)
                {
                    foreach (var detail in serverRetail.Details)
                    {
                        RetailEntry entry = new RetailEntry();
                        entry.ActualPrice = detail.ActualPrice;
                        entry.ActualQty = detail.ActualQty;
                        entry.PrintActualQty = BaseUtil.VarToStr(detail.PrintActualQty);
                        entry.AssistantId = detail.AssistantId;
                        entry.CommissionAmt = BaseUtil.VarToFloat(detail.CommissionAmt);
                        entry.FlowId = BaseUtil.VarToFloat(detail.FlowId);
                        entry.ItemId = detail.ItemId;
                        entry.Memo = detail.Memo;
                        entry.OriginalPrice = detail.OriginalPrice;
                        entry.PromotionFlag = detail.PromotionFlag;
                        entry.PromotionSheet = detail.PromotionSheet;
                        entry.Sequence = detail.Sequence;
                        entry.SheetId = detail.SheetId;
                        entry.SubAmt = detail.SubAmt;
                        entry.TaxRate = BaseUtil.VarToFloat(detail.TaxRate);
                        entry.ItemName = detail.ItemName;
                        entry.BarCode = detail.Barcode;
                        entry.SubName = detail.SubName;
                        entry.ItemSize = detail.ItemSize;
                        entry.UnitName = detail.UnitName;
                        entry.PickUpType = detail.PickUpType;
                        retail.RetailEntryList.Add(entry);
                    }
                }
                retail.RetailPayList = new List<RetailPay>();
                if (serverRetail.RetailPayDetails != null && serverRetail.RetailPayDetails.Count > 0)
                {
                    foreach (var payDetail in serverRetail.RetailPayDetails)
                    {
                        RetailPay pay = new RetailPay();
                        pay.CardId = payDetail.CardId;
                        pay.CoinId = payDetail.CoinId;
                        pay.ExchangeRate = BaseUtil.VarToFloat(payDetail.ExchangeRate);
                        pay.FlowId = BaseUtil.VarToFloat(payDetail.FlowId);
                        pay.PayAmt = BaseUtil.VarToFloat(payDetail.PayAmt);
                        pay.PayWay = payDetail.PayWay;
                        pay.SellWay = payDetail.SellWay;
                        pay.Sequence = BaseUtil.VarToInt(payDetail.Sequence);
                        pay.SheetId = payDetail.SheetId;
                        pay.PayPresentAmt = payDetail.PayPresentAmt;
                        pay.ReturnPresentAmt = payDetail.ReturnPresentAmt;
                        pay.PayWayName = payDetail.PayWayName;
                        retail.RetailPayList.Add(pay);
                    }
                }
                retail.RetailCustomer = new RetailCustomer();
                if (serverRetail.RetailCustomer != null)
                {
                    retail.RetailCustomer.ConAddr = serverRetail.RetailCustomer.ConAddr;
                    retail.RetailCustomer.ConMemo = serverRetail.RetailCustomer.ConMemo;
                    retail.RetailCustomer.ConMobile = serverRetail.RetailCustomer.ConMobile;
                    retail.RetailCustomer.Consignee = serverRetail.RetailCustomer.Consignee;
                    retail.RetailCustomer.Id = serverRetail.RetailCustomer.Id;
                    retail.RetailCustomer.SendDate = serverRetail.RetailCustomer.SendDate;
                    retail.RetailCustomer.SheetId = serverRetail.RetailCustomer.SheetId;
                    retail.RetailCustomer.TakeDate = serverRetail.RetailCustomer.TakeDate;
                    retail.RetailCustomer.TakeMemo = serverRetail.RetailCustomer.TakeMemo;
                    retail.RetailCustomer.Taker = serverRetail.RetailCustomer.Taker;
                    retail.RetailCustomer.TakerMobile = serverRetail.RetailCustomer.TakerMobile;
                }
                // The member starts as a placeholder of empty strings and zeros, so a sheet
                // without a member, or a failed lookup, still serializes a vip object. Its fields
                // and the class mode from VipClsBLL are filled only when VipId is set and
                // VipClient returns a record.
                retail.vip = new Vip
                {
                    Id = string.Empty,
                    VipName = string.Empty,
                    VipClsId = string.Empty,
                    BeginDate = string.Empty,
                    EndDate = string.Empty,
                    BranchId = string.Empty,
                    Mobile = string.Empty,
                    TotalConsAmt = 0,
                    TotalIntegral = 0,
                    Integral = 0,
                    Sex = string.Empty,
                    Sn = string.Empty
                };
                if (!string.IsNullOrEmpty(retail.VipId))
                {
                    var vip = new VipClient().GetVipBaseInfo(retail.VipId, User.loginKey);
                    if (vip != null)
                    {
                        retail.vip.Id = vip.Id;
                        retail.vip.VipName = vip.Name;
                        retail.vip.Status =vip.Status;
                        retail.vip.VipClsId = vip.VipClsId;
                        //Card
                        retail.vip.CardFlag = vip.CardFlag;
                        retail.vip.CardType = vip.CardType;
                        retail.vip.CardId = vip.CardId;
                        retail.vip.BeginDate = vip.BeginDate;
                        retail.vip.EndDate = vip.EndDate;
                        retail.vip.BranchId = vip.BranchId;
                        retail.vip.Mobile = vip.Mobile;
                        retail.vip.TotalConsAmt = vip.TotalConsAmt;
                        retail.vip.TotalIntegral = vip.TotalIntegral;
                        retail.vip.Integral = vip.Integral;
                        retail.vip.Sex = vip.Sex;
                        retail.vip.Sn = vip.Sn;
                        retail.vip.userId = vip.UserID;
                        retail.vip.isPwd = vip.isPassWord;
                        retail.vip.Password = vip.Password;
                        VipClsBLL vipClsBLL = new VipClsBLL();
                        retail.vip.VipClsMode = vipClsBLL.Load(retail.vip.VipClsId, false);
                    }
                }
            }
            retail.ShoubeiPayList = new List<ShoubeiQueryInfo>();
            retail.PrintCertificateList = new List<PromotionCertificate>();
            retail.PrintGiftCertificateInfo = new List<PrintGiftInfo>();
            // The folder is Retail plus OperDate in yyyyMMdd form, created when absent, and the
            // file name is the sheet Id. RetailPrint reads the file back right after this call
            // using its own date string, so both must name the same folder.
            DateTime opdate = Convert.ToDateTime(retail.OperDate);
            string folder = Application.StartupPath + "/print/Retail/Retail" + opdate.ToString("yyyyMMdd");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string rs = XmlUtil.Serializer(typeof(Retail), retail);
            System.IO.File.WriteAllText(folder + "/" + retail.Id + ".xml", rs);
        }
        //替换 
        public string ReplaceString(string SourceStr, string Substring)
        {
            string retStr = string.Empty;
            // A template line is split at each ," into parts[0], the comma-separated numbers, and
            // parts[1], the text. te becomes Substring followed by "); and every occurrence of
            // parts[1] in the line is replaced by it. Example: A,20,B,C,D,"old"); with Substring
            // new gives A,20,B,C,D,"new");.
            string[] parts = SourceStr.Split(new string[] { ",\"" }, StringSplitOptions.RemoveEmptyEntries);
            string te = parts[1].Replace(parts[1], Substring + "\");");
            return SourceStr.Replace(parts[1], te);
        }

        public string ReplaceString(string SourceStr, string Substring, decimal rowTop, int rowIndex)
        {
            string retStr = string.Empty;
            // Uses the same split, but the line is rebuilt from its fields. Field 1, the top, is
            // moved down by rowTop for each row index, and fields 0, 2, 3 and 4 are kept. Example:
            // top 20 with rowTop 12 and rowIndex 2 gives 20 + 24 = 44. Only parts[0] and parts[1]
            // are used, so text after a second ," is dropped.
            string[] parts = SourceStr.Split(new string[] { ",\"" }, StringSplitOptions.RemoveEmptyEntries);
            string te = parts[1].Replace(parts[1], Substring + "\");");
            // The numeric part must hold at least five comma-separated fields, or fields[4] throws.
            string[] fields = parts[0].Split(',');
            int topValue = BaseUtil.VarToInt(fields[1].ToString());
            return fields[0] + "," + BaseUtil.VarToStr(topValue + (rowTop * rowIndex)) + "," + fields[2] + "," + fields[3] + "," + fields[4] + ",\"" + te;
        }

        public string ReplaceFoorterItemStr(string SourceStr, string Substring, decimal MaxDetailItemTopValue)
        {
            string retStr = string.Empty;
            // A footer line is kept from starting above the detail rows. Its top becomes the
            // larger of its own top and MaxDetailItemTopValue, and an equal value takes
            // MaxDetailItemTopValue. Example: top 30 with maximum 80 gives 80, and top 120 stays
            // 120. The other fields and the new text are rebuilt as in ReplaceString.
            string[] parts = SourceStr.Split(new string[] { ",\"" }, StringSplitOptions.RemoveEmptyEntries);
            string te = parts[1].Replace(parts[1], Substring + "\");");
            string[] fields = parts[0].Split(',');
            int topValue = BaseUtil.VarToInt(fields[1].ToString());
            string retValue = string.Empty;
            if (topValue > MaxDetailItemTopValue)
            {
                retValue = fields[0] + "," + BaseUtil.VarToStr(topValue) + "," + fields[2] + "," + fields[3] + "," + fields[4] + ",\"" + te;
            }
            else
            {
                retValue = fields[0] + "," + BaseUtil.VarToStr(MaxDetailItemTopValue) + "," + fields[2] + "," + fields[3] + "," + fields[4] + ",\"" + te;
            }
            return retValue;
        }

        public int GetLocalTopValue(string SourceStr)
        {
            // Returns field 1 of the numeric part, the same value the rebuild helpers treat as the
            // top.
            string[] parts = SourceStr.Split(new string[] { ",\"" }, StringSplitOptions.RemoveEmptyEntries);
            string[] fields = parts[0].Split(',');
            return BaseUtil.VarToInt(fields[1].ToString());
        }

        public int GetLocalHeight(string SourceStr)
        {
            // Returns field 4 of the numeric part, which the rebuild helpers copy unchanged. A
            // line with fewer than five numeric fields throws here.
            string[] parts = SourceStr.Split(new string[] { ",\"" }, StringSplitOptions.RemoveEmptyEntries);
            string[] fields = parts[0].Split(',');
            return BaseUtil.VarToInt(fields[4].ToString());
        }
    }
}
