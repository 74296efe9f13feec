namespace BravoVo.UserControls.EncryptiControl
{
    partial class UTestForm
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.receivableAmtTxt = new System.Windows.Forms.Label();
            this.txtpayAmt = new System.Windows.Forms.TextBox();
            this.ucLabelPay1 = new BravoVo.UserControls.EncryptiControl.UCLabelPay();
            this.ucTextPay1 = new BravoVo.UserControls.EncryptiControl.UCTextPay();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(100, 362);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "label1";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(102, 396);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(100, 21);
            this.textBox1.TabIndex = 3;
            this.textBox1.Text = "11";
            // 
            // receivableAmtTxt
            // 
            this.receivableAmtTxt.Font = new System.Drawing.Font("微软雅黑", 22.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.receivableAmtTxt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(56)))), ((int)(((byte)(0)))));
            this.receivableAmtTxt.Image = global::BravoVo.Properties.Resources.hideamt;
            this.receivableAmtTxt.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.receivableAmtTxt.Location = new System.Drawing.Point(95, 282);
            this.receivableAmtTxt.Name = "receivableAmtTxt";
            this.receivableAmtTxt.Size = new System.Drawing.Size(321, 39);
            this.receivableAmtTxt.TabIndex = 4;
            this.receivableAmtTxt.Text = "0.00";
            this.receivableAmtTxt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtpayAmt
            // 
            this.txtpayAmt.BackColor = System.Drawing.SystemColors.Window;
            this.txtpayAmt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtpayAmt.Font = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtpayAmt.ForeColor = System.Drawing.Color.Red;
            this.txtpayAmt.Location = new System.Drawing.Point(94, 136);
            this.txtpayAmt.MaxLength = 10;
            this.txtpayAmt.Name = "txtpayAmt";
            this.txtpayAmt.Size = new System.Drawing.Size(322, 37);
            this.txtpayAmt.TabIndex = 5;
            // 
            // ucLabelPay1
            // 
            this.ucLabelPay1.BackColor = System.Drawing.Color.Transparent;
            this.ucLabelPay1.Location = new System.Drawing.Point(102, 210);
            this.ucLabelPay1.Margin = new System.Windows.Forms.Padding(0);
            this.ucLabelPay1.Name = "ucLabelPay1";
            this.ucLabelPay1.Size = new System.Drawing.Size(314, 41);
            this.ucLabelPay1.TabIndex = 6;
            this.ucLabelPay1.UFont = new System.Drawing.Font("微软雅黑", 22.5F, System.Drawing.FontStyle.Bold);
            this.ucLabelPay1.UForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(56)))), ((int)(((byte)(0)))));
            this.ucLabelPay1.UTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucTextPay1
            // 
            this.ucTextPay1.BackColor = System.Drawing.Color.White;
            this.ucTextPay1.Location = new System.Drawing.Point(94, 56);
            this.ucTextPay1.Margin = new System.Windows.Forms.Padding(0);
            this.ucTextPay1.Name = "ucTextPay1";
            this.ucTextPay1.ReadOnly = false;
            this.ucTextPay1.Size = new System.Drawing.Size(322, 39);
            this.ucTextPay1.TabIndex = 0;
            this.ucTextPay1.UBackColor = System.Drawing.Color.White;
            this.ucTextPay1.UBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ucTextPay1.UFont = new System.Drawing.Font("微软雅黑", 21F, System.Drawing.FontStyle.Bold);
            this.ucTextPay1.UForeColor = System.Drawing.Color.Red;
            this.ucTextPay1.UTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // UTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(617, 522);
            this.Controls.Add(this.ucLabelPay1);
            this.Controls.Add(this.txtpayAmt);
            this.Controls.Add(this.receivableAmtTxt);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ucTextPay1);
            this.Name = "UTestForm";
            this.Text = "UTestForm";
            this.Load += new System.EventHandler(this.UTestForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private BravoVo.UserControls.EncryptiControl.UCTextPay ucTextPay1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label receivableAmtTxt;
        public System.Windows.Forms.TextBox txtpayAmt;
        private BravoVo.UserControls.EncryptiControl.UCLabelPay ucLabelPay1;

    }
}
