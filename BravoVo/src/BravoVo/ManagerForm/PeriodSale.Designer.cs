namespace BravoVo.ManagerForm
{
    partial class PeriodSale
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dvgSalesPromotion = new System.Windows.Forms.DataGridView();
            this.dvgSalesPromotion01 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dvgSalesPromotion02 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dvgSalesPromotion03 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dvgSalesPromotion04 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dvgSalesPromotion05 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dvgSalesPromotion)).BeginInit();
            this.SuspendLayout();
            // 
            // dvgSalesPromotion
            // 
            this.dvgSalesPromotion.AllowUserToAddRows = false;
            this.dvgSalesPromotion.AllowUserToDeleteRows = false;
            this.dvgSalesPromotion.AllowUserToOrderColumns = true;
            this.dvgSalesPromotion.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dvgSalesPromotion.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dvgSalesPromotion.BackgroundColor = System.Drawing.Color.White;
            this.dvgSalesPromotion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dvgSalesPromotion.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(206, 228, 247);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 12F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dvgSalesPromotion.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dvgSalesPromotion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dvgSalesPromotion.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dvgSalesPromotion01,
            this.dvgSalesPromotion02,
            this.dvgSalesPromotion03,
            this.dvgSalesPromotion04,
            this.dvgSalesPromotion05});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 12F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(209, 241, 254);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dvgSalesPromotion.DefaultCellStyle = dataGridViewCellStyle3;
            this.dvgSalesPromotion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dvgSalesPromotion.GridColor = System.Drawing.Color.FromArgb(115, 163, 217);
            this.dvgSalesPromotion.Location = new System.Drawing.Point(0, 0);
            this.dvgSalesPromotion.Margin = new System.Windows.Forms.Padding(0);
            this.dvgSalesPromotion.Name = "dvgSalesPromotion";
            this.dvgSalesPromotion.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(206, 228, 247);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("微软雅黑", 12F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dvgSalesPromotion.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dvgSalesPromotion.RowHeadersVisible = false;
            this.dvgSalesPromotion.RowTemplate.Height = 28;
            this.dvgSalesPromotion.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dvgSalesPromotion.Size = new System.Drawing.Size(800, 465);
            this.dvgSalesPromotion.TabIndex = 117;
            // 
            // dvgSalesPromotion01
            // 
            this.dvgSalesPromotion01.DataPropertyName = "ShowTime";
            this.dvgSalesPromotion01.HeaderText = "时间";
            this.dvgSalesPromotion01.Name = "dvgSalesPromotion01";
            this.dvgSalesPromotion01.ReadOnly = true;
            this.dvgSalesPromotion01.Width = 140;
            // 
            // dvgSalesPromotion02
            // 
            this.dvgSalesPromotion02.DataPropertyName = "DiscountAmt";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.NullValue = null;
            this.dvgSalesPromotion02.DefaultCellStyle = dataGridViewCellStyle5;
            this.dvgSalesPromotion02.HeaderText = "折扣额";
            this.dvgSalesPromotion02.Name = "dvgSalesPromotion02";
            this.dvgSalesPromotion02.ReadOnly = true;
            this.dvgSalesPromotion02.Width = 150;
            // 
            // dvgSalesPromotion03
            // 
            this.dvgSalesPromotion03.DataPropertyName = "PassengerNum";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dvgSalesPromotion03.DefaultCellStyle = dataGridViewCellStyle6;
            this.dvgSalesPromotion03.HeaderText = "客流量";
            this.dvgSalesPromotion03.Name = "dvgSalesPromotion03";
            this.dvgSalesPromotion03.ReadOnly = true;
            this.dvgSalesPromotion03.Width = 120;
            // 
            // dvgSalesPromotion04
            // 
            this.dvgSalesPromotion04.DataPropertyName = "BusinessAmt";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.NullValue = null;
            this.dvgSalesPromotion04.DefaultCellStyle = dataGridViewCellStyle7;
            this.dvgSalesPromotion04.FillWeight = 90F;
            this.dvgSalesPromotion04.HeaderText = "营业额";
            this.dvgSalesPromotion04.Name = "dvgSalesPromotion04";
            this.dvgSalesPromotion04.ReadOnly = true;
            this.dvgSalesPromotion04.Width = 150;
            // 
            // dvgSalesPromotion05
            // 
            this.dvgSalesPromotion05.DataPropertyName = "AveragePrice";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.NullValue = null;
            this.dvgSalesPromotion05.DefaultCellStyle = dataGridViewCellStyle8;
            this.dvgSalesPromotion05.HeaderText = "平均客单价";
            this.dvgSalesPromotion05.Name = "dvgSalesPromotion05";
            this.dvgSalesPromotion05.ReadOnly = true;
            this.dvgSalesPromotion05.Width = 150;
            // 
            // PeriodSale
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.Controls.Add(this.dvgSalesPromotion);
            this.Name = "PeriodSale";
            this.Size = new System.Drawing.Size(800, 465);
            ((System.ComponentModel.ISupportInitialize)(this.dvgSalesPromotion)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dvgSalesPromotion;
        private System.Windows.Forms.DataGridViewTextBoxColumn dvgSalesPromotion01;
        private System.Windows.Forms.DataGridViewTextBoxColumn dvgSalesPromotion02;
        private System.Windows.Forms.DataGridViewTextBoxColumn dvgSalesPromotion03;
        private System.Windows.Forms.DataGridViewTextBoxColumn dvgSalesPromotion04;
        private System.Windows.Forms.DataGridViewTextBoxColumn dvgSalesPromotion05;
    }
}
