namespace BravoVo.UserControls.UserControlPay
{
    partial class PayIntegral
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            this.lblBalance = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.baseText2 = new BaseText();
            this.labIntegralName = new System.Windows.Forms.Label();
            this.labIntegral = new System.Windows.Forms.Label();
            this.labAmtName = new System.Windows.Forms.Label();
            this.labIntegralAmt = new System.Windows.Forms.Label();
            this.labRatioName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // baseText1
            // 
            this.baseText1.Location = new System.Drawing.Point(0, 115);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.Location = new System.Drawing.Point(8, 120);
            this.txtpayAmt.Size = new System.Drawing.Size(333, 34);
            // 
            // lblBalance
            // 
            this.lblBalance.AutoSize = true;
            this.lblBalance.Location = new System.Drawing.Point(99, 97);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new System.Drawing.Size(29, 12);
            this.lblBalance.TabIndex = 6;
            this.lblBalance.Text = "0.00";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.label2.Location = new System.Drawing.Point(5, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 27);
            this.label2.TabIndex = 5;
            this.label2.Text = "卡号";
            // 
            // txtNum
            // 
            this.txtNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNum.Font = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNum.Location = new System.Drawing.Point(68, 50);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(269, 37);
            this.txtNum.TabIndex = 4;
            // 
            // baseText2
            // 
            this.baseText2.BackColor = System.Drawing.Color.FromArgb(207, 214, 226);
            this.baseText2.Location = new System.Drawing.Point(0, 47);
            this.baseText2.Margin = new System.Windows.Forms.Padding(0);
            this.baseText2.Name = "baseText2";
            this.baseText2.Padding = new System.Windows.Forms.Padding(1);
            this.baseText2.Size = new System.Drawing.Size(345, 45);
            this.baseText2.TabIndex = 7;
            // 
            // labIntegralName
            // 
            this.labIntegralName.AutoSize = true;
            this.labIntegralName.Location = new System.Drawing.Point(9, 97);
            this.labIntegralName.Name = "labIntegralName";
            this.labIntegralName.Size = new System.Drawing.Size(29, 12);
            this.labIntegralName.TabIndex = 8;
            this.labIntegralName.Text = "积分";
            // 
            // labIntegral
            // 
            this.labIntegral.AutoSize = true;
            this.labIntegral.Location = new System.Drawing.Point(42, 97);
            this.labIntegral.Name = "labIntegral";
            this.labIntegral.Size = new System.Drawing.Size(29, 12);
            this.labIntegral.TabIndex = 9;
            this.labIntegral.Text = "0.00";
            // 
            // labAmtName
            // 
            this.labAmtName.AutoSize = true;
            this.labAmtName.Location = new System.Drawing.Point(237, 97);
            this.labAmtName.Name = "labAmtName";
            this.labAmtName.Size = new System.Drawing.Size(53, 12);
            this.labAmtName.TabIndex = 10;
            this.labAmtName.Text = "折现金额";
            // 
            // labIntegralAmt
            // 
            this.labIntegralAmt.AutoSize = true;
            this.labIntegralAmt.Location = new System.Drawing.Point(293, 97);
            this.labIntegralAmt.Name = "labIntegralAmt";
            this.labIntegralAmt.Size = new System.Drawing.Size(29, 12);
            this.labIntegralAmt.TabIndex = 11;
            this.labIntegralAmt.Text = "0.00";
            // 
            // labRatioName
            // 
            this.labRatioName.AutoSize = true;
            this.labRatioName.Location = new System.Drawing.Point(168, 97);
            this.labRatioName.Name = "labRatioName";
            this.labRatioName.Size = new System.Drawing.Size(29, 12);
            this.labRatioName.TabIndex = 12;
            this.labRatioName.Text = "比例";
            // 
            // PayIntegral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labRatioName);
            this.Controls.Add(this.labIntegralAmt);
            this.Controls.Add(this.labAmtName);
            this.Controls.Add(this.labIntegral);
            this.Controls.Add(this.labIntegralName);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblBalance);
            this.Controls.Add(this.baseText2);
            this.Name = "PayIntegral";
            this.Controls.SetChildIndex(this.baseText2, 0);
            this.Controls.SetChildIndex(this.lblBalance, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.txtNum, 0);
            this.Controls.SetChildIndex(this.labIntegralName, 0);
            this.Controls.SetChildIndex(this.labIntegral, 0);
            this.Controls.SetChildIndex(this.labAmtName, 0);
            this.Controls.SetChildIndex(this.labIntegralAmt, 0);
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.labRatioName, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblBalance;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtNum;
        private BaseText baseText2;
        private System.Windows.Forms.Label labIntegralName;
        private System.Windows.Forms.Label labIntegral;
        private System.Windows.Forms.Label labAmtName;
        private System.Windows.Forms.Label labIntegralAmt;
        private System.Windows.Forms.Label labRatioName;
    }
}
