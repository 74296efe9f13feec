namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    partial class ProductChildCtrl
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ItemNameLable = new System.Windows.Forms.Label();
            this.PriceLabel = new System.Windows.Forms.Label();
            this.OriginalPriceLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ItemNameLable
            // 
            this.ItemNameLable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ItemNameLable.Font = new System.Drawing.Font("微软雅黑", 15F);
            this.ItemNameLable.Location = new System.Drawing.Point(16, 5);
            this.ItemNameLable.Name = "ItemNameLable";
            this.ItemNameLable.Size = new System.Drawing.Size(264, 54);
            this.ItemNameLable.TabIndex = 0;
            this.ItemNameLable.Text = "商品名称";
            this.ItemNameLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PriceLabel
            // 
            this.PriceLabel.AutoSize = true;
            this.PriceLabel.Font = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.PriceLabel.ForeColor = System.Drawing.Color.Red;
            this.PriceLabel.Location = new System.Drawing.Point(67, 65);
            this.PriceLabel.Name = "PriceLabel";
            this.PriceLabel.Size = new System.Drawing.Size(83, 28);
            this.PriceLabel.TabIndex = 1;
            this.PriceLabel.Text = "¥ 20.00";
            // 
            // OriginalPriceLabel
            // 
            this.OriginalPriceLabel.AutoSize = true;
            this.OriginalPriceLabel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.OriginalPriceLabel.ForeColor = System.Drawing.Color.Gray;
            this.OriginalPriceLabel.Location = new System.Drawing.Point(153, 67);
            this.OriginalPriceLabel.Name = "OriginalPriceLabel";
            this.OriginalPriceLabel.Size = new System.Drawing.Size(64, 21);
            this.OriginalPriceLabel.TabIndex = 2;
            this.OriginalPriceLabel.Text = "¥ 20.00";
            // 
            // ProductChildCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.OriginalPriceLabel);
            this.Controls.Add(this.PriceLabel);
            this.Controls.Add(this.ItemNameLable);
            this.Name = "ProductChildCtrl";
            this.Size = new System.Drawing.Size(290, 100);
            this.Load += new System.EventHandler(this.ProductChildCtrl_Load);
            this.Resize += new System.EventHandler(this.ProductChildCtrl_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label ItemNameLable;
        private System.Windows.Forms.Label PriceLabel;
        private System.Windows.Forms.Label OriginalPriceLabel;
    }
}
