namespace BravoVo.MenuSetting.SystemSetting
{
    partial class SettingMenu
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

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.baseMenuButton0 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton1 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton2 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton8 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton3 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton5 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton6 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton7 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton9 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.ContenBox = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panCon.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(65, 20);
            this.labtit.Text = "系统设置";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.tableLayoutPanel2);
            this.panCon.Size = new System.Drawing.Size(798, 569);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 155F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.ContenBox, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel7, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(798, 569);
            this.tableLayoutPanel2.TabIndex = 8;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(252)))), ((int)(((byte)(252)))));
            this.flowLayoutPanel1.Controls.Add(this.baseMenuButton0);
            this.flowLayoutPanel1.Controls.Add(this.baseMenuButton1);
            this.flowLayoutPanel1.Controls.Add(this.baseMenuButton2);
            this.flowLayoutPanel1.Controls.Add(this.baseMenuButton8);
            this.flowLayoutPanel1.Controls.Add(this.baseMenuButton3);
            this.flowLayoutPanel1.Controls.Add(this.baseMenuButton5);
            this.flowLayoutPanel1.Controls.Add(this.baseMenuButton6);
            this.flowLayoutPanel1.Controls.Add(this.baseMenuButton7);
            this.flowLayoutPanel1.Controls.Add(this.baseMenuButton9);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.tableLayoutPanel2.SetRowSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(155, 569);
            this.flowLayoutPanel1.TabIndex = 9;
            // 
            // baseMenuButton0
            // 
            this.baseMenuButton0.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            this.baseMenuButton0.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton0.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton0.LabText = "基础设置";
            this.baseMenuButton0.Location = new System.Drawing.Point(0, 0);
            this.baseMenuButton0.LogoImage = global::BravoVo.Properties.Resources.logo_base;
            this.baseMenuButton0.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton0.Name = "baseMenuButton0";
            this.baseMenuButton0.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton0.TabIndex = 0;
            this.baseMenuButton0.Click += new System.EventHandler(this.eleClick);
            // 
            // baseMenuButton1
            // 
            this.baseMenuButton1.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton1.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton1.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton1.LabText = "外接设备设置";
            this.baseMenuButton1.Location = new System.Drawing.Point(0, 60);
            this.baseMenuButton1.LogoImage = global::BravoVo.Properties.Resources.logo_outsetting;
            this.baseMenuButton1.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton1.Name = "baseMenuButton1";
            this.baseMenuButton1.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton1.TabIndex = 1;
            this.baseMenuButton1.Click += new System.EventHandler(this.eleClick);
            // 
            // baseMenuButton2
            // 
            this.baseMenuButton2.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton2.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton2.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton2.LabText = "打印设置";
            this.baseMenuButton2.Location = new System.Drawing.Point(0, 120);
            this.baseMenuButton2.LogoImage = global::BravoVo.Properties.Resources.logo_print;
            this.baseMenuButton2.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton2.Name = "baseMenuButton2";
            this.baseMenuButton2.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton2.TabIndex = 2;
            this.baseMenuButton2.Click += new System.EventHandler(this.eleClick);
            // 
            // baseMenuButton8
            // 
            this.baseMenuButton8.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton8.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton8.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton8.LabText = "厨打设置";
            this.baseMenuButton8.Location = new System.Drawing.Point(0, 180);
            this.baseMenuButton8.LogoImage = global::BravoVo.Properties.Resources.logo_CookPrinter;
            this.baseMenuButton8.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton8.Name = "baseMenuButton8";
            this.baseMenuButton8.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton8.TabIndex = 8;
            this.baseMenuButton8.Click += new System.EventHandler(this.eleClick);
            // 
            // baseMenuButton3
            // 
            this.baseMenuButton3.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton3.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton3.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton3.LabText = "快捷键设置";
            this.baseMenuButton3.Location = new System.Drawing.Point(0, 240);
            this.baseMenuButton3.LogoImage = global::BravoVo.Properties.Resources.logo_shortcutkey;
            this.baseMenuButton3.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton3.Name = "baseMenuButton3";
            this.baseMenuButton3.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton3.TabIndex = 3;
            this.baseMenuButton3.Click += new System.EventHandler(this.eleClick);
            // 
            // baseMenuButton5
            // 
            this.baseMenuButton5.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton5.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton5.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton5.LabText = "收银设置";
            this.baseMenuButton5.Location = new System.Drawing.Point(0, 300);
            this.baseMenuButton5.LogoImage = global::BravoVo.Properties.Resources.logo_retailsetting;
            this.baseMenuButton5.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton5.Name = "baseMenuButton5";
            this.baseMenuButton5.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton5.TabIndex = 5;
            this.baseMenuButton5.Click += new System.EventHandler(this.eleClick);
            // 
            // baseMenuButton6
            // 
            this.baseMenuButton6.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton6.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton6.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton6.LabText = "付款设置";
            this.baseMenuButton6.Location = new System.Drawing.Point(0, 360);
            this.baseMenuButton6.LogoImage = global::BravoVo.Properties.Resources.logo_paysetting;
            this.baseMenuButton6.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton6.Name = "baseMenuButton6";
            this.baseMenuButton6.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton6.TabIndex = 6;
            this.baseMenuButton6.Click += new System.EventHandler(this.eleClick);
            // 
            // baseMenuButton7
            // 
            this.baseMenuButton7.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton7.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton7.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton7.LabText = "享钱设置";
            this.baseMenuButton7.Location = new System.Drawing.Point(0, 420);
            this.baseMenuButton7.LogoImage = global::BravoVo.Properties.Resources.logo_xqsetting;
            this.baseMenuButton7.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton7.Name = "baseMenuButton7";
            this.baseMenuButton7.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton7.TabIndex = 7;
            this.baseMenuButton7.Click += new System.EventHandler(this.eleClick);
            // 
            // baseMenuButton9
            // 
            this.baseMenuButton9.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton9.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton9.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton9.LabText = "慧眼AI";
            this.baseMenuButton9.Location = new System.Drawing.Point(0, 480);
            this.baseMenuButton9.LogoImage = global::BravoVo.Properties.Resources.logo_AI;
            this.baseMenuButton9.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton9.Name = "baseMenuButton9";
            this.baseMenuButton9.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton9.TabIndex = 9;
            this.baseMenuButton9.Click += new System.EventHandler(this.eleClick);
            // 
            // ContenBox
            // 
            this.ContenBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(250)))), ((int)(((byte)(251)))));
            this.ContenBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContenBox.Location = new System.Drawing.Point(156, 0);
            this.ContenBox.Margin = new System.Windows.Forms.Padding(0);
            this.ContenBox.Name = "ContenBox";
            this.tableLayoutPanel2.SetRowSpan(this.ContenBox, 2);
            this.ContenBox.Size = new System.Drawing.Size(642, 569);
            this.ContenBox.TabIndex = 10;
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.Gainsboro;
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(155, 0);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.tableLayoutPanel2.SetRowSpan(this.panel7, 2);
            this.panel7.Size = new System.Drawing.Size(1, 569);
            this.panel7.TabIndex = 11;
            // 
            // SettingMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingMenu";
            this.Text = "基础设置";
            this.Load += new System.EventHandler(this.SettingMenu_Load);
            this.panCon.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel ContenBox;
        private BravoVo.UserControls.Btn.BaseMenuButton baseMenuButton0;
        private BravoVo.UserControls.Btn.BaseMenuButton baseMenuButton1;
        private BravoVo.UserControls.Btn.BaseMenuButton baseMenuButton2;
        private BravoVo.UserControls.Btn.BaseMenuButton baseMenuButton3;
        private BravoVo.UserControls.Btn.BaseMenuButton baseMenuButton5;
        private BravoVo.UserControls.Btn.BaseMenuButton baseMenuButton6;
        private BravoVo.UserControls.Btn.BaseMenuButton baseMenuButton7;
        private System.Windows.Forms.Panel panel7;
        private BravoVo.UserControls.Btn.BaseMenuButton baseMenuButton8;
        private BravoVo.UserControls.Btn.BaseMenuButton baseMenuButton9;
    }
}
