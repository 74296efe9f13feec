namespace BravoVo.FuctionForm
{
    partial class VipResetPW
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VipResetPW));
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.Text_VipPw = new System.Windows.Forms.TextBox();
            this.Text_NewPW = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Text_VipCarId = new System.Windows.Forms.TextBox();
            this.Exit = new BravoVo.UserControls.enterCon();
            this.Ent = new BravoVo.UserControls.ImageButton();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(18, 131);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 16);
            this.label5.TabIndex = 126;
            this.label5.Text = "确认密码：";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(32, 89);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(68, 16);
            this.label7.TabIndex = 125;
            this.label7.Text = "新密码：";
            // 
            // Text_VipPw
            // 
            this.Text_VipPw.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Text_VipPw.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Text_VipPw.Location = new System.Drawing.Point(97, 125);
            this.Text_VipPw.Name = "Text_VipPw";
            this.Text_VipPw.Size = new System.Drawing.Size(180, 23);
            this.Text_VipPw.TabIndex = 303;
            this.Text_VipPw.UseSystemPasswordChar = true;
            this.Text_VipPw.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Text_VipPw_KeyDown);
            // 
            // Text_NewPW
            // 
            this.Text_NewPW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Text_NewPW.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Text_NewPW.Location = new System.Drawing.Point(97, 86);
            this.Text_NewPW.Name = "Text_NewPW";
            this.Text_NewPW.Size = new System.Drawing.Size(180, 23);
            this.Text_NewPW.TabIndex = 302;
            this.Text_NewPW.UseSystemPasswordChar = true;
            this.Text_NewPW.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Text_NewPW_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(18, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 16);
            this.label1.TabIndex = 305;
            this.label1.Text = "身份证号：";
            // 
            // Text_VipCarId
            // 
            this.Text_VipCarId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Text_VipCarId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Text_VipCarId.Location = new System.Drawing.Point(97, 48);
            this.Text_VipCarId.Name = "Text_VipCarId";
            this.Text_VipCarId.Size = new System.Drawing.Size(180, 23);
            this.Text_VipCarId.TabIndex = 301;
            // 
            // Exit
            // 
            this.Exit.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.Exit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Exit.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.Exit.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Exit.IsActive = 0;
            this.Exit.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.Exit.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Exit.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Exit.labStrText = "退出(Esc)";
            this.Exit.Location = new System.Drawing.Point(172, 172);
            this.Exit.Margin = new System.Windows.Forms.Padding(0);
            this.Exit.Name = "Exit";
            this.Exit.Size = new System.Drawing.Size(90, 34);
            this.Exit.TabIndex = 308;
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // Ent
            // 
            this.Ent.BackColor = System.Drawing.Color.Transparent;
            this.Ent.Content = "确定(Enter)";
            this.Ent.DefaultBgImage = global::BravoVo.Properties.Resources.btn_blue;
            this.Ent.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Ent.ForeColor = System.Drawing.Color.White;
            this.Ent.Location = new System.Drawing.Point(55, 172);
            this.Ent.Margin = new System.Windows.Forms.Padding(0);
            this.Ent.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("Ent.MoueseHoverBgImage")));
            this.Ent.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("Ent.MouseClickImage")));
            this.Ent.Name = "Ent";
            this.Ent.Size = new System.Drawing.Size(91, 34);
            this.Ent.TabIndex = 307;
            this.Ent.Click += new System.EventHandler(this.Ent_Click);
            this.Ent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Ent_KeyDown);
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "重置会员密码";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(310, 230);
            this.pageBorder1.TabIndex = 309;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(116)))), ((int)(((byte)(140)))));
            // 
            // VipResetPW
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(310, 230);
            this.Controls.Add(this.Exit);
            this.Controls.Add(this.Ent);
            this.Controls.Add(this.Text_VipCarId);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Text_NewPW);
            this.Controls.Add(this.Text_VipPw);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "VipResetPW";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "会员密码重置";
            this.Load += new System.EventHandler(this.VipResetPW_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox Text_VipPw;
        private System.Windows.Forms.TextBox Text_NewPW;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox Text_VipCarId;
        private UserControls.enterCon Exit;
        private UserControls.ImageButton Ent;
        private UserControls.function.pageBorder pageBorder1;
    }
}
