namespace BravoVo.FuctionForm
{
    partial class ReturnUseCountBySheetNo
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReturnUseCountBySheetNo));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btn_search = new BravoVo.UserControls.ImageButton();
            this.sheetIdBefore = new System.Windows.Forms.Label();
            this.btn_SelectSheet = new BravoVo.UserControls.enterCon();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSheetId = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.dgCon = new System.Windows.Forms.DataGridView();
            this.FlowId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TaxRate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitFactor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SheetId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BranchId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OriginalPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PayFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VipId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActualPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UseCounter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReturnQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel7 = new System.Windows.Forms.Panel();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.btn_ok = new BravoVo.UserControls.ImageButton();
            this.numKeyBoard1 = new BravoVo.UserControls.KeyNum();
            this.panCon.SuspendLayout();
            this.panel6.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgCon)).BeginInit();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(93, 20);
            this.labtit.Text = "计次商品退货";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.tableLayoutPanel2);
            this.panCon.Size = new System.Drawing.Size(740, 508);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btn_search);
            this.panel6.Controls.Add(this.sheetIdBefore);
            this.panel6.Controls.Add(this.btn_SelectSheet);
            this.panel6.Controls.Add(this.label1);
            this.panel6.Controls.Add(this.txtSheetId);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(740, 70);
            this.panel6.TabIndex = 1;
            // 
            // btn_search
            // 
            this.btn_search.BackColor = System.Drawing.Color.Transparent;
            this.btn_search.Content = "查询(F1)";
            this.btn_search.DefaultBgImage = ((System.Drawing.Image)(resources.GetObject("btn_search.DefaultBgImage")));
            this.btn_search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_search.ForeColor = System.Drawing.Color.White;
            this.btn_search.Location = new System.Drawing.Point(331, 16);
            this.btn_search.Margin = new System.Windows.Forms.Padding(0);
            this.btn_search.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MoueseHoverBgImage")));
            this.btn_search.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MouseClickImage")));
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(95, 36);
            this.btn_search.TabIndex = 155;
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // sheetIdBefore
            // 
            this.sheetIdBefore.AutoSize = true;
            this.sheetIdBefore.BackColor = System.Drawing.Color.Transparent;
            this.sheetIdBefore.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sheetIdBefore.Location = new System.Drawing.Point(83, 25);
            this.sheetIdBefore.Name = "sheetIdBefore";
            this.sheetIdBefore.Size = new System.Drawing.Size(55, 19);
            this.sheetIdBefore.TabIndex = 91;
            this.sheetIdBefore.Text = "RT001";
            // 
            // btn_SelectSheet
            // 
            this.btn_SelectSheet.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_SelectSheet.BackgroundImage")));
            this.btn_SelectSheet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SelectSheet.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_SelectSheet.defaultBackImage")));
            this.btn_SelectSheet.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_SelectSheet.IsActive = 0;
            this.btn_SelectSheet.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_SelectSheet.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_SelectSheet.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SelectSheet.labStrText = "选择小票F5";
            this.btn_SelectSheet.Location = new System.Drawing.Point(433, 16);
            this.btn_SelectSheet.Margin = new System.Windows.Forms.Padding(0);
            this.btn_SelectSheet.Name = "btn_SelectSheet";
            this.btn_SelectSheet.Size = new System.Drawing.Size(92, 37);
            this.btn_SelectSheet.TabIndex = 88;
            this.btn_SelectSheet.Click += new System.EventHandler(this.btn_SelectSheet_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(15, 23);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 21);
            this.label1.TabIndex = 86;
            this.label1.Text = "小票号：";
            // 
            // txtSheetId
            // 
            this.txtSheetId.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtSheetId.Location = new System.Drawing.Point(144, 16);
            this.txtSheetId.Name = "txtSheetId";
            this.txtSheetId.Size = new System.Drawing.Size(181, 34);
            this.txtSheetId.TabIndex = 85;
            this.txtSheetId.Enter += new System.EventHandler(this.txtSheetId_Enter);
            this.txtSheetId.Leave += new System.EventHandler(this.txtSheetId_Leave);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.dgCon, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel6, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel7, 0, 2);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(740, 508);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // dgCon
            // 
            this.dgCon.AllowUserToAddRows = false;
            this.dgCon.AllowUserToDeleteRows = false;
            this.dgCon.AllowUserToResizeColumns = false;
            this.dgCon.AllowUserToResizeRows = false;
            this.dgCon.BackgroundColor = System.Drawing.Color.White;
            this.dgCon.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgCon.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgCon.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgCon.ColumnHeadersHeight = 35;
            this.dgCon.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FlowId,
            this.TaxRate,
            this.UnitFactor,
            this.SheetId,
            this.BranchId,
            this.OriginalPrice,
            this.PayFlag,
            this.VipId,
            this.ItemId,
            this.Barcode,
            this.ItemName,
            this.ActualPrice,
            this.UseCounter,
            this.ReturnQty});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgCon.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgCon.GridColor = System.Drawing.Color.Silver;
            this.dgCon.Location = new System.Drawing.Point(0, 70);
            this.dgCon.Margin = new System.Windows.Forms.Padding(0);
            this.dgCon.MultiSelect = false;
            this.dgCon.Name = "dgCon";
            this.dgCon.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgCon.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgCon.RowHeadersVisible = false;
            this.dgCon.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToFirstHeader;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgCon.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgCon.RowTemplate.Height = 35;
            this.dgCon.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgCon.Size = new System.Drawing.Size(740, 388);
            this.dgCon.TabIndex = 4;
            this.dgCon.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgCon_CellValueChanged);
            // 
            // FlowId
            // 
            this.FlowId.DataPropertyName = "FlowId";
            this.FlowId.HeaderText = "FlowId";
            this.FlowId.Name = "FlowId";
            this.FlowId.Visible = false;
            // 
            // TaxRate
            // 
            this.TaxRate.DataPropertyName = "TaxRate";
            this.TaxRate.HeaderText = "TaxRate";
            this.TaxRate.Name = "TaxRate";
            this.TaxRate.Visible = false;
            // 
            // UnitFactor
            // 
            this.UnitFactor.DataPropertyName = "UnitFactor";
            this.UnitFactor.HeaderText = "UnitFactor";
            this.UnitFactor.Name = "UnitFactor";
            this.UnitFactor.Visible = false;
            // 
            // SheetId
            // 
            this.SheetId.DataPropertyName = "SheetId";
            this.SheetId.HeaderText = "SheetId";
            this.SheetId.Name = "SheetId";
            this.SheetId.Visible = false;
            // 
            // BranchId
            // 
            this.BranchId.DataPropertyName = "BranchId";
            this.BranchId.HeaderText = "BranchId";
            this.BranchId.Name = "BranchId";
            this.BranchId.Visible = false;
            // 
            // OriginalPrice
            // 
            this.OriginalPrice.DataPropertyName = "OriginalPrice";
            this.OriginalPrice.HeaderText = "OriginalPrice";
            this.OriginalPrice.Name = "OriginalPrice";
            this.OriginalPrice.Visible = false;
            // 
            // PayFlag
            // 
            this.PayFlag.DataPropertyName = "PayFlag";
            this.PayFlag.HeaderText = "PayFlag";
            this.PayFlag.Name = "PayFlag";
            this.PayFlag.Visible = false;
            // 
            // VipId
            // 
            this.VipId.DataPropertyName = "VipId";
            this.VipId.HeaderText = "VipId";
            this.VipId.Name = "VipId";
            this.VipId.Visible = false;
            // 
            // ItemId
            // 
            this.ItemId.DataPropertyName = "ItemId";
            this.ItemId.HeaderText = "商品编码";
            this.ItemId.Name = "ItemId";
            this.ItemId.ReadOnly = true;
            this.ItemId.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ItemId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ItemId.Width = 120;
            // 
            // Barcode
            // 
            this.Barcode.DataPropertyName = "Barcode";
            this.Barcode.HeaderText = "条码";
            this.Barcode.Name = "Barcode";
            this.Barcode.ReadOnly = true;
            this.Barcode.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Barcode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Barcode.Width = 120;
            // 
            // ItemName
            // 
            this.ItemName.DataPropertyName = "ItemName";
            this.ItemName.HeaderText = "名称";
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            this.ItemName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ItemName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ItemName.Width = 180;
            // 
            // ActualPrice
            // 
            this.ActualPrice.DataPropertyName = "ActualPrice";
            this.ActualPrice.HeaderText = "价格";
            this.ActualPrice.Name = "ActualPrice";
            this.ActualPrice.ReadOnly = true;
            this.ActualPrice.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ActualPrice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // UseCounter
            // 
            this.UseCounter.DataPropertyName = "UseCounter";
            this.UseCounter.HeaderText = "使用次数";
            this.UseCounter.Name = "UseCounter";
            this.UseCounter.ReadOnly = true;
            this.UseCounter.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.UseCounter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ReturnQty
            // 
            this.ReturnQty.DataPropertyName = "ReturnQty";
            dataGridViewCellStyle5.NullValue = null;
            this.ReturnQty.DefaultCellStyle = dataGridViewCellStyle5;
            this.ReturnQty.HeaderText = "退计次数";
            this.ReturnQty.Name = "ReturnQty";
            this.ReturnQty.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ReturnQty.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.btn_close);
            this.panel7.Controls.Add(this.btn_ok);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(0, 458);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(740, 50);
            this.panel7.TabIndex = 3;
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_close.BackgroundImage")));
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_close.defaultBackImage")));
            this.btn_close.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.ForeColor = System.Drawing.SystemColors.Desktop;
            this.btn_close.IsActive = 0;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(627, 5);
            this.btn_close.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 37);
            this.btn_close.TabIndex = 151;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.BackColor = System.Drawing.Color.Transparent;
            this.btn_ok.Content = "确定(Enter)";
            this.btn_ok.DefaultBgImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.DefaultBgImage")));
            this.btn_ok.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ok.ForeColor = System.Drawing.Color.White;
            this.btn_ok.Location = new System.Drawing.Point(514, 5);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MoueseHoverBgImage")));
            this.btn_ok.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MouseClickImage")));
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(100, 37);
            this.btn_ok.TabIndex = 150;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // numKeyBoard1
            // 
            this.numKeyBoard1.BackColor = System.Drawing.Color.White;
            this.numKeyBoard1.BtnBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.numKeyBoard1.BtnForeColor = System.Drawing.Color.Black;
            this.numKeyBoard1.Location = new System.Drawing.Point(145, 85);
            this.numKeyBoard1.Margin = new System.Windows.Forms.Padding(0);
            this.numKeyBoard1.Name = "numKeyBoard1";
            this.numKeyBoard1.Size = new System.Drawing.Size(272, 195);
            this.numKeyBoard1.TabIndex = 175;
            // 
            // ReturnUseCountBySheetNo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 539);
            this.Controls.Add(this.numKeyBoard1);
            this.Name = "ReturnUseCountBySheetNo";
            this.Text = "ReturnUseCountBySheetNo";
            this.Load += new System.EventHandler(this.ReturnUseCountBySheetNo_Load);
            this.Controls.SetChildIndex(this.numKeyBoard1, 0);
            this.panCon.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgCon)).EndInit();
            this.panel7.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel6;
        private BravoVo.UserControls.ImageButton btn_search;
        private System.Windows.Forms.Label sheetIdBefore;
        private BravoVo.UserControls.enterCon btn_SelectSheet;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox txtSheetId;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel7;
        private BravoVo.UserControls.enterCon btn_close;
        private BravoVo.UserControls.ImageButton btn_ok;
        private System.Windows.Forms.DataGridView dgCon;
        private BravoVo.UserControls.KeyNum numKeyBoard1;
        private System.Windows.Forms.DataGridViewTextBoxColumn FlowId;
        private System.Windows.Forms.DataGridViewTextBoxColumn TaxRate;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitFactor;
        private System.Windows.Forms.DataGridViewTextBoxColumn SheetId;
        private System.Windows.Forms.DataGridViewTextBoxColumn BranchId;
        private System.Windows.Forms.DataGridViewTextBoxColumn OriginalPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn PayFlag;
        private System.Windows.Forms.DataGridViewTextBoxColumn VipId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemId;
        private System.Windows.Forms.DataGridViewTextBoxColumn Barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActualPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn UseCounter;
        private System.Windows.Forms.DataGridViewTextBoxColumn ReturnQty;
    }
}
