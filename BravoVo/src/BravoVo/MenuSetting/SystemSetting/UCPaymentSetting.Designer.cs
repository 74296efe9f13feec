namespace BravoVo.MenuSetting.SystemSetting
{
    partial class UCPaymentSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCPaymentSetting));
            this.panel8 = new System.Windows.Forms.Panel();
            this.panCons = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lab_load = new System.Windows.Forms.Label();
            this.付款方式 = new System.Windows.Forms.Label();
            this.panel8.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel8
            // 
            this.panel8.AutoScroll = true;
            this.panel8.Controls.Add(this.panCons);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(0, 53);
            this.panel8.Margin = new System.Windows.Forms.Padding(0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(598, 537);
            this.panel8.TabIndex = 136;
            // 
            // panCons
            // 
            this.panCons.AutoScroll = true;
            this.panCons.AutoSize = true;
            this.panCons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panCons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panCons.Location = new System.Drawing.Point(0, 0);
            this.panCons.Margin = new System.Windows.Forms.Padding(0);
            this.panCons.Name = "panCons";
            this.panCons.Size = new System.Drawing.Size(598, 537);
            this.panCons.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel8, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(19, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 53F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 460F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(598, 590);
            this.tableLayoutPanel1.TabIndex = 137;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lab_load);
            this.panel1.Controls.Add(this.付款方式);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(592, 47);
            this.panel1.TabIndex = 137;
            // 
            // lab_load
            // 
            this.lab_load.BackColor = System.Drawing.Color.Transparent;
            this.lab_load.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lab_load.Image = ((System.Drawing.Image)(resources.GetObject("lab_load.Image")));
            this.lab_load.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lab_load.Location = new System.Drawing.Point(457, 0);
            this.lab_load.Margin = new System.Windows.Forms.Padding(0);
            this.lab_load.Name = "lab_load";
            this.lab_load.Size = new System.Drawing.Size(134, 47);
            this.lab_load.TabIndex = 1;
            this.lab_load.Text = "添加付款方式(F2)";
            this.lab_load.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lab_load.Click += new System.EventHandler(this.lab_load_Click);
            // 
            // 付款方式
            // 
            this.付款方式.AutoSize = true;
            this.付款方式.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.付款方式.Location = new System.Drawing.Point(3, 16);
            this.付款方式.Name = "付款方式";
            this.付款方式.Size = new System.Drawing.Size(65, 20);
            this.付款方式.TabIndex = 0;
            this.付款方式.Text = "付款方式";
            // 
            // UCPaymentSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UCPaymentSetting";
            this.Size = new System.Drawing.Size(620, 595);
            this.Load += new System.EventHandler(this.UCPaymentSetting_Load);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.FlowLayoutPanel panCons;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label 付款方式;
        private System.Windows.Forms.Label lab_load;
    }
}
