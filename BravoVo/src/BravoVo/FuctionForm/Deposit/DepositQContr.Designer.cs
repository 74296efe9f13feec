namespace BravoVo.FuctionForm.Deposit
{
    partial class DepositQContr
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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DepositQContr));
            this.dgCon = new System.Windows.Forms.DataGridView();
            this.ItemId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Operdate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DepositQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Qty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FlowId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StockFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_search = new BravoVo.UserControls.ImageButton();
            this.enterCon1 = new BravoVo.UserControls.enterCon();
            this.label1 = new System.Windows.Forms.Label();
            this.readCardContr1 = new BravoVo.UserControls.ReadCardContr();
            this.numKeyBoard1 = new BravoVo.UserControls.KeyNum();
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
            this.Operdate,
            this.DepositQty,
            this.Qty,
            this.FlowId,
            this.StockFlag});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(219, 238, 255);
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
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(219, 238, 255);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgCon.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgCon.RowHeadersVisible = false;
            this.dgCon.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToFirstHeader;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.dgCon.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgCon.RowTemplate.Height = 35;
            this.dgCon.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgCon.Size = new System.Drawing.Size(677, 458);
            this.dgCon.TabIndex = 172;
            this.dgCon.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgCon_CellValueChanged);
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
            this.ItemName.Width = 220;
            // 
            // UnitName
            // 
            this.UnitName.DataPropertyName = "UnitName";
            this.UnitName.HeaderText = "单位";
            this.UnitName.Name = "UnitName";
            this.UnitName.ReadOnly = true;
            this.UnitName.Width = 50;
            // 
            // Operdate
            // 
            this.Operdate.DataPropertyName = "Operdate";
            this.Operdate.HeaderText = "寄存时间";
            this.Operdate.Name = "Operdate";
            this.Operdate.ReadOnly = true;
            this.Operdate.Width = 120;
            // 
            // DepositQty
            // 
            this.DepositQty.DataPropertyName = "DepositQty";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "N0";
            dataGridViewCellStyle6.NullValue = "0";
            this.DepositQty.DefaultCellStyle = dataGridViewCellStyle6;
            this.DepositQty.HeaderText = "寄存数量";
            this.DepositQty.Name = "DepositQty";
            this.DepositQty.ReadOnly = true;
            this.DepositQty.Width = 70;
            // 
            // Qty
            // 
            this.Qty.DataPropertyName = "Qty";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "N0";
            dataGridViewCellStyle7.NullValue = "0";
            this.Qty.DefaultCellStyle = dataGridViewCellStyle7;
            this.Qty.HeaderText = "领取数量";
            this.Qty.Name = "Qty";
            this.Qty.Width = 70;
            // 
            // FlowId
            // 
            this.FlowId.DataPropertyName = "FlowId";
            this.FlowId.HeaderText = "FlowId";
            this.FlowId.Name = "FlowId";
            this.FlowId.ReadOnly = true;
            this.FlowId.Visible = false;
            // 
            // StockFlag
            // 
            this.StockFlag.DataPropertyName = "StockFlag";
            this.StockFlag.HeaderText = "StockFlag";
            this.StockFlag.Name = "StockFlag";
            this.StockFlag.ReadOnly = true;
            this.StockFlag.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btn_search);
            this.panel1.Controls.Add(this.enterCon1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.readCardContr1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(677, 60);
            this.panel1.TabIndex = 0;
            // 
            // btn_search
            // 
            this.btn_search.BackColor = System.Drawing.Color.Transparent;
            this.btn_search.Content = "查询(Enter)";
            this.btn_search.DefaultBgImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_search.ForeColor = System.Drawing.Color.White;
            this.btn_search.Location = new System.Drawing.Point(394, 15);
            this.btn_search.Margin = new System.Windows.Forms.Padding(0);
            this.btn_search.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MoueseHoverBgImage")));
            this.btn_search.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_search.MouseClickImage")));
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(95, 35);
            this.btn_search.TabIndex = 156;
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // enterCon1
            // 
            this.enterCon1.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterCon1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterCon1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.enterCon1.labColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.enterCon1.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.labStrText = "修改数量Q";
            this.enterCon1.Location = new System.Drawing.Point(497, 14);
            this.enterCon1.Margin = new System.Windows.Forms.Padding(0);
            this.enterCon1.Name = "enterCon1";
            this.enterCon1.Size = new System.Drawing.Size(80, 36);
            this.enterCon1.TabIndex = 88;
            this.enterCon1.Click += new System.EventHandler(this.enterCon1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(7, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 21);
            this.label1.TabIndex = 90;
            this.label1.Text = "会员：";
            // 
            // readCardContr1
            // 
            this.readCardContr1.Location = new System.Drawing.Point(65, 13);
            this.readCardContr1.Margin = new System.Windows.Forms.Padding(0);
            this.readCardContr1.Name = "readCardContr1";
            this.readCardContr1.Size = new System.Drawing.Size(324, 40);
            this.readCardContr1.TabIndex = 88;
            this.readCardContr1.readIced += new System.EventHandler(this.readCardContr1_readIced);
            // 
            // numKeyBoard1
            // 
            this.numKeyBoard1.BackColor = System.Drawing.Color.White;
            this.numKeyBoard1.BtnBackColor = System.Drawing.Color.FromArgb(207, 214, 226);
            this.numKeyBoard1.BtnForeColor = System.Drawing.Color.Black;
            this.numKeyBoard1.Location = new System.Drawing.Point(68, 52);
            this.numKeyBoard1.Margin = new System.Windows.Forms.Padding(0);
            this.numKeyBoard1.Name = "numKeyBoard1";
            this.numKeyBoard1.Size = new System.Drawing.Size(272, 224);
            this.numKeyBoard1.TabIndex = 175;
            // 
            // DepositQContr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numKeyBoard1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.dgCon);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DepositQContr";
            this.Size = new System.Drawing.Size(677, 518);
            this.Load += new System.EventHandler(this.DepositQContr_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgCon)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgCon;
        private System.Windows.Forms.Panel panel1;
        public BravoVo.UserControls.ReadCardContr readCardContr1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Operdate;
        private System.Windows.Forms.DataGridViewTextBoxColumn DepositQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn Qty;
        private System.Windows.Forms.DataGridViewTextBoxColumn FlowId;
        private System.Windows.Forms.DataGridViewTextBoxColumn StockFlag;
        private BravoVo.UserControls.enterCon enterCon1;
        private BravoVo.UserControls.ImageButton btn_search;
        private BravoVo.UserControls.KeyNum numKeyBoard1;
    }
}
