/*
 * Shows a menu of sixteen tiles laid out four per row and opens the chosen business sheet as a
 * dialog. Arrow keys in ProcessCmdKey and tile clicks in ClickAndEnter both write the shared index
 * field. SetControlFocus repaints the highlight from index and keeps CurrentControl pointing at
 * the lit tile, and EnterEvent turns index into an action. EnterEvent loads the signed-in
 * operator's CashierGrant string and refuses every choice while MenuSetting.MainMenuForm reports
 * no connection. Otherwise it checks one grant character for the tile before calling ShowDialog on
 * the matching sheet form, and CloseClick reports the exit before the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalleNia_Controls.UserControls;
using TalleNia_Controls;
using BravoVo.WCF.Common;
using JalnoVo;
using DorraVik;
using BravoVo.App_Code;
using TalleNia_Controls.CustomControls;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public partial class SheetMenuEx : KMForm
    {
        /// <summary>
        /// Designer container released in Dispose. The tiles are not added to it; they reach the
        /// form through flPanel.Controls, so the form's own disposal of child controls covers them.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Declaration order does not matter for navigation. Each tile's slot comes from the order
        /// of the flPanel.Controls.Add calls in InitializeComponent and must equal its TabIndex,
        /// because ClickAndEnter reads TabIndex while SetControlFocus indexes into Controls.
        /// </summary>
        KMImageButton btnEnquiryRequest;
        KMImageButton btnDeliveryReceiving;
        KMImageButton btnDeliveryReturning;
        KMImageButton btnPriceAdjust;
        /// <summary>
        /// btnBOM is slot 4, and EnterEvent's case 4 opens Sheet_TransferRequest for it after
        /// checking strGrant[58].
        /// </summary>
        KMImageButton btnBOM;
        KMImageButton btnTransferOut;
        KMImageButton btnTransferIn;
        KMImageButton btnSockTaking;
        KMImageButton btnBriefStocktaking;
        KMImageButton btnSupplierDeliveryReceiving;
        KMImageButton btnSupplierDeliveryReturning;
        KMImageButton btnStockAdjust;
        KMImageButton btnClearStocktaking;
        KMImageButton btnTransferInternal;
        KMImageButton btnHistory;
        /// <summary>
        /// Holds the sixteen tiles in display order. Its Controls collection is the list that index
        /// points into, and its Count drives every wrap-around in ProcessCmdKey.
        /// </summary>
        private KMFlowLayoutPanel flPanel;
        /// <summary>
        /// Added fifteenth in InitializeComponent, so it is slot 14 and opens
        /// Sheet_SalesTicketInfo, gated by strGrant[69].
        /// </summary>
        KMImageButton BtnSalesTicket;
        /// <summary>
        /// This is the selected tile's position in flPanel.Controls and its TabIndex. EnterEvent
        /// switches on it.
        /// </summary>
        private int index;
        /// <summary>
        /// This is the tile currently highlighted, so its background can be reset when the
        /// selection moves.
        /// </summary>
        private Control CurrentControl;

        public SheetMenuEx()
        {
            InitializeComponent();
            // This runs after InitializeComponent, because flPanel and its tiles must exist first.
            // With index at 0, the first tile starts highlighted.
            SetControlFocus();
        }

        /// <summary>
        /// Runs at form level before the focused child control handles the key, so arrow keys and
        /// Enter steer the menu wherever focus sits.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only key-down messages are handled: WM_KEYDOWN and WM_SYSKEYDOWN, which is sent for
            // keys pressed with Alt or for F10. Any other message goes straight to the base
            // handler.
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                // keyData carries modifier bits, so Shift+Up or Ctrl+Right match no case and leave
                // index unchanged, although the highlight refresh below still runs.
                switch (keyData)
                {
                    case Keys.Up:
                        // The panel shows 4 tiles per row: x = 13, 149, 285 and 421 in a 568-wide
                        // panel. Up moves back one row. From the first row it jumps to the last
                        // tile (15), not to the same column.
                        if (index < 4)
                        {
                            index = flPanel.Controls.Count - 1;
                        }
                        else
                        {
                            // Example: index 6, in the second row and third column, becomes 2, the
                            // tile directly above it.
                            index -= 4;
                        }
                        break;
                    case Keys.Down:
                        // Down from the last row (index 12 to 15 with 16 tiles) wraps to tile 0,
                        // not to the same column in row 0.
                        if (index > (flPanel.Controls.Count - 1 - 4))
                        {
                            index = 0;
                        }
                        else
                        {
                            // Example: index 5 becomes 9, the tile directly below it.
                            index += 4;
                        }
                        break;
                    case Keys.Left:
                        // Left and Right walk the tiles in order and wrap around at both ends.
                        if (index <= 0)
                        {
                            // Example: Left on tile 0 selects tile 15. Left on tile 4 selects 3,
                            // the end of the row above.
                            index = flPanel.Controls.Count - 1;
                        }
                        else
                        {
                            index--;
                        }
                        break;
                    case Keys.Right:
                        // Right on tile 15 wraps to 0, and Right on tile 3 moves to 4, the start
                        // of the next row.
                        if (index >= (flPanel.Controls.Count - 1))
                        {
                            index = 0;
                        }
                        else
                        {
                            index++;
                        }
                        break;
                    // ShowDialog blocks, so the highlight update below runs only after the opened
                    // sheet closes.
                    case Keys.Enter:
                        this.EnterEvent();
                        break;
                }

                // This runs after every key down, arrows or not, so the highlighted tile always
                // follows index.
                this.SetControlFocus();
            }
            // Keys are still passed to the base form, so KMForm's own key handling also runs.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Moves the highlight to the tile at index and clears the previous tile's background. Only
        /// KMImageButton tiles are highlighted.
        /// </summary>
        public void SetControlFocus()
        {
            // Keeps a negative index from being used. The arrow and click paths produce values
            // from 0 to Count - 1.
            if (flPanel.Controls.Count >= index && index >= 0)
            {
                // A slot that is not a KMImageButton gives null here, and then neither the old
                // highlight nor CurrentControl changes.
                KMImageButton KMImage = flPanel.Controls[index] as KMImageButton;
                if (KMImage != null)
                {
                    if (CurrentControl != null)
                    {
                        // Transparent lets flPanel's white background show through the previously
                        // lit tile.
                        CurrentControl.BackColor = Color.Transparent;
                    }

                    this.CurrentControl = KMImage;
                    // The highlight is this fixed opaque light blue. The tiles' SelectBgColor
                    // values play no part in this method.
                    KMImage.BackColor = Color.FromArgb(255, 219, 238, 255);
                }
            }
        }

        /// <summary>
        /// Every tile's Click event is wired to this handler in InitializeComponent.
        /// </summary>
        private void ClickAndEnter(object sender, EventArgs e)
        {
            if (sender != null)
            {
                // The clicked tile's TabIndex becomes index, so click and keyboard share one
                // selection and one dispatch path.
                index = (sender as Control).TabIndex;
            }
            else
            {
                // With no sender, the first tile is selected.
                index = 0;
            }
            // The highlight is set before EnterEvent, so the clicked tile stays lit while its
            // sheet dialog is open.
            this.SetControlFocus();
            this.EnterEvent();
        }

        /// <summary>
        /// Reads index without changing it, so after a refused or closed sheet the same tile stays
        /// selected.
        /// </summary>
        private void EnterEvent()
        {

            // The grant string is loaded and cut before the offline check, so a short CashierGrant
            // throws here even when the till is offline.
            JalnoVo.Operator operatorinfo = new OperatorBLL().Load(User.userId);
            // Loaded through OperatorBLL for User.userId on every dispatch. Each permission is one
            // character of this string.
            string strGrant = operatorinfo.CashierGrant;
            // CashierGrant must hold at least 70 characters, because later cases read position 69
            // of the full string. strGrantEx covers positions 33 to 45, so strGrantEx position k
            // is strGrant position 33 + k. For example, the loss report's strGrantEx.Substring(6,
            // 1) reads strGrant[39].
            string strGrantEx = strGrant.Substring(33, 13);

            // While offline, every choice is refused before any permission is looked at. History
            // only gets its own wording.
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                if (index == 15)
                {
                    MessageHelper.ShowInfo("断网不可以查看历史单据");
                    return;
                }

                MessageHelper.ShowInfo("断网不可以做单");
                return;

            }

            // Each case number is a button's TabIndex, which also matches its position in
            // flPanel.Controls. Reordering the buttons or their TabIndex values changes which
            // sheet and which grant flag each tile uses.
            switch (index)
            {
                // Cases 0 to 3 read strGrantEx positions 0 to 3, which are strGrant[33] to
                // strGrant[36].
                case 0://功能0：要货申请
                    // A flag character of "0" denies the choice. Any other character allows it.
                    if (strGrantEx.Substring(0, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做要货申请单的权限。");
                    }
                    else
                    {
                        //打开要货申请单
                        new Sheet_EnquiryRequestInfo().ShowDialog();
                    }

                    break;
                case 1://功能1：配送收货
                    if (strGrantEx.Substring(1, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做配送收货单的权限。");
                    }
                    else
                    {
                        //打开配送收货单
                        new Sheet_DeliveryReceivingInfo().ShowDialog();
                    }

                    break;
                case 2://功能2：配退
                    if (strGrantEx.Substring(2, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做配退单的权限。");
                    }
                    else
                    {
                        //打开配退单
                        new Sheet_DeliveryReturningInfo().ShowDialog();
                    }

                    break;
                case 3://功能3：调价
                    if (strGrantEx.Substring(3, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调价单的权限。");
                    }
                    else
                    {
                        //打开调价单
                        new Sheet_PriceAdjustInfoNew().ShowDialog();
                    }

                    break;
                case 4://调拨申请

                    // This case and cases 12 to 15 read the full grant string, not strGrantEx.
                    // Positions 58, 61, 63, 69 and 66 lie beyond the 13-character slice.
                    if (strGrant.Substring(58, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨申请单的权限。");
                    }
                    else
                    {
                        //打开调拨申请单
                        new Sheet_TransferRequest().ShowDialog();
                    }

                    break;
                // Case 5 reads strGrantEx[4], which is strGrant[37], and case 6 reads
                // strGrantEx[5], which is strGrant[38]. From here on, slice positions and case
                // numbers no longer line up one to one.
                case 5://功能5：调拨出库
                    if (strGrantEx.Substring(4, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨出库单的权限。");
                    }
                    else
                    {
                        //打开调拨出库单
                        new Sheet_TransferOutInfo().ShowDialog();
                    }
                    break;
                case 6://功能6：调拨入库
                    if (strGrantEx.Substring(5, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨入库单的权限。");
                    }
                    else
                    {
                        //打开调拨入库单
                        new Sheet_TransferInInfo().ShowDialog();
                    }
                    break;
                case 7://功能7：盘点录入
                    {
                        // The flag positions in strGrantEx do not follow the case numbers. Here
                        // case 7 reads strGrantEx position 7, case 8 reads 9, and case 11 reads 6.
                        if (strGrantEx.Substring(7, 1) == "0")
                        {
                            MessageHelper.ShowInfo("您没有做盘点录入单的权限。");
                        }
                        else
                        {
                            // A "0" in the Pos_ISEnabledTouch setting opens Sheet_SockTakingInfo.
                            // Any other value opens Sheet_SockTakingInfoUnTouch.
                            if (BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0")
                            {
                                new Sheet_SockTakingInfo().ShowDialog();
                            }
                            else
                            {
                                new Sheet_SockTakingInfoUnTouch().ShowDialog();
                            }
                        }
                        break;
                    }

                // strGrantEx[9] here is strGrant[42].
                case 8://快速盘点

                    if (strGrantEx.Substring(9, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做快速盘点单的权限。");
                    }
                    else
                    {

                        new Sheet_BriefStocktakingInfo().ShowDialog();

                    }

                    break;

                // strGrantEx[10] here is strGrant[43].
                case 9://采购收货
                    if (strGrantEx.Substring(10, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做采购收货的权限。");
                    }
                    else
                    {
                        new Sheet_SupplierDeliveryReceivingInfo().ShowDialog();
                    }

                    break;

                // strGrantEx[11] here is strGrant[44], the highest slice position any case reads.
                case 10://采购退货
                    if (strGrantEx.Substring(11, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做采购退货的权限。");
                    }
                    else
                    {
                        new Sheet_SupplierDeliveryReturningInfo().ShowDialog();
                    }

                    break;
                case 11://报损
                    if (strGrantEx.Substring(6, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做报损单的权限。");
                    }
                    else
                    {
                        //打开报损单
                        new Sheet_StockAdjustInfo().ShowDialog();
                    }
                    break;
                case 12://日清盘点单
                    {
                        if (strGrant.Substring(61, 1) == "0")
                        {
                            MessageHelper.ShowInfo("您没有做日清盘点单的权限。");
                        }
                        else
                        {
                            new Sheet_ClearOutStocktakingInfo().ShowDialog();
                        }
                        break;
                    }
                case 13://移仓单
                    {
                        if (strGrant.Substring(63, 1) == "0")
                        {
                            MessageHelper.ShowInfo("您没有做移仓单的权限。");
                        }
                        else
                        {
                            new Sheet_TransferInternalInfo().ShowDialog();
                        }
                        break;
                    }
                case 14:
                    {
                        if (strGrant.Substring(69, 1) == "0")
                        {
                            MessageHelper.ShowInfo("您没有查看销售单的权限。");
                        }
                        else
                        {
                            new Sheet_SalesTicketInfo().ShowDialog();
                        }
                        break;
                    }
                case 15:
                    {
                        if (strGrant.Substring(66, 1) == "0")
                        {
                            MessageHelper.ShowInfo("您没有查看历史单据的权限。");
                        }
                        else
                        {
                            new Sheet_History().ShowDialog();
                        }
                        break;
                    }

                // No tile has a TabIndex above 15, and the arrow keys keep index between 0 and 15,
                // so no tile reaches this branch.
                default:
                    break;
            }
        }

        /// <summary>
        /// 退出点击事件
        /// </summary>
        public override void CloseClick()
        {
            // The exit is reported before the form closes.
            ServiceOpertion.UploadPosOpertion(OpertionType.Sheet, "退出业务单据", OpertionPattern.None);
            base.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is released only when disposing is true, that is on an explicit Dispose
            // rather than during finalization. base.Dispose then disposes the child controls,
            // including flPanel and its tiles.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tiles and adds them to flPanel, where the Controls.Add order sets each tile's
        /// slot and each TabIndex is set to that same number so clicks and arrows agree.
        /// SuspendLayout and ResumeLayout batch the property changes. SetChildIndex(flPanel, 0)
        /// brings the docked panel to the front of the z-order, so it is docked last and fills
        /// whatever room other docked controls leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.flPanel = new TalleNia_Controls.CustomControls.KMFlowLayoutPanel();
            this.btnEnquiryRequest = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnDeliveryReceiving = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnDeliveryReturning = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnPriceAdjust = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnBOM = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnTransferOut = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnTransferIn = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnSockTaking = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnBriefStocktaking = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnSupplierDeliveryReceiving = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnSupplierDeliveryReturning = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnStockAdjust = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnClearStocktaking = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnTransferInternal = new TalleNia_Controls.UserControls.KMImageButton();
            this.BtnSalesTicket = new TalleNia_Controls.UserControls.KMImageButton();
            this.btnHistory = new TalleNia_Controls.UserControls.KMImageButton();
            this.flPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // flPanel
            // 
            this.flPanel.BackColor = System.Drawing.Color.White;
            this.flPanel.Controls.Add(this.btnEnquiryRequest);
            this.flPanel.Controls.Add(this.btnDeliveryReceiving);
            this.flPanel.Controls.Add(this.btnDeliveryReturning);
            this.flPanel.Controls.Add(this.btnPriceAdjust);
            this.flPanel.Controls.Add(this.btnBOM);
            this.flPanel.Controls.Add(this.btnTransferOut);
            this.flPanel.Controls.Add(this.btnTransferIn);
            this.flPanel.Controls.Add(this.btnSockTaking);
            this.flPanel.Controls.Add(this.btnBriefStocktaking);
            this.flPanel.Controls.Add(this.btnSupplierDeliveryReceiving);
            this.flPanel.Controls.Add(this.btnSupplierDeliveryReturning);
            this.flPanel.Controls.Add(this.btnStockAdjust);
            this.flPanel.Controls.Add(this.btnClearStocktaking);
            this.flPanel.Controls.Add(this.btnTransferInternal);
            this.flPanel.Controls.Add(this.BtnSalesTicket);
            this.flPanel.Controls.Add(this.btnHistory);
            this.flPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flPanel.Location = new System.Drawing.Point(0, 30);
            this.flPanel.Name = "flPanel";
            this.flPanel.Padding = new System.Windows.Forms.Padding(10);
            this.flPanel.Size = new System.Drawing.Size(568, 391);
            this.flPanel.TabIndex = 1;
            // 
            // btnEnquiryRequest
            // 
            this.btnEnquiryRequest.BackColor = System.Drawing.Color.White;
            this.btnEnquiryRequest.backImg = global::BravoVo.Properties.Resources.sheetMenu_EnquiryRequest;
            this.btnEnquiryRequest.DefaultBgColor = System.Drawing.Color.White;
            this.btnEnquiryRequest.hotKey = null;
            this.btnEnquiryRequest.labStr = "要货申请";
            this.btnEnquiryRequest.Location = new System.Drawing.Point(13, 13);
            this.btnEnquiryRequest.Name = "btnEnquiryRequest";
            this.btnEnquiryRequest.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnEnquiryRequest.Size = new System.Drawing.Size(130, 87);
            this.btnEnquiryRequest.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnEnquiryRequest.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnEnquiryRequest.TabIndex = 0;
            this.btnEnquiryRequest.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnDeliveryReceiving.backImg = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReceiving;
            this.btnDeliveryReceiving.DefaultBgColor = System.Drawing.Color.White;
            this.btnDeliveryReceiving.hotKey = null;
            this.btnDeliveryReceiving.labStr = "配送收货";
            this.btnDeliveryReceiving.Location = new System.Drawing.Point(149, 13);
            this.btnDeliveryReceiving.Name = "btnDeliveryReceiving";
            this.btnDeliveryReceiving.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnDeliveryReceiving.Size = new System.Drawing.Size(130, 87);
            this.btnDeliveryReceiving.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnDeliveryReceiving.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnDeliveryReceiving.TabIndex = 1;
            this.btnDeliveryReceiving.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnDeliveryReturning.backImg = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReturning;
            this.btnDeliveryReturning.DefaultBgColor = System.Drawing.Color.White;
            this.btnDeliveryReturning.hotKey = null;
            this.btnDeliveryReturning.labStr = "配退";
            this.btnDeliveryReturning.Location = new System.Drawing.Point(285, 13);
            this.btnDeliveryReturning.Name = "btnDeliveryReturning";
            this.btnDeliveryReturning.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnDeliveryReturning.Size = new System.Drawing.Size(130, 87);
            this.btnDeliveryReturning.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnDeliveryReturning.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnDeliveryReturning.TabIndex = 2;
            this.btnDeliveryReturning.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnPriceAdjust.backImg = global::BravoVo.Properties.Resources.sheetMenu_PriceAdjust;
            this.btnPriceAdjust.DefaultBgColor = System.Drawing.Color.White;
            this.btnPriceAdjust.hotKey = null;
            this.btnPriceAdjust.labStr = "调价";
            this.btnPriceAdjust.Location = new System.Drawing.Point(421, 13);
            this.btnPriceAdjust.Name = "btnPriceAdjust";
            this.btnPriceAdjust.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnPriceAdjust.Size = new System.Drawing.Size(130, 87);
            this.btnPriceAdjust.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnPriceAdjust.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnPriceAdjust.TabIndex = 3;
            this.btnPriceAdjust.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnBOM.backImg = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.btnBOM.DefaultBgColor = System.Drawing.Color.White;
            this.btnBOM.hotKey = null;
            this.btnBOM.labStr = "调拨申请";
            this.btnBOM.Location = new System.Drawing.Point(13, 106);
            this.btnBOM.Name = "btnBOM";
            this.btnBOM.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnBOM.Size = new System.Drawing.Size(130, 87);
            this.btnBOM.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnBOM.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnBOM.TabIndex = 4;
            this.btnBOM.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnTransferOut.backImg = global::BravoVo.Properties.Resources.sheetMenu_TransferOut;
            this.btnTransferOut.DefaultBgColor = System.Drawing.Color.White;
            this.btnTransferOut.hotKey = null;
            this.btnTransferOut.labStr = "调拨出库";
            this.btnTransferOut.Location = new System.Drawing.Point(149, 106);
            this.btnTransferOut.Name = "btnTransferOut";
            this.btnTransferOut.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnTransferOut.Size = new System.Drawing.Size(130, 87);
            this.btnTransferOut.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnTransferOut.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnTransferOut.TabIndex = 5;
            this.btnTransferOut.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnTransferIn.backImg = global::BravoVo.Properties.Resources.sheetMenu_TransferIn;
            this.btnTransferIn.DefaultBgColor = System.Drawing.Color.White;
            this.btnTransferIn.hotKey = null;
            this.btnTransferIn.labStr = "调拨入库";
            this.btnTransferIn.Location = new System.Drawing.Point(285, 106);
            this.btnTransferIn.Name = "btnTransferIn";
            this.btnTransferIn.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnTransferIn.Size = new System.Drawing.Size(130, 87);
            this.btnTransferIn.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnTransferIn.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnTransferIn.TabIndex = 6;
            this.btnTransferIn.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnSockTaking.backImg = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.btnSockTaking.DefaultBgColor = System.Drawing.Color.White;
            this.btnSockTaking.hotKey = null;
            this.btnSockTaking.labStr = "盘点录入";
            this.btnSockTaking.Location = new System.Drawing.Point(421, 106);
            this.btnSockTaking.Name = "btnSockTaking";
            this.btnSockTaking.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnSockTaking.Size = new System.Drawing.Size(130, 87);
            this.btnSockTaking.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnSockTaking.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSockTaking.TabIndex = 7;
            this.btnSockTaking.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnBriefStocktaking.backImg = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.btnBriefStocktaking.DefaultBgColor = System.Drawing.Color.White;
            this.btnBriefStocktaking.hotKey = null;
            this.btnBriefStocktaking.labStr = "快速盘点";
            this.btnBriefStocktaking.Location = new System.Drawing.Point(13, 199);
            this.btnBriefStocktaking.Name = "btnBriefStocktaking";
            this.btnBriefStocktaking.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnBriefStocktaking.Size = new System.Drawing.Size(130, 87);
            this.btnBriefStocktaking.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnBriefStocktaking.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnBriefStocktaking.TabIndex = 8;
            this.btnBriefStocktaking.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnSupplierDeliveryReceiving.backImg = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReceiving;
            this.btnSupplierDeliveryReceiving.DefaultBgColor = System.Drawing.Color.White;
            this.btnSupplierDeliveryReceiving.hotKey = null;
            this.btnSupplierDeliveryReceiving.labStr = "采购收货";
            this.btnSupplierDeliveryReceiving.Location = new System.Drawing.Point(149, 199);
            this.btnSupplierDeliveryReceiving.Name = "btnSupplierDeliveryReceiving";
            this.btnSupplierDeliveryReceiving.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnSupplierDeliveryReceiving.Size = new System.Drawing.Size(130, 87);
            this.btnSupplierDeliveryReceiving.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnSupplierDeliveryReceiving.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSupplierDeliveryReceiving.TabIndex = 9;
            this.btnSupplierDeliveryReceiving.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnSupplierDeliveryReturning.backImg = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReturning;
            this.btnSupplierDeliveryReturning.DefaultBgColor = System.Drawing.Color.White;
            this.btnSupplierDeliveryReturning.hotKey = null;
            this.btnSupplierDeliveryReturning.labStr = "采购退货";
            this.btnSupplierDeliveryReturning.Location = new System.Drawing.Point(285, 199);
            this.btnSupplierDeliveryReturning.Name = "btnSupplierDeliveryReturning";
            this.btnSupplierDeliveryReturning.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnSupplierDeliveryReturning.Size = new System.Drawing.Size(130, 87);
            this.btnSupplierDeliveryReturning.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnSupplierDeliveryReturning.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSupplierDeliveryReturning.TabIndex = 10;
            this.btnSupplierDeliveryReturning.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnStockAdjust.backImg = global::BravoVo.Properties.Resources.sheetMenu_StockAdjust;
            this.btnStockAdjust.DefaultBgColor = System.Drawing.Color.White;
            this.btnStockAdjust.hotKey = null;
            this.btnStockAdjust.labStr = "报损";
            this.btnStockAdjust.Location = new System.Drawing.Point(421, 199);
            this.btnStockAdjust.Name = "btnStockAdjust";
            this.btnStockAdjust.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnStockAdjust.Size = new System.Drawing.Size(130, 87);
            this.btnStockAdjust.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnStockAdjust.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnStockAdjust.TabIndex = 11;
            this.btnStockAdjust.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnClearStocktaking.backImg = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.btnClearStocktaking.DefaultBgColor = System.Drawing.Color.White;
            this.btnClearStocktaking.hotKey = null;
            this.btnClearStocktaking.labStr = "日清盘点";
            this.btnClearStocktaking.Location = new System.Drawing.Point(13, 292);
            this.btnClearStocktaking.Name = "btnClearStocktaking";
            this.btnClearStocktaking.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnClearStocktaking.Size = new System.Drawing.Size(130, 87);
            this.btnClearStocktaking.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnClearStocktaking.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnClearStocktaking.TabIndex = 12;
            this.btnClearStocktaking.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnTransferInternal.backImg = global::BravoVo.Properties.Resources.sheetMenu_TransferOut;
            this.btnTransferInternal.DefaultBgColor = System.Drawing.Color.White;
            this.btnTransferInternal.hotKey = null;
            this.btnTransferInternal.labStr = "移仓单";
            this.btnTransferInternal.Location = new System.Drawing.Point(149, 292);
            this.btnTransferInternal.Name = "btnTransferInternal";
            this.btnTransferInternal.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnTransferInternal.Size = new System.Drawing.Size(130, 87);
            this.btnTransferInternal.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnTransferInternal.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnTransferInternal.TabIndex = 13;
            this.btnTransferInternal.Click += new System.EventHandler(this.ClickAndEnter);

            this.BtnSalesTicket.backImg = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReceiving;
            this.BtnSalesTicket.DefaultBgColor = System.Drawing.Color.White;
            this.BtnSalesTicket.hotKey = null;
            this.BtnSalesTicket.labStr = "批发销售单";
            this.BtnSalesTicket.Location = new System.Drawing.Point(285, 292);
            this.BtnSalesTicket.Name = "BtnSalesTicket";
            this.BtnSalesTicket.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.BtnSalesTicket.Size = new System.Drawing.Size(130, 87);
            this.BtnSalesTicket.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.BtnSalesTicket.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.BtnSalesTicket.TabIndex = 14;
            this.BtnSalesTicket.Click += new System.EventHandler(this.ClickAndEnter);

            this.btnHistory.backImg = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.btnHistory.DefaultBgColor = System.Drawing.Color.White;
            this.btnHistory.hotKey = null;
            this.btnHistory.labStr = "历史单据";
            this.btnHistory.Location = new System.Drawing.Point(421, 292);
            this.btnHistory.Name = "btnHistory";
            this.btnHistory.SelectBgColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnHistory.Size = new System.Drawing.Size(130, 87);
            this.btnHistory.StrFont = new System.Drawing.Font("微软雅黑", 13F);
            this.btnHistory.StrForeColor = System.Drawing.SystemColors.ControlText;
            this.btnHistory.TabIndex = 15;
            this.btnHistory.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // SheetMenuEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(568, 421);
            this.Controls.Add(this.flPanel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "SheetMenuEx";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "业务单据";
            this.Controls.SetChildIndex(this.flPanel, 0);
            this.flPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
