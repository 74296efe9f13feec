namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    partial class PaymentTitleCtrl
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
            this.MerchantLogoPanle = new System.Windows.Forms.Panel();
            this.label_dh = new System.Windows.Forms.Label();
            this.lblMoney = new System.Windows.Forms.Label();
            this.label_hy = new System.Windows.Forms.Label();
            this.KMLogoPanle = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // MerchantLogoPanle
            // 
            this.MerchantLogoPanle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.MerchantLogoPanle.Location = new System.Drawing.Point(65, 5);
            this.MerchantLogoPanle.Margin = new System.Windows.Forms.Padding(0);
            this.MerchantLogoPanle.Name = "MerchantLogoPanle";
            this.MerchantLogoPanle.Size = new System.Drawing.Size(92, 41);
            this.MerchantLogoPanle.TabIndex = 14;
            // 
            // label_dh
            // 
            this.label_dh.AutoSize = true;
            this.label_dh.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_dh.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label_dh.Location = new System.Drawing.Point(196, 93);
            this.label_dh.Margin = new System.Windows.Forms.Padding(0);
            this.label_dh.Name = "label_dh";
            this.label_dh.Size = new System.Drawing.Size(142, 20);
            this.label_dh.TabIndex = 18;
            this.label_dh.Text = "电话:13512345678";
            this.label_dh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMoney
            // 
            this.lblMoney.AutoSize = true;
            this.lblMoney.Font = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Bold);
            this.lblMoney.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.lblMoney.Location = new System.Drawing.Point(81, 33);
            this.lblMoney.Name = "lblMoney";
            this.lblMoney.Size = new System.Drawing.Size(213, 36);
            this.lblMoney.TabIndex = 17;
            this.lblMoney.Text = "应付:  ￥111.22";
            // 
            // label_hy
            // 
            this.label_hy.AutoSize = true;
            this.label_hy.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_hy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label_hy.Location = new System.Drawing.Point(34, 93);
            this.label_hy.Margin = new System.Windows.Forms.Padding(0);
            this.label_hy.Name = "label_hy";
            this.label_hy.Size = new System.Drawing.Size(151, 20);
            this.label_hy.TabIndex = 16;
            this.label_hy.Text = "会员:123456789012";
            this.label_hy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // KMLogoPanle
            // 
            this.KMLogoPanle.BackgroundImage = global::BravoVo.Properties.Resources.quanerel_logo;
            this.KMLogoPanle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.KMLogoPanle.Location = new System.Drawing.Point(188, 5);
            this.KMLogoPanle.Margin = new System.Windows.Forms.Padding(0);
            this.KMLogoPanle.Name = "KMLogoPanle";
            this.KMLogoPanle.Size = new System.Drawing.Size(92, 41);
            this.KMLogoPanle.TabIndex = 15;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblMoney);
            this.panel1.Controls.Add(this.label_hy);
            this.panel1.Controls.Add(this.label_dh);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 53);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(377, 122);
            this.panel1.TabIndex = 19;
            // 
            // PaymentTitleCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.KMLogoPanle);
            this.Controls.Add(this.MerchantLogoPanle);
            this.Name = "PaymentTitleCtrl";
            this.Size = new System.Drawing.Size(377, 175);
            this.Load += new System.EventHandler(this.PaymentTitleCtrl_Load);
            this.Resize += new System.EventHandler(this.PaymentTitleCtrl_Resize);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel KMLogoPanle;
        private System.Windows.Forms.Panel MerchantLogoPanle;
        private System.Windows.Forms.Label label_dh;
        private System.Windows.Forms.Label lblMoney;
        private System.Windows.Forms.Label label_hy;
        private System.Windows.Forms.Panel panel1;
    }
}
