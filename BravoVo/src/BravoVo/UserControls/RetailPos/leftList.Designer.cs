namespace BravoVo.UserControls.RetailPos
{
    partial class leftList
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panTop = new System.Windows.Forms.Panel();
            this.panDown = new System.Windows.Forms.Panel();
            this.panCon = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.ucChangeAmt = new BravoVo.UserControls.EncryptiControl.UCLabelPay();
            this.desc = new System.Windows.Forms.Label();
            this.giveawayLable = new System.Windows.Forms.Label();
            this.changeAmt = new System.Windows.Forms.Label();
            this.ItemListPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.lbDutyTime = new System.Windows.Forms.Label();
            this.lbDutyTimetitle = new System.Windows.Forms.Label();
            this.touchTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labSumPromotionPrice = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.AmtDesc = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ucLabSumPromotionPrice = new BravoVo.UserControls.EncryptiControl.UCLabelPay();
            this.panel3 = new System.Windows.Forms.Panel();
            this.itemQty = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.PromtionPricelabel = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.keyTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.ucLKeyItemSumAmt = new BravoVo.UserControls.EncryptiControl.UCLabelPay();
            this.ucLKeyDiscount = new BravoVo.UserControls.EncryptiControl.UCLabelPay();
            this.lKeyAmtDesc = new System.Windows.Forms.Label();
            this.lkeychangeAmtdec = new System.Windows.Forms.Label();
            this.lKeyItemNum = new System.Windows.Forms.Label();
            this.lKeyDiscount = new System.Windows.Forms.Label();
            this.lkeyreceiveAmtdes = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.lKeyItemSumAmt = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.receiveAmt = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.ucReceiveAmt = new BravoVo.UserControls.EncryptiControl.UCLabelPay();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panCon.SuspendLayout();
            this.panel9.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.touchTableLayoutPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.keyTableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 125F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.panCon, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.touchTableLayoutPanel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.keyTableLayoutPanel, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel5, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(474, 551);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 3);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.panTop, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panDown, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(5, 370);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(464, 25);
            this.tableLayoutPanel2.TabIndex = 19;
            // 
            // panTop
            // 
            this.panTop.BackColor = System.Drawing.Color.FromArgb(211, 217, 229);
            this.panTop.BackgroundImage = global::BravoVo.Properties.Resources.Retailtop;
            this.panTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTop.Location = new System.Drawing.Point(0, 0);
            this.panTop.Margin = new System.Windows.Forms.Padding(0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(232, 25);
            this.panTop.TabIndex = 2;
            this.panTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panTop_MouseDown);
            // 
            // panDown
            // 
            this.panDown.BackColor = System.Drawing.Color.FromArgb(211, 217, 229);
            this.panDown.BackgroundImage = global::BravoVo.Properties.Resources.Retaildown;
            this.panDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDown.Location = new System.Drawing.Point(232, 0);
            this.panDown.Margin = new System.Windows.Forms.Padding(0);
            this.panDown.Name = "panDown";
            this.panDown.Size = new System.Drawing.Size(232, 25);
            this.panDown.TabIndex = 3;
            this.panDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panDown_MouseDown);
            // 
            // panCon
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panCon, 3);
            this.panCon.Controls.Add(this.panel9);
            this.panCon.Controls.Add(this.ItemListPanel);
            this.panCon.Controls.Add(this.lbDutyTime);
            this.panCon.Controls.Add(this.lbDutyTimetitle);
            this.panCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panCon.Location = new System.Drawing.Point(5, 41);
            this.panCon.Margin = new System.Windows.Forms.Padding(0);
            this.panCon.Name = "panCon";
            this.panCon.Size = new System.Drawing.Size(464, 329);
            this.panCon.TabIndex = 20;
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.Transparent;
            this.panel9.Controls.Add(this.tableLayoutPanel4);
            this.panel9.Location = new System.Drawing.Point(57, 79);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(300, 229);
            this.panel9.TabIndex = 19;
            this.panel9.Visible = false;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.Controls.Add(this.ucChangeAmt, 1, 2);
            this.tableLayoutPanel4.Controls.Add(this.desc, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.giveawayLable, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.changeAmt, 0, 2);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 4;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(300, 229);
            this.tableLayoutPanel4.TabIndex = 4;
            // 
            // ucChangeAmt
            // 
            this.ucChangeAmt.BackColor = System.Drawing.Color.White;
            this.ucChangeAmt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucChangeAmt.Location = new System.Drawing.Point(50, 160);
            this.ucChangeAmt.Margin = new System.Windows.Forms.Padding(0);
            this.ucChangeAmt.Name = "ucChangeAmt";
            this.tableLayoutPanel4.SetRowSpan(this.ucChangeAmt, 2);
            this.ucChangeAmt.Size = new System.Drawing.Size(200, 69);
            this.ucChangeAmt.TabIndex = 2;
            this.ucChangeAmt.UFont = new System.Drawing.Font("Arial", 60F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ucChangeAmt.UForeColor = System.Drawing.Color.FromArgb(254, 45, 45);
            this.ucChangeAmt.UTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // desc
            // 
            this.desc.AutoSize = true;
            this.tableLayoutPanel4.SetColumnSpan(this.desc, 3);
            this.desc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.desc.Font = new System.Drawing.Font("微软雅黑", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.desc.ForeColor = System.Drawing.Color.FromArgb(113, 113, 113);
            this.desc.Location = new System.Drawing.Point(0, 80);
            this.desc.Margin = new System.Windows.Forms.Padding(0);
            this.desc.Name = "desc";
            this.desc.Size = new System.Drawing.Size(300, 80);
            this.desc.TabIndex = 3;
            this.desc.Text = "找零";
            this.desc.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // giveawayLable
            // 
            this.tableLayoutPanel4.SetColumnSpan(this.giveawayLable, 3);
            this.giveawayLable.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.giveawayLable.ForeColor = System.Drawing.Color.FromArgb(113, 113, 113);
            this.giveawayLable.Location = new System.Drawing.Point(3, 0);
            this.giveawayLable.Name = "giveawayLable";
            this.giveawayLable.Size = new System.Drawing.Size(294, 70);
            this.giveawayLable.TabIndex = 1;
            this.giveawayLable.Text = "赠品无库存不赠送";
            this.giveawayLable.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // changeAmt
            // 
            this.changeAmt.Font = new System.Drawing.Font("Arial", 60F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.changeAmt.ForeColor = System.Drawing.Color.FromArgb(254, 45, 45);
            this.changeAmt.Location = new System.Drawing.Point(3, 160);
            this.changeAmt.Name = "changeAmt";
            this.tableLayoutPanel4.SetRowSpan(this.changeAmt, 2);
            this.changeAmt.Size = new System.Drawing.Size(44, 38);
            this.changeAmt.TabIndex = 1;
            this.changeAmt.Text = "0.00";
            this.changeAmt.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.changeAmt.Visible = false;
            // 
            // ItemListPanel
            // 
            this.ItemListPanel.AutoSize = true;
            this.ItemListPanel.BackColor = System.Drawing.Color.Transparent;
            this.ItemListPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.ItemListPanel.Location = new System.Drawing.Point(0, 0);
            this.ItemListPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ItemListPanel.Name = "ItemListPanel";
            this.ItemListPanel.Size = new System.Drawing.Size(459, 18);
            this.ItemListPanel.TabIndex = 18;
            // 
            // lbDutyTime
            // 
            this.lbDutyTime.AutoSize = true;
            this.lbDutyTime.Font = new System.Drawing.Font("宋体", 25F);
            this.lbDutyTime.ForeColor = System.Drawing.Color.Gray;
            this.lbDutyTime.Location = new System.Drawing.Point(124, 162);
            this.lbDutyTime.Name = "lbDutyTime";
            this.lbDutyTime.Size = new System.Drawing.Size(185, 34);
            this.lbDutyTime.TabIndex = 20;
            this.lbDutyTime.Text = "2018-04-13";
            // 
            // lbDutyTimetitle
            // 
            this.lbDutyTimetitle.AutoSize = true;
            this.lbDutyTimetitle.Font = new System.Drawing.Font("宋体", 25F);
            this.lbDutyTimetitle.ForeColor = System.Drawing.Color.Gray;
            this.lbDutyTimetitle.Location = new System.Drawing.Point(139, 107);
            this.lbDutyTimetitle.Name = "lbDutyTimetitle";
            this.lbDutyTimetitle.Size = new System.Drawing.Size(151, 34);
            this.lbDutyTimetitle.TabIndex = 19;
            this.lbDutyTimetitle.Text = "当班日期";
            // 
            // touchTableLayoutPanel
            // 
            this.touchTableLayoutPanel.AutoSize = true;
            this.touchTableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel1.SetColumnSpan(this.touchTableLayoutPanel, 3);
            this.touchTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.touchTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.touchTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            this.touchTableLayoutPanel.Controls.Add(this.labSumPromotionPrice, 1, 0);
            this.touchTableLayoutPanel.Controls.Add(this.panel1, 0, 0);
            this.touchTableLayoutPanel.Controls.Add(this.panel2, 2, 0);
            this.touchTableLayoutPanel.Controls.Add(this.panel3, 0, 1);
            this.touchTableLayoutPanel.Controls.Add(this.flowLayoutPanel1, 2, 1);
            this.touchTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.touchTableLayoutPanel.Location = new System.Drawing.Point(5, 431);
            this.touchTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.touchTableLayoutPanel.Name = "touchTableLayoutPanel";
            this.touchTableLayoutPanel.RowCount = 2;
            this.touchTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.touchTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.touchTableLayoutPanel.Size = new System.Drawing.Size(464, 60);
            this.touchTableLayoutPanel.TabIndex = 21;
            // 
            // labSumPromotionPrice
            // 
            this.labSumPromotionPrice.Font = new System.Drawing.Font("Arial", 32F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.labSumPromotionPrice.ForeColor = System.Drawing.Color.FromArgb(254, 46, 44);
            this.labSumPromotionPrice.Location = new System.Drawing.Point(103, 0);
            this.labSumPromotionPrice.Name = "labSumPromotionPrice";
            this.labSumPromotionPrice.Size = new System.Drawing.Size(178, 36);
            this.labSumPromotionPrice.TabIndex = 0;
            this.labSumPromotionPrice.Text = "0.00";
            this.labSumPromotionPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labSumPromotionPrice.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.AmtDesc);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(100, 36);
            this.panel1.TabIndex = 0;
            // 
            // AmtDesc
            // 
            this.AmtDesc.AutoSize = true;
            this.AmtDesc.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.AmtDesc.ForeColor = System.Drawing.Color.FromArgb(69, 69, 69);
            this.AmtDesc.Location = new System.Drawing.Point(13, 7);
            this.AmtDesc.Name = "AmtDesc";
            this.AmtDesc.Size = new System.Drawing.Size(42, 21);
            this.AmtDesc.TabIndex = 0;
            this.AmtDesc.Text = "应收";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ucLabSumPromotionPrice);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(284, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(180, 36);
            this.panel2.TabIndex = 1;
            // 
            // ucLabSumPromotionPrice
            // 
            this.ucLabSumPromotionPrice.BackColor = System.Drawing.Color.White;
            this.ucLabSumPromotionPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucLabSumPromotionPrice.Location = new System.Drawing.Point(0, 0);
            this.ucLabSumPromotionPrice.Margin = new System.Windows.Forms.Padding(0);
            this.ucLabSumPromotionPrice.Name = "ucLabSumPromotionPrice";
            this.ucLabSumPromotionPrice.Size = new System.Drawing.Size(180, 36);
            this.ucLabSumPromotionPrice.TabIndex = 1;
            this.ucLabSumPromotionPrice.UFont = new System.Drawing.Font("微软雅黑", 20F);
            this.ucLabSumPromotionPrice.UForeColor = System.Drawing.Color.FromArgb(253, 56, 0);
            this.ucLabSumPromotionPrice.UTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.itemQty);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 36);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(100, 24);
            this.panel3.TabIndex = 2;
            // 
            // itemQty
            // 
            this.itemQty.AutoSize = true;
            this.itemQty.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.itemQty.ForeColor = System.Drawing.Color.FromArgb(69, 69, 69);
            this.itemQty.Location = new System.Drawing.Point(53, 2);
            this.itemQty.Name = "itemQty";
            this.itemQty.Size = new System.Drawing.Size(17, 20);
            this.itemQty.TabIndex = 1;
            this.itemQty.Text = "0";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(69, 69, 69);
            this.label5.Location = new System.Drawing.Point(16, 1);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 20);
            this.label5.TabIndex = 0;
            this.label5.Text = "件数";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.PromtionPricelabel);
            this.flowLayoutPanel1.Controls.Add(this.label11);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(284, 36);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(178, 24);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // PromtionPricelabel
            // 
            this.PromtionPricelabel.AutoSize = true;
            this.PromtionPricelabel.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.PromtionPricelabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.PromtionPricelabel.Location = new System.Drawing.Point(139, 0);
            this.PromtionPricelabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.PromtionPricelabel.Name = "PromtionPricelabel";
            this.PromtionPricelabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.PromtionPricelabel.Size = new System.Drawing.Size(36, 20);
            this.PromtionPricelabel.TabIndex = 1;
            this.PromtionPricelabel.Text = "0.00";
            this.PromtionPricelabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label11.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label11.Location = new System.Drawing.Point(88, 0);
            this.label11.Margin = new System.Windows.Forms.Padding(0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(51, 20);
            this.label11.TabIndex = 0;
            this.label11.Text = "优惠￥";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Gainsboro;
            this.tableLayoutPanel1.SetColumnSpan(this.panel5, 3);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(5, 40);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(464, 1);
            this.panel5.TabIndex = 22;
            // 
            // keyTableLayoutPanel
            // 
            this.keyTableLayoutPanel.ColumnCount = 6;
            this.tableLayoutPanel1.SetColumnSpan(this.keyTableLayoutPanel, 3);
            this.keyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.keyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.keyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.keyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 165F));
            this.keyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.keyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 165F));
            this.keyTableLayoutPanel.Controls.Add(this.ucLKeyItemSumAmt, 5, 0);
            this.keyTableLayoutPanel.Controls.Add(this.ucLKeyDiscount, 3, 0);
            this.keyTableLayoutPanel.Controls.Add(this.lKeyAmtDesc, 5, 1);
            this.keyTableLayoutPanel.Controls.Add(this.lkeychangeAmtdec, 3, 1);
            this.keyTableLayoutPanel.Controls.Add(this.lKeyItemNum, 1, 0);
            this.keyTableLayoutPanel.Controls.Add(this.lKeyDiscount, 0, 0);
            this.keyTableLayoutPanel.Controls.Add(this.lkeyreceiveAmtdes, 1, 1);
            this.keyTableLayoutPanel.Controls.Add(this.panel4, 2, 0);
            this.keyTableLayoutPanel.Controls.Add(this.panel10, 4, 0);
            this.keyTableLayoutPanel.Controls.Add(this.lKeyItemSumAmt, 0, 1);
            this.keyTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.keyTableLayoutPanel.Location = new System.Drawing.Point(5, 491);
            this.keyTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.keyTableLayoutPanel.Name = "keyTableLayoutPanel";
            this.keyTableLayoutPanel.RowCount = 2;
            this.keyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.keyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.keyTableLayoutPanel.Size = new System.Drawing.Size(464, 60);
            this.keyTableLayoutPanel.TabIndex = 23;
            // 
            // ucLKeyItemSumAmt
            // 
            this.ucLKeyItemSumAmt.AutoScroll = true;
            this.ucLKeyItemSumAmt.BackColor = System.Drawing.Color.White;
            this.ucLKeyItemSumAmt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucLKeyItemSumAmt.Location = new System.Drawing.Point(299, 0);
            this.ucLKeyItemSumAmt.Margin = new System.Windows.Forms.Padding(0);
            this.ucLKeyItemSumAmt.Name = "ucLKeyItemSumAmt";
            this.ucLKeyItemSumAmt.Size = new System.Drawing.Size(165, 35);
            this.ucLKeyItemSumAmt.TabIndex = 8;
            this.ucLKeyItemSumAmt.UFont = new System.Drawing.Font("微软雅黑", 32F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ucLKeyItemSumAmt.UForeColor = System.Drawing.Color.FromArgb(239, 94, 51);
            this.ucLKeyItemSumAmt.UTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ucLKeyDiscount
            // 
            this.ucLKeyDiscount.AutoScroll = true;
            this.ucLKeyDiscount.BackColor = System.Drawing.Color.White;
            this.ucLKeyDiscount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucLKeyDiscount.Location = new System.Drawing.Point(133, 0);
            this.ucLKeyDiscount.Margin = new System.Windows.Forms.Padding(0);
            this.ucLKeyDiscount.Name = "ucLKeyDiscount";
            this.ucLKeyDiscount.Size = new System.Drawing.Size(165, 35);
            this.ucLKeyDiscount.TabIndex = 2;
            this.ucLKeyDiscount.UFont = new System.Drawing.Font("微软雅黑", 32F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ucLKeyDiscount.UForeColor = System.Drawing.Color.FromArgb(239, 94, 51);
            this.ucLKeyDiscount.UTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lKeyAmtDesc
            // 
            this.lKeyAmtDesc.AutoSize = true;
            this.lKeyAmtDesc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lKeyAmtDesc.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lKeyAmtDesc.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lKeyAmtDesc.Location = new System.Drawing.Point(302, 35);
            this.lKeyAmtDesc.Name = "lKeyAmtDesc";
            this.lKeyAmtDesc.Size = new System.Drawing.Size(159, 25);
            this.lKeyAmtDesc.TabIndex = 0;
            this.lKeyAmtDesc.Text = "合计";
            this.lKeyAmtDesc.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lkeychangeAmtdec
            // 
            this.lkeychangeAmtdec.AutoSize = true;
            this.lkeychangeAmtdec.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lkeychangeAmtdec.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lkeychangeAmtdec.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lkeychangeAmtdec.Location = new System.Drawing.Point(136, 35);
            this.lkeychangeAmtdec.Name = "lkeychangeAmtdec";
            this.lkeychangeAmtdec.Size = new System.Drawing.Size(159, 25);
            this.lkeychangeAmtdec.TabIndex = 3;
            this.lkeychangeAmtdec.Text = "优惠";
            this.lkeychangeAmtdec.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lKeyItemNum
            // 
            this.lKeyItemNum.AutoSize = true;
            this.lKeyItemNum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lKeyItemNum.Font = new System.Drawing.Font("微软雅黑", 32F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lKeyItemNum.ForeColor = System.Drawing.Color.FromArgb(239, 94, 51);
            this.lKeyItemNum.Location = new System.Drawing.Point(35, 0);
            this.lKeyItemNum.Name = "lKeyItemNum";
            this.lKeyItemNum.Size = new System.Drawing.Size(94, 35);
            this.lKeyItemNum.TabIndex = 4;
            this.lKeyItemNum.Text = "0";
            this.lKeyItemNum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lKeyDiscount
            // 
            this.lKeyDiscount.Font = new System.Drawing.Font("微软雅黑", 32F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lKeyDiscount.ForeColor = System.Drawing.Color.FromArgb(239, 94, 51);
            this.lKeyDiscount.Location = new System.Drawing.Point(3, 0);
            this.lKeyDiscount.Name = "lKeyDiscount";
            this.lKeyDiscount.Size = new System.Drawing.Size(26, 35);
            this.lKeyDiscount.TabIndex = 2;
            this.lKeyDiscount.Text = "0.00";
            this.lKeyDiscount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lKeyDiscount.Visible = false;
            // 
            // lkeyreceiveAmtdes
            // 
            this.lkeyreceiveAmtdes.AutoSize = true;
            this.lkeyreceiveAmtdes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lkeyreceiveAmtdes.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lkeyreceiveAmtdes.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lkeyreceiveAmtdes.Location = new System.Drawing.Point(35, 35);
            this.lkeyreceiveAmtdes.Name = "lkeyreceiveAmtdes";
            this.lkeyreceiveAmtdes.Size = new System.Drawing.Size(94, 25);
            this.lkeyreceiveAmtdes.TabIndex = 5;
            this.lkeyreceiveAmtdes.Text = "件数";
            this.lkeyreceiveAmtdes.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Gainsboro;
            this.panel4.Location = new System.Drawing.Point(132, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.panel4.Name = "panel4";
            this.keyTableLayoutPanel.SetRowSpan(this.panel4, 2);
            this.panel4.Size = new System.Drawing.Size(1, 50);
            this.panel4.TabIndex = 6;
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.Gainsboro;
            this.panel10.Location = new System.Drawing.Point(298, 0);
            this.panel10.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.panel10.Name = "panel10";
            this.keyTableLayoutPanel.SetRowSpan(this.panel10, 2);
            this.panel10.Size = new System.Drawing.Size(1, 50);
            this.panel10.TabIndex = 7;
            // 
            // lKeyItemSumAmt
            // 
            this.lKeyItemSumAmt.Font = new System.Drawing.Font("微软雅黑", 32F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lKeyItemSumAmt.ForeColor = System.Drawing.Color.FromArgb(239, 94, 51);
            this.lKeyItemSumAmt.Location = new System.Drawing.Point(3, 35);
            this.lKeyItemSumAmt.Name = "lKeyItemSumAmt";
            this.lKeyItemSumAmt.Size = new System.Drawing.Size(26, 25);
            this.lKeyItemSumAmt.TabIndex = 1;
            this.lKeyItemSumAmt.Text = "0.00";
            this.lKeyItemSumAmt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lKeyItemSumAmt.Visible = false;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel3, 3);
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            this.tableLayoutPanel3.Controls.Add(this.receiveAmt, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.panel7, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.panel6, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(5, 395);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(464, 36);
            this.tableLayoutPanel3.TabIndex = 24;
            // 
            // receiveAmt
            // 
            this.receiveAmt.Font = new System.Drawing.Font("Arial", 32F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.receiveAmt.ForeColor = System.Drawing.Color.FromArgb(254, 46, 44);
            this.receiveAmt.Location = new System.Drawing.Point(103, 0);
            this.receiveAmt.Name = "receiveAmt";
            this.receiveAmt.Size = new System.Drawing.Size(178, 36);
            this.receiveAmt.TabIndex = 0;
            this.receiveAmt.Text = "0.00";
            this.receiveAmt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.receiveAmt.Visible = false;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.ucReceiveAmt);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(284, 0);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(180, 36);
            this.panel7.TabIndex = 2;
            // 
            // ucReceiveAmt
            // 
            this.ucReceiveAmt.BackColor = System.Drawing.Color.White;
            this.ucReceiveAmt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucReceiveAmt.Location = new System.Drawing.Point(0, 0);
            this.ucReceiveAmt.Margin = new System.Windows.Forms.Padding(0);
            this.ucReceiveAmt.Name = "ucReceiveAmt";
            this.ucReceiveAmt.Size = new System.Drawing.Size(180, 36);
            this.ucReceiveAmt.TabIndex = 1;
            this.ucReceiveAmt.UFont = new System.Drawing.Font("微软雅黑", 20F);
            this.ucReceiveAmt.UForeColor = System.Drawing.Color.FromArgb(253, 56, 0);
            this.ucReceiveAmt.UTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.label4);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(100, 36);
            this.panel6.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(69, 69, 69);
            this.label4.Location = new System.Drawing.Point(13, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(42, 21);
            this.label4.TabIndex = 0;
            this.label4.Text = "实收";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 7;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel5, 3);
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 141F));
            this.tableLayoutPanel5.Controls.Add(this.label3, 4, 0);
            this.tableLayoutPanel5.Controls.Add(this.label14, 3, 0);
            this.tableLayoutPanel5.Controls.Add(this.label12, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this.label9, 6, 0);
            this.tableLayoutPanel5.Controls.Add(this.label8, 5, 0);
            this.tableLayoutPanel5.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.label1, 1, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(5, 0);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(464, 40);
            this.tableLayoutPanel5.TabIndex = 25;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label3.Location = new System.Drawing.Point(201, 2);
            this.label3.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 38);
            this.label3.TabIndex = 12;
            this.label3.Text = "原价";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label14.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label14.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label14.Location = new System.Drawing.Point(140, 2);
            this.label14.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(61, 38);
            this.label14.TabIndex = 11;
            this.label14.Text = "数量";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label12.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label12.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label12.Location = new System.Drawing.Point(86, 2);
            this.label12.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(54, 38);
            this.label12.TabIndex = 10;
            this.label12.Text = "品名";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label9.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label9.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label9.Location = new System.Drawing.Point(323, 2);
            this.label9.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(141, 38);
            this.label9.TabIndex = 9;
            this.label9.Text = "小计  ";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label8.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label8.Location = new System.Drawing.Point(262, 2);
            this.label8.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(61, 38);
            this.label8.TabIndex = 8;
            this.label8.Text = "价格";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label2.Location = new System.Drawing.Point(0, 2);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 38);
            this.label2.TabIndex = 6;
            this.label2.Text = "序号";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label1.Location = new System.Drawing.Point(50, 2);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 38);
            this.label1.TabIndex = 5;
            this.label1.Text = "条码";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // leftList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "leftList";
            this.Size = new System.Drawing.Size(474, 551);
            this.Load += new System.EventHandler(this.leftList_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.touchTableLayoutPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.keyTableLayoutPanel.ResumeLayout(false);
            this.keyTableLayoutPanel.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.FlowLayoutPanel ItemListPanel;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        public System.Windows.Forms.Panel panTop;
        public System.Windows.Forms.Panel panDown;
        public System.Windows.Forms.Panel panCon;
        private System.Windows.Forms.TableLayoutPanel touchTableLayoutPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label AmtDesc;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label11;
        public System.Windows.Forms.Label labSumPromotionPrice;
        public System.Windows.Forms.Label itemQty;
        public System.Windows.Forms.Label PromtionPricelabel;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.TableLayoutPanel keyTableLayoutPanel;
        private System.Windows.Forms.Label lKeyAmtDesc;
        private System.Windows.Forms.Label lKeyItemSumAmt;
        private System.Windows.Forms.Label lKeyDiscount;
        private System.Windows.Forms.Label lkeychangeAmtdec;
        private System.Windows.Forms.Label lKeyItemNum;
        private System.Windows.Forms.Label lkeyreceiveAmtdes;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel7;
        public System.Windows.Forms.Label receiveAmt;
        private System.Windows.Forms.Label desc;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label giveawayLable;
        private System.Windows.Forms.Label changeAmt;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Label lbDutyTime;
        private System.Windows.Forms.Label lbDutyTimetitle;
        private System.Windows.Forms.Label label3;
        public BravoVo.UserControls.EncryptiControl.UCLabelPay ucLabSumPromotionPrice;
        public BravoVo.UserControls.EncryptiControl.UCLabelPay ucReceiveAmt;
        public BravoVo.UserControls.EncryptiControl.UCLabelPay ucChangeAmt;
        public BravoVo.UserControls.EncryptiControl.UCLabelPay ucLKeyItemSumAmt;
        public BravoVo.UserControls.EncryptiControl.UCLabelPay ucLKeyDiscount;
    }
}
