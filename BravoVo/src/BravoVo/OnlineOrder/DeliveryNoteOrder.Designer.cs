namespace BravoVo.OnlineOrder
{
    partial class DeliveryNoteOrder
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeliveryNoteOrder));
            this.OrderListBox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labConAddr = new System.Windows.Forms.Label();
            this.addresslab = new System.Windows.Forms.Label();
            this.sendDatelab = new System.Windows.Forms.Label();
            this.txtMemo = new System.Windows.Forms.TextBox();
            this.txtAddr = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.dgvInfo = new System.Windows.Forms.DataGridView();
            this.Barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SizeIn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActualQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActualPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SubAmt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblOwe = new System.Windows.Forms.Label();
            this.lblContactTel = new System.Windows.Forms.Label();
            this.lblOper = new System.Windows.Forms.Label();
            this.lblInmoney = new System.Windows.Forms.Label();
            this.lblCreateDate = new System.Windows.Forms.Label();
            this.comDeliveryOper = new System.Windows.Forms.ComboBox();
            this.StatusPic = new System.Windows.Forms.PictureBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.txtExpressSheetId = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnChargeback = new BravoVo.UserControls.enterCon();
            this.fullBoardNum1 = new BravoVo.UserControls.FullBoardNum();
            this.PrintAgainBtn = new BravoVo.UserControls.enterCon();
            this.CompleteDeliverBtn = new BravoVo.UserControls.enterCon();
            this.CancelDeliverBtn = new BravoVo.UserControls.enterCon();
            this.StartDeliverBtn = new BravoVo.UserControls.enterCon();
            this.enterEsc = new BravoVo.UserControls.enterCon();
            this.txtFilter = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.btn_search = new BravoVo.UserControls.ImageButton();
            this.baseText1 = new BravoVo.UserControls.UserControlPay.BaseText();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusPic)).BeginInit();
            this.SuspendLayout();
            // 
            // OrderListBox
            // 
            this.OrderListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.OrderListBox.BackColor = System.Drawing.Color.White;
            this.OrderListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.OrderListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.OrderListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OrderListBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(61)))));
            this.OrderListBox.FormattingEnabled = true;
            this.OrderListBox.ItemHeight = 35;
            this.OrderListBox.Location = new System.Drawing.Point(3, 62);
            this.OrderListBox.Name = "OrderListBox";
            this.OrderListBox.Size = new System.Drawing.Size(213, 455);
            this.OrderListBox.TabIndex = 128;
            this.OrderListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OrderListBox_DrawItem);
            this.OrderListBox.SelectedIndexChanged += new System.EventHandler(this.OrderListBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(61)))));
            this.label1.Location = new System.Drawing.Point(28, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(188, 21);
            this.label1.TabIndex = 132;
            this.label1.Text = "订单号/会员卡号/手机号:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(530, 99);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(68, 17);
            this.label8.TabIndex = 153;
            this.label8.Text = "已收金额：";
            // 
            // labConAddr
            // 
            this.labConAddr.AutoSize = true;
            this.labConAddr.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labConAddr.Location = new System.Drawing.Point(554, 163);
            this.labConAddr.Name = "labConAddr";
            this.labConAddr.Size = new System.Drawing.Size(44, 17);
            this.labConAddr.TabIndex = 152;
            this.labConAddr.Text = "备注：";
            // 
            // addresslab
            // 
            this.addresslab.AutoSize = true;
            this.addresslab.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.addresslab.Location = new System.Drawing.Point(542, 127);
            this.addresslab.Name = "addresslab";
            this.addresslab.Size = new System.Drawing.Size(56, 17);
            this.addresslab.TabIndex = 151;
            this.addresslab.Text = "收货人：";
            // 
            // sendDatelab
            // 
            this.sendDatelab.AutoSize = true;
            this.sendDatelab.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sendDatelab.Location = new System.Drawing.Point(508, 68);
            this.sendDatelab.Name = "sendDatelab";
            this.sendDatelab.Size = new System.Drawing.Size(92, 17);
            this.sendDatelab.TabIndex = 150;
            this.sendDatelab.Text = "预计送货时间：";
            // 
            // txtMemo
            // 
            this.txtMemo.Location = new System.Drawing.Point(604, 163);
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.ReadOnly = true;
            this.txtMemo.Size = new System.Drawing.Size(180, 69);
            this.txtMemo.TabIndex = 154;
            // 
            // txtAddr
            // 
            this.txtAddr.Location = new System.Drawing.Point(317, 163);
            this.txtAddr.Multiline = true;
            this.txtAddr.Name = "txtAddr";
            this.txtAddr.ReadOnly = true;
            this.txtAddr.Size = new System.Drawing.Size(190, 69);
            this.txtAddr.TabIndex = 159;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(244, 99);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 17);
            this.label2.TabIndex = 158;
            this.label2.Text = "待收金额：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(244, 163);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 17);
            this.label3.TabIndex = 157;
            this.label3.Text = "收货地址：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(244, 127);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 17);
            this.label4.TabIndex = 156;
            this.label4.Text = "收货电话：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(256, 68);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 17);
            this.label5.TabIndex = 155;
            this.label5.Text = "送货人：";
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
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(246)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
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
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvInfo.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvInfo.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.dgvInfo.Location = new System.Drawing.Point(247, 289);
            this.dgvInfo.MultiSelect = false;
            this.dgvInfo.Name = "dgvInfo";
            this.dgvInfo.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(246)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInfo.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvInfo.RowHeadersVisible = false;
            this.dgvInfo.RowTemplate.Height = 28;
            this.dgvInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvInfo.Size = new System.Drawing.Size(537, 186);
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
            this.SizeIn.Width = 40;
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
            // 
            // lblOwe
            // 
            this.lblOwe.AutoSize = true;
            this.lblOwe.Location = new System.Drawing.Point(315, 104);
            this.lblOwe.Name = "lblOwe";
            this.lblOwe.Size = new System.Drawing.Size(23, 12);
            this.lblOwe.TabIndex = 163;
            this.lblOwe.Text = "Owe";
            // 
            // lblContactTel
            // 
            this.lblContactTel.AutoSize = true;
            this.lblContactTel.Location = new System.Drawing.Point(315, 132);
            this.lblContactTel.Name = "lblContactTel";
            this.lblContactTel.Size = new System.Drawing.Size(65, 12);
            this.lblContactTel.TabIndex = 164;
            this.lblContactTel.Text = "ContactTel";
            // 
            // lblOper
            // 
            this.lblOper.AutoSize = true;
            this.lblOper.Location = new System.Drawing.Point(602, 130);
            this.lblOper.Name = "lblOper";
            this.lblOper.Size = new System.Drawing.Size(29, 12);
            this.lblOper.TabIndex = 167;
            this.lblOper.Text = "Oper";
            // 
            // lblInmoney
            // 
            this.lblInmoney.AutoSize = true;
            this.lblInmoney.Location = new System.Drawing.Point(602, 102);
            this.lblInmoney.Name = "lblInmoney";
            this.lblInmoney.Size = new System.Drawing.Size(47, 12);
            this.lblInmoney.TabIndex = 166;
            this.lblInmoney.Text = "Inmoney";
            // 
            // lblCreateDate
            // 
            this.lblCreateDate.AutoSize = true;
            this.lblCreateDate.Location = new System.Drawing.Point(602, 72);
            this.lblCreateDate.Name = "lblCreateDate";
            this.lblCreateDate.Size = new System.Drawing.Size(65, 12);
            this.lblCreateDate.TabIndex = 165;
            this.lblCreateDate.Text = "CreateDate";
            // 
            // comDeliveryOper
            // 
            this.comDeliveryOper.BackColor = System.Drawing.SystemColors.Window;
            this.comDeliveryOper.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.comDeliveryOper.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comDeliveryOper.FormattingEnabled = true;
            this.comDeliveryOper.Location = new System.Drawing.Point(319, 64);
            this.comDeliveryOper.Name = "comDeliveryOper";
            this.comDeliveryOper.Size = new System.Drawing.Size(131, 25);
            this.comDeliveryOper.TabIndex = 172;
            // 
            // StatusPic
            // 
            this.StatusPic.BackColor = System.Drawing.Color.Transparent;
            this.StatusPic.Image = global::BravoVo.Properties.Resources.delivery;
            this.StatusPic.Location = new System.Drawing.Point(446, 99);
            this.StatusPic.Name = "StatusPic";
            this.StatusPic.Size = new System.Drawing.Size(78, 45);
            this.StatusPic.TabIndex = 173;
            this.StatusPic.TabStop = false;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            // 
            // txtExpressSheetId
            // 
            this.txtExpressSheetId.Font = new System.Drawing.Font("宋体", 10F);
            this.txtExpressSheetId.Location = new System.Drawing.Point(604, 247);
            this.txtExpressSheetId.MaxLength = 50;
            this.txtExpressSheetId.Name = "txtExpressSheetId";
            this.txtExpressSheetId.ReadOnly = true;
            this.txtExpressSheetId.Size = new System.Drawing.Size(180, 23);
            this.txtExpressSheetId.TabIndex = 177;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(530, 249);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(68, 17);
            this.label6.TabIndex = 176;
            this.label6.Text = "快递单号：";
            // 
            // btnChargeback
            // 
            this.btnChargeback.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnChargeback.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnChargeback.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnChargeback.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnChargeback.IsActive = 0;
            this.btnChargeback.labColor = System.Drawing.Color.White;
            this.btnChargeback.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnChargeback.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnChargeback.labStrText = "退单 R";
            this.btnChargeback.Location = new System.Drawing.Point(244, 481);
            this.btnChargeback.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnChargeback.Name = "btnChargeback";
            this.btnChargeback.Size = new System.Drawing.Size(85, 32);
            this.btnChargeback.TabIndex = 175;
            this.btnChargeback.Click += new System.EventHandler(this.btnChargeback_Click);
            // 
            // fullBoardNum1
            // 
            this.fullBoardNum1.Location = new System.Drawing.Point(252, 159);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "1";
            this.fullBoardNum1.Size = new System.Drawing.Size(250, 200);
            this.fullBoardNum1.TabIndex = 174;
            // 
            // PrintAgainBtn
            // 
            this.PrintAgainBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.PrintAgainBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.PrintAgainBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.PrintAgainBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.PrintAgainBtn.IsActive = 0;
            this.PrintAgainBtn.labColor = System.Drawing.Color.White;
            this.PrintAgainBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.PrintAgainBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.PrintAgainBtn.labStrText = "重打印 P";
            this.PrintAgainBtn.Location = new System.Drawing.Point(608, 481);
            this.PrintAgainBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PrintAgainBtn.Name = "PrintAgainBtn";
            this.PrintAgainBtn.Size = new System.Drawing.Size(85, 32);
            this.PrintAgainBtn.TabIndex = 171;
            this.PrintAgainBtn.Click += new System.EventHandler(this.PrintAgainBtn_Click);
            // 
            // CompleteDeliverBtn
            // 
            this.CompleteDeliverBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.CompleteDeliverBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CompleteDeliverBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.CompleteDeliverBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CompleteDeliverBtn.IsActive = 0;
            this.CompleteDeliverBtn.labColor = System.Drawing.Color.White;
            this.CompleteDeliverBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CompleteDeliverBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CompleteDeliverBtn.labStrText = "完成送货 E";
            this.CompleteDeliverBtn.Location = new System.Drawing.Point(517, 481);
            this.CompleteDeliverBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.CompleteDeliverBtn.Name = "CompleteDeliverBtn";
            this.CompleteDeliverBtn.Size = new System.Drawing.Size(85, 32);
            this.CompleteDeliverBtn.TabIndex = 170;
            this.CompleteDeliverBtn.Click += new System.EventHandler(this.CompleteDeliverBtn_Click);
            // 
            // CancelDeliverBtn
            // 
            this.CancelDeliverBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.CancelDeliverBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelDeliverBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.CancelDeliverBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CancelDeliverBtn.IsActive = 0;
            this.CancelDeliverBtn.labColor = System.Drawing.Color.White;
            this.CancelDeliverBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CancelDeliverBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelDeliverBtn.labStrText = "取消送货 W";
            this.CancelDeliverBtn.Location = new System.Drawing.Point(426, 481);
            this.CancelDeliverBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.CancelDeliverBtn.Name = "CancelDeliverBtn";
            this.CancelDeliverBtn.Size = new System.Drawing.Size(85, 32);
            this.CancelDeliverBtn.TabIndex = 169;
            this.CancelDeliverBtn.Click += new System.EventHandler(this.CancelDeliverBtn_Click);
            // 
            // StartDeliverBtn
            // 
            this.StartDeliverBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.StartDeliverBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.StartDeliverBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.StartDeliverBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.StartDeliverBtn.IsActive = 0;
            this.StartDeliverBtn.labColor = System.Drawing.Color.White;
            this.StartDeliverBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.StartDeliverBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.StartDeliverBtn.labStrText = "开始送货 Q";
            this.StartDeliverBtn.Location = new System.Drawing.Point(335, 481);
            this.StartDeliverBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.StartDeliverBtn.Name = "StartDeliverBtn";
            this.StartDeliverBtn.Size = new System.Drawing.Size(85, 32);
            this.StartDeliverBtn.TabIndex = 168;
            this.StartDeliverBtn.Click += new System.EventHandler(this.StartDeliverBtn_Click);
            // 
            // enterEsc
            // 
            this.enterEsc.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterEsc.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterEsc.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterEsc.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterEsc.ForeColor = System.Drawing.SystemColors.Desktop;
            this.enterEsc.IsActive = 0;
            this.enterEsc.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.enterEsc.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterEsc.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterEsc.labStrText = "退出 Esc";
            this.enterEsc.Location = new System.Drawing.Point(699, 481);
            this.enterEsc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.enterEsc.Name = "enterEsc";
            this.enterEsc.Size = new System.Drawing.Size(85, 32);
            this.enterEsc.TabIndex = 147;
            this.enterEsc.Click += new System.EventHandler(this.enterEsc_Click);
            // 
            // txtFilter
            // 
            this.txtFilter.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtFilter.Location = new System.Drawing.Point(234, 16);
            this.txtFilter.Margin = new System.Windows.Forms.Padding(0);
            this.txtFilter.MaxLength = 32767;
            this.txtFilter.Multiline = false;
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.PasswordChar = '\0';
            this.txtFilter.ReadOnly = false;
            this.txtFilter.Size = new System.Drawing.Size(396, 30);
            this.txtFilter.TabIndex = 130;
            this.txtFilter.UseSystemPasswordChar = false;
            // 
            // btn_search
            // 
            this.btn_search.BackColor = System.Drawing.Color.Transparent;
            this.btn_search.Content = "查询 Enter";
            this.btn_search.DefaultBgImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_search.ForeColor = System.Drawing.Color.White;
            this.btn_search.Location = new System.Drawing.Point(662, 16);
            this.btn_search.Margin = new System.Windows.Forms.Padding(0);
            this.btn_search.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MoueseHoverBgImage")));
            this.btn_search.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MouseClickImage")));
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(95, 32);
            this.btn_search.TabIndex = 131;
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // baseText1
            // 
            this.baseText1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText1.Location = new System.Drawing.Point(224, 11);
            this.baseText1.Margin = new System.Windows.Forms.Padding(0);
            this.baseText1.Name = "baseText1";
            this.baseText1.Padding = new System.Windows.Forms.Padding(1);
            this.baseText1.Size = new System.Drawing.Size(416, 42);
            this.baseText1.TabIndex = 161;
            // 
            // DeliveryNoteOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(239)))), ((int)(((byte)(241)))));
            this.Controls.Add(this.txtExpressSheetId);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnChargeback);
            this.Controls.Add(this.fullBoardNum1);
            this.Controls.Add(this.StatusPic);
            this.Controls.Add(this.comDeliveryOper);
            this.Controls.Add(this.PrintAgainBtn);
            this.Controls.Add(this.CompleteDeliverBtn);
            this.Controls.Add(this.CancelDeliverBtn);
            this.Controls.Add(this.StartDeliverBtn);
            this.Controls.Add(this.lblOper);
            this.Controls.Add(this.lblInmoney);
            this.Controls.Add(this.lblCreateDate);
            this.Controls.Add(this.lblContactTel);
            this.Controls.Add(this.lblOwe);
            this.Controls.Add(this.dgvInfo);
            this.Controls.Add(this.txtAddr);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtMemo);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labConAddr);
            this.Controls.Add(this.addresslab);
            this.Controls.Add(this.sendDatelab);
            this.Controls.Add(this.enterEsc);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.btn_search);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.OrderListBox);
            this.Controls.Add(this.baseText1);
            this.Name = "DeliveryNoteOrder";
            this.Size = new System.Drawing.Size(798, 519);
            this.Load += new System.EventHandler(this.DeliveryNoteOrder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusPic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox OrderListBox;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtFilter;
        private BravoVo.UserControls.ImageButton btn_search;
        private System.Windows.Forms.Label label1;
        private BravoVo.UserControls.enterCon enterEsc;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label labConAddr;
        private System.Windows.Forms.Label addresslab;
        private System.Windows.Forms.Label sendDatelab;
        private System.Windows.Forms.TextBox txtMemo;
        private System.Windows.Forms.TextBox txtAddr;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.DataGridView dgvInfo;
        private BravoVo.UserControls.UserControlPay.BaseText baseText1;
        private System.Windows.Forms.Label lblOwe;
        private System.Windows.Forms.Label lblContactTel;
        private System.Windows.Forms.Label lblOper;
        private System.Windows.Forms.Label lblInmoney;
        private System.Windows.Forms.Label lblCreateDate;
        private BravoVo.UserControls.enterCon PrintAgainBtn;
        private BravoVo.UserControls.enterCon CompleteDeliverBtn;
        private BravoVo.UserControls.enterCon CancelDeliverBtn;
        private BravoVo.UserControls.enterCon StartDeliverBtn;
        private System.Windows.Forms.ComboBox comDeliveryOper;
        private System.Windows.Forms.DataGridViewTextBoxColumn Barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitName;
        private System.Windows.Forms.DataGridViewTextBoxColumn SizeIn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActualQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActualPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn SubAmt;
        private System.Windows.Forms.PictureBox StatusPic;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private BravoVo.UserControls.FullBoardNum fullBoardNum1;
        private BravoVo.UserControls.enterCon btnChargeback;
        private System.Windows.Forms.TextBox txtExpressSheetId;
        private System.Windows.Forms.Label label6;
    }
}
