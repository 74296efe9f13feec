namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    partial class PaymentDetailsCtrl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.TableTitlePanel = new System.Windows.Forms.Panel();
            this.TitleTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.ItemNameLabel = new System.Windows.Forms.Label();
            this.QtyLable = new System.Windows.Forms.Label();
            this.PriceLabel = new System.Windows.Forms.Label();
            this.SubtotalLabel = new System.Windows.Forms.Label();
            this.ItemListPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label_shopName = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblItemsSum = new System.Windows.Forms.Label();
            this.lblItemsSum1 = new System.Windows.Forms.Label();
            this.lblItemsCount = new System.Windows.Forms.Label();
            this.lblItemsDiscount = new System.Windows.Forms.Label();
            this.label_time = new System.Windows.Forms.Label();
            this.lblItemsDiscount1 = new System.Windows.Forms.Label();
            this.picBoxQRCode = new System.Windows.Forms.Panel();
            this.label_com = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.TableTitlePanel.SuspendLayout();
            this.TitleTableLayoutPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableTitlePanel
            // 
            this.TableTitlePanel.Controls.Add(this.TitleTableLayoutPanel);
            this.TableTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TableTitlePanel.Location = new System.Drawing.Point(0, 0);
            this.TableTitlePanel.Name = "TableTitlePanel";
            this.TableTitlePanel.Size = new System.Drawing.Size(359, 32);
            this.TableTitlePanel.TabIndex = 0;
            // 
            // TitleTableLayoutPanel
            // 
            this.TitleTableLayoutPanel.BackColor = System.Drawing.Color.White;
            this.TitleTableLayoutPanel.ColumnCount = 5;
            this.TitleTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.TitleTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 54.99303F));
            this.TitleTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.00232F));
            this.TitleTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.00232F));
            this.TitleTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.00232F));
            this.TitleTableLayoutPanel.Controls.Add(this.ItemNameLabel, 1, 1);
            this.TitleTableLayoutPanel.Controls.Add(this.QtyLable, 2, 1);
            this.TitleTableLayoutPanel.Controls.Add(this.PriceLabel, 3, 1);
            this.TitleTableLayoutPanel.Controls.Add(this.SubtotalLabel, 4, 1);
            this.TitleTableLayoutPanel.Controls.Add(this.panel1, 0, 0);
            this.TitleTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TitleTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.TitleTableLayoutPanel.Name = "TitleTableLayoutPanel";
            this.TitleTableLayoutPanel.RowCount = 2;
            this.TitleTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 2F));
            this.TitleTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TitleTableLayoutPanel.Size = new System.Drawing.Size(359, 32);
            this.TitleTableLayoutPanel.TabIndex = 0;
            // 
            // ItemNameLabel
            // 
            this.ItemNameLabel.AutoSize = true;
            this.ItemNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItemNameLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.ItemNameLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(179)))), ((int)(((byte)(179)))));
            this.ItemNameLabel.Location = new System.Drawing.Point(21, 5);
            this.ItemNameLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.ItemNameLabel.Name = "ItemNameLabel";
            this.ItemNameLabel.Size = new System.Drawing.Size(185, 24);
            this.ItemNameLabel.TabIndex = 0;
            this.ItemNameLabel.Text = "商品";
            this.ItemNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // QtyLable
            // 
            this.QtyLable.AutoSize = true;
            this.QtyLable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QtyLable.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.QtyLable.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(179)))), ((int)(((byte)(179)))));
            this.QtyLable.Location = new System.Drawing.Point(206, 5);
            this.QtyLable.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.QtyLable.Name = "QtyLable";
            this.QtyLable.Size = new System.Drawing.Size(50, 24);
            this.QtyLable.TabIndex = 1;
            this.QtyLable.Text = "数量";
            this.QtyLable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PriceLabel
            // 
            this.PriceLabel.AutoSize = true;
            this.PriceLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PriceLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.PriceLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(179)))), ((int)(((byte)(179)))));
            this.PriceLabel.Location = new System.Drawing.Point(256, 5);
            this.PriceLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.PriceLabel.Name = "PriceLabel";
            this.PriceLabel.Size = new System.Drawing.Size(50, 24);
            this.PriceLabel.TabIndex = 2;
            this.PriceLabel.Text = "单价";
            this.PriceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SubtotalLabel
            // 
            this.SubtotalLabel.AutoSize = true;
            this.SubtotalLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SubtotalLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.SubtotalLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(179)))), ((int)(((byte)(179)))));
            this.SubtotalLabel.Location = new System.Drawing.Point(306, 5);
            this.SubtotalLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.SubtotalLabel.Name = "SubtotalLabel";
            this.SubtotalLabel.Size = new System.Drawing.Size(53, 24);
            this.SubtotalLabel.TabIndex = 3;
            this.SubtotalLabel.Text = "小计";
            this.SubtotalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ItemListPanel
            // 
            this.ItemListPanel.BackColor = System.Drawing.Color.White;
            this.ItemListPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ItemListPanel.Location = new System.Drawing.Point(0, 32);
            this.ItemListPanel.Name = "ItemListPanel";
            this.ItemListPanel.Size = new System.Drawing.Size(359, 268);
            this.ItemListPanel.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.label_shopName);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.lblItemsSum);
            this.panel2.Controls.Add(this.lblItemsSum1);
            this.panel2.Controls.Add(this.lblItemsCount);
            this.panel2.Controls.Add(this.lblItemsDiscount);
            this.panel2.Controls.Add(this.label_time);
            this.panel2.Controls.Add(this.lblItemsDiscount1);
            this.panel2.Controls.Add(this.picBoxQRCode);
            this.panel2.Controls.Add(this.label_com);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 303);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(359, 150);
            this.panel2.TabIndex = 2;
            // 
            // label_shopName
            // 
            this.label_shopName.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_shopName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(117)))), ((int)(((byte)(117)))));
            this.label_shopName.Location = new System.Drawing.Point(217, 83);
            this.label_shopName.Margin = new System.Windows.Forms.Padding(0);
            this.label_shopName.Name = "label_shopName";
            this.label_shopName.Size = new System.Drawing.Size(100, 24);
            this.label_shopName.TabIndex = 23;
            this.label_shopName.Text = "商户名";
            this.label_shopName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold);
            this.label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label7.Location = new System.Drawing.Point(19, 38);
            this.label7.Margin = new System.Windows.Forms.Padding(0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(43, 19);
            this.label7.TabIndex = 22;
            this.label7.Text = "数量:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblItemsSum
            // 
            this.lblItemsSum.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblItemsSum.AutoSize = true;
            this.lblItemsSum.BackColor = System.Drawing.Color.Transparent;
            this.lblItemsSum.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold);
            this.lblItemsSum.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblItemsSum.Location = new System.Drawing.Point(62, 89);
            this.lblItemsSum.Margin = new System.Windows.Forms.Padding(0);
            this.lblItemsSum.Name = "lblItemsSum";
            this.lblItemsSum.Size = new System.Drawing.Size(40, 19);
            this.lblItemsSum.TabIndex = 21;
            this.lblItemsSum.Text = "0.00";
            // 
            // lblItemsSum1
            // 
            this.lblItemsSum1.AutoSize = true;
            this.lblItemsSum1.BackColor = System.Drawing.Color.Transparent;
            this.lblItemsSum1.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold);
            this.lblItemsSum1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblItemsSum1.Location = new System.Drawing.Point(19, 88);
            this.lblItemsSum1.Margin = new System.Windows.Forms.Padding(0);
            this.lblItemsSum1.Name = "lblItemsSum1";
            this.lblItemsSum1.Size = new System.Drawing.Size(43, 19);
            this.lblItemsSum1.TabIndex = 20;
            this.lblItemsSum1.Text = "合计:";
            this.lblItemsSum1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblItemsCount
            // 
            this.lblItemsCount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblItemsCount.AutoSize = true;
            this.lblItemsCount.BackColor = System.Drawing.Color.Transparent;
            this.lblItemsCount.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold);
            this.lblItemsCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblItemsCount.Location = new System.Drawing.Point(62, 39);
            this.lblItemsCount.Margin = new System.Windows.Forms.Padding(0);
            this.lblItemsCount.Name = "lblItemsCount";
            this.lblItemsCount.Size = new System.Drawing.Size(40, 19);
            this.lblItemsCount.TabIndex = 18;
            this.lblItemsCount.Text = "0.00";
            // 
            // lblItemsDiscount
            // 
            this.lblItemsDiscount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblItemsDiscount.AutoSize = true;
            this.lblItemsDiscount.BackColor = System.Drawing.Color.Transparent;
            this.lblItemsDiscount.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold);
            this.lblItemsDiscount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblItemsDiscount.Location = new System.Drawing.Point(62, 64);
            this.lblItemsDiscount.Margin = new System.Windows.Forms.Padding(0);
            this.lblItemsDiscount.Name = "lblItemsDiscount";
            this.lblItemsDiscount.Size = new System.Drawing.Size(40, 19);
            this.lblItemsDiscount.TabIndex = 19;
            this.lblItemsDiscount.Text = "0.00";
            // 
            // label_time
            // 
            this.label_time.AutoSize = true;
            this.label_time.Font = new System.Drawing.Font("微软雅黑", 11.5F);
            this.label_time.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label_time.Location = new System.Drawing.Point(20, 6);
            this.label_time.Margin = new System.Windows.Forms.Padding(0);
            this.label_time.Name = "label_time";
            this.label_time.Size = new System.Drawing.Size(163, 21);
            this.label_time.TabIndex = 16;
            this.label_time.Text = "2018-10-23 13:37:32";
            // 
            // lblItemsDiscount1
            // 
            this.lblItemsDiscount1.AutoSize = true;
            this.lblItemsDiscount1.BackColor = System.Drawing.Color.Transparent;
            this.lblItemsDiscount1.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold);
            this.lblItemsDiscount1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblItemsDiscount1.Location = new System.Drawing.Point(19, 63);
            this.lblItemsDiscount1.Margin = new System.Windows.Forms.Padding(0);
            this.lblItemsDiscount1.Name = "lblItemsDiscount1";
            this.lblItemsDiscount1.Size = new System.Drawing.Size(43, 19);
            this.lblItemsDiscount1.TabIndex = 17;
            this.lblItemsDiscount1.Text = "优惠:";
            this.lblItemsDiscount1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // picBoxQRCode
            // 
            this.picBoxQRCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picBoxQRCode.Location = new System.Drawing.Point(234, 6);
            this.picBoxQRCode.Margin = new System.Windows.Forms.Padding(0);
            this.picBoxQRCode.Name = "picBoxQRCode";
            this.picBoxQRCode.Size = new System.Drawing.Size(68, 68);
            this.picBoxQRCode.TabIndex = 15;
            // 
            // label_com
            // 
            this.label_com.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.label_com.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label_com.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_com.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(115)))), ((int)(((byte)(115)))), ((int)(((byte)(115)))));
            this.label_com.Location = new System.Drawing.Point(0, 124);
            this.label_com.Margin = new System.Windows.Forms.Padding(0);
            this.label_com.Name = "label_com";
            this.label_com.Size = new System.Drawing.Size(359, 26);
            this.label_com.TabIndex = 14;
            this.label_com.Text = "示例商贸 000-000-0000";
            this.label_com.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DimGray;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TitleTableLayoutPanel.SetColumnSpan(this.panel1, 5);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(353, 1);
            this.panel1.TabIndex = 4;
            this.panel1.TabStop = true;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.DimGray;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 300);
            this.panel3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(359, 1);
            this.panel3.TabIndex = 3;
            // 
            // PaymentDetailsCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.ItemListPanel);
            this.Controls.Add(this.TableTitlePanel);
            this.Name = "PaymentDetailsCtrl";
            this.Size = new System.Drawing.Size(359, 453);
            this.Load += new System.EventHandler(this.PaymentDetailsCtrl_Load);
            this.Resize += new System.EventHandler(this.PaymentDetailsCtrl_Resize);
            this.TableTitlePanel.ResumeLayout(false);
            this.TitleTableLayoutPanel.ResumeLayout(false);
            this.TitleTableLayoutPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel TableTitlePanel;
        private System.Windows.Forms.Panel ItemListPanel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel TitleTableLayoutPanel;
        private System.Windows.Forms.Label ItemNameLabel;
        private System.Windows.Forms.Label QtyLable;
        private System.Windows.Forms.Label PriceLabel;
        private System.Windows.Forms.Label SubtotalLabel;
        private System.Windows.Forms.Label label_shopName;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblItemsSum;
        private System.Windows.Forms.Label lblItemsSum1;
        private System.Windows.Forms.Label lblItemsCount;
        private System.Windows.Forms.Label lblItemsDiscount;
        private System.Windows.Forms.Label label_time;
        private System.Windows.Forms.Label lblItemsDiscount1;
        private System.Windows.Forms.Panel picBoxQRCode;
        private System.Windows.Forms.Label label_com;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;

    }
}
