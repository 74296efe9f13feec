namespace BravoVo
{
    partial class SelectItemColorSize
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectItemColorSize));
            this.peBottom = new System.Windows.Forms.Panel();
            this.lbNotice = new System.Windows.Forms.Label();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.btn_ok = new BravoVo.UserControls.ImageButton();
            this.peBody = new System.Windows.Forms.Panel();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.peBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // peBottom
            // 
            this.peBottom.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.peBottom.Controls.Add(this.lbNotice);
            this.peBottom.Controls.Add(this.btn_close);
            this.peBottom.Controls.Add(this.btn_ok);
            this.peBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.peBottom.Location = new System.Drawing.Point(0, 425);
            this.peBottom.Name = "peBottom";
            this.peBottom.Size = new System.Drawing.Size(626, 55);
            this.peBottom.TabIndex = 77;
            // 
            // lbNotice
            // 
            this.lbNotice.AutoSize = true;
            this.lbNotice.ForeColor = System.Drawing.Color.Red;
            this.lbNotice.Location = new System.Drawing.Point(427, 23);
            this.lbNotice.Name = "lbNotice";
            this.lbNotice.Size = new System.Drawing.Size(197, 12);
            this.lbNotice.TabIndex = 170;
            this.lbNotice.Text = "网络已断开，无法显示商品色码库存";
            this.lbNotice.Visible = false;
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_close.BackgroundImage")));
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_close.defaultBackImage")));
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.IsActive = 0;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(314, 11);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 37);
            this.btn_close.TabIndex = 169;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.BackColor = System.Drawing.Color.Transparent;
            this.btn_ok.Content = "确定(Enter)";
            this.btn_ok.DefaultBgImage = BravoVo.Properties.Resources.btn_blue;
            this.btn_ok.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ok.ForeColor = System.Drawing.Color.White;
            this.btn_ok.Location = new System.Drawing.Point(198, 11);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MoueseHoverBgImage")));
            this.btn_ok.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MouseClickImage")));
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(100, 37);
            this.btn_ok.TabIndex = 168;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // peBody
            // 
            this.peBody.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.peBody.Location = new System.Drawing.Point(0, 29);
            this.peBody.Name = "peBody";
            this.peBody.Padding = new System.Windows.Forms.Padding(1);
            this.peBody.Size = new System.Drawing.Size(626, 395);
            this.peBody.TabIndex = 78;
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "选择商品色码";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new System.Drawing.Size(626, 480);
            this.pageBorder1.TabIndex = 74;
            // 
            // SelectItemColorSize
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ClientSize = new System.Drawing.Size(626, 480);
            this.Controls.Add(this.peBody);
            this.Controls.Add(this.peBottom);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SelectItemColorSize";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelectItemColorSize";
            this.Shown += new System.EventHandler(this.SelectItemColorSize_Shown);
            this.peBottom.ResumeLayout(false);
            this.peBottom.PerformLayout();
            this.ResumeLayout(false);
        }

        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private BravoVo.UserControls.ImageButton btn_ok;
        private BravoVo.UserControls.enterCon btn_close;
        private System.Windows.Forms.Panel peBottom;
        private System.Windows.Forms.Panel peBody;
        private System.Windows.Forms.Label lbNotice;
    }
}
