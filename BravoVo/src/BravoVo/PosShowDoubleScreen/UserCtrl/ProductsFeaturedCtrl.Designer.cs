namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    partial class ProductsFeaturedCtrl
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.TitlePanel = new System.Windows.Forms.Panel();
            this.TitleLable = new System.Windows.Forms.Label();
            this.ItemListPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.TitlePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.TitlePanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ItemListPanel, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1097, 580);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // TitlePanel
            // 
            this.TitlePanel.BackColor = System.Drawing.Color.LightSkyBlue;
            this.TitlePanel.Controls.Add(this.TitleLable);
            this.TitlePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TitlePanel.Location = new System.Drawing.Point(3, 3);
            this.TitlePanel.Name = "TitlePanel";
            this.TitlePanel.Size = new System.Drawing.Size(1091, 34);
            this.TitlePanel.TabIndex = 0;
            // 
            // TitleLable
            // 
            this.TitleLable.AutoSize = true;
            this.TitleLable.Font = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TitleLable.ForeColor = System.Drawing.Color.White;
            this.TitleLable.Location = new System.Drawing.Point(3, 3);
            this.TitleLable.Name = "TitleLable";
            this.TitleLable.Size = new System.Drawing.Size(203, 28);
            this.TitleLable.TabIndex = 0;
            this.TitleLable.Text = "示例海豚AI猜你喜欢";
            // 
            // ItemListPanel
            // 
            this.ItemListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItemListPanel.Location = new System.Drawing.Point(3, 43);
            this.ItemListPanel.Name = "ItemListPanel";
            this.ItemListPanel.Size = new System.Drawing.Size(1091, 534);
            this.ItemListPanel.TabIndex = 1;
            this.ItemListPanel.Resize += new System.EventHandler(this.ItemListPanel_Resize);
            // 
            // ProductsFeaturedCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ProductsFeaturedCtrl";
            this.Size = new System.Drawing.Size(1097, 580);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.TitlePanel.ResumeLayout(false);
            this.TitlePanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel TitlePanel;
        private System.Windows.Forms.Label TitleLable;
        private System.Windows.Forms.Panel ItemListPanel;
    }
}
