namespace BravoVo.MainMenu.SystemSetting.RetailSet
{
    partial class NewBaseSetting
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewBaseSetting));
            this.cbFullNumShow = new System.Windows.Forms.CheckBox();
            this.chUseSpeech = new System.Windows.Forms.CheckBox();
            this.chOffTheNetSale = new System.Windows.Forms.CheckBox();
            this.chCancelHotKey = new System.Windows.Forms.CheckBox();
            this.cbExitTime = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chBIsEnabledSignal = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chBIsEnabledTouch = new System.Windows.Forms.CheckBox();
            this.cbPosStorage = new System.Windows.Forms.ComboBox();
            this.cbBranchId = new System.Windows.Forms.ComboBox();
            this.chkShutDown = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.chkPosAutoStart = new System.Windows.Forms.CheckBox();
            this.enterConSelectBranch = new BravoVo.UserControls.UButton();
            this.btnExit = new BravoVo.UserControls.UButton();
            this.txtDomainName = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.btnSave = new BravoVo.UserControls.UButton();
            this.txtPosId = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.picTestConn = new BravoVo.UserControls.UButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbFullNumShow
            // 
            this.cbFullNumShow.AutoSize = true;
            this.cbFullNumShow.Checked = true;
            this.cbFullNumShow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFullNumShow.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.cbFullNumShow.Location = new System.Drawing.Point(41, 347);
            this.cbFullNumShow.Name = "cbFullNumShow";
            this.cbFullNumShow.Size = new System.Drawing.Size(106, 23);
            this.cbFullNumShow.TabIndex = 10;
            this.cbFullNumShow.Text = "启用虚拟键盘";
            this.cbFullNumShow.UseVisualStyleBackColor = true;
            // 
            // chUseSpeech
            // 
            this.chUseSpeech.AutoSize = true;
            this.chUseSpeech.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.chUseSpeech.Location = new System.Drawing.Point(41, 470);
            this.chUseSpeech.Name = "chUseSpeech";
            this.chUseSpeech.Size = new System.Drawing.Size(80, 23);
            this.chUseSpeech.TabIndex = 13;
            this.chUseSpeech.Text = "语音播报";
            this.chUseSpeech.UseVisualStyleBackColor = true;
            // 
            // chOffTheNetSale
            // 
            this.chOffTheNetSale.AutoSize = true;
            this.chOffTheNetSale.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.chOffTheNetSale.Location = new System.Drawing.Point(41, 429);
            this.chOffTheNetSale.Name = "chOffTheNetSale";
            this.chOffTheNetSale.Size = new System.Drawing.Size(80, 23);
            this.chOffTheNetSale.TabIndex = 12;
            this.chOffTheNetSale.Text = "断网销售";
            this.chOffTheNetSale.UseVisualStyleBackColor = true;
            // 
            // chCancelHotKey
            // 
            this.chCancelHotKey.AutoSize = true;
            this.chCancelHotKey.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.chCancelHotKey.Location = new System.Drawing.Point(41, 388);
            this.chCancelHotKey.Name = "chCancelHotKey";
            this.chCancelHotKey.Size = new System.Drawing.Size(145, 23);
            this.chCancelHotKey.TabIndex = 11;
            this.chCancelHotKey.Text = "默认关闭收银快捷键";
            this.chCancelHotKey.UseVisualStyleBackColor = true;
            // 
            // cbExitTime
            // 
            this.cbExitTime.DisplayMember = "Value";
            this.cbExitTime.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.cbExitTime.FormattingEnabled = true;
            this.cbExitTime.Location = new System.Drawing.Point(119, 184);
            this.cbExitTime.Name = "cbExitTime";
            this.cbExitTime.Size = new System.Drawing.Size(192, 27);
            this.cbExitTime.TabIndex = 7;
            this.cbExitTime.ValueMember = "Key";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label2.Location = new System.Drawing.Point(38, 187);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 19);
            this.label2.TabIndex = 10024;
            this.label2.Text = "屏保时间";
            // 
            // chBIsEnabledSignal
            // 
            this.chBIsEnabledSignal.AutoSize = true;
            this.chBIsEnabledSignal.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.chBIsEnabledSignal.Location = new System.Drawing.Point(500, 470);
            this.chBIsEnabledSignal.Name = "chBIsEnabledSignal";
            this.chBIsEnabledSignal.Size = new System.Drawing.Size(106, 23);
            this.chBIsEnabledSignal.TabIndex = 14;
            this.chBIsEnabledSignal.Text = "自动校验网络";
            this.chBIsEnabledSignal.UseVisualStyleBackColor = true;
            this.chBIsEnabledSignal.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.5F);
            this.label1.Location = new System.Drawing.Point(320, 149);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 17);
            this.label1.TabIndex = 6;
            this.label1.Text = "(只能输入字母或数字)";
            // 
            // chBIsEnabledTouch
            // 
            this.chBIsEnabledTouch.AutoSize = true;
            this.chBIsEnabledTouch.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.chBIsEnabledTouch.Location = new System.Drawing.Point(41, 224);
            this.chBIsEnabledTouch.Name = "chBIsEnabledTouch";
            this.chBIsEnabledTouch.Size = new System.Drawing.Size(119, 23);
            this.chBIsEnabledTouch.TabIndex = 10009;
            this.chBIsEnabledTouch.Text = "启用触摸屏模式";
            this.chBIsEnabledTouch.UseVisualStyleBackColor = true;
            // 
            // cbPosStorage
            // 
            this.cbPosStorage.DisplayMember = "Value";
            this.cbPosStorage.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.cbPosStorage.FormattingEnabled = true;
            this.cbPosStorage.Location = new System.Drawing.Point(119, 107);
            this.cbPosStorage.Name = "cbPosStorage";
            this.cbPosStorage.Size = new System.Drawing.Size(345, 27);
            this.cbPosStorage.TabIndex = 4;
            this.cbPosStorage.ValueMember = "Key";
            // 
            // cbBranchId
            // 
            this.cbBranchId.BackColor = System.Drawing.SystemColors.Window;
            this.cbBranchId.DisplayMember = "Value";
            this.cbBranchId.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.cbBranchId.FormattingEnabled = true;
            this.cbBranchId.Location = new System.Drawing.Point(119, 51);
            this.cbBranchId.Name = "cbBranchId";
            this.cbBranchId.Size = new System.Drawing.Size(344, 27);
            this.cbBranchId.TabIndex = 2;
            this.cbBranchId.ValueMember = "Key";
            // 
            // chkShutDown
            // 
            this.chkShutDown.AutoSize = true;
            this.chkShutDown.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.chkShutDown.Location = new System.Drawing.Point(41, 306);
            this.chkShutDown.Name = "chkShutDown";
            this.chkShutDown.Size = new System.Drawing.Size(80, 23);
            this.chkShutDown.TabIndex = 9;
            this.chkShutDown.Text = "退出关机";
            this.chkShutDown.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label9.Location = new System.Drawing.Point(38, 110);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(61, 19);
            this.label9.TabIndex = 10013;
            this.label9.Text = "出货仓库";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label12.Location = new System.Drawing.Point(38, 55);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(61, 19);
            this.label12.TabIndex = 10012;
            this.label12.Text = "本地机构";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label13.Location = new System.Drawing.Point(38, 149);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(66, 19);
            this.label13.TabIndex = 10011;
            this.label13.Text = "POS 机号";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label14.Location = new System.Drawing.Point(38, 18);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(61, 19);
            this.label14.TabIndex = 10010;
            this.label14.Text = "蛙笑网址";
            // 
            // chkPosAutoStart
            // 
            this.chkPosAutoStart.AutoSize = true;
            this.chkPosAutoStart.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.chkPosAutoStart.Location = new System.Drawing.Point(41, 265);
            this.chkPosAutoStart.Name = "chkPosAutoStart";
            this.chkPosAutoStart.Size = new System.Drawing.Size(120, 23);
            this.chkPosAutoStart.TabIndex = 9;
            this.chkPosAutoStart.Text = "POS系统自启动";
            this.toolTip1.SetToolTip(this.chkPosAutoStart, "需要有注册表的修改权限，否则修改无效");
            this.chkPosAutoStart.UseVisualStyleBackColor = true;
            // 
            // enterConSelectBranch
            // 
            this.enterConSelectBranch.BackColor = System.Drawing.Color.White;
            this.enterConSelectBranch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("enterConSelectBranch.BackgroundImage")));
            this.enterConSelectBranch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterConSelectBranch.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("enterConSelectBranch.defaultBackImage")));
            this.enterConSelectBranch.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.enterConSelectBranch.IsActive = 1;
            this.enterConSelectBranch.labColor = System.Drawing.Color.White;
            this.enterConSelectBranch.labFont = new System.Drawing.Font("微软雅黑", 10.5F);
            this.enterConSelectBranch.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterConSelectBranch.labStrText = "选择机构(F6)";
            this.enterConSelectBranch.Location = new System.Drawing.Point(479, 49);
            this.enterConSelectBranch.Margin = new System.Windows.Forms.Padding(0);
            this.enterConSelectBranch.Name = "enterConSelectBranch";
            this.enterConSelectBranch.Size = new System.Drawing.Size(104, 30);
            this.enterConSelectBranch.TabIndex = 3;
            this.enterConSelectBranch.Click += new System.EventHandler(this.enterConSelectBranch_Click);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.White;
            this.btnExit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnExit.BackgroundImage")));
            this.btnExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnExit.defaultBackImage")));
            this.btnExit.IsActive = 2;
            this.btnExit.labColor = System.Drawing.Color.Black;
            this.btnExit.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExit.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.labStrText = "退出(Esc)";
            this.btnExit.Location = new System.Drawing.Point(323, 518);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(95, 35);
            this.btnExit.TabIndex = 16;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // txtDomainName
            // 
            this.txtDomainName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtDomainName.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtDomainName.Enabled = false;
            this.txtDomainName.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.txtDomainName.Location = new System.Drawing.Point(119, 14);
            this.txtDomainName.Margin = new System.Windows.Forms.Padding(0);
            this.txtDomainName.MaxLength = 32767;
            this.txtDomainName.Multiline = false;
            this.txtDomainName.Name = "txtDomainName";
            this.txtDomainName.NewBackColor = System.Drawing.SystemColors.Window;
            this.txtDomainName.PasswordChar = '\0';
            this.txtDomainName.ReadOnly = false;
            this.txtDomainName.Size = new System.Drawing.Size(344, 27);
            this.txtDomainName.TabIndex = 0;
            this.txtDomainName.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDomainName.TextIndex = 0;
            this.txtDomainName.UseSystemPasswordChar = false;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.White;
            this.btnSave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSave.BackgroundImage")));
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnSave.defaultBackImage")));
            this.btnSave.IsActive = 1;
            this.btnSave.labColor = System.Drawing.Color.White;
            this.btnSave.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSave.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.labStrText = "保存(Enter)";
            this.btnSave.Location = new System.Drawing.Point(201, 519);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(95, 35);
            this.btnSave.TabIndex = 15;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtPosId
            // 
            this.txtPosId.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtPosId.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtPosId.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.txtPosId.Location = new System.Drawing.Point(119, 145);
            this.txtPosId.Margin = new System.Windows.Forms.Padding(0);
            this.txtPosId.MaxLength = 2;
            this.txtPosId.Multiline = false;
            this.txtPosId.Name = "txtPosId";
            this.txtPosId.NewBackColor = System.Drawing.SystemColors.Window;
            this.txtPosId.PasswordChar = '\0';
            this.txtPosId.ReadOnly = false;
            this.txtPosId.Size = new System.Drawing.Size(192, 27);
            this.txtPosId.TabIndex = 5;
            this.txtPosId.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtPosId.TextIndex = 0;
            this.txtPosId.UseSystemPasswordChar = false;
            // 
            // picTestConn
            // 
            this.picTestConn.BackColor = System.Drawing.Color.White;
            this.picTestConn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picTestConn.BackgroundImage")));
            this.picTestConn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picTestConn.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("picTestConn.defaultBackImage")));
            this.picTestConn.IsActive = 1;
            this.picTestConn.labColor = System.Drawing.Color.White;
            this.picTestConn.labFont = new System.Drawing.Font("微软雅黑", 10.5F);
            this.picTestConn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picTestConn.labStrText = "切换服务器(F1)";
            this.picTestConn.Location = new System.Drawing.Point(480, 10);
            this.picTestConn.Margin = new System.Windows.Forms.Padding(0);
            this.picTestConn.Name = "picTestConn";
            this.picTestConn.Size = new System.Drawing.Size(104, 30);
            this.picTestConn.TabIndex = 1;
            this.picTestConn.Click += new System.EventHandler(this.picTestConn_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label3.ForeColor = System.Drawing.Color.Blue;
            this.label3.Location = new System.Drawing.Point(117, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(344, 17);
            this.label3.TabIndex = 10024;
            this.label3.Text = "注意：在后台机构信息中勾选允许零售，同步数据后才能被选到";
            // 
            // NewBaseSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(624, 560);
            this.Controls.Add(this.cbFullNumShow);
            this.Controls.Add(this.chUseSpeech);
            this.Controls.Add(this.chOffTheNetSale);
            this.Controls.Add(this.enterConSelectBranch);
            this.Controls.Add(this.chCancelHotKey);
            this.Controls.Add(this.cbExitTime);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.chBIsEnabledSignal);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chBIsEnabledTouch);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.txtDomainName);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtPosId);
            this.Controls.Add(this.cbPosStorage);
            this.Controls.Add(this.cbBranchId);
            this.Controls.Add(this.picTestConn);
            this.Controls.Add(this.chkPosAutoStart);
            this.Controls.Add(this.chkShutDown);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label14);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "NewBaseSetting";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NewBaseSetting";
            this.Load += new System.EventHandler(this.BaseSetting_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbFullNumShow;
        private System.Windows.Forms.CheckBox chUseSpeech;
        private System.Windows.Forms.CheckBox chOffTheNetSale;
        private BravoVo.UserControls.UButton enterConSelectBranch;
        private System.Windows.Forms.CheckBox chCancelHotKey;
        private System.Windows.Forms.ComboBox cbExitTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chBIsEnabledSignal;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chBIsEnabledTouch;
        private BravoVo.UserControls.UButton btnExit;
        private BravoVo.UserControls.TextBox.TextBoxFall txtDomainName;
        private BravoVo.UserControls.UButton btnSave;
        private BravoVo.UserControls.TextBox.TextBoxFall txtPosId;
        private System.Windows.Forms.ComboBox cbPosStorage;
        private System.Windows.Forms.ComboBox cbBranchId;
        private BravoVo.UserControls.UButton picTestConn;
        private System.Windows.Forms.CheckBox chkShutDown;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox chkPosAutoStart;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label3;
    }
}
