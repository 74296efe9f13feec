namespace BravoVo.FuctionForm.Deposit
{
    partial class DepositCContr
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DepositCContr));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgCon = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.enterCon1 = new BravoVo.UserControls.enterCon();
            this.btn_search = new BravoVo.UserControls.ImageButton();
            this.sheetIdBefore = new System.Windows.Forms.Label();
            this.btn_SelectSheet = new BravoVo.UserControls.enterCon();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSheetId = new System.Windows.Forms.TextBox();
            this.numKeyBoard1 = new BravoVo.UserControls.KeyNum();
            this.ItemId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BalanceQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DepositQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActualPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DActualQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ServesItemFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgCon)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgCon
            // 
            this.dgCon.AllowUserToAddRows = false;
            this.dgCon.AllowUserToDeleteRows = false;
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
            this.ItemId,
            this.ItemName,
            this.UnitName,
            this.BalanceQty,
            this.DepositQty,
            this.ActualPrice,
            this.DActualQty,
            this.ServesItemFlag});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgCon.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgCon.GridColor = System.Drawing.Color.Silver;
            this.dgCon.Location = new System.Drawing.Point(0, 60);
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
            this.dgCon.Size = new System.Drawing.Size(677, 458);
            this.dgCon.TabIndex = 1;
            this.dgCon.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgCon_CellValueChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.enterCon1);
            this.panel1.Controls.Add(this.btn_search);
            this.panel1.Controls.Add(this.sheetIdBefore);
            this.panel1.Controls.Add(this.btn_SelectSheet);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.txtSheetId);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(677, 60);
            this.panel1.TabIndex = 0;
            // 
            // enterCon1
            // 
            this.enterCon1.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterCon1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterCon1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.enterCon1.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.enterCon1.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.labStrText = "修改数量Q";
            this.enterCon1.Location = new System.Drawing.Point(526, 14);
            this.enterCon1.Margin = new System.Windows.Forms.Padding(0);
            this.enterCon1.Name = "enterCon1";
            this.enterCon1.Size = new System.Drawing.Size(80, 37);
            this.enterCon1.TabIndex = 156;
            this.enterCon1.Click += new System.EventHandler(this.enterCon1_Click);
            // 
            // btn_search
            // 
            this.btn_search.BackColor = System.Drawing.Color.Transparent;
            this.btn_search.Content = "查询(Enter)";
            this.btn_search.DefaultBgImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_search.ForeColor = System.Drawing.Color.White;
            this.btn_search.Location = new System.Drawing.Point(323, 14);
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
            this.sheetIdBefore.Location = new System.Drawing.Point(75, 23);
            this.sheetIdBefore.Name = "sheetIdBefore";
            this.sheetIdBefore.Size = new System.Drawing.Size(55, 19);
            this.sheetIdBefore.TabIndex = 91;
            this.sheetIdBefore.Text = "RT001";
            // 
            // btn_SelectSheet
            // 
            this.btn_SelectSheet.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_SelectSheet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SelectSheet.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_SelectSheet.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_SelectSheet.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_SelectSheet.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_SelectSheet.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SelectSheet.labStrText = "选择小票F5";
            this.btn_SelectSheet.Location = new System.Drawing.Point(425, 14);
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
            this.label1.Location = new System.Drawing.Point(7, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 21);
            this.label1.TabIndex = 86;
            this.label1.Text = "小票号：";
            // 
            // txtSheetId
            // 
            this.txtSheetId.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtSheetId.Location = new System.Drawing.Point(136, 14);
            this.txtSheetId.Name = "txtSheetId";
            this.txtSheetId.Size = new System.Drawing.Size(181, 34);
            this.txtSheetId.TabIndex = 85;
            this.txtSheetId.Click += new System.EventHandler(this.txtSheetId_Click);
            // 
            // numKeyBoard1
            // 
            this.numKeyBoard1.BackColor = System.Drawing.Color.White;
            this.numKeyBoard1.BtnBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.numKeyBoard1.BtnForeColor = System.Drawing.Color.Black;
            this.numKeyBoard1.Location = new System.Drawing.Point(136, 50);
            this.numKeyBoard1.Margin = new System.Windows.Forms.Padding(0);
            this.numKeyBoard1.Name = "numKeyBoard1";
            this.numKeyBoard1.Size = new System.Drawing.Size(272, 224);
            this.numKeyBoard1.TabIndex = 174;
            // 
            // ItemId
            // 
            this.ItemId.DataPropertyName = "ItemId";
            dataGridViewCellStyle5.Format = "N2";
            dataGridViewCellStyle5.NullValue = "0";
            this.ItemId.DefaultCellStyle = dataGridViewCellStyle5;
            this.ItemId.HeaderText = "商品编码";
            this.ItemId.MaxInputLength = 14;
            this.ItemId.Name = "ItemId";
            this.ItemId.ReadOnly = true;
            this.ItemId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ItemId.Width = 130;
            // 
            // ItemName
            // 
            this.ItemName.DataPropertyName = "ItemName";
            this.ItemName.HeaderText = "商品名称";
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            this.ItemName.Width = 320;
            // 
            // UnitName
            // 
            this.UnitName.HeaderText = "单位";
            this.UnitName.Name = "UnitName";
            this.UnitName.ReadOnly = true;
            this.UnitName.Width = 70;
            // 
            // BalanceQty
            // 
            this.BalanceQty.DataPropertyName = "BalanceQty";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "N0";
            dataGridViewCellStyle6.NullValue = "0";
            this.BalanceQty.DefaultCellStyle = dataGridViewCellStyle6;
            this.BalanceQty.HeaderText = "可寄存数量";
            this.BalanceQty.Name = "BalanceQty";
            this.BalanceQty.ReadOnly = true;
            this.BalanceQty.Width = 80;
            // 
            // DepositQty
            // 
            this.DepositQty.DataPropertyName = "DepositQty";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "N0";
            dataGridViewCellStyle7.NullValue = "0";
            this.DepositQty.DefaultCellStyle = dataGridViewCellStyle7;
            this.DepositQty.HeaderText = "寄存数量";
            this.DepositQty.Name = "DepositQty";
            this.DepositQty.Width = 70;
            // 
            // ActualPrice
            // 
            this.ActualPrice.DataPropertyName = "ActualPrice";
            this.ActualPrice.HeaderText = "ActualPrice";
            this.ActualPrice.Name = "ActualPrice";
            this.ActualPrice.ReadOnly = true;
            this.ActualPrice.Visible = false;
            // 
            // DActualQty
            // 
            this.DActualQty.HeaderText = "DActualQty";
            this.DActualQty.Name = "DActualQty";
            this.DActualQty.ReadOnly = true;
            this.DActualQty.Visible = false;
            // 
            // ServesItemFlag
            // 
            this.ServesItemFlag.HeaderText = "ServesItemFlag";
            this.ServesItemFlag.Name = "ServesItemFlag";
            this.ServesItemFlag.Visible = false;
            // 
            // DepositCContr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numKeyBoard1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.dgCon);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DepositCContr";
            this.Size = new System.Drawing.Size(677, 518);
            this.Load += new System.EventHandler(this.DepositCContr_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgCon)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.TextBox txtSheetId;
        private System.Windows.Forms.DataGridView dgCon;
        private BravoVo.UserControls.enterCon btn_SelectSheet;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label sheetIdBefore;
        private BravoVo.UserControls.ImageButton btn_search;
        private BravoVo.UserControls.KeyNum numKeyBoard1;
        private BravoVo.UserControls.enterCon enterCon1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitName;
        private System.Windows.Forms.DataGridViewTextBoxColumn BalanceQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn DepositQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActualPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn DActualQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn ServesItemFlag;
    }
}
