namespace BravoVo.MenuSetting.SystemSetting
{
    partial class NewHotKeySetting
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

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewHotKeySetting));
            this.panelFoot = new System.Windows.Forms.Panel();
            this.btnExit = new BravoVo.UserControls.UButton();
            this.btnRetrieveServerHotKeys = new BravoVo.UserControls.UButton();
            this.btnClearAll = new BravoVo.UserControls.UButton();
            this.btnSave = new BravoVo.UserControls.UButton();
            this.panelContent = new System.Windows.Forms.FlowLayoutPanel();
            this.panelFoot.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFoot
            // 
            this.panelFoot.BackColor = System.Drawing.SystemColors.Window;
            this.panelFoot.Controls.Add(this.btnExit);
            this.panelFoot.Controls.Add(this.btnRetrieveServerHotKeys);
            this.panelFoot.Controls.Add(this.btnClearAll);
            this.panelFoot.Controls.Add(this.btnSave);
            this.panelFoot.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFoot.Location = new System.Drawing.Point(0, 495);
            this.panelFoot.Margin = new System.Windows.Forms.Padding(0);
            this.panelFoot.Name = "panelFoot";
            this.panelFoot.Size = new System.Drawing.Size(635, 65);
            this.panelFoot.TabIndex = 1;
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
            this.btnExit.Location = new System.Drawing.Point(414, 21);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(90, 35);
            this.btnExit.TabIndex = 3;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnRetrieveServerHotKeys
            // 
            this.btnRetrieveServerHotKeys.BackColor = System.Drawing.Color.White;
            this.btnRetrieveServerHotKeys.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRetrieveServerHotKeys.BackgroundImage")));
            this.btnRetrieveServerHotKeys.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnRetrieveServerHotKeys.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnRetrieveServerHotKeys.defaultBackImage")));
            this.btnRetrieveServerHotKeys.IsActive = 1;
            this.btnRetrieveServerHotKeys.labColor = System.Drawing.Color.White;
            this.btnRetrieveServerHotKeys.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRetrieveServerHotKeys.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnRetrieveServerHotKeys.labStrText = "重置(F2)";
            this.btnRetrieveServerHotKeys.Location = new System.Drawing.Point(207, 21);
            this.btnRetrieveServerHotKeys.Margin = new System.Windows.Forms.Padding(0);
            this.btnRetrieveServerHotKeys.Name = "btnRetrieveServerHotKeys";
            this.btnRetrieveServerHotKeys.Size = new System.Drawing.Size(90, 35);
            this.btnRetrieveServerHotKeys.TabIndex = 1;
            this.btnRetrieveServerHotKeys.Click += new System.EventHandler(this.btnRetrieveServerHotKeys_Click);
            // 
            // btnClearAll
            // 
            this.btnClearAll.BackColor = System.Drawing.Color.White;
            this.btnClearAll.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClearAll.BackgroundImage")));
            this.btnClearAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClearAll.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnClearAll.defaultBackImage")));
            this.btnClearAll.IsActive = 1;
            this.btnClearAll.labColor = System.Drawing.Color.White;
            this.btnClearAll.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClearAll.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClearAll.labStrText = "清除(F3)";
            this.btnClearAll.Location = new System.Drawing.Point(311, 21);
            this.btnClearAll.Margin = new System.Windows.Forms.Padding(0);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new System.Drawing.Size(90, 35);
            this.btnClearAll.TabIndex = 2;
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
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
            this.btnSave.labStrText = "保存(F1)";
            this.btnSave.Location = new System.Drawing.Point(104, 21);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 35);
            this.btnSave.TabIndex = 0;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // panelContent
            // 
            this.panelContent.BackColor = System.Drawing.SystemColors.Window;
            this.panelContent.Location = new System.Drawing.Point(22, 0);
            this.panelContent.Margin = new System.Windows.Forms.Padding(0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(598, 495);
            this.panelContent.TabIndex = 0;
            // 
            // NewHotKeySetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(635, 560);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelFoot);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewHotKeySetting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "基础设置";
            this.Load += new System.EventHandler(this.HotKeySetting_Load);
            this.panelFoot.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panelFoot;
        private System.Windows.Forms.FlowLayoutPanel panelContent;
        private UserControls.UButton btnExit;
        private UserControls.UButton btnRetrieveServerHotKeys;
        private UserControls.UButton btnClearAll;
        private UserControls.UButton btnSave;
    }
}
