namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    partial class DataShowCtrl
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
            this.PriceMoneyNameLable = new System.Windows.Forms.Label();
            this.TotalMoneyNameLable = new System.Windows.Forms.Label();
            this.WeightLable = new System.Windows.Forms.Label();
            this.NumberLable = new System.Windows.Forms.Label();
            this.NumberNameLable = new System.Windows.Forms.Label();
            this.WeightNameLable = new System.Windows.Forms.Label();
            this.TotalMoneyLable = new System.Windows.Forms.Label();
            this.PriceMoneyLable = new System.Windows.Forms.Label();
            this.ItemTitleLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // PriceMoneyNameLable
            // 
            this.PriceMoneyNameLable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.PriceMoneyNameLable.AutoSize = true;
            this.PriceMoneyNameLable.BackColor = System.Drawing.Color.Transparent;
            this.PriceMoneyNameLable.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.PriceMoneyNameLable.ForeColor = System.Drawing.Color.White;
            this.PriceMoneyNameLable.Location = new System.Drawing.Point(8, 79);
            this.PriceMoneyNameLable.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.PriceMoneyNameLable.Name = "PriceMoneyNameLable";
            this.PriceMoneyNameLable.Size = new System.Drawing.Size(58, 27);
            this.PriceMoneyNameLable.TabIndex = 15;
            this.PriceMoneyNameLable.Text = "单价:";
            this.PriceMoneyNameLable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TotalMoneyNameLable
            // 
            this.TotalMoneyNameLable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TotalMoneyNameLable.AutoSize = true;
            this.TotalMoneyNameLable.BackColor = System.Drawing.Color.Transparent;
            this.TotalMoneyNameLable.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TotalMoneyNameLable.ForeColor = System.Drawing.Color.White;
            this.TotalMoneyNameLable.Location = new System.Drawing.Point(241, 79);
            this.TotalMoneyNameLable.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.TotalMoneyNameLable.Name = "TotalMoneyNameLable";
            this.TotalMoneyNameLable.Size = new System.Drawing.Size(58, 27);
            this.TotalMoneyNameLable.TabIndex = 14;
            this.TotalMoneyNameLable.Text = "金额:";
            this.TotalMoneyNameLable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // WeightLable
            // 
            this.WeightLable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.WeightLable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(122)))), ((int)(((byte)(22)))));
            this.WeightLable.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.WeightLable.ForeColor = System.Drawing.Color.White;
            this.WeightLable.Location = new System.Drawing.Point(659, 79);
            this.WeightLable.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.WeightLable.Name = "WeightLable";
            this.WeightLable.Size = new System.Drawing.Size(91, 27);
            this.WeightLable.TabIndex = 8;
            this.WeightLable.Text = "1500g";
            this.WeightLable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NumberLable
            // 
            this.NumberLable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NumberLable.AutoSize = true;
            this.NumberLable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(122)))), ((int)(((byte)(22)))));
            this.NumberLable.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.NumberLable.ForeColor = System.Drawing.Color.White;
            this.NumberLable.Location = new System.Drawing.Point(489, 79);
            this.NumberLable.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.NumberLable.Name = "NumberLable";
            this.NumberLable.Size = new System.Drawing.Size(73, 27);
            this.NumberLable.TabIndex = 9;
            this.NumberLable.Text = "1500g";
            this.NumberLable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NumberNameLable
            // 
            this.NumberNameLable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NumberNameLable.AutoSize = true;
            this.NumberNameLable.BackColor = System.Drawing.Color.Transparent;
            this.NumberNameLable.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.NumberNameLable.ForeColor = System.Drawing.Color.White;
            this.NumberNameLable.Location = new System.Drawing.Point(432, 79);
            this.NumberNameLable.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.NumberNameLable.Name = "NumberNameLable";
            this.NumberNameLable.Size = new System.Drawing.Size(58, 27);
            this.NumberNameLable.TabIndex = 10;
            this.NumberNameLable.Text = "数量:";
            this.NumberNameLable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // WeightNameLable
            // 
            this.WeightNameLable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.WeightNameLable.AutoSize = true;
            this.WeightNameLable.BackColor = System.Drawing.Color.Transparent;
            this.WeightNameLable.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.WeightNameLable.ForeColor = System.Drawing.Color.White;
            this.WeightNameLable.Location = new System.Drawing.Point(602, 79);
            this.WeightNameLable.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.WeightNameLable.Name = "WeightNameLable";
            this.WeightNameLable.Size = new System.Drawing.Size(58, 27);
            this.WeightNameLable.TabIndex = 11;
            this.WeightNameLable.Text = "重量:";
            this.WeightNameLable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TotalMoneyLable
            // 
            this.TotalMoneyLable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TotalMoneyLable.AutoSize = true;
            this.TotalMoneyLable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(122)))), ((int)(((byte)(22)))));
            this.TotalMoneyLable.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TotalMoneyLable.ForeColor = System.Drawing.Color.White;
            this.TotalMoneyLable.Location = new System.Drawing.Point(300, 79);
            this.TotalMoneyLable.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.TotalMoneyLable.Name = "TotalMoneyLable";
            this.TotalMoneyLable.Size = new System.Drawing.Size(101, 27);
            this.TotalMoneyLable.TabIndex = 12;
            this.TotalMoneyLable.Text = "¥6000.00";
            this.TotalMoneyLable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PriceMoneyLable
            // 
            this.PriceMoneyLable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.PriceMoneyLable.AutoSize = true;
            this.PriceMoneyLable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(122)))), ((int)(((byte)(22)))));
            this.PriceMoneyLable.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.PriceMoneyLable.ForeColor = System.Drawing.Color.White;
            this.PriceMoneyLable.Location = new System.Drawing.Point(64, 79);
            this.PriceMoneyLable.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.PriceMoneyLable.Name = "PriceMoneyLable";
            this.PriceMoneyLable.Size = new System.Drawing.Size(106, 27);
            this.PriceMoneyLable.TabIndex = 13;
            this.PriceMoneyLable.Text = "¥20/500g";
            this.PriceMoneyLable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ItemTitleLabel
            // 
            this.ItemTitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ItemTitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.ItemTitleLabel.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ItemTitleLabel.ForeColor = System.Drawing.Color.White;
            this.ItemTitleLabel.Location = new System.Drawing.Point(6, 23);
            this.ItemTitleLabel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.ItemTitleLabel.Name = "ItemTitleLabel";
            this.ItemTitleLabel.Size = new System.Drawing.Size(851, 31);
            this.ItemTitleLabel.TabIndex = 7;
            this.ItemTitleLabel.Text = "MrAPPLE新西兰红玫瑰Queen苹果";
            this.ItemTitleLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // DataShowCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(171)))), ((int)(((byte)(65)))));
            this.Controls.Add(this.PriceMoneyNameLable);
            this.Controls.Add(this.TotalMoneyNameLable);
            this.Controls.Add(this.WeightLable);
            this.Controls.Add(this.NumberLable);
            this.Controls.Add(this.NumberNameLable);
            this.Controls.Add(this.WeightNameLable);
            this.Controls.Add(this.TotalMoneyLable);
            this.Controls.Add(this.PriceMoneyLable);
            this.Controls.Add(this.ItemTitleLabel);
            this.Name = "DataShowCtrl";
            this.Size = new System.Drawing.Size(863, 130);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label PriceMoneyNameLable;
        private System.Windows.Forms.Label TotalMoneyNameLable;
        private System.Windows.Forms.Label WeightLable;
        private System.Windows.Forms.Label NumberLable;
        private System.Windows.Forms.Label NumberNameLable;
        private System.Windows.Forms.Label WeightNameLable;
        private System.Windows.Forms.Label TotalMoneyLable;
        private System.Windows.Forms.Label PriceMoneyLable;
        private System.Windows.Forms.Label ItemTitleLabel;
    }
}
