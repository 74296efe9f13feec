namespace km_unionpay_c
{
    partial class Km_UnionOpenForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.timer_scale = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(63, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(161, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "此窗口用于定时监测信息使用";
            // 
            // timer_scale
            // 
            this.timer_scale.Tick += new System.EventHandler(this.timer_scale_Tick);
            // 
            // Km_UnionOpenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(306, 155);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.Name = "Km_UnionOpenForm";
            this.ShowInTaskbar = false;
            this.Text = "远帆银联接口服务";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Km_UnionOpenForm_FormClosing);
            this.Load += new System.EventHandler(this.Km_UnionOpenForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timer_scale;
    }
}
