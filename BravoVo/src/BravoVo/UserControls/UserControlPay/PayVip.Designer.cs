namespace BravoVo.UserControls.UserControlPay
{
    partial class PayVip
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
            this.lblYeName = new System.Windows.Forms.Label();
            this.lblBalance = new System.Windows.Forms.Label();
            this.BtnIC = new BravoVo.UserControls.UserControlPay.BaseBtn();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.baseText2 = new BravoVo.UserControls.UserControlPay.BaseText();
            this.labVipBalance = new System.Windows.Forms.Label();
            this.txtVipBalance = new System.Windows.Forms.Label();
            this.labPresent = new System.Windows.Forms.Label();
            this.txtPresentAmt = new System.Windows.Forms.Label();
            this.lblBalanceShow = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // baseText1
            // 
            this.baseText1.Location = new System.Drawing.Point(0, 115);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(66)))), ((int)(((byte)(26)))));
            this.txtpayAmt.Location = new System.Drawing.Point(8, 121);
            this.txtpayAmt.Size = new System.Drawing.Size(333, 34);
            // 
            // lblYeName
            // 
            this.lblYeName.AutoSize = true;
            this.lblYeName.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblYeName.Location = new System.Drawing.Point(356, 56);
            this.lblYeName.Name = "lblYeName";
            this.lblYeName.Size = new System.Drawing.Size(242, 27);
            this.lblYeName.TabIndex = 5;
            this.lblYeName.Text = "本次可用赠送余额:";
            // 
            // lblBalance
            // 
            this.lblBalance.AutoSize = true;
            this.lblBalance.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblBalance.Location = new System.Drawing.Point(660, 56);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new System.Drawing.Size(68, 27);
            this.lblBalance.TabIndex = 6;
            this.lblBalance.Text = "0.00";
            this.lblBalance.Visible = false;
            // 
            // BtnIC
            // 
            this.BtnIC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.BtnIC.Key = "";
            this.BtnIC.KeyName = "刷卡F10";
            this.BtnIC.Location = new System.Drawing.Point(262, 6);
            this.BtnIC.Name = "BtnIC";
            this.BtnIC.NewBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.BtnIC.NewFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.BtnIC.Size = new System.Drawing.Size(83, 35);
            this.BtnIC.TabIndex = 8;
            // 
            // txtNum
            // 
            this.txtNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNum.Font = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNum.Location = new System.Drawing.Point(64, 4);
            this.txtNum.Name = "txtNum";
            this.txtNum.ReadOnly = true;
            this.txtNum.Size = new System.Drawing.Size(192, 37);
            this.txtNum.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.label2.Location = new System.Drawing.Point(5, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 27);
            this.label2.TabIndex = 9;
            this.label2.Text = "卡号";
            // 
            // baseText2
            // 
            this.baseText2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText2.Location = new System.Drawing.Point(0, 2);
            this.baseText2.Margin = new System.Windows.Forms.Padding(0);
            this.baseText2.Name = "baseText2";
            this.baseText2.Padding = new System.Windows.Forms.Padding(1);
            this.baseText2.Size = new System.Drawing.Size(345, 45);
            this.baseText2.TabIndex = 11;
            // 
            // labVipBalance
            // 
            this.labVipBalance.AutoSize = true;
            this.labVipBalance.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labVipBalance.Location = new System.Drawing.Point(0, 56);
            this.labVipBalance.Name = "labVipBalance";
            this.labVipBalance.Size = new System.Drawing.Size(80, 27);
            this.labVipBalance.TabIndex = 12;
            this.labVipBalance.Text = "金额:";
            // 
            // txtVipBalance
            // 
            this.txtVipBalance.AutoSize = true;
            this.txtVipBalance.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtVipBalance.Location = new System.Drawing.Point(72, 56);
            this.txtVipBalance.Name = "txtVipBalance";
            this.txtVipBalance.Size = new System.Drawing.Size(68, 27);
            this.txtVipBalance.TabIndex = 13;
            this.txtVipBalance.Text = "0.00";
            // 
            // labPresent
            // 
            this.labPresent.AutoSize = true;
            this.labPresent.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labPresent.Location = new System.Drawing.Point(189, 56);
            this.labPresent.Name = "labPresent";
            this.labPresent.Size = new System.Drawing.Size(80, 27);
            this.labPresent.TabIndex = 14;
            this.labPresent.Text = "赠送:";
            // 
            // txtPresentAmt
            // 
            this.txtPresentAmt.AutoSize = true;
            this.txtPresentAmt.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtPresentAmt.Location = new System.Drawing.Point(257, 56);
            this.txtPresentAmt.Name = "txtPresentAmt";
            this.txtPresentAmt.Size = new System.Drawing.Size(68, 27);
            this.txtPresentAmt.TabIndex = 15;
            this.txtPresentAmt.Text = "0.00";
            // 
            // lblBalanceShow
            // 
            this.lblBalanceShow.AutoSize = true;
            this.lblBalanceShow.Font = new System.Drawing.Font("宋体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblBalanceShow.Location = new System.Drawing.Point(586, 56);
            this.lblBalanceShow.Name = "lblBalanceShow";
            this.lblBalanceShow.Size = new System.Drawing.Size(68, 27);
            this.lblBalanceShow.TabIndex = 16;
            this.lblBalanceShow.Text = "0.00";
            // 
            // PayVip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblBalanceShow);
            this.Controls.Add(this.txtPresentAmt);
            this.Controls.Add(this.labPresent);
            this.Controls.Add(this.txtVipBalance);
            this.Controls.Add(this.labVipBalance);
            this.Controls.Add(this.BtnIC);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblBalance);
            this.Controls.Add(this.lblYeName);
            this.Controls.Add(this.baseText2);
            this.Name = "PayVip";
            this.Size = new System.Drawing.Size(731, 168);
            this.Load += new System.EventHandler(this.PayVip_Load);
            this.Controls.SetChildIndex(this.baseText2, 0);
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.lblYeName, 0);
            this.Controls.SetChildIndex(this.lblBalance, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.txtNum, 0);
            this.Controls.SetChildIndex(this.BtnIC, 0);
            this.Controls.SetChildIndex(this.labVipBalance, 0);
            this.Controls.SetChildIndex(this.txtVipBalance, 0);
            this.Controls.SetChildIndex(this.labPresent, 0);
            this.Controls.SetChildIndex(this.txtPresentAmt, 0);
            this.Controls.SetChildIndex(this.lblBalanceShow, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lblYeName;
        private System.Windows.Forms.Label lblBalance;
        private BaseBtn BtnIC;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtNum;
        private BaseText baseText2;
        private System.Windows.Forms.Label labVipBalance;
        private System.Windows.Forms.Label txtVipBalance;
        private System.Windows.Forms.Label labPresent;
        private System.Windows.Forms.Label txtPresentAmt;
        private System.Windows.Forms.Label lblBalanceShow;
    }
}
