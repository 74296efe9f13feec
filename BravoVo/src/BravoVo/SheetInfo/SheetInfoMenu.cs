/*
 * Shows a menu of business-sheet labels and opens the matching sheet as a modal dialog when a
 * label is clicked or Enter is pressed. On load it reads the current operator's grant string and
 * keeps the part from offset 33 on. EnterEvent checks one character of that part at a fixed offset
 * for each sheet, and "0" refuses access. ProcessCmdKey sends Esc to close, Enter to EnterEvent
 * and the arrow keys to GetCurrentPannlNum. GetCurrentPannlNum moves focus by index arithmetic
 * over flowLayoutPanel1.Controls, and GetCurrentPanel keeps the highlight colour on the focused
 * label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.App_Code;
using DorraVik;
using BravoVo.FuctionForm;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public partial class SheetInfoMenu : Pageborder
    {
        int currentNum = 0;
        string operatorGrant = "";//从库里取后拼接的字符串
        /// <summary>
        /// EnterEvent reads single characters of this string at fixed offsets. "0" means the
        /// permission is denied, and any other character lets the sheet open.
        /// </summary>
        string SheetGrantall = "";//库里取出长度：经过substring之后的操作员对于权限的集合

        public SheetInfoMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The clear-out label is removed before anything else runs. Every label after it in
        /// flowLayoutPanel1.Controls moves down one index, and that changes arrow navigation for
        /// non-"E" versions.
        /// </summary>
        private void SheetInfoMenu_Load(object sender, EventArgs e)
        {
            //零售客户端 会员营销
            if( BravoVo.App_Code._SysSetting.VersionType!="E")
            {
                //不是企业版本  都要删掉企业版才有的权限
                flowLayoutPanel1.Controls.Remove(lb_ClearOutStocktaking);//删除掉 该权限
            }
            // CashierGrant must be at least 33 characters long, or Substring throws
            // ArgumentOutOfRangeException. After the cut, character 33 of the full string becomes
            // offset 0 of SheetGrantall.
            operatorGrant = new OperatorBLL().Load(User.userId).CashierGrant;
            SheetGrantall = operatorGrant.Substring(33);
            // Gives the first label focus, so the arrow keys and Enter have a focused label to
            // start from. Its designer BackColor already matches the highlight colour, so it also
            // looks selected.
            lb_EnquiryRequest.Select();
        }
        //把当前的lable光标移过去
        void GetCurrentPanel(Label lab)
        {
            // Clears the highlight on every child. The cast assumes the panel holds only labels,
            // which is true of everything the designer adds to it.
            foreach(var item in flowLayoutPanel1.Controls)
            {
                Label label = item as Label;
                label.BackColor = Color.Transparent;
            }
            // This is the same colour the designer gives lb_EnquiryRequest, so the first highlight
            // and later ones look alike.
            lab.BackColor =Color.FromArgb(255,219, 238, 255);
            // Navigation and EnterEvent find the current item through Focused, so focus has to
            // move together with the highlight.
            lab.Select();
        }
        //按键盘的四个方向键进行左右上下移动
        void GetCurrentPannlNum(Keys keyData)
        {
            //1.获取集合数量
            int flupanelCount = flowLayoutPanel1.Controls.Count;
            int flupanelW = flowLayoutPanel1.Width;
            int flupanelH = flowLayoutPanel1.Height;
            //获取单行单独单行显示个数：
            int flupanelEveryNum = BaseUtil.VarToInt(Math.Floor(BaseUtil.VarToFloat(flupanelW/128)));//给头上的显示框只显示1行最多点个数
           // flupanelEveryNum is the number of labels per row, found by integer division. With the
           // 538-pixel panel it is 538/128 = 4, which matches the four label columns at x = 3,
           // 137, 271 and 405.
           switch(keyData)
            {
                // Up subtracts one row width from the index. For example, lb_TransferIn at index 5
                // goes to index 1, lb_DeliveryReceiving. In the top row the result is negative,
                // and focus stays where it is.
                case Keys.Up:
                    foreach(var item in flowLayoutPanel1.Controls)
                    {
                        Label label = item as Label;
                        if(label.Focused)
                        {
                            int k = flowLayoutPanel1.Controls.IndexOf(label);
                            k -= flupanelEveryNum;
                            if(k>=0&&k<flowLayoutPanel1.Controls.Count)
                            {
                                Label labItemPre = flowLayoutPanel1.Controls[k] as Label;
                                GetCurrentPanel(labItemPre);
                            }
                            // The focused label has been handled, so the loop stops.
                            break;
                        }
                    }
                    break;
                // Down adds one row width. lb_TransferRequest at index 12 goes to 16, which is
                // lb_sz in the "E" version with 17 labels. With 16 labels, after the clear-out
                // label is removed, 16 is out of range and nothing moves.
                case Keys.Down:
                    foreach(var item in flowLayoutPanel1.Controls)
                    {
                        Label label = item as Label;
                        if(label.Focused)
                        {
                            int k = flowLayoutPanel1.Controls.IndexOf(label);
                            k += flupanelEveryNum;
                            if(k>=0&&k<flowLayoutPanel1.Controls.Count)
                            {
                                Label labItemPre = flowLayoutPanel1.Controls[k] as Label;
                                GetCurrentPanel(labItemPre);
                            }
                            break;
                        }
                    }
                    break;
                // Left wraps around, so index 0 moves to the last label in the panel.
                case Keys.Left:
                    foreach (var item in flowLayoutPanel1.Controls)
                    {
                        Label label = item as Label;
                        if (label.Focused)
                        {
                            int k = flowLayoutPanel1.Controls.IndexOf(label);
                            if (k == 0)
                            {
                                k = flowLayoutPanel1.Controls.Count;
                            }
                            Label labItemPre = flowLayoutPanel1.Controls[k - 1] as Label;
                            GetCurrentPanel(labItemPre);
                            break;
                        }
                    }
                    break;
                // Right wraps around too, so the last label moves to index 0.
                case Keys.Right:
                    foreach (var item in flowLayoutPanel1.Controls)
                    {
                        Label label = item as Label;
                        if (label.Focused)
                        {
                            int k = flowLayoutPanel1.Controls.IndexOf(label);
                            if (k == flowLayoutPanel1.Controls.Count-1)
                            {
                                k =-1;
                            }
                            Label labItemPre = flowLayoutPanel1.Controls[k + 1] as Label;
                            GetCurrentPanel(labItemPre);
                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Only key-down messages (WM_KEYDOWN and WM_SYSKEYDOWN) are acted on. Every key is still
        /// passed to the base class, and its result is returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        // Esc closes the form through the same handler as the exit button.
                        this.btn_close_Click(null, null);
                        break;
                    case Keys.Enter:
                        // Enter passes no sender, so EnterEvent uses whichever label has focus.
                        this.EnterEvent();
                        break;
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.Left:
                    case Keys.Right:
                        GetCurrentPannlNum(keyData);
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// 单据菜单上的单据双击或单击
        /// </summary>
        private void ClickAndEnter(object sender, EventArgs e)
        {
            // The sender is the clicked label, so EnterEvent opens that label's sheet without
            // looking at focus.
            if (sender != null)
            {
                this.EnterEvent(sender);
            }
        }
        /// <summary>
        /// Works out the target label, either from the sender or from the focused child, then picks
        /// the sheet by the label's Name. The case strings must match the Name values set in the
        /// designer.
        /// </summary>
        private void EnterEvent(object sender = null)
        {
            // If nothing is focused, this fresh Label stays in place. It matches no case name, so
            // no sheet opens.
            Label labName = new Label();
            if (sender != null)
            {
                labName = sender as Label;
            }
            else
            {
                foreach (var item in this.flowLayoutPanel1.Controls)
                {
                    Label label = item as Label;
                    if (label.Focused)
                    {
                        labName = label;
                    }
                }
            }
            // labName is null only when a sender was given that is not a Label.
            if (labName == null)
            {
                return ;
            }
            switch (labName.Name)
            {
                // Uses offset 0. Each later case reads its own offset: 1 to 7, then 9 to 12, 25
                // and 26. Offset 8 is not read anywhere in this menu.
                case "lb_EnquiryRequest":
                    #region 要货申请单
                    //校验权限
                    if(SheetGrantall.Substring(0,1)=="0")
                    {
                        MessageHelper.ShowInfo("您没有做要货申请单的权限。");
                        return;
                    }
                Sheet_EnquiryRequestInfo sheetInfo = new Sheet_EnquiryRequestInfo();
                // ShowDialog blocks, so the HQ switch below runs only after the request sheet is
                // closed.
                sheetInfo.ShowDialog();
                    //必须退出这2个界面才 执行切换
                    if (BravoVo.Common.EvtatixCommon.IsUseHQEvtatix)
                    {
                        try
                        {
                            // The flag is cleared before the calls, so if UnInit or LoginEvtatix
                            // throws, the failure is only logged and the switch is not attempted
                            // again on a later close. This runs only after ShowDialog returns,
                            // that is, after the request sheet has been closed.
                            BravoVo.Common.EvtatixCommon.IsUseHQEvtatix = false;
                            //1.登出原来的总部享钱用户
                            if (!User.Retail_OpenYs)
                            {
                                //总部退出
                                int rtn = EvtatixPayBLL.UnInit();
                            }
                            else
                            {
                                //总部退出
                                int rtn = EvtatixPayBLL_YS.UnInit();
                            }
                            //2.开启现在的门店享钱活动
                            BravoVo.Common.EvtatixCommon.LoginEvtatix(true);
                            // This success log is written only if both the uninit step and
                            // LoginEvtatix return without throwing.
                            Share.Log("退出单据切换总部享钱信息到门店享钱信息", true);
                        }
                        catch (Exception ex)
                        {
                            Share.Log("退出单据切换总部享钱信息到门店享钱信息:" + ex.Message, true);
                        }
                    }
                    break;
                #endregion
                case "lb_DeliveryReceiving":
                    #region 配送收货单
                    if (SheetGrantall.Substring(1, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做配送收货单的权限。");
                        return;
                    }
                Sheet_DeliveryReceivingInfo DeliveryReceivingInfoNew = new Sheet_DeliveryReceivingInfo();

                // Each sheet's leftItemList1 option is set after construction and before
                // ShowDialog, so it is in place when the dialog appears.
                DeliveryReceivingInfoNew.leftItemList1.SupportItemBarcodeUnit = true;//先继续用老的
                DeliveryReceivingInfoNew.ShowDialog();
                break;
                #endregion
                case "lb_DeliveryReturning":
                #region 配货退货单
                if (SheetGrantall.Substring(2, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做配退单的权限。");
                        return;
                    }
                Sheet_DeliveryReturningInfo sheetInfo2New = new Sheet_DeliveryReturningInfo();
                sheetInfo2New.leftItemList1.SupportItemBarcodeUnit = true;//先继续用老的
                sheetInfo2New.ShowDialog();
                break;
                #endregion
                case "lb_PriceAdjust":
                    #region 调价单
                    if (SheetGrantall.Substring(3, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调价单的权限。");
                        return;
                    }
                Sheet_PriceAdjustInfoNew sheetInfo3 = new Sheet_PriceAdjustInfoNew();
                    sheetInfo3.ShowDialog();
                break; 
                #endregion
                case "lb_TransferOut":
                #region 调拨出库单
                if (SheetGrantall.Substring(4, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨出库单的权限。");
                        return;
                    }
                Sheet_TransferOutInfo sheetInfo4New = new Sheet_TransferOutInfo();

                sheetInfo4New.leftItemList1.SupportItemBarcodeUnit = true;//先继续用老的
                sheetInfo4New.ShowDialog();
                break;
                #endregion
                case "lb_TransferIn":
                #region 调拨入库单
                if (SheetGrantall.Substring(5, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨入库单的权限。");
                        return;
                    }
                Sheet_TransferInInfo sheetInfo5New = new Sheet_TransferInInfo();

                sheetInfo5New.leftItemList1.SupportItemBarcodeUnit = true;//先继续用老的
                sheetInfo5New.ShowDialog();
                break;
                #endregion
                case "lb_StockAdjust":
                #region 报损/领用单
                if (SheetGrantall.Substring(6, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做报损/领用单的权限。");
                        return;
                    }
                Sheet_StockAdjustInfo sheetInfo6 = new Sheet_StockAdjustInfo();
                sheetInfo6.ShowDialog();
                break; 
                #endregion
                case "lb_SockTaking":
                #region 盘点录入单
                if (SheetGrantall.Substring(7, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做盘点录入单的权限。");
                        return;
                    }
                Sheet_SockTakingInfo sheetInfo7New = new Sheet_SockTakingInfo();

                sheetInfo7New.leftItemList1.SupportItemBarcodeUnit = true;//先继续用老的
                sheetInfo7New.ShowDialog();
                break;
                #endregion
                case "lb_BriefStocktaking":
                #region 今日快速盘点
                // Quick stocktaking uses offset 9, not 8.
                if (SheetGrantall.Substring(9, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做快速盘点单的权限。");
                        return;
                    }
                Sheet_BriefStocktakingInfo sheetInfobutktakingNew = new Sheet_BriefStocktakingInfo();

                sheetInfobutktakingNew.leftItemList1.SupportItemBarcodeUnit = true;//先继续用老的
                sheetInfobutktakingNew.ShowDialog();
                break;
                #endregion
                case "lb_SupplierDeliveryReceiving":
                #region 供应商配送收货 采购
                if (SheetGrantall.Substring(10, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做采购收货的权限。");
                        return;
                    }
                Sheet_SupplierDeliveryReceivingInfo sheetInfoSpdrNew = new Sheet_SupplierDeliveryReceivingInfo();

                sheetInfoSpdrNew.leftItemList1.SupportItemBarcodeUnit = true;//先继续用老的
                sheetInfoSpdrNew.ShowDialog();
                break;
                #endregion
                case "lb_SupplierDeliveryReturning":
                #region 供应商配送退货
                if (SheetGrantall.Substring(11, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做采购退货的权限。");
                        return;
                    }
                Sheet_SupplierDeliveryReturningInfo sheetInfoSpdtNew = new Sheet_SupplierDeliveryReturningInfo();

                sheetInfoSpdtNew.leftItemList1.SupportItemBarcodeUnit = true;//先继续用老的
                sheetInfoSpdtNew.ShowDialog();
                break; 
                #endregion
                case "lb_DeliveryReturnRequest":
                #region 配退申请
                // The return request and the transfer request use offsets 25 and 26, unlike the
                // neighbouring cases, which use offsets up to 12.
                if (SheetGrantall.Substring(25, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做配退申请的权限。");
                        return;
                    }
                Sheet_DeliveryReturnRequest sheetInfodrrNew = new Sheet_DeliveryReturnRequest();

                sheetInfodrrNew.leftItemList1.SupportItemBarcodeUnit = true;//先继续用老的
                sheetInfodrrNew.ShowDialog();
                break;
                #endregion
                case "lb_TransferRequest":
                #region 调拨申请
                if (SheetGrantall.Substring(26, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨申请的权限。");
                        return;
                    }
                Sheet_TransferRequest sheetInfotrNew = new Sheet_TransferRequest();

                sheetInfotrNew.leftItemList1.SupportItemBarcodeUnit = true;//先继续用老的
                sheetInfotrNew.ShowDialog();
                break;
                #endregion
                case "lb_BOM":
                #region 加工单（BOM）
                if (SheetGrantall.Substring(12, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做加工的权限。");
                        return;
                    } 
                SheetNoItemBOM sheetNoItemBOMil = new SheetNoItemBOM();
                sheetNoItemBOMil.ShowDialog();
                break;
                #endregion
                case "lb_ClearOutStocktaking":
                #region 清盘点单
                // Unlike the earlier cases, this one checks the length first. If SheetGrantall has
                // 32 characters or fewer, the check is skipped and the sheet opens. This label is
                // only in the panel in the "E" version.
                if (SheetGrantall.Length > 32 && SheetGrantall.Substring(32, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做出清盘点的权限。");
                        return;
                    }
                Sheet_ClearOutStocktakingInfo sheetInfoClearOut = new Sheet_ClearOutStocktakingInfo();
                sheetInfoClearOut.ShowDialog();
                break;
                #endregion
                case "lb_SalesTicket":
                #region 批量销售
                // The offset depends on the version. "E" reads offset 36, and any other version
                // reads 35. A string whose length is not greater than that offset skips the check.
                int s = 36;
                if( BravoVo.App_Code._SysSetting.VersionType!="E")
                {
                    //不是企业版本  都要删掉企业版才有的权限
                    s--;
                }
                if (SheetGrantall.Length > s && SheetGrantall.Substring(s, 1) == "0")
                {
                    MessageHelper.ShowInfo("您没有做批发销售单的权限。");
                    return;
                }
                // A second gate: if the operator flag is "1", the sheet is refused even when the
                // grant character allows it.
                if (User.oper.HideSalesPriceFlag == "1")
                {
                    MessageHelper.ShowInfo("当前操作员没有批发价权限。");
                    return;
                }
                Sheet_SalesTicketInfo sheetInfoSalesTicketInfo = new Sheet_SalesTicketInfo();
                sheetInfoSalesTicketInfo.leftItemList1.SupportItemBarcodeUnit = true;//先继续用老的
                sheetInfoSalesTicketInfo.ShowDialog();
                break;
                #endregion

                case "lb_sz":
                #region 散装商品盘点  2021-4-22
                // The "E" version reads offset 40 and other versions read 39. As with the other
                // length-guarded cases, a shorter string skips the check.
                int ss = _SysSetting.VersionType == "E" ? 40 : 39;//散装商品盘点权限
                if (SheetGrantall.Length > ss && SheetGrantall.Substring(ss, 1) == "0")
                {
                    MessageHelper.ShowInfo("您没有做散装商品盘点的权限。");
                    return;
                }
                // Loads the property of the branch this POS belongs to. The property decides
                // whether bulk stocktaking is allowed.
                string property = new BranchBLL().Load(User.posBranchId).Property;
                // The check passes when property is a substring of "78", for example "7" or "8". A
                // value such as "9" is refused.
                if ("78".Contains(property)==false)
                {
                    MessageHelper.ShowInfo("只有加盟店或直营店才允许做散装商品盘点。");
                    return;
                }
                Sheet_BulkItemStocktaking bulkFrm = new Sheet_BulkItemStocktaking();
                bulkFrm.ShowDialog();
                break;
                #endregion
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void btn_close_Click(object sender, EventArgs e)
        {
            // Closes the menu. Both the exit button and Esc come here.
            this.Close();
        }
    }
}
