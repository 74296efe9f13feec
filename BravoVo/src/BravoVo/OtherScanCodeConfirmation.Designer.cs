namespace BravoVo
{
    partial class OtherScanCodeConfirmation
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
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.txtPayCode = new System.Windows.Forms.TextBox();
            this.EscBtn = new BravoVo.UserControls.enterCon();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.label1 = new System.Windows.Forms.Label();
            this.ConfrimBtn = new BravoVo.UserControls.enterCon();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtPayCode
            // 
            this.txtPayCode.Location = new System.Drawing.Point(48, 92);
            this.txtPayCode.Name = "txtPayCode";
            this.txtPayCode.Size = new System.Drawing.Size(190, 21);
            this.txtPayCode.TabIndex = 0;
            // 
            // EscBtn
            // 
            this.EscBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.EscBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.EscBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.EscBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EscBtn.ForeColor = System.Drawing.SystemColors.Desktop;
            this.EscBtn.IsActive = 0;
            this.EscBtn.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.EscBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EscBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.EscBtn.labStrText = "取消 Esc";
            this.EscBtn.Location = new System.Drawing.Point(151, 201);
            this.EscBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.EscBtn.Name = "EscBtn";
            this.EscBtn.Size = new System.Drawing.Size(100, 32);
            this.EscBtn.TabIndex = 182;
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "人工确认";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(284, 262);
            this.pageBorder1.TabIndex = 41;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(116)))), ((int)(((byte)(140)))));
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(46, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 183;
            this.label1.Text = "请输入商户单号";
            // 
            // ConfrimBtn
            // 
            this.ConfrimBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.ConfrimBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ConfrimBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.ConfrimBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ConfrimBtn.IsActive = 0;
            this.ConfrimBtn.labColor = System.Drawing.Color.White;
            this.ConfrimBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ConfrimBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ConfrimBtn.labStrText = "确定 Enter";
            this.ConfrimBtn.Location = new System.Drawing.Point(35, 201);
            this.ConfrimBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ConfrimBtn.Name = "ConfrimBtn";
            this.ConfrimBtn.Size = new System.Drawing.Size(100, 32);
            this.ConfrimBtn.TabIndex = 184;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(46, 147);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(137, 12);
            this.label2.TabIndex = 183;
            this.label2.Text = "注：商户单号为退款凭证";
            // 
            // OtherScanCodeConfirmation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.ConfrimBtn);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.EscBtn);
            this.Controls.Add(this.txtPayCode);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ShoubeiConfirmation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ShoubeiPay";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private System.Windows.Forms.TextBox txtPayCode;
        private BravoVo.UserControls.enterCon EscBtn;
        private System.Windows.Forms.Label label1;
        private BravoVo.UserControls.enterCon ConfrimBtn;
        private System.Windows.Forms.Label label2;
    }
}
