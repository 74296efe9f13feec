namespace BravoVo.SheetInfo
{
    partial class Sheet_History
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true 如果托管资源应释放；否则 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.kmLabel1 = new TalleNia_Controls.CustomControls.KMLabel();
            this.kmLabel2 = new TalleNia_Controls.CustomControls.KMLabel();
            this.peTop = new TalleNia_Controls.CustomControls.KMPanel();
            this.rd_isApprove = new TalleNia_Controls.CustomControls.KMRadioButton();
            this.rd_noApprove = new TalleNia_Controls.CustomControls.KMRadioButton();
            this.btnClose = new TalleNia_Controls.CustomControls.KMButton();
            this.QueryButton = new TalleNia_Controls.CustomControls.KMButton();
            this.EndDate = new TalleNia_Controls.CustomControls.KMDatetimePicker();
            this.kmLabel4 = new TalleNia_Controls.CustomControls.KMLabel();
            this.BeginDate = new TalleNia_Controls.CustomControls.KMDatetimePicker();
            this.kmLabel5 = new TalleNia_Controls.CustomControls.KMLabel();
            this.kmLabel3 = new TalleNia_Controls.CustomControls.KMLabel();
            this.peBody = new TalleNia_Controls.CustomControls.KMPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.flowPanelSheetList = new System.Windows.Forms.TableLayoutPanel();
            this.SheetDataGrid = new System.Windows.Forms.DataGridView();
            this.dg_Num = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dg_SheetId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dg_SheetName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dg_ApproveFlag = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dg_OperDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dg_OperName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.peTop.SuspendLayout();
            this.peBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SheetDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // kmLabel1
            // 
            this.kmLabel1.AutoSize = true;
            this.kmLabel1.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.kmLabel1.Location = new System.Drawing.Point(12, 13);
            this.kmLabel1.Name = "kmLabel1";
            this.kmLabel1.Size = new System.Drawing.Size(0, 20);
            this.kmLabel1.TabIndex = 0;
            // 
            // kmLabel2
            // 
            this.kmLabel2.AutoSize = true;
            this.kmLabel2.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.kmLabel2.Location = new System.Drawing.Point(230, 13);
            this.kmLabel2.Name = "kmLabel2";
            this.kmLabel2.Size = new System.Drawing.Size(0, 20);
            this.kmLabel2.TabIndex = 2;
            // 
            // peTop
            // 
            this.peTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.peTop.BorderColor = System.Drawing.Color.Empty;
            this.peTop.Controls.Add(this.rd_isApprove);
            this.peTop.Controls.Add(this.rd_noApprove);
            this.peTop.Controls.Add(this.btnClose);
            this.peTop.Controls.Add(this.QueryButton);
            this.peTop.Controls.Add(this.EndDate);
            this.peTop.Controls.Add(this.kmLabel4);
            this.peTop.Controls.Add(this.BeginDate);
            this.peTop.Controls.Add(this.kmLabel5);
            this.peTop.Controls.Add(this.kmLabel3);
            this.peTop.CustomValidate = null;
            this.peTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.peTop.FillColorEnd = System.Drawing.Color.Empty;
            this.peTop.FillColorStart = System.Drawing.Color.Empty;
            this.peTop.FillMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.peTop.FillStyle = TalleNia_Controls.FillStyle.None;
            this.peTop.HighLight = false;
            this.peTop.Location = new System.Drawing.Point(0, 31);
            this.peTop.Name = "peTop";
            this.peTop.ShowBorder = false;
            this.peTop.Size = new System.Drawing.Size(800, 45);
            this.peTop.TabIndex = 6;
            this.peTop.Title = null;
            // 
            // rd_isApprove
            // 
            this.rd_isApprove.AutoSize = true;
            this.rd_isApprove.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.rd_isApprove.Location = new System.Drawing.Point(185, 8);
            this.rd_isApprove.Name = "rd_isApprove";
            this.rd_isApprove.Size = new System.Drawing.Size(69, 24);
            this.rd_isApprove.TabIndex = 1;
            this.rd_isApprove.Text = "已审核";
            this.rd_isApprove.UseVisualStyleBackColor = true;
            // 
            // rd_noApprove
            // 
            this.rd_noApprove.AutoSize = true;
            this.rd_noApprove.Checked = true;
            this.rd_noApprove.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.rd_noApprove.Location = new System.Drawing.Point(110, 9);
            this.rd_noApprove.Name = "rd_noApprove";
            this.rd_noApprove.Size = new System.Drawing.Size(69, 24);
            this.rd_noApprove.TabIndex = 1;
            this.rd_noApprove.TabStop = true;
            this.rd_noApprove.Text = "未审核";
            this.rd_noApprove.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.CornerRadius = 5;
            this.btnClose.Image = null;
            this.btnClose.Location = new System.Drawing.Point(723, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(70, 30);
            this.btnClose.TabIndex = 14;
            this.btnClose.Text = "退出(ESC)";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // QueryButton
            // 
            this.QueryButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.QueryButton.CornerRadius = 5;
            this.QueryButton.Image = null;
            this.QueryButton.Location = new System.Drawing.Point(643, 6);
            this.QueryButton.Name = "QueryButton";
            this.QueryButton.Size = new System.Drawing.Size(70, 30);
            this.QueryButton.TabIndex = 14;
            this.QueryButton.Text = "查询(F2)";
            this.QueryButton.UseVisualStyleBackColor = true;
            this.QueryButton.Click += new System.EventHandler(this.QueryButton_Click);
            // 
            // EndDate
            // 
            this.EndDate.CalendarFont = new System.Drawing.Font("微软雅黑", 10F);
            this.EndDate.CustomFormat = "yyyy-MM-dd";
            this.EndDate.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.EndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.EndDate.Location = new System.Drawing.Point(515, 8);
            this.EndDate.Name = "EndDate";
            this.EndDate.Relation = null;
            this.EndDate.RelationType = null;
            this.EndDate.Size = new System.Drawing.Size(110, 25);
            this.EndDate.TabIndex = 13;
            this.EndDate.Title = null;
            this.EndDate.Value = new System.DateTime(2019, 10, 21, 0, 0, 0, 0);
            // 
            // kmLabel4
            // 
            this.kmLabel4.AutoSize = true;
            this.kmLabel4.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.kmLabel4.Location = new System.Drawing.Point(486, 10);
            this.kmLabel4.Name = "kmLabel4";
            this.kmLabel4.Size = new System.Drawing.Size(23, 20);
            this.kmLabel4.TabIndex = 2;
            this.kmLabel4.Text = "至";
            // 
            // BeginDate
            // 
            this.BeginDate.CalendarFont = new System.Drawing.Font("微软雅黑", 10F);
            this.BeginDate.CustomFormat = "yyyy-MM-dd";
            this.BeginDate.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.BeginDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.BeginDate.Location = new System.Drawing.Point(368, 8);
            this.BeginDate.Name = "BeginDate";
            this.BeginDate.Relation = null;
            this.BeginDate.RelationType = null;
            this.BeginDate.Size = new System.Drawing.Size(110, 25);
            this.BeginDate.TabIndex = 11;
            this.BeginDate.Title = null;
            // 
            // kmLabel5
            // 
            this.kmLabel5.AutoSize = true;
            this.kmLabel5.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.kmLabel5.Location = new System.Drawing.Point(25, 10);
            this.kmLabel5.Name = "kmLabel5";
            this.kmLabel5.Size = new System.Drawing.Size(79, 20);
            this.kmLabel5.TabIndex = 0;
            this.kmLabel5.Text = "单据状态：";
            // 
            // kmLabel3
            // 
            this.kmLabel3.AutoSize = true;
            this.kmLabel3.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.kmLabel3.Location = new System.Drawing.Point(290, 10);
            this.kmLabel3.Name = "kmLabel3";
            this.kmLabel3.Size = new System.Drawing.Size(79, 20);
            this.kmLabel3.TabIndex = 0;
            this.kmLabel3.Text = "制单日期：";
            // 
            // peBody
            // 
            this.peBody.BackColor = System.Drawing.Color.White;
            this.peBody.BorderColor = System.Drawing.Color.Empty;
            this.peBody.Controls.Add(this.splitContainer1);
            this.peBody.CustomValidate = null;
            this.peBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.peBody.FillColorEnd = System.Drawing.Color.Empty;
            this.peBody.FillColorStart = System.Drawing.Color.Empty;
            this.peBody.FillMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.peBody.FillStyle = TalleNia_Controls.FillStyle.None;
            this.peBody.HighLight = false;
            this.peBody.Location = new System.Drawing.Point(0, 76);
            this.peBody.Name = "peBody";
            this.peBody.ShowBorder = false;
            this.peBody.Size = new System.Drawing.Size(800, 524);
            this.peBody.TabIndex = 7;
            this.peBody.Title = null;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.flowPanelSheetList);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.SheetDataGrid);
            this.splitContainer1.Size = new System.Drawing.Size(800, 524);
            this.splitContainer1.SplitterDistance = 150;
            this.splitContainer1.TabIndex = 174;
            // 
            // flowPanelSheetList
            // 
            this.flowPanelSheetList.BackColor = System.Drawing.Color.White;
            this.flowPanelSheetList.ColumnCount = 1;
            this.flowPanelSheetList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.flowPanelSheetList.Location = new System.Drawing.Point(3, 3);
            this.flowPanelSheetList.Margin = new System.Windows.Forms.Padding(0);
            this.flowPanelSheetList.Name = "flowPanelSheetList";
            this.flowPanelSheetList.RowCount = 15;
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.flowPanelSheetList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.flowPanelSheetList.Size = new System.Drawing.Size(143, 521);
            this.flowPanelSheetList.TabIndex = 0;
            // 
            // SheetDataGrid
            // 
            this.SheetDataGrid.AllowUserToAddRows = false;
            this.SheetDataGrid.AllowUserToDeleteRows = false;
            this.SheetDataGrid.AllowUserToResizeRows = false;
            this.SheetDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.SheetDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SheetDataGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.SheetDataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.SheetDataGrid.ColumnHeadersHeight = 28;
            this.SheetDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.SheetDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dg_Num,
            this.dg_SheetId,
            this.dg_SheetName,
            this.dg_ApproveFlag,
            this.dg_OperDate,
            this.dg_OperName});
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.SheetDataGrid.DefaultCellStyle = dataGridViewCellStyle7;
            this.SheetDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SheetDataGrid.GridColor = System.Drawing.Color.Silver;
            this.SheetDataGrid.Location = new System.Drawing.Point(0, 0);
            this.SheetDataGrid.Margin = new System.Windows.Forms.Padding(0);
            this.SheetDataGrid.MultiSelect = false;
            this.SheetDataGrid.Name = "SheetDataGrid";
            this.SheetDataGrid.ReadOnly = true;
            this.SheetDataGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle8.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.SheetDataGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
            this.SheetDataGrid.RowHeadersVisible = false;
            this.SheetDataGrid.RowHeadersWidth = 25;
            this.SheetDataGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.SheetDataGrid.RowsDefaultCellStyle = dataGridViewCellStyle9;
            this.SheetDataGrid.RowTemplate.Height = 28;
            this.SheetDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SheetDataGrid.Size = new System.Drawing.Size(646, 524);
            this.SheetDataGrid.TabIndex = 173;
            this.SheetDataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.SheetDataGrid_CellDoubleClick);
            this.SheetDataGrid.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.SheetDataGrid_CellToolTipTextNeeded);
            // 
            // dg_Num
            // 
            this.dg_Num.DataPropertyName = "Num";
            this.dg_Num.HeaderText = "序号";
            this.dg_Num.Name = "dg_Num";
            this.dg_Num.ReadOnly = true;
            this.dg_Num.Width = 60;
            // 
            // dg_SheetId
            // 
            this.dg_SheetId.DataPropertyName = "SheetId";
            this.dg_SheetId.HeaderText = "单据编号";
            this.dg_SheetId.Name = "dg_SheetId";
            this.dg_SheetId.ReadOnly = true;
            this.dg_SheetId.Width = 150;
            // 
            // dg_SheetName
            // 
            this.dg_SheetName.DataPropertyName = "SheetName";
            this.dg_SheetName.HeaderText = "单据类型";
            this.dg_SheetName.Name = "dg_SheetName";
            this.dg_SheetName.ReadOnly = true;
            // 
            // dg_ApproveFlag
            // 
            this.dg_ApproveFlag.DataPropertyName = "ApproveFlag";
            this.dg_ApproveFlag.FalseValue = "0";
            this.dg_ApproveFlag.HeaderText = "审核状态";
            this.dg_ApproveFlag.Name = "dg_ApproveFlag";
            this.dg_ApproveFlag.ReadOnly = true;
            this.dg_ApproveFlag.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dg_ApproveFlag.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dg_ApproveFlag.TrueValue = "1";
            this.dg_ApproveFlag.Width = 80;
            // 
            // dg_OperDate
            // 
            this.dg_OperDate.DataPropertyName = "OperDate";
            this.dg_OperDate.HeaderText = "制单日期";
            this.dg_OperDate.Name = "dg_OperDate";
            this.dg_OperDate.ReadOnly = true;
            this.dg_OperDate.Width = 150;
            // 
            // dg_OperName
            // 
            this.dg_OperName.DataPropertyName = "OperName";
            this.dg_OperName.HeaderText = "制单人";
            this.dg_OperName.Name = "dg_OperName";
            this.dg_OperName.ReadOnly = true;
            this.dg_OperName.Width = 80;
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pageBorder1.labStrText = "历史单据查询";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(800, 31);
            this.pageBorder1.TabIndex = 5;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(116)))), ((int)(((byte)(140)))));
            // 
            // Sheet_History
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.peBody);
            this.Controls.Add(this.peTop);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Sheet_History";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择历史单据";
            this.peTop.ResumeLayout(false);
            this.peTop.PerformLayout();
            this.peBody.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SheetDataGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private UserControls.function.pageBorder pageBorder1;
        private TalleNia_Controls.CustomControls.KMPanel peTop;
        private TalleNia_Controls.CustomControls.KMButton QueryButton;
        private TalleNia_Controls.CustomControls.KMDatetimePicker EndDate;
        private TalleNia_Controls.CustomControls.KMLabel kmLabel4;
        private TalleNia_Controls.CustomControls.KMDatetimePicker BeginDate;
        private TalleNia_Controls.CustomControls.KMLabel kmLabel3;
        private TalleNia_Controls.CustomControls.KMPanel peBody;
        private System.Windows.Forms.DataGridView SheetDataGrid;
        private TalleNia_Controls.CustomControls.KMLabel kmLabel5;
        private TalleNia_Controls.CustomControls.KMRadioButton rd_isApprove;
        private TalleNia_Controls.CustomControls.KMRadioButton rd_noApprove;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private TalleNia_Controls.CustomControls.KMButton btnClose;
        private System.Windows.Forms.TableLayoutPanel flowPanelSheetList;
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_Num;
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_SheetId;
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_SheetName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dg_ApproveFlag;
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_OperDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn dg_OperName;
        private TalleNia_Controls.CustomControls.KMLabel kmLabel1;
        private TalleNia_Controls.CustomControls.KMLabel kmLabel2;

    }
}
