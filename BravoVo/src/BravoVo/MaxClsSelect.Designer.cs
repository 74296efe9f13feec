namespace BravoVo
{
    partial class MaxClsSelect
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel ClsPage;
        private labButton PageTop;
        private labButton PageDown;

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
            this.ClsPage = new System.Windows.Forms.TableLayoutPanel();
            this.PageTop = new BravoVo.labButton();
            this.PageDown = new BravoVo.labButton();
            this.ClsPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // ClsPage
            // 
            this.ClsPage.ColumnCount = 3;
            this.ClsPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ClsPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ClsPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ClsPage.Controls.Add(this.PageTop, 1, 0);
            this.ClsPage.Controls.Add(this.PageDown, 2, 0);
            this.ClsPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ClsPage.Location = new System.Drawing.Point(0, 0);
            this.ClsPage.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.ClsPage.Name = "ClsPage";
            this.ClsPage.RowCount = 1;
            this.ClsPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ClsPage.Size = new System.Drawing.Size(651, 60);
            this.ClsPage.TabIndex = 1;
            // 
            // PageTop
            // 
            this.PageTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(195)))), ((int)(((byte)(220)))));
            this.PageTop.BackgroundImage = global::BravoVo.Properties.Resources.retailpre;
            this.PageTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.PageTop.defaultColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(195)))), ((int)(((byte)(220)))));
            this.PageTop.defaultForeColor = System.Drawing.Color.Empty;
            this.PageTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PageTop.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.PageTop.labFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.PageTop.labForeColor = System.Drawing.SystemColors.ControlText;
            this.PageTop.labText = " ";
            this.PageTop.Location = new System.Drawing.Point(561, 0);
            this.PageTop.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.PageTop.Name = "PageTop";
            this.PageTop.Padding = new System.Windows.Forms.Padding(7, 8, 7, 8);
            this.PageTop.Size = new System.Drawing.Size(45, 60);
            this.PageTop.TabIndex = 0;
            this.PageTop.Visible = false;
            this.PageTop.Click += new System.EventHandler(this.MaxClsPageTop_Click);
            // 
            // PageDown
            // 
            this.PageDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(195)))), ((int)(((byte)(220)))));
            this.PageDown.BackgroundImage = global::BravoVo.Properties.Resources.retailnext;
            this.PageDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.PageDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PageDown.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.PageDown.labFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.PageDown.labForeColor = System.Drawing.SystemColors.ControlText;
            this.PageDown.labText = " ";
            this.PageDown.Location = new System.Drawing.Point(606, 0);
            this.PageDown.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.PageDown.Name = "PageDown";
            this.PageDown.Padding = new System.Windows.Forms.Padding(7, 8, 7, 8);
            this.PageDown.Size = new System.Drawing.Size(45, 60);
            this.PageDown.TabIndex = 1;
            this.PageDown.Visible = false;
            this.PageDown.Click += new System.EventHandler(this.MaxClsPageDown_Click);
            // 
            // MaxClsSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ClsPage);
            this.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.Name = "MaxClsSelect";
            this.Size = new System.Drawing.Size(651, 60);
            this.Load += new System.EventHandler(this.MaxClsSelect_Load);
            this.ClsPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
