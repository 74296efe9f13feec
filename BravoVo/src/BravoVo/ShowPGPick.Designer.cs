namespace BravoVo
{
    partial class ShowPGPick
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowPGPick));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.OnOk = new System.Windows.Forms.DataGridViewImageColumn();
            this.Promotionsheet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ThresholdQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReferReatailPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PromotionPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UserQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsItemBarcodeUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OverAlllimitQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActualQty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.btn_ok = new BravoVo.UserControls.ImageButton();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.label1 = new System.Windows.Forms.Label();
            this.lb_PresentNum = new System.Windows.Forms.Label();
            this.lb_PresentTitle = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeight = 28;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.OnOk,
            this.Promotionsheet,
            this.ItemId,
            this.Barcode,
            this.ItemName,
            this.ThresholdQty,
            this.UnitName,
            this.ReferReatailPrice,
            this.PromotionPrice,
            this.UserQty,
            this.IsItemBarcodeUnit,
            this.OverAlllimitQty,
            this.ActualQty});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(219, 238, 255);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.GridColor = System.Drawing.Color.Silver;
            this.dataGridView1.Location = new System.Drawing.Point(12, 40);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(219, 238, 255);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidth = 25;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView1.RowTemplate.Height = 28;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(745, 225);
            this.dataGridView1.TabIndex = 170;
            this.dataGridView1.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClick);
            // 
            // OnOk
            // 
            this.OnOk.HeaderText = "选择";
            this.OnOk.Image = BravoVo.Properties.Resources._checked;
            this.OnOk.Name = "OnOk";
            this.OnOk.Width = 60;
            // 
            // Promotionsheet
            // 
            this.Promotionsheet.DataPropertyName = "Promotionsheet";
            this.Promotionsheet.HeaderText = "促销单号";
            this.Promotionsheet.Name = "Promotionsheet";
            this.Promotionsheet.Width = 130;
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
            this.ItemId.Width = 110;
            // 
            // Barcode
            // 
            this.Barcode.DataPropertyName = "Barcode";
            this.Barcode.HeaderText = "国际条码";
            this.Barcode.Name = "Barcode";
            this.Barcode.ReadOnly = true;
            this.Barcode.Width = 90;
            // 
            // ItemName
            // 
            this.ItemName.DataPropertyName = "ItemName";
            this.ItemName.HeaderText = "商品名称";
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            this.ItemName.Width = 130;
            // 
            // ThresholdQty
            // 
            this.ThresholdQty.DataPropertyName = "ThresholdQty";
            this.ThresholdQty.HeaderText = "数量";
            this.ThresholdQty.Name = "ThresholdQty";
            this.ThresholdQty.Width = 70;
            // 
            // UnitName
            // 
            this.UnitName.DataPropertyName = "UnitName";
            this.UnitName.HeaderText = "单位";
            this.UnitName.Name = "UnitName";
            this.UnitName.ReadOnly = true;
            this.UnitName.Width = 70;
            // 
            // ReferReatailPrice
            // 
            this.ReferReatailPrice.DataPropertyName = "ReferReatailPrice";
            this.ReferReatailPrice.HeaderText = "零售价";
            this.ReferReatailPrice.Name = "ReferReatailPrice";
            this.ReferReatailPrice.ReadOnly = true;
            // 
            // PromotionPrice
            // 
            this.PromotionPrice.DataPropertyName = "PromotionPrice";
            this.PromotionPrice.HeaderText = "特价";
            this.PromotionPrice.Name = "PromotionPrice";
            this.PromotionPrice.ReadOnly = true;
            this.PromotionPrice.Width = 80;
            // 
            // UserQty
            // 
            this.UserQty.DataPropertyName = "UserQty";
            this.UserQty.HeaderText = "UserQty";
            this.UserQty.Name = "UserQty";
            this.UserQty.ReadOnly = true;
            this.UserQty.Visible = false;
            this.UserQty.Width = 80;
            // 
            // IsItemBarcodeUnit
            // 
            this.IsItemBarcodeUnit.DataPropertyName = "IsItemBarcodeUnit";
            this.IsItemBarcodeUnit.HeaderText = "是否大包装";
            this.IsItemBarcodeUnit.Name = "IsItemBarcodeUnit";
            this.IsItemBarcodeUnit.Visible = false;
            // 
            // OverAlllimitQty
            // 
            this.OverAlllimitQty.DataPropertyName = "OverAlllimitQty";
            this.OverAlllimitQty.HeaderText = "OverAlllimitQty";
            this.OverAlllimitQty.Name = "OverAlllimitQty";
            this.OverAlllimitQty.Visible = false;
            // 
            // ActualQty
            // 
            this.ActualQty.DataPropertyName = "ActualQty";
            this.ActualQty.HeaderText = "ActualQty";
            this.ActualQty.Name = "ActualQty";
            this.ActualQty.Visible = false;
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = BravoVo.Properties.Resources.btnwhite;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = BravoVo.Properties.Resources.btnwhite;
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.IsActive = 0;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(656, 273);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 37);
            this.btn_close.TabIndex = 169;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.BackColor = System.Drawing.Color.Transparent;
            this.btn_ok.Content = "确定(Enter)";
            this.btn_ok.DefaultBgImage = BravoVo.Properties.Resources.btnBlue;
            this.btn_ok.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ok.ForeColor = System.Drawing.Color.White;
            this.btn_ok.Location = new System.Drawing.Point(545, 273);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MoueseHoverBgImage")));
            this.btn_ok.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MouseClickImage")));
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(100, 37);
            this.btn_ok.TabIndex = 168;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "选择赠品";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(769, 316);
            this.pageBorder1.TabIndex = 81;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(97, 116, 140);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 285);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 171;
            this.label1.Text = "F1：勾选商品";
            // 
            // lb_PresentNum
            // 
            this.lb_PresentNum.AutoSize = true;
            this.lb_PresentNum.BackColor = System.Drawing.Color.White;
            this.lb_PresentNum.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Bold);
            this.lb_PresentNum.ForeColor = System.Drawing.Color.Red;
            this.lb_PresentNum.Location = new System.Drawing.Point(200, 280);
            this.lb_PresentNum.Margin = new System.Windows.Forms.Padding(0);
            this.lb_PresentNum.Name = "lb_PresentNum";
            this.lb_PresentNum.Size = new System.Drawing.Size(33, 19);
            this.lb_PresentNum.TabIndex = 173;
            this.lb_PresentNum.Text = "2种";
            this.lb_PresentNum.Visible = false;
            // 
            // lb_PresentTitle
            // 
            this.lb_PresentTitle.AutoSize = true;
            this.lb_PresentTitle.BackColor = System.Drawing.Color.White;
            this.lb_PresentTitle.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.lb_PresentTitle.Location = new System.Drawing.Point(131, 279);
            this.lb_PresentTitle.Margin = new System.Windows.Forms.Padding(0);
            this.lb_PresentTitle.Name = "lb_PresentTitle";
            this.lb_PresentTitle.Size = new System.Drawing.Size(69, 20);
            this.lb_PresentTitle.TabIndex = 172;
            this.lb_PresentTitle.Text = "赠品全送";
            this.lb_PresentTitle.Visible = false;
            // 
            // ShowPGPick
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(242, 249, 255);
            this.ClientSize = new System.Drawing.Size(769, 316);
            this.Controls.Add(this.lb_PresentNum);
            this.Controls.Add(this.lb_PresentTitle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btn_close);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowPGPick";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择赠品";
            this.Load += new System.EventHandler(this.ShowPGPick_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private BravoVo.UserControls.enterCon btn_close;
        private BravoVo.UserControls.ImageButton btn_ok;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewImageColumn OnOk;
        private System.Windows.Forms.DataGridViewTextBoxColumn Promotionsheet;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemId;
        private System.Windows.Forms.DataGridViewTextBoxColumn Barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ThresholdQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ReferReatailPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn PromotionPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn IsItemBarcodeUnit;
        private System.Windows.Forms.DataGridViewTextBoxColumn OverAlllimitQty;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActualQty;
        private System.Windows.Forms.Label lb_PresentNum;
        private System.Windows.Forms.Label lb_PresentTitle;
    }
}
