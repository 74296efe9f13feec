namespace BravoVo.UserControls.Btn
{
    partial class labItemSelect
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labStr21 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pNew = new System.Windows.Forms.Panel();
            this.labGrade = new System.Windows.Forms.Panel();
            this.labStr1 = new System.Windows.Forms.Label();
            this.labStr2 = new System.Windows.Forms.Label();
            this.labStr3 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.labStr21, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labStr1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labStr2, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(160, 120);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labStr21
            // 
            this.labStr21.AutoSize = true;
            this.labStr21.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.labStr21, 2);
            this.labStr21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labStr21.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.labStr21.Location = new System.Drawing.Point(0, 76);
            this.labStr21.Margin = new System.Windows.Forms.Padding(0);
            this.labStr21.Name = "labStr21";
            this.labStr21.Padding = new System.Windows.Forms.Padding(2);
            this.labStr21.Size = new System.Drawing.Size(160, 20);
            this.labStr21.TabIndex = 2;
            this.labStr21.Text = "label21";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.pNew);
            this.flowLayoutPanel1.Controls.Add(this.labGrade);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(130, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(30, 76);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // pNew
            // 
            this.pNew.BackgroundImage = global::BravoVo.Properties.Resources.newItem;
            this.pNew.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pNew.Location = new System.Drawing.Point(0, 0);
            this.pNew.Margin = new System.Windows.Forms.Padding(0);
            this.pNew.Name = "pNew";
            this.pNew.Size = new System.Drawing.Size(30, 30);
            this.pNew.TabIndex = 3;
            this.pNew.Visible = false;
            // 
            // labGrade
            // 
            this.labGrade.BackgroundImage = global::BravoVo.Properties.Resources.GradeItem;
            this.labGrade.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.labGrade.Location = new System.Drawing.Point(0, 30);
            this.labGrade.Margin = new System.Windows.Forms.Padding(0);
            this.labGrade.Name = "labGrade";
            this.labGrade.Size = new System.Drawing.Size(30, 20);
            this.labGrade.TabIndex = 4;
            this.labGrade.Visible = false;
            // 
            // labStr1
            // 
            this.labStr1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.labStr1, 2);
            this.labStr1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labStr1.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.labStr1.Location = new System.Drawing.Point(0, 96);
            this.labStr1.Margin = new System.Windows.Forms.Padding(0);
            this.labStr1.Name = "labStr1";
            this.labStr1.Padding = new System.Windows.Forms.Padding(2);
            this.labStr1.Size = new System.Drawing.Size(160, 24);
            this.labStr1.TabIndex = 0;
            this.labStr1.Text = "label1";
            // 
            // labStr2
            // 
            this.labStr2.AutoSize = true;
            this.labStr2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labStr2.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.labStr2.Location = new System.Drawing.Point(0, 0);
            this.labStr2.Margin = new System.Windows.Forms.Padding(0);
            this.labStr2.Name = "labStr2";
            this.labStr2.Padding = new System.Windows.Forms.Padding(2, 5, 2, 2);
            this.labStr2.Size = new System.Drawing.Size(130, 76);
            this.labStr2.TabIndex = 1;
            this.labStr2.Text = "label2";
            // 
            // labStr3
            // 
            this.labStr3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labStr3.Location = new System.Drawing.Point(0, 0);
            this.labStr3.Margin = new System.Windows.Forms.Padding(0);
            this.labStr3.Name = "labStr3";
            this.labStr3.Size = new System.Drawing.Size(160, 120);
            this.labStr3.TabIndex = 1;
            this.labStr3.Text = "label1";
            this.labStr3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labItemSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.labStr3);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "labItemSelect";
            this.Size = new System.Drawing.Size(160, 120);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.labItemSelect_Paint);
            this.Resize += new System.EventHandler(this.labItemSelect_Resize);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labStr1;
        private System.Windows.Forms.Label labStr2;
        public System.Windows.Forms.Label labStr3;
        private System.Windows.Forms.Panel pNew;
        private System.Windows.Forms.Panel labGrade;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label labStr21;
    }
}
