namespace BravoVo
{
    partial class HandInMoney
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
            this.Date = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.BranchName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.OperName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.HandInMoneyTable = new System.Windows.Forms.DataGridView();
            this.PayWayName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PayAmt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CardCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PayWayId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CoinId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CloseCtrl = new BravoVo.UserControls.enterCon();
            this.HandIn = new BravoVo.UserControls.enterCon();
            this.UpdateCtrl = new BravoVo.UserControls.enterCon();
            this.payBoard = new BravoVo.UserControls.UserControlPay.KeyBoard();
            this.HINpageBorder = new BravoVo.UserControls.function.pageBorder();
            ((System.ComponentModel.ISupportInitialize)(this.HandInMoneyTable)).BeginInit();
            this.SuspendLayout();
            // 
            // Date
            // 
            this.Date.AutoSize = true;
            this.Date.BackColor = System.Drawing.Color.White;
            this.Date.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Date.Location = new System.Drawing.Point(523, 92);
            this.Date.Name = "Date";
            this.Date.Size = new System.Drawing.Size(63, 24);
            this.Date.TabIndex = 71;
            this.Date.Text = "label6";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.White;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(457, 90);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(73, 21);
            this.label5.TabIndex = 70;
            this.label5.Text = "日   期：";
            // 
            // BranchName
            // 
            this.BranchName.AutoSize = true;
            this.BranchName.BackColor = System.Drawing.Color.White;
            this.BranchName.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.BranchName.Location = new System.Drawing.Point(521, 56);
            this.BranchName.Name = "BranchName";
            this.BranchName.Size = new System.Drawing.Size(67, 25);
            this.BranchName.TabIndex = 69;
            this.BranchName.Text = "label4";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(457, 59);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 21);
            this.label1.TabIndex = 68;
            this.label1.Text = "门   店：";
            // 
            // OperName
            // 
            this.OperName.AutoSize = true;
            this.OperName.BackColor = System.Drawing.Color.White;
            this.OperName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.OperName.Location = new System.Drawing.Point(525, 120);
            this.OperName.Name = "OperName";
            this.OperName.Size = new System.Drawing.Size(55, 21);
            this.OperName.TabIndex = 67;
            this.OperName.Text = "label2";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(457, 120);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 21);
            this.label2.TabIndex = 66;
            this.label2.Text = "缴款人：";
            // 
            // HandInMoneyTable
            // 
            this.HandInMoneyTable.AllowUserToAddRows = false;
            this.HandInMoneyTable.AllowUserToDeleteRows = false;
            this.HandInMoneyTable.AllowUserToResizeColumns = false;
            this.HandInMoneyTable.AllowUserToResizeRows = false;
            this.HandInMoneyTable.BackgroundColor = System.Drawing.Color.White;
            this.HandInMoneyTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.HandInMoneyTable.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.HandInMoneyTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.HandInMoneyTable.ColumnHeadersHeight = 35;
            this.HandInMoneyTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.HandInMoneyTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PayWayName,
            this.PayAmt,
            this.CardCount,
            this.PayWayId,
            this.CoinId});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(172)))), ((int)(((byte)(197)))), ((int)(((byte)(233)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.HandInMoneyTable.DefaultCellStyle = dataGridViewCellStyle2;
            this.HandInMoneyTable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.HandInMoneyTable.GridColor = System.Drawing.Color.Silver;
            this.HandInMoneyTable.Location = new System.Drawing.Point(26, 47);
            this.HandInMoneyTable.Name = "HandInMoneyTable";
            this.HandInMoneyTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 10F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.HandInMoneyTable.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.HandInMoneyTable.RowHeadersVisible = false;
            this.HandInMoneyTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HandInMoneyTable.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.HandInMoneyTable.RowTemplate.Height = 40;
            this.HandInMoneyTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.HandInMoneyTable.Size = new System.Drawing.Size(411, 382);
            this.HandInMoneyTable.TabIndex = 78;
            this.HandInMoneyTable.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.HandInMoneyTable_CellValidating);
            // 
            // PayWayName
            // 
            this.PayWayName.DataPropertyName = "PayWay";
            this.PayWayName.HeaderText = "付款方式";
            this.PayWayName.Name = "PayWayName";
            this.PayWayName.ReadOnly = true;
            this.PayWayName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.PayWayName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PayWayName.Width = 130;
            // 
            // PayAmt
            // 
            this.PayAmt.DataPropertyName = "PayAmt";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "N2";
            dataGridViewCellStyle5.NullValue = "0";
            this.PayAmt.DefaultCellStyle = dataGridViewCellStyle5;
            this.PayAmt.HeaderText = "缴款金额";
            this.PayAmt.MaxInputLength = 12;
            this.PayAmt.Name = "PayAmt";
            this.PayAmt.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.PayAmt.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PayAmt.Width = 130;
            // 
            // CardCount
            // 
            this.CardCount.DataPropertyName = "CardCount";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "N0";
            dataGridViewCellStyle6.NullValue = "0";
            this.CardCount.DefaultCellStyle = dataGridViewCellStyle6;
            this.CardCount.HeaderText = "缴款卡券张数";
            this.CardCount.MaxInputLength = 5;
            this.CardCount.MinimumWidth = 4;
            this.CardCount.Name = "CardCount";
            this.CardCount.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.CardCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.CardCount.Width = 130;
            // 
            // PayWayId
            // 
            this.PayWayId.DataPropertyName = "PayWayId";
            this.PayWayId.HeaderText = "付款方式Id";
            this.PayWayId.Name = "PayWayId";
            this.PayWayId.ReadOnly = true;
            this.PayWayId.Visible = false;
            this.PayWayId.Width = 5;
            // 
            // CoinId
            // 
            this.CoinId.DataPropertyName = "CoinId";
            this.CoinId.HeaderText = "币种Id";
            this.CoinId.Name = "CoinId";
            this.CoinId.ReadOnly = true;
            this.CoinId.Visible = false;
            this.CoinId.Width = 5;
            // 
            // CloseCtrl
            // 
            this.CloseCtrl.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.CloseCtrl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CloseCtrl.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.CloseCtrl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.CloseCtrl.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.CloseCtrl.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CloseCtrl.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CloseCtrl.labStrText = "退出 Esc";
            this.CloseCtrl.Location = new System.Drawing.Point(665, 529);
            this.CloseCtrl.Margin = new System.Windows.Forms.Padding(0);
            this.CloseCtrl.Name = "Close";
            this.CloseCtrl.Size = new System.Drawing.Size(100, 40);
            this.CloseCtrl.TabIndex = 121;
            this.CloseCtrl.Click += new System.EventHandler(this.Close_Click);
            // 
            // HandIn
            // 
            this.HandIn.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.HandIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.HandIn.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.HandIn.labColor = System.Drawing.Color.White;
            this.HandIn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.HandIn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.HandIn.labStrText = "缴款 H";
            this.HandIn.Location = new System.Drawing.Point(554, 529);
            this.HandIn.Margin = new System.Windows.Forms.Padding(0);
            this.HandIn.Name = "HandIn";
            this.HandIn.Size = new System.Drawing.Size(100, 40);
            this.HandIn.TabIndex = 120;
            this.HandIn.Click += new System.EventHandler(this.HandIn_Click);
            // 
            // UpdateCtrl
            // 
            this.UpdateCtrl.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.UpdateCtrl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.UpdateCtrl.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.UpdateCtrl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.UpdateCtrl.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.UpdateCtrl.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.UpdateCtrl.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.UpdateCtrl.labStrText = "修改 U";
            this.UpdateCtrl.Location = new System.Drawing.Point(300, 445);
            this.UpdateCtrl.Margin = new System.Windows.Forms.Padding(0);
            this.UpdateCtrl.Name = "Update";
            this.UpdateCtrl.Size = new System.Drawing.Size(100, 40);
            this.UpdateCtrl.TabIndex = 119;
            this.UpdateCtrl.Click += new System.EventHandler(this.Update_Click);
            // 
            // payBoard
            // 
            this.payBoard.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.payBoard.BackColor = System.Drawing.Color.Transparent;
            this.payBoard.Location = new System.Drawing.Point(460, 178);
            this.payBoard.Name = "payBoard";
            this.payBoard.Size = new System.Drawing.Size(305, 307);
            this.payBoard.TabIndex = 88;
            this.payBoard.TabStop = false;
            // 
            // HINpageBorder
            // 
            this.HINpageBorder.BackColor = System.Drawing.Color.White;
            this.HINpageBorder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HINpageBorder.labStrText = "缴款";
            this.HINpageBorder.Location = new System.Drawing.Point(0, 0);
            this.HINpageBorder.Margin = new System.Windows.Forms.Padding(0);
            this.HINpageBorder.Name = "HINpageBorder";
            this.HINpageBorder.ShowClose = false;
            this.HINpageBorder.Size = new System.Drawing.Size(800, 600);
            this.HINpageBorder.TabIndex = 90;
            this.HINpageBorder.TitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(116)))), ((int)(((byte)(140)))));
            // 
            // HandInMoney
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.CloseCtrl);
            this.Controls.Add(this.HandIn);
            this.Controls.Add(this.UpdateCtrl);
            this.Controls.Add(this.HandInMoneyTable);
            this.Controls.Add(this.payBoard);
            this.Controls.Add(this.Date);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.BranchName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.OperName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.HINpageBorder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HandInMoney";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HandInMoney";
            this.Load += new System.EventHandler(this.HandInMoney_Load);
            ((System.ComponentModel.ISupportInitialize)(this.HandInMoneyTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label Date;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label BranchName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label OperName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridView HandInMoneyTable;
        private BravoVo.UserControls.UserControlPay.KeyBoard payBoard;
        private BravoVo.UserControls.function.pageBorder HINpageBorder;
        private BravoVo.UserControls.enterCon UpdateCtrl;
        private BravoVo.UserControls.enterCon HandIn;
        private BravoVo.UserControls.enterCon CloseCtrl;
        private System.Windows.Forms.DataGridViewTextBoxColumn PayWayName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PayAmt;
        private System.Windows.Forms.DataGridViewTextBoxColumn CardCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn PayWayId;
        private System.Windows.Forms.DataGridViewTextBoxColumn CoinId;
    }
}
