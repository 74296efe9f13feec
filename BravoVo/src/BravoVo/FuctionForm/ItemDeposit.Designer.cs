namespace BravoVo.FuctionForm
{
    partial class ItemDeposit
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgCon = new System.Windows.Forms.DataGridView();
            this.ItemId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RetailQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Qty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValuationFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btn_ok = new BravoVo.UserControls.enterCon();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.btn_uQty = new BravoVo.UserControls.enterCon();
            this.panCon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgCon)).BeginInit();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(37, 20);
            this.labtit.Text = "寄存";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.btn_uQty);
            this.panCon.Controls.Add(this.btn_ok);
            this.panCon.Controls.Add(this.btn_close);
            this.panCon.Controls.Add(this.panel6);
            this.panCon.Size = new System.Drawing.Size(720, 394);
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
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgCon.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgCon.ColumnHeadersHeight = 28;
            this.dgCon.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgCon.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ItemId,
            this.ItemName,
            this.RetailQty,
            this.Qty,
            this.ValuationFlag});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgCon.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgCon.GridColor = System.Drawing.Color.Silver;
            this.dgCon.Location = new System.Drawing.Point(0, 0);
            this.dgCon.Margin = new System.Windows.Forms.Padding(0);
            this.dgCon.MultiSelect = false;
            this.dgCon.Name = "dgCon";
            this.dgCon.ReadOnly = true;
            this.dgCon.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgCon.RowHeadersVisible = false;
            this.dgCon.RowTemplate.Height = 23;
            this.dgCon.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgCon.Size = new System.Drawing.Size(698, 293);
            this.dgCon.TabIndex = 0;
            // 
            // ItemId
            // 
            this.ItemId.DataPropertyName = "ItemId";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.ItemId.DefaultCellStyle = dataGridViewCellStyle3;
            this.ItemId.HeaderText = "商品编码";
            this.ItemId.Name = "ItemId";
            this.ItemId.ReadOnly = true;
            this.ItemId.Width = 120;
            // 
            // ItemName
            // 
            this.ItemName.DataPropertyName = "ItemName";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.ItemName.DefaultCellStyle = dataGridViewCellStyle4;
            this.ItemName.HeaderText = "商品名称";
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            this.ItemName.Width = 360;
            // 
            // RetailQty
            // 
            this.RetailQty.DataPropertyName = "RetailQty";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.RetailQty.DefaultCellStyle = dataGridViewCellStyle5;
            this.RetailQty.HeaderText = "销售数量";
            this.RetailQty.Name = "RetailQty";
            this.RetailQty.ReadOnly = true;
            // 
            // Qty
            // 
            this.Qty.DataPropertyName = "Qt";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.Qty.DefaultCellStyle = dataGridViewCellStyle6;
            this.Qty.HeaderText = "寄存数量";
            this.Qty.Name = "Qty";
            this.Qty.ReadOnly = true;
            // 
            // ValuationFlag
            // 
            this.ValuationFlag.DataPropertyName = "ValuationFlag";
            this.ValuationFlag.HeaderText = "记重方式";
            this.ValuationFlag.Name = "ValuationFlag";
            this.ValuationFlag.ReadOnly = true;
            this.ValuationFlag.Visible = false;
            // 
            // panel6
            // 
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.dgCon);
            this.panel6.Location = new System.Drawing.Point(10, 49);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(700, 295);
            this.panel6.TabIndex = 1;
            // 
            // btn_ok
            // 
            this.btn_ok.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_ok.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ok.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_ok.labColor = System.Drawing.Color.White;
            this.btn_ok.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ok.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ok.labStrText = "确定(Enter)";
            this.btn_ok.Location = new System.Drawing.Point(523, 351);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(90, 35);
            this.btn_ok.TabIndex = 81;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(619, 351);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(90, 35);
            this.btn_close.TabIndex = 80;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btn_uQty
            // 
            this.btn_uQty.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_uQty.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_uQty.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_uQty.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_uQty.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_uQty.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_uQty.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_uQty.labStrText = "修改数量(F1)";
            this.btn_uQty.Location = new System.Drawing.Point(612, 8);
            this.btn_uQty.Margin = new System.Windows.Forms.Padding(0);
            this.btn_uQty.Name = "btn_uQty";
            this.btn_uQty.Size = new System.Drawing.Size(98, 35);
            this.btn_uQty.TabIndex = 82;
            this.btn_uQty.Click += new System.EventHandler(this.btn_uQty_Click);
            // 
            // ItemDeposit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(722, 425);
            this.Name = "ItemDeposit";
            this.Text = "Nfcun";
            this.Load += new System.EventHandler(this.ItemDeposit_Load);
            this.panCon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgCon)).EndInit();
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgCon;
        private System.Windows.Forms.Panel panel6;
        private UserControls.enterCon btn_ok;
        private UserControls.enterCon btn_close;
        private UserControls.enterCon btn_uQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn RetailQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn Qty;
        private System.Windows.Forms.DataGridViewTextBoxColumn ValuationFlag;
    }
}
