namespace BravoVo.SheetInfo
{
    partial class Sheet_NewItemApply
    {
        /// <summary>
        /// 新品申请单的控件：按钮条（新建/保存/删除/历史单据），两页（详细信息、核价），
        /// 五个分组框里的输入框直接放在分组框中（InitPage 按分组框的直接子控件清空）。
        /// 标签文字取自各字段的校验提示；全键盘放在窗体上，按 getClientTop 的窗体坐标定位。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tlpBtn = new System.Windows.Forms.TableLayoutPanel();
            this.btnInsert = new BravoVo.UserControls.UButton();
            this.btnSave = new BravoVo.UserControls.UButton();
            this.btnDelete = new BravoVo.UserControls.UButton();
            this.btnHistorySheets = new BravoVo.UserControls.UButton();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.fullBoardNum1 = new BravoVo.UserControls.UFullBoardNumNew();
            this.txtItemId = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtBarcode = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtItemName = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtMnemonicCode = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtSubName = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtSize = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtProductPlace = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtUnitId = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtItemClsId = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtItemBrandId = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtSupplierId = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtSellWay = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtPoolRate = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtPurchaseUnit = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtSalesUnit = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtDeliveryUnit = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtThirdPartyID = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtMemo = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.btnSelectUnitId = new BravoVo.UserControls.UButton();
            this.btnSelectItemClsId = new BravoVo.UserControls.UButton();
            this.btnSelectItemBrandId = new BravoVo.UserControls.UButton();
            this.btnSelectSupplierId = new BravoVo.UserControls.UButton();
            this.btnSelectPurchaseUnit = new BravoVo.UserControls.UButton();
            this.btnSelectSalesUnit = new BravoVo.UserControls.UButton();
            this.btnSelectDeliveryUnit = new BravoVo.UserControls.UButton();
            this.cbPickUpType = new System.Windows.Forms.ComboBox();
            this.cbItemStatus = new System.Windows.Forms.ComboBox();
            this.cbServesItemFlag = new System.Windows.Forms.CheckBox();
            this.cbGradeItemFlag = new System.Windows.Forms.CheckBox();
            this.cbDisplayObsoleteFlag = new System.Windows.Forms.CheckBox();
            this.cbRetailSetPriceFlag = new System.Windows.Forms.CheckBox();
            this.rbValuationFlag0 = new System.Windows.Forms.RadioButton();
            this.rbValuationFlag1 = new System.Windows.Forms.RadioButton();
            this.rbValuationFlag2 = new System.Windows.Forms.RadioButton();
            this.txtPurchasePrice = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtRetailPrice = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtRetailPriceRate = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtSalesPrice = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtDeliveryPrice = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtMinRetailPrice = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtVipPrice = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtVipPrice2 = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtVipPrice3 = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtVipPrice4 = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtVipPrice5 = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.cbStockFlag = new System.Windows.Forms.CheckBox();
            this.txtPurchaseUnitFactor = new System.Windows.Forms.NumericUpDown();
            this.txtSalesUnitFactor = new System.Windows.Forms.NumericUpDown();
            this.txtDeliveryUnitFactor = new System.Windows.Forms.NumericUpDown();
            this.txtPurchaseTaxRate = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtSalesTaxRate = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtShelfLife = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtDisPreDays = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.cbIntegralFlag = new System.Windows.Forms.CheckBox();
            this.cbPOSPresentFlag = new System.Windows.Forms.CheckBox();
            this.cbPOSDiscountFlag = new System.Windows.Forms.CheckBox();
            this.cbPOSBargainingFlag = new System.Windows.Forms.CheckBox();
            this.cbPOSSwapFlag = new System.Windows.Forms.CheckBox();
            this.txtPOSSwapDays = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.cbAssistantCommissionFlag = new System.Windows.Forms.ComboBox();
            this.txtAssistantCommissionRate = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtAssistantCommissionAmt = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtIntegralScore = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtOperName = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtOperDate = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtApproveId = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtApproveDate = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.label11 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.label60 = new System.Windows.Forms.Label();
            this.label65 = new System.Windows.Forms.Label();
            this.label59 = new System.Windows.Forms.Label();
            this.label64 = new System.Windows.Forms.Label();
            this.label63 = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.label66 = new System.Windows.Forms.Label();
            this.label67 = new System.Windows.Forms.Label();
            this.label68 = new System.Windows.Forms.Label();
            this.label70 = new System.Windows.Forms.Label();
            this.label69 = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.label71 = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.label73 = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.label76 = new System.Windows.Forms.Label();
            this.label77 = new System.Windows.Forms.Label();
            this.label79 = new System.Windows.Forms.Label();
            this.label78 = new System.Windows.Forms.Label();
            this.label83 = new System.Windows.Forms.Label();
            this.label80 = new System.Windows.Forms.Label();
            this.label81 = new System.Windows.Forms.Label();
            this.label82 = new System.Windows.Forms.Label();
            this.label84 = new System.Windows.Forms.Label();
            this.label86 = new System.Windows.Forms.Label();
            this.label85 = new System.Windows.Forms.Label();
            this.label88 = new System.Windows.Forms.Label();
            this.label87 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtPurchaseUnitFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSalesUnitFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDeliveryUnitFactor)).BeginInit();
            this.panCon.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tlpBtn.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Text = "新品申请";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.tableLayoutPanel1);
            // 
            // tableLayoutPanel1: 按钮条在上，两页在下
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tlpBtn, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tabControl2, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tlpBtn
            // 
            this.tlpBtn.ColumnCount = 5;
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tlpBtn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBtn.RowCount = 1;
            this.tlpBtn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBtn.Controls.Add(this.btnInsert, 0, 0);
            this.tlpBtn.Controls.Add(this.btnSave, 1, 0);
            this.tlpBtn.Controls.Add(this.btnDelete, 2, 0);
            this.tlpBtn.Controls.Add(this.btnHistorySheets, 3, 0);
            this.tlpBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpBtn.Margin = new System.Windows.Forms.Padding(0);
            this.tlpBtn.Name = "tlpBtn";
            this.SetButton(this.btnInsert, "btnInsert", "新建 F7");
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            this.SetButton(this.btnSave, "btnSave", "保存 F8");
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.SetButton(this.btnDelete, "btnDelete", "删除 Ctrl+D");
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.SetButton(this.btnHistorySheets, "btnHistorySheets", "历史单据 F10");
            this.btnHistorySheets.Click += new System.EventHandler(this.btnHistorySheets_Click);
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPage1);
            this.tabControl2.Controls.Add(this.tabPage2);
            this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            // 
            // tabPage1: 详细信息
            // 
            this.tabPage1.Controls.Add(this.panel2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "详细信息";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.panel2.AutoScroll = true;
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Name = "panel2";
            // 
            // groupBox1: 商品资料
            // 
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(960, 344);
            this.AddField(this.groupBox1, this.label11, "商品编码", this.txtItemId, 0, 0, 157);
            this.AddField(this.groupBox1, this.label1, "国际条码", this.txtBarcode, 1, 0, 157);
            this.AddField(this.groupBox1, this.label42, "选货方式", this.cbPickUpType, 2, 0, 157);
            this.AddField(this.groupBox1, this.label4, "商品名称", this.txtItemName, 0, 1, 157);
            this.txtItemName.Leave += new System.EventHandler(this.txtItemName_Leave);
            this.AddField(this.groupBox1, this.label5, "助记码", this.txtMnemonicCode, 1, 1, 157);
            this.AddField(this.groupBox1, this.label7, "商品简称", this.txtSubName, 2, 1, 157);
            this.AddField(this.groupBox1, this.label9, "规格", this.txtSize, 0, 2, 157);
            this.AddField(this.groupBox1, this.label10, "产地", this.txtProductPlace, 1, 2, 157);
            this.AddField(this.groupBox1, this.label50, "状态", this.cbItemStatus, 2, 2, 157);
            this.AddField(this.groupBox1, this.label15, "包装单位", this.txtUnitId, 0, 3, 125);
            this.AddSelectButton(this.groupBox1, this.btnSelectUnitId, "btnSelectUnitId", this.txtUnitId);
            this.btnSelectUnitId.Click += new System.EventHandler(this.btnSelectUnitId_Click);
            this.AddField(this.groupBox1, this.label14, "类别", this.txtItemClsId, 1, 3, 125);
            this.AddSelectButton(this.groupBox1, this.btnSelectItemClsId, "btnSelectItemClsId", this.txtItemClsId);
            this.btnSelectItemClsId.Click += new System.EventHandler(this.btnSelectItemClsId_Click);
            this.AddField(this.groupBox1, this.label13, "品牌", this.txtItemBrandId, 2, 3, 125);
            this.AddSelectButton(this.groupBox1, this.btnSelectItemBrandId, "btnSelectItemBrandId", this.txtItemBrandId);
            this.btnSelectItemBrandId.Click += new System.EventHandler(this.btnSelectItemBrandId_Click);
            this.AddField(this.groupBox1, this.label23, "主供应商", this.txtSupplierId, 0, 4, 125);
            this.AddSelectButton(this.groupBox1, this.btnSelectSupplierId, "btnSelectSupplierId", this.txtSupplierId);
            this.btnSelectSupplierId.Click += new System.EventHandler(this.btnSelectSupplierId_Click);
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(this.btnSelectSupplierId.Right + 2, this.btnSelectSupplierId.Top + 4);
            this.label20.Name = "label20";
            this.groupBox1.Controls.Add(this.label20);
            this.AddField(this.groupBox1, this.label22, "", this.txtSellWay, 1, 4, 157);
            this.AddField(this.groupBox1, this.label21, "联营扣点", this.txtPoolRate, 2, 4, 157);
            this.AddField(this.groupBox1, this.label27, "采购单位", this.txtPurchaseUnit, 0, 5, 125);
            this.AddSelectButton(this.groupBox1, this.btnSelectPurchaseUnit, "btnSelectPurchaseUnit", this.txtPurchaseUnit);
            this.btnSelectPurchaseUnit.Click += new System.EventHandler(this.btnSelectPurchaseUnit_Click);
            this.AddField(this.groupBox1, this.label26, "批发单位", this.txtSalesUnit, 1, 5, 125);
            this.AddSelectButton(this.groupBox1, this.btnSelectSalesUnit, "btnSelectSalesUnit", this.txtSalesUnit);
            this.btnSelectSalesUnit.Click += new System.EventHandler(this.btnSelectSalesUnit_Click);
            this.AddField(this.groupBox1, this.label25, "配送单位", this.txtDeliveryUnit, 2, 5, 125);
            this.AddSelectButton(this.groupBox1, this.btnSelectDeliveryUnit, "btnSelectDeliveryUnit", this.txtDeliveryUnit);
            this.btnSelectDeliveryUnit.Click += new System.EventHandler(this.btnSelectDeliveryUnit_Click);
            this.AddField(this.groupBox1, this.label39, "第三方编码", this.txtThirdPartyID, 0, 6, 157);
            this.AddField(this.groupBox1, this.label38, "备注", this.txtMemo, 1, 6, 477);
            this.AddField(this.groupBox1, this.label41, "服务商品", this.cbServesItemFlag, 0, 7, 20);
            this.cbServesItemFlag.CheckedChanged += new System.EventHandler(this.cbServesItemFlag_CheckedChanged);
            this.AddField(this.groupBox1, this.label34, "等级商品", this.cbGradeItemFlag, 1, 7, 20);
            this.cbGradeItemFlag.Click += new System.EventHandler(this.cbGradeItemFlag_Click);
            this.AddField(this.groupBox1, this.label37, "弃用", this.cbDisplayObsoleteFlag, 2, 7, 20);
            this.AddField(this.groupBox1, this.label36, "", this.cbRetailSetPriceFlag, 0, 8, 20);
            this.rbValuationFlag0.AutoSize = true;
            this.rbValuationFlag0.Location = new System.Drawing.Point(325, 8 * 34 + 30);
            this.rbValuationFlag0.Name = "rbValuationFlag0";
            this.rbValuationFlag0.Text = "按件计价";
            this.rbValuationFlag1.AutoSize = true;
            this.rbValuationFlag1.Location = new System.Drawing.Point(445, 8 * 34 + 30);
            this.rbValuationFlag1.Name = "rbValuationFlag1";
            this.rbValuationFlag1.Text = "计量";
            this.rbValuationFlag1.Click += new System.EventHandler(this.rbValuationFlag1_Click);
            this.rbValuationFlag2.AutoSize = true;
            this.rbValuationFlag2.Location = new System.Drawing.Point(565, 8 * 34 + 30);
            this.rbValuationFlag2.Name = "rbValuationFlag2";
            this.groupBox1.Controls.Add(this.rbValuationFlag0);
            this.groupBox1.Controls.Add(this.rbValuationFlag1);
            this.groupBox1.Controls.Add(this.rbValuationFlag2);
            // 
            // tabPage2: 核价
            // 
            this.tabPage2.AutoScroll = true;
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Controls.Add(this.groupBox5);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "核价";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox2: 价格与规格
            // 
            this.groupBox2.Location = new System.Drawing.Point(6, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(960, 208);
            this.AddField(this.groupBox2, this.label58, "进货价", this.txtPurchasePrice, 0, 0, 157);
            this.txtPurchasePrice.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtPurchasePrice_KeyUp);
            this.AddField(this.groupBox2, this.label55, "零售价", this.txtRetailPrice, 1, 0, 157);
            this.AddField(this.groupBox2, this.label54, "利润率", this.txtRetailPriceRate, 2, 0, 157);
            this.AddField(this.groupBox2, this.label61, "批发价", this.txtSalesPrice, 0, 1, 157);
            this.AddField(this.groupBox2, this.label60, "配送价", this.txtDeliveryPrice, 1, 1, 157);
            this.AddField(this.groupBox2, this.label65, "最低售价", this.txtMinRetailPrice, 2, 1, 157);
            this.AddField(this.groupBox2, this.label59, "会员价", this.txtVipPrice, 0, 2, 157);
            this.AddField(this.groupBox2, this.label64, "会员价一", this.txtVipPrice2, 1, 2, 157);
            this.AddField(this.groupBox2, this.label63, "会员价二", this.txtVipPrice3, 2, 2, 157);
            this.AddField(this.groupBox2, this.label62, "会员价三", this.txtVipPrice4, 0, 3, 157);
            this.AddField(this.groupBox2, this.label66, "会员价四", this.txtVipPrice5, 1, 3, 157);
            this.AddField(this.groupBox2, this.label67, "现金流", this.cbStockFlag, 2, 3, 20);
            this.AddField(this.groupBox2, this.label68, "采购规格", this.txtPurchaseUnitFactor, 0, 4, 157);
            this.AddField(this.groupBox2, this.label70, "批发规格", this.txtSalesUnitFactor, 1, 4, 157);
            this.AddField(this.groupBox2, this.label69, "配送规格", this.txtDeliveryUnitFactor, 2, 4, 157);
            this.txtPurchaseUnitFactor.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.txtSalesUnitFactor.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.txtDeliveryUnitFactor.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            // 
            // groupBox3: 税率与保质期
            // 
            this.groupBox3.Location = new System.Drawing.Point(6, 220);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(960, 106);
            this.AddField(this.groupBox3, this.label72, "进项税率", this.txtPurchaseTaxRate, 0, 0, 157);
            this.AddField(this.groupBox3, this.label71, "销项税率", this.txtSalesTaxRate, 1, 0, 157);
            this.AddField(this.groupBox3, this.label74, "保质天数", this.txtShelfLife, 0, 1, 157);
            this.txtShelfLife.Leave += new System.EventHandler(this.txtShelfLife_Leave);
            this.AddField(this.groupBox3, this.label73, "失效预警天数", this.txtDisPreDays, 1, 1, 157);
            // 
            // groupBox4: 前台选项
            // 
            this.groupBox4.Location = new System.Drawing.Point(6, 332);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(960, 174);
            this.AddField(this.groupBox4, this.label75, "", this.cbIntegralFlag, 0, 0, 20);
            this.AddField(this.groupBox4, this.label76, "", this.cbPOSPresentFlag, 1, 0, 20);
            this.AddField(this.groupBox4, this.label77, "", this.cbPOSDiscountFlag, 2, 0, 20);
            this.AddField(this.groupBox4, this.label79, "", this.cbPOSBargainingFlag, 0, 1, 20);
            this.AddField(this.groupBox4, this.label78, "", this.cbPOSSwapFlag, 1, 1, 20);
            this.AddField(this.groupBox4, this.label83, "退换货天数", this.txtPOSSwapDays, 2, 1, 157);
            this.AddField(this.groupBox4, this.label80, "佣金方式", this.cbAssistantCommissionFlag, 0, 2, 157);
            this.cbAssistantCommissionFlag.SelectedValueChanged += new System.EventHandler(this.cbAssistantCommissionFlag_SelectedValueChanged);
            this.AddField(this.groupBox4, this.label81, "营业员提成比例", this.txtAssistantCommissionRate, 1, 2, 157);
            this.AddField(this.groupBox4, this.label82, "营业员提成金额", this.txtAssistantCommissionAmt, 2, 2, 157);
            this.AddField(this.groupBox4, this.label84, "一件商品积多少分", this.txtIntegralScore, 0, 3, 157);
            // 
            // groupBox5: 制单与审核
            // 
            this.groupBox5.Location = new System.Drawing.Point(6, 512);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(960, 106);
            this.AddField(this.groupBox5, this.label86, "", this.txtOperName, 0, 0, 157);
            this.AddField(this.groupBox5, this.label85, "", this.txtOperDate, 1, 0, 157);
            this.AddField(this.groupBox5, this.label88, "", this.txtApproveId, 0, 1, 157);
            this.AddField(this.groupBox5, this.label87, "", this.txtApproveDate, 1, 1, 157);
            // 
            // fullBoardNum1: 在窗体上，Load 时按设置显示
            // 
            this.fullBoardNum1.Location = new System.Drawing.Point(230, 300);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.TabStop = false;
            this.fullBoardNum1.Visible = false;
            // 
            // Sheet_NewItemApply
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1000, 730);
            this.Controls.Add(this.fullBoardNum1);
            this.fullBoardNum1.BringToFront();
            this.Name = "Sheet_NewItemApply";
            this.Text = "新品申请";
            this.Load += new System.EventHandler(this.Sheet_NewItemApply_Load);
            ((System.ComponentModel.ISupportInitialize)(this.txtPurchaseUnitFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSalesUnitFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDeliveryUnitFactor)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabControl2.ResumeLayout(false);
            this.tlpBtn.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panCon.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 分组框中的一项：左边标签，右边输入控件；三列，每行 34 像素。
        /// </summary>
        private void AddField(System.Windows.Forms.Control parent, System.Windows.Forms.Label label, string text, System.Windows.Forms.Control field, int column, int row, int width)
        {
            int x = 10 + column * 315;
            int y = 24 + row * 34;
            label.AutoSize = false;
            label.Location = new System.Drawing.Point(x, y + 2);
            label.Size = new System.Drawing.Size(115, 22);
            label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label.Text = text;
            field.Location = new System.Drawing.Point(x + 120, y);
            field.Size = new System.Drawing.Size(width, 26);
            if (field is System.Windows.Forms.ComboBox)
                ((System.Windows.Forms.ComboBox)field).DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            parent.Controls.Add(label);
            parent.Controls.Add(field);
        }

        /// <summary>
        /// 输入框右边的选择按钮（“...”）。
        /// </summary>
        private void AddSelectButton(System.Windows.Forms.Control parent, BravoVo.UserControls.UButton button, string name, System.Windows.Forms.Control field)
        {
            this.SetButton(button, name, "...");
            button.Dock = System.Windows.Forms.DockStyle.None;
            button.Margin = new System.Windows.Forms.Padding(0);
            button.Location = new System.Drawing.Point(field.Right + 2, field.Top);
            button.Size = new System.Drawing.Size(30, 26);
            parent.Controls.Add(button);
        }

        private void SetButton(BravoVo.UserControls.UButton button, string name, string text)
        {
            button.BackColor = System.Drawing.Color.FromArgb(56, 137, 255);
            button.labColor = System.Drawing.Color.White;
            button.labStrText = text;
            button.Dock = System.Windows.Forms.DockStyle.Fill;
            button.Margin = new System.Windows.Forms.Padding(5);
            button.Name = name;
        }
    }
}
