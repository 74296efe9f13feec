namespace BravoVo.UserControls.EncryptiControl
{
    partial class UCTextPay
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
            this.components = new System.ComponentModel.Container();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxEx1 = new BravoVo.UserControls.TextBoxEx(this.components);
            this.textBoxEx2 = new BravoVo.UserControls.TextBoxEx(this.components);
            this.textBoxEx3 = new BravoVo.UserControls.TextBoxEx(this.components);
            this.textBoxEx4 = new BravoVo.UserControls.TextBoxEx(this.components);
            this.textBoxEx5 = new BravoVo.UserControls.TextBoxEx(this.components);
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.BackColor = System.Drawing.Color.Transparent;
            this.tlpMain.ColumnCount = 5;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tlpMain.Controls.Add(this.textBoxEx1, 0, 0);
            this.tlpMain.Controls.Add(this.textBoxEx2, 1, 0);
            this.tlpMain.Controls.Add(this.textBoxEx3, 2, 0);
            this.tlpMain.Controls.Add(this.textBoxEx4, 3, 0);
            this.tlpMain.Controls.Add(this.textBoxEx5, 4, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 1;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(365, 28);
            this.tlpMain.TabIndex = 1;
            this.tlpMain.Click += new System.EventHandler(this.tlpMain_Click);
            // 
            // textBoxEx1
            // 
            this.textBoxEx1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxEx1.Location = new System.Drawing.Point(0, 0);
            this.textBoxEx1.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxEx1.Name = "textBoxEx1";
            this.textBoxEx1.Size = new System.Drawing.Size(73, 14);
            this.textBoxEx1.TabIndex = 0;
            this.textBoxEx1.Tag = "1";
            this.textBoxEx1.ZBPaint = false;
            this.textBoxEx1.Click += new System.EventHandler(this.tlpMain_Click);
            this.textBoxEx1.TextChanged += new System.EventHandler(this.textBoxEx_TextChanged);
            this.textBoxEx1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEx_KeyPress);
            // 
            // textBoxEx2
            // 
            this.textBoxEx2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxEx2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxEx2.Location = new System.Drawing.Point(73, 0);
            this.textBoxEx2.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxEx2.Name = "textBoxEx2";
            this.textBoxEx2.Size = new System.Drawing.Size(73, 14);
            this.textBoxEx2.TabIndex = 0;
            this.textBoxEx2.Tag = "2";
            this.textBoxEx2.ZBPaint = false;
            this.textBoxEx2.Click += new System.EventHandler(this.tlpMain_Click);
            this.textBoxEx2.TextChanged += new System.EventHandler(this.textBoxEx_TextChanged);
            this.textBoxEx2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEx_KeyPress);
            // 
            // textBoxEx3
            // 
            this.textBoxEx3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxEx3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxEx3.Location = new System.Drawing.Point(146, 0);
            this.textBoxEx3.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxEx3.Name = "textBoxEx3";
            this.textBoxEx3.Size = new System.Drawing.Size(73, 14);
            this.textBoxEx3.TabIndex = 0;
            this.textBoxEx3.Tag = "3";
            this.textBoxEx3.ZBPaint = false;
            this.textBoxEx3.Click += new System.EventHandler(this.tlpMain_Click);
            this.textBoxEx3.TextChanged += new System.EventHandler(this.textBoxEx_TextChanged);
            this.textBoxEx3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEx_KeyPress);
            // 
            // textBoxEx4
            // 
            this.textBoxEx4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxEx4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxEx4.Location = new System.Drawing.Point(219, 0);
            this.textBoxEx4.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxEx4.Name = "textBoxEx4";
            this.textBoxEx4.Size = new System.Drawing.Size(73, 14);
            this.textBoxEx4.TabIndex = 0;
            this.textBoxEx4.Tag = "4";
            this.textBoxEx4.ZBPaint = false;
            this.textBoxEx4.Click += new System.EventHandler(this.tlpMain_Click);
            this.textBoxEx4.TextChanged += new System.EventHandler(this.textBoxEx_TextChanged);
            this.textBoxEx4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEx_KeyPress);
            // 
            // textBoxEx5
            // 
            this.textBoxEx5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxEx5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxEx5.Location = new System.Drawing.Point(292, 0);
            this.textBoxEx5.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxEx5.Name = "textBoxEx5";
            this.textBoxEx5.Size = new System.Drawing.Size(73, 14);
            this.textBoxEx5.TabIndex = 0;
            this.textBoxEx5.Tag = "5";
            this.textBoxEx5.ZBPaint = false;
            this.textBoxEx5.Click += new System.EventHandler(this.tlpMain_Click);
            this.textBoxEx5.TextChanged += new System.EventHandler(this.textBoxEx_TextChanged);
            this.textBoxEx5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEx_KeyPress);
            // 
            // UCTextPay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tlpMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UCTextPay";
            this.Size = new System.Drawing.Size(365, 28);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private BravoVo.UserControls.TextBoxEx textBoxEx1;
        private BravoVo.UserControls.TextBoxEx textBoxEx2;
        private BravoVo.UserControls.TextBoxEx textBoxEx3;
        private BravoVo.UserControls.TextBoxEx textBoxEx4;
        private BravoVo.UserControls.TextBoxEx textBoxEx5;
    }
}
