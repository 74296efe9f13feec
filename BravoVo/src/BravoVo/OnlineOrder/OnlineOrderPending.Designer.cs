namespace BravoVo.OnlineOrder
{
    partial class OnlineOrderPending
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlineOrderPending));
            this.OrderListBox = new System.Windows.Forms.ListBox();
            this.lblDes = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labConAddr = new System.Windows.Forms.Label();
            this.lblOperDesc = new System.Windows.Forms.Label();
            this.lblSendDateDesc = new System.Windows.Forms.Label();
            this.txtMemo = new System.Windows.Forms.TextBox();
            this.txtAddr = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblContactTelDesc = new System.Windows.Forms.Label();
            this.lblDeliveryOper = new System.Windows.Forms.Label();
            this.dgvInfo = new System.Windows.Forms.DataGridView();
            this.Barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SizeIn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActualQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActualPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SubAmt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblReceivalAmt = new System.Windows.Forms.Label();
            this.lblContactTel = new System.Windows.Forms.Label();
            this.lblOper = new System.Windows.Forms.Label();
            this.lblInmoney = new System.Windows.Forms.Label();
            this.lblSendDate = new System.Windows.Forms.Label();
            this.cbxDeliveryOper = new System.Windows.Forms.ComboBox();
            this.StatusPic = new System.Windows.Forms.PictureBox();
            this.btnCompleteDeliver = new BravoVo.UserControls.UButton();
            this.btnCancelDeliver = new BravoVo.UserControls.UButton();
            this.btnStartDeliver = new BravoVo.UserControls.UButton();
            this.btnEsc = new BravoVo.UserControls.UButton();
            this.txtFilter = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.baseText1 = new BravoVo.UserControls.UserControlPay.BaseText();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.lblPayStatus = new System.Windows.Forms.Label();
            this.fullBoardNum1 = new BravoVo.UserControls.UFullBoardNumNew();
            this.lblExpressSheetId = new System.Windows.Forms.Label();
            this.txtExpressSheetId = new System.Windows.Forms.TextBox();
            this.btnAll = new System.Windows.Forms.Label();
            this.btnDeliveryNote = new System.Windows.Forms.Label();
            this.btnIndent = new System.Windows.Forms.Label();
            this.panSelect = new System.Windows.Forms.Panel();
            this.btnSearch = new BravoVo.UserControls.UButton();
            this.btnReturnOrder = new BravoVo.UserControls.UButton();
            this.btnPrintAgain = new BravoVo.UserControls.UButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusPic)).BeginInit();
            this.panSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // OrderListBox
            // 
            this.OrderListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.OrderListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.OrderListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OrderListBox.ForeColor = System.Drawing.Color.FromArgb(61, 61, 61);
            this.OrderListBox.FormattingEnabled = true;
            this.OrderListBox.ItemHeight = 35;
            this.OrderListBox.Location = new System.Drawing.Point(17, 67);
            this.OrderListBox.Name = "OrderListBox";
            this.OrderListBox.Size = new System.Drawing.Size(208, 385);
            this.OrderListBox.TabIndex = 128;
            this.OrderListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OrderListBox_DrawItem);
            this.OrderListBox.SelectedIndexChanged += new System.EventHandler(this.OrderListBox_SelectedIndexChanged);
            // 
            // lblDes
            // 
            this.lblDes.AutoSize = true;
            this.lblDes.BackColor = System.Drawing.Color.White;
            this.lblDes.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.lblDes.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.lblDes.Location = new System.Drawing.Point(258, 14);
            this.lblDes.Name = "lblDes";
            this.lblDes.Size = new System.Drawing.Size(243, 20);
            this.lblDes.TabIndex = 132;
            this.lblDes.Text = "(F4)请输入订单号/会员卡号/手机号";
            this.lblDes.Click += new System.EventHandler(this.lblDes_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(535, 57);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(68, 17);
            this.label8.TabIndex = 153;
            this.label8.Text = "已收金额：";
            // 
            // labConAddr
            // 
            this.labConAddr.AutoSize = true;
            this.labConAddr.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labConAddr.Location = new System.Drawing.Point(535, 153);
            this.labConAddr.Name = "labConAddr";
            this.labConAddr.Size = new System.Drawing.Size(68, 17);
            this.labConAddr.TabIndex = 152;
            this.labConAddr.Text = "订单备注：";
            // 
            // lblOperDesc
            // 
            this.lblOperDesc.AutoSize = true;
            this.lblOperDesc.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblOperDesc.Location = new System.Drawing.Point(539, 89);
            this.lblOperDesc.Name = "lblOperDesc";
            this.lblOperDesc.Size = new System.Drawing.Size(64, 17);
            this.lblOperDesc.TabIndex = 151;
            this.lblOperDesc.Text = "收 货 人：";
            // 
            // lblSendDateDesc
            // 
            this.lblSendDateDesc.AutoSize = true;
            this.lblSendDateDesc.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblSendDateDesc.Location = new System.Drawing.Point(511, 121);
            this.lblSendDateDesc.Name = "lblSendDateDesc";
            this.lblSendDateDesc.Size = new System.Drawing.Size(92, 17);
            this.lblSendDateDesc.TabIndex = 150;
            this.lblSendDateDesc.Text = "预计送货时间：";
            // 
            // txtMemo
            // 
            this.txtMemo.Location = new System.Drawing.Point(606, 157);
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.ReadOnly = true;
            this.txtMemo.Size = new System.Drawing.Size(179, 69);
            this.txtMemo.TabIndex = 154;
            // 
            // txtAddr
            // 
            this.txtAddr.Location = new System.Drawing.Point(316, 157);
            this.txtAddr.Multiline = true;
            this.txtAddr.Name = "txtAddr";
            this.txtAddr.ReadOnly = true;
            this.txtAddr.Size = new System.Drawing.Size(184, 101);
            this.txtAddr.TabIndex = 159;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(244, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 17);
            this.label2.TabIndex = 158;
            this.label2.Text = "待收金额：";
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblAddress.Location = new System.Drawing.Point(244, 153);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(68, 17);
            this.lblAddress.TabIndex = 157;
            this.lblAddress.Text = "收货地址：";
            // 
            // lblContactTelDesc
            // 
            this.lblContactTelDesc.AutoSize = true;
            this.lblContactTelDesc.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblContactTelDesc.Location = new System.Drawing.Point(244, 89);
            this.lblContactTelDesc.Name = "lblContactTelDesc";
            this.lblContactTelDesc.Size = new System.Drawing.Size(68, 17);
            this.lblContactTelDesc.TabIndex = 156;
            this.lblContactTelDesc.Text = "收货电话：";
            // 
            // lblDeliveryOper
            // 
            this.lblDeliveryOper.AutoSize = true;
            this.lblDeliveryOper.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblDeliveryOper.Location = new System.Drawing.Point(246, 121);
            this.lblDeliveryOper.Name = "lblDeliveryOper";
            this.lblDeliveryOper.Size = new System.Drawing.Size(64, 17);
            this.lblDeliveryOper.TabIndex = 155;
            this.lblDeliveryOper.Text = "送 货 人：";
            // 
            // dgvInfo
            // 
            this.dgvInfo.AllowUserToAddRows = false;
            this.dgvInfo.AllowUserToDeleteRows = false;
            this.dgvInfo.AllowUserToResizeRows = false;
            this.dgvInfo.BackgroundColor = System.Drawing.Color.White;
            this.dgvInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvInfo.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(243, 244, 246);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInfo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Barcode,
            this.ItemName,
            this.UnitName,
            this.SizeIn,
            this.ActualQty,
            this.ActualPrice,
            this.SubAmt});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(219, 238, 255);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvInfo.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvInfo.GridColor = System.Drawing.Color.FromArgb(197, 197, 197);
            this.dgvInfo.Location = new System.Drawing.Point(231, 265);
            this.dgvInfo.MultiSelect = false;
            this.dgvInfo.Name = "dgvInfo";
            this.dgvInfo.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(243, 244, 246);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInfo.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvInfo.RowHeadersVisible = false;
            this.dgvInfo.RowTemplate.Height = 28;
            this.dgvInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvInfo.Size = new System.Drawing.Size(556, 194);
            this.dgvInfo.TabIndex = 160;
            // 
            // Barcode
            // 
            this.Barcode.DataPropertyName = "Barcode";
            this.Barcode.HeaderText = "国际条码";
            this.Barcode.Name = "Barcode";
            this.Barcode.ReadOnly = true;
            this.Barcode.Width = 105;
            // 
            // ItemName
            // 
            this.ItemName.DataPropertyName = "ItemName";
            this.ItemName.HeaderText = "商品名称";
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            this.ItemName.Width = 130;
            // 
            // UnitName
            // 
            this.UnitName.DataPropertyName = "UnitName";
            this.UnitName.HeaderText = "单位";
            this.UnitName.Name = "UnitName";
            this.UnitName.ReadOnly = true;
            this.UnitName.Width = 40;
            // 
            // SizeIn
            // 
            this.SizeIn.DataPropertyName = "Size";
            this.SizeIn.HeaderText = "规格";
            this.SizeIn.Name = "SizeIn";
            this.SizeIn.ReadOnly = true;
            this.SizeIn.Width = 80;
            // 
            // ActualQty
            // 
            this.ActualQty.DataPropertyName = "ActualQty";
            this.ActualQty.HeaderText = "数量";
            this.ActualQty.Name = "ActualQty";
            this.ActualQty.ReadOnly = true;
            this.ActualQty.Width = 60;
            // 
            // ActualPrice
            // 
            this.ActualPrice.DataPropertyName = "ActualPrice";
            this.ActualPrice.HeaderText = "单价";
            this.ActualPrice.Name = "ActualPrice";
            this.ActualPrice.ReadOnly = true;
            this.ActualPrice.Width = 60;
            // 
            // SubAmt
            // 
            this.SubAmt.DataPropertyName = "SubAmt";
            this.SubAmt.HeaderText = "金额";
            this.SubAmt.Name = "SubAmt";
            this.SubAmt.ReadOnly = true;
            this.SubAmt.Width = 80;
            // 
            // lblReceivalAmt
            // 
            this.lblReceivalAmt.AutoSize = true;
            this.lblReceivalAmt.Location = new System.Drawing.Point(315, 60);
            this.lblReceivalAmt.Name = "lblReceivalAmt";
            this.lblReceivalAmt.Size = new System.Drawing.Size(71, 12);
            this.lblReceivalAmt.TabIndex = 163;
            this.lblReceivalAmt.Text = "ReceivalAmt";
            // 
            // lblContactTel
            // 
            this.lblContactTel.AutoSize = true;
            this.lblContactTel.Location = new System.Drawing.Point(315, 90);
            this.lblContactTel.Name = "lblContactTel";
            this.lblContactTel.Size = new System.Drawing.Size(65, 12);
            this.lblContactTel.TabIndex = 164;
            this.lblContactTel.Text = "ContactTel";
            // 
            // lblOper
            // 
            this.lblOper.AutoSize = true;
            this.lblOper.Location = new System.Drawing.Point(606, 90);
            this.lblOper.Name = "lblOper";
            this.lblOper.Size = new System.Drawing.Size(29, 12);
            this.lblOper.TabIndex = 167;
            this.lblOper.Text = "Oper";
            // 
            // lblInmoney
            // 
            this.lblInmoney.AutoSize = true;
            this.lblInmoney.Location = new System.Drawing.Point(606, 60);
            this.lblInmoney.Name = "lblInmoney";
            this.lblInmoney.Size = new System.Drawing.Size(47, 12);
            this.lblInmoney.TabIndex = 166;
            this.lblInmoney.Text = "Inmoney";
            // 
            // lblSendDate
            // 
            this.lblSendDate.AutoSize = true;
            this.lblSendDate.Location = new System.Drawing.Point(606, 124);
            this.lblSendDate.Name = "lblSendDate";
            this.lblSendDate.Size = new System.Drawing.Size(53, 12);
            this.lblSendDate.TabIndex = 165;
            this.lblSendDate.Text = "SendDate";
            // 
            // cbxDeliveryOper
            // 
            this.cbxDeliveryOper.BackColor = System.Drawing.SystemColors.Window;
            this.cbxDeliveryOper.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxDeliveryOper.Font = new System.Drawing.Font("微软雅黑", 9.05F);
            this.cbxDeliveryOper.FormattingEnabled = true;
            this.cbxDeliveryOper.Location = new System.Drawing.Point(316, 117);
            this.cbxDeliveryOper.Name = "cbxDeliveryOper";
            this.cbxDeliveryOper.Size = new System.Drawing.Size(184, 25);
            this.cbxDeliveryOper.TabIndex = 172;
            // 
            // StatusPic
            // 
            this.StatusPic.BackColor = System.Drawing.Color.Transparent;
            this.StatusPic.Image = global::BravoVo.Properties.Resources.delivery;
            this.StatusPic.Location = new System.Drawing.Point(522, 182);
            this.StatusPic.Name = "StatusPic";
            this.StatusPic.Size = new System.Drawing.Size(78, 45);
            this.StatusPic.TabIndex = 173;
            this.StatusPic.TabStop = false;
            // 
            // btnCompleteDeliver
            // 
            this.btnCompleteDeliver.BackColor = System.Drawing.Color.White;
            this.btnCompleteDeliver.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCompleteDeliver.BackgroundImage")));
            this.btnCompleteDeliver.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCompleteDeliver.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnCompleteDeliver.defaultBackImage")));
            this.btnCompleteDeliver.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCompleteDeliver.IsActive = 1;
            this.btnCompleteDeliver.labColor = System.Drawing.Color.White;
            this.btnCompleteDeliver.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCompleteDeliver.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCompleteDeliver.labStrText = "完成送货 E";
            this.btnCompleteDeliver.Location = new System.Drawing.Point(574, 465);
            this.btnCompleteDeliver.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCompleteDeliver.Name = "btnCompleteDeliver";
            this.btnCompleteDeliver.Size = new System.Drawing.Size(95, 32);
            this.btnCompleteDeliver.TabIndex = 170;
            this.btnCompleteDeliver.Click += new System.EventHandler(this.btnCompleteDeliver_Click);
            // 
            // btnCancelDeliver
            // 
            this.btnCancelDeliver.BackColor = System.Drawing.Color.White;
            this.btnCancelDeliver.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancelDeliver.BackgroundImage")));
            this.btnCancelDeliver.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancelDeliver.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnCancelDeliver.defaultBackImage")));
            this.btnCancelDeliver.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancelDeliver.IsActive = 1;
            this.btnCancelDeliver.labColor = System.Drawing.Color.White;
            this.btnCancelDeliver.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancelDeliver.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancelDeliver.labStrText = "取消送货 W";
            this.btnCancelDeliver.Location = new System.Drawing.Point(461, 465);
            this.btnCancelDeliver.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancelDeliver.Name = "btnCancelDeliver";
            this.btnCancelDeliver.Size = new System.Drawing.Size(95, 32);
            this.btnCancelDeliver.TabIndex = 169;
            this.btnCancelDeliver.Click += new System.EventHandler(this.btnCancelDeliver_Click);
            // 
            // btnStartDeliver
            // 
            this.btnStartDeliver.BackColor = System.Drawing.Color.White;
            this.btnStartDeliver.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnStartDeliver.BackgroundImage")));
            this.btnStartDeliver.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnStartDeliver.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnStartDeliver.defaultBackImage")));
            this.btnStartDeliver.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStartDeliver.IsActive = 1;
            this.btnStartDeliver.labColor = System.Drawing.Color.White;
            this.btnStartDeliver.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStartDeliver.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnStartDeliver.labStrText = "开始送货 Q";
            this.btnStartDeliver.Location = new System.Drawing.Point(348, 465);
            this.btnStartDeliver.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnStartDeliver.Name = "btnStartDeliver";
            this.btnStartDeliver.Size = new System.Drawing.Size(95, 32);
            this.btnStartDeliver.TabIndex = 168;
            this.btnStartDeliver.Click += new System.EventHandler(this.btnStartDeliver_Click);
            // 
            // btnEsc
            // 
            this.btnEsc.BackColor = System.Drawing.Color.White;
            this.btnEsc.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnEsc.BackgroundImage")));
            this.btnEsc.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEsc.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnEsc.defaultBackImage")));
            this.btnEsc.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnEsc.ForeColor = System.Drawing.SystemColors.Desktop;
            this.btnEsc.IsActive = 2;
            this.btnEsc.labColor = System.Drawing.Color.Black;
            this.btnEsc.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnEsc.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEsc.labStrText = "退出 Esc";
            this.btnEsc.Location = new System.Drawing.Point(687, 465);
            this.btnEsc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnEsc.Name = "btnEsc";
            this.btnEsc.Size = new System.Drawing.Size(95, 32);
            this.btnEsc.TabIndex = 147;
            this.btnEsc.Click += new System.EventHandler(this.btnEsc_Click);
            // 
            // txtFilter
            // 
            this.txtFilter.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtFilter.Location = new System.Drawing.Point(253, 9);
            this.txtFilter.Margin = new System.Windows.Forms.Padding(0);
            this.txtFilter.MaxLength = 32767;
            this.txtFilter.Multiline = false;
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.PasswordChar = '\0';
            this.txtFilter.ReadOnly = false;
            this.txtFilter.Size = new System.Drawing.Size(420, 30);
            this.txtFilter.TabIndex = 130;
            this.txtFilter.UseSystemPasswordChar = false;
            // 
            // baseText1
            // 
            this.baseText1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText1.Location = new System.Drawing.Point(249, 5);
            this.baseText1.Margin = new System.Windows.Forms.Padding(0);
            this.baseText1.Name = "baseText1";
            this.baseText1.NewBackColor = System.Drawing.Color.White;
            this.baseText1.NewBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText1.Padding = new System.Windows.Forms.Padding(1);
            this.baseText1.Size = new System.Drawing.Size(428, 39);
            this.baseText1.TabIndex = 161;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            // 
            // lblPayStatus
            // 
            this.lblPayStatus.AutoSize = true;
            this.lblPayStatus.ForeColor = System.Drawing.Color.Blue;
            this.lblPayStatus.Location = new System.Drawing.Point(449, 61);
            this.lblPayStatus.Name = "lblPayStatus";
            this.lblPayStatus.Size = new System.Drawing.Size(53, 12);
            this.lblPayStatus.TabIndex = 174;
            this.lblPayStatus.Text = "付款状态";
            // 
            // fullBoardNum1
            // 
            this.fullBoardNum1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(239)))), ((int)(((byte)(243)))));
            this.fullBoardNum1.IsPosBack = false;
            this.fullBoardNum1.Location = new System.Drawing.Point(328, 55);
            this.fullBoardNum1.Margin = new System.Windows.Forms.Padding(0);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "1";
            this.fullBoardNum1.Size = new System.Drawing.Size(258, 208);
            this.fullBoardNum1.TabIndex = 175;
            // 
            // lblExpressSheetId
            // 
            this.lblExpressSheetId.AutoSize = true;
            this.lblExpressSheetId.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblExpressSheetId.Location = new System.Drawing.Point(530, 238);
            this.lblExpressSheetId.Name = "lblExpressSheetId";
            this.lblExpressSheetId.Size = new System.Drawing.Size(68, 17);
            this.lblExpressSheetId.TabIndex = 153;
            this.lblExpressSheetId.Text = "快递单号：";
            // 
            // txtExpressSheetId
            // 
            this.txtExpressSheetId.Font = new System.Drawing.Font("宋体", 10F);
            this.txtExpressSheetId.Location = new System.Drawing.Point(606, 234);
            this.txtExpressSheetId.MaxLength = 50;
            this.txtExpressSheetId.Name = "txtExpressSheetId";
            this.txtExpressSheetId.ReadOnly = true;
            this.txtExpressSheetId.Size = new System.Drawing.Size(180, 23);
            this.txtExpressSheetId.TabIndex = 154;
            // 
            // btnAll
            // 
            this.btnAll.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnAll.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnAll.Location = new System.Drawing.Point(7, 5);
            this.btnAll.Name = "btnAll";
            this.btnAll.Size = new System.Drawing.Size(64, 30);
            this.btnAll.TabIndex = 177;
            this.btnAll.Text = "全部 F1";
            this.btnAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnDeliveryNote
            // 
            this.btnDeliveryNote.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnDeliveryNote.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnDeliveryNote.Location = new System.Drawing.Point(79, 5);
            this.btnDeliveryNote.Name = "btnDeliveryNote";
            this.btnDeliveryNote.Size = new System.Drawing.Size(64, 30);
            this.btnDeliveryNote.TabIndex = 177;
            this.btnDeliveryNote.Text = "送货 F2";
            this.btnDeliveryNote.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnIndent
            // 
            this.btnIndent.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnIndent.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnIndent.Location = new System.Drawing.Point(151, 5);
            this.btnIndent.Name = "btnIndent";
            this.btnIndent.Size = new System.Drawing.Size(64, 30);
            this.btnIndent.TabIndex = 177;
            this.btnIndent.Text = "提货 F3";
            this.btnIndent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panSelect
            // 
            this.panSelect.Controls.Add(this.btnAll);
            this.panSelect.Controls.Add(this.btnDeliveryNote);
            this.panSelect.Controls.Add(this.btnIndent);
            this.panSelect.Location = new System.Drawing.Point(10, 3);
            this.panSelect.Name = "panSelect";
            this.panSelect.Size = new System.Drawing.Size(222, 40);
            this.panSelect.TabIndex = 1;
            // 
            // btnSearch
            // 
            this.btnSearch.BackColor = System.Drawing.Color.White;
            this.btnSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSearch.BackgroundImage")));
            this.btnSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSearch.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnSearch.defaultBackImage")));
            this.btnSearch.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSearch.IsActive = 1;
            this.btnSearch.labColor = System.Drawing.Color.White;
            this.btnSearch.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSearch.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSearch.labStrText = "查询 Enter";
            this.btnSearch.Location = new System.Drawing.Point(691, 8);
            this.btnSearch.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(95, 32);
            this.btnSearch.TabIndex = 168;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnReturnOrder
            // 
            this.btnReturnOrder.BackColor = System.Drawing.Color.White;
            this.btnReturnOrder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnReturnOrder.BackgroundImage")));
            this.btnReturnOrder.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnReturnOrder.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnReturnOrder.defaultBackImage")));
            this.btnReturnOrder.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnReturnOrder.IsActive = 1;
            this.btnReturnOrder.labColor = System.Drawing.Color.White;
            this.btnReturnOrder.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnReturnOrder.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnReturnOrder.labStrText = "退单 R";
            this.btnReturnOrder.Location = new System.Drawing.Point(130, 465);
            this.btnReturnOrder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnReturnOrder.Name = "btnReturnOrder";
            this.btnReturnOrder.Size = new System.Drawing.Size(95, 32);
            this.btnReturnOrder.TabIndex = 168;
            this.btnReturnOrder.Click += new System.EventHandler(this.btnReturnOrder_Click);
            // 
            // btnPrintAgain
            // 
            this.btnPrintAgain.BackColor = System.Drawing.Color.White;
            this.btnPrintAgain.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPrintAgain.BackgroundImage")));
            this.btnPrintAgain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPrintAgain.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnPrintAgain.defaultBackImage")));
            this.btnPrintAgain.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPrintAgain.IsActive = 1;
            this.btnPrintAgain.labColor = System.Drawing.Color.White;
            this.btnPrintAgain.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPrintAgain.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPrintAgain.labStrText = "打印 P";
            this.btnPrintAgain.Location = new System.Drawing.Point(17, 465);
            this.btnPrintAgain.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnPrintAgain.Name = "btnPrintAgain";
            this.btnPrintAgain.Size = new System.Drawing.Size(95, 32);
            this.btnPrintAgain.TabIndex = 168;
            this.btnPrintAgain.Click += new System.EventHandler(this.btnPrintAgain_Click);
            // 
            // OnlineOrderPending
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fullBoardNum1);
            this.Controls.Add(this.lblSendDate);
            this.Controls.Add(this.panSelect);
            this.Controls.Add(this.lblDes);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.lblPayStatus);
            this.Controls.Add(this.StatusPic);
            this.Controls.Add(this.cbxDeliveryOper);
            this.Controls.Add(this.btnCompleteDeliver);
            this.Controls.Add(this.btnCancelDeliver);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.btnReturnOrder);
            this.Controls.Add(this.btnPrintAgain);
            this.Controls.Add(this.btnStartDeliver);
            this.Controls.Add(this.lblOper);
            this.Controls.Add(this.lblInmoney);
            this.Controls.Add(this.lblContactTel);
            this.Controls.Add(this.lblReceivalAmt);
            this.Controls.Add(this.dgvInfo);
            this.Controls.Add(this.txtAddr);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblContactTelDesc);
            this.Controls.Add(this.lblDeliveryOper);
            this.Controls.Add(this.txtExpressSheetId);
            this.Controls.Add(this.txtMemo);
            this.Controls.Add(this.lblExpressSheetId);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labConAddr);
            this.Controls.Add(this.lblOperDesc);
            this.Controls.Add(this.lblSendDateDesc);
            this.Controls.Add(this.btnEsc);
            this.Controls.Add(this.OrderListBox);
            this.Controls.Add(this.baseText1);
            this.Name = "OnlineOrderPending";
            this.Size = new System.Drawing.Size(798, 507);
            this.Load += new System.EventHandler(this.DeliveryNoteOrder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusPic)).EndInit();
            this.panSelect.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ListBox OrderListBox;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtFilter;
        private System.Windows.Forms.Label lblDes;
        private UserControls.UButton btnEsc;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label labConAddr;
        private System.Windows.Forms.Label lblOperDesc;
        private System.Windows.Forms.Label lblSendDateDesc;
        private System.Windows.Forms.TextBox txtMemo;
        private System.Windows.Forms.TextBox txtAddr;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label lblContactTelDesc;
        private System.Windows.Forms.Label lblDeliveryOper;
        public System.Windows.Forms.DataGridView dgvInfo;
        private BravoVo.UserControls.UserControlPay.BaseText baseText1;
        private System.Windows.Forms.Label lblReceivalAmt;
        private System.Windows.Forms.Label lblContactTel;
        private System.Windows.Forms.Label lblOper;
        private System.Windows.Forms.Label lblInmoney;
        private System.Windows.Forms.Label lblSendDate;
        private BravoVo.UserControls.UButton btnCompleteDeliver;
        private BravoVo.UserControls.UButton btnCancelDeliver;
        private BravoVo.UserControls.UButton btnStartDeliver;
        private System.Windows.Forms.ComboBox cbxDeliveryOper;
        private System.Windows.Forms.DataGridViewTextBoxColumn Barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitName;
        private System.Windows.Forms.DataGridViewTextBoxColumn SizeIn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActualQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActualPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn SubAmt;
        private System.Windows.Forms.PictureBox StatusPic;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Label lblPayStatus;
        private UserControls.UFullBoardNumNew fullBoardNum1;
        private System.Windows.Forms.Label lblExpressSheetId;
        private System.Windows.Forms.TextBox txtExpressSheetId;
        private System.Windows.Forms.Label btnAll;
        private System.Windows.Forms.Label btnDeliveryNote;
        private System.Windows.Forms.Label btnIndent;
        private System.Windows.Forms.Panel panSelect;
        private UserControls.UButton btnSearch;
        private UserControls.UButton btnReturnOrder;
        private UserControls.UButton btnPrintAgain;
    }
}
