namespace BravoVo.ItemManager
{
    partial class ItemMainManager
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle idCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle retailPriceCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle vipPriceCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemMainManager));
            this.bdsInfo = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.dgvInfo = new System.Windows.Forms.DataGridView();
            this.Check = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.OrderNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RetailPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VipPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VipName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Mobile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OperName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OperDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.treeItemCls = new System.Windows.Forms.TreeView();
            this.txtFilter = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.btn_search = new BravoVo.UserControls.ImageButton();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.btn_ok = new BravoVo.UserControls.ImageButton();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.PricePanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBeginPrice = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtEndPrice = new System.Windows.Forms.TextBox();
            this.fullBoardNum1 = new BravoVo.UserControls.FullBoardNum();
            ((System.ComponentModel.ISupportInitialize)(this.bdsInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInfo)).BeginInit();
            this.PricePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(24, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 16);
            this.label1.TabIndex = 86;
            this.label1.Text = "商品(F1)：";
            // 
            // dgvInfo
            // 
            this.dgvInfo.AllowUserToAddRows = false;
            this.dgvInfo.AllowUserToDeleteRows = false;
            this.dgvInfo.AllowUserToResizeRows = false;
            this.dgvInfo.BackgroundColor = System.Drawing.Color.White;
            this.dgvInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvInfo.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = System.Drawing.Color.LightGray;
            headerCellStyle.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInfo.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dgvInfo.ColumnHeadersHeight = 28;
            this.dgvInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Check,
            this.OrderNo,
            this.Id,
            this.Barcode,
            this.ItemName,
            this.RetailPrice,
            this.VipPrice});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.Color.White;
            defaultCellStyle.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(219, 238, 255);
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvInfo.DefaultCellStyle = defaultCellStyle;
            this.dgvInfo.EnableHeadersVisualStyles = false;
            this.dgvInfo.GridColor = System.Drawing.Color.Silver;
            this.dgvInfo.Location = new System.Drawing.Point(208, 88);
            this.dgvInfo.MultiSelect = false;
            this.dgvInfo.Name = "dgvInfo";
            this.dgvInfo.ReadOnly = true;
            this.dgvInfo.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            rowHeaderCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeaderCellStyle.BackColor = System.Drawing.Color.FromArgb(219, 238, 255);
            rowHeaderCellStyle.Font = new System.Drawing.Font("微软雅黑", 9F);
            rowHeaderCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeaderCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInfo.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
            this.dgvInfo.RowHeadersVisible = false;
            this.dgvInfo.RowHeadersWidth = 25;
            this.dgvInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            rowsCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.dgvInfo.RowsDefaultCellStyle = rowsCellStyle;
            this.dgvInfo.RowTemplate.Height = 28;
            this.dgvInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvInfo.Size = new System.Drawing.Size(582, 450);
            this.dgvInfo.TabIndex = 174;
            // 
            // Check
            // 
            this.Check.HeaderText = ".";
            this.Check.Name = "Check";
            this.Check.ReadOnly = true;
            this.Check.Visible = false;
            this.Check.Width = 50;
            // 
            // OrderNo
            // 
            this.OrderNo.DataPropertyName = "OrderNo";
            this.OrderNo.HeaderText = "序号";
            this.OrderNo.Name = "OrderNo";
            this.OrderNo.ReadOnly = true;
            this.OrderNo.Width = 70;
            // 
            // Id
            // 
            this.Id.DataPropertyName = "Id";
            idCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Id.DefaultCellStyle = idCellStyle;
            this.Id.HeaderText = "商品编码";
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            this.Id.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Barcode
            // 
            this.Barcode.DataPropertyName = "Barcode";
            this.Barcode.HeaderText = "国际条码";
            this.Barcode.Name = "Barcode";
            this.Barcode.ReadOnly = true;
            // 
            // ItemName
            // 
            this.ItemName.DataPropertyName = "ItemName";
            this.ItemName.HeaderText = "商品名称";
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            this.ItemName.Width = 120;
            // 
            // RetailPrice
            // 
            this.RetailPrice.DataPropertyName = "RetailPrice";
            retailPriceCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            retailPriceCellStyle.Format = "F2";
            retailPriceCellStyle.NullValue = "0";
            this.RetailPrice.DefaultCellStyle = retailPriceCellStyle;
            this.RetailPrice.HeaderText = "零售价";
            this.RetailPrice.Name = "RetailPrice";
            this.RetailPrice.ReadOnly = true;
            this.RetailPrice.Width = 85;
            // 
            // VipPrice
            // 
            this.VipPrice.DataPropertyName = "VipPrice";
            vipPriceCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            vipPriceCellStyle.Format = "F2";
            vipPriceCellStyle.NullValue = "0";
            this.VipPrice.DefaultCellStyle = vipPriceCellStyle;
            this.VipPrice.HeaderText = "会员价";
            this.VipPrice.Name = "VipPrice";
            this.VipPrice.ReadOnly = true;
            this.VipPrice.Width = 85;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Id";
            this.dataGridViewTextBoxColumn1.HeaderText = "单据编号";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 180;
            // 
            // VipName
            // 
            this.VipName.DataPropertyName = "VipId";
            this.VipName.HeaderText = "会员卡号";
            this.VipName.Name = "VipName";
            this.VipName.ReadOnly = true;
            this.VipName.Width = 150;
            // 
            // Mobile
            // 
            this.Mobile.DataPropertyName = "Amount";
            this.Mobile.HeaderText = "交易金额";
            this.Mobile.Name = "Mobile";
            this.Mobile.ReadOnly = true;
            // 
            // OperName
            // 
            this.OperName.DataPropertyName = "OperName";
            this.OperName.HeaderText = "收银员";
            this.OperName.Name = "OperName";
            this.OperName.ReadOnly = true;
            // 
            // OperDate
            // 
            this.OperDate.DataPropertyName = "OperDate";
            this.OperDate.HeaderText = "交易时间";
            this.OperDate.Name = "OperDate";
            this.OperDate.ReadOnly = true;
            this.OperDate.Width = 130;
            // 
            // treeItemCls
            // 
            this.treeItemCls.Location = new System.Drawing.Point(21, 88);
            this.treeItemCls.Name = "treeItemCls";
            this.treeItemCls.ShowRootLines = false;
            this.treeItemCls.Size = new System.Drawing.Size(186, 450);
            this.treeItemCls.TabIndex = 1;
            // 
            // txtFilter
            // 
            this.txtFilter.BorderColor = System.Drawing.Color.FromArgb(197, 197, 197);
            this.txtFilter.Location = new System.Drawing.Point(99, 49);
            this.txtFilter.Margin = new System.Windows.Forms.Padding(0);
            this.txtFilter.MaxLength = 32767;
            this.txtFilter.Multiline = false;
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.PasswordChar = '\0';
            this.txtFilter.ReadOnly = false;
            this.txtFilter.Size = new System.Drawing.Size(260, 25);
            this.txtFilter.TabIndex = 0;
            this.txtFilter.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtFilter.TextIndex = 0;
            this.txtFilter.UseSystemPasswordChar = false;
            // 
            // btn_search
            // 
            this.btn_search.BackColor = System.Drawing.Color.Transparent;
            this.btn_search.Content = "查询(Enter)";
            this.btn_search.DefaultBgImage = BravoVo.Properties.Resources.btn_blue;
            this.btn_search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_search.ForeColor = System.Drawing.Color.White;
            this.btn_search.Location = new System.Drawing.Point(691, 42);
            this.btn_search.Margin = new System.Windows.Forms.Padding(0);
            this.btn_search.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MoueseHoverBgImage")));
            this.btn_search.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MouseClickImage")));
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(95, 32);
            this.btn_search.TabIndex = 150;
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = BravoVo.Properties.Resources.btn_white;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = BravoVo.Properties.Resources.btn_white;
            this.btn_close.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.ForeColor = System.Drawing.SystemColors.Desktop;
            this.btn_close.IsActive = 0;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(687, 550);
            this.btn_close.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 37);
            this.btn_close.TabIndex = 149;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.BackColor = System.Drawing.Color.Transparent;
            this.btn_ok.Content = "新增商品(F2)";
            this.btn_ok.DefaultBgImage = BravoVo.Properties.Resources.btn_blue;
            this.btn_ok.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ok.ForeColor = System.Drawing.Color.White;
            this.btn_ok.Location = new System.Drawing.Point(540, 550);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MoueseHoverBgImage")));
            this.btn_ok.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MouseClickImage")));
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(133, 37);
            this.btn_ok.TabIndex = 148;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "商品管理";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new System.Drawing.Size(800, 600);
            this.pageBorder1.TabIndex = 105;
            this.pageBorder1.Load += new System.EventHandler(this.ItemMainManager_Load);
            // 
            // PricePanel
            // 
            this.PricePanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.PricePanel.Controls.Add(this.label2);
            this.PricePanel.Controls.Add(this.label4);
            this.PricePanel.Controls.Add(this.txtBeginPrice);
            this.PricePanel.Controls.Add(this.label3);
            this.PricePanel.Controls.Add(this.txtEndPrice);
            this.PricePanel.Location = new System.Drawing.Point(375, 42);
            this.PricePanel.Name = "PricePanel";
            this.PricePanel.Size = new System.Drawing.Size(256, 33);
            this.PricePanel.TabIndex = 175;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(106, 16);
            this.label2.TabIndex = 99;
            this.label2.Text = "价格区间(F4)：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(236, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(19, 15);
            this.label4.TabIndex = 103;
            this.label4.Text = "元";
            // 
            // txtBeginPrice
            // 
            this.txtBeginPrice.Location = new System.Drawing.Point(113, 6);
            this.txtBeginPrice.Name = "txtBeginPrice";
            this.txtBeginPrice.Size = new System.Drawing.Size(52, 21);
            this.txtBeginPrice.TabIndex = 100;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(168, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 102;
            this.label3.Text = "-";
            // 
            // txtEndPrice
            // 
            this.txtEndPrice.Location = new System.Drawing.Point(181, 6);
            this.txtEndPrice.Name = "txtEndPrice";
            this.txtEndPrice.Size = new System.Drawing.Size(50, 21);
            this.txtEndPrice.TabIndex = 101;
            // 
            // fullBoardNum1
            // 
            this.fullBoardNum1.Location = new System.Drawing.Point(478, 75);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "1";
            this.fullBoardNum1.Size = new System.Drawing.Size(250, 200);
            this.fullBoardNum1.TabIndex = 176;
            // 
            // ItemMainManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(242, 249, 255);
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.fullBoardNum1);
            this.Controls.Add(this.PricePanel);
            this.Controls.Add(this.treeItemCls);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.dgvInfo);
            this.Controls.Add(this.btn_search);
            this.Controls.Add(this.btn_close);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ItemMainManager";
            this.ShowInTaskbar = false;
            this.Text = "商品查询";
            ((System.ComponentModel.ISupportInitialize)(this.bdsInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInfo)).EndInit();
            this.PricePanel.ResumeLayout(false);
            this.PricePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.BindingSource bdsInfo;
        private System.Windows.Forms.Label label1;
        private BravoVo.UserControls.enterCon btn_close;
        private BravoVo.UserControls.ImageButton btn_ok;
        private BravoVo.UserControls.ImageButton btn_search;
        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn VipName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Mobile;
        private System.Windows.Forms.DataGridViewTextBoxColumn OperName;
        private System.Windows.Forms.DataGridViewTextBoxColumn OperDate;
        public System.Windows.Forms.DataGridView dgvInfo;
        private BravoVo.UserControls.TextBox.TextBoxFall txtFilter;
        private System.Windows.Forms.TreeView treeItemCls;
        private System.Windows.Forms.Panel PricePanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtBeginPrice;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtEndPrice;
        private BravoVo.UserControls.FullBoardNum fullBoardNum1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Check;
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn RetailPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn VipPrice;
    }
}
