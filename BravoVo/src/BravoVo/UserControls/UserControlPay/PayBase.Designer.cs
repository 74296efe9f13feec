namespace BravoVo.UserControls.UserControlPay
{
    partial class PayBase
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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.txtPayMent = new System.Windows.Forms.Label();
            this.txtpayAmt = new BravoVo.UserControls.EncryptiControl.UCTextPay();
            this.baseText1 = new BaseText();
            this.SuspendLayout();
            // 
            // txtPayMent
            // 
            this.txtPayMent.AutoSize = true;
            this.txtPayMent.Font = new System.Drawing.Font("微软雅黑", 22.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtPayMent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(121)))), ((int)(((byte)(13)))));
            this.txtPayMent.Location = new System.Drawing.Point(3, 2);
            this.txtPayMent.Name = "txtPayMent";
            this.txtPayMent.Size = new System.Drawing.Size(77, 39);
            this.txtPayMent.TabIndex = 3;
            this.txtPayMent.Text = "金额";
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.BackColor = System.Drawing.SystemColors.Window;
            this.txtpayAmt.Location = new System.Drawing.Point(8, 72);
            this.txtpayAmt.Margin = new System.Windows.Forms.Padding(0);
            this.txtpayAmt.Name = "txtpayAmt";
            this.txtpayAmt.ReadOnly = false;
            this.txtpayAmt.Size = new System.Drawing.Size(329, 34);
            this.txtpayAmt.TabIndex = 5;
            this.txtpayAmt.UBackColor = System.Drawing.SystemColors.Window;
            this.txtpayAmt.UBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtpayAmt.UFont = new System.Drawing.Font("微软雅黑", 18F);
            this.txtpayAmt.UForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(66)))), ((int)(((byte)(26)))));
            this.txtpayAmt.UTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // baseText1
            // 
            this.baseText1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText1.Location = new System.Drawing.Point(0, 67);
            this.baseText1.Margin = new System.Windows.Forms.Padding(0);
            this.baseText1.Name = "baseText1";
            this.baseText1.Padding = new System.Windows.Forms.Padding(1);
            this.baseText1.Size = new System.Drawing.Size(345, 45);
            this.baseText1.TabIndex = 4;
            // 
            // PayBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtpayAmt);
            this.Controls.Add(this.txtPayMent);
            this.Controls.Add(this.baseText1);
            this.Name = "PayBase";
            this.Size = new System.Drawing.Size(345, 160);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.Label txtPayMent;
        public BaseText baseText1;
        protected BravoVo.UserControls.EncryptiControl.UCTextPay txtpayAmt;
    }
}
