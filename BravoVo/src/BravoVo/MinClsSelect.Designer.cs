namespace BravoVo
{
    partial class MinClsSelect
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.minClsConPan = new System.Windows.Forms.Panel();
            this.PageTop = new labButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.PageDown = new labButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // minClsConPan
            // 
            this.minClsConPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.minClsConPan.Location = new System.Drawing.Point(0, 0);
            this.minClsConPan.Margin = new System.Windows.Forms.Padding(0);
            this.minClsConPan.Name = "minClsConPan";
            this.minClsConPan.Size = new System.Drawing.Size(431, 120);
            this.minClsConPan.TabIndex = 2;
            // 
            // PageTop
            // 
            this.PageTop.BackColor = System.Drawing.Color.FromArgb(175, 195, 220);
            this.PageTop.BackgroundImage = global::BravoVo.Properties.Resources.retailpre;
            this.PageTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.PageTop.defaultColor = System.Drawing.Color.FromArgb(175, 195, 220);
            this.PageTop.defaultForeColor = System.Drawing.Color.Empty;
            this.PageTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PageTop.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.PageTop.labFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.PageTop.labForeColor = System.Drawing.SystemColors.ControlText;
            this.PageTop.labText = " ";
            this.PageTop.Location = new System.Drawing.Point(431, 0);
            this.PageTop.Margin = new System.Windows.Forms.Padding(0);
            this.PageTop.Name = "PageTop";
            this.PageTop.Padding = new System.Windows.Forms.Padding(7, 8, 7, 8);
            this.PageTop.Size = new System.Drawing.Size(200, 120);
            this.PageTop.TabIndex = 1;
            this.PageTop.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.PageDown, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.PageTop, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.minClsConPan, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(676, 120);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // PageDown
            // 
            this.PageDown.BackColor = System.Drawing.Color.FromArgb(175, 195, 220);
            this.PageDown.BackgroundImage = global::BravoVo.Properties.Resources.retailnext;
            this.PageDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.PageDown.defaultColor = System.Drawing.Color.FromArgb(175, 195, 220);
            this.PageDown.defaultForeColor = System.Drawing.Color.Empty;
            this.PageDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PageDown.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.PageDown.labFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.PageDown.labForeColor = System.Drawing.SystemColors.ControlText;
            this.PageDown.labText = " ";
            this.PageDown.Location = new System.Drawing.Point(631, 0);
            this.PageDown.Margin = new System.Windows.Forms.Padding(0);
            this.PageDown.Name = "PageDown";
            this.PageDown.Padding = new System.Windows.Forms.Padding(7, 8, 7, 8);
            this.PageDown.Size = new System.Drawing.Size(45, 120);
            this.PageDown.TabIndex = 3;
            this.PageDown.Visible = false;
            // 
            // MinClsSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "MinClsSelect";
            this.Size = new System.Drawing.Size(676, 120);
            this.Load += new System.EventHandler(this.MinClsSelect_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel minClsConPan;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private labButton PageTop;
        private labButton PageDown;
    }
}
