namespace BravoVo.VipManage
{
    partial class FrmOpenIC_TypeSelected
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
            this.enterCon1 = new BravoVo.UserControls.enterCon();
            this.enterCon2 = new BravoVo.UserControls.enterCon();
            this.btnClose = new BravoVo.UserControls.enterCon();
            this.enterCon3 = new BravoVo.UserControls.enterCon();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(65, 20);
            this.labtit.Text = "批量开卡";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.enterCon3);
            this.panCon.Controls.Add(this.btnClose);
            this.panCon.Controls.Add(this.enterCon2);
            this.panCon.Controls.Add(this.enterCon1);
            this.panCon.Size = new System.Drawing.Size(524, 394);

            // 
            // enterCon1
            // 
            this.enterCon1.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterCon1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterCon1.IsActive = 0;
            this.enterCon1.labColor = System.Drawing.Color.White;
            this.enterCon1.labFont = new System.Drawing.Font("微软雅黑", 15.75F);
            this.enterCon1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.labStrText = "发放匿名卡（F1）";
            this.enterCon1.Location = new System.Drawing.Point(26, 81);
            this.enterCon1.Name = "enterCon1";
            this.enterCon1.Size = new System.Drawing.Size(224, 71);
            this.enterCon1.TabIndex = 0;
            this.enterCon1.Click += new System.EventHandler(this.enterCon1_Click);
            // 
            // enterCon2
            // 
            this.enterCon2.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterCon2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon2.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterCon2.IsActive = 0;
            this.enterCon2.labColor = System.Drawing.Color.White;
            this.enterCon2.labFont = new System.Drawing.Font("微软雅黑", 15.75F);
            this.enterCon2.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon2.labStrText = "发放购物卡（F2）";
            this.enterCon2.Location = new System.Drawing.Point(280, 81);
            this.enterCon2.Name = "enterCon2";
            this.enterCon2.Size = new System.Drawing.Size(224, 71);
            this.enterCon2.TabIndex = 0;
            this.enterCon2.Click += new System.EventHandler(this.enterCon2_Click);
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
            this.btnClose.labStrText = "退出(Esc)";
            this.btnClose.Location = new System.Drawing.Point(416, 329);
            this.btnClose.Margin = new System.Windows.Forms.Padding(0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 35);
            this.btnClose.TabIndex = 132;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // enterCon3
            // 
            this.enterCon3.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterCon3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon3.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterCon3.IsActive = 0;
            this.enterCon3.labColor = System.Drawing.Color.White;
            this.enterCon3.labFont = new System.Drawing.Font("微软雅黑", 15.75F);
            this.enterCon3.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon3.labStrText = "绑定老会员发卡（F3）";
            this.enterCon3.Location = new System.Drawing.Point(26, 201);
            this.enterCon3.Name = "enterCon3";
            this.enterCon3.Size = new System.Drawing.Size(224, 71);
            this.enterCon3.TabIndex = 133;
            this.enterCon3.Click += new System.EventHandler(this.enterCon3_Click);
            // 
            // FrmOpenIC_TypeSelected
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 425);
            this.Name = "FrmOpenIC_TypeSelected";
            this.Text = "FrmOpenIC_TypeSelected";
            this.panCon.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private BravoVo.UserControls.enterCon enterCon2;
        private BravoVo.UserControls.enterCon enterCon1;
        private BravoVo.UserControls.enterCon btnClose;
        private BravoVo.UserControls.enterCon enterCon3;
    }
}
