namespace BravoVo.MenuSetting
{
    partial class RetailStatistic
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabPage1 = new System.Windows.Forms.Panel();
            this.txtAssistant = new System.Windows.Forms.TextBox();
            this.lable_Assistant = new System.Windows.Forms.Label();
            this.Btn_Search = new BravoVo.UserControls.enterCon();
            this.panel1 = new System.Windows.Forms.Panel();
            this.View_SaleDetail = new BravoVo.UserControls.DataGridViewCons();
            this.label3 = new System.Windows.Forms.Label();
            this.End_SaleDetail_date = new System.Windows.Forms.DateTimePicker();
            this.Start_SaleDetail_date = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.Panel();
            this.txtItemId = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.label12 = new System.Windows.Forms.Label();
            this.Btn_SaleSum = new BravoVo.UserControls.enterCon();
            this.panel5 = new System.Windows.Forms.Panel();
            this.View_SaleSum = new BravoVo.UserControls.DataGridViewCons();
            this.label2 = new System.Windows.Forms.Label();
            this.Ent_SaleSum_date = new System.Windows.Forms.DateTimePicker();
            this.Start_SaleSum_date = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.Panel();
            this.Btn_OperatorSaleSum = new BravoVo.UserControls.enterCon();
            this.panel6 = new System.Windows.Forms.Panel();
            this.View_OperatorSaleSum = new BravoVo.UserControls.DataGridViewCons();
            this.label6 = new System.Windows.Forms.Label();
            this.End_OperatorSaleSum_date = new System.Windows.Forms.DateTimePicker();
            this.Start_OperatorSaleSum_date = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.End_CashierDaysum_date = new System.Windows.Forms.DateTimePicker();
            this.Start_CashierDaysum_date = new System.Windows.Forms.DateTimePicker();
            this.label9 = new System.Windows.Forms.Label();
            this.Btn_CashierDaysum = new BravoVo.UserControls.enterCon();
            this.panDaysum = new System.Windows.Forms.Panel();
            this.labVipsettle2 = new System.Windows.Forms.Label();
            this.FlowGZcon = new System.Windows.Forms.FlowLayoutPanel();
            this.lab_Operdate = new System.Windows.Forms.Label();
            this.lab_OperId = new System.Windows.Forms.Label();
            this.labDaysumOperdate = new System.Windows.Forms.Label();
            this.labDaysumOperId = new System.Windows.Forms.Label();
            this.labDaysumTitle = new System.Windows.Forms.Label();
            this.tabPage5 = new System.Windows.Forms.Panel();
            this.Btn_DayCashierDaysum = new BravoVo.UserControls.enterCon();
            this.panDaysums = new System.Windows.Forms.Panel();
            this.labVipsettle1 = new System.Windows.Forms.Label();
            this.DayFlowCon = new System.Windows.Forms.FlowLayoutPanel();
            this.lab_DayOperdate = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.Start_DayCashierDaysum_date = new System.Windows.Forms.DateTimePicker();
            this.label14 = new System.Windows.Forms.Label();
            this.panCon = new System.Windows.Forms.Panel();
            this.tabPage6 = new System.Windows.Forms.Panel();
            this.lbChangePrice = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labRemovePiInfo = new System.Windows.Forms.Label();
            this.checkChangePrice = new System.Windows.Forms.CheckBox();
            this.checkRemovePi = new System.Windows.Forms.CheckBox();
            this.checkOpenBox = new System.Windows.Forms.CheckBox();
            this.checkItemHold = new System.Windows.Forms.CheckBox();
            this.checkRetailCancel = new System.Windows.Forms.CheckBox();
            this.checkDeleteItem = new System.Windows.Forms.CheckBox();
            this.txtOperId = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.dataGridUserLog = new System.Windows.Forms.DataGridView();
            this.operId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.operDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LogInfo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labOpenBox = new System.Windows.Forms.Label();
            this.labItemHold = new System.Windows.Forms.Label();
            this.labRetailCancel = new System.Windows.Forms.Label();
            this.labDeleteInfo = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.enterCon1 = new BravoVo.UserControls.enterCon();
            this.UserLogDate = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.fullBoardNum1 = new KMShop_Controls.CustomControls.UFullBoardNum();
            this.lbQtySumName = new System.Windows.Forms.Label();
            this.lbQtySum = new System.Windows.Forms.Label();
            this.lbAmtSum = new System.Windows.Forms.Label();
            this.lbAmtSumName = new System.Windows.Forms.Label();
            this.elePrint = new BravoVo.UserControls.enterCon();
            this.enterCon6 = new BravoVo.UserControls.enterCon();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.checkChangeNum = new System.Windows.Forms.CheckBox();
            this.tabPage1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.panel6.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.panDaysum.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.panDaysums.SuspendLayout();
            this.panCon.SuspendLayout();
            this.tabPage6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridUserLog)).BeginInit();
            this.SuspendLayout();
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.txtAssistant);
            this.tabPage1.Controls.Add(this.lable_Assistant);
            this.tabPage1.Controls.Add(this.Btn_Search);
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.End_SaleDetail_date);
            this.tabPage1.Controls.Add(this.Start_SaleDetail_date);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(776, 477);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "销售流水（F2）";
            // 
            // txtAssistant
            // 
            this.txtAssistant.Font = new System.Drawing.Font("宋体", 10F);
            this.txtAssistant.Location = new System.Drawing.Point(64, 16);
            this.txtAssistant.Name = "txtAssistant";
            this.txtAssistant.Size = new System.Drawing.Size(155, 23);
            this.txtAssistant.TabIndex = 120;
            this.txtAssistant.Enter += new System.EventHandler(this.txtOperId_Enter);
            this.txtAssistant.Leave += new System.EventHandler(this.txtOperId_Leave);
            // 
            // lable_Assistant
            // 
            this.lable_Assistant.AutoSize = true;
            this.lable_Assistant.Font = new System.Drawing.Font("宋体", 10F);
            this.lable_Assistant.Location = new System.Drawing.Point(5, 20);
            this.lable_Assistant.Name = "lable_Assistant";
            this.lable_Assistant.Size = new System.Drawing.Size(63, 14);
            this.lable_Assistant.TabIndex = 119;
            this.lable_Assistant.Text = "营业员：";
            this.lable_Assistant.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Btn_Search
            // 
            this.Btn_Search.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.Btn_Search.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_Search.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.Btn_Search.IsActive = 0;
            this.Btn_Search.labColor = System.Drawing.Color.White;
            this.Btn_Search.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Btn_Search.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_Search.labStrText = "查询";
            this.Btn_Search.Location = new System.Drawing.Point(670, 10);
            this.Btn_Search.Name = "Btn_Search";
            this.Btn_Search.Size = new System.Drawing.Size(100, 35);
            this.Btn_Search.TabIndex = 8;
            this.Btn_Search.Click += new System.EventHandler(this.Btn_Search_Click);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.View_SaleDetail);
            this.panel1.Location = new System.Drawing.Point(0, 53);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(776, 420);
            this.panel1.TabIndex = 30;
            // 
            // View_SaleDetail
            // 
            this.View_SaleDetail.BackColor = System.Drawing.Color.White;
            this.View_SaleDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.View_SaleDetail.Location = new System.Drawing.Point(0, 0);
            this.View_SaleDetail.Margin = new System.Windows.Forms.Padding(0);
            this.View_SaleDetail.Name = "View_SaleDetail";
            this.View_SaleDetail.Size = new System.Drawing.Size(774, 418);
            this.View_SaleDetail.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 10F);
            this.label3.Location = new System.Drawing.Point(473, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(21, 14);
            this.label3.TabIndex = 29;
            this.label3.Text = "至";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // End_SaleDetail_date
            // 
            this.End_SaleDetail_date.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.End_SaleDetail_date.Font = new System.Drawing.Font("宋体", 10F);
            this.End_SaleDetail_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.End_SaleDetail_date.Location = new System.Drawing.Point(496, 16);
            this.End_SaleDetail_date.Name = "End_SaleDetail_date";
            this.End_SaleDetail_date.Size = new System.Drawing.Size(170, 23);
            this.End_SaleDetail_date.TabIndex = 105;
            this.End_SaleDetail_date.Value = new System.DateTime(2012, 6, 19, 0, 0, 0, 0);
            // 
            // Start_SaleDetail_date
            // 
            this.Start_SaleDetail_date.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.Start_SaleDetail_date.Font = new System.Drawing.Font("宋体", 10F);
            this.Start_SaleDetail_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Start_SaleDetail_date.Location = new System.Drawing.Point(302, 16);
            this.Start_SaleDetail_date.Name = "Start_SaleDetail_date";
            this.Start_SaleDetail_date.Size = new System.Drawing.Size(170, 23);
            this.Start_SaleDetail_date.TabIndex = 105;
            this.Start_SaleDetail_date.Value = new System.DateTime(2012, 6, 19, 15, 26, 0, 0);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 10F);
            this.label1.Location = new System.Drawing.Point(227, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 14);
            this.label1.TabIndex = 26;
            this.label1.Text = "交易日期：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.txtItemId);
            this.tabPage2.Controls.Add(this.label12);
            this.tabPage2.Controls.Add(this.Btn_SaleSum);
            this.tabPage2.Controls.Add(this.panel5);
            this.tabPage2.Controls.Add(this.label2);
            this.tabPage2.Controls.Add(this.Ent_SaleSum_date);
            this.tabPage2.Controls.Add(this.Start_SaleSum_date);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Location = new System.Drawing.Point(0, 0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(776, 477);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "商品销售汇总（F3）";
            this.tabPage2.Visible = false;
            // 
            // txtItemId
            // 
            this.txtItemId.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtItemId.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtItemId.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtItemId.Location = new System.Drawing.Point(525, 13);
            this.txtItemId.Margin = new System.Windows.Forms.Padding(0);
            this.txtItemId.MaxLength = 32767;
            this.txtItemId.Multiline = false;
            this.txtItemId.Name = "txtItemId";
            this.txtItemId.PasswordChar = '\0';
            this.txtItemId.ReadOnly = false;
            this.txtItemId.Size = new System.Drawing.Size(145, 25);
            this.txtItemId.TabIndex = 39;
            this.txtItemId.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtItemId.TextIndex = 0;
            this.txtItemId.UseSystemPasswordChar = false;
            this.txtItemId.Enter += new System.EventHandler(this.txtOperId_Enter);
            this.txtItemId.Leave += new System.EventHandler(this.txtOperId_Leave);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("宋体", 10F);
            this.label12.Location = new System.Drawing.Point(455, 18);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(77, 14);
            this.label12.TabIndex = 106;
            this.label12.Text = "商品编码：";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Btn_SaleSum
            // 
            this.Btn_SaleSum.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.Btn_SaleSum.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_SaleSum.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.Btn_SaleSum.IsActive = 0;
            this.Btn_SaleSum.labColor = System.Drawing.Color.White;
            this.Btn_SaleSum.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Btn_SaleSum.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_SaleSum.labStrText = "查询";
            this.Btn_SaleSum.Location = new System.Drawing.Point(672, 6);
            this.Btn_SaleSum.Name = "Btn_SaleSum";
            this.Btn_SaleSum.Size = new System.Drawing.Size(100, 35);
            this.Btn_SaleSum.TabIndex = 8;
            this.Btn_SaleSum.Click += new System.EventHandler(this.Btn_Search_Click);
            // 
            // panel5
            // 
            this.panel5.AutoScroll = true;
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.View_SaleSum);
            this.panel5.Location = new System.Drawing.Point(0, 53);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(776, 420);
            this.panel5.TabIndex = 37;
            // 
            // View_SaleSum
            // 
            this.View_SaleSum.BackColor = System.Drawing.Color.White;
            this.View_SaleSum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.View_SaleSum.Location = new System.Drawing.Point(0, 0);
            this.View_SaleSum.Margin = new System.Windows.Forms.Padding(0);
            this.View_SaleSum.Name = "View_SaleSum";
            this.View_SaleSum.Size = new System.Drawing.Size(774, 418);
            this.View_SaleSum.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 10F);
            this.label2.Location = new System.Drawing.Point(258, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(21, 14);
            this.label2.TabIndex = 35;
            this.label2.Text = "至";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Ent_SaleSum_date
            // 
            this.Ent_SaleSum_date.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.Ent_SaleSum_date.Font = new System.Drawing.Font("宋体", 10F);
            this.Ent_SaleSum_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Ent_SaleSum_date.Location = new System.Drawing.Point(282, 15);
            this.Ent_SaleSum_date.Name = "Ent_SaleSum_date";
            this.Ent_SaleSum_date.Size = new System.Drawing.Size(170, 23);
            this.Ent_SaleSum_date.TabIndex = 105;
            this.Ent_SaleSum_date.Value = new System.DateTime(2012, 6, 19, 0, 0, 0, 0);
            // 
            // Start_SaleSum_date
            // 
            this.Start_SaleSum_date.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.Start_SaleSum_date.Font = new System.Drawing.Font("宋体", 10F);
            this.Start_SaleSum_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Start_SaleSum_date.Location = new System.Drawing.Point(88, 15);
            this.Start_SaleSum_date.Name = "Start_SaleSum_date";
            this.Start_SaleSum_date.Size = new System.Drawing.Size(170, 23);
            this.Start_SaleSum_date.TabIndex = 105;
            this.Start_SaleSum_date.Value = new System.DateTime(2012, 6, 19, 15, 26, 0, 0);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 10F);
            this.label4.Location = new System.Drawing.Point(8, 19);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 14);
            this.label4.TabIndex = 32;
            this.label4.Text = "交易日期：";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.Btn_OperatorSaleSum);
            this.tabPage3.Controls.Add(this.panel6);
            this.tabPage3.Controls.Add(this.label6);
            this.tabPage3.Controls.Add(this.End_OperatorSaleSum_date);
            this.tabPage3.Controls.Add(this.Start_OperatorSaleSum_date);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Location = new System.Drawing.Point(0, 0);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(776, 477);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "收银员销售汇总（F4）";
            this.tabPage3.Visible = false;
            // 
            // Btn_OperatorSaleSum
            // 
            this.Btn_OperatorSaleSum.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.Btn_OperatorSaleSum.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_OperatorSaleSum.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.Btn_OperatorSaleSum.IsActive = 0;
            this.Btn_OperatorSaleSum.labColor = System.Drawing.Color.White;
            this.Btn_OperatorSaleSum.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Btn_OperatorSaleSum.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_OperatorSaleSum.labStrText = "查询";
            this.Btn_OperatorSaleSum.Location = new System.Drawing.Point(462, 10);
            this.Btn_OperatorSaleSum.Name = "Btn_OperatorSaleSum";
            this.Btn_OperatorSaleSum.Size = new System.Drawing.Size(100, 35);
            this.Btn_OperatorSaleSum.TabIndex = 8;
            this.Btn_OperatorSaleSum.Click += new System.EventHandler(this.Btn_Search_Click);
            // 
            // panel6
            // 
            this.panel6.AutoScroll = true;
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.View_OperatorSaleSum);
            this.panel6.Location = new System.Drawing.Point(0, 53);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(776, 420);
            this.panel6.TabIndex = 36;
            // 
            // View_OperatorSaleSum
            // 
            this.View_OperatorSaleSum.BackColor = System.Drawing.Color.White;
            this.View_OperatorSaleSum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.View_OperatorSaleSum.Location = new System.Drawing.Point(0, 0);
            this.View_OperatorSaleSum.Margin = new System.Windows.Forms.Padding(0);
            this.View_OperatorSaleSum.Name = "View_OperatorSaleSum";
            this.View_OperatorSaleSum.Size = new System.Drawing.Size(774, 418);
            this.View_OperatorSaleSum.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 10F);
            this.label6.Location = new System.Drawing.Point(262, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(21, 14);
            this.label6.TabIndex = 34;
            this.label6.Text = "至";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // End_OperatorSaleSum_date
            // 
            this.End_OperatorSaleSum_date.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.End_OperatorSaleSum_date.Font = new System.Drawing.Font("宋体", 10F);
            this.End_OperatorSaleSum_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.End_OperatorSaleSum_date.Location = new System.Drawing.Point(287, 15);
            this.End_OperatorSaleSum_date.Name = "End_OperatorSaleSum_date";
            this.End_OperatorSaleSum_date.Size = new System.Drawing.Size(170, 23);
            this.End_OperatorSaleSum_date.TabIndex = 105;
            this.End_OperatorSaleSum_date.Value = new System.DateTime(2012, 6, 19, 0, 0, 0, 0);
            // 
            // Start_OperatorSaleSum_date
            // 
            this.Start_OperatorSaleSum_date.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.Start_OperatorSaleSum_date.Font = new System.Drawing.Font("宋体", 10F);
            this.Start_OperatorSaleSum_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Start_OperatorSaleSum_date.Location = new System.Drawing.Point(89, 15);
            this.Start_OperatorSaleSum_date.Name = "Start_OperatorSaleSum_date";
            this.Start_OperatorSaleSum_date.Size = new System.Drawing.Size(170, 23);
            this.Start_OperatorSaleSum_date.TabIndex = 105;
            this.Start_OperatorSaleSum_date.Value = new System.DateTime(2012, 6, 19, 15, 26, 0, 0);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 10F);
            this.label5.Location = new System.Drawing.Point(12, 19);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 14);
            this.label5.TabIndex = 27;
            this.label5.Text = "交易日期：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.label10);
            this.tabPage4.Controls.Add(this.End_CashierDaysum_date);
            this.tabPage4.Controls.Add(this.Start_CashierDaysum_date);
            this.tabPage4.Controls.Add(this.label9);
            this.tabPage4.Controls.Add(this.Btn_CashierDaysum);
            this.tabPage4.Controls.Add(this.panDaysum);
            this.tabPage4.Location = new System.Drawing.Point(0, 0);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(776, 477);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "班结（F5）";
            this.tabPage4.Visible = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("宋体", 10F);
            this.label10.Location = new System.Drawing.Point(261, 20);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(21, 14);
            this.label10.TabIndex = 116;
            this.label10.Text = "至";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // End_CashierDaysum_date
            // 
            this.End_CashierDaysum_date.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.End_CashierDaysum_date.Font = new System.Drawing.Font("宋体", 10F);
            this.End_CashierDaysum_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.End_CashierDaysum_date.Location = new System.Drawing.Point(285, 17);
            this.End_CashierDaysum_date.Name = "End_CashierDaysum_date";
            this.End_CashierDaysum_date.Size = new System.Drawing.Size(170, 23);
            this.End_CashierDaysum_date.TabIndex = 115;
            this.End_CashierDaysum_date.Value = new System.DateTime(2012, 6, 19, 15, 26, 0, 0);
            // 
            // Start_CashierDaysum_date
            // 
            this.Start_CashierDaysum_date.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.Start_CashierDaysum_date.Font = new System.Drawing.Font("宋体", 10F);
            this.Start_CashierDaysum_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Start_CashierDaysum_date.Location = new System.Drawing.Point(89, 16);
            this.Start_CashierDaysum_date.Name = "Start_CashierDaysum_date";
            this.Start_CashierDaysum_date.Size = new System.Drawing.Size(170, 23);
            this.Start_CashierDaysum_date.TabIndex = 114;
            this.Start_CashierDaysum_date.Value = new System.DateTime(2012, 6, 19, 15, 26, 0, 0);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("宋体", 10F);
            this.label9.Location = new System.Drawing.Point(12, 20);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 14);
            this.label9.TabIndex = 113;
            this.label9.Text = "交易日期：";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Btn_CashierDaysum
            // 
            this.Btn_CashierDaysum.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.Btn_CashierDaysum.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_CashierDaysum.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.Btn_CashierDaysum.IsActive = 0;
            this.Btn_CashierDaysum.labColor = System.Drawing.Color.White;
            this.Btn_CashierDaysum.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Btn_CashierDaysum.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_CashierDaysum.labStrText = "查询";
            this.Btn_CashierDaysum.Location = new System.Drawing.Point(460, 9);
            this.Btn_CashierDaysum.Name = "Btn_CashierDaysum";
            this.Btn_CashierDaysum.Size = new System.Drawing.Size(100, 35);
            this.Btn_CashierDaysum.TabIndex = 112;
            this.Btn_CashierDaysum.Click += new System.EventHandler(this.Btn_Search_Click);
            // 
            // panDaysum
            // 
            this.panDaysum.AutoScroll = true;
            this.panDaysum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panDaysum.Controls.Add(this.labVipsettle2);
            this.panDaysum.Controls.Add(this.FlowGZcon);
            this.panDaysum.Controls.Add(this.lab_Operdate);
            this.panDaysum.Controls.Add(this.lab_OperId);
            this.panDaysum.Controls.Add(this.labDaysumOperdate);
            this.panDaysum.Controls.Add(this.labDaysumOperId);
            this.panDaysum.Controls.Add(this.labDaysumTitle);
            this.panDaysum.Location = new System.Drawing.Point(0, 53);
            this.panDaysum.Name = "panDaysum";
            this.panDaysum.Size = new System.Drawing.Size(776, 420);
            this.panDaysum.TabIndex = 41;
            // 
            // labVipsettle2
            // 
            this.labVipsettle2.Location = new System.Drawing.Point(381, 74);
            this.labVipsettle2.Margin = new System.Windows.Forms.Padding(0);
            this.labVipsettle2.Name = "labVipsettle2";
            this.labVipsettle2.Size = new System.Drawing.Size(328, 12);
            this.labVipsettle2.TabIndex = 0;
            this.labVipsettle2.Text = "挂账回款";
            this.labVipsettle2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // FlowGZcon
            // 
            this.FlowGZcon.Location = new System.Drawing.Point(383, 97);
            this.FlowGZcon.Margin = new System.Windows.Forms.Padding(0);
            this.FlowGZcon.Name = "FlowGZcon";
            this.FlowGZcon.Size = new System.Drawing.Size(320, 298);
            this.FlowGZcon.TabIndex = 21;
            // 
            // lab_Operdate
            // 
            this.lab_Operdate.AutoSize = true;
            this.lab_Operdate.Location = new System.Drawing.Point(105, 59);
            this.lab_Operdate.Name = "lab_Operdate";
            this.lab_Operdate.Size = new System.Drawing.Size(23, 12);
            this.lab_Operdate.TabIndex = 19;
            this.lab_Operdate.Text = "lab";
            // 
            // lab_OperId
            // 
            this.lab_OperId.AutoSize = true;
            this.lab_OperId.Location = new System.Drawing.Point(105, 36);
            this.lab_OperId.Name = "lab_OperId";
            this.lab_OperId.Size = new System.Drawing.Size(23, 12);
            this.lab_OperId.TabIndex = 18;
            this.lab_OperId.Text = "lab";
            // 
            // labDaysumOperdate
            // 
            this.labDaysumOperdate.AutoSize = true;
            this.labDaysumOperdate.Location = new System.Drawing.Point(65, 59);
            this.labDaysumOperdate.Name = "labDaysumOperdate";
            this.labDaysumOperdate.Size = new System.Drawing.Size(35, 12);
            this.labDaysumOperdate.TabIndex = 2;
            this.labDaysumOperdate.Text = "日期:";
            // 
            // labDaysumOperId
            // 
            this.labDaysumOperId.Location = new System.Drawing.Point(53, 36);
            this.labDaysumOperId.Name = "labDaysumOperId";
            this.labDaysumOperId.Size = new System.Drawing.Size(47, 12);
            this.labDaysumOperId.TabIndex = 1;
            this.labDaysumOperId.Text = "收银员:";
            // 
            // labDaysumTitle
            // 
            this.labDaysumTitle.AutoSize = true;
            this.labDaysumTitle.Location = new System.Drawing.Point(150, 13);
            this.labDaysumTitle.Name = "labDaysumTitle";
            this.labDaysumTitle.Size = new System.Drawing.Size(29, 12);
            this.labDaysumTitle.TabIndex = 0;
            this.labDaysumTitle.Text = "班结";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.Btn_DayCashierDaysum);
            this.tabPage5.Controls.Add(this.panDaysums);
            this.tabPage5.Controls.Add(this.Start_DayCashierDaysum_date);
            this.tabPage5.Controls.Add(this.label14);
            this.tabPage5.Location = new System.Drawing.Point(0, 0);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(776, 477);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "日结（F6）";
            this.tabPage5.Visible = false;
            // 
            // Btn_DayCashierDaysum
            // 
            this.Btn_DayCashierDaysum.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.Btn_DayCashierDaysum.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_DayCashierDaysum.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.Btn_DayCashierDaysum.IsActive = 0;
            this.Btn_DayCashierDaysum.labColor = System.Drawing.Color.White;
            this.Btn_DayCashierDaysum.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Btn_DayCashierDaysum.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Btn_DayCashierDaysum.labStrText = "查询";
            this.Btn_DayCashierDaysum.Location = new System.Drawing.Point(210, 10);
            this.Btn_DayCashierDaysum.Name = "Btn_DayCashierDaysum";
            this.Btn_DayCashierDaysum.Size = new System.Drawing.Size(100, 35);
            this.Btn_DayCashierDaysum.TabIndex = 8;
            this.Btn_DayCashierDaysum.Click += new System.EventHandler(this.Btn_Search_Click);
            // 
            // panDaysums
            // 
            this.panDaysums.AutoScroll = true;
            this.panDaysums.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panDaysums.Controls.Add(this.labVipsettle1);
            this.panDaysums.Controls.Add(this.DayFlowCon);
            this.panDaysums.Controls.Add(this.lab_DayOperdate);
            this.panDaysums.Controls.Add(this.label11);
            this.panDaysums.Controls.Add(this.label13);
            this.panDaysums.Location = new System.Drawing.Point(0, 53);
            this.panDaysums.Name = "panDaysums";
            this.panDaysums.Size = new System.Drawing.Size(776, 420);
            this.panDaysums.TabIndex = 84;
            // 
            // labVipsettle1
            // 
            this.labVipsettle1.Location = new System.Drawing.Point(381, 74);
            this.labVipsettle1.Margin = new System.Windows.Forms.Padding(0);
            this.labVipsettle1.Name = "labVipsettle1";
            this.labVipsettle1.Size = new System.Drawing.Size(328, 12);
            this.labVipsettle1.TabIndex = 22;
            this.labVipsettle1.Text = "挂账回款";
            this.labVipsettle1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // DayFlowCon
            // 
            this.DayFlowCon.Location = new System.Drawing.Point(383, 97);
            this.DayFlowCon.Margin = new System.Windows.Forms.Padding(0);
            this.DayFlowCon.Name = "DayFlowCon";
            this.DayFlowCon.Size = new System.Drawing.Size(320, 100);
            this.DayFlowCon.TabIndex = 23;
            // 
            // lab_DayOperdate
            // 
            this.lab_DayOperdate.AutoSize = true;
            this.lab_DayOperdate.Location = new System.Drawing.Point(105, 59);
            this.lab_DayOperdate.Name = "lab_DayOperdate";
            this.lab_DayOperdate.Size = new System.Drawing.Size(23, 12);
            this.lab_DayOperdate.TabIndex = 19;
            this.lab_DayOperdate.Text = "lab";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(65, 59);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(35, 12);
            this.label11.TabIndex = 2;
            this.label11.Text = "日期:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(150, 13);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(29, 12);
            this.label13.TabIndex = 0;
            this.label13.Text = "日结";
            // 
            // Start_DayCashierDaysum_date
            // 
            this.Start_DayCashierDaysum_date.CustomFormat = "yyyy-MM-dd";
            this.Start_DayCashierDaysum_date.Font = new System.Drawing.Font("宋体", 10F);
            this.Start_DayCashierDaysum_date.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Start_DayCashierDaysum_date.Location = new System.Drawing.Point(89, 15);
            this.Start_DayCashierDaysum_date.Name = "Start_DayCashierDaysum_date";
            this.Start_DayCashierDaysum_date.Size = new System.Drawing.Size(109, 23);
            this.Start_DayCashierDaysum_date.TabIndex = 105;
            this.Start_DayCashierDaysum_date.Value = new System.DateTime(2012, 6, 19, 15, 26, 0, 0);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("宋体", 10F);
            this.label14.Location = new System.Drawing.Point(12, 19);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(77, 14);
            this.label14.TabIndex = 81;
            this.label14.Text = "交易日期：";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.tabPage6);
            this.panCon.Controls.Add(this.tabPage2);
            this.panCon.Controls.Add(this.tabPage3);
            this.panCon.Controls.Add(this.tabPage4);
            this.panCon.Controls.Add(this.tabPage5);
            this.panCon.Controls.Add(this.tabPage1);
            this.panCon.Location = new System.Drawing.Point(12, 40);
            this.panCon.Name = "panCon";
            this.panCon.Size = new System.Drawing.Size(776, 477);
            this.panCon.TabIndex = 1;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.checkChangeNum);
            this.tabPage6.Controls.Add(this.lbChangePrice);
            this.tabPage6.Controls.Add(this.panel2);
            this.tabPage6.Controls.Add(this.labRemovePiInfo);
            this.tabPage6.Controls.Add(this.checkChangePrice);
            this.tabPage6.Controls.Add(this.checkRemovePi);
            this.tabPage6.Controls.Add(this.checkOpenBox);
            this.tabPage6.Controls.Add(this.checkItemHold);
            this.tabPage6.Controls.Add(this.checkRetailCancel);
            this.tabPage6.Controls.Add(this.checkDeleteItem);
            this.tabPage6.Controls.Add(this.txtOperId);
            this.tabPage6.Controls.Add(this.label17);
            this.tabPage6.Controls.Add(this.dataGridUserLog);
            this.tabPage6.Controls.Add(this.labOpenBox);
            this.tabPage6.Controls.Add(this.labItemHold);
            this.tabPage6.Controls.Add(this.labRetailCancel);
            this.tabPage6.Controls.Add(this.labDeleteInfo);
            this.tabPage6.Controls.Add(this.label8);
            this.tabPage6.Controls.Add(this.enterCon1);
            this.tabPage6.Controls.Add(this.UserLogDate);
            this.tabPage6.Controls.Add(this.label7);
            this.tabPage6.Location = new System.Drawing.Point(0, 0);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(776, 477);
            this.tabPage6.TabIndex = 106;
            this.tabPage6.Visible = false;
            // 
            // lbChangePrice
            // 
            this.lbChangePrice.AutoSize = true;
            this.lbChangePrice.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbChangePrice.Location = new System.Drawing.Point(386, 140);
            this.lbChangePrice.Name = "lbChangePrice";
            this.lbChangePrice.Size = new System.Drawing.Size(37, 20);
            this.lbChangePrice.TabIndex = 127;
            this.lbChangePrice.Text = "改价";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.panel2.Location = new System.Drawing.Point(0, 82);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(775, 1);
            this.panel2.TabIndex = 125;
            // 
            // labRemovePiInfo
            // 
            this.labRemovePiInfo.AutoSize = true;
            this.labRemovePiInfo.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labRemovePiInfo.Location = new System.Drawing.Point(11, 141);
            this.labRemovePiInfo.Name = "labRemovePiInfo";
            this.labRemovePiInfo.Size = new System.Drawing.Size(37, 20);
            this.labRemovePiInfo.TabIndex = 124;
            this.labRemovePiInfo.Text = "去皮";
            // 
            // checkChangePrice
            // 
            this.checkChangePrice.AutoSize = true;
            this.checkChangePrice.Checked = true;
            this.checkChangePrice.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkChangePrice.Location = new System.Drawing.Point(409, 53);
            this.checkChangePrice.Name = "checkChangePrice";
            this.checkChangePrice.Size = new System.Drawing.Size(48, 16);
            this.checkChangePrice.TabIndex = 123;
            this.checkChangePrice.Text = "改价";
            this.checkChangePrice.UseVisualStyleBackColor = true;
            // 
            // checkRemovePi
            // 
            this.checkRemovePi.AutoSize = true;
            this.checkRemovePi.Checked = true;
            this.checkRemovePi.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkRemovePi.Location = new System.Drawing.Point(354, 53);
            this.checkRemovePi.Name = "checkRemovePi";
            this.checkRemovePi.Size = new System.Drawing.Size(48, 16);
            this.checkRemovePi.TabIndex = 123;
            this.checkRemovePi.Text = "去皮";
            this.checkRemovePi.UseVisualStyleBackColor = true;
            // 
            // checkOpenBox
            // 
            this.checkOpenBox.AutoSize = true;
            this.checkOpenBox.Checked = true;
            this.checkOpenBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkOpenBox.Location = new System.Drawing.Point(299, 53);
            this.checkOpenBox.Name = "checkOpenBox";
            this.checkOpenBox.Size = new System.Drawing.Size(48, 16);
            this.checkOpenBox.TabIndex = 122;
            this.checkOpenBox.Text = "钱箱";
            this.checkOpenBox.UseVisualStyleBackColor = true;
            // 
            // checkItemHold
            // 
            this.checkItemHold.AutoSize = true;
            this.checkItemHold.Checked = true;
            this.checkItemHold.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkItemHold.Location = new System.Drawing.Point(243, 53);
            this.checkItemHold.Name = "checkItemHold";
            this.checkItemHold.Size = new System.Drawing.Size(48, 16);
            this.checkItemHold.TabIndex = 121;
            this.checkItemHold.Text = "挂单";
            this.checkItemHold.UseVisualStyleBackColor = true;
            // 
            // checkRetailCancel
            // 
            this.checkRetailCancel.AutoSize = true;
            this.checkRetailCancel.Checked = true;
            this.checkRetailCancel.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkRetailCancel.Location = new System.Drawing.Point(165, 53);
            this.checkRetailCancel.Name = "checkRetailCancel";
            this.checkRetailCancel.Size = new System.Drawing.Size(72, 16);
            this.checkRetailCancel.TabIndex = 120;
            this.checkRetailCancel.Text = "整单取消";
            this.checkRetailCancel.UseVisualStyleBackColor = true;
            // 
            // checkDeleteItem
            // 
            this.checkDeleteItem.AutoSize = true;
            this.checkDeleteItem.Checked = true;
            this.checkDeleteItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkDeleteItem.Location = new System.Drawing.Point(87, 53);
            this.checkDeleteItem.Name = "checkDeleteItem";
            this.checkDeleteItem.Size = new System.Drawing.Size(72, 16);
            this.checkDeleteItem.TabIndex = 119;
            this.checkDeleteItem.Text = "单品删除";
            this.checkDeleteItem.UseVisualStyleBackColor = true;
            // 
            // txtOperId
            // 
            this.txtOperId.Font = new System.Drawing.Font("宋体", 10F);
            this.txtOperId.Location = new System.Drawing.Point(286, 14);
            this.txtOperId.Name = "txtOperId";
            this.txtOperId.Size = new System.Drawing.Size(155, 23);
            this.txtOperId.TabIndex = 118;
            this.txtOperId.Enter += new System.EventHandler(this.txtOperId_Enter);
            this.txtOperId.Leave += new System.EventHandler(this.txtOperId_Leave);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("宋体", 10F);
            this.label17.Location = new System.Drawing.Point(12, 53);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(70, 14);
            this.label17.TabIndex = 116;
            this.label17.Text = "操作类型:";
            // 
            // dataGridUserLog
            // 
            this.dataGridUserLog.AllowUserToAddRows = false;
            this.dataGridUserLog.AllowUserToDeleteRows = false;
            this.dataGridUserLog.AllowUserToResizeRows = false;
            this.dataGridUserLog.BackgroundColor = System.Drawing.Color.White;
            this.dataGridUserLog.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridUserLog.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridUserLog.ColumnHeadersHeight = 28;
            this.dataGridUserLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridUserLog.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.operId,
            this.operDate,
            this.LogInfo});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridUserLog.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridUserLog.GridColor = System.Drawing.Color.Silver;
            this.dataGridUserLog.Location = new System.Drawing.Point(8, 164);
            this.dataGridUserLog.MultiSelect = false;
            this.dataGridUserLog.Name = "dataGridUserLog";
            this.dataGridUserLog.ReadOnly = true;
            this.dataGridUserLog.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridUserLog.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridUserLog.RowHeadersVisible = false;
            this.dataGridUserLog.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.dataGridUserLog.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridUserLog.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridUserLog.RowTemplate.Height = 23;
            this.dataGridUserLog.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridUserLog.Size = new System.Drawing.Size(760, 305);
            this.dataGridUserLog.TabIndex = 115;
            // 
            // operId
            // 
            this.operId.DataPropertyName = "operId";
            this.operId.HeaderText = "操作员";
            this.operId.Name = "operId";
            this.operId.ReadOnly = true;
            this.operId.Width = 105;
            // 
            // operDate
            // 
            this.operDate.DataPropertyName = "operDate";
            this.operDate.HeaderText = "操作时间";
            this.operDate.Name = "operDate";
            this.operDate.ReadOnly = true;
            this.operDate.Width = 120;
            // 
            // LogInfo
            // 
            this.LogInfo.DataPropertyName = "LogInfo";
            this.LogInfo.HeaderText = "详细信息";
            this.LogInfo.Name = "LogInfo";
            this.LogInfo.ReadOnly = true;
            this.LogInfo.Width = 450;
            // 
            // labOpenBox
            // 
            this.labOpenBox.AutoSize = true;
            this.labOpenBox.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labOpenBox.Location = new System.Drawing.Point(386, 113);
            this.labOpenBox.Name = "labOpenBox";
            this.labOpenBox.Size = new System.Drawing.Size(51, 20);
            this.labOpenBox.TabIndex = 114;
            this.labOpenBox.Text = "开钱箱";
            // 
            // labItemHold
            // 
            this.labItemHold.AutoSize = true;
            this.labItemHold.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labItemHold.Location = new System.Drawing.Point(386, 86);
            this.labItemHold.Name = "labItemHold";
            this.labItemHold.Size = new System.Drawing.Size(37, 20);
            this.labItemHold.TabIndex = 113;
            this.labItemHold.Text = "挂单";
            // 
            // labRetailCancel
            // 
            this.labRetailCancel.AutoSize = true;
            this.labRetailCancel.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labRetailCancel.Location = new System.Drawing.Point(9, 113);
            this.labRetailCancel.Name = "labRetailCancel";
            this.labRetailCancel.Size = new System.Drawing.Size(65, 20);
            this.labRetailCancel.TabIndex = 112;
            this.labRetailCancel.Text = "整单取消";
            // 
            // labDeleteInfo
            // 
            this.labDeleteInfo.AutoSize = true;
            this.labDeleteInfo.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labDeleteInfo.Location = new System.Drawing.Point(9, 86);
            this.labDeleteInfo.Name = "labDeleteInfo";
            this.labDeleteInfo.Size = new System.Drawing.Size(37, 20);
            this.labDeleteInfo.TabIndex = 111;
            this.labDeleteInfo.Text = "删除";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("宋体", 10F);
            this.label8.Location = new System.Drawing.Point(231, 19);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(63, 14);
            this.label8.TabIndex = 109;
            this.label8.Text = "收银员：";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // enterCon1
            // 
            this.enterCon1.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterCon1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterCon1.IsActive = 0;
            this.enterCon1.labColor = System.Drawing.Color.White;
            this.enterCon1.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.labStrText = "查询";
            this.enterCon1.Location = new System.Drawing.Point(592, 41);
            this.enterCon1.Name = "enterCon1";
            this.enterCon1.Size = new System.Drawing.Size(100, 35);
            this.enterCon1.TabIndex = 106;
            this.enterCon1.Click += new System.EventHandler(this.Btn_Search_Click);
            // 
            // UserLogDate
            // 
            this.UserLogDate.CustomFormat = "yyyy-MM-dd";
            this.UserLogDate.Font = new System.Drawing.Font("宋体", 10F);
            this.UserLogDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.UserLogDate.Location = new System.Drawing.Point(86, 16);
            this.UserLogDate.Name = "UserLogDate";
            this.UserLogDate.Size = new System.Drawing.Size(123, 23);
            this.UserLogDate.TabIndex = 108;
            this.UserLogDate.Value = new System.DateTime(2012, 6, 19, 15, 26, 0, 0);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("宋体", 10F);
            this.label7.Location = new System.Drawing.Point(14, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(77, 14);
            this.label7.TabIndex = 107;
            this.label7.Text = "当班日期：";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fullBoardNum1
            // 
            this.fullBoardNum1.Location = new System.Drawing.Point(19, 279);
            this.fullBoardNum1.Margin = new System.Windows.Forms.Padding(0);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "0";
            this.fullBoardNum1.Size = new System.Drawing.Size(762, 232);
            this.fullBoardNum1.TabIndex = 119;
            this.fullBoardNum1.Visible = false;
            this.fullBoardNum1.eleClearClick += new System.EventHandler(this.fullBoardNum1_eleClearClick);
            this.fullBoardNum1.elecloseClick += new System.EventHandler(this.fullBoardNum1_elecloseClick);
            this.fullBoardNum1.eleenterClick += new System.EventHandler(this.fullBoardNum1_eleEnClick);
            this.fullBoardNum1.eleNumClick += new System.EventHandler(this.fullBoardNum1_eleNumClick);
            // 
            // lbQtySumName
            // 
            this.lbQtySumName.AutoSize = true;
            this.lbQtySumName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbQtySumName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(125)))), ((int)(((byte)(127)))));
            this.lbQtySumName.Location = new System.Drawing.Point(15, 541);
            this.lbQtySumName.Margin = new System.Windows.Forms.Padding(12, 12, 0, 12);
            this.lbQtySumName.Name = "lbQtySumName";
            this.lbQtySumName.Size = new System.Drawing.Size(45, 14);
            this.lbQtySumName.TabIndex = 182;
            this.lbQtySumName.Text = "数量:";
            // 
            // lbQtySum
            // 
            this.lbQtySum.AutoSize = true;
            this.lbQtySum.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbQtySum.ForeColor = System.Drawing.Color.OrangeRed;
            this.lbQtySum.Location = new System.Drawing.Point(63, 539);
            this.lbQtySum.Name = "lbQtySum";
            this.lbQtySum.Size = new System.Drawing.Size(44, 16);
            this.lbQtySum.TabIndex = 183;
            this.lbQtySum.Text = "0.00";
            // 
            // lbAmtSum
            // 
            this.lbAmtSum.AutoSize = true;
            this.lbAmtSum.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbAmtSum.ForeColor = System.Drawing.Color.OrangeRed;
            this.lbAmtSum.Location = new System.Drawing.Point(186, 539);
            this.lbAmtSum.Name = "lbAmtSum";
            this.lbAmtSum.Size = new System.Drawing.Size(44, 16);
            this.lbAmtSum.TabIndex = 185;
            this.lbAmtSum.Text = "0.00";
            // 
            // lbAmtSumName
            // 
            this.lbAmtSumName.AutoSize = true;
            this.lbAmtSumName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbAmtSumName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(125)))), ((int)(((byte)(127)))));
            this.lbAmtSumName.Location = new System.Drawing.Point(138, 541);
            this.lbAmtSumName.Margin = new System.Windows.Forms.Padding(12, 12, 0, 12);
            this.lbAmtSumName.Name = "lbAmtSumName";
            this.lbAmtSumName.Size = new System.Drawing.Size(45, 14);
            this.lbAmtSumName.TabIndex = 184;
            this.lbAmtSumName.Text = "金额:";
            // 
            // elePrint
            // 
            this.elePrint.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.elePrint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.elePrint.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.elePrint.IsActive = 0;
            this.elePrint.labColor = System.Drawing.Color.White;
            this.elePrint.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.elePrint.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.elePrint.labStrText = "打印(F1)";
            this.elePrint.Location = new System.Drawing.Point(543, 524);
            this.elePrint.Name = "elePrint";
            this.elePrint.Size = new System.Drawing.Size(120, 45);
            this.elePrint.TabIndex = 8;
            this.elePrint.Visible = false;
            this.elePrint.Click += new System.EventHandler(this.btn_Print_Click);
            // 
            // enterCon6
            // 
            this.enterCon6.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterCon6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon6.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterCon6.IsActive = 0;
            this.enterCon6.labColor = System.Drawing.Color.Black;
            this.enterCon6.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon6.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon6.labStrText = "退出(Esc)";
            this.enterCon6.Location = new System.Drawing.Point(669, 524);
            this.enterCon6.Name = "enterCon6";
            this.enterCon6.Size = new System.Drawing.Size(120, 45);
            this.enterCon6.TabIndex = 7;
            this.enterCon6.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "label1";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(800, 578);
            this.pageBorder1.TabIndex = 179;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(116)))), ((int)(((byte)(140)))));
            // 
            // checkChangeNum
            // 
            this.checkChangeNum.AutoSize = true;
            this.checkChangeNum.Checked = true;
            this.checkChangeNum.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkChangeNum.Location = new System.Drawing.Point(463, 53);
            this.checkChangeNum.Name = "checkChangeNum";
            this.checkChangeNum.Size = new System.Drawing.Size(60, 16);
            this.checkChangeNum.TabIndex = 128;
            this.checkChangeNum.Text = "改数量";
            this.checkChangeNum.UseVisualStyleBackColor = true;
            // 
            // RetailStatistic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(800, 578);
            this.Controls.Add(this.fullBoardNum1);
            this.Controls.Add(this.lbAmtSum);
            this.Controls.Add(this.lbAmtSumName);
            this.Controls.Add(this.lbQtySum);
            this.Controls.Add(this.lbQtySumName);
            this.Controls.Add(this.elePrint);
            this.Controls.Add(this.enterCon6);
            this.Controls.Add(this.panCon);
            this.Controls.Add(this.pageBorder1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RetailStatistic";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "收银统计";
            this.Load += new System.EventHandler(this.NewRetailStatistic_Load);
            this.Shown += new System.EventHandler(this.RetailStatistic_Shown);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.panDaysum.ResumeLayout(false);
            this.panDaysum.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.panDaysums.ResumeLayout(false);
            this.panDaysums.PerformLayout();
            this.panCon.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridUserLog)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel tabPage1;
        private System.Windows.Forms.Panel tabPage2;
        private System.Windows.Forms.Panel tabPage3;
        private System.Windows.Forms.Panel tabPage4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker End_SaleDetail_date;
        private System.Windows.Forms.DateTimePicker Start_SaleDetail_date;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker Ent_SaleSum_date;
        private System.Windows.Forms.DateTimePicker Start_SaleSum_date;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.DateTimePicker End_OperatorSaleSum_date;
        private System.Windows.Forms.DateTimePicker Start_OperatorSaleSum_date;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panDaysum;
        private System.Windows.Forms.Label labDaysumOperdate;
        private System.Windows.Forms.Label labDaysumTitle;
        private System.Windows.Forms.Label lab_Operdate;
        private System.Windows.Forms.Panel tabPage5;
        private System.Windows.Forms.Panel panDaysums;
        private System.Windows.Forms.Label lab_DayOperdate;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.DateTimePicker Start_DayCashierDaysum_date;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lab_OperId;
        private System.Windows.Forms.Label labDaysumOperId;
        private UserControls.DataGridViewCons View_SaleDetail;
        private UserControls.DataGridViewCons View_SaleSum;
        private UserControls.DataGridViewCons View_OperatorSaleSum;
        private System.Windows.Forms.Panel panCon;
        private UserControls.enterCon enterCon6;
        private UserControls.enterCon Btn_Search;
        private UserControls.enterCon Btn_SaleSum;
        private UserControls.enterCon Btn_OperatorSaleSum;
        private UserControls.enterCon Btn_DayCashierDaysum;
        private UserControls.enterCon elePrint;
        private System.Windows.Forms.Panel tabPage6;
        private UserControls.enterCon enterCon1;
        private System.Windows.Forms.DateTimePicker UserLogDate;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label labRetailCancel;
        private System.Windows.Forms.Label labDeleteInfo;
        private System.Windows.Forms.Label labItemHold;
        private System.Windows.Forms.Label labOpenBox;
        private System.Windows.Forms.DataGridView dataGridUserLog;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtOperId;
        private KMShop_Controls.CustomControls.UFullBoardNum fullBoardNum1;
        private System.Windows.Forms.CheckBox checkOpenBox;
        private System.Windows.Forms.CheckBox checkItemHold;
        private System.Windows.Forms.CheckBox checkRetailCancel;
        private System.Windows.Forms.CheckBox checkDeleteItem;
        private System.Windows.Forms.CheckBox checkRemovePi;
        private System.Windows.Forms.Label labRemovePiInfo;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.DateTimePicker End_CashierDaysum_date;
        private System.Windows.Forms.DateTimePicker Start_CashierDaysum_date;
        private System.Windows.Forms.Label label9;
        private UserControls.enterCon Btn_CashierDaysum;
        private System.Windows.Forms.Label label12;
        private UserControls.TextBox.TextBoxFall txtItemId;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.FlowLayoutPanel FlowGZcon;
        private System.Windows.Forms.Label labVipsettle2;
        private System.Windows.Forms.Label labVipsettle1;
        private System.Windows.Forms.FlowLayoutPanel DayFlowCon;
        private System.Windows.Forms.TextBox txtAssistant;
        private System.Windows.Forms.Label lable_Assistant;
        private System.Windows.Forms.DataGridViewTextBoxColumn operId;
        private System.Windows.Forms.DataGridViewTextBoxColumn operDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn LogInfo;
        private System.Windows.Forms.CheckBox checkChangePrice;
        private System.Windows.Forms.Label lbChangePrice;
        private UserControls.function.pageBorder pageBorder1;
        private System.Windows.Forms.Label lbQtySumName;
        private System.Windows.Forms.Label lbQtySum;
        private System.Windows.Forms.Label lbAmtSum;
        private System.Windows.Forms.Label lbAmtSumName;
        private System.Windows.Forms.CheckBox checkChangeNum;
    }
}
