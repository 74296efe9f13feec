namespace BravoVo.MainMenu
{
    partial class SettingMenuNew
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams parm = base.CreateParams;
                parm.ExStyle |= 0x02000000;   // Turn on WS_EX_COMPOSITED
                if (BravoVo.App_Code._SysSetting.IsXpOr2003 == "true")
                    parm.ExStyle |= 0x80000;  //xp重叠窗体需设置此样式
                return parm;
            } 
        }
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.flpFunc = new System.Windows.Forms.FlowLayoutPanel();
            this.baseMenuButton0 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton1 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton2 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton3 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton5 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton6 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton7 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.baseMenuButton8 = new BravoVo.UserControls.Btn.BaseMenuButton();
            this.ContenBox = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panUpOrDown = new System.Windows.Forms.Panel();
            this.panUp = new System.Windows.Forms.Panel();
            this.lblDown = new System.Windows.Forms.Label();
            this.lblUp = new System.Windows.Forms.Label();
            this.panDown = new System.Windows.Forms.Panel();
            this.panCon.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flpFunc.SuspendLayout();
            this.panUpOrDown.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(786, 54);
            this.lableTitle.Text = "系统设置";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.tableLayoutPanel2);
            this.panCon.Size = new System.Drawing.Size(798, 543);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 155F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.flpFunc, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.ContenBox, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel7, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.panUpOrDown, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(798, 543);
            this.tableLayoutPanel2.TabIndex = 72;
            // 
            // flpFunc
            // 
            this.flpFunc.BackColor = System.Drawing.Color.White;
            this.flpFunc.Controls.Add(this.baseMenuButton0);
            this.flpFunc.Controls.Add(this.baseMenuButton1);
            this.flpFunc.Controls.Add(this.baseMenuButton2);
            this.flpFunc.Controls.Add(this.baseMenuButton3);
            this.flpFunc.Controls.Add(this.baseMenuButton5);
            this.flpFunc.Controls.Add(this.baseMenuButton6);
            this.flpFunc.Controls.Add(this.baseMenuButton7);
            this.flpFunc.Controls.Add(this.baseMenuButton8);
            this.flpFunc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpFunc.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpFunc.Location = new System.Drawing.Point(0, 0);
            this.flpFunc.Margin = new System.Windows.Forms.Padding(0);
            this.flpFunc.Name = "flpFunc";
            this.flpFunc.Size = new System.Drawing.Size(155, 473);
            this.flpFunc.TabIndex = 9;
            // 
            // baseMenuButton0
            // 
            this.baseMenuButton0.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            this.baseMenuButton0.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton0.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton0.LabText = "基础设置";
            this.baseMenuButton0.Location = new System.Drawing.Point(0, 0);
            this.baseMenuButton0.LogoImage = global::BravoVo.Properties.Resources.new_logo_base;
            this.baseMenuButton0.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton0.Name = "baseMenuButton0";
            this.baseMenuButton0.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton0.TabIndex = 1;
            this.baseMenuButton0.Click += new System.EventHandler(this.baseMenuButton0_Click);
            // 
            // baseMenuButton1
            // 
            this.baseMenuButton1.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton1.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton1.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton1.LabText = "外设设置";
            this.baseMenuButton1.Location = new System.Drawing.Point(0, 60);
            this.baseMenuButton1.LogoImage = global::BravoVo.Properties.Resources.new_logo_outsetting;
            this.baseMenuButton1.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton1.Name = "baseMenuButton1";
            this.baseMenuButton1.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton1.TabIndex = 2;
            this.baseMenuButton1.Click += new System.EventHandler(this.baseMenuButton0_Click);
            // 
            // baseMenuButton2
            // 
            this.baseMenuButton2.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton2.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton2.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton2.LabText = "打印设置";
            this.baseMenuButton2.Location = new System.Drawing.Point(0, 120);
            this.baseMenuButton2.LogoImage = global::BravoVo.Properties.Resources.new_logo_print;
            this.baseMenuButton2.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton2.Name = "baseMenuButton2";
            this.baseMenuButton2.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton2.TabIndex = 3;
            this.baseMenuButton2.Click += new System.EventHandler(this.baseMenuButton0_Click);
            // 
            // baseMenuButton3
            // 
            this.baseMenuButton3.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton3.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton3.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton3.LabText = "快捷键设置";
            this.baseMenuButton3.Location = new System.Drawing.Point(0, 180);
            this.baseMenuButton3.LogoImage = global::BravoVo.Properties.Resources.new_logo_shortcutkey;
            this.baseMenuButton3.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton3.Name = "baseMenuButton3";
            this.baseMenuButton3.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton3.TabIndex = 10;
            this.baseMenuButton3.Click += new System.EventHandler(this.baseMenuButton0_Click);
            // 
            // baseMenuButton5
            // 
            this.baseMenuButton5.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton5.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton5.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton5.LabText = "收银设置";
            this.baseMenuButton5.Location = new System.Drawing.Point(0, 240);
            this.baseMenuButton5.LogoImage = global::BravoVo.Properties.Resources.new_logo_retailsetting;
            this.baseMenuButton5.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton5.Name = "baseMenuButton5";
            this.baseMenuButton5.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton5.TabIndex = 12;
            this.baseMenuButton5.Click += new System.EventHandler(this.baseMenuButton0_Click);
            // 
            // baseMenuButton6
            // 
            this.baseMenuButton6.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton6.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton6.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton6.LabText = "付款设置";
            this.baseMenuButton6.Location = new System.Drawing.Point(0, 300);
            this.baseMenuButton6.LogoImage = global::BravoVo.Properties.Resources.new_logo_paysetting;
            this.baseMenuButton6.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton6.Name = "baseMenuButton6";
            this.baseMenuButton6.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton6.TabIndex = 13;
            this.baseMenuButton6.Click += new System.EventHandler(this.baseMenuButton0_Click);
            // 
            // baseMenuButton7
            // 
            this.baseMenuButton7.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton7.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton7.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton7.LabText = "享钱设置";
            this.baseMenuButton7.Location = new System.Drawing.Point(0, 360);
            this.baseMenuButton7.LogoImage = global::BravoVo.Properties.Resources.new_logo_xqsetting;
            this.baseMenuButton7.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton7.Name = "baseMenuButton7";
            this.baseMenuButton7.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton7.TabIndex = 14;
            this.baseMenuButton7.Click += new System.EventHandler(this.baseMenuButton0_Click);
            // 
            // baseMenuButton8
            // 
            this.baseMenuButton8.BackgroundColor = System.Drawing.Color.White;
            this.baseMenuButton8.FontColor = System.Drawing.SystemColors.ControlText;
            this.baseMenuButton8.FontStyle = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.baseMenuButton8.LabText = "慧眼AI";
            this.baseMenuButton8.Location = new System.Drawing.Point(155, 0);
            this.baseMenuButton8.LogoImage = global::BravoVo.Properties.Resources.logo_AI;
            this.baseMenuButton8.Margin = new System.Windows.Forms.Padding(0);
            this.baseMenuButton8.Name = "baseMenuButton8";
            this.baseMenuButton8.Size = new System.Drawing.Size(155, 60);
            this.baseMenuButton8.TabIndex = 9;
            this.baseMenuButton8.Visible = false;
            this.baseMenuButton8.Click += new System.EventHandler(this.baseMenuButton0_Click);
            // 
            // ContenBox
            // 
            this.ContenBox.BackColor = System.Drawing.Color.White;
            this.ContenBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContenBox.Location = new System.Drawing.Point(156, 0);
            this.ContenBox.Margin = new System.Windows.Forms.Padding(0);
            this.ContenBox.Name = "ContenBox";
            this.tableLayoutPanel2.SetRowSpan(this.ContenBox, 2);
            this.ContenBox.Size = new System.Drawing.Size(642, 543);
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
            this.panel7.Size = new System.Drawing.Size(1, 543);
            this.panel7.TabIndex = 11;
            // 
            // panUpOrDown
            // 
            this.panUpOrDown.Controls.Add(this.panUp);
            this.panUpOrDown.Controls.Add(this.lblDown);
            this.panUpOrDown.Controls.Add(this.lblUp);
            this.panUpOrDown.Controls.Add(this.panDown);
            this.panUpOrDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panUpOrDown.Location = new System.Drawing.Point(0, 473);
            this.panUpOrDown.Margin = new System.Windows.Forms.Padding(0);
            this.panUpOrDown.Name = "panUpOrDown";
            this.panUpOrDown.Size = new System.Drawing.Size(155, 70);
            this.panUpOrDown.TabIndex = 12;
            // 
            // panUp
            // 
            this.panUp.BackgroundImage = global::BravoVo.Properties.Resources.SysUp;
            this.panUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panUp.Location = new System.Drawing.Point(32, 9);
            this.panUp.Name = "panUp";
            this.panUp.Size = new System.Drawing.Size(35, 35);
            this.panUp.TabIndex = 0;
            this.panUp.Click += new System.EventHandler(this.panUp_Click);
            // 
            // lblDown
            // 
            this.lblDown.AutoSize = true;
            this.lblDown.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblDown.Location = new System.Drawing.Point(86, 45);
            this.lblDown.Name = "lblDown";
            this.lblDown.Size = new System.Drawing.Size(35, 19);
            this.lblDown.TabIndex = 1;
            this.lblDown.Text = "下载";
            this.lblDown.Click += new System.EventHandler(this.panDown_Click);
            // 
            // lblUp
            // 
            this.lblUp.AutoSize = true;
            this.lblUp.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblUp.Location = new System.Drawing.Point(32, 45);
            this.lblUp.Name = "lblUp";
            this.lblUp.Size = new System.Drawing.Size(35, 19);
            this.lblUp.TabIndex = 1;
            this.lblUp.Text = "上传";
            this.lblUp.Click += new System.EventHandler(this.panUp_Click);
            // 
            // panDown
            // 
            this.panDown.BackgroundImage = global::BravoVo.Properties.Resources.SysDown;
            this.panDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panDown.Location = new System.Drawing.Point(86, 9);
            this.panDown.Name = "panDown";
            this.panDown.Size = new System.Drawing.Size(35, 35);
            this.panDown.TabIndex = 0;
            this.panDown.Click += new System.EventHandler(this.panDown_Click);
            // 
            // SettingMenuNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "SettingMenuNew";
            this.Text = "SettingMenu";
            this.TitleSize = new System.Drawing.Size(798, 54);
            this.Load += new System.EventHandler(this.SettingMenuNew_Load);
            this.panCon.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.flpFunc.ResumeLayout(false);
            this.panUpOrDown.ResumeLayout(false);
            this.panUpOrDown.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flpFunc;
        private UserControls.Btn.BaseMenuButton baseMenuButton0;
        private UserControls.Btn.BaseMenuButton baseMenuButton1;
        private UserControls.Btn.BaseMenuButton baseMenuButton2;
        private System.Windows.Forms.Panel ContenBox;
        private System.Windows.Forms.Panel panel7;
        private UserControls.Btn.BaseMenuButton baseMenuButton8;
        private UserControls.Btn.BaseMenuButton baseMenuButton3;
        private UserControls.Btn.BaseMenuButton baseMenuButton5;
        private UserControls.Btn.BaseMenuButton baseMenuButton6;
        private UserControls.Btn.BaseMenuButton baseMenuButton7;
        private System.Windows.Forms.Panel panUpOrDown;
        private System.Windows.Forms.Panel panDown;
        private System.Windows.Forms.Panel panUp;
        private System.Windows.Forms.Label lblUp;
        private System.Windows.Forms.Label lblDown;
    }
}
