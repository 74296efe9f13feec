namespace BravoVo.UserControls
{
    partial class NewKeyNum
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
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lbl7 = new BravoVo.UserControls.NewLabNum();
            this.lbl8 = new BravoVo.UserControls.NewLabNum();
            this.lbl9 = new BravoVo.UserControls.NewLabNum();
            this.lbl4 = new BravoVo.UserControls.NewLabNum();
            this.lbl5 = new BravoVo.UserControls.NewLabNum();
            this.lbl6 = new BravoVo.UserControls.NewLabNum();
            this.lbl1 = new BravoVo.UserControls.NewLabNum();
            this.lbl2 = new BravoVo.UserControls.NewLabNum();
            this.lbl3 = new BravoVo.UserControls.NewLabNum();
            this.lblClear = new BravoVo.UserControls.NewLabNum();
            this.lbl0 = new BravoVo.UserControls.NewLabNum();
            this.lblPoint = new BravoVo.UserControls.NewLabNum();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.BackColor = System.Drawing.Color.White;
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Controls.Add(this.lbl7, 0, 2);
            this.tlpMain.Controls.Add(this.lbl8, 1, 2);
            this.tlpMain.Controls.Add(this.lbl9, 2, 2);
            this.tlpMain.Controls.Add(this.lbl4, 0, 1);
            this.tlpMain.Controls.Add(this.lbl5, 1, 1);
            this.tlpMain.Controls.Add(this.lbl6, 2, 1);
            this.tlpMain.Controls.Add(this.lbl1, 0, 0);
            this.tlpMain.Controls.Add(this.lbl2, 1, 0);
            this.tlpMain.Controls.Add(this.lbl3, 2, 0);
            this.tlpMain.Controls.Add(this.lblClear, 2, 3);
            this.tlpMain.Controls.Add(this.lbl0, 1, 3);
            this.tlpMain.Controls.Add(this.lblPoint, 0, 3);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 4;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.Size = new System.Drawing.Size(415, 306);
            this.tlpMain.TabIndex = 0;
            this.tlpMain.Paint += new System.Windows.Forms.PaintEventHandler(this.tlpMain_Paint);
            // 
            // lbl7
            // 
            this.lbl7.BackColor = System.Drawing.Color.Transparent;
            this.lbl7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lbl7.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbl7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl7.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.lbl7.keyId = "7";
            this.lbl7.LabBackColor = System.Drawing.Color.Transparent;
            this.lbl7.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbl7.labStrText = "7";
            this.lbl7.Location = new System.Drawing.Point(1, 153);
            this.lbl7.Margin = new System.Windows.Forms.Padding(1);
            this.lbl7.Name = "lbl7";
            this.lbl7.Size = new System.Drawing.Size(136, 74);
            this.lbl7.TabIndex = 0;
            this.lbl7.Click += new System.EventHandler(this.KeyClick);
            // 
            // lbl8
            // 
            this.lbl8.BackColor = System.Drawing.Color.Transparent;
            this.lbl8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lbl8.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbl8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl8.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.lbl8.keyId = "8";
            this.lbl8.LabBackColor = System.Drawing.Color.Transparent;
            this.lbl8.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbl8.labStrText = "8";
            this.lbl8.Location = new System.Drawing.Point(139, 153);
            this.lbl8.Margin = new System.Windows.Forms.Padding(1);
            this.lbl8.Name = "lbl8";
            this.lbl8.Size = new System.Drawing.Size(136, 74);
            this.lbl8.TabIndex = 1;
            this.lbl8.Click += new System.EventHandler(this.KeyClick);
            // 
            // lbl9
            // 
            this.lbl9.BackColor = System.Drawing.Color.Transparent;
            this.lbl9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lbl9.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbl9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl9.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.lbl9.keyId = "9";
            this.lbl9.LabBackColor = System.Drawing.Color.Transparent;
            this.lbl9.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbl9.labStrText = "9";
            this.lbl9.Location = new System.Drawing.Point(277, 153);
            this.lbl9.Margin = new System.Windows.Forms.Padding(1);
            this.lbl9.Name = "lbl9";
            this.lbl9.Size = new System.Drawing.Size(137, 74);
            this.lbl9.TabIndex = 2;
            this.lbl9.Click += new System.EventHandler(this.KeyClick);
            // 
            // lbl4
            // 
            this.lbl4.BackColor = System.Drawing.Color.Transparent;
            this.lbl4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lbl4.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl4.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.lbl4.keyId = "4";
            this.lbl4.LabBackColor = System.Drawing.Color.Transparent;
            this.lbl4.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbl4.labStrText = "4";
            this.lbl4.Location = new System.Drawing.Point(1, 77);
            this.lbl4.Margin = new System.Windows.Forms.Padding(1);
            this.lbl4.Name = "lbl4";
            this.lbl4.Size = new System.Drawing.Size(136, 74);
            this.lbl4.TabIndex = 4;
            this.lbl4.Click += new System.EventHandler(this.KeyClick);
            // 
            // lbl5
            // 
            this.lbl5.BackColor = System.Drawing.Color.Transparent;
            this.lbl5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lbl5.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbl5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl5.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.lbl5.keyId = "5";
            this.lbl5.LabBackColor = System.Drawing.Color.Transparent;
            this.lbl5.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbl5.labStrText = "5";
            this.lbl5.Location = new System.Drawing.Point(139, 77);
            this.lbl5.Margin = new System.Windows.Forms.Padding(1);
            this.lbl5.Name = "lbl5";
            this.lbl5.Size = new System.Drawing.Size(136, 74);
            this.lbl5.TabIndex = 5;
            this.lbl5.Click += new System.EventHandler(this.KeyClick);
            // 
            // lbl6
            // 
            this.lbl6.BackColor = System.Drawing.Color.Transparent;
            this.lbl6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lbl6.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbl6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl6.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.lbl6.keyId = "6";
            this.lbl6.LabBackColor = System.Drawing.Color.Transparent;
            this.lbl6.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbl6.labStrText = "6";
            this.lbl6.Location = new System.Drawing.Point(277, 77);
            this.lbl6.Margin = new System.Windows.Forms.Padding(1);
            this.lbl6.Name = "lbl6";
            this.lbl6.Size = new System.Drawing.Size(137, 74);
            this.lbl6.TabIndex = 6;
            this.lbl6.Click += new System.EventHandler(this.KeyClick);
            // 
            // lbl1
            // 
            this.lbl1.BackColor = System.Drawing.Color.Transparent;
            this.lbl1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lbl1.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl1.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.lbl1.keyId = "1";
            this.lbl1.LabBackColor = System.Drawing.Color.Transparent;
            this.lbl1.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbl1.labStrText = "1";
            this.lbl1.Location = new System.Drawing.Point(1, 1);
            this.lbl1.Margin = new System.Windows.Forms.Padding(1);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(136, 74);
            this.lbl1.TabIndex = 8;
            this.lbl1.Click += new System.EventHandler(this.KeyClick);
            // 
            // lbl2
            // 
            this.lbl2.BackColor = System.Drawing.Color.Transparent;
            this.lbl2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lbl2.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl2.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.lbl2.keyId = "2";
            this.lbl2.LabBackColor = System.Drawing.Color.Transparent;
            this.lbl2.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbl2.labStrText = "2";
            this.lbl2.Location = new System.Drawing.Point(139, 1);
            this.lbl2.Margin = new System.Windows.Forms.Padding(1);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(136, 74);
            this.lbl2.TabIndex = 9;
            this.lbl2.Click += new System.EventHandler(this.KeyClick);
            // 
            // lbl3
            // 
            this.lbl3.BackColor = System.Drawing.Color.Transparent;
            this.lbl3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lbl3.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl3.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.lbl3.keyId = "3";
            this.lbl3.LabBackColor = System.Drawing.Color.Transparent;
            this.lbl3.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbl3.labStrText = "3";
            this.lbl3.Location = new System.Drawing.Point(277, 1);
            this.lbl3.Margin = new System.Windows.Forms.Padding(1);
            this.lbl3.Name = "lbl3";
            this.lbl3.Size = new System.Drawing.Size(137, 74);
            this.lbl3.TabIndex = 10;
            this.lbl3.Click += new System.EventHandler(this.KeyClick);
            // 
            // lblClear
            // 
            this.lblClear.BackColor = System.Drawing.Color.Transparent;
            this.lblClear.BackgroundImage = global::BravoVo.Properties.Resources.ClearBtn;
            this.lblClear.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.lblClear.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblClear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblClear.Font = new System.Drawing.Font("微软雅黑", 15F);
            this.lblClear.keyId = null;
            this.lblClear.LabBackColor = System.Drawing.Color.Transparent;
            this.lblClear.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblClear.labStrText = "";
            this.lblClear.Location = new System.Drawing.Point(277, 229);
            this.lblClear.Margin = new System.Windows.Forms.Padding(1);
            this.lblClear.Name = "lblClear";
            this.lblClear.Size = new System.Drawing.Size(137, 76);
            this.lblClear.TabIndex = 11;
            this.lblClear.Click += new System.EventHandler(this.BackspaceClick);
            // 
            // lbl0
            // 
            this.lbl0.BackColor = System.Drawing.Color.Transparent;
            this.lbl0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lbl0.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbl0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl0.Font = new System.Drawing.Font("微软雅黑", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl0.keyId = "0";
            this.lbl0.LabBackColor = System.Drawing.Color.Transparent;
            this.lbl0.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbl0.labStrText = "0";
            this.lbl0.Location = new System.Drawing.Point(139, 229);
            this.lbl0.Margin = new System.Windows.Forms.Padding(1);
            this.lbl0.Name = "lbl0";
            this.lbl0.Size = new System.Drawing.Size(136, 76);
            this.lbl0.TabIndex = 12;
            this.lbl0.Click += new System.EventHandler(this.KeyClick);
            // 
            // lblPoint
            // 
            this.lblPoint.BackColor = System.Drawing.Color.Transparent;
            this.lblPoint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lblPoint.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPoint.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.lblPoint.keyId = ".";
            this.lblPoint.LabBackColor = System.Drawing.Color.Transparent;
            this.lblPoint.LabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblPoint.labStrText = ".";
            this.lblPoint.Location = new System.Drawing.Point(1, 229);
            this.lblPoint.Margin = new System.Windows.Forms.Padding(1);
            this.lblPoint.Name = "lblPoint";
            this.lblPoint.Size = new System.Drawing.Size(136, 76);
            this.lblPoint.TabIndex = 13;
            this.lblPoint.Click += new System.EventHandler(this.KeyClick);
            // 
            // NewKeyNum
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "NewKeyNum";
            this.Size = new System.Drawing.Size(415, 306);
            this.tlpMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private NewLabNum lbl7;
        private NewLabNum lbl8;
        private NewLabNum lbl9;
        private NewLabNum lbl4;
        private NewLabNum lbl5;
        private NewLabNum lbl6;
        private NewLabNum lbl1;
        private NewLabNum lbl2;
        private NewLabNum lbl3;
        private NewLabNum lbl0;
        private NewLabNum lblPoint;
        public NewLabNum lblClear;
    }
}
