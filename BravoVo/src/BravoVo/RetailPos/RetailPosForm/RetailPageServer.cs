/*
 * Runs the retail page's cashier functions against the controls handed to the constructor: opening
 * the cash drawer, cancelling the whole sheet, rounding a weighed item, assigning assistants,
 * querying items and toggling giveaways. Behaviour is driven by values read through
 * BufferList.GetSysSettingById and by the shared sale mode in TempRetail.Sellwaystr. Methods treat
 * every control in leftList1.ItemListPanel as an ItemSellDetailEntry and act on the first
 * highlighted one as the selected line. Several functions first pass FuncGrant. Whole-sheet cancel
 * and leaving giveaway mode reset the page through LoadRetailPage(null, null, false).
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BravoVo.App_Code;
using JalnoVo;
using DorraVik;
using BravoVo.WCF.Common;
using VelleVel;
using Quanerel.Core;
using System.Collections.Generic;
using CybeLix;
using BravoVo.FuctionForm;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;
using BravoVo.UserControls.RetailPos;
using TalleNia_Controls;
using PelroTor;
namespace BravoVo.RetailPos.RetailPosForm
{
    /// <summary>
    /// 零售页面的服务
    /// </summary>
    public partial class RetailPageServer
    {
        private TextBox InputItemTxt;
        public BravoVo.UserControls.RetailPos.leftList leftList1;
        public RetailFunSelect retailFunSelect1;
        private TableLayoutPanel tabItemMange1;
        private TableLayoutPanel tabItemMange2;
        private BravoVo.UserControls.RetailPos.RetailPayList retailPayList1;
        public RetailPageBase retailPageBase;
        public static string commisionOper;
        /// <summary>
        /// Wraps retailReturnFlag, which starts as "-1"; ItemQuery refuses to run when it is "1"
        /// and Retail_ReturnItem_ByRetailId is "2".
        /// </summary>
        public string RetailReturnFlag
        {
            get { return retailReturnFlag; }
            set { retailReturnFlag = value; }
        }
        private string NoCombine = "1";
        private bool IsGiveawayStock = true;
        private bool IsContinuePromtion = true;
        private string retailReturnFlag = "-1";
        private ItemElePriceStatus[] ComPriceStatus = new ItemElePriceStatus[] { ItemElePriceStatus.U, ItemElePriceStatus.L };
        private bool AllowPresenter = false;

        private bool IsHasPresentItemPromtion = false;
        private int iCount;
        public RetailPageServer(TextBox InputItemTxt, BravoVo.UserControls.RetailPos.leftList leftList1, RetailFunSelect RetailFunSelect1, TableLayoutPanel tabItemMange1, TableLayoutPanel tabItemMange2, BravoVo.UserControls.RetailPos.RetailPayList retailPayList1, RetailPageBase retailPageBase)
        {
            this.InputItemTxt = InputItemTxt;
            this.leftList1 = leftList1;
            this.retailFunSelect1 = RetailFunSelect1;
            this.tabItemMange1 = tabItemMange1;
            this.tabItemMange2 = tabItemMange2;
            this.retailPayList1 = retailPayList1;
            this.retailPageBase = retailPageBase;
            // Each construction writes "RT" into the static SheetInfo.SheetAgent.sheetType, so the
            // value is shared beyond this instance.
            SheetInfo.SheetAgent.sheetType = "RT";
        }


        public static List<OnLineOrder> DeliveryNList;

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public void OpenMoneyBox()
        {
            try
            {
                string strPort = BufferList.GetSysSettingById("Retail_MoneyBox_Port").Value;
                // A port of "NONE" turns the drawer off entirely and returns before the log and
                // risk-control entries.
                if (strPort == "NONE")
                {
                    return;
                }
                // Three mutually exclusive paths are checked in order: a scale that drives the
                // drawer, then Retail_IsUsingCmdPrint "0" for a printer drawer, then the
                // OpenMoneyBox form.
                if (CalculateWeightScale.weightCalculateFactory.IsCashDrawerScale())//辉华二维打开钱箱
                {
                    // The scale is configured with port, baud rate (from Pos_Scale_QxBaudRate) and
                    // command before OpenCashDrawer is called.
                    CalculateWeightScale.weightCalculateFactory.SetCashDrawer(new Dictionary<string, string>() { { "Retail_MoneyBox_Port", strPort }, { "Retail_MoneyBox_BaudRate", BufferList.GetSysSettingById("Pos_Scale_QxBaudRate").Value },
                    { "Retail_MoneyBox_Dictate",BufferList.GetSysSettingById("Retail_MoneyBox_Dictate").Value}});
                    CalculateWeightScale.weightCalculateFactory.OpenCashDrawer("");
                }
                else if (BufferList.GetSysSettingById("Retail_IsUsingCmdPrint").Value == "0")//并口或共享打印机的钱箱
                {
                    csCashBox.CashDrawer.OpenDrawer(BufferList.GetSysSettingById("retailPrinter").Value);
                }
                else
                {
                    OpenMoneyBox openMoneyBox = new OpenMoneyBox();
                    openMoneyBox.Open();
                }
                Share.Log("打开钱箱 (OpenMoneyBox)", true);
                //风控信息收集
                BravoVo.MenuSetting.MainMenuForm.vsc.Show(User.userId + "#" + User.userName + "#开钱箱", "Func");
            }
            catch (Exception ex)
            {
                // Any exception is recorded and swallowed, so a failed open skips the success log
                // and the risk-control entry.
                PriroVex.LogRecorder.AddExceptionRec("RetailPageServer", "OpenMoneyBox", "", "打开钱箱失败", ex, "");
            }
        }
        #region 整单删除
        /// <summary>
        /// 整单删除
        /// </summary>
        public void RetailCancel()
        {
            // The code-entry dialog is shown whenever IsCodeFalg is set, and its result does not
            // stop the cancel.
            if (BravoVo.App_Code.BufferList.IsCodeFalg)
            {
                InputCode inputCode = new InputCode();
                inputCode.ShowDialog();
            }
            // These counters are reset before the permission check, so they are cleared even when
            // permission is refused or the list is empty.
            BravoVo.App_Code.BufferList.SheetItemCount = 0;
            BravoVo.App_Code.BufferList.SheetErrorCount = 0;
            BravoVo.App_Code.BufferList.LastInputTxt = "";
            BravoVo.App_Code.BufferList.lastTime = DateTime.Now;
            string sRufus = string.Empty;
            // FuncGrant may return an authorising user code in sRufus; when it is non-empty, that
            // code and the user's name head the log text.
            if (!FuncGrant(OperGrant.RetailCancel, ref sRufus))
            {
                return;
            }
            // allowRetailCancel carries the daily cancel limit; once it is false, the function
            // stops here.
            if (!BravoVo.App_Code.BufferList.allowRetailCancel)
            {
                MessageHelper.ShowInfo("今天整单取消次数已达上限，不能再使用整单取消。");
                return;
            }
            if (this.leftList1.ItemListPanel.Controls.Count > 0)
            {
                if (MessageHelper.ShowOKReturn("整单取消将清空已录入数据，确定继续？") == DialogResult.Yes)
                {
                    // The sum feeds the log, e.g. lines of 3.50 and 6.00 are logged as "9.50元";
                    // Cast throws if any panel control is not an ItemSellDetailEntry.
                    double dSum = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Sum(a => a.ItemPriceSum);
                    StringBuilder stBuider = new StringBuilder();
                    if (!string.IsNullOrEmpty(sRufus))
                    {
                        stBuider.Append(string.Format("授权用户编码：{0}，名称：{1}；", sRufus, new OperatorBLL().Load(sRufus).Name));
                    }
                    stBuider.Append(string.Format("整单删除:金额合计：{0}", dSum.ToString("f2") + "元；"));
                    foreach (ItemSellDetailEntry dr in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>())
                    {
                        stBuider.Append(string.Format("【商品：{0}，数量：{1}，售价：{2}，小计：{3}】；", dr.ItemName, dr.ItemQuantity, dr.ItemSellprice.ToString("f2") + "元", dr.ItemPriceSum.ToString("f2") + "元"));
                    }
                    // The log text is built and stored from the current lines before
                    // LoadRetailPage, which clears the entered data as the confirmation prompt
                    // warns.
                    new UserLogBll().InsertItemRetailCancelInfo(dSum, RetailFun.RetailCancel.ToString(), User.oper.Id, _SysSetting.DutyTime, User.posId, stBuider.ToString());
                    Share.Log("整单取消 (RetailCancel)", true);
                    //风控信息收集
                    BravoVo.MenuSetting.MainMenuForm.vsc.Show(User.userId + "#" + User.userName + "#整单取消", "Func");
                    // The page reload comes first, then the recommendation picture and customer
                    // display refresh against the emptied list.
                    LoadRetailPage(null, null, false);
                    ShowItemCommendPicture2.Exec(leftList1);
                    ClearFroeFoceVip();
                }
            }
            else
            {
                MessageHelper.ShowInfo("没有需要整单取消的数据。");
            }
        }
        #endregion

        public void ItemCZ()
        {
            // Rounding is only available when Is_Open_Intege_Flag is "1".
            if (BufferList.GetSysSettingById("Is_Open_Intege_Flag").Value != "1")
            {
                MessageHelper.ShowInfo("未开启凑整功能。");
                return;
            }
            string iType = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            // The empty branch lets the method continue only when the scale type is neither in
            // listWeightScaleType nor "0"; those types are refused.
            if (!(retailPageBase.retailLogo1.headerBalance1.listWeightScaleType.Contains(iType) || iType == "0"))//countweight类型和复式秤不走
            {
            }
            else
            {
                MessageHelper.ShowInfo("当前秤不支持凑整。");
                return;
            }
            // Only the first highlighted line is used as the target.
            var dList = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHighLight).ToList();
            // sumKg totals the quantity of every weighed line (ValuationFlag "1"), e.g. lines of
            // 0.5 and 1.2 give 1.7, and is passed to the dialog with the current promotion total.
            double sumKg = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ValuationFlag == "1").Sum(a => a.ItemQuantity);
            // The first highlighted line must be weighed; an empty selection also falls to the
            // message.
            if (dList.Count > 0 && dList.First().ValuationFlag == "1")
            {
                {
                    Item_CZ item_cz = new Item_CZ(dList.First(), retailPageBase.retailLogo1.headerBalance1.SumPromotionPrice.ToString(), retailPageBase, leftList1, sumKg);
                    item_cz.ShowDialog();
                    ShowItemCommendPicture2.Exec(leftList1);
                }
            }
            else
            {
                MessageHelper.ShowInfo("请选择生鲜商品。");
            }
            // The log entry is written after the dialog or after the selection message, but not
            // after the two earlier returns.
            Share.Log("ItemCZ 凑整", true);
        }

        public void SetAssistant()
        {
            Share.Log("设置营业员 (SetAssistant)", true);
            try
            {
                if (leftList1.ItemListPanel.Controls.Count == 0)
                {
                    // ExceptionInfo thrown here is caught at the end of the method and shown only
                    // when IsShow is set.
                    throw new ExceptionInfo("请先选择商品。");
                }
                List<JalnoVo.Assistant> listAssistant = new List<Assistant>();
                // A "无" entry with an empty Id is placed first so a line can be given no
                // assistant.
                listAssistant.Add(new Assistant() { Id = "", Name = "无", Status = "1" });
                List<JalnoVo.Assistant> list = new TranstypeInfoBLL().LoadAll(User.posBranchId);
                listAssistant.AddRange(list);
                // The check uses the loaded list, because the combined list always holds the "无"
                // entry.
                if (list.Count == 0)
                {
                    throw new ExceptionInfo("本机构没有可用的营业员信息。");
                }

                // The dialog receives all lines, not just the highlighted one.
                AssistantSets assistantSets = new AssistantSets(leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList(), listAssistant);
                assistantSets.ShowDialog();

            }
            catch (ExceptionInfo ex) { if (ex.IsShow) { MessageHelper.ShowInfo(ex.Info); } }
        }
        /// <summary>
        /// 商品查询
        /// </summary>
        public void ItemQuery()
        {
            // Querying is blocked in return mode when Retail_ReturnItem_ByRetailId is "1", or when
            // that setting is "2" and retailReturnFlag is "1".
            if ((TempRetail.Sellwaystr.Equals("退货") && BravoVo.App_Code.BufferList.GetSysSettingById("Retail_ReturnItem_ByRetailId").Value == "1") || ((BravoVo.App_Code.BufferList.GetSysSettingById("Retail_ReturnItem_ByRetailId").Value == "2") && (this.retailReturnFlag == "1")))
            {
                return;
            }
            QueryItem queryItem = new QueryItem("RetailPos", null, null, 0, null, "");
            if (queryItem.ShowDialog() == DialogResult.OK)
            {
                foreach (Item item in queryItem.SelectItemList)
                {
                    Share.Log("查询当前商品：" + item.Id + " (ItemQuery)", true);
                    // Each selected item goes through AddItemToList with its barcode and Id, one
                    // call per item in selection order.
                    AddItemToList(item.BarCode, false, "", true, item.Id, false, 0, false, false, false, null, false);
                }
            }
        }

        public void ItemPresent()
        {
            try
            {
                string sRufus = string.Empty;
                // Both entering or leaving giveaway mode and flagging a line need the ItemPresent
                // permission.
                if (!FuncGrant(OperGrant.ItemPresent, ref sRufus))
                {
                    return;
                }
                // In giveaway mode the button confirms a return to sales, and LoadRetailPage
                // resets the page.
                if (TempRetail.Sellwaystr.Equals("赠送"))
                {
                    //退出赠送
                    if (MessageHelper.ShowOKReturn("确定回到销售模式？") == DialogResult.No)
                    {
                        return;
                    }
                    Share.Log("退出赠送模式", true);
                    BravoVo.WCF.Common.ServiceOpertion.UploadPosOpertion(OpertionType.点击功能按钮, "退出赠送模式", OpertionPattern.二级功能);

                    LoadRetailPage(null, null, false);
                }
                else
                {
                    if (leftList1.ItemListPanel.Controls.Count > 0)
                    {
                        //标记赠送
                        List<ItemSellDetailEntry> dr = leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.IsHighLight).ToList();
                        // In exchange mode a negative quantity marks a returned item, which must
                        // not be edited.
                        if (TempRetail.Sellwaystr == "换货" && dr.First().ItemQuantity < 0)
                        {
                            throw new ExceptionInfo("换货模式下,退货商品不能修改删除。");
                        }
                        // The item is reloaded for the till's branch to read POSPresentFlag and
                        // RetailSetPriceFlag; a flag of "0" forbids giveaways.
                        Item item = new ItemBLL().SelectItem(User.posBranchId, dr.First().ItemId, "", true, "", "", false,false).First();
                        if (item.POSPresentFlag != null && (item.POSPresentFlag.Equals("0")))
                        {
                            throw new ExceptionInfo(String.Format("[{0}]不允许赠送。", dr.First().ItemName));
                        }
                        // Undoing a giveaway on an item needing manual pricing takes the price
                        // from the dialog, e.g. 12.5 for quantity 2 gives a total of 25, with
                        // status A. The method returns without repricing, and cancelling the
                        // dialog leaves the line as a giveaway.
                        if (dr.First().PresentFlag == "1" && item.RetailSetPriceFlag == "1")
                        {
                            InputRetailPrice inputForm = new InputRetailPrice();
                            if (inputForm.ShowDialog() == DialogResult.OK)
                            {
                                dr.First().ItemPriceStatus = ItemElePriceStatus.A;
                                dr.First().PresentFlag = "0";
                                dr.First().ItemSellprice = Convert.ToDouble(inputForm.InputValue);
                                dr.First().ItemPriceSum = dr.First().ItemSellprice * dr.First().ItemQuantity;//同时更改小计
                            }
                            return;
                        }
                        else if (dr.First().PresentFlag == "1")
                        {
                            // Status N marks the line to be repriced by the UpdateItemPrice call
                            // below.
                            dr.First().ItemPriceStatus = ItemElePriceStatus.N;
                            dr.First().PresentFlag = "0";
                        }
                        else
                        {
                            // Marking as giveaway sets price and total to zero and price status D;
                            // undoing sets status N, which the recalculation below reprices.
                            dr.First().ItemSellprice = 0;
                            dr.First().ItemPriceStatus = ItemElePriceStatus.D;
                            dr.First().ItemPriceSum = 0;
                            dr.First().PresentFlag = "1";
                        }
                        // An undone giveaway, or a non-zero count meaning the item is in a promotion,
                        // has the whole line priced again; otherwise only the list totals are summed again.
                        if (dr.First().PresentFlag == "0" || leftList1.GetItemCXcount(dr.First().ItemId, dr.First().ItemBarcode, dr.First().ItemQuantity) != 0)
                        {
                            //在促销活动范围内，才重新走一遍商品录入的流程，以便重新判断促销
                            leftList1.UpdateItemPrice(item.Id, dr.First().ItemBarcode, dr.First().ItemQuantity, retailPageBase.vipMain, dr.First().IsItemBarodeUnit, false,true);
                        }
                        else
                        {
                            //否则只要求在界面上重新计算
                            leftList1.SumItemListAmt();
                        }

                        ShowItemCommendPicture2.Exec(leftList1);
                    }
                    else
                    {
                        //空白的时候变成赠送模式
                        if (MessageHelper.ShowOKReturn("确定进入赠送模式？") == DialogResult.No)
                        {
                            return;
                        }
                        // With an empty list the button switches the whole sale to giveaway mode
                        // and sets background "4".
                        TempRetail.Sellwaystr = "赠送";
                        leftList1.SetRetailBackgroundImage("4");
                        Share.Log("进入赠送模式", true);
                        BravoVo.WCF.Common.ServiceOpertion.UploadPosOpertion(OpertionType.点击功能按钮, "进入赠送模式", OpertionPattern.二级功能);
                    }
                }
            }
            catch (ExceptionInfo ex) { if (ex.IsShow) { MessageHelper.ShowInfo(ex.Info); } }
        }
    }
}
