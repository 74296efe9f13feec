namespace BravoVo.VipManage
{
    partial class IntegralToBalanceVip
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnFace = new BravoVo.UserControls.Btn.BtnTwo();
            this.txtVipIdOrPhoneNum = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_ReadCard = new BravoVo.UserControls.Btn.BtnTwo();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.radioIntegralType2 = new System.Windows.Forms.RadioButton();
            this.radioIntegralType1 = new System.Windows.Forms.RadioButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.textMemo = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.label7 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.labelMsg = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtUseIntegral = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.label3 = new System.Windows.Forms.Label();
            this.TransferAmt = new System.Windows.Forms.Label();
            this.dvgVipList = new System.Windows.Forms.DataGridView();
            this.Vip_Num = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Vip_Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Vip_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Vip_Integral = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Vip_Balance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.txtTemp = new System.Windows.Forms.TextBox();
            this.fullBoardNum1 = new BravoVo.UserControls.FullBoardNum();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dvgVipList)).BeginInit();
            this.panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.dvgVipList, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 5);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(25, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(750, 420);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnFace);
            this.panel2.Controls.Add(this.txtVipIdOrPhoneNum);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.btn_ReadCard);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(744, 44);
            this.panel2.TabIndex = 0;
            // 
            // btnFace
            // 
            this.btnFace.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnFace.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnFace.BtnFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFace.BtnForeColor = System.Drawing.Color.Black;
            this.btnFace.BtnId = null;
            this.btnFace.BtnText = "人脸识别(Ctrl+W)";
            this.btnFace.defaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnFace.Location = new System.Drawing.Point(438, 8);
            this.btnFace.Margin = new System.Windows.Forms.Padding(0);
            this.btnFace.Name = "btnFace";
            this.btnFace.Size = new System.Drawing.Size(90, 30);
            this.btnFace.TabIndex = 142;
            this.btnFace.eleClick += new System.EventHandler(this.btnFace_eleClick);
            // 
            // txtVipIdOrPhoneNum
            // 
            this.txtVipIdOrPhoneNum.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtVipIdOrPhoneNum.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.txtVipIdOrPhoneNum.Location = new System.Drawing.Point(83, 9);
            this.txtVipIdOrPhoneNum.Margin = new System.Windows.Forms.Padding(0);
            this.txtVipIdOrPhoneNum.MaxLength = 50;
            this.txtVipIdOrPhoneNum.Multiline = false;
            this.txtVipIdOrPhoneNum.Name = "txtVipIdOrPhoneNum";
            this.txtVipIdOrPhoneNum.PasswordChar = '\0';
            this.txtVipIdOrPhoneNum.ReadOnly = false;
            this.txtVipIdOrPhoneNum.Size = new System.Drawing.Size(196, 28);
            this.txtVipIdOrPhoneNum.TabIndex = 137;
            this.txtVipIdOrPhoneNum.UseSystemPasswordChar = false;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label1.Location = new System.Drawing.Point(5, 12);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 20);
            this.label1.TabIndex = 136;
            this.label1.Text = "会员卡号：";
            // 
            // btn_ReadCard
            // 
            this.btn_ReadCard.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btn_ReadCard.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btn_ReadCard.BtnFont = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.btn_ReadCard.BtnForeColor = System.Drawing.Color.Black;
            this.btn_ReadCard.BtnId = null;
            this.btn_ReadCard.BtnText = "读IC卡(F3)";
            this.btn_ReadCard.defaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btn_ReadCard.Location = new System.Drawing.Point(306, 8);
            this.btn_ReadCard.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ReadCard.Name = "btn_ReadCard";
            this.btn_ReadCard.Size = new System.Drawing.Size(110, 30);
            this.btn_ReadCard.TabIndex = 138;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.radioIntegralType2);
            this.panel1.Controls.Add(this.radioIntegralType1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 53);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(744, 44);
            this.panel1.TabIndex = 118;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label2.Location = new System.Drawing.Point(514, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 20);
            this.label2.TabIndex = 141;
            this.label2.Text = "(F2切换)";
            // 
            // radioIntegralType2
            // 
            this.radioIntegralType2.AutoSize = true;
            this.radioIntegralType2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.radioIntegralType2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.radioIntegralType2.Location = new System.Drawing.Point(275, 9);
            this.radioIntegralType2.Name = "radioIntegralType2";
            this.radioIntegralType2.Size = new System.Drawing.Size(219, 24);
            this.radioIntegralType2.TabIndex = 140;
            this.radioIntegralType2.Text = "积分不足时，全部转为储值";
            this.radioIntegralType2.UseVisualStyleBackColor = true;
            // 
            // radioIntegralType1
            // 
            this.radioIntegralType1.AutoSize = true;
            this.radioIntegralType1.Checked = true;
            this.radioIntegralType1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.radioIntegralType1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.radioIntegralType1.Location = new System.Drawing.Point(11, 9);
            this.radioIntegralType1.Name = "radioIntegralType1";
            this.radioIntegralType1.Size = new System.Drawing.Size(235, 24);
            this.radioIntegralType1.TabIndex = 139;
            this.radioIntegralType1.TabStop = true;
            this.radioIntegralType1.Text = "积分不足时，不参与本次转储";
            this.radioIntegralType1.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.textMemo);
            this.panel4.Controls.Add(this.label7);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(3, 103);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(744, 44);
            this.panel4.TabIndex = 173;
            // 
            // textMemo
            // 
            this.textMemo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textMemo.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.textMemo.Location = new System.Drawing.Point(83, 8);
            this.textMemo.Margin = new System.Windows.Forms.Padding(0);
            this.textMemo.MaxLength = 50;
            this.textMemo.Multiline = false;
            this.textMemo.Name = "textMemo";
            this.textMemo.PasswordChar = '\0';
            this.textMemo.ReadOnly = false;
            this.textMemo.Size = new System.Drawing.Size(647, 28);
            this.textMemo.TabIndex = 138;
            this.textMemo.UseSystemPasswordChar = false;
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(3, -2);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(91, 46);
            this.label7.TabIndex = 136;
            this.label7.Text = "备注：";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tableLayoutPanel3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 153);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(744, 44);
            this.panel3.TabIndex = 2;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 5;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel3.Controls.Add(this.labelMsg, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.label5, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.txtUseIntegral, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.label3, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.TransferAmt, 4, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(744, 44);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // labelMsg
            // 
            this.labelMsg.AutoSize = true;
            this.labelMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.labelMsg.ForeColor = System.Drawing.Color.Black;
            this.labelMsg.Location = new System.Drawing.Point(3, 0);
            this.labelMsg.Name = "labelMsg";
            this.labelMsg.Size = new System.Drawing.Size(238, 46);
            this.labelMsg.TabIndex = 138;
            this.labelMsg.Text = "每[]积分转为[]元储值";
            this.labelMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(247, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(144, 46);
            this.label5.TabIndex = 134;
            this.label5.Text = "本次使用积分：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUseIntegral
            // 
            this.txtUseIntegral.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtUseIntegral.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.txtUseIntegral.Location = new System.Drawing.Point(394, 9);
            this.txtUseIntegral.Margin = new System.Windows.Forms.Padding(0);
            this.txtUseIntegral.MaxLength = 7;
            this.txtUseIntegral.Multiline = false;
            this.txtUseIntegral.Name = "txtUseIntegral";
            this.txtUseIntegral.PasswordChar = '\0';
            this.txtUseIntegral.ReadOnly = false;
            this.txtUseIntegral.Size = new System.Drawing.Size(100, 28);
            this.txtUseIntegral.TabIndex = 137;
            this.txtUseIntegral.UseSystemPasswordChar = false;
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(497, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 46);
            this.label3.TabIndex = 135;
            this.label3.Text = "转换储值金额：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TransferAmt
            // 
            this.TransferAmt.AutoSize = true;
            this.TransferAmt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TransferAmt.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.TransferAmt.ForeColor = System.Drawing.Color.Black;
            this.TransferAmt.Location = new System.Drawing.Point(647, 0);
            this.TransferAmt.Name = "TransferAmt";
            this.TransferAmt.Size = new System.Drawing.Size(94, 46);
            this.TransferAmt.TabIndex = 136;
            this.TransferAmt.Text = " 0.00";
            this.TransferAmt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dvgVipList
            // 
            this.dvgVipList.AllowUserToAddRows = false;
            this.dvgVipList.AllowUserToDeleteRows = false;
            this.dvgVipList.AllowUserToResizeRows = false;
            this.dvgVipList.BackgroundColor = System.Drawing.Color.White;
            this.dvgVipList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dvgVipList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 10F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dvgVipList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dvgVipList.ColumnHeadersHeight = 30;
            this.dvgVipList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Vip_Num,
            this.Vip_Id,
            this.Vip_Name,
            this.Vip_Integral,
            this.Vip_Balance});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 10F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(219, 238, 255);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dvgVipList.DefaultCellStyle = dataGridViewCellStyle2;
            this.dvgVipList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dvgVipList.GridColor = System.Drawing.Color.Silver;
            this.dvgVipList.Location = new System.Drawing.Point(0, 200);
            this.dvgVipList.Margin = new System.Windows.Forms.Padding(0);
            this.dvgVipList.MultiSelect = false;
            this.dvgVipList.Name = "dvgVipList";
            this.dvgVipList.ReadOnly = true;
            this.dvgVipList.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(219, 238, 255);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dvgVipList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dvgVipList.RowHeadersVisible = false;
            this.dvgVipList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToFirstHeader;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.dvgVipList.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dvgVipList.RowTemplate.Height = 30;
            this.dvgVipList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dvgVipList.Size = new System.Drawing.Size(750, 200);
            this.dvgVipList.TabIndex = 172;
            // 
            // Vip_Num
            // 
            this.Vip_Num.DataPropertyName = "Num";
            this.Vip_Num.HeaderText = "序号";
            this.Vip_Num.Name = "Vip_Num";
            this.Vip_Num.ReadOnly = true;
            this.Vip_Num.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Vip_Num.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Vip_Num.Width = 60;
            // 
            // Vip_Id
            // 
            this.Vip_Id.DataPropertyName = "Id";
            dataGridViewCellStyle5.Format = "N2";
            dataGridViewCellStyle5.NullValue = "0";
            this.Vip_Id.DefaultCellStyle = dataGridViewCellStyle5;
            this.Vip_Id.HeaderText = "会员编码";
            this.Vip_Id.MaxInputLength = 14;
            this.Vip_Id.Name = "Vip_Id";
            this.Vip_Id.ReadOnly = true;
            this.Vip_Id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Vip_Id.Width = 150;
            // 
            // Vip_Name
            // 
            this.Vip_Name.DataPropertyName = "Name";
            this.Vip_Name.HeaderText = "会员名称";
            this.Vip_Name.Name = "Vip_Name";
            this.Vip_Name.ReadOnly = true;
            this.Vip_Name.Width = 200;
            // 
            // Vip_Integral
            // 
            this.Vip_Integral.DataPropertyName = "Integral";
            this.Vip_Integral.HeaderText = "可用积分";
            this.Vip_Integral.Name = "Vip_Integral";
            this.Vip_Integral.ReadOnly = true;
            this.Vip_Integral.Width = 120;
            // 
            // Vip_Balance
            // 
            this.Vip_Balance.DataPropertyName = "Balance";
            this.Vip_Balance.HeaderText = "当前余额";
            this.Vip_Balance.Name = "Vip_Balance";
            this.Vip_Balance.ReadOnly = true;
            this.Vip_Balance.Width = 120;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.label4);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(3, 393);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(744, 24);
            this.panel5.TabIndex = 174;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(165, 20);
            this.label4.TabIndex = 141;
            this.label4.Text = "输入框快捷键：Ctrl+E";
            // 
            // txtTemp
            // 
            this.txtTemp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTemp.Location = new System.Drawing.Point(500, 16);
            this.txtTemp.Name = "txtTemp";
            this.txtTemp.Size = new System.Drawing.Size(100, 14);
            this.txtTemp.TabIndex = 11;
            // 
            // fullBoardNum1
            // 
            this.fullBoardNum1.Location = new System.Drawing.Point(102, 42);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "1";
            this.fullBoardNum1.Size = new System.Drawing.Size(250, 200);
            this.fullBoardNum1.TabIndex = 10;
            // 
            // IntegralToBalanceVip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.fullBoardNum1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.txtTemp);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "IntegralToBalanceVip";
            this.Size = new System.Drawing.Size(800, 430);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dvgVipList)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtVipIdOrPhoneNum;
        private System.Windows.Forms.Label label1;
        private BravoVo.UserControls.Btn.BtnTwo btn_ReadCard;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label TransferAmt;
        private BravoVo.UserControls.FullBoardNum fullBoardNum1;
        private System.Windows.Forms.TextBox txtTemp;
        private BravoVo.UserControls.Btn.BtnTwo btnFace;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtUseIntegral;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioIntegralType2;
        private System.Windows.Forms.RadioButton radioIntegralType1;
        private System.Windows.Forms.Label labelMsg;
        private System.Windows.Forms.DataGridView dvgVipList;
        private System.Windows.Forms.DataGridViewTextBoxColumn Vip_Num;
        private System.Windows.Forms.DataGridViewTextBoxColumn Vip_Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Vip_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Vip_Integral;
        private System.Windows.Forms.DataGridViewTextBoxColumn Vip_Balance;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label7;
        private BravoVo.UserControls.VipManage.TextBoxFlower textMemo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel5;
    }
}
