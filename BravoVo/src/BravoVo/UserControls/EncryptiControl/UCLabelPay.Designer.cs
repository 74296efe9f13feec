namespace BravoVo.UserControls.EncryptiControl
{
    partial class UCLabelPay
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
            this.lableEx1 = new BravoVo.UserControls.LableEx(this.components);
            this.lableEx2 = new BravoVo.UserControls.LableEx(this.components);
            this.lableEx3 = new BravoVo.UserControls.LableEx(this.components);
            this.lableEx4 = new BravoVo.UserControls.LableEx(this.components);
            this.lableEx5 = new BravoVo.UserControls.LableEx(this.components);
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
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.Controls.Add(this.lableEx1, 0, 0);
            this.tlpMain.Controls.Add(this.lableEx2, 1, 0);
            this.tlpMain.Controls.Add(this.lableEx3, 2, 0);
            this.tlpMain.Controls.Add(this.lableEx4, 3, 0);
            this.tlpMain.Controls.Add(this.lableEx5, 4, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 1;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(339, 41);
            this.tlpMain.TabIndex = 0;
            // 
            // lableEx1
            // 
            this.lableEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lableEx1.Location = new System.Drawing.Point(0, 0);
            this.lableEx1.Margin = new System.Windows.Forms.Padding(0);
            this.lableEx1.Name = "lableEx1";
            this.lableEx1.Size = new System.Drawing.Size(67, 41);
            this.lableEx1.TabIndex = 0;
            this.lableEx1.Tag = "1";
            this.lableEx1.Text = "0.00";
            this.lableEx1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lableEx1.ZBPaint = false;
            // 
            // lableEx2
            // 
            this.lableEx2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lableEx2.Location = new System.Drawing.Point(67, 0);
            this.lableEx2.Margin = new System.Windows.Forms.Padding(0);
            this.lableEx2.Name = "lableEx2";
            this.lableEx2.Size = new System.Drawing.Size(67, 41);
            this.lableEx2.TabIndex = 0;
            this.lableEx2.Tag = "2";
            this.lableEx2.Text = "0.00";
            this.lableEx2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lableEx2.ZBPaint = false;
            // 
            // lableEx3
            // 
            this.lableEx3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lableEx3.Location = new System.Drawing.Point(134, 0);
            this.lableEx3.Margin = new System.Windows.Forms.Padding(0);
            this.lableEx3.Name = "lableEx3";
            this.lableEx3.Size = new System.Drawing.Size(67, 41);
            this.lableEx3.TabIndex = 0;
            this.lableEx3.Tag = "3";
            this.lableEx3.Text = "0.00";
            this.lableEx3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lableEx3.ZBPaint = false;
            // 
            // lableEx4
            // 
            this.lableEx4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lableEx4.Location = new System.Drawing.Point(201, 0);
            this.lableEx4.Margin = new System.Windows.Forms.Padding(0);
            this.lableEx4.Name = "lableEx4";
            this.lableEx4.Size = new System.Drawing.Size(67, 41);
            this.lableEx4.TabIndex = 0;
            this.lableEx4.Tag = "4";
            this.lableEx4.Text = "0.00";
            this.lableEx4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lableEx4.ZBPaint = false;
            // 
            // lableEx5
            // 
            this.lableEx5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lableEx5.Location = new System.Drawing.Point(268, 0);
            this.lableEx5.Margin = new System.Windows.Forms.Padding(0);
            this.lableEx5.Name = "lableEx5";
            this.lableEx5.Size = new System.Drawing.Size(71, 41);
            this.lableEx5.TabIndex = 0;
            this.lableEx5.Tag = "5";
            this.lableEx5.Text = "0.00";
            this.lableEx5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lableEx5.ZBPaint = false;
            // 
            // UCLabelPay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tlpMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UCLabelPay";
            this.Size = new System.Drawing.Size(339, 41);
            this.tlpMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private BravoVo.UserControls.LableEx lableEx1;
        private BravoVo.UserControls.LableEx lableEx2;
        private BravoVo.UserControls.LableEx lableEx3;
        private BravoVo.UserControls.LableEx lableEx4;
        private BravoVo.UserControls.LableEx lableEx5;
    }
}
