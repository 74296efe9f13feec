namespace BravoVo.VipForm
{
    partial class VipProInfo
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VipProInfo));
            this.bt_Cancel = new BravoVo.UserControls.UButton();
            this.btn_Confirm = new BravoVo.UserControls.UButton();
            this.keyBoard1 = new BravoVo.UserControls.UserControlPay.KeyBoard();
            this.VipInfoPanel = new System.Windows.Forms.TableLayoutPanel();
            this.VipInfos = new System.Windows.Forms.TableLayoutPanel();
            this.panCon.SuspendLayout();
            this.VipInfoPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(680, 54);
            this.lableTitle.Text = "会员特色属性";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.keyBoard1);
            this.panCon.Controls.Add(this.btn_Confirm);
            this.panCon.Controls.Add(this.bt_Cancel);
            this.panCon.Controls.Add(this.VipInfoPanel);
            this.panCon.Size = new System.Drawing.Size(692, 487);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(631, 0);
            // 
            // bt_Cancel
            // 
            this.bt_Cancel.BackColor = System.Drawing.Color.White;
            this.bt_Cancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bt_Cancel.BackgroundImage")));
            this.bt_Cancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bt_Cancel.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("bt_Cancel.defaultBackImage")));
            this.bt_Cancel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.bt_Cancel.IsActive = 2;
            this.bt_Cancel.labColor = System.Drawing.Color.Black;
            this.bt_Cancel.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.bt_Cancel.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bt_Cancel.labStrText = "退出(Esc)";
            this.bt_Cancel.Location = new System.Drawing.Point(498, 435);
            this.bt_Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Size = new System.Drawing.Size(100, 40);
            this.bt_Cancel.TabIndex = 123;
            this.bt_Cancel.Click += new System.EventHandler(this.bt_Cancel_Click);
            // 
            // btn_Confirm
            // 
            this.btn_Confirm.BackColor = System.Drawing.Color.White;
            this.btn_Confirm.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Confirm.BackgroundImage")));
            this.btn_Confirm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Confirm.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_Confirm.defaultBackImage")));
            this.btn_Confirm.IsActive = 1;
            this.btn_Confirm.labColor = System.Drawing.Color.White;
            this.btn_Confirm.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_Confirm.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Confirm.labStrText = "确定(Enter)";
            this.btn_Confirm.Location = new System.Drawing.Point(295, 434);
            this.btn_Confirm.Margin = new System.Windows.Forms.Padding(0);
            this.btn_Confirm.Name = "btn_Confirm";
            this.btn_Confirm.Size = new System.Drawing.Size(100, 40);
            this.btn_Confirm.TabIndex = 122;
            this.btn_Confirm.Click += new System.EventHandler(this.btn_Confirm_Click);
            // 
            // keyBoard1
            // 
            this.keyBoard1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.keyBoard1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(239)))), ((int)(((byte)(243)))));
            this.keyBoard1.IsPosBack = false;
            this.keyBoard1.Location = new System.Drawing.Point(443, 148);
            this.keyBoard1.Name = "keyBoard1";
            this.keyBoard1.Padding = new System.Windows.Forms.Padding(1);
            this.keyBoard1.ShowClose = true;
            this.keyBoard1.Size = new System.Drawing.Size(238, 195);
            this.keyBoard1.TabIndex = 10019;
            // 
            // VipInfoPanel
            // 
            this.VipInfoPanel.ColumnCount = 2;
            this.VipInfoPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 545F));
            this.VipInfoPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 198F));
            this.VipInfoPanel.Controls.Add(this.VipInfos, 0, 0);
            this.VipInfoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.VipInfoPanel.Location = new System.Drawing.Point(0, 0);
            this.VipInfoPanel.Name = "VipInfoPanel";
            this.VipInfoPanel.RowCount = 1;
            this.VipInfoPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 528F));
            this.VipInfoPanel.Size = new System.Drawing.Size(692, 428);
            this.VipInfoPanel.TabIndex = 124;
            // 
            // VipInfos
            // 
            this.VipInfos.ColumnCount = 2;
            this.VipInfos.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            this.VipInfos.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 364F));
            this.VipInfos.Dock = System.Windows.Forms.DockStyle.Top;
            this.VipInfos.Location = new System.Drawing.Point(3, 104);
            this.VipInfos.Name = "VipInfos";
            this.VipInfos.RowCount = 10;
            this.VipInfos.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.VipInfos.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.VipInfos.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.VipInfos.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.VipInfos.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.VipInfos.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.VipInfos.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.VipInfos.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.VipInfos.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.VipInfos.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.VipInfos.Size = new System.Drawing.Size(539, 421);
            this.VipInfos.TabIndex = 125;
            // 
            // VipProInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(696, 546);
            this.Name = "VipProInfo";
            this.Text = "VipProInfo";
            this.TitleSize = new System.Drawing.Size(692, 54);
            this.Load += new System.EventHandler(this.VipProInfo_Load);
            this.panCon.ResumeLayout(false);
            this.VipInfoPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BravoVo.UserControls.UserControlPay.KeyBoard keyBoard1;
        private BravoVo.UserControls.UButton bt_Cancel;
        private BravoVo.UserControls.UButton btn_Confirm;
        private System.Windows.Forms.TableLayoutPanel VipInfoPanel;
        private System.Windows.Forms.TableLayoutPanel VipInfos;
    }
}
