namespace BravoVo.FuctionForm.Deposit
{
    partial class ItemComplexColSize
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

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.peBody = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.peRight = new System.Windows.Forms.Panel();
            this.dgvSize = new System.Windows.Forms.DataGridView();
            this.SizeId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SizeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.peLeft = new System.Windows.Forms.Panel();
            this.dgvColor = new System.Windows.Forms.DataGridView();
            this.ColorId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColorName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lbStockQty = new System.Windows.Forms.Label();
            this.lbColSize = new System.Windows.Forms.Label();
            this.lbColorSizeName = new System.Windows.Forms.Label();
            this.lbItemId = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.peBody.SuspendLayout();
            this.panel1.SuspendLayout();
            this.peRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSize)).BeginInit();
            this.peLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvColor)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // peBody
            // 
            this.peBody.BackColor = System.Drawing.Color.Transparent;
            this.peBody.Controls.Add(this.panel1);
            this.peBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.peBody.Location = new System.Drawing.Point(0, 0);
            this.peBody.Name = "peBody";
            this.peBody.Size = new System.Drawing.Size(599, 420);
            this.peBody.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.peRight);
            this.panel1.Controls.Add(this.peLeft);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(10);
            this.panel1.Size = new System.Drawing.Size(599, 420);
            this.panel1.TabIndex = 77;
            // 
            // peRight
            // 
            this.peRight.Controls.Add(this.dgvSize);
            this.peRight.Location = new System.Drawing.Point(325, 13);
            this.peRight.Name = "peRight";
            this.peRight.Padding = new System.Windows.Forms.Padding(5);
            this.peRight.Size = new System.Drawing.Size(253, 280);
            this.peRight.TabIndex = 2;
            // 
            // dgvSize
            // 
            this.dgvSize.AllowUserToAddRows = false;
            this.dgvSize.AllowUserToDeleteRows = false;
            this.dgvSize.AllowUserToResizeRows = false;
            this.dgvSize.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSize.BackgroundColor = System.Drawing.Color.White;
            this.dgvSize.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvSize.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSize.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SizeId,
            this.SizeName});
            this.dgvSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSize.Location = new System.Drawing.Point(5, 5);
            this.dgvSize.MultiSelect = false;
            this.dgvSize.Name = "dgvSize";
            this.dgvSize.ReadOnly = true;
            this.dgvSize.RowHeadersVisible = false;
            this.dgvSize.RowTemplate.Height = 23;
            this.dgvSize.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSize.Size = new System.Drawing.Size(243, 270);
            this.dgvSize.TabIndex = 0;
            this.dgvSize.SelectionChanged += new System.EventHandler(this.dgvColSize_SelectionChanged);
            this.dgvSize.Click += new System.EventHandler(this.DataGridViewClick);
            // 
            // SizeId
            // 
            this.SizeId.HeaderText = "尺码编码";
            this.SizeId.Name = "SizeId";
            this.SizeId.ReadOnly = true;
            // 
            // SizeName
            // 
            this.SizeName.HeaderText = "尺码名称";
            this.SizeName.Name = "SizeName";
            this.SizeName.ReadOnly = true;
            // 
            // peLeft
            // 
            this.peLeft.BackColor = System.Drawing.SystemColors.Control;
            this.peLeft.Controls.Add(this.dgvColor);
            this.peLeft.Location = new System.Drawing.Point(19, 13);
            this.peLeft.Name = "peLeft";
            this.peLeft.Padding = new System.Windows.Forms.Padding(5);
            this.peLeft.Size = new System.Drawing.Size(253, 280);
            this.peLeft.TabIndex = 1;
            // 
            // dgvColor
            // 
            this.dgvColor.AllowUserToAddRows = false;
            this.dgvColor.AllowUserToDeleteRows = false;
            this.dgvColor.AllowUserToResizeRows = false;
            this.dgvColor.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvColor.BackgroundColor = System.Drawing.Color.White;
            this.dgvColor.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvColor.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvColor.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColorId,
            this.ColorName});
            this.dgvColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvColor.Location = new System.Drawing.Point(5, 5);
            this.dgvColor.MultiSelect = false;
            this.dgvColor.Name = "dgvColor";
            this.dgvColor.ReadOnly = true;
            this.dgvColor.RowHeadersVisible = false;
            this.dgvColor.RowTemplate.Height = 23;
            this.dgvColor.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvColor.Size = new System.Drawing.Size(243, 270);
            this.dgvColor.TabIndex = 0;
            this.dgvColor.SelectionChanged += new System.EventHandler(this.dgvColSize_SelectionChanged);
            this.dgvColor.Click += new System.EventHandler(this.DataGridViewClick);
            // 
            // ColorId
            // 
            this.ColorId.HeaderText = "颜色编码";
            this.ColorId.Name = "ColorId";
            this.ColorId.ReadOnly = true;
            // 
            // ColorName
            // 
            this.ColorName.HeaderText = "颜色名称";
            this.ColorName.Name = "ColorName";
            this.ColorName.ReadOnly = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lbStockQty);
            this.panel2.Controls.Add(this.lbColSize);
            this.panel2.Controls.Add(this.lbColorSizeName);
            this.panel2.Controls.Add(this.lbItemId);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(10, 320);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(579, 90);
            this.panel2.TabIndex = 0;
            // 
            // lbStockQty
            // 
            this.lbStockQty.AutoSize = true;
            this.lbStockQty.Location = new System.Drawing.Point(7, 52);
            this.lbStockQty.Name = "lbStockQty";
            this.lbStockQty.Size = new System.Drawing.Size(59, 12);
            this.lbStockQty.TabIndex = 3;
            this.lbStockQty.Text = "库存数量:";
            // 
            // lbColSize
            // 
            this.lbColSize.AutoSize = true;
            this.lbColSize.Location = new System.Drawing.Point(7, 73);
            this.lbColSize.Name = "lbColSize";
            this.lbColSize.Size = new System.Drawing.Size(107, 12);
            this.lbColSize.TabIndex = 2;
            this.lbColSize.Text = "当前选中色码编码:";
            // 
            // lbColorSizeName
            // 
            this.lbColorSizeName.AutoSize = true;
            this.lbColorSizeName.Location = new System.Drawing.Point(7, 31);
            this.lbColorSizeName.Name = "lbColorSizeName";
            this.lbColorSizeName.Size = new System.Drawing.Size(125, 12);
            this.lbColorSizeName.TabIndex = 1;
            this.lbColorSizeName.Text = "商品名称+(颜色尺码):";
            // 
            // lbItemId
            // 
            this.lbItemId.AutoSize = true;
            this.lbItemId.Location = new System.Drawing.Point(7, 11);
            this.lbItemId.Name = "lbItemId";
            this.lbItemId.Size = new System.Drawing.Size(59, 12);
            this.lbItemId.TabIndex = 0;
            this.lbItemId.Text = "商品编号:";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "尺码编码";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 121;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "尺码名称";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 121;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "颜色编码";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Width = 121;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "颜色名称";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Width = 121;
            // 
            // ItemComplexColSize
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.peBody);
            this.Name = "ItemComplexColSize";
            this.Size = new System.Drawing.Size(599, 420);
            this.Load += new System.EventHandler(this.ItemComplexColSize_Load);
            this.peBody.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.peRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSize)).EndInit();
            this.peLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvColor)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel peBody;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel peRight;
        private System.Windows.Forms.DataGridView dgvSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn SizeId;
        private System.Windows.Forms.DataGridViewTextBoxColumn SizeName;
        private System.Windows.Forms.Panel peLeft;
        private System.Windows.Forms.DataGridView dgvColor;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColorId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColorName;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lbColSize;
        private System.Windows.Forms.Label lbColorSizeName;
        private System.Windows.Forms.Label lbItemId;
        private System.Windows.Forms.Label lbStockQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
    }
}
