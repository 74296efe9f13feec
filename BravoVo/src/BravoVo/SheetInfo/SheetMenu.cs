/*
 * Shows twelve document tiles in a 4×3 grid and opens the chosen document form as a modal dialog
 * when the current operator holds the matching right. Arrow keys reach ProcessCmdKey, which calls
 * GetCurrentPannlNum to move the shared index currentNum and then GetCurrentPanel to move the
 * highlight to the panel at that index. Enter, or a click on a tile label, calls EnterEvent, which
 * reloads the operator's grant string and checks one flag for currentNum before opening a form.
 * Escape and the close button both end in btnExit_Click. CurrentPanel is first set by the Load
 * handler and GetCurrentPanel reads it, so it must not run before Load.
 */
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.UserControls;
using BravoVo.UserControls.function;
using BravoVo.WCF.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 业务单据
    /// </summary>
    public class SheetMenu : Form
    {
        /// <summary>
        /// 记录当前选项
        /// </summary>
        private int currentNum = 0;
        /// <summary>
        /// 当前选择面板
        /// </summary>
        Panel CurrentPanel;
        /// <summary>
        /// Builds the controls and wires their events; currentNum is 0 here and CurrentPanel stays
        /// null until the Load handler runs.
        /// </summary>
        public SheetMenu()
        {
            InitializeComponent();
        }
        //初始化
        private void SettingMenu_Load(object sender, EventArgs e)
        {
            // Tile 0 starts highlighted in the designer, and currentNum starts at 0, so the stored
            // panel must match both.
            CurrentPanel = panel_EnquiryRequest;//初始当前面板
        }

        /// <summary>
        /// 获得当前选中的项
        /// </summary>
        private void GetCurrentPanel()
        {
            int Rows = this.tableLayoutPanel.RowCount;//获得行
            int Columns = this.tableLayoutPanel.ColumnCount;//获得列
            // This relies on tableLayoutPanel.Controls being in the same row-major order as the
            // tile numbers. The designer adds them in that order, 0–11. An index outside the
            // collection throws rather than returning null.
            Control CurOpt = this.tableLayoutPanel.Controls[currentNum];//获得当前选中的控件
            if (CurOpt != null)
            {
                // The previously selected panel is cleared before the new one is highlighted, so
                // exactly one tile shows the highlight colour.
                this.CurrentPanel.BackColor = Color.Transparent;
                // Every child the designer adds to tableLayoutPanel is a Panel, so this cast
                // holds; a child of another type placed in the table would make it throw
                // InvalidCastException.
                this.CurrentPanel = (Panel)CurOpt;
                // This is the same light blue the designer gives panel_EnquiryRequest, so the
                // initial tile and later selections look alike.
                this.CurrentPanel.BackColor = Color.FromArgb(0xFF, 0xDB, 0xEE, 0xFF);
                this.CurrentPanel.Focus();
            }
        }

        /// <summary>
        /// 获取当前需要被选中的选项
        /// </summary>
        /// <param name="keyData">输入的方法键</param>
        private void GetCurrentPannlNum(Keys keyData)
        {
            // Rows and Columns are read from the table on each key, so the wrap arithmetic follows
            // RowCount and ColumnCount rather than fixed numbers.
            int Rows = this.tableLayoutPanel.RowCount;//获得行
            int Columns = this.tableLayoutPanel.ColumnCount;//获得列
            // RowCount 3 × ColumnCount 4 gives 12, one slot per tile. The fourth RowStyle added by
            // the designer does not change RowCount.
            int TotalCount = Rows * Columns;//获得总和
            // Keys other than the four arrows match no case and leave currentNum as it was;
            // ProcessCmdKey only passes arrows here.
            switch (keyData)
            {
                case Keys.Up:
                    // The top row wraps to the same column in the bottom row. With 4 columns and 3
                    // rows, 1 becomes 1 + 4×2 = 9.
                    if (currentNum <= Columns - 1)
                    {
                        currentNum = currentNum + Columns * (Rows - 1);
                    }
                    else
                    {
                        // Any lower row moves up one row in the same column, so 6 becomes 6 − 4 =
                        // 2.
                        currentNum = currentNum - Columns;
                    }
                    break;
                case Keys.Down:
                    // The bottom row is where fewer than Columns+1 slots remain from currentNum.
                    // For example, 10 gives 12 − 10 = 2 ≤ 4, so it wraps to 10 − 8 = 2.
                    if ((TotalCount - currentNum) <= Columns)
                    {
                        currentNum = currentNum - Columns * (Rows - 1);
                    }
                    else
                    {
                        // Other rows move down one row in the same column, so 5 becomes 5 + 4 = 9.
                        currentNum = currentNum + Columns;
                    }
                    break;
                case Keys.Left:
                    // Left and Right step through the whole grid in reading order. They wrap
                    // between the first and last tile rather than staying within a row.
                    if (currentNum == 0)
                    {
                        // From tile 0 the index goes to the last tile, 12 − 1 = 11.
                        currentNum = TotalCount - 1;
                    }
                    else
                    {
                        --currentNum;
                    }
                    break;
                case Keys.Right:
                    // From the last tile, 11, Right goes back to 0; otherwise it steps one place,
                    // so 3 becomes 4 at the start of the next row.
                    if (currentNum == TotalCount - 1)
                    {
                        currentNum = 0;
                    }
                    else
                    {
                        ++currentNum;
                    }
                    break;
            }
            // This keeps the index at 0 or above if the grid arithmetic ever produces a negative
            // value.
            if (currentNum < 0)
            {
                currentNum = 0;
            }
        }

        /// <summary>
        /// 点击进入功能界面
        /// </summary>
        private void ClickAndEnter(object sender, EventArgs e)
        {
            // A null sender makes this open tile 0, whatever tile was highlighted.
            if (sender != null)
            {
                // Only the twelve tile labels are wired to this handler in the designer, so the
                // as-cast yields a Label whenever sender is one of them.
                Label lbl = sender as Label;
                // The label's TabIndex is used as the tile number. Each label's TabIndex must stay
                // equal to its slot and to its case in EnterEvent.
                currentNum = lbl.TabIndex;
            }
            else
            {
                currentNum = 0;
            }
            // The form opens as a modal dialog, so the highlight only moves to the clicked tile
            // after that form closes.
            EnterEvent();//进入
            // Because currentNum now comes from the clicked label, this moves the highlight to
            // that tile even if the arrow keys never reached it.
            GetCurrentPanel();//获得当前选项
        }

        /// <summary>
        /// 截获所有的键盘输入
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // These are the Win32 message codes for an ordinary key press and for a key pressed
            // with Alt or F10.
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            // Only key-down messages are handled, so a key press acts once and not again on
            // key-up.
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                // keyData carries modifier flags as well as the key, so Shift+Up, Alt+Left or
                // Ctrl+Enter equal none of these cases and only reach the base class.
                switch (keyData)
                {
                    case Keys.Escape://退出
                        // Escape goes through the same exit path as the close button, so the exit
                        // is always logged.
                        btnExit_Click(null, null);
                        break;
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.Left:
                    case Keys.Right://上下左右
                        // The index must move before GetCurrentPanel runs, since that method reads
                        // currentNum to find the panel to highlight.
                        GetCurrentPannlNum(keyData);//获得当前的面板
                        GetCurrentPanel();//改变选中项
                        break;
                    case Keys.Return://确定
                        // Enter opens whatever tile currentNum names and leaves the highlight
                        // where it is.
                        EnterEvent();//进入
                        break;
                }
            }
            // The key is still passed to the base class after being handled here, so the default
            // key processing also runs.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 进入
        /// </summary>
        private void EnterEvent()
        {
            // A new service object is created for each entry; nothing from it is kept in a field.
            DorraVik.OperatorBLL operatorServce = new DorraVik.OperatorBLL();
            // The operator row is reloaded on every entry, so a change to the operator's rights
            // applies from the next tile opened.
            var operatorRow = operatorServce.Load(User.userId);
            // CashierGrant is read once here, and both operateGrant and the tile 4 check come from
            // it.
            string cashGrant = operatorRow.CashierGrant;
            // CashierGrant holds one flag character per right, and "0" means denied. The 13
            // characters from offset 33 hold the document rights read below. Substring throws if
            // CashierGrant is shorter than 46 characters, so this line fails before any tile is
            // checked.
            string operateGrant = cashGrant.Substring(33,13);
            // A currentNum outside 0–11 matches no case, so nothing opens and no message is shown.
            switch (currentNum)
            {
                case 0://要货申请单
                    // Each check compares one character with "0", so any other character grants
                    // the right. Here operateGrant[0] is CashierGrant[33], because operateGrant
                    // starts at offset 33.
                    if (operateGrant.Substring(0, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做要货申请单的权限。");
                    }
                    else
                    {
                        // ShowDialog blocks until this form closes, so EnterEvent returns, and
                        // ClickAndEnter moves the highlight, only after that.
                        new Sheet_EnquiryRequestInfo().ShowDialog();
                    }
                    break;
                case 1://配送收货单
                    if (operateGrant.Substring(1, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做配送收货单的权限。");
                    }
                    else
                    {
                        new Sheet_DeliveryReceivingInfo().ShowDialog();
                    }
                    break;
                case 2://配退
                    if (operateGrant.Substring(2,1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做配退单的权限。");
                    }
                    else
                    {
                        new Sheet_DeliveryReturningInfo().ShowDialog();
                    }
                    break;
                case 3://调价单
                    if (operateGrant.Substring(3,1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调价单的权限。");
                    }
                    else
                    {
                        new Sheet_PriceAdjustInfoNew().ShowDialog();
                    }
                    break;
                case 4://调拨申请单
                    // The transfer request right is read from offset 58 of the full CashierGrant,
                    // not from operateGrant. This needs a string of at least 59 characters.
                    if (cashGrant.Substring(58, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨申请单的权限。");
                    }
                    else
                    {
                        new Sheet_TransferRequest().ShowDialog();
                    }
                    break;
                case 5://调拨出库
                    // Flag offsets do not follow tile order. Tiles 5–7 use 4, 5 and 7, tiles 8–10
                    // use 9, 10 and 11, and tile 11 reads 6. Offsets 8 and 12 are never read here.
                    if (operateGrant.Substring(4,1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨出库单的权限。");
                    }
                    else
                    {
                        new Sheet_TransferOutInfo().ShowDialog();
                    }
                    break;
                case 6://调拨入库
                    if (operateGrant.Substring(5,1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨入库单的权限。");
                    }
                    else
                    {
                        new Sheet_TransferInInfo().ShowDialog();
                    }
                    break;
                case 7://盘点录入单
                    if (operateGrant.Substring(7,1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做盘点录入单的权限。");
                    }
                    else
                    {
                        // A setting value of "0" opens Sheet_SockTakingInfo. Any other value opens
                        // Sheet_SockTakingInfoUnTouch.
                        if (BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0")
                        {
                            new Sheet_SockTakingInfo().ShowDialog();//盘点录入单-非触屏版本
                        }
                        else
                        {
                            new Sheet_SockTakingInfoUnTouch().ShowDialog();//盘点录入单-触屏版本
                        }
                    }
                    break;
                case 8://快速盘点单
                    if (operateGrant.Substring(9,1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做快速盘点单的权限。");
                    }
                    else
                    {
                        new Sheet_BriefStocktakingInfo().ShowDialog();
                    }
                    break;
                case 9://采购收货单
                    // Tile 9 reads operateGrant[10], which is CashierGrant[33 + 10] =
                    // CashierGrant[43].
                    if (operateGrant.Substring(10,1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做采购收货的权限。");
                    }
                    else
                    {
                        new Sheet_SupplierDeliveryReceivingInfo().ShowDialog();
                    }
                    break;
                case 10://采购退货单
                    // Tile 10 reads operateGrant[11], which is CashierGrant[44].
                    if (operateGrant.Substring(11,1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做采购退货的权限。");
                    }
                    else
                    {
                        new Sheet_SupplierDeliveryReturningInfo().ShowDialog();
                    }
                    break;
                case 11://报损单
                    // The loss report reads flag 6, which sits between the transfer-in and
                    // stock-count flags.
                    if (operateGrant.Substring(6, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做报损单的权限。");
                    }
                    else
                    {
                        new Sheet_StockAdjustInfo().ShowDialog();
                    }
                    break;
            }
        }

        /// <summary>
        /// Called with null arguments when Escape is pressed; neither argument is read.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            // The exit is reported to the server before the form closes.
            ServiceOpertion.UploadPosOpertion(OpertionType.Sheet, "退出业务单据");//退出业务单据
            // Close runs only after UploadPosOpertion returns, so the form stays open while the
            // report is sent.
            this.Close();
        }

        #region 设计器生成的代码

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// disposing is true when Dispose() is called directly and false from a finalizer;
        /// components are released only in the first case, before the base form disposes its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tiles are added to tableLayoutPanel in row-major order, (0,0) through (3,2), so Controls
        /// indexes 0–11 match the tile numbers, the labels' TabIndex values and the cases in
        /// EnterEvent; reordering these Add calls or changing a TabIndex breaks that match. Only
        /// panel_EnquiryRequest starts with the light-blue highlight. The table is added to the
        /// form before pageBorder1, so it sits above it in z-order. Load is wired to
        /// SettingMenu_Load here, which sets CurrentPanel.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelFoot = new System.Windows.Forms.Panel();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel_EnquiryRequest = new System.Windows.Forms.Panel();
            this.lb_EnquiryRequest = new System.Windows.Forms.Label();
            this.panel_DeliveryReceiving = new System.Windows.Forms.Panel();
            this.lb_DeliveryReceiving = new System.Windows.Forms.Label();
            this.panel_DeliveryReturning = new System.Windows.Forms.Panel();
            this.lb_DeliveryReturning = new System.Windows.Forms.Label();
            this.panel_PriceAdjust = new System.Windows.Forms.Panel();
            this.lb_PriceAdjust = new System.Windows.Forms.Label();
            this.panel_BOM = new System.Windows.Forms.Panel();
            this.lb_BOM = new System.Windows.Forms.Label();
            this.panel_TransferOut = new System.Windows.Forms.Panel();
            this.lb_TransferOut = new System.Windows.Forms.Label();
            this.panel_TransferIn = new System.Windows.Forms.Panel();
            this.lb_TransferIn = new System.Windows.Forms.Label();
            this.panel_SockTaking = new System.Windows.Forms.Panel();
            this.lb_SockTaking = new System.Windows.Forms.Label();
            this.panel_BriefStocktaking = new System.Windows.Forms.Panel();
            this.lb_BriefStocktaking = new System.Windows.Forms.Label();
            this.panel_SupplierDeliveryReceiving = new System.Windows.Forms.Panel();
            this.lb_SupplierDeliveryReceiving = new System.Windows.Forms.Label();
            this.panel_SupplierDeliveryReturning = new System.Windows.Forms.Panel();
            this.lb_SupplierDeliveryReturning = new System.Windows.Forms.Label();
            this.panel_StockAdjust = new System.Windows.Forms.Panel();
            this.lb_StockAdjust = new System.Windows.Forms.Label();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.panelFoot.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.panel_EnquiryRequest.SuspendLayout();
            this.panel_DeliveryReceiving.SuspendLayout();
            this.panel_DeliveryReturning.SuspendLayout();
            this.panel_PriceAdjust.SuspendLayout();
            this.panel_BOM.SuspendLayout();
            this.panel_TransferOut.SuspendLayout();
            this.panel_TransferIn.SuspendLayout();
            this.panel_SockTaking.SuspendLayout();
            this.panel_BriefStocktaking.SuspendLayout();
            this.panel_SupplierDeliveryReceiving.SuspendLayout();
            this.panel_SupplierDeliveryReturning.SuspendLayout();
            this.panel_StockAdjust.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFoot
            // 
            this.panelFoot.BackColor = System.Drawing.SystemColors.Window;
            this.panelFoot.Controls.Add(this.btn_close);
            this.panelFoot.Location = new System.Drawing.Point(2, 295);
            this.panelFoot.Name = "panelFoot";
            this.panelFoot.Size = new System.Drawing.Size(533, 69);
            this.panelFoot.TabIndex = 1;
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(221, 21);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(90, 35);
            this.btn_close.TabIndex = 115;
            this.btn_close.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel.ColumnCount = 4;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel.Controls.Add(this.panel_EnquiryRequest, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.panel_DeliveryReceiving, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.panel_DeliveryReturning, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.panel_PriceAdjust, 3, 0);
            this.tableLayoutPanel.Controls.Add(this.panel_BOM, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.panel_TransferOut, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.panel_TransferIn, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.panel_SockTaking, 3, 1);
            this.tableLayoutPanel.Controls.Add(this.panel_BriefStocktaking, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.panel_SupplierDeliveryReceiving, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.panel_SupplierDeliveryReturning, 2, 2);
            this.tableLayoutPanel.Controls.Add(this.panel_StockAdjust, 3, 2);
            this.tableLayoutPanel.Location = new System.Drawing.Point(2, 30);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(533, 262);
            this.tableLayoutPanel.TabIndex = 5;
            // 
            // panel_EnquiryRequest
            // 
            this.panel_EnquiryRequest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            this.panel_EnquiryRequest.Controls.Add(this.lb_EnquiryRequest);
            this.panel_EnquiryRequest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_EnquiryRequest.Location = new System.Drawing.Point(0, 0);
            this.panel_EnquiryRequest.Margin = new System.Windows.Forms.Padding(0);
            this.panel_EnquiryRequest.Name = "panel_EnquiryRequest";
            this.panel_EnquiryRequest.Size = new System.Drawing.Size(133, 87);
            this.panel_EnquiryRequest.TabIndex = 0;
            // 
            // lb_EnquiryRequest
            // 
            this.lb_EnquiryRequest.BackColor = System.Drawing.Color.Transparent;
            this.lb_EnquiryRequest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_EnquiryRequest.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_EnquiryRequest.Image = global::BravoVo.Properties.Resources.sheetMenu_EnquiryRequest;
            this.lb_EnquiryRequest.Location = new System.Drawing.Point(0, 0);
            this.lb_EnquiryRequest.Name = "lb_EnquiryRequest";
            this.lb_EnquiryRequest.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_EnquiryRequest.Size = new System.Drawing.Size(133, 87);
            this.lb_EnquiryRequest.TabIndex = 0;
            this.lb_EnquiryRequest.Text = "要货申请";
            this.lb_EnquiryRequest.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_EnquiryRequest.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_DeliveryReceiving
            // 
            this.panel_DeliveryReceiving.BackColor = System.Drawing.SystemColors.Window;
            this.panel_DeliveryReceiving.Controls.Add(this.lb_DeliveryReceiving);
            this.panel_DeliveryReceiving.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_DeliveryReceiving.Location = new System.Drawing.Point(133, 0);
            this.panel_DeliveryReceiving.Margin = new System.Windows.Forms.Padding(0);
            this.panel_DeliveryReceiving.Name = "panel_DeliveryReceiving";
            this.panel_DeliveryReceiving.Size = new System.Drawing.Size(133, 87);
            this.panel_DeliveryReceiving.TabIndex = 1;
            // 
            // lb_DeliveryReceiving
            // 
            this.lb_DeliveryReceiving.BackColor = System.Drawing.Color.Transparent;
            this.lb_DeliveryReceiving.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_DeliveryReceiving.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_DeliveryReceiving.Image = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReceiving;
            this.lb_DeliveryReceiving.Location = new System.Drawing.Point(0, 0);
            this.lb_DeliveryReceiving.Name = "lb_DeliveryReceiving";
            this.lb_DeliveryReceiving.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_DeliveryReceiving.Size = new System.Drawing.Size(133, 87);
            this.lb_DeliveryReceiving.TabIndex = 1;
            this.lb_DeliveryReceiving.Text = "配送收货";
            this.lb_DeliveryReceiving.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_DeliveryReceiving.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_DeliveryReturning
            // 
            this.panel_DeliveryReturning.Controls.Add(this.lb_DeliveryReturning);
            this.panel_DeliveryReturning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_DeliveryReturning.Location = new System.Drawing.Point(269, 3);
            this.panel_DeliveryReturning.Name = "panel_DeliveryReturning";
            this.panel_DeliveryReturning.Size = new System.Drawing.Size(127, 81);
            this.panel_DeliveryReturning.TabIndex = 2;
            // 
            // lb_DeliveryReturning
            // 
            this.lb_DeliveryReturning.BackColor = System.Drawing.Color.Transparent;
            this.lb_DeliveryReturning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_DeliveryReturning.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_DeliveryReturning.Image = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReturning;
            this.lb_DeliveryReturning.Location = new System.Drawing.Point(0, 0);
            this.lb_DeliveryReturning.Name = "lb_DeliveryReturning";
            this.lb_DeliveryReturning.Padding = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.lb_DeliveryReturning.Size = new System.Drawing.Size(127, 81);
            this.lb_DeliveryReturning.TabIndex = 2;
            this.lb_DeliveryReturning.Text = "配退";
            this.lb_DeliveryReturning.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_DeliveryReturning.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_PriceAdjust
            // 
            this.panel_PriceAdjust.Controls.Add(this.lb_PriceAdjust);
            this.panel_PriceAdjust.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_PriceAdjust.Location = new System.Drawing.Point(402, 3);
            this.panel_PriceAdjust.Name = "panel_PriceAdjust";
            this.panel_PriceAdjust.Size = new System.Drawing.Size(128, 81);
            this.panel_PriceAdjust.TabIndex = 3;
            // 
            // lb_PriceAdjust
            // 
            this.lb_PriceAdjust.BackColor = System.Drawing.Color.Transparent;
            this.lb_PriceAdjust.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_PriceAdjust.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_PriceAdjust.Image = global::BravoVo.Properties.Resources.sheetMenu_PriceAdjust;
            this.lb_PriceAdjust.Location = new System.Drawing.Point(0, 0);
            this.lb_PriceAdjust.Name = "lb_PriceAdjust";
            this.lb_PriceAdjust.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_PriceAdjust.Size = new System.Drawing.Size(128, 81);
            this.lb_PriceAdjust.TabIndex = 3;
            this.lb_PriceAdjust.Text = "调价";
            this.lb_PriceAdjust.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_PriceAdjust.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_BOM
            // 
            this.panel_BOM.Controls.Add(this.lb_BOM);
            this.panel_BOM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_BOM.Location = new System.Drawing.Point(3, 90);
            this.panel_BOM.Name = "panel_BOM";
            this.panel_BOM.Size = new System.Drawing.Size(127, 81);
            this.panel_BOM.TabIndex = 4;
            // 
            // lb_BOM
            // 
            this.lb_BOM.BackColor = System.Drawing.Color.Transparent;
            this.lb_BOM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_BOM.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_BOM.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_BOM.Location = new System.Drawing.Point(0, 0);
            this.lb_BOM.Name = "lb_BOM";
            this.lb_BOM.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_BOM.Size = new System.Drawing.Size(127, 81);
            this.lb_BOM.TabIndex = 4;
            this.lb_BOM.Text = "调拨申请";
            this.lb_BOM.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_BOM.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_TransferOut
            // 
            this.panel_TransferOut.BackColor = System.Drawing.SystemColors.Window;
            this.panel_TransferOut.Controls.Add(this.lb_TransferOut);
            this.panel_TransferOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_TransferOut.Location = new System.Drawing.Point(133, 87);
            this.panel_TransferOut.Margin = new System.Windows.Forms.Padding(0);
            this.panel_TransferOut.Name = "panel_TransferOut";
            this.panel_TransferOut.Size = new System.Drawing.Size(133, 87);
            this.panel_TransferOut.TabIndex = 5;
            // 
            // lb_TransferOut
            // 
            this.lb_TransferOut.BackColor = System.Drawing.Color.Transparent;
            this.lb_TransferOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_TransferOut.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_TransferOut.Image = global::BravoVo.Properties.Resources.sheetMenu_TransferOut;
            this.lb_TransferOut.Location = new System.Drawing.Point(0, 0);
            this.lb_TransferOut.Name = "lb_TransferOut";
            this.lb_TransferOut.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_TransferOut.Size = new System.Drawing.Size(133, 87);
            this.lb_TransferOut.TabIndex = 5;
            this.lb_TransferOut.Text = "调拨出库";
            this.lb_TransferOut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_TransferOut.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_TransferIn
            // 
            this.panel_TransferIn.BackColor = System.Drawing.SystemColors.Window;
            this.panel_TransferIn.Controls.Add(this.lb_TransferIn);
            this.panel_TransferIn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_TransferIn.Location = new System.Drawing.Point(266, 87);
            this.panel_TransferIn.Margin = new System.Windows.Forms.Padding(0);
            this.panel_TransferIn.Name = "panel_TransferIn";
            this.panel_TransferIn.Size = new System.Drawing.Size(133, 87);
            this.panel_TransferIn.TabIndex = 6;
            // 
            // lb_TransferIn
            // 
            this.lb_TransferIn.BackColor = System.Drawing.Color.Transparent;
            this.lb_TransferIn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_TransferIn.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_TransferIn.Image = global::BravoVo.Properties.Resources.sheetMenu_TransferIn;
            this.lb_TransferIn.Location = new System.Drawing.Point(0, 0);
            this.lb_TransferIn.Name = "lb_TransferIn";
            this.lb_TransferIn.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_TransferIn.Size = new System.Drawing.Size(133, 87);
            this.lb_TransferIn.TabIndex = 6;
            this.lb_TransferIn.Text = "调拨入库";
            this.lb_TransferIn.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_TransferIn.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_SockTaking
            // 
            this.panel_SockTaking.Controls.Add(this.lb_SockTaking);
            this.panel_SockTaking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_SockTaking.Location = new System.Drawing.Point(402, 90);
            this.panel_SockTaking.Name = "panel_SockTaking";
            this.panel_SockTaking.Size = new System.Drawing.Size(128, 81);
            this.panel_SockTaking.TabIndex = 7;
            // 
            // lb_SockTaking
            // 
            this.lb_SockTaking.BackColor = System.Drawing.Color.Transparent;
            this.lb_SockTaking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_SockTaking.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_SockTaking.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_SockTaking.Location = new System.Drawing.Point(0, 0);
            this.lb_SockTaking.Name = "lb_SockTaking";
            this.lb_SockTaking.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_SockTaking.Size = new System.Drawing.Size(128, 81);
            this.lb_SockTaking.TabIndex = 7;
            this.lb_SockTaking.Text = "盘点录入";
            this.lb_SockTaking.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_SockTaking.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_BriefStocktaking
            // 
            this.panel_BriefStocktaking.Controls.Add(this.lb_BriefStocktaking);
            this.panel_BriefStocktaking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_BriefStocktaking.Location = new System.Drawing.Point(3, 177);
            this.panel_BriefStocktaking.Name = "panel_BriefStocktaking";
            this.panel_BriefStocktaking.Size = new System.Drawing.Size(127, 82);
            this.panel_BriefStocktaking.TabIndex = 8;
            // 
            // lb_BriefStocktaking
            // 
            this.lb_BriefStocktaking.BackColor = System.Drawing.Color.Transparent;
            this.lb_BriefStocktaking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_BriefStocktaking.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_BriefStocktaking.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_BriefStocktaking.Location = new System.Drawing.Point(0, 0);
            this.lb_BriefStocktaking.Name = "lb_BriefStocktaking";
            this.lb_BriefStocktaking.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_BriefStocktaking.Size = new System.Drawing.Size(127, 82);
            this.lb_BriefStocktaking.TabIndex = 8;
            this.lb_BriefStocktaking.Text = "快速盘点";
            this.lb_BriefStocktaking.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_BriefStocktaking.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_SupplierDeliveryReceiving
            // 
            this.panel_SupplierDeliveryReceiving.Controls.Add(this.lb_SupplierDeliveryReceiving);
            this.panel_SupplierDeliveryReceiving.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_SupplierDeliveryReceiving.Location = new System.Drawing.Point(136, 177);
            this.panel_SupplierDeliveryReceiving.Name = "panel_SupplierDeliveryReceiving";
            this.panel_SupplierDeliveryReceiving.Size = new System.Drawing.Size(127, 82);
            this.panel_SupplierDeliveryReceiving.TabIndex = 9;
            // 
            // lb_SupplierDeliveryReceiving
            // 
            this.lb_SupplierDeliveryReceiving.BackColor = System.Drawing.Color.Transparent;
            this.lb_SupplierDeliveryReceiving.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_SupplierDeliveryReceiving.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_SupplierDeliveryReceiving.Image = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReceiving;
            this.lb_SupplierDeliveryReceiving.Location = new System.Drawing.Point(0, 0);
            this.lb_SupplierDeliveryReceiving.Name = "lb_SupplierDeliveryReceiving";
            this.lb_SupplierDeliveryReceiving.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_SupplierDeliveryReceiving.Size = new System.Drawing.Size(127, 82);
            this.lb_SupplierDeliveryReceiving.TabIndex = 9;
            this.lb_SupplierDeliveryReceiving.Text = "采购收货";
            this.lb_SupplierDeliveryReceiving.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_SupplierDeliveryReceiving.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_SupplierDeliveryReturning
            // 
            this.panel_SupplierDeliveryReturning.Controls.Add(this.lb_SupplierDeliveryReturning);
            this.panel_SupplierDeliveryReturning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_SupplierDeliveryReturning.Location = new System.Drawing.Point(269, 177);
            this.panel_SupplierDeliveryReturning.Name = "panel_SupplierDeliveryReturning";
            this.panel_SupplierDeliveryReturning.Size = new System.Drawing.Size(127, 82);
            this.panel_SupplierDeliveryReturning.TabIndex = 10;
            // 
            // lb_SupplierDeliveryReturning
            // 
            this.lb_SupplierDeliveryReturning.BackColor = System.Drawing.Color.Transparent;
            this.lb_SupplierDeliveryReturning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_SupplierDeliveryReturning.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_SupplierDeliveryReturning.Image = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReturning;
            this.lb_SupplierDeliveryReturning.Location = new System.Drawing.Point(0, 0);
            this.lb_SupplierDeliveryReturning.Name = "lb_SupplierDeliveryReturning";
            this.lb_SupplierDeliveryReturning.Padding = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.lb_SupplierDeliveryReturning.Size = new System.Drawing.Size(127, 82);
            this.lb_SupplierDeliveryReturning.TabIndex = 10;
            this.lb_SupplierDeliveryReturning.Text = "采购退货";
            this.lb_SupplierDeliveryReturning.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_SupplierDeliveryReturning.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_StockAdjust
            // 
            this.panel_StockAdjust.BackColor = System.Drawing.SystemColors.Window;
            this.panel_StockAdjust.Controls.Add(this.lb_StockAdjust);
            this.panel_StockAdjust.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_StockAdjust.Location = new System.Drawing.Point(399, 174);
            this.panel_StockAdjust.Margin = new System.Windows.Forms.Padding(0);
            this.panel_StockAdjust.Name = "panel_StockAdjust";
            this.panel_StockAdjust.Size = new System.Drawing.Size(134, 88);
            this.panel_StockAdjust.TabIndex = 11;
            // 
            // lb_StockAdjust
            // 
            this.lb_StockAdjust.BackColor = System.Drawing.Color.Transparent;
            this.lb_StockAdjust.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_StockAdjust.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_StockAdjust.Image = global::BravoVo.Properties.Resources.sheetMenu_StockAdjust;
            this.lb_StockAdjust.Location = new System.Drawing.Point(0, 0);
            this.lb_StockAdjust.Name = "lb_StockAdjust";
            this.lb_StockAdjust.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_StockAdjust.Size = new System.Drawing.Size(134, 88);
            this.lb_StockAdjust.TabIndex = 11;
            this.lb_StockAdjust.Text = "报损";
            this.lb_StockAdjust.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_StockAdjust.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "业务单据";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(538, 364);
            this.pageBorder1.TabIndex = 6;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(116)))), ((int)(((byte)(140)))));
            // 
            // SheetMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 364);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.panelFoot);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SheetMenu";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "基础设置";
            this.Load += new System.EventHandler(this.SettingMenu_Load);
            this.panelFoot.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.panel_EnquiryRequest.ResumeLayout(false);
            this.panel_DeliveryReceiving.ResumeLayout(false);
            this.panel_DeliveryReturning.ResumeLayout(false);
            this.panel_PriceAdjust.ResumeLayout(false);
            this.panel_BOM.ResumeLayout(false);
            this.panel_TransferOut.ResumeLayout(false);
            this.panel_TransferIn.ResumeLayout(false);
            this.panel_SockTaking.ResumeLayout(false);
            this.panel_BriefStocktaking.ResumeLayout(false);
            this.panel_SupplierDeliveryReceiving.ResumeLayout(false);
            this.panel_SupplierDeliveryReturning.ResumeLayout(false);
            this.panel_StockAdjust.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelFoot;
        /// <summary>
        /// GetCurrentPanel indexes this table's Controls collection by currentNum, so its child
        /// order defines which panel each tile number highlights.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel panel_DeliveryReceiving;
        private System.Windows.Forms.Panel panel_TransferOut;
        private System.Windows.Forms.Panel panel_TransferIn;
        private System.Windows.Forms.Panel panel_StockAdjust;
        private BravoVo.UserControls.function.pageBorder pageBorder1;
        /// <summary>
        /// Its Click is wired to btnExit_Click, the same handler Escape calls.
        /// </summary>
        private BravoVo.UserControls.enterCon btn_close;
        /// <summary>
        /// The one panel the designer gives the light-blue highlight; the Load handler stores it as
        /// CurrentPanel so GetCurrentPanel can clear it on the first move.
        /// </summary>
        private System.Windows.Forms.Panel panel_EnquiryRequest;
        private System.Windows.Forms.Panel panel_DeliveryReturning;
        private System.Windows.Forms.Label lb_EnquiryRequest;
        private System.Windows.Forms.Label lb_DeliveryReceiving;
        private System.Windows.Forms.Label lb_DeliveryReturning;
        private System.Windows.Forms.Label lb_TransferOut;
        private System.Windows.Forms.Label lb_TransferIn;
        private System.Windows.Forms.Label lb_StockAdjust;
        private System.Windows.Forms.Panel panel_PriceAdjust;
        private System.Windows.Forms.Label lb_PriceAdjust;
        private System.Windows.Forms.Panel panel_SockTaking;
        private System.Windows.Forms.Label lb_SockTaking;
        /// <summary>
        /// panel_BOM holds tile 4, whose label reads 调拨申请 and opens Sheet_TransferRequest through
        /// EnterEvent case 4.
        /// </summary>
        private System.Windows.Forms.Panel panel_BOM;
        private System.Windows.Forms.Label lb_BOM;
        private System.Windows.Forms.Panel panel_BriefStocktaking;
        private System.Windows.Forms.Label lb_BriefStocktaking;
        private System.Windows.Forms.Panel panel_SupplierDeliveryReturning;
        private System.Windows.Forms.Label lb_SupplierDeliveryReturning;
        private System.Windows.Forms.Panel panel_SupplierDeliveryReceiving;
        private System.Windows.Forms.Label lb_SupplierDeliveryReceiving;

        #endregion
    }
}
