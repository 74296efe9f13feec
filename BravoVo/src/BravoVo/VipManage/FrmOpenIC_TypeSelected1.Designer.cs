namespace BravoVo.VipManage
{
    partial class FrmOpenIC_TypeSelected1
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.cbxCardFlag = new System.Windows.Forms.ComboBox();
            this.btnClose = new BravoVo.UserControls.enterCon();
            this.btnSure = new BravoVo.UserControls.enterCon();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(79, 20);
            this.labtit.Text = "选择卡类别";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.btnSure);
            this.panCon.Controls.Add(this.btnClose);
            this.panCon.Controls.Add(this.cbxCardFlag);
            this.panCon.Controls.Add(this.label3);
            this.panCon.Size = new System.Drawing.Size(377, 155);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.label3.Location = new System.Drawing.Point(25, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 20);
            this.label3.TabIndex = 130;
            this.label3.Text = "卡类别：";
            // 
            // cbxCardFlag
            // 
            this.cbxCardFlag.BackColor = System.Drawing.SystemColors.Window;
            this.cbxCardFlag.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.cbxCardFlag.FormattingEnabled = true;
            this.cbxCardFlag.Location = new System.Drawing.Point(100, 29);
            this.cbxCardFlag.Name = "cbxCardFlag";
            this.cbxCardFlag.Size = new System.Drawing.Size(211, 28);
            this.cbxCardFlag.TabIndex = 131;
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnClose.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnClose.IsActive = 0;
            this.btnClose.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnClose.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClose.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.labStrText = "取消（Esc）";
            this.btnClose.Location = new System.Drawing.Point(221, 84);
            this.btnClose.Margin = new System.Windows.Forms.Padding(0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 35);
            this.btnClose.TabIndex = 132;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSure
            // 
            this.btnSure.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnSure.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSure.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnSure.IsActive = 0;
            this.btnSure.labColor = System.Drawing.Color.White;
            this.btnSure.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSure.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSure.labStrText = "确定（Enter）";
            this.btnSure.Location = new System.Drawing.Point(102, 84);
            this.btnSure.Margin = new System.Windows.Forms.Padding(0);
            this.btnSure.Name = "btnSure";
            this.btnSure.Size = new System.Drawing.Size(104, 35);
            this.btnSure.TabIndex = 133;
            this.btnSure.Click += new System.EventHandler(this.btnSure_Click);
            // 
            // FrmOpenIC_TypeSelected1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(379, 186);
            this.Name = "FrmOpenIC_TypeSelected1";
            this.Text = "FrmOpenIC_TypeSelected";
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbxCardFlag;
        private BravoVo.UserControls.enterCon btnClose;
        private BravoVo.UserControls.enterCon btnSure;
    }
}
