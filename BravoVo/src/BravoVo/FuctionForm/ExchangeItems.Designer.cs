namespace BravoVo.FuctionForm
{
    partial class ExchangeItems
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExchangeItems));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.btn_ok = new BravoVo.UserControls.enterCon();
            this.btn_UpdateNum = new BravoVo.UserControls.enterCon();
            this.btn_UpdatePrice = new BravoVo.UserControls.enterCon();
            this.imageButton1 = new BravoVo.UserControls.enterCon();
            this.btn_selectItem = new BravoVo.UserControls.enterCon();
            this.dgvReturnItem = new System.Windows.Forms.DataGridView();
            this.holdNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vipIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.amountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.businessDateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btn_deleteItem = new BravoVo.UserControls.enterCon();
            this.ItemId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActualQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActualPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemSum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.promotionsheet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AllPromotionSheet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitFactor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsItemBarcodeUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Integral = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VoucherSequence = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AssistantId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panCon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvReturnItem)).BeginInit();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(37, 20);
            this.labtit.Text = "换货";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.btn_deleteItem);
            this.panCon.Controls.Add(this.btn_ok);
            this.panCon.Controls.Add(this.btn_close);
            this.panCon.Size = new System.Drawing.Size(764, 302);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(18, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(126, 19);
            this.label1.TabIndex = 65;
            this.label1.Text = "请选择需要退货商品";
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = global::BravoVo.Properties.Resources.btnwhite;
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.IsActive = 0;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(543, 259);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(90, 35);
            this.btn_close.TabIndex = 78;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.BackgroundImage = global::BravoVo.Properties.Resources.btnBlue;
            this.btn_ok.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ok.defaultBackImage = global::BravoVo.Properties.Resources.btnBlue;
            this.btn_ok.IsActive = 0;
            this.btn_ok.labColor = System.Drawing.Color.White;
            this.btn_ok.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ok.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ok.labStrText = "确定(Enter)";
            this.btn_ok.Location = new System.Drawing.Point(653, 259);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(90, 35);
            this.btn_ok.TabIndex = 79;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_UpdateNum
            // 
            this.btn_UpdateNum.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_UpdateNum.BackgroundImage")));
            this.btn_UpdateNum.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_UpdateNum.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_UpdateNum.defaultBackImage")));
            this.btn_UpdateNum.IsActive = 0;
            this.btn_UpdateNum.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_UpdateNum.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_UpdateNum.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_UpdateNum.labStrText = "改数量(F1)";
            this.btn_UpdateNum.Location = new System.Drawing.Point(278, 38);
            this.btn_UpdateNum.Margin = new System.Windows.Forms.Padding(0);
            this.btn_UpdateNum.Name = "btn_UpdateNum";
            this.btn_UpdateNum.Size = new System.Drawing.Size(90, 35);
            this.btn_UpdateNum.TabIndex = 80;
            this.btn_UpdateNum.Click += new System.EventHandler(this.btn_UpdateNum_Click);
            // 
            // btn_UpdatePrice
            // 
            this.btn_UpdatePrice.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_UpdatePrice.BackgroundImage")));
            this.btn_UpdatePrice.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_UpdatePrice.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_UpdatePrice.defaultBackImage")));
            this.btn_UpdatePrice.IsActive = 0;
            this.btn_UpdatePrice.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_UpdatePrice.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_UpdatePrice.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_UpdatePrice.labStrText = "改价格(F2)";
            this.btn_UpdatePrice.Location = new System.Drawing.Point(374, 38);
            this.btn_UpdatePrice.Margin = new System.Windows.Forms.Padding(0);
            this.btn_UpdatePrice.Name = "btn_UpdatePrice";
            this.btn_UpdatePrice.Size = new System.Drawing.Size(90, 35);
            this.btn_UpdatePrice.TabIndex = 81;
            this.btn_UpdatePrice.Click += new System.EventHandler(this.btn_UpdatePrice_Click);
            // 
            // imageButton1
            // 
            this.imageButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("imageButton1.BackgroundImage")));
            this.imageButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imageButton1.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("imageButton1.defaultBackImage")));
            this.imageButton1.IsActive = 0;
            this.imageButton1.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.imageButton1.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.imageButton1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.imageButton1.labStrText = "按单换货(F3)";
            this.imageButton1.Location = new System.Drawing.Point(469, 38);
            this.imageButton1.Margin = new System.Windows.Forms.Padding(0);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Size = new System.Drawing.Size(90, 35);
            this.imageButton1.TabIndex = 82;
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);
            // 
            // btn_selectItem
            // 
            this.btn_selectItem.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_selectItem.BackgroundImage")));
            this.btn_selectItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_selectItem.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_selectItem.defaultBackImage")));
            this.btn_selectItem.IsActive = 0;
            this.btn_selectItem.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_selectItem.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_selectItem.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_selectItem.labStrText = "选择商品(F4)";
            this.btn_selectItem.Location = new System.Drawing.Point(565, 38);
            this.btn_selectItem.Margin = new System.Windows.Forms.Padding(0);
            this.btn_selectItem.Name = "btn_selectItem";
            this.btn_selectItem.Size = new System.Drawing.Size(90, 35);
            this.btn_selectItem.TabIndex = 83;
            this.btn_selectItem.Click += new System.EventHandler(this.btn_selectItem_Click);
            // 
            // dgvReturnItem
            // 
            this.dgvReturnItem.AllowUserToAddRows = false;
            this.dgvReturnItem.AllowUserToDeleteRows = false;
            this.dgvReturnItem.AllowUserToResizeRows = false;
            this.dgvReturnItem.BackgroundColor = System.Drawing.Color.White;
            this.dgvReturnItem.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvReturnItem.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvReturnItem.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvReturnItem.ColumnHeadersHeight = 28;
            this.dgvReturnItem.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvReturnItem.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ItemId,
            this.ItemName,
            this.Barcode,
            this.ActualQty,
            this.ActualPrice,
            this.ItemSum,
            this.MaxNum,
            this.promotionsheet,
            this.AllPromotionSheet,
            this.UnitFactor,
            this.IsItemBarcodeUnit,
            this.Integral,
            this.VoucherSequence,
            this.AssistantId});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvReturnItem.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvReturnItem.GridColor = System.Drawing.Color.Silver;
            this.dgvReturnItem.Location = new System.Drawing.Point(22, 81);
            this.dgvReturnItem.MultiSelect = false;
            this.dgvReturnItem.Name = "dgvReturnItem";
            this.dgvReturnItem.ReadOnly = true;
            this.dgvReturnItem.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvReturnItem.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvReturnItem.RowHeadersVisible = false;
            this.dgvReturnItem.RowHeadersWidth = 25;
            this.dgvReturnItem.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.dgvReturnItem.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvReturnItem.RowTemplate.Height = 28;
            this.dgvReturnItem.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvReturnItem.Size = new System.Drawing.Size(731, 199);
            this.dgvReturnItem.TabIndex = 175;
            // 
            // holdNoDataGridViewTextBoxColumn
            // 
            this.holdNoDataGridViewTextBoxColumn.DataPropertyName = "Id";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.holdNoDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.holdNoDataGridViewTextBoxColumn.HeaderText = "挂单号";
            this.holdNoDataGridViewTextBoxColumn.Name = "holdNoDataGridViewTextBoxColumn";
            this.holdNoDataGridViewTextBoxColumn.ReadOnly = true;
            this.holdNoDataGridViewTextBoxColumn.Width = 120;
            // 
            // vipIdDataGridViewTextBoxColumn
            // 
            this.vipIdDataGridViewTextBoxColumn.DataPropertyName = "VipId";
            this.vipIdDataGridViewTextBoxColumn.HeaderText = "会员卡号";
            this.vipIdDataGridViewTextBoxColumn.Name = "vipIdDataGridViewTextBoxColumn";
            this.vipIdDataGridViewTextBoxColumn.ReadOnly = true;
            this.vipIdDataGridViewTextBoxColumn.Width = 250;
            // 
            // amountDataGridViewTextBoxColumn
            // 
            this.amountDataGridViewTextBoxColumn.DataPropertyName = "Amount";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "N2";
            dataGridViewCellStyle6.NullValue = "0";
            this.amountDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle6;
            this.amountDataGridViewTextBoxColumn.HeaderText = "单据金额";
            this.amountDataGridViewTextBoxColumn.Name = "amountDataGridViewTextBoxColumn";
            this.amountDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // businessDateDataGridViewTextBoxColumn
            // 
            this.businessDateDataGridViewTextBoxColumn.DataPropertyName = "OperDate";
            this.businessDateDataGridViewTextBoxColumn.HeaderText = "挂单时间";
            this.businessDateDataGridViewTextBoxColumn.Name = "businessDateDataGridViewTextBoxColumn";
            this.businessDateDataGridViewTextBoxColumn.ReadOnly = true;
            this.businessDateDataGridViewTextBoxColumn.Width = 220;
            // 
            // btn_deleteItem
            // 
            this.btn_deleteItem.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_deleteItem.BackgroundImage")));
            this.btn_deleteItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_deleteItem.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_deleteItem.defaultBackImage")));
            this.btn_deleteItem.IsActive = 0;
            this.btn_deleteItem.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_deleteItem.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_deleteItem.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_deleteItem.labStrText = "删除商品(F5)";
            this.btn_deleteItem.Location = new System.Drawing.Point(660, 8);
            this.btn_deleteItem.Margin = new System.Windows.Forms.Padding(0);
            this.btn_deleteItem.Name = "btn_deleteItem";
            this.btn_deleteItem.Size = new System.Drawing.Size(90, 35);
            this.btn_deleteItem.TabIndex = 176;
            this.btn_deleteItem.Click += new System.EventHandler(this.btn_deleteItem_Click);
            // 
            // ItemId
            // 
            this.ItemId.DataPropertyName = "Id";
            this.ItemId.HeaderText = "商品编码";
            this.ItemId.Name = "ItemId";
            this.ItemId.ReadOnly = true;
            this.ItemId.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ItemId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ItemId.Width = 120;
            // 
            // ItemName
            // 
            this.ItemName.DataPropertyName = "Name";
            this.ItemName.HeaderText = "商品名称";
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            this.ItemName.Width = 200;
            // 
            // Barcode
            // 
            this.Barcode.DataPropertyName = "Barcode";
            this.Barcode.HeaderText = "国际条码";
            this.Barcode.Name = "Barcode";
            this.Barcode.ReadOnly = true;
            this.Barcode.Width = 150;
            // 
            // ActualQty
            // 
            this.ActualQty.DataPropertyName = "ActualQty";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ActualQty.DefaultCellStyle = dataGridViewCellStyle7;
            this.ActualQty.HeaderText = "数量";
            this.ActualQty.Name = "ActualQty";
            this.ActualQty.ReadOnly = true;
            this.ActualQty.Width = 80;
            // 
            // ActualPrice
            // 
            this.ActualPrice.DataPropertyName = "ActualPrice";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ActualPrice.DefaultCellStyle = dataGridViewCellStyle8;
            this.ActualPrice.HeaderText = "售价";
            this.ActualPrice.Name = "ActualPrice";
            this.ActualPrice.ReadOnly = true;
            this.ActualPrice.Width = 80;
            // 
            // ItemSum
            // 
            this.ItemSum.DataPropertyName = "ItemSum";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ItemSum.DefaultCellStyle = dataGridViewCellStyle9;
            this.ItemSum.HeaderText = "小计";
            this.ItemSum.Name = "ItemSum";
            this.ItemSum.ReadOnly = true;
            // 
            // MaxNum
            // 
            this.MaxNum.DataPropertyName = "MaxNum";
            this.MaxNum.HeaderText = "最大退货数量";
            this.MaxNum.Name = "MaxNum";
            this.MaxNum.ReadOnly = true;
            this.MaxNum.Visible = false;
            // 
            // promotionsheet
            // 
            this.promotionsheet.DataPropertyName = "promotionsheet";
            this.promotionsheet.HeaderText = "促销单号";
            this.promotionsheet.Name = "promotionsheet";
            this.promotionsheet.ReadOnly = true;
            this.promotionsheet.Visible = false;
            this.promotionsheet.Width = 220;
            // 
            // AllPromotionSheet
            // 
            this.AllPromotionSheet.DataPropertyName = "AllPromotionSheet";
            this.AllPromotionSheet.HeaderText = "所有促销单号";
            this.AllPromotionSheet.Name = "AllPromotionSheet";
            this.AllPromotionSheet.ReadOnly = true;
            this.AllPromotionSheet.Visible = false;
            // 
            // UnitFactor
            // 
            this.UnitFactor.HeaderText = "包装因子";
            this.UnitFactor.Name = "UnitFactor";
            this.UnitFactor.ReadOnly = true;
            this.UnitFactor.Visible = false;
            // 
            // IsItemBarcodeUnit
            // 
            this.IsItemBarcodeUnit.HeaderText = "IsItemBarcodeUnit";
            this.IsItemBarcodeUnit.Name = "IsItemBarcodeUnit";
            this.IsItemBarcodeUnit.ReadOnly = true;
            this.IsItemBarcodeUnit.Visible = false;
            // 
            // Integral
            // 
            this.Integral.HeaderText = "Integral";
            this.Integral.Name = "Integral";
            this.Integral.ReadOnly = true;
            this.Integral.Visible = false;
            // 
            // VoucherSequence
            // 
            this.VoucherSequence.DataPropertyName = "VoucherSequence";
            this.VoucherSequence.HeaderText = "VoucherSequence";
            this.VoucherSequence.Name = "VoucherSequence";
            this.VoucherSequence.ReadOnly = true;
            this.VoucherSequence.Visible = false;
            // 
            // AssistantId
            // 
            this.AssistantId.DataPropertyName = "AssistantId";
            this.AssistantId.HeaderText = "营业员编码";
            this.AssistantId.Name = "AssistantId";
            this.AssistantId.ReadOnly = true;
            this.AssistantId.Visible = false;
            // 
            // ExchangeItems
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(766, 333);
            this.Controls.Add(this.dgvReturnItem);
            this.Controls.Add(this.btn_selectItem);
            this.Controls.Add(this.imageButton1);
            this.Controls.Add(this.btn_UpdatePrice);
            this.Controls.Add(this.btn_UpdateNum);
            this.Controls.Add(this.label1);
            this.Name = "ExchangeItems";
            this.Text = "换货";
            this.Load += new System.EventHandler(this.ExchangeItems_Load);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.btn_UpdateNum, 0);
            this.Controls.SetChildIndex(this.btn_UpdatePrice, 0);
            this.Controls.SetChildIndex(this.imageButton1, 0);
            this.Controls.SetChildIndex(this.btn_selectItem, 0);
            this.Controls.SetChildIndex(this.dgvReturnItem, 0);
            this.panCon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvReturnItem)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private BravoVo.UserControls.enterCon btn_close;
        private BravoVo.UserControls.enterCon btn_ok;
        private BravoVo.UserControls.enterCon btn_UpdateNum;
        private BravoVo.UserControls.enterCon btn_UpdatePrice;
        private BravoVo.UserControls.enterCon imageButton1;
        private BravoVo.UserControls.enterCon btn_selectItem;
        private System.Windows.Forms.DataGridView dgvReturnItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn holdNoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn vipIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn amountDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn businessDateDataGridViewTextBoxColumn;
        private BravoVo.UserControls.enterCon btn_deleteItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActualQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActualPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemSum;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaxNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn promotionsheet;
        private System.Windows.Forms.DataGridViewTextBoxColumn AllPromotionSheet;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitFactor;
        private System.Windows.Forms.DataGridViewTextBoxColumn IsItemBarcodeUnit;
        private System.Windows.Forms.DataGridViewTextBoxColumn Integral;
        private System.Windows.Forms.DataGridViewTextBoxColumn VoucherSequence;
        private System.Windows.Forms.DataGridViewTextBoxColumn AssistantId;
    }
}
