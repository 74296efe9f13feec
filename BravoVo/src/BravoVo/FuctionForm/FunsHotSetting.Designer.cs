namespace BravoVo.FuctionForm
{
    partial class FunsHotSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunsHotSetting));
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.PanConInfo = new System.Windows.Forms.FlowLayoutPanel();
            this.hotKeyButton0 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton1 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton2 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKey7 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton3 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton4 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton5 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton6 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_ok = new BravoVo.UserControls.ImageButton();
            this.panCon.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.PanConInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(93, 20);
            this.labtit.Text = "常用功能设置";
            // 
            // panCon
            // 
            this.panCon.BackColor = System.Drawing.Color.FromArgb(245, 246, 250);
            this.panCon.Controls.Add(this.btn_ok);
            this.panCon.Controls.Add(this.label2);
            this.panCon.Controls.Add(this.panel7);
            this.panCon.Size = new System.Drawing.Size(528, 359);
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.White;
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel7.Controls.Add(this.panel6);
            this.panel7.Controls.Add(this.label1);
            this.panel7.Controls.Add(this.PanConInfo);
            this.panel7.Location = new System.Drawing.Point(-4, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(533, 299);
            this.panel7.TabIndex = 83;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.radioButton2);
            this.panel6.Controls.Add(this.radioButton1);
            this.panel6.Location = new System.Drawing.Point(81, 18);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(268, 24);
            this.panel6.TabIndex = 85;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(62, 4);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(47, 16);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "两排";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(9, 5);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(47, 16);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "一排";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 84;
            this.label1.Text = "显 示:";
            // 
            // PanConInfo
            // 
            this.PanConInfo.Controls.Add(this.hotKeyButton0);
            this.PanConInfo.Controls.Add(this.hotKeyButton1);
            this.PanConInfo.Controls.Add(this.hotKeyButton2);
            this.PanConInfo.Controls.Add(this.hotKey7);
            this.PanConInfo.Controls.Add(this.hotKeyButton3);
            this.PanConInfo.Controls.Add(this.hotKeyButton4);
            this.PanConInfo.Controls.Add(this.hotKeyButton5);
            this.PanConInfo.Controls.Add(this.hotKeyButton6);
            this.PanConInfo.Location = new System.Drawing.Point(15, 56);
            this.PanConInfo.Name = "PanConInfo";
            this.PanConInfo.Size = new System.Drawing.Size(503, 124);
            this.PanConInfo.TabIndex = 83;
            // 
            // hotKeyButton0
            // 
            this.hotKeyButton0.BackColor = System.Drawing.Color.FromArgb(227, 235, 254);
            this.hotKeyButton0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton0.labHotKey = "";
            this.hotKeyButton0.labId = "10014";
            this.hotKeyButton0.labStr = "重打印";
            this.hotKeyButton0.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton0.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton0.Location = new System.Drawing.Point(2, 2);
            this.hotKeyButton0.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton0.Name = "hotKeyButton0";
            this.hotKeyButton0.Size = new System.Drawing.Size(120, 50);
            this.hotKeyButton0.TabIndex = 64;
            this.hotKeyButton0.Click += new System.EventHandler(this.FunClick);
            // 
            // hotKeyButton1
            // 
            this.hotKeyButton1.BackColor = System.Drawing.Color.FromArgb(227, 235, 254);
            this.hotKeyButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton1.labHotKey = "";
            this.hotKeyButton1.labId = "10008";
            this.hotKeyButton1.labStr = "退货";
            this.hotKeyButton1.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton1.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton1.Location = new System.Drawing.Point(126, 2);
            this.hotKeyButton1.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton1.Name = "hotKeyButton1";
            this.hotKeyButton1.Size = new System.Drawing.Size(120, 50);
            this.hotKeyButton1.TabIndex = 61;
            this.hotKeyButton1.Click += new System.EventHandler(this.FunClick);
            // 
            // hotKeyButton2
            // 
            this.hotKeyButton2.BackColor = System.Drawing.Color.FromArgb(227, 235, 254);
            this.hotKeyButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton2.labHotKey = "";
            this.hotKeyButton2.labId = "10022";
            this.hotKeyButton2.labStr = "换货";
            this.hotKeyButton2.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton2.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton2.Location = new System.Drawing.Point(250, 2);
            this.hotKeyButton2.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton2.Name = "hotKeyButton2";
            this.hotKeyButton2.Size = new System.Drawing.Size(120, 50);
            this.hotKeyButton2.TabIndex = 48;
            this.hotKeyButton2.Click += new System.EventHandler(this.FunClick);
            // 
            // hotKey7
            // 
            this.hotKey7.BackColor = System.Drawing.Color.FromArgb(227, 235, 254);
            this.hotKey7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKey7.labHotKey = "";
            this.hotKey7.labId = "20002";
            this.hotKey7.labStr = "...";
            this.hotKey7.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKey7.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKey7.Location = new System.Drawing.Point(374, 2);
            this.hotKey7.Margin = new System.Windows.Forms.Padding(2);
            this.hotKey7.Name = "hotKey7";
            this.hotKey7.Size = new System.Drawing.Size(120, 50);
            this.hotKey7.TabIndex = 50;
            // 
            // hotKeyButton3
            // 
            this.hotKeyButton3.BackColor = System.Drawing.Color.FromArgb(227, 235, 254);
            this.hotKeyButton3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton3.labHotKey = "";
            this.hotKeyButton3.labId = "10026";
            this.hotKeyButton3.labStr = "退零钱";
            this.hotKeyButton3.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton3.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton3.Location = new System.Drawing.Point(2, 56);
            this.hotKeyButton3.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton3.Name = "hotKeyButton3";
            this.hotKeyButton3.Size = new System.Drawing.Size(120, 50);
            this.hotKeyButton3.TabIndex = 51;
            this.hotKeyButton3.Click += new System.EventHandler(this.FunClick);
            // 
            // hotKeyButton4
            // 
            this.hotKeyButton4.BackColor = System.Drawing.Color.FromArgb(227, 235, 254);
            this.hotKeyButton4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton4.labHotKey = "";
            this.hotKeyButton4.labId = "20001";
            this.hotKeyButton4.labStr = "订单管理";
            this.hotKeyButton4.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton4.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton4.Location = new System.Drawing.Point(126, 56);
            this.hotKeyButton4.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton4.Name = "hotKeyButton4";
            this.hotKeyButton4.Size = new System.Drawing.Size(120, 50);
            this.hotKeyButton4.TabIndex = 69;
            this.hotKeyButton4.Click += new System.EventHandler(this.FunClick);
            // 
            // hotKeyButton5
            // 
            this.hotKeyButton5.BackColor = System.Drawing.Color.FromArgb(227, 235, 254);
            this.hotKeyButton5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton5.labHotKey = "";
            this.hotKeyButton5.labId = "10013";
            this.hotKeyButton5.labStr = "商品查询";
            this.hotKeyButton5.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton5.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton5.Location = new System.Drawing.Point(250, 56);
            this.hotKeyButton5.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton5.Name = "hotKeyButton5";
            this.hotKeyButton5.Size = new System.Drawing.Size(120, 50);
            this.hotKeyButton5.TabIndex = 72;
            this.hotKeyButton5.Click += new System.EventHandler(this.FunClick);
            // 
            // hotKeyButton6
            // 
            this.hotKeyButton6.BackColor = System.Drawing.Color.FromArgb(227, 235, 254);
            this.hotKeyButton6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton6.labHotKey = "";
            this.hotKeyButton6.labId = "10023";
            this.hotKeyButton6.labStr = "预设商品";
            this.hotKeyButton6.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton6.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton6.Location = new System.Drawing.Point(374, 56);
            this.hotKeyButton6.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton6.Name = "hotKeyButton6";
            this.hotKeyButton6.Size = new System.Drawing.Size(120, 50);
            this.hotKeyButton6.TabIndex = 49;
            this.hotKeyButton6.Click += new System.EventHandler(this.FunClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 325);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(185, 12);
            this.label2.TabIndex = 87;
            this.label2.Text = "说明：点击按钮可修改常用功能键";
            // 
            // btn_ok
            // 
            this.btn_ok.BackColor = System.Drawing.Color.Transparent;
            this.btn_ok.Content = "保存(F5)";
            this.btn_ok.DefaultBgImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_ok.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ok.ForeColor = System.Drawing.Color.White;
            this.btn_ok.Location = new System.Drawing.Point(414, 310);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MoueseHoverBgImage")));
            this.btn_ok.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_ok.MouseClickImage")));
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(100, 37);
            this.btn_ok.TabIndex = 151;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // FunsHotSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 390);
            this.Name = "FunsHotSetting";
            this.Text = "FunsSelect";
            this.Load += new System.EventHandler(this.FunsSelect_Load);
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.PanConInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel PanConInfo;
        private BravoVo.UserControls.Btn.HotKeyButton hotKeyButton0;
        private BravoVo.UserControls.Btn.HotKeyButton hotKeyButton1;
        private BravoVo.UserControls.Btn.HotKeyButton hotKeyButton2;
        private BravoVo.UserControls.Btn.HotKeyButton hotKey7;
        private BravoVo.UserControls.Btn.HotKeyButton hotKeyButton3;
        private BravoVo.UserControls.Btn.HotKeyButton hotKeyButton4;
        private BravoVo.UserControls.Btn.HotKeyButton hotKeyButton5;
        private BravoVo.UserControls.Btn.HotKeyButton hotKeyButton6;
        private BravoVo.UserControls.ImageButton btn_ok;
    }
}
