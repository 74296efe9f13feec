namespace BravoVo.UserControls
{
    partial class KeyNum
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
            this.labNum1 = new LabNum();
            this.labNum2 = new LabNum();
            this.labNum3 = new LabNum();
            this.labNum4 = new LabNum();
            this.labNum5 = new LabNum();
            this.labNum6 = new LabNum();
            this.labNum7 = new LabNum();
            this.labClear = new LabNum();
            this.labNum9 = new LabNum();
            this.labNum10 = new LabNum();
            this.labNum11 = new LabNum();
            this.labClose = new LabNum();
            this.labNum13 = new LabNum();
            this.labNum14 = new LabNum();
            this.labEnd = new LabNum();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Controls.Add(this.labNum1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labNum2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labNum3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labNum4, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.labNum5, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labNum6, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labNum7, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.labClear, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.labNum9, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labNum10, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labNum11, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labClose, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.labNum13, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labNum14, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.labEnd, 2, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(294, 247);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labNum1
            // 
            this.labNum1.BackColor = System.Drawing.Color.Transparent;
            this.labNum1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum1.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum1.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum1.keyId = "7";
            this.labNum1.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum1.LabForeColor = System.Drawing.Color.White;
            this.labNum1.labStrText = "7";
            this.labNum1.Location = new System.Drawing.Point(5, 5);
            this.labNum1.Margin = new System.Windows.Forms.Padding(5);
            this.labNum1.Name = "labNum1";
            this.labNum1.Size = new System.Drawing.Size(63, 51);
            this.labNum1.TabIndex = 0;
            this.labNum1.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum2
            // 
            this.labNum2.BackColor = System.Drawing.Color.Transparent;
            this.labNum2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum2.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum2.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum2.keyId = "8";
            this.labNum2.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum2.LabForeColor = System.Drawing.Color.White;
            this.labNum2.labStrText = "8";
            this.labNum2.Location = new System.Drawing.Point(78, 5);
            this.labNum2.Margin = new System.Windows.Forms.Padding(5);
            this.labNum2.Name = "labNum2";
            this.labNum2.Size = new System.Drawing.Size(63, 51);
            this.labNum2.TabIndex = 1;
            this.labNum2.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum3
            // 
            this.labNum3.BackColor = System.Drawing.Color.Transparent;
            this.labNum3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum3.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum3.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum3.keyId = "9";
            this.labNum3.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum3.LabForeColor = System.Drawing.Color.White;
            this.labNum3.labStrText = "9";
            this.labNum3.Location = new System.Drawing.Point(151, 5);
            this.labNum3.Margin = new System.Windows.Forms.Padding(5);
            this.labNum3.Name = "labNum3";
            this.labNum3.Size = new System.Drawing.Size(63, 51);
            this.labNum3.TabIndex = 2;
            this.labNum3.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum4
            // 
            this.labNum4.BackColor = System.Drawing.Color.Transparent;
            this.labNum4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum4.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum4.Font = new System.Drawing.Font("微软雅黑", 15F);
            this.labNum4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labNum4.keyId = null;
            this.labNum4.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum4.LabForeColor = System.Drawing.Color.White;
            this.labNum4.labStrText = "退格";
            this.labNum4.Location = new System.Drawing.Point(224, 5);
            this.labNum4.Margin = new System.Windows.Forms.Padding(5);
            this.labNum4.Name = "labNum4";
            this.labNum4.Size = new System.Drawing.Size(65, 51);
            this.labNum4.TabIndex = 3;
            this.labNum4.Click += new System.EventHandler(this.BackspaceClick);
            // 
            // labNum5
            // 
            this.labNum5.BackColor = System.Drawing.Color.Transparent;
            this.labNum5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum5.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum5.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum5.keyId = "4";
            this.labNum5.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum5.LabForeColor = System.Drawing.Color.White;
            this.labNum5.labStrText = "4";
            this.labNum5.Location = new System.Drawing.Point(5, 66);
            this.labNum5.Margin = new System.Windows.Forms.Padding(5);
            this.labNum5.Name = "labNum5";
            this.labNum5.Size = new System.Drawing.Size(63, 51);
            this.labNum5.TabIndex = 4;
            this.labNum5.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum6
            // 
            this.labNum6.BackColor = System.Drawing.Color.Transparent;
            this.labNum6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum6.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum6.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum6.keyId = "5";
            this.labNum6.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum6.LabForeColor = System.Drawing.Color.White;
            this.labNum6.labStrText = "5";
            this.labNum6.Location = new System.Drawing.Point(78, 66);
            this.labNum6.Margin = new System.Windows.Forms.Padding(5);
            this.labNum6.Name = "labNum6";
            this.labNum6.Size = new System.Drawing.Size(63, 51);
            this.labNum6.TabIndex = 5;
            this.labNum6.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum7
            // 
            this.labNum7.BackColor = System.Drawing.Color.Transparent;
            this.labNum7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum7.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum7.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum7.keyId = "6";
            this.labNum7.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum7.LabForeColor = System.Drawing.Color.White;
            this.labNum7.labStrText = "6";
            this.labNum7.Location = new System.Drawing.Point(151, 66);
            this.labNum7.Margin = new System.Windows.Forms.Padding(5);
            this.labNum7.Name = "labNum7";
            this.labNum7.Size = new System.Drawing.Size(63, 51);
            this.labNum7.TabIndex = 6;
            this.labNum7.Click += new System.EventHandler(this.KeyClick);
            // 
            // labClear
            // 
            this.labClear.BackColor = System.Drawing.Color.Transparent;
            this.labClear.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labClear.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labClear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labClear.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labClear.keyId = null;
            this.labClear.LabBackColor = System.Drawing.SystemColors.Control;
            this.labClear.LabForeColor = System.Drawing.Color.White;
            this.labClear.labStrText = "清空";
            this.labClear.Location = new System.Drawing.Point(224, 66);
            this.labClear.Margin = new System.Windows.Forms.Padding(5);
            this.labClear.Name = "labClear";
            this.labClear.Size = new System.Drawing.Size(65, 51);
            this.labClear.TabIndex = 7;
            // 
            // labNum9
            // 
            this.labNum9.BackColor = System.Drawing.Color.Transparent;
            this.labNum9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum9.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum9.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum9.keyId = "1";
            this.labNum9.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum9.LabForeColor = System.Drawing.Color.White;
            this.labNum9.labStrText = "1";
            this.labNum9.Location = new System.Drawing.Point(5, 127);
            this.labNum9.Margin = new System.Windows.Forms.Padding(5);
            this.labNum9.Name = "labNum9";
            this.labNum9.Size = new System.Drawing.Size(63, 51);
            this.labNum9.TabIndex = 8;
            this.labNum9.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum10
            // 
            this.labNum10.BackColor = System.Drawing.Color.Transparent;
            this.labNum10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum10.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum10.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum10.keyId = "2";
            this.labNum10.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum10.LabForeColor = System.Drawing.Color.White;
            this.labNum10.labStrText = "2";
            this.labNum10.Location = new System.Drawing.Point(78, 127);
            this.labNum10.Margin = new System.Windows.Forms.Padding(5);
            this.labNum10.Name = "labNum10";
            this.labNum10.Size = new System.Drawing.Size(63, 51);
            this.labNum10.TabIndex = 9;
            this.labNum10.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum11
            // 
            this.labNum11.BackColor = System.Drawing.Color.Transparent;
            this.labNum11.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum11.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum11.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum11.keyId = "3";
            this.labNum11.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum11.LabForeColor = System.Drawing.Color.White;
            this.labNum11.labStrText = "3";
            this.labNum11.Location = new System.Drawing.Point(151, 127);
            this.labNum11.Margin = new System.Windows.Forms.Padding(5);
            this.labNum11.Name = "labNum11";
            this.labNum11.Size = new System.Drawing.Size(63, 51);
            this.labNum11.TabIndex = 10;
            this.labNum11.Click += new System.EventHandler(this.KeyClick);
            // 
            // labClose
            // 
            this.labClose.BackColor = System.Drawing.Color.Transparent;
            this.labClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labClose.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labClose.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labClose.Font = new System.Drawing.Font("微软雅黑", 15F);
            this.labClose.keyId = null;
            this.labClose.LabBackColor = System.Drawing.SystemColors.Control;
            this.labClose.LabForeColor = System.Drawing.Color.White;
            this.labClose.labStrText = "关闭";
            this.labClose.Location = new System.Drawing.Point(224, 127);
            this.labClose.Margin = new System.Windows.Forms.Padding(5);
            this.labClose.Name = "labClose";
            this.labClose.Size = new System.Drawing.Size(65, 51);
            this.labClose.TabIndex = 11;
            // 
            // labNum13
            // 
            this.labNum13.BackColor = System.Drawing.Color.Transparent;
            this.labNum13.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum13.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum13.Font = new System.Drawing.Font("微软雅黑", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labNum13.keyId = "0";
            this.labNum13.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum13.LabForeColor = System.Drawing.Color.White;
            this.labNum13.labStrText = "0";
            this.labNum13.Location = new System.Drawing.Point(5, 188);
            this.labNum13.Margin = new System.Windows.Forms.Padding(5);
            this.labNum13.Name = "labNum13";
            this.labNum13.Size = new System.Drawing.Size(63, 54);
            this.labNum13.TabIndex = 12;
            this.labNum13.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum14
            // 
            this.labNum14.BackColor = System.Drawing.Color.Transparent;
            this.labNum14.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum14.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum14.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum14.keyId = ".";
            this.labNum14.LabBackColor = System.Drawing.SystemColors.Control;
            this.labNum14.LabForeColor = System.Drawing.Color.White;
            this.labNum14.labStrText = ".";
            this.labNum14.Location = new System.Drawing.Point(78, 188);
            this.labNum14.Margin = new System.Windows.Forms.Padding(5);
            this.labNum14.Name = "labNum14";
            this.labNum14.Size = new System.Drawing.Size(63, 54);
            this.labNum14.TabIndex = 13;
            this.labNum14.Click += new System.EventHandler(this.KeyClick);
            // 
            // labEnd
            // 
            this.labEnd.BackColor = System.Drawing.Color.Transparent;
            this.labEnd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labEnd.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanel1.SetColumnSpan(this.labEnd, 2);
            this.labEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labEnd.Font = new System.Drawing.Font("微软雅黑", 15F);
            this.labEnd.keyId = null;
            this.labEnd.LabBackColor = System.Drawing.SystemColors.Control;
            this.labEnd.LabForeColor = System.Drawing.Color.White;
            this.labEnd.labStrText = "确 定";
            this.labEnd.Location = new System.Drawing.Point(151, 188);
            this.labEnd.Margin = new System.Windows.Forms.Padding(5);
            this.labEnd.Name = "labEnd";
            this.labEnd.Size = new System.Drawing.Size(138, 54);
            this.labEnd.TabIndex = 14;
            // 
            // KeyNum
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "KeyNum";
            this.Size = new System.Drawing.Size(294, 247);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private LabNum labNum1;
        private LabNum labNum2;
        private LabNum labNum3;
        private LabNum labNum4;
        private LabNum labNum5;
        private LabNum labNum6;
        private LabNum labNum7;
        public LabNum labClear;
        private LabNum labNum9;
        private LabNum labNum10;
        private LabNum labNum11;
        private LabNum labNum13;
        private LabNum labNum14;
        public LabNum labEnd;
        public LabNum labClose;
    }
}
