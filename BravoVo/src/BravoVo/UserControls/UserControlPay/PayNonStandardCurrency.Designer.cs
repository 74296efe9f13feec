namespace BravoVo.UserControls.UserControlPay
{
    partial class PayNonStandardCurrency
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
            this.lblNumName = new System.Windows.Forms.Label();
            this.ListCurrency = new System.Windows.Forms.ListBox();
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
            // lblNumName
            // 
            this.lblNumName.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNumName.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.lblNumName.Location = new System.Drawing.Point(2, 65);
            this.lblNumName.Name = "lblNumName";
            this.lblNumName.Size = new System.Drawing.Size(54, 23);
            this.lblNumName.TabIndex = 3;
            this.lblNumName.Text = "币种";
            // 
            // ListCurrency
            // 
            this.ListCurrency.DisplayMember = "Name";
            this.ListCurrency.Font = new System.Drawing.Font("微软雅黑", 16F);
            this.ListCurrency.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.ListCurrency.FormattingEnabled = true;
            this.ListCurrency.ItemHeight = 28;
            this.ListCurrency.Location = new System.Drawing.Point(60, 50);
            this.ListCurrency.Name = "ListCurrency";
            this.ListCurrency.Size = new System.Drawing.Size(277, 60);
            this.ListCurrency.TabIndex = 7;
            this.ListCurrency.ValueMember = "ID";
            this.ListCurrency.SelectedIndexChanged += new System.EventHandler(this.ListCurrency_SelectedIndexChanged);
            // 
            // PayNonStandardCurrency
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ListCurrency);
            this.Controls.Add(this.lblNumName);
            this.Name = "PayNonStandardCurrency";
            this.Load += new System.EventHandler(this.PayNonStandardCurrency_Load);
            this.Controls.SetChildIndex(this.baseText1, 0);
            this.Controls.SetChildIndex(this.txtPayMent, 0);
            this.Controls.SetChildIndex(this.txtpayAmt, 0);
            this.Controls.SetChildIndex(this.lblNumName, 0);
            this.Controls.SetChildIndex(this.ListCurrency, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblNumName;
        private System.Windows.Forms.ListBox ListCurrency;
    }
}
