namespace BravoVo.Bulletin
{
    partial class BulletinMain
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
            this.OrderListBox = new System.Windows.Forms.ListBox();
            this.enterEsc = new BravoVo.UserControls.enterCon();
            this.baseText1 = new BravoVo.UserControls.UserControlPay.BaseText();
            this.txtFilter = new System.Windows.Forms.WebBrowser();
            this.label1 = new System.Windows.Forms.Label();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(65, 20);
            this.labtit.Text = "消息中心";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.txtFilter);
            this.panCon.Controls.Add(this.baseText1);
            this.panCon.Controls.Add(this.enterEsc);
            this.panCon.Controls.Add(this.label1);
            this.panCon.Controls.Add(this.OrderListBox);
            // 
            // OrderListBox
            // 
            this.OrderListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.OrderListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OrderListBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(61)))));
            this.OrderListBox.FormattingEnabled = true;
            this.OrderListBox.ItemHeight = 15;
            this.OrderListBox.Location = new System.Drawing.Point(22, 24);
            this.OrderListBox.Name = "OrderListBox";
            this.OrderListBox.Size = new System.Drawing.Size(132, 390);
            this.OrderListBox.TabIndex = 129;
            this.OrderListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OrderListBox_DrawItem);
            this.OrderListBox.SelectedIndexChanged += new System.EventHandler(this.OrderListBox_SelectedIndexChanged);
            // 
            // enterEsc
            // 
            this.enterEsc.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterEsc.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterEsc.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterEsc.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterEsc.ForeColor = System.Drawing.SystemColors.Desktop;
            this.enterEsc.IsActive = 0;
            this.enterEsc.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.enterEsc.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterEsc.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterEsc.labStrText = "退出 Esc";
            this.enterEsc.Location = new System.Drawing.Point(605, 420);
            this.enterEsc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.enterEsc.Name = "enterEsc";
            this.enterEsc.Size = new System.Drawing.Size(95, 32);
            this.enterEsc.TabIndex = 161;
            this.enterEsc.Click += new System.EventHandler(this.enterEsc_Click);
            // 
            // baseText1
            // 
            this.baseText1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.baseText1.Location = new System.Drawing.Point(157, 17);
            this.baseText1.Margin = new System.Windows.Forms.Padding(0);
            this.baseText1.Name = "baseText1";
            this.baseText1.Padding = new System.Windows.Forms.Padding(1);
            this.baseText1.Size = new System.Drawing.Size(555, 392);
            this.baseText1.TabIndex = 164;
            // 
            // txtFilter
            // 
            this.txtFilter.Location = new System.Drawing.Point(165, 24);
            this.txtFilter.MinimumSize = new System.Drawing.Size(20, 20);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(535, 371);
            this.txtFilter.TabIndex = 163;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(61)))));
            this.label1.Location = new System.Drawing.Point(160, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(480, 26);
            this.label1.TabIndex = 133;
            // 
            // BulletinMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 497);
            this.Name = "BulletinMain";
            this.Text = "BulletinMain";
            this.Load += new System.EventHandler(this.BulletinMain_Load);
            this.panCon.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListBox OrderListBox;
        private BravoVo.UserControls.enterCon enterEsc;
        private System.Windows.Forms.WebBrowser txtFilter;
        private BravoVo.UserControls.UserControlPay.BaseText baseText1;
        private System.Windows.Forms.Label label1;
    }
}
