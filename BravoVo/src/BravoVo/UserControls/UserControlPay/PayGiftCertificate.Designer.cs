namespace BravoVo.UserControls.UserControlPay
{
    partial class PayGiftCertificate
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
            this.label2 = new System.Windows.Forms.Label();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.baseText2 = new BaseText();
            this.btnRecommend = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // baseText1
            // 
            this.baseText1.Location = new System.Drawing.Point(0, 116);
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.Location = new System.Drawing.Point(8, 121);
            this.txtpayAmt.Size = new System.Drawing.Size(333, 34);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.label2.Location = new System.Drawing.Point(4, 68);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 27);
            this.label2.TabIndex = 5;
            this.label2.Text = "券号";
            // 
            // txtNum
            // 
            this.txtNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNum.Font = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNum.Location = new System.Drawing.Point(60, 62);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(270, 37);
            this.txtNum.TabIndex = 4;
            // 
            // baseText2
            // 
            this.baseText2.BackColor = System.Drawing.Color.FromArgb(207, 214, 226);
            this.baseText2.Location = new System.Drawing.Point(0, 59);
            this.baseText2.Margin = new System.Windows.Forms.Padding(0);
            this.baseText2.Name = "baseText2";
            this.baseText2.Padding = new System.Windows.Forms.Padding(1);
            this.baseText2.Size = new System.Drawing.Size(345, 45);
            this.baseText2.TabIndex = 6;
            // 
            // btnRecommend
            // 
            this.btnRecommend.BackColor = System.Drawing.Color.White;
            this.btnRecommend.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRecommend.ForeColor = System.Drawing.Color.FromArgb(255, 121, 13);
            this.btnRecommend.Image = global::BravoVo.Properties.Resources.btnWxTj;
            this.btnRecommend.Location = new System.Drawing.Point(223, -2);
            this.btnRecommend.Name = "btnRecommend";
            this.btnRecommend.Size = new System.Drawing.Size(123, 42);
            this.btnRecommend.TabIndex = 8;
            this.btnRecommend.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRecommend.Click += new System.EventHandler(this.btnRecommend_Click);
            // 
            // PayGiftCertificate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnRecommend);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.baseText2);
            this.Name = "PayGiftCertificate";
            this.Load += new System.EventHandler(this.PayGiftCertificate_Load);
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.baseText2, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.txtNum, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.btnRecommend, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtNum;
        private BaseText baseText2;
        private System.Windows.Forms.Label btnRecommend;
    }
}
