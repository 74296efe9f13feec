namespace BravoVo.VipManage
{
    partial class IntegralResetOrder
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntegralResetOrder));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtFilter = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.btn_search = new BravoVo.UserControls.ImageButton();
            this.label6 = new System.Windows.Forms.Label();
            this.dvgGiftByIntegralExchange = new System.Windows.Forms.DataGridView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnFace = new BravoVo.UserControls.Btn.BtnTwo();
            this.txtVipCard = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_ReadCard = new BravoVo.UserControls.Btn.BtnTwo();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblVipId = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblCardId = new System.Windows.Forms.Label();
            this.lblMobile = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblBirth = new System.Windows.Forms.Label();
            this.lblIntegral = new System.Windows.Forms.Label();
            this.lblVipName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblCardName = new System.Windows.Forms.Label();
            this.lblVipClsId = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblRemainIntegral = new System.Windows.Forms.Label();
            this.lblIntegralSum = new System.Windows.Forms.Label();
            this.txtTemp = new System.Windows.Forms.TextBox();
            this.fullBoardNum1 = new BravoVo.UserControls.FullBoardNum();
            this.DeleteButton = new System.Windows.Forms.DataGridViewLinkColumn();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AddNum = new System.Windows.Forms.DataGridViewButtonColumn();
            this.ReduceNum = new System.Windows.Forms.DataGridViewButtonColumn();
            this.StartIntegral = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EndIntegral = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dvgGiftByIntegralExchange)).BeginInit();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.dvgGiftByIntegralExchange, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 5);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(25, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 73F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(750, 420);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtFilter);
            this.panel1.Controls.Add(this.btn_search);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 133);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(744, 41);
            this.panel1.TabIndex = 8;
            // 
            // txtFilter
            // 
            this.txtFilter.BorderColor = System.Drawing.Color.FromArgb(197, 197, 197);
            this.txtFilter.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtFilter.Location = new System.Drawing.Point(112, 3);
            this.txtFilter.Margin = new System.Windows.Forms.Padding(0);
            this.txtFilter.MaxLength = 32767;
            this.txtFilter.Multiline = false;
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.PasswordChar = '\0';
            this.txtFilter.ReadOnly = false;
            this.txtFilter.Size = new System.Drawing.Size(260, 35);
            this.txtFilter.TabIndex = 151;
            this.txtFilter.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtFilter.TextIndex = 0;
            this.txtFilter.UseSystemPasswordChar = false;
            // 
            // btn_search
            // 
            this.btn_search.BackColor = System.Drawing.Color.Transparent;
            this.btn_search.Content = "查询(F2)";
            this.btn_search.DefaultBgImage = BravoVo.Properties.Resources.bg_search;
            this.btn_search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_search.ForeColor = System.Drawing.Color.White;
            this.btn_search.Location = new System.Drawing.Point(379, 3);
            this.btn_search.Margin = new System.Windows.Forms.Padding(0);
            this.btn_search.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MoueseHoverBgImage")));
            this.btn_search.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MouseClickImage")));
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(95, 36);
            this.btn_search.TabIndex = 153;
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.label6.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label6.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label6.Location = new System.Drawing.Point(19, 10);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(84, 20);
            this.label6.TabIndex = 152;
            this.label6.Text = "商品条码：";
            // 
            // dvgGiftByIntegralExchange
            // 
            this.dvgGiftByIntegralExchange.AllowUserToAddRows = false;
            this.dvgGiftByIntegralExchange.AllowUserToResizeRows = false;
            this.dvgGiftByIntegralExchange.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(206, 228, 247);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dvgGiftByIntegralExchange.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dvgGiftByIntegralExchange.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dvgGiftByIntegralExchange.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DeleteButton,
            this.Id,
            this.ItemName,
            this.Barcode,
            this.UnitId,
            this.ItemQty,
            this.AddNum,
            this.ReduceNum,
            this.StartIntegral,
            this.EndIntegral});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 10F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(209, 241, 254);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dvgGiftByIntegralExchange.DefaultCellStyle = dataGridViewCellStyle2;
            this.dvgGiftByIntegralExchange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dvgGiftByIntegralExchange.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dvgGiftByIntegralExchange.GridColor = System.Drawing.Color.FromArgb(115, 163, 217);
            this.dvgGiftByIntegralExchange.Location = new System.Drawing.Point(3, 180);
            this.dvgGiftByIntegralExchange.Name = "dvgGiftByIntegralExchange";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(206, 228, 247);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 8F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dvgGiftByIntegralExchange.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dvgGiftByIntegralExchange.RowHeadersVisible = false;
            this.dvgGiftByIntegralExchange.RowTemplate.Height = 28;
            this.dvgGiftByIntegralExchange.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dvgGiftByIntegralExchange.Size = new System.Drawing.Size(744, 172);
            this.dvgGiftByIntegralExchange.TabIndex = 117;
            this.dvgGiftByIntegralExchange.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dvgGiftByIntegralExchange_CellClick);
            this.dvgGiftByIntegralExchange.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dvgGiftByIntegralExchange_CellContentClick);
            this.dvgGiftByIntegralExchange.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dvgGiftByIntegralExchange_CellEndEdit);
            this.dvgGiftByIntegralExchange.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dvgGiftByIntegralExchange_CellValueChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnFace);
            this.panel2.Controls.Add(this.txtVipCard);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.btn_ReadCard);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(744, 41);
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
            this.btnFace.Location = new System.Drawing.Point(438, 5);
            this.btnFace.Margin = new System.Windows.Forms.Padding(0);
            this.btnFace.Name = "btnFace";
            this.btnFace.Size = new System.Drawing.Size(90, 30);
            this.btnFace.TabIndex = 142;
            this.btnFace.eleClick += new System.EventHandler(this.btnFace_eleClick);
            // 
            // txtVipCard
            // 
            this.txtVipCard.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtVipCard.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.txtVipCard.Location = new System.Drawing.Point(83, 7);
            this.txtVipCard.Margin = new System.Windows.Forms.Padding(0);
            this.txtVipCard.MaxLength = 32767;
            this.txtVipCard.Multiline = false;
            this.txtVipCard.Name = "txtVipCard";
            this.txtVipCard.PasswordChar = '\0';
            this.txtVipCard.ReadOnly = false;
            this.txtVipCard.Size = new System.Drawing.Size(196, 28);
            this.txtVipCard.TabIndex = 137;
            this.txtVipCard.UseSystemPasswordChar = false;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label1.Location = new System.Drawing.Point(5, 10);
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
            this.btn_ReadCard.Location = new System.Drawing.Point(306, 6);
            this.btn_ReadCard.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ReadCard.Name = "btn_ReadCard";
            this.btn_ReadCard.Size = new System.Drawing.Size(110, 30);
            this.btn_ReadCard.TabIndex = 138;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel2.ColumnCount = 6;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 141F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 92F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 175F));
            this.tableLayoutPanel2.Controls.Add(this.lblVipId, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label7, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblCardId, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblMobile, 3, 1);
            this.tableLayoutPanel2.Controls.Add(this.label4, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.label9, 4, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblBirth, 5, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblIntegral, 5, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblVipName, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label2, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblCardName, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblVipClsId, 3, 0);
            this.tableLayoutPanel2.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.tableLayoutPanel2.ForeColor = System.Drawing.Color.FromArgb(31, 140, 205);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 50);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(744, 67);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // lblVipId
            // 
            this.lblVipId.AutoSize = true;
            this.lblVipId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblVipId.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblVipId.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblVipId.Location = new System.Drawing.Point(3, 0);
            this.lblVipId.Name = "lblVipId";
            this.lblVipId.Size = new System.Drawing.Size(80, 33);
            this.lblVipId.TabIndex = 1;
            this.lblVipId.Text = "卡 号：";
            this.lblVipId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label7.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label7.Location = new System.Drawing.Point(230, 33);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(84, 34);
            this.label7.TabIndex = 17;
            this.label7.Text = "手 机：";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCardId
            // 
            this.lblCardId.AutoSize = true;
            this.lblCardId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCardId.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblCardId.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblCardId.Location = new System.Drawing.Point(89, 0);
            this.lblCardId.Name = "lblCardId";
            this.lblCardId.Size = new System.Drawing.Size(135, 33);
            this.lblCardId.TabIndex = 18;
            this.lblCardId.Text = " ";
            this.lblCardId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCardId.UseCompatibleTextRendering = true;
            // 
            // lblMobile
            // 
            this.lblMobile.AutoSize = true;
            this.lblMobile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMobile.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblMobile.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblMobile.Location = new System.Drawing.Point(320, 33);
            this.lblMobile.Name = "lblMobile";
            this.lblMobile.Size = new System.Drawing.Size(154, 34);
            this.lblMobile.TabIndex = 23;
            this.lblMobile.Text = " ";
            this.lblMobile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label4.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label4.Location = new System.Drawing.Point(480, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(86, 33);
            this.label4.TabIndex = 16;
            this.label4.Text = "可用积分：";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label9.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label9.Location = new System.Drawing.Point(480, 33);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(86, 34);
            this.label9.TabIndex = 14;
            this.label9.Text = "出生日期：";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBirth
            // 
            this.lblBirth.AutoSize = true;
            this.lblBirth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBirth.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblBirth.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblBirth.Location = new System.Drawing.Point(572, 33);
            this.lblBirth.Name = "lblBirth";
            this.lblBirth.Size = new System.Drawing.Size(169, 34);
            this.lblBirth.TabIndex = 20;
            this.lblBirth.Text = " ";
            this.lblBirth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblIntegral
            // 
            this.lblIntegral.AutoSize = true;
            this.lblIntegral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIntegral.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblIntegral.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblIntegral.Location = new System.Drawing.Point(572, 0);
            this.lblIntegral.Name = "lblIntegral";
            this.lblIntegral.Size = new System.Drawing.Size(169, 33);
            this.lblIntegral.TabIndex = 21;
            this.lblIntegral.Text = " ";
            this.lblIntegral.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblVipName
            // 
            this.lblVipName.AutoSize = true;
            this.lblVipName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblVipName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblVipName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblVipName.Location = new System.Drawing.Point(3, 33);
            this.lblVipName.Name = "lblVipName";
            this.lblVipName.Size = new System.Drawing.Size(80, 34);
            this.lblVipName.TabIndex = 8;
            this.lblVipName.Text = "姓 名：";
            this.lblVipName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label2.Location = new System.Drawing.Point(230, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 33);
            this.label2.TabIndex = 15;
            this.label2.Text = "类 别：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCardName
            // 
            this.lblCardName.AutoSize = true;
            this.lblCardName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCardName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblCardName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblCardName.Location = new System.Drawing.Point(89, 33);
            this.lblCardName.Name = "lblCardName";
            this.lblCardName.Size = new System.Drawing.Size(135, 34);
            this.lblCardName.TabIndex = 19;
            this.lblCardName.Text = " ";
            this.lblCardName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblVipClsId
            // 
            this.lblVipClsId.AutoSize = true;
            this.lblVipClsId.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblVipClsId.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblVipClsId.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblVipClsId.Location = new System.Drawing.Point(320, 0);
            this.lblVipClsId.Name = "lblVipClsId";
            this.lblVipClsId.Size = new System.Drawing.Size(154, 33);
            this.lblVipClsId.TabIndex = 22;
            this.lblVipClsId.Text = " ";
            this.lblVipClsId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tableLayoutPanel3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 358);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(744, 59);
            this.panel3.TabIndex = 2;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel3.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.label3, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.lblRemainIntegral, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.lblIntegralSum, 1, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 59F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(744, 59);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(291, 59);
            this.label5.TabIndex = 134;
            this.label5.Text = "兑换所需积分小计：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label5.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(448, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(142, 59);
            this.label3.TabIndex = 135;
            this.label3.Text = "剩余积分：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label3.Visible = false;
            // 
            // lblRemainIntegral
            // 
            this.lblRemainIntegral.AutoSize = true;
            this.lblRemainIntegral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRemainIntegral.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.lblRemainIntegral.ForeColor = System.Drawing.Color.Black;
            this.lblRemainIntegral.Location = new System.Drawing.Point(596, 0);
            this.lblRemainIntegral.Name = "lblRemainIntegral";
            this.lblRemainIntegral.Size = new System.Drawing.Size(145, 59);
            this.lblRemainIntegral.TabIndex = 136;
            this.lblRemainIntegral.Text = " ";
            this.lblRemainIntegral.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRemainIntegral.Visible = false;
            // 
            // lblIntegralSum
            // 
            this.lblIntegralSum.AutoSize = true;
            this.lblIntegralSum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIntegralSum.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.lblIntegralSum.ForeColor = System.Drawing.Color.Black;
            this.lblIntegralSum.Location = new System.Drawing.Point(300, 0);
            this.lblIntegralSum.Name = "lblIntegralSum";
            this.lblIntegralSum.Size = new System.Drawing.Size(142, 59);
            this.lblIntegralSum.TabIndex = 137;
            this.lblIntegralSum.Text = " ";
            this.lblIntegralSum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblIntegralSum.Visible = false;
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
            this.fullBoardNum1.Location = new System.Drawing.Point(106, 42);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "1";
            this.fullBoardNum1.Size = new System.Drawing.Size(250, 200);
            this.fullBoardNum1.TabIndex = 10;
            // 
            // DeleteButton
            // 
            this.DeleteButton.DataPropertyName = "DeleteButton";
            this.DeleteButton.FillWeight = 30F;
            this.DeleteButton.HeaderText = "删除";
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.ReadOnly = true;
            this.DeleteButton.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.DeleteButton.Width = 50;
            // 
            // Id
            // 
            this.Id.DataPropertyName = "Id";
            this.Id.HeaderText = "礼品编码";
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            this.Id.Width = 110;
            // 
            // ItemName
            // 
            this.ItemName.DataPropertyName = "ItemName";
            this.ItemName.HeaderText = "礼品名称";
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            this.ItemName.Width = 170;
            // 
            // Barcode
            // 
            this.Barcode.DataPropertyName = "Barcode";
            this.Barcode.HeaderText = "礼品条码";
            this.Barcode.Name = "Barcode";
            this.Barcode.Width = 150;
            // 
            // UnitId
            // 
            this.UnitId.DataPropertyName = "UnitName";
            this.UnitId.HeaderText = "单位";
            this.UnitId.Name = "UnitId";
            this.UnitId.ReadOnly = true;
            this.UnitId.Width = 65;
            // 
            // ItemQty
            // 
            this.ItemQty.DataPropertyName = "ItemQty";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.NullValue = "0";
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ItemQty.DefaultCellStyle = dataGridViewCellStyle4;
            this.ItemQty.HeaderText = "数量";
            this.ItemQty.Name = "ItemQty";
            this.ItemQty.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ItemQty.Width = 65;
            // 
            // AddNum
            // 
            this.AddNum.DataPropertyName = "AddNum";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.AddNum.DefaultCellStyle = dataGridViewCellStyle5;
            this.AddNum.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.AddNum.HeaderText = "";
            this.AddNum.Name = "AddNum";
            this.AddNum.ReadOnly = true;
            this.AddNum.Text = "";
            this.AddNum.Width = 50;
            // 
            // ReduceNum
            // 
            this.ReduceNum.DataPropertyName = "ReduceNum";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ReduceNum.DefaultCellStyle = dataGridViewCellStyle6;
            this.ReduceNum.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ReduceNum.HeaderText = "";
            this.ReduceNum.Name = "ReduceNum";
            this.ReduceNum.ReadOnly = true;
            this.ReduceNum.Text = "";
            this.ReduceNum.Width = 50;
            // 
            // StartIntegral
            // 
            this.StartIntegral.DataPropertyName = "StartIntegral";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "N2";
            dataGridViewCellStyle7.NullValue = "0.00";
            this.StartIntegral.DefaultCellStyle = dataGridViewCellStyle7;
            this.StartIntegral.HeaderText = "兑换起始积分";
            this.StartIntegral.Name = "StartIntegral";
            this.StartIntegral.ReadOnly = true;
            this.StartIntegral.Visible = false;
            // 
            // EndIntegral
            // 
            this.EndIntegral.DataPropertyName = "EndIntegral";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.EndIntegral.DefaultCellStyle = dataGridViewCellStyle8;
            this.EndIntegral.HeaderText = "兑换截止积分";
            this.EndIntegral.Name = "EndIntegral";
            this.EndIntegral.ReadOnly = true;
            this.EndIntegral.Visible = false;
            // 
            // IntegralResetOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.fullBoardNum1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.txtTemp);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "IntegralResetOrder";
            this.Size = new System.Drawing.Size(800, 420);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dvgGiftByIntegralExchange)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtVipCard;
        private System.Windows.Forms.Label label1;
        private BravoVo.UserControls.Btn.BtnTwo btn_ReadCard;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label lblVipId;
        private System.Windows.Forms.Label lblVipName;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.DataGridView dvgGiftByIntegralExchange;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblRemainIntegral;
        private System.Windows.Forms.Label lblIntegralSum;
        private System.Windows.Forms.Label lblCardId;
        private System.Windows.Forms.Label lblCardName;
        private System.Windows.Forms.Label lblBirth;
        private System.Windows.Forms.Label lblIntegral;
        private System.Windows.Forms.Label lblVipClsId;
        private System.Windows.Forms.Label lblMobile;
        private System.Windows.Forms.Panel panel1;
        private BravoVo.UserControls.FullBoardNum fullBoardNum1;
        private System.Windows.Forms.TextBox txtTemp;
        private BravoVo.UserControls.Btn.BtnTwo btnFace;
        private BravoVo.UserControls.TextBox.TextBoxFall txtFilter;
        private BravoVo.UserControls.ImageButton btn_search;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridViewLinkColumn DeleteButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemQty;
        private System.Windows.Forms.DataGridViewButtonColumn AddNum;
        private System.Windows.Forms.DataGridViewButtonColumn ReduceNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn StartIntegral;
        private System.Windows.Forms.DataGridViewTextBoxColumn EndIntegral;
    }
}
