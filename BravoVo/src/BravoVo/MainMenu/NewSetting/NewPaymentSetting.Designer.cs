namespace BravoVo.MainMenu.NewSetting
{
    partial class NewPaymentSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewPaymentSetting));
            this.panel8 = new System.Windows.Forms.Panel();
            this.panCons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnExit = new BravoVo.UserControls.UButton();
            this.btn_ok = new BravoVo.UserControls.UButton();
            this.lbl_load = new System.Windows.Forms.Label();
            this.panel8.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel8
            // 
            this.panel8.AutoScroll = true;
            this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel8.Controls.Add(this.panCons);
            this.panel8.Location = new System.Drawing.Point(26, 44);
            this.panel8.Margin = new System.Windows.Forms.Padding(0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(585, 460);
            this.panel8.TabIndex = 140;
            // 
            // panCons
            // 
            this.panCons.AutoSize = true;
            this.panCons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panCons.Location = new System.Drawing.Point(0, -1);
            this.panCons.Margin = new System.Windows.Forms.Padding(0);
            this.panCons.Name = "panCons";
            this.panCons.Size = new System.Drawing.Size(556, 35);
            this.panCons.TabIndex = 0;
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.White;
            this.btnExit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnExit.BackgroundImage")));
            this.btnExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnExit.defaultBackImage")));
            this.btnExit.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnExit.IsActive = 2;
            this.btnExit.labColor = System.Drawing.Color.Black;
            this.btnExit.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExit.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.labStrText = "退出(Esc)";
            this.btnExit.Location = new System.Drawing.Point(335, 518);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(100, 36);
            this.btnExit.TabIndex = 137;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.BackColor = System.Drawing.Color.White;
            this.btn_ok.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.BackgroundImage")));
            this.btn_ok.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ok.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.defaultBackImage")));
            this.btn_ok.IsActive = 1;
            this.btn_ok.labColor = System.Drawing.Color.White;
            this.btn_ok.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ok.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_ok.labStrText = "保存(Enter)";
            this.btn_ok.Location = new System.Drawing.Point(213, 519);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(100, 36);
            this.btn_ok.TabIndex = 136;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // lbl_load
            // 
            this.lbl_load.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbl_load.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbl_load.Image = global::BravoVo.Properties.Resources.logo_add;
            this.lbl_load.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbl_load.Location = new System.Drawing.Point(484, 12);
            this.lbl_load.Name = "lbl_load";
            this.lbl_load.Size = new System.Drawing.Size(145, 22);
            this.lbl_load.TabIndex = 141;
            this.lbl_load.Text = "添加付款方式F2";
            this.lbl_load.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl_load.Click += new System.EventHandler(this.lbl_load_Click);
            // 
            // NewPaymentSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(635, 560);
            this.Controls.Add(this.lbl_load);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btn_ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "NewPaymentSetting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NewPaymentSetting";
            this.Load += new System.EventHandler(this.PaymentSetting_Load);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.FlowLayoutPanel panCons;
        private BravoVo.UserControls.UButton btnExit;
        private BravoVo.UserControls.UButton btn_ok;
        private System.Windows.Forms.Label lbl_load;
    }
}
