namespace BravoVo
{
    partial class RetailPaySelect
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
            this.SuspendLayout();
            // 
            // RetailPaySelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RetailPaySelect";
            this.Size = new System.Drawing.Size(648, 86);
            this.Load += new System.EventHandler(this.RetailPaySelect_Load);
            this.ResumeLayout(false);
        }
    }
}
