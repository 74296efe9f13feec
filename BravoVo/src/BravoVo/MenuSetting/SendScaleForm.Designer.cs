namespace BravoVo.MenuSetting
{
    partial class SendScaleForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip mainToolTip;
        private System.Windows.Forms.ComboBox cb_ItemClsList;
        private  UserControls.function.pageBorder pageBorder1; 
        private UserControls.TextBox.TextBoxFall txtBarcode;
        private UserControls.enterCon btnAppendItem;
        private UserControls.enterCon btnSearchFreshGood;
        private UserControls.enterCon btnDelete;
        private UserControls.enterCon btnClearGv;
        private UserControls.enterCon btnExport;
        private UserControls.enterCon btnExit;
        private System.Windows.Forms.DataGridView dvItem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn itemScaleCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn itemid;
        private System.Windows.Forms.DataGridViewTextBoxColumn barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn name;
        private System.Windows.Forms.DataGridViewTextBoxColumn retailPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn vipPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn promotionPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn itemclsid;
        private System.Windows.Forms.DataGridViewTextBoxColumn itemclsname;
        private System.Windows.Forms.DataGridViewTextBoxColumn ShelfLife;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitName;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.mainToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cb_ItemClsList = new System.Windows.Forms.ComboBox();
            this.dvItem = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnExit = new BravoVo.UserControls.enterCon();
            this.btnExport = new BravoVo.UserControls.enterCon();
            this.btnClearGv = new BravoVo.UserControls.enterCon();
            this.btnDelete = new BravoVo.UserControls.enterCon();
            this.btnSearchFreshGood = new BravoVo.UserControls.enterCon();
            this.btnAppendItem = new BravoVo.UserControls.enterCon();
            this.txtBarcode = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.itemScaleCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.itemid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.retailPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vipPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.promotionPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.itemclsid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.itemclsname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ShelfLife = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dvItem)).BeginInit();
            this.SuspendLayout();
            // 
            // cb_ItemClsList
            // 
            this.cb_ItemClsList.BackColor = System.Drawing.SystemColors.Window;
            this.cb_ItemClsList.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cb_ItemClsList.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cb_ItemClsList.FormattingEnabled = true;
            this.cb_ItemClsList.Location = new System.Drawing.Point(101, 58);
            this.cb_ItemClsList.Name = "cb_ItemClsList";
            this.cb_ItemClsList.Size = new System.Drawing.Size(158, 25);
            this.cb_ItemClsList.TabIndex = 36;
            // 
            // dvItem
            // 
            this.dvItem.AllowUserToAddRows = false;
            this.dvItem.AllowUserToDeleteRows = false;
            this.dvItem.AllowUserToOrderColumns = true;
            this.dvItem.AllowUserToResizeRows = false;
            this.dvItem.BackgroundColor = System.Drawing.Color.White;
            this.dvItem.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dvItem.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dvItem.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dvItem.ColumnHeadersHeight = 28;
            this.dvItem.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dvItem.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.itemScaleCode,
            this.itemid,
            this.barcode,
            this.name,
            this.retailPrice,
            this.vipPrice,
            this.promotionPrice,
            this.itemclsid,
            this.itemclsname,
            this.ShelfLife,
            this.UnitName});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dvItem.DefaultCellStyle = dataGridViewCellStyle2;
            this.dvItem.GridColor = System.Drawing.Color.Silver;
            this.dvItem.Location = new System.Drawing.Point(12, 89);
            this.dvItem.MultiSelect = false;
            this.dvItem.Name = "dvItem";
            this.dvItem.ReadOnly = true;
            this.dvItem.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dvItem.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dvItem.RowHeadersVisible = false;
            this.dvItem.RowHeadersWidth = 25;
            this.dvItem.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.dvItem.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dvItem.RowTemplate.Height = 28;
            this.dvItem.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dvItem.Size = new System.Drawing.Size(770, 425);
            this.dvItem.TabIndex = 157;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(12, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 18);
            this.label1.TabIndex = 158;
            this.label1.Text = "商品类别：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(296, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 18);
            this.label2.TabIndex = 159;
            this.label2.Text = "输入国际条码：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.White;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(12, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(379, 16);
            this.label3.TabIndex = 158;
            this.label3.Text = "20190830版本升级之后，老版传称工具需要重新配置地址";
            // 
            // btnExit
            // 
            this.btnExit.BackgroundImage = BravoVo.Properties.Resources.btn_white;
            this.btnExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.defaultBackImage = BravoVo.Properties.Resources.btn_white;
            this.btnExit.IsActive = 0;
            this.btnExit.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnExit.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExit.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.labStrText = "退出(Esc)";
            this.btnExit.Location = new System.Drawing.Point(672, 528);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(95, 35);
            this.btnExit.TabIndex = 121;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnExport
            // 
            this.btnExport.BackgroundImage = BravoVo.Properties.Resources.btn_blue;
            this.btnExport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExport.defaultBackImage = BravoVo.Properties.Resources.btn_blue;
            this.btnExport.IsActive = 0;
            this.btnExport.labColor = System.Drawing.Color.White;
            this.btnExport.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExport.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExport.labStrText = "导出(F4)";
            this.btnExport.Location = new System.Drawing.Point(567, 528);
            this.btnExport.Margin = new System.Windows.Forms.Padding(0);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(95, 35);
            this.btnExport.TabIndex = 120;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnClearGv
            // 
            this.btnClearGv.BackgroundImage = BravoVo.Properties.Resources.btn_blue;
            this.btnClearGv.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClearGv.defaultBackImage = BravoVo.Properties.Resources.btn_blue;
            this.btnClearGv.IsActive = 0;
            this.btnClearGv.labColor = System.Drawing.Color.White;
            this.btnClearGv.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClearGv.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClearGv.labStrText = "清空(F3)";
            this.btnClearGv.Location = new System.Drawing.Point(462, 528);
            this.btnClearGv.Margin = new System.Windows.Forms.Padding(0);
            this.btnClearGv.Name = "btnClearGv";
            this.btnClearGv.Size = new System.Drawing.Size(95, 35);
            this.btnClearGv.TabIndex = 119;
            this.btnClearGv.Click += new System.EventHandler(this.btnClearGv_Click_1);
            // 
            // btnDelete
            // 
            this.btnDelete.BackgroundImage = BravoVo.Properties.Resources.btn_blue;
            this.btnDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDelete.defaultBackImage = BravoVo.Properties.Resources.btn_blue;
            this.btnDelete.IsActive = 0;
            this.btnDelete.labColor = System.Drawing.Color.White;
            this.btnDelete.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDelete.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDelete.labStrText = "删除(F2)";
            this.btnDelete.Location = new System.Drawing.Point(357, 528);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(0);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(95, 35);
            this.btnDelete.TabIndex = 118;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSearchFreshGood
            // 
            this.btnSearchFreshGood.BackgroundImage = BravoVo.Properties.Resources.btn_blue;
            this.btnSearchFreshGood.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSearchFreshGood.defaultBackImage = BravoVo.Properties.Resources.btn_blue;
            this.btnSearchFreshGood.IsActive = 0;
            this.btnSearchFreshGood.labColor = System.Drawing.Color.White;
            this.btnSearchFreshGood.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSearchFreshGood.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSearchFreshGood.labStrText = "检索商品(F1)";
            this.btnSearchFreshGood.Location = new System.Drawing.Point(228, 528);
            this.btnSearchFreshGood.Margin = new System.Windows.Forms.Padding(0);
            this.btnSearchFreshGood.Name = "btnSearchFreshGood";
            this.btnSearchFreshGood.Size = new System.Drawing.Size(119, 35);
            this.btnSearchFreshGood.TabIndex = 117;
            this.btnSearchFreshGood.Click += new System.EventHandler(this.btnSearchFreshGood_Click);
            // 
            // btnAppendItem
            // 
            this.btnAppendItem.BackgroundImage = BravoVo.Properties.Resources.btn_blue;
            this.btnAppendItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnAppendItem.defaultBackImage = BravoVo.Properties.Resources.btn_blue;
            this.btnAppendItem.IsActive = 0;
            this.btnAppendItem.labColor = System.Drawing.Color.White;
            this.btnAppendItem.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAppendItem.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnAppendItem.labStrText = "追加商品(Enter)";
            this.btnAppendItem.Location = new System.Drawing.Point(653, 51);
            this.btnAppendItem.Margin = new System.Windows.Forms.Padding(0);
            this.btnAppendItem.Name = "btnAppendItem";
            this.btnAppendItem.Size = new System.Drawing.Size(114, 35);
            this.btnAppendItem.TabIndex = 116;
            this.btnAppendItem.Click += new System.EventHandler(this.btnAppendItem_Click_1);
            // 
            // txtBarcode
            // 
            this.txtBarcode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtBarcode.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtBarcode.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtBarcode.Location = new System.Drawing.Point(412, 58);
            this.txtBarcode.Margin = new System.Windows.Forms.Padding(0);
            this.txtBarcode.MaxLength = 32767;
            this.txtBarcode.Multiline = false;
            this.txtBarcode.Name = "txtBarcode";
            this.txtBarcode.PasswordChar = '\0';
            this.txtBarcode.ReadOnly = false;
            this.txtBarcode.Size = new System.Drawing.Size(215, 25);
            this.txtBarcode.TabIndex = 38;
            this.txtBarcode.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtBarcode.TextIndex = 0;
            this.txtBarcode.UseSystemPasswordChar = false;
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "生鲜传秤";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(794, 572);
            this.pageBorder1.TabIndex = 37;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(116)))), ((int)(((byte)(140)))));
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "RowId";
            this.Column1.HeaderText = "序号";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column1.Width = 70;
            // 
            // itemScaleCode
            // 
            this.itemScaleCode.DataPropertyName = "ItemScaleCode";
            dataGridViewCellStyle5.Format = "N2";
            dataGridViewCellStyle5.NullValue = "0";
            this.itemScaleCode.DefaultCellStyle = dataGridViewCellStyle5;
            this.itemScaleCode.HeaderText = "商品秤内码";
            this.itemScaleCode.MaxInputLength = 14;
            this.itemScaleCode.Name = "itemScaleCode";
            this.itemScaleCode.ReadOnly = true;
            this.itemScaleCode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // itemid
            // 
            this.itemid.DataPropertyName = "itemid";
            this.itemid.HeaderText = "商品编号";
            this.itemid.Name = "itemid";
            this.itemid.ReadOnly = true;
            // 
            // barcode
            // 
            this.barcode.DataPropertyName = "barcode";
            this.barcode.HeaderText = "国际条码";
            this.barcode.Name = "barcode";
            this.barcode.ReadOnly = true;
            // 
            // name
            // 
            this.name.DataPropertyName = "name";
            this.name.HeaderText = "商品名称";
            this.name.Name = "name";
            this.name.ReadOnly = true;
            this.name.Width = 200;
            // 
            // retailPrice
            // 
            this.retailPrice.DataPropertyName = "retailPrice";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.retailPrice.DefaultCellStyle = dataGridViewCellStyle6;
            this.retailPrice.HeaderText = "零售价";
            this.retailPrice.Name = "retailPrice";
            this.retailPrice.ReadOnly = true;
            this.retailPrice.Width = 80;
            // 
            // vipPrice
            // 
            this.vipPrice.DataPropertyName = "vipPrice";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.vipPrice.DefaultCellStyle = dataGridViewCellStyle7;
            this.vipPrice.HeaderText = "会员价";
            this.vipPrice.Name = "vipPrice";
            this.vipPrice.ReadOnly = true;
            this.vipPrice.Width = 80;
            // 
            // promotionPrice
            // 
            this.promotionPrice.DataPropertyName = "promotionPrice";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.promotionPrice.DefaultCellStyle = dataGridViewCellStyle8;
            this.promotionPrice.HeaderText = "特价";
            this.promotionPrice.Name = "promotionPrice";
            this.promotionPrice.ReadOnly = true;
            this.promotionPrice.Width = 80;
            // 
            // itemclsid
            // 
            this.itemclsid.DataPropertyName = "itemclsid";
            this.itemclsid.HeaderText = "类别编号";
            this.itemclsid.Name = "itemclsid";
            this.itemclsid.ReadOnly = true;
            // 
            // itemclsname
            // 
            this.itemclsname.DataPropertyName = "itemclsname";
            this.itemclsname.HeaderText = "类别名称";
            this.itemclsname.Name = "itemclsname";
            this.itemclsname.ReadOnly = true;
            this.itemclsname.Width = 200;
            // 
            // ShelfLife
            // 
            this.ShelfLife.DataPropertyName = "ShelfLife";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ShelfLife.DefaultCellStyle = dataGridViewCellStyle9;
            this.ShelfLife.HeaderText = "保质期";
            this.ShelfLife.Name = "ShelfLife";
            this.ShelfLife.ReadOnly = true;
            this.ShelfLife.Width = 80;
            // 
            // UnitName
            // 
            this.UnitName.DataPropertyName = "UnitName";
            this.UnitName.HeaderText = "单位";
            this.UnitName.Name = "UnitName";
            this.UnitName.ReadOnly = true;
            // 
            // SendScaleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(794, 572);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dvItem);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnClearGv);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSearchFreshGood);
            this.Controls.Add(this.btnAppendItem);
            this.Controls.Add(this.txtBarcode);
            this.Controls.Add(this.cb_ItemClsList);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendScaleForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "生鲜传秤小工具";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SendScaleForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dvItem)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
