/*
 * Runs the point-of-sale screen for picking up pending online retail orders: staff filter the
 * loaded orders, select one, optionally lower line quantities, pay any balance due, and submit the
 * pickup to the server before a receipt prints. Selecting an order fills the labels and grid, and
 * stores each line's original quantity in RetailIndentEntryList. UpdateItemQty edits grid
 * quantities against those originals and clears IsAllOut when it lowers one. PickItemBtn_Click
 * collects the positive quantities, takes payment, splits stored-value card payments into gift
 * portions, and submits. On success it either removes the order or leaves the remaining quantities
 * on it. After a successful pickup, a background worker may send a member gift call built from a
 * ';'-joined argument.
 */
namespace BravoVo.OnlineOrder
{
    using CybeLix;
    using DorraVik;
    using JalnoVo;
    using BravoVo;
    using BravoVo.App_Code;
    using BravoVo.FuctionForm;
    using BravoVo.MenuSetting;
    using BravoVo.Properties;
    using BravoVo.UserControls;
    using BravoVo.UserControls.VipManage;
    using Quanerel.Core;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
using PelroTor;

    public class RetailIndentOrder : UserControl, keyToOrder
    {
        /// <summary>
        /// Original quantity of each line of the selected order, keyed by FlowId passed through
        /// VarToInt and back to string. It is rebuilt on every selection, and read by UpdateItemQty
        /// and by the remainder step after a partial pickup.
        /// </summary>
        private Dictionary<string, double> RetailIndentEntryList = new Dictionary<string, double>();
        /// <summary>
        /// Every pending order loaded for the POS branch, plus the storage branch's orders when
        /// that branch differs. A fully picked order is removed from this list, and the list box is
        /// rebound from it.
        /// </summary>
        private List<OnLineRetailIndent> RetailIndentList = new List<OnLineRetailIndent>();
        private IContainer components;
        public DataGridView dgvInfo;
        private UserControls.UserControlPay.BaseText baseText1;
        private Label lblOwe;
        private Label lblContactTel;
        private Label lblOper;
        private Label lblInmoney;
        private enterCon PickItemBtn;
        private Label lblTime;
        private Label labTip;
        private DataGridViewTextBoxColumn Barcode;
        private DataGridViewTextBoxColumn ItemName;
        private DataGridViewTextBoxColumn UnitName;
        private DataGridViewTextBoxColumn SizeIn;
        private DataGridViewTextBoxColumn ActualQty;
        private DataGridViewTextBoxColumn ActualPrice;
        private DataGridViewTextBoxColumn SubAmt;
        private BackgroundWorker backgroundWorker1;
        private enterCon PrintBtn;
        private FullBoardNum fullBoardNum1;
        /// <summary>
        /// Decides what happens after a successful pickup. True removes the order, and false
        /// recomputes each line's remaining quantity. Only UpdateItemQty sets it false, and only a
        /// new selection sets it back to true.
        /// </summary>
        private bool IsAllOut = true;
        /// <summary>
        /// Read from the "Pos_ISEnabledTouch" setting on load. When true, the number pad appears
        /// whenever the filter box gains focus.
        /// </summary>
        public bool isTouch;
        /// <summary>
        /// Host form that Esc closes. It is public and set from outside, so it may be null, and
        /// then Esc does nothing.
        /// </summary>
        public OrderMain CurrentParent;
        /// <summary>
        /// Order currently shown in the labels and grid. Print and pickup refuse to run while it is
        /// null, and a full pickup sets it back to null.
        /// </summary>
        public OnLineRetailIndent RetailIndentObj;
        /// <summary>
        /// Read from the "Vip_OnlineDepositEnable" setting on load. The worker sends nothing unless
        /// it is true.
        /// </summary>
        public bool Vip_OnlineDepositEnable;
        private ListBox OrderListBox;
        private TextBoxFlower txtFilter;
        private ImageButton btn_search;
        private Label label1;
        private enterCon enterEsc;
        private Label label8;
        private Label labConAddr;
        private Label addresslab;
        private TextBox txtMemo;
        private Label label2;
        private Label label3;
        private Label label4;

        public RetailIndentOrder()
        {
            // Only builds the controls. Orders and settings are loaded in the Load handler, so
            // nothing is bound yet after construction.
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs on a worker thread, started after a successful pickup of an order whose number is
        /// 18 or more characters. It touches no controls and only reads the argument and
        /// Vip_OnlineDepositEnable.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is split on ';'. Index 1 must be "9", and more than five parts must be
            // present, or nothing is sent. Indexes 2–5 are read as VipId, amount, Other3 and
            // VipClsId.
            string[] strArray = e.Argument.ToString().Split(new char[] { ';' });
            // Index 1 is read before the length test below, so the argument must contain at least
            // one ';' for this line to succeed.
            string status = BaseUtil.VarToStr(strArray[1]).Trim();
            string vipId = string.Empty;
            string amount = string.Empty;
            string openId = string.Empty;
            string vipClsId = string.Empty;
            if (((strArray.Length > 5) && "9".Equals(status)) && this.Vip_OnlineDepositEnable)
            {
                vipId = strArray[2];
                amount = strArray[3];
                openId = strArray[4];
                vipClsId = strArray[5];
                // VipId, Other3 and VipClsId must all be non-empty. The amount is passed as
                // parsed, even when it is empty.
                if ((!string.IsNullOrEmpty(vipId) && !string.IsNullOrEmpty(openId)) && !string.IsNullOrEmpty(vipClsId))
                {
                    // The branch sent here is the POS branch, even though the pickup itself was
                    // submitted with the storage id as the receiving branch.
                    WXPayBLL.SetWxOnlineCostGiftInfo(openId, User.posBranchId, vipClsId, BaseUtil.VarToFloat(amount));
                }
            }
        }

        /// <summary>
        /// This handler is also called by the Enter key and by the number pad's enter key with null
        /// arguments, so it must not use sender or e.
        /// </summary>
        private void btn_search_Click(object sender, EventArgs e)
        {
            // An empty filter shows every loaded order again. A filter of spaces is not empty
            // here, but it is trimmed to empty inside the match. Since every string contains "",
            // it then matches every order by order number.
            if (string.IsNullOrEmpty(this.txtFilter.Text))
            {
                // FindAll(p => true) hands the list box a fresh copy, so rebinding refreshes after
                // items were removed.
                this.OrderListBox.DataSource = this.RetailIndentList.FindAll(p => true);
            }
            else
            {
                // A match requires exactly equal contact mobile, member mobile or member id. An
                // order number only needs to contain the filter text. Null fields on an order
                // throw on Trim.
                this.OrderListBox.DataSource = this.RetailIndentList.FindAll(p => (((BaseUtil.VarToStr(p.ConMobile.Trim()) == BaseUtil.VarToStr(this.txtFilter.Text.Trim())) || (BaseUtil.VarToStr(p.VipMobile.Trim()) == BaseUtil.VarToStr(this.txtFilter.Text.Trim()))) || (((BaseUtil.VarToStr(p.VipId.Trim()) == BaseUtil.VarToStr(this.txtFilter.Text.Trim())) || BaseUtil.VarToStr(p.OrderNo.Trim()).Contains(BaseUtil.VarToStr(this.txtFilter.Text.Trim()))))));
            }
        }

        public void DataViewRowChange(int i)
        {
            // With MultiSelect off, SelectedRows holds at most one row. An empty grid, or one with
            // no selection, makes this a no-op.
            if (this.dgvInfo.SelectedRows.Count == 0)
            {
                return;
            }
            // For example, row 0 selected and i = −1 gives −1, which is ignored. In a 3-row grid,
            // row 2 and i = 1 gives 3, which is also ignored.
            int index = this.dgvInfo.SelectedRows[0].Index;
            // Moves the grid selection by i rows and ignores moves past either end. Left and Right
            // keys use this.
            if (((index + i) >= 0) && ((index + i) < this.dgvInfo.RowCount))
            {
                this.dgvInfo.Rows[index + i].Selected = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Components held in the container are released before the base class disposes its
            // child controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A click anywhere in the grid edits the selected row, not the clicked cell. UpdateItemQty
        /// returns silently when a balance is still due or no order is shown.
        /// </summary>
        private void dgvInfo_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            this.UpdateItemQty();
        }

        private void enterEsc_Click(object sender, EventArgs e)
        {
            // Closing the host form ends the screen. Nothing on this control is reset first.
            if (this.CurrentParent != null)
            {
                this.CurrentParent.Close();
            }
        }

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clearing from the pad only empties the text. The list keeps its current filter until
            // a search runs again.
            this.txtFilter.Text = "";
        }

        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            // The pad's enter key hides the pad and then runs the same search as the Enter key and
            // the search button.
            this.fullBoardNum1.Visible = false;
            this.btn_search_Click(null, null);
        }

        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {
            // Keeps the pad 40 pixels below the filter box's top edge, which is the same placement
            // Load and txtFilter_Enter use.
            this.fullBoardNum1.Location = new Point(this.txtFilter.Location.X, this.txtFilter.Location.Y + 40);
        }

        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            // Closing only hides the pad. The filter text and the list are unchanged.
            this.fullBoardNum1.Visible = false;
        }

        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            // The pad's number key repositions the pad in the same way as its other keys.
            this.fullBoardNum1.Location = new Point(this.txtFilter.Location.X, this.txtFilter.Location.Y + 40);
        }

        /// <summary>
        /// Fetches an order's earlier payments for the reprint path. PickItemBtn_Click fetches the
        /// same data directly, inside its own online branch and without this catch.
        /// </summary>
        private DataTable GetOldRetailPayEntityList()
        {
            // The table stays empty when offline, when OrderAmt is zero or negative, or when the
            // call throws. The printer therefore always receives a non-null table.
            DataTable retailPayEntity = new DataTable();
            try
            {
                // Earlier payments are looked up only while online and for a positive order
                // amount. On failure the error is logged and an empty table is printed with the
                // receipt.
                if (MainMenuForm.isInternet && RetailIndentObj.OrderAmt > 0)
                {
                    retailPayEntity = new PaymentClient().GetRetailPayEntity(RetailIndentObj.VoucherId);
                }
            }
            catch (Exception ex)
            {
                Share.Log(ex.Message, false);
            }
            // Returns either the fetched table or the empty one created above. Callers cannot tell
            // a failure apart from an order with no earlier payments.
            return retailPayEntity;
        }

        /// <summary>
        /// Builds the layout and wires the event handlers for the list box, grid clicks, buttons,
        /// worker and Load. The number pad's events are wired in Load instead. The list box is
        /// owner-drawn with fixed-height rows, so OrderListBox_DrawItem paints every row. Grid
        /// columns bind through DataPropertyName, and SizeIn binds to "Size". The quantity column
        /// is named "ActualQty" because the code reads the cell with Cells["ActualQty"].
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            DataGridViewCellStyle style2 = new DataGridViewCellStyle();
            DataGridViewCellStyle style3 = new DataGridViewCellStyle();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(RetailIndentOrder));
            this.OrderListBox = new ListBox();
            this.label1 = new Label();
            this.label8 = new Label();
            this.labConAddr = new Label();
            this.addresslab = new Label();
            this.txtMemo = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.dgvInfo = new DataGridView();
            this.Barcode = new DataGridViewTextBoxColumn();
            this.ItemName = new DataGridViewTextBoxColumn();
            this.UnitName = new DataGridViewTextBoxColumn();
            this.SizeIn = new DataGridViewTextBoxColumn();
            this.ActualQty = new DataGridViewTextBoxColumn();
            this.ActualPrice = new DataGridViewTextBoxColumn();
            this.SubAmt = new DataGridViewTextBoxColumn();
            this.lblOwe = new Label();
            this.lblContactTel = new Label();
            this.lblOper = new Label();
            this.lblInmoney = new Label();
            this.lblTime = new Label();
            this.PickItemBtn = new enterCon();
            this.enterEsc = new enterCon();
            this.txtFilter = new TextBoxFlower();
            this.btn_search = new ImageButton();
            this.baseText1 = new UserControls.UserControlPay.BaseText();
            this.labTip = new Label();
            this.backgroundWorker1 = new BackgroundWorker();
            this.PrintBtn = new enterCon();
            this.fullBoardNum1 = new FullBoardNum();
            ((ISupportInitialize)this.dgvInfo).BeginInit();
            base.SuspendLayout();
            this.OrderListBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left;
            this.OrderListBox.BorderStyle = BorderStyle.None;
            this.OrderListBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.OrderListBox.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.OrderListBox.ForeColor = Color.FromArgb(0x3d, 0x3d, 0x3d);
            this.OrderListBox.FormattingEnabled = true;
            this.OrderListBox.ItemHeight = 0x23;
            this.OrderListBox.Location = new Point(3, 0x3e);
            this.OrderListBox.Name = "OrderListBox";
            this.OrderListBox.Size = new Size(0xd5, 0x1c7);
            this.OrderListBox.TabIndex = 0x80;
            this.OrderListBox.DrawItem += new DrawItemEventHandler(this.OrderListBox_DrawItem);
            this.OrderListBox.SelectedIndexChanged += new EventHandler(this.OrderListBox_SelectedIndexChanged);
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label1.ForeColor = Color.FromArgb(0x3d, 0x3d, 0x3d);
            this.label1.Location = new Point(0x1c, 0x13);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0xbc, 0x15);
            this.label1.TabIndex = 0x84;
            this.label1.Text = "订单号/会员卡号/手机号:";
            this.label8.AutoSize = true;
            this.label8.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label8.Location = new Point(530, 0x49);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x44, 0x11);
            this.label8.TabIndex = 0x99;
            this.label8.Text = "已收金额：";
            this.labConAddr.AutoSize = true;
            this.labConAddr.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.labConAddr.Location = new Point(0x22a, 0x8e);
            this.labConAddr.Name = "labConAddr";
            this.labConAddr.Size = new Size(0x2c, 0x11);
            this.labConAddr.TabIndex = 0x98;
            this.labConAddr.Text = "备注：";
            this.addresslab.AutoSize = true;
            this.addresslab.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.addresslab.Location = new Point(0x21e, 0x6c);
            this.addresslab.Name = "addresslab";
            this.addresslab.Size = new Size(0x38, 0x11);
            this.addresslab.TabIndex = 0x97;
            this.addresslab.Text = "提货人：";
            this.txtMemo.Location = new Point(604, 0x8e);
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.ReadOnly = true;
            this.txtMemo.Size = new Size(180, 0x45);
            this.txtMemo.TabIndex = 0x9a;
            this.label2.AutoSize = true;
            this.label2.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label2.Location = new Point(0x10c, 0x4b);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x44, 0x11);
            this.label2.TabIndex = 0x9e;
            this.label2.Text = "待收金额：";
            this.label3.AutoSize = true;
            this.label3.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label3.Location = new Point(0xf4, 0x8e);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x5c, 0x11);
            this.label3.TabIndex = 0x9d;
            this.label3.Text = "预计提货时间：";
            this.label4.AutoSize = true;
            this.label4.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.label4.Location = new Point(0x10c, 0x6c);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x44, 0x11);
            this.label4.TabIndex = 0x9c;
            this.label4.Text = "提货电话：";
            this.dgvInfo.AllowUserToAddRows = false;
            this.dgvInfo.AllowUserToDeleteRows = false;
            this.dgvInfo.AllowUserToResizeRows = false;
            this.dgvInfo.BackgroundColor = Color.White;
            this.dgvInfo.BorderStyle = BorderStyle.None;
            this.dgvInfo.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            style.BackColor = Color.FromArgb(0xf3, 0xf4, 0xf6);
            style.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.dgvInfo.ColumnHeadersDefaultCellStyle = style;
            this.dgvInfo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvInfo.Columns.AddRange(new DataGridViewColumn[] { this.Barcode, this.ItemName, this.UnitName, this.SizeIn, this.ActualQty, this.ActualPrice, this.SubAmt });
            style2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style2.BackColor = SystemColors.Window;
            style2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style2.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            style2.SelectionBackColor = Color.FromArgb(0xdb, 0xee, 0xff);
            style2.SelectionForeColor = SystemColors.ControlText;
            style2.WrapMode = DataGridViewTriState.False;
            this.dgvInfo.DefaultCellStyle = style2;
            this.dgvInfo.GridColor = Color.FromArgb(0xc5, 0xc5, 0xc5);
            this.dgvInfo.Location = new Point(0xf7, 0xef);
            this.dgvInfo.MultiSelect = false;
            this.dgvInfo.Name = "dgvInfo";
            this.dgvInfo.ReadOnly = true;
            style3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style3.BackColor = Color.FromArgb(0xf3, 0xf4, 0xf6);
            style3.Font = new Font("微软雅黑", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style3.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            style3.SelectionBackColor = SystemColors.Highlight;
            style3.SelectionForeColor = SystemColors.HighlightText;
            style3.WrapMode = DataGridViewTriState.True;
            this.dgvInfo.RowHeadersDefaultCellStyle = style3;
            this.dgvInfo.RowHeadersVisible = false;
            this.dgvInfo.RowTemplate.Height = 0x1c;
            this.dgvInfo.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvInfo.Size = new Size(0x219, 0xec);
            this.dgvInfo.TabIndex = 160;
            this.dgvInfo.CellMouseClick += new DataGridViewCellMouseEventHandler(this.dgvInfo_CellMouseClick);
            this.Barcode.DataPropertyName = "Barcode";
            this.Barcode.HeaderText = "国际条码";
            this.Barcode.Name = "Barcode";
            this.Barcode.ReadOnly = true;
            this.Barcode.Width = 0x69;
            this.ItemName.DataPropertyName = "ItemName";
            this.ItemName.HeaderText = "商品名称";
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            this.ItemName.Width = 130;
            this.UnitName.DataPropertyName = "UnitName";
            this.UnitName.HeaderText = "单位";
            this.UnitName.Name = "UnitName";
            this.UnitName.ReadOnly = true;
            this.UnitName.Width = 40;
            this.SizeIn.DataPropertyName = "Size";
            this.SizeIn.HeaderText = "规格";
            this.SizeIn.Name = "SizeIn";
            this.SizeIn.ReadOnly = true;
            this.SizeIn.Width = 40;
            this.ActualQty.DataPropertyName = "ActualQty";
            this.ActualQty.HeaderText = "数量";
            this.ActualQty.Name = "ActualQty";
            this.ActualQty.ReadOnly = true;
            this.ActualQty.Width = 60;
            this.ActualPrice.DataPropertyName = "ActualPrice";
            this.ActualPrice.HeaderText = "单价";
            this.ActualPrice.Name = "ActualPrice";
            this.ActualPrice.ReadOnly = true;
            this.ActualPrice.Width = 60;
            this.SubAmt.DataPropertyName = "SubAmt";
            this.SubAmt.HeaderText = "金额";
            this.SubAmt.Name = "SubAmt";
            this.SubAmt.ReadOnly = true;
            this.lblOwe.AutoSize = true;
            this.lblOwe.Location = new Point(0x156, 80);
            this.lblOwe.Name = "lblOwe";
            this.lblOwe.Size = new Size(0x17, 12);
            this.lblOwe.TabIndex = 0xa3;
            this.lblOwe.Text = "Owe";
            this.lblContactTel.AutoSize = true;
            this.lblContactTel.Location = new Point(0x156, 0x6f);
            this.lblContactTel.Name = "lblContactTel";
            this.lblContactTel.Size = new Size(0x41, 12);
            this.lblContactTel.TabIndex = 0xa4;
            this.lblContactTel.Text = "ContactTel";
            this.lblOper.AutoSize = true;
            this.lblOper.Location = new Point(0x25a, 0x6f);
            this.lblOper.Name = "lblOper";
            this.lblOper.Size = new Size(0x1d, 12);
            this.lblOper.TabIndex = 0xa7;
            this.lblOper.Text = "Oper";
            this.lblInmoney.AutoSize = true;
            this.lblInmoney.Location = new Point(0x25a, 0x4c);
            this.lblInmoney.Name = "lblInmoney";
            this.lblInmoney.Size = new Size(0x2f, 12);
            this.lblInmoney.TabIndex = 0xa6;
            this.lblInmoney.Text = "Inmoney";
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new Point(0x156, 0x93);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new Size(0x1d, 12);
            this.lblTime.TabIndex = 0xa9;
            this.lblTime.Text = "Time";
            this.PickItemBtn.BackgroundImage = Resources.btn_blue;
            this.PickItemBtn.BackgroundImageLayout = ImageLayout.Stretch;
            this.PickItemBtn.defaultBackImage = Resources.btn_blue;
            this.PickItemBtn.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.PickItemBtn.IsActive = 0;
            this.PickItemBtn.labColor = Color.White;
            this.PickItemBtn.labFont = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.PickItemBtn.labImageLayout = ImageLayout.Stretch;
            this.PickItemBtn.labStrText = "确认提货 Y";
            this.PickItemBtn.Location = new Point(0x217, 0x1e1);
            this.PickItemBtn.Margin = new Padding(3, 4, 3, 4);
            this.PickItemBtn.Name = "PickItemBtn";
            this.PickItemBtn.Size = new Size(0x5f, 0x20);
            this.PickItemBtn.TabIndex = 0xa8;
            this.PickItemBtn.Click += new EventHandler(this.PickItemBtn_Click);
            this.enterEsc.BackgroundImage = Resources.btn_white;
            this.enterEsc.BackgroundImageLayout = ImageLayout.Stretch;
            this.enterEsc.defaultBackImage = Resources.btn_white;
            this.enterEsc.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.enterEsc.ForeColor = SystemColors.Desktop;
            this.enterEsc.IsActive = 0;
            this.enterEsc.labColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.enterEsc.labFont = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.enterEsc.labImageLayout = ImageLayout.Stretch;
            this.enterEsc.labStrText = "退出 Esc";
            this.enterEsc.Location = new Point(0x296, 0x1e1);
            this.enterEsc.Margin = new Padding(3, 4, 3, 4);
            this.enterEsc.Name = "enterEsc";
            this.enterEsc.Size = new Size(0x5f, 0x20);
            this.enterEsc.TabIndex = 0x93;
            this.enterEsc.Click += new EventHandler(this.enterEsc_Click);
            this.txtFilter.Font = new Font("微软雅黑", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.txtFilter.Location = new Point(0xea, 0x10);
            this.txtFilter.Margin = new Padding(0);
            this.txtFilter.MaxLength = 0x7fff;
            this.txtFilter.Multiline = false;
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.PasswordChar = '\0';
            this.txtFilter.ReadOnly = false;
            this.txtFilter.Size = new Size(0x18c, 30);
            this.txtFilter.TabIndex = 130;
            this.txtFilter.UseSystemPasswordChar = false;
            this.btn_search.BackColor = Color.Transparent;
            this.btn_search.Content = "查询 Enter";
            this.btn_search.DefaultBgImage = Resources.btn_blue;
            this.btn_search.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btn_search.ForeColor = Color.White;
            this.btn_search.Location = new Point(0x296, 0x10);
            this.btn_search.Margin = new Padding(0);
            this.btn_search.MoueseHoverBgImage = (Image) manager.GetObject("btn_search.MoueseHoverBgImage");
            this.btn_search.MouseClickImage = (Image) manager.GetObject("btn_search.MouseClickImage");
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new Size(0x5f, 0x20);
            this.btn_search.TabIndex = 0x83;
            this.btn_search.Click += new EventHandler(this.btn_search_Click);
            this.baseText1.BackColor = Color.FromArgb(0xcf, 0xd6, 0xe2);
            this.baseText1.Location = new Point(0xe0, 11);
            this.baseText1.Margin = new Padding(0);
            this.baseText1.Name = "baseText1";
            this.baseText1.Padding = new Padding(1);
            this.baseText1.Size = new Size(0x1a0, 0x2a);
            this.baseText1.TabIndex = 0xa1;
            this.labTip.AutoSize = true;
            this.labTip.Location = new Point(0xf5, 220);
            this.labTip.Name = "labTip";
            this.labTip.Size = new Size(0x14f, 12);
            this.labTip.TabIndex = 170;
            this.labTip.Text = "注：待收金额为0,才能多次提货，左右键进行换行，Z修改数量";
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.PrintBtn.BackgroundImage = Resources.btn_blue;
            this.PrintBtn.BackgroundImageLayout = ImageLayout.Stretch;
            this.PrintBtn.defaultBackImage = Resources.btn_blue;
            this.PrintBtn.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.PrintBtn.IsActive = 0;
            this.PrintBtn.labColor = Color.White;
            this.PrintBtn.labFont = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.PrintBtn.labImageLayout = ImageLayout.Stretch;
            this.PrintBtn.labStrText = "打印 F2";
            this.PrintBtn.Location = new Point(0x198, 0x1e1);
            this.PrintBtn.Margin = new Padding(3, 4, 3, 4);
            this.PrintBtn.Name = "PrintBtn";
            this.PrintBtn.Size = new Size(0x5f, 0x20);
            this.PrintBtn.TabIndex = 0xac;
            this.PrintBtn.Click += new EventHandler(this.PrintBtn_Click);
            this.fullBoardNum1.Location = new Point(0x112, 0x9f);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "1";
            this.fullBoardNum1.Size = new Size(250, 200);
            this.fullBoardNum1.TabIndex = 0xb0;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0xf1, 0xef, 0xf1);
            base.Controls.Add(this.fullBoardNum1);
            base.Controls.Add(this.PrintBtn);
            base.Controls.Add(this.labTip);
            base.Controls.Add(this.lblTime);
            base.Controls.Add(this.PickItemBtn);
            base.Controls.Add(this.lblOper);
            base.Controls.Add(this.lblInmoney);
            base.Controls.Add(this.lblContactTel);
            base.Controls.Add(this.lblOwe);
            base.Controls.Add(this.dgvInfo);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.txtMemo);
            base.Controls.Add(this.label8);
            base.Controls.Add(this.labConAddr);
            base.Controls.Add(this.addresslab);
            base.Controls.Add(this.enterEsc);
            base.Controls.Add(this.txtFilter);
            base.Controls.Add(this.btn_search);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.OrderListBox);
            base.Controls.Add(this.baseText1);
            base.Name = "RetailIndentOrder";
            base.Size = new Size(0x31e, 0x207);
            base.Load += new EventHandler(this.RetailIndentOrder_Load);
            ((ISupportInitialize)this.dgvInfo).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// With no order selected, SelectedIndex is −1. Down (+1) then gives 0 and selects the
        /// first order, while Up gives −2 and is ignored.
        /// </summary>
        public void ListRowChange(int i)
        {
            // Moves the order selection by i and ignores moves past either end. Up and Down keys
            // use this.
            if (((this.OrderListBox.SelectedIndex + i) >= 0) && ((this.OrderListBox.SelectedIndex + i) < this.OrderListBox.Items.Count))
            {
                // Changing SelectedIndex raises SelectedIndexChanged, which reloads the labels,
                // the grid and the original quantities for the newly selected order.
                this.OrderListBox.SelectedIndex += i;
            }
        }

        /// <summary>
        /// Keyboard shortcuts for this screen. Returns true when the key is handled here, so the
        /// caller does not process it further.
        /// </summary>
        public bool keyOnOrder(Keys k)
        {
            // k is matched as a whole value. If the caller passes modifier bits with it, a
            // combination such as Shift+Z matches no case here.
            switch (k)
            {
                case Keys.Left:
                    this.DataViewRowChange(-1);
                    return true;

                case Keys.Right:
                    this.DataViewRowChange(1);
                    return true;

                case Keys.Up:
                    this.ListRowChange(-1);
                    return true;

                case Keys.Down:
                    this.ListRowChange(1);
                    return true;

                // Enter runs the search, not the pickup. The pickup is bound to Y.
                case Keys.Return:
                    this.btn_search_Click(null, null);
                    return true;

                case Keys.Escape:
                    this.enterEsc_Click(null, null);
                    return true;

                case Keys.F2:
                    this.PrintBtn_Click(null, null);
                    return true;

                // Z opens the quantity editor for the selected grid row, which does the same as
                // clicking a grid cell.
                case Keys.Z:
                    this.UpdateItemQty();
                    return true;

                // Y runs the full pickup path, including its payment dialog and its server calls.
                case Keys.Y:
                    this.PickItemBtn_Click(null, null);
                    return true;
            }
            // Unlisted keys are left for the caller to process.
            return false;
        }

        private void OrderListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            int index = e.Index;
            // The list box raises DrawItem with index −1 when empty, and nothing is drawn then.
            if (index >= 0)
            {
                Graphics graphics = e.Graphics;
                Rectangle bounds = e.Bounds;
                // List items are OnLineRetailIndent objects because the DataSource is a list of
                // them. Each row shows only the order number.
                string orderNo = ((OnLineRetailIndent) this.OrderListBox.Items[index]).OrderNo;
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    // The selected row uses the same light blue as the grid's selection colour, so
                    // the two selections look alike.
                    graphics.FillRectangle(new SolidBrush(Color.FromArgb(0xff, 0xdb, 0xee, 0xff)), bounds);
                }
                else
                {
                    graphics.FillRectangle(new SolidBrush(Color.White), bounds);
                }
                // Each row repaints its background on every draw. No focus rectangle is drawn.
                TextRenderer.DrawText(graphics, orderNo, e.Font, bounds, Color.Black, TextFormatFlags.VerticalCenter);
            }
        }

        private void OrderListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A rebind or a cleared selection can raise this event with no item. The null check
            // below then skips filling, but the dictionary is still reset.
            OnLineRetailIndent selectedItem = (OnLineRetailIndent) this.OrderListBox.SelectedItem;
            // The original quantities are recorded here keyed by integer FlowId. UpdateItemQty
            // caps edits against them, and remainders after a partial pickup are computed from
            // them. A duplicate FlowId in one order throws on Add.
            this.RetailIndentEntryList = new Dictionary<string, double>();
            if (selectedItem != null)
            {
                // ReceivalAmt is the balance still due. UpdateItemQty and PickItemBtn_Click both
                // branch on whether it is greater than zero.
                this.lblOwe.Text = selectedItem.ReceivalAmt.ToString();
                this.lblInmoney.Text = selectedItem.OrderAmt.ToString();
                this.lblContactTel.Text = selectedItem.ConMobile;
                this.lblOper.Text = selectedItem.Consignee;
                this.lblTime.Text = selectedItem.SendDate;
                this.txtMemo.Text = selectedItem.Memo;
                // Turned off before binding so the grid shows only the columns built in
                // InitializeComponent.
                this.dgvInfo.AutoGenerateColumns = false;
                // The grid is bound to the order's own entry list. The remainder step after a
                // partial pickup reads entry.ActualQty, so it sees the picked quantity only
                // because quantity edits go through this binding.
                this.dgvInfo.DataSource = selectedItem.OnLRetailIndentList;
                this.RetailIndentObj = selectedItem;
                // Selecting an order resets the partial-pickup flag. A lowered quantity on a
                // previously selected order does not carry over.
                this.IsAllOut = true;
                foreach (OnLineRetailIndentEntry entry in selectedItem.OnLRetailIndentList)
                {
                    // Both UpdateItemQty and the remainder step must build the key with this same
                    // VarToInt conversion, or their dictionary lookups fail.
                    this.RetailIndentEntryList.Add(BaseUtil.VarToInt(entry.FlowId).ToString(), entry.ActualQty);
                }
            }
        }

        /// <summary>
        /// Submits a pickup of the selected order. Steps run in this order: guards, collecting
        /// picked lines, fetching earlier payments, the payment dialog, the member message, the
        /// gift split, an order status update for long order numbers, the submission, and finally
        /// printing and the list update.
        /// </summary>
        private void PickItemBtn_Click(object sender, EventArgs e)
        {
            if (this.RetailIndentObj == null)
            {
                MessageHelper.ShowInfo("没有提货数据，请输入小票号检索。", null);
            }
            else if (this.OrderListBox.SelectedItem == null)
            {
                MessageHelper.ShowInfo("请选择提货单。", null);
            }
            else if (MainMenuForm.isInternet)
            {
                List<RetailEntryEntity> details = new List<RetailEntryEntity>();
                // Always ends equal to details.Count. Zero means every row's quantity is zero or
                // below.
                int pickedCount = 0;
                // Grid rows are matched to OnLRetailIndentList by index. This relies on the grid
                // being bound to that list in its order, unsorted.
                for (int i = 0; i < this.dgvInfo.Rows.Count; i++)
                {
                    // The cell holds the quantity shown, which is the original or the value set by
                    // UpdateItemQty.
                    double pickQty = BaseUtil.VarToFloat(this.dgvInfo.Rows[i].Cells["ActualQty"].Value);
                    this.RetailIndentObj.OnLRetailIndentList[i].ItemId.Trim();
                    // Only rows with a positive quantity are submitted. Zero-quantity lines are
                    // left for a later pickup.
                    if (pickQty > 0.0)
                    {
                        // FlowId is sent through plain ToString here, not through the VarToInt
                        // form used for dictionary keys.
                        RetailEntryEntity item = new RetailEntryEntity {
                            ActualQty = pickQty,
                            FlowId = this.RetailIndentObj.OnLRetailIndentList[i].FlowId.ToString()
                        };
                        details.Add(item);
                        pickedCount++;
                    }
                }
                if (pickedCount == 0)
                {
                    MessageHelper.ShowInfo("请选择提货数量", null);
                }
                else
                {
                    DataTable oldRetailPayEntityList = new DataTable();
                    // Earlier payments are fetched only for orders with a positive OrderAmt. They
                    // are passed to the receipt alongside the new payments.
                    if (this.RetailIndentObj.OrderAmt > 0.0)
                    {
                        // Unlike GetOldRetailPayEntityList, this call has no catch of its own, so
                        // an error ends the handler before any payment is taken.
                        oldRetailPayEntityList = new PaymentClient().GetRetailPayEntity(this.RetailIndentObj.VoucherId);
                    }
                    // Stays empty when nothing is due. Later steps count and filter it, so it must
                    // not be null on that path.
                    List<RetailPay> retailPayList = new List<RetailPay>();
                    // A balance due opens the payment dialog for ReceivalAmt rounded to 2
                    // decimals. Cancelling aborts the whole pickup.
                    if (this.RetailIndentObj.ReceivalAmt > 0.0)
                    {
                        // For example, a ReceivalAmt of 12.5 shows as "12.50" in the dialog, which
                        // is tied to this order's Id and the online-order sell way.
                        PayMentForm form = new PayMentForm {
                            theSellway = eSellway.OnlineOrder,
                            theMainId = this.RetailIndentObj.Id,
                            _isWxOnLine = true,
                            TotalMoney = Math.Round(BaseUtil.VarToFloat(this.RetailIndentObj.ReceivalAmt), 2).ToString("f2")
                        };
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            retailPayList = form.RetailPayList;
                        }
                        else
                        {
                            return;
                        }
                    }
                    // Stays empty when there is no member or the build fails. The request still
                    // sets IsSendMsg to true, with an empty SendMsg.
                    string vipMessage = string.Empty;
                    try
                    {
                        // A member message is built only for orders with a VipId. It uses the
                        // payments just taken, or the order's online payments when none were taken
                        // here. Build errors are logged and the pickup continues with an empty
                        // message.
                        if (!string.IsNullOrEmpty(this.RetailIndentObj.VipId))
                        {
                            // Both branches build the same items and totals. They differ only in
                            // whether the payments come from this dialog or from the order's
                            // OnLinePayList.
                            if ((retailPayList != null) && (retailPayList.Count > 0))
                            {
                                // opertime carries only the date, as yyyyMMdd, with no time of
                                // day.
                                SendVipMessage message = new SendVipMessage {
                                    branchname = User.posBranchName,
                                    orderid = this.RetailIndentObj.VoucherId,
                                    operid = User.oper.Id,
                                    opertime = DateTime.Now.ToString("yyyyMMdd"),
                                    item = new List<SendVipMessageItem>()
                                };
                                foreach (OnLineRetailIndentEntry entry in this.RetailIndentObj.OnLRetailIndentList)
                                {
                                    // Quantities are rounded to three decimals through an "f3"
                                    // string, so 1.23456 is sent as 1.235.
                                    SendVipMessageItem messageItem = new SendVipMessageItem {
                                        itemno = entry.ItemId,
                                        itemname = entry.ItemName,
                                        qty = BaseUtil.VarToFloat(entry.ActualQty.ToString("f3")),
                                        price = entry.ActualPrice,
                                        amout = entry.SubAmt
                                    };
                                    message.item.Add(messageItem);
                                }
                                // Sale amount is the sum of SubAmt plus the per-line discount
                                // (OriginalPrice − ActualPrice) × ActualQty. For example, 2 items
                                // at 10 sold for 8 gives 16 + 4 = 20, with discount 4.
                                double subAmtSum = this.RetailIndentObj.OnLRetailIndentList.Sum(x => x.SubAmt);
                                double discountSum = this.RetailIndentObj.OnLRetailIndentList.Sum(x => (x.OriginalPrice - x.ActualPrice) * x.ActualQty);
                                message.saleamount = subAmtSum + discountSum;
                                // discountamt is the absolute value of the discount, while
                                // saleamount keeps its sign. For example, one item originally
                                // priced 8 and sold at 10 gives realamt 10, saleamount 8 and
                                // discountamt 2.
                                message.discountamt = Math.Abs(discountSum);
                                message.realamt = subAmtSum;
                                message.pay = new List<SendVipMessagePay>();
                                foreach (RetailPay pay in retailPayList)
                                {
                                    message.pay.Add(new SendVipMessagePay { payway = pay.PayWay, payName = pay.PayWayName, payamout = pay.PayAmt });
                                }
                                // The message is serialized with Json.NET's default settings, so
                                // the property names appear exactly as written.
                                vipMessage = JsonConvert.SerializeObject(message);
                            }
                            else if ((this.RetailIndentObj.OnLinePayList != null) && (this.RetailIndentObj.OnLinePayList.Count > 0))
                            {
                                SendVipMessage message = new SendVipMessage {
                                    branchname = User.posBranchName,
                                    orderid = this.RetailIndentObj.VoucherId,
                                    operid = User.oper.Id,
                                    opertime = DateTime.Now.ToString("yyyyMMdd"),
                                    item = new List<SendVipMessageItem>()
                                };
                                foreach (OnLineRetailIndentEntry entry in this.RetailIndentObj.OnLRetailIndentList)
                                {
                                    SendVipMessageItem messageItem = new SendVipMessageItem {
                                        itemno = entry.ItemId,
                                        itemname = entry.ItemName,
                                        qty = BaseUtil.VarToFloat(entry.ActualQty.ToString("f3")),
                                        price = entry.ActualPrice,
                                        amout = entry.SubAmt
                                    };
                                    message.item.Add(messageItem);
                                }
                                double subAmtSum = this.RetailIndentObj.OnLRetailIndentList.Sum(x => x.SubAmt);
                                double discountSum = this.RetailIndentObj.OnLRetailIndentList.Sum(x => (x.OriginalPrice - x.ActualPrice) * x.ActualQty);
                                message.saleamount = subAmtSum + discountSum;
                                message.discountamt = Math.Abs(discountSum);
                                message.realamt = subAmtSum;
                                message.pay = new List<SendVipMessagePay>();
                                // Online payment lines supply the pay way, its name and the
                                // amount, in the same form as counter payments.
                                foreach (OnLinePay onLinePay in this.RetailIndentObj.OnLinePayList)
                                {
                                    message.pay.Add(new SendVipMessagePay { payway = onLinePay.PayWay, payName = onLinePay.PayWayName, payamout = onLinePay.PayAmt });
                                }
                                vipMessage = JsonConvert.SerializeObject(message);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Share.Log("提货单生成消息模版错误：" + exception.Message, false);
                    }
                    // Stays empty when no "E" payment was taken, and then the whole gift split is
                    // skipped.
                    string cardId = "";
                    // The first "E" payment's CardId picks the member whose stored-value gift
                    // rules are applied to every "E" payment.
                    if (retailPayList.Where(a => (a.PayWay == "E"))
                                     .Count() > 0)
                    {
                        cardId = retailPayList.Where(a => (a.PayWay == "E"))
                                               .First()
                                               .CardId;
                    }
                    if (cardId != "")
                    {
                        // The member is loaded by the card id of the first "E" payment, and its
                        // class id then loads the card class.
                        Vip entity = new VipBLL().Load(cardId);
                        // A class that does not load comes back with an empty or null Id, which
                        // the next test treats as a reason to skip the split.
                        VipCls cls = new VipClsBLL().Load(entity.VipClsId, false, null);
                        // Gift splitting applies only when the card class loads with an id, allows
                        // stored value (SavingFlag "1"), and has VipTypeFlag "0" or "1".
                        if ((cls.Id != null) && (cls.Id != ""))
                        {
                            if (cls.SavingFlag == "1")
                            {
                                if ((cls.VipTypeFlag == "0") || (cls.VipTypeFlag == "1"))
                                {
                                    // The tier table is read once per pickup. Only rule "1" uses
                                    // its FullSettleAmt and PresentAmt columns.
                                    DataTable vipFullSettlePresentAmtByVipClsId = new VipClsBLL().GetVipFullSettlePresentAmtByVipClsId(cls.Id);
                                    // Real balance is Balance minus PresentBalance, floored at
                                    // zero below. Gift balance starts at PresentBalance, and both
                                    // are drawn down across the "E" payments in list order.
                                    double realBalance = entity.Balance - entity.PresentBalance;
                                    double giftBalance = entity.PresentBalance;
                                    // For example, Balance 100 and PresentBalance 30 give a real
                                    // balance of 70 and a gift balance of 30. Balance 20 with
                                    // PresentBalance 30 gives a real balance of 0.
                                    realBalance = (realBalance > 0.0) ? realBalance : 0.0;
                                    foreach (RetailPay cardPay in retailPayList.Where(a => (a.PayWay == "E"))
                                                                            .ToList())
                                    {
                                        // Rule "0" spends real (non-gift) balance first, and only
                                        // the overflow counts as gift. For example, real 30 and
                                        // payment 50 gives PayPresentAmt 20, and real balance
                                        // drops to 0.
                                        if (cls.PresentBalanceRule == "0")
                                        {
                                            if (realBalance < cardPay.PayAmt)
                                            {
                                                // When the real balance covers the whole payment,
                                                // PayPresentAmt is not assigned here. Rule "0" never
                                                // reduces giftBalance.
                                                cardPay.PayPresentAmt = cardPay.PayAmt - realBalance;
                                            }
                                            realBalance = ((realBalance - cardPay.PayAmt) > 0.0) ? (realBalance - cardPay.PayAmt) : 0.0;
                                        }
                                        else if ((cls.PresentBalanceRule == "1") && (vipFullSettlePresentAmtByVipClsId.Rows.Count > 0))
                                        {
                                            // Rule "1" walks the full-settle tiers from the
                                            // highest threshold down. The first tier whose
                                            // FullSettleAmt the order amount reaches decides the
                                            // gift portion, and each branch then breaks out.
                                            foreach (DataRow row in from a in vipFullSettlePresentAmtByVipClsId.AsEnumerable()
                                                                    orderby BaseUtil.VarToFloat(a["FullSettleAmt"]) descending
                                                                    select a)
                                            {
                                                // The order amount is tested against each tier, not
                                                // the payment. For example, with tiers 200→15 and
                                                // 100→5 and an OrderAmt of 150, the 200 tier is
                                                // skipped, the 100 tier applies, and at most 5
                                                // counts as gift.
                                                if (this.RetailIndentObj.OrderAmt >= BaseUtil.VarToFloat(row["FullSettleAmt"]))
                                                {
                                                    // Gift balance covers the tier's PresentAmt and the
                                                    // payment is at least that large. The gift portion
                                                    // is the tier's PresentAmt.
                                                    if ((giftBalance >= BaseUtil.VarToFloat(row["PresentAmt"])) && (cardPay.PayAmt >= BaseUtil.VarToFloat(row["PresentAmt"])))
                                                    {
                                                        cardPay.PayPresentAmt = BaseUtil.VarToFloat(row["PresentAmt"]);
                                                        break;
                                                    }
                                                    // Gift balance covers the tier's amount but the
                                                    // payment is smaller. The whole payment counts as
                                                    // gift.
                                                    if ((giftBalance >= BaseUtil.VarToFloat(row["PresentAmt"])) && (cardPay.PayAmt < BaseUtil.VarToFloat(row["PresentAmt"])))
                                                    {
                                                        cardPay.PayPresentAmt = cardPay.PayAmt;
                                                        break;
                                                    }
                                                    // Gift balance is at or below the tier's amount and
                                                    // the payment is below the gift balance. The whole
                                                    // payment counts as gift.
                                                    if ((giftBalance <= BaseUtil.VarToFloat(row["PresentAmt"])) && (cardPay.PayAmt < giftBalance))
                                                    {
                                                        cardPay.PayPresentAmt = cardPay.PayAmt;
                                                        break;
                                                    }
                                                    // Gift balance is at or below the tier's amount and
                                                    // the payment reaches it. The gift portion is the
                                                    // remaining gift balance.
                                                    if ((giftBalance <= BaseUtil.VarToFloat(row["PresentAmt"])) && (cardPay.PayAmt >= giftBalance))
                                                    {
                                                        cardPay.PayPresentAmt = giftBalance;
                                                        break;
                                                    }
                                                }
                                            }
                                            // Carry the reduced gift balance to the next "E"
                                            // payment, floored at zero.
                                            giftBalance = ((giftBalance - cardPay.PayPresentAmt) > 0.0) ? (giftBalance - cardPay.PayPresentAmt) : 0.0;
                                        }
                                        else if (cls.PresentBalanceRule == "2")
                                        {
                                            // Rule "2" gifts a fixed percentage of the whole order
                                            // amount, capped by the remaining gift balance. For
                                            // example, OrderAmt 200 at rate 5 gives 10, but only 6
                                            // if just 6 of gift balance is left.
                                            double rateGiftAmt = this.RetailIndentObj.OrderAmt * (cls.PayPresentBalanceRate / 100.0);
                                            if (rateGiftAmt > giftBalance)
                                            {
                                                cardPay.PayPresentAmt = giftBalance;
                                            }
                                            else
                                            {
                                                cardPay.PayPresentAmt = rateGiftAmt;
                                            }
                                            giftBalance = ((giftBalance - cardPay.PayPresentAmt) > 0.0) ? (giftBalance - cardPay.PayPresentAmt) : 0.0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Connectivity is checked again here because the payment dialog and member
                    // lookups happen after the first check.
                    if (!MainMenuForm.isInternet)
                    {
                        // Everything computed so far, including payments taken in the dialog, is
                        // discarded on this path and no request is sent.
                        MessageHelper.ShowInfo("当前为断网状态，无法完成送货。", null);
                    }
                    else
                    {
                        // Amount is the sum of SubAmt over every line, including lines with zero
                        // or lowered quantities, because editing a quantity does not change
                        // SubAmt.
                        RetailEntity retailEntity = new RetailEntity {
                            Id = this.RetailIndentObj.Id,
                            VoucherId = this.RetailIndentObj.VoucherId,
                            Details = details,
                            O2oOrderno = this.RetailIndentObj.OrderNo,
                            VipId = this.RetailIndentObj.VipId,
                            Amount = this.RetailIndentObj.OnLRetailIndentList.Sum(x => x.SubAmt),
                            OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                            OperId = User.oper.Id,
                            BranchId = User.posBranchId,
                            DutyTime = User.oper.DutyTime
                        };
                        // Payment details are attached only for payments taken in this dialog.
                        // Orders paid earlier send no pay lines.
                        if (retailPayList.Count > 0)
                        {
                            retailEntity.RetailPayDetails = new List<RetailPayEntity>();
                            foreach (RetailPay pay in retailPayList)
                            {
                                // Numeric fields are converted with ToString under the current
                                // culture. PayPresentAmt carries the gift portion computed above,
                                // if any.
                                RetailPayEntity payEntity = new RetailPayEntity {
                                    CardId = pay.CardId,
                                    CoinId = pay.CoinId,
                                    ExchangeRate = pay.ExchangeRate.ToString(),
                                    FlowId = pay.FlowId.ToString(),
                                    PayAmt = pay.PayAmt.ToString(),
                                    PayWay = pay.PayWay,
                                    SellWay = pay.SellWay,
                                    Sequence = pay.Sequence.ToString(),
                                    SheetId = this.RetailIndentObj.VoucherId,
                                    PayPresentAmt = pay.PayPresentAmt
                                };
                                retailEntity.RetailPayDetails.Add(payEntity);
                            }
                        }
                        // Order numbers of 18 or more characters get their status updated to "9"
                        // before the pickup is submitted. If that update fails, nothing is
                        // submitted and the handler returns.
                        if (this.RetailIndentObj.OrderNo.Trim().Length >= 0x12)
                        {
                            WXInterfaceReturnInfo statusInfo = new WXInterfaceReturnInfo();
                            // The status update runs before the pickup request. If it succeeds and
                            // the pickup later fails, the status has already changed.
                            statusInfo = WXPayBLL.UpdateOrderStatus(this.RetailIndentObj.OrderNo, "9", "");
                            if (!statusInfo.resultBool)
                            {
                                string message = "操作失败:请确认通讯助手已开启或网络畅通";
                                if (!string.IsNullOrEmpty(statusInfo.Message))
                                {
                                    message = statusInfo.Message;
                                }
                                MessageHelper.ShowInfo(message, null);
                                return;
                            }
                        }
                        // ReceiveBranchId is the storage id, matching the storage-branch orders
                        // that Load appends.
                        InsertRetailPayInfoByPickRequest request = new InsertRetailPayInfoByPickRequest {
                            Entity = retailEntity,
                            ReceiveBranchId = User.posStorageId,
                            IsSendMsg = true,
                            SendMsg = vipMessage
                        };
                        // This runs synchronously on the UI thread, so the screen waits for the
                        // server's reply.
                        string pickResult = new RetailClient().InsertRetailPayInfoByPick(request);
                        // The server returns "1" for success. Any other string is shown to staff
                        // as the error, and the order stays listed.
                        if (!pickResult.Equals("1"))
                        {
                            MessageHelper.ShowInfo(pickResult, null);
                        }
                        else
                        {
                            MessageHelper.ShowInfo("提货成功。", null);
                            Share.Log("提货单：" + retailEntity.Id + "提货成功。", true);
                            // The receipt gets the payments taken here together with the earlier
                            // payments fetched before the dialog opened.
                            new VELTELIX.print.PosPrint().RetailIndentEntryToXml(this.RetailIndentObj, retailPayList, oldRetailPayEntityList, false);
                            // The first print call is given the data and this call executes the
                            // print, so the order of the two calls matters.
                            VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                            // BackgroundWorker throws InvalidOperationException if RunWorkerAsync
                            // is called while a previous run is still busy.
                            if (this.RetailIndentObj.OrderNo.Trim().Length >= 0x12)
                            {
                                // Same 18-character rule. The argument is ';'-joined as
                                // OrderNo;9;VipId;Amount;Other3;VipClsId, and DoWork reads these
                                // positions back, so the order must match.
                                this.backgroundWorker1.RunWorkerAsync(this.RetailIndentObj.OrderNo + ";9;" + retailEntity.VipId + ";" + retailEntity.Amount.ToString("0.00") + ";" + this.RetailIndentObj.Other3 + ";" + this.RetailIndentObj.VipClsId);
                            }
                            // IsAllOut stays true unless some quantity was lowered. In that case
                            // the order leaves the list. Otherwise each entry's quantity becomes
                            // original minus picked. For example, 5 ordered and 2 picked leaves 3.
                            if (this.IsAllOut)
                            {
                                this.RetailIndentList.Remove(this.RetailIndentObj);
                                // Cleared so that Print and Y report no data until another order
                                // is selected.
                                this.RetailIndentObj = null;
                            }
                            else
                            {
                                foreach (OnLineRetailIndentEntry entry3 in this.RetailIndentObj.OnLRetailIndentList)
                                {
                                    // The key matches the one built in
                                    // OrderListBox_SelectedIndexChanged, so every entry's FlowId
                                    // must have been recorded there.
                                    string key = BaseUtil.VarToInt(entry3.FlowId).ToString();
                                    // The lookup throws KeyNotFoundException if the dictionary no
                                    // longer holds this entry's key.
                                    double originalQty = this.RetailIndentEntryList[key];
                                    // The order stays listed with these remaining quantities.
                                    // Selecting it again records them as the new originals.
                                    entry3.ActualQty = originalQty - entry3.ActualQty;
                                }
                            }
                            this.txtFilter.Text = "";
                            // Rebinds a fresh copy of the full list, so the removed order
                            // disappears and the filter no longer applies.
                            this.OrderListBox.DataSource = this.RetailIndentList.FindAll(p => true);
                            // Unbinding empties the grid. The labels keep the last order's values
                            // until another order is selected.
                            this.dgvInfo.DataSource = null;
                            this.OrderListBox.SelectedItems.Clear();
                        }
                    }
                }
            }
            else
            {
                MessageHelper.ShowInfo("联网情况下才能提货。", null);
            }
        }

        private void PrintBtn_Click(object sender, EventArgs e)
        {
            // Printing needs a selected order, although unlike a pickup it does not need the list
            // box selection to still be set.
            if (this.RetailIndentObj == null)
            {
                MessageHelper.ShowInfo("没有提货数据，请选择。", null);
            }
            else
            {
                // A reprint is skipped only by a null order. An offline or failed lookup still
                // prints, with no earlier payments.
                DataTable oldRetailPayEntityList = this.GetOldRetailPayEntityList();
                // A reprint passes no new payments, so only the order and its earlier payments
                // appear.
                new VELTELIX.print.PosPrint().RetailIndentEntryToXml(this.RetailIndentObj, null, oldRetailPayEntityList, false);
                VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
            }
        }

        private void RetailIndentOrder_Load(object sender, EventArgs e)
        {
            // Clears the design-time placeholder texts such as "Owe" before any order is selected.
            this.lblOwe.Text = "";
            this.lblInmoney.Text = "";
            this.lblContactTel.Text = "";
            this.lblOper.Text = "";
            this.lblTime.Text = "";
            this.txtMemo.Text = "";
            OnlineClient client = new OnlineClient();
            // Orders from the storage branch are appended when it differs from the POS branch.
            // Pickups are later submitted with the storage id as the receiving branch.
            this.RetailIndentList = client.GetOnlineRetailIndentLst(User.posBranchId);
            if (User.posStorageId != User.posBranchId)
            {
                this.RetailIndentList.AddRange(client.GetOnlineRetailIndentLst(User.posStorageId));
            }
            // The list box is bound to the list itself here. Later searches and rebinds use
            // FindAll copies.
            this.OrderListBox.DataSource = this.RetailIndentList;
            this.txtFilter.Focus();
            this.fullBoardNum1.Visible = false;
            this.fullBoardNum1.Location = new Point(this.txtFilter.Location.X, this.txtFilter.Location.Y + 40);
            this.txtFilter.ForeColor = Color.Black;
            // Touch mode is on when the setting is "0". In that mode the on-screen number pad is
            // shown and follows focus on the filter box.
            this.isTouch = BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0";
            // Only the value "1" turns the member gift call on. Any other value leaves it off.
            this.Vip_OnlineDepositEnable = BufferList.GetSysSettingById("Vip_OnlineDepositEnable").Value == "1";
            if (this.isTouch)
            {
                this.fullBoardNum1.Visible = true;
                this.txtFilter.Enter += new EventHandler(this.txtFilter_Enter);
                this.txtFilter.Leave += new EventHandler(this.txtFilter_Leave);
            }
            // The pad's events are wired in every mode. Outside touch mode the pad starts hidden
            // and nothing shows it again.
            this.fullBoardNum1.eleClearClick += new EventHandler(this.fullBoardNum1_eleClearClick);
            this.fullBoardNum1.elecloseClick += new EventHandler(this.fullBoardNum1_elecloseClick);
            this.fullBoardNum1.eleenterClick += new EventHandler(this.fullBoardNum1_eleenterClick);
            this.fullBoardNum1.eleEnClick += new EventHandler(this.fullBoardNum1_eleEnClick);
            this.fullBoardNum1.eleNumClick += new EventHandler(this.fullBoardNum1_eleNumClick);
        }

        private void txtFilter_Enter(object sender, EventArgs e)
        {
            // Shows the pad below the filter box each time the box gains focus in touch mode.
            this.fullBoardNum1.Visible = true;
            this.fullBoardNum1.Location = new Point(this.txtFilter.Location.X, this.txtFilter.Location.Y + 40);
            this.txtFilter.ForeColor = Color.Black;
        }

        private void txtFilter_Leave(object sender, EventArgs e)
        {
            // An empty box is greyed when focus leaves it, and Enter or Load turn the text back to
            // black.
            if (this.txtFilter.Text == "")
            {
                this.txtFilter.ForeColor = Color.Gray;
            }
            this.fullBoardNum1.Visible = false;
        }

        private void UpdateItemQty()
        {
            // Quantities can be edited only when nothing is due (ReceivalAmt 0). This is what
            // makes partial, repeated pickups possible.
            if ((this.RetailIndentObj != null) && (this.RetailIndentObj.ReceivalAmt == 0.0))
            {
                if (this.dgvInfo.SelectedRows.Count > 0)
                {
                    // The selected row index is also used to index OnLRetailIndentList, which
                    // relies on the grid showing that list in order and unsorted.
                    int rowIndex = this.dgvInfo.SelectedRows[0].Index;
                    string key = BaseUtil.VarToInt(this.RetailIndentObj.OnLRetailIndentList[rowIndex].FlowId).ToString();
                    // The cap is always the quantity recorded at selection, not the value
                    // currently in the cell.
                    double originalQty = this.RetailIndentEntryList[key];
                    string itemId = this.RetailIndentObj.OnLRetailIndentList[rowIndex].ItemId.Trim();
                    InputNumber number = new InputNumber("Q");
                    // First() throws if the item lookup returns nothing. The item's ValuationFlag
                    // controls how the quantity dialog accepts input.
                    Item item = new ItemBLL().SelectItem(User.posBranchId, itemId, "", true, "", "", false, false).First();
                    // The dialog opens with the absolute original quantity, not with the value
                    // currently in the cell.
                    number.InputValue = Math.Abs(originalQty).ToString();
                    number.valuationFlag = item.ValuationFlag;
                    if (number.ShowDialog() == DialogResult.OK)
                    {
                        string inputValue = number.InputValue;
                        // A negative entry is ignored silently. An entry above the original
                        // quantity is rejected with a message.
                        if (BaseUtil.VarToFloat(inputValue) < 0.0)
                        {
                            return;
                        }
                        double pickQty = BaseUtil.VarToFloat(inputValue);
                        // For example, with an original of 5, entering 7 is rejected, entering 2
                        // clears IsAllOut and shows 2, and entering 5 shows 5.
                        if (pickQty > originalQty)
                        {
                            MessageHelper.ShowInfo("提货数量不能大于待提货商品数量", null);
                        }
                        else if (pickQty < originalQty)
                        {
                            // Once cleared, IsAllOut stays false even if the quantity is later set
                            // back to the original, until the order is selected again.
                            this.IsAllOut = false;
                            this.dgvInfo.SelectedRows[0].Cells["ActualQty"].Value = pickQty;
                        }
                        else
                        {
                            // Re-entering the full quantity writes it to the cell but leaves
                            // IsAllOut unchanged.
                            this.dgvInfo.SelectedRows[0].Cells["ActualQty"].Value = pickQty;
                        }
                    }
                }
            }
        }
    }
}
