namespace BravoVo.MainMenu.SystemSetting
{
    partial class YLSWT_Setting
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
            this.lblBaseMerchantCode = new System.Windows.Forms.Label();
            this.tbBaseMerchantCode = new System.Windows.Forms.TextBox();
            this.lblMerchantCode = new System.Windows.Forms.Label();
            this.tbMerchantCode = new System.Windows.Forms.TextBox();
            this.lblTerminalCode = new System.Windows.Forms.Label();
            this.tbTerminalCode = new System.Windows.Forms.TextBox();
            this.btnClose = new BravoVo.UserControls.enterCon();
            this.btnSave = new BravoVo.UserControls.enterCon();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(107, 20);
            this.labtit.Text = "银联商务通配置";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.btnSave);
            this.panCon.Controls.Add(this.btnClose);
            this.panCon.Controls.Add(this.tbTerminalCode);
            this.panCon.Controls.Add(this.lblTerminalCode);
            this.panCon.Controls.Add(this.tbMerchantCode);
            this.panCon.Controls.Add(this.lblMerchantCode);
            this.panCon.Controls.Add(this.tbBaseMerchantCode);
            this.panCon.Controls.Add(this.lblBaseMerchantCode);
            this.panCon.Size = new System.Drawing.Size(516, 356);
            // 
            // lblBaseMerchantCode
            // 
            this.lblBaseMerchantCode.AutoSize = true;
            this.lblBaseMerchantCode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblBaseMerchantCode.Location = new System.Drawing.Point(62, 50);
            this.lblBaseMerchantCode.Name = "lblBaseMerchantCode";
            this.lblBaseMerchantCode.Size = new System.Drawing.Size(72, 16);
            this.lblBaseMerchantCode.TabIndex = 204;
            this.lblBaseMerchantCode.Text = "主商户号";
            // 
            // tbBaseMerchantCode
            // 
            this.tbBaseMerchantCode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbBaseMerchantCode.Location = new System.Drawing.Point(169, 40);
            this.tbBaseMerchantCode.Name = "tbBaseMerchantCode";
            this.tbBaseMerchantCode.Size = new System.Drawing.Size(239, 26);
            this.tbBaseMerchantCode.TabIndex = 205;
            // 
            // lblMerchantCode
            // 
            this.lblMerchantCode.AutoSize = true;
            this.lblMerchantCode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMerchantCode.Location = new System.Drawing.Point(62, 124);
            this.lblMerchantCode.Name = "lblMerchantCode";
            this.lblMerchantCode.Size = new System.Drawing.Size(72, 16);
            this.lblMerchantCode.TabIndex = 204;
            this.lblMerchantCode.Text = "子商户号";
            // 
            // tbMerchantCode
            // 
            this.tbMerchantCode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbMerchantCode.Location = new System.Drawing.Point(169, 121);
            this.tbMerchantCode.Name = "tbMerchantCode";
            this.tbMerchantCode.Size = new System.Drawing.Size(239, 26);
            this.tbMerchantCode.TabIndex = 207;
            // 
            // lblTerminalCode
            // 
            this.lblTerminalCode.AutoSize = true;
            this.lblTerminalCode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTerminalCode.Location = new System.Drawing.Point(78, 194);
            this.lblTerminalCode.Name = "lblTerminalCode";
            this.lblTerminalCode.Size = new System.Drawing.Size(56, 16);
            this.lblTerminalCode.TabIndex = 215;
            this.lblTerminalCode.Text = "终端号";
            // 
            // tbTerminalCode
            // 
            this.tbTerminalCode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbTerminalCode.Location = new System.Drawing.Point(169, 191);
            this.tbTerminalCode.Name = "tbTerminalCode";
            this.tbTerminalCode.Size = new System.Drawing.Size(239, 26);
            this.tbTerminalCode.TabIndex = 216;
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = BravoVo.Properties.Resources.btnwhite;
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.defaultBackImage = BravoVo.Properties.Resources.btnwhite;
            this.btnClose.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnClose.IsActive = 0;
            this.btnClose.labColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnClose.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClose.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.labStrText = "退出(Esc)";
            this.btnClose.Location = new System.Drawing.Point(227, 280);
            this.btnClose.Margin = new System.Windows.Forms.Padding(0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(84, 33);
            this.btnClose.TabIndex = 217;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackgroundImage = BravoVo.Properties.Resources.btnBlue;
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.defaultBackImage = BravoVo.Properties.Resources.btnBlue;
            this.btnSave.IsActive = 0;
            this.btnSave.labColor = System.Drawing.Color.White;
            this.btnSave.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSave.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.labStrText = "保存(Enter)";
            this.btnSave.Location = new System.Drawing.Point(324, 280);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(84, 33);
            this.btnSave.TabIndex = 218;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // YLSWT_Setting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(518, 387);
            this.Name = "YLSWT_Setting";
            this.Text = "YLSWT_Setting";
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblBaseMerchantCode;
        private System.Windows.Forms.TextBox tbBaseMerchantCode;
        private System.Windows.Forms.Label lblMerchantCode;
        private System.Windows.Forms.TextBox tbMerchantCode;
        private System.Windows.Forms.Label lblTerminalCode;
        private System.Windows.Forms.TextBox tbTerminalCode;
        private BravoVo.UserControls.enterCon btnClose;
        private BravoVo.UserControls.enterCon btnSave;
    }
}
