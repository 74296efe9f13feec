using System.Windows.Forms;
using TalleNia_Controls;
using TalleNia_Controls.CustomControls;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    public partial class SelectHistorySheet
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.peBottom = new TalleNia_Controls.CustomControls.KMPanel();
            this.btnConfirm = new TalleNia_Controls.CustomControls.KMButton();
            this.btnClose = new TalleNia_Controls.CustomControls.KMButton();
            this.kmLabel1 = new TalleNia_Controls.CustomControls.KMLabel();
            this.kmLabel2 = new TalleNia_Controls.CustomControls.KMLabel();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.peTop = new TalleNia_Controls.CustomControls.KMPanel();
            this.QueryButton = new TalleNia_Controls.CustomControls.KMButton();
            this.EndDate = new TalleNia_Controls.CustomControls.KMDatetimePicker();
            this.kmLabel4 = new TalleNia_Controls.CustomControls.KMLabel();
            this.BeginDate = new TalleNia_Controls.CustomControls.KMDatetimePicker();
            this.kmLabel3 = new TalleNia_Controls.CustomControls.KMLabel();
            this.peBody = new TalleNia_Controls.CustomControls.KMPanel();
            this.SheetDataGrid = new System.Windows.Forms.DataGridView();
            this.dg_SheetId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dg_OperName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dg_ApproveFlag = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dg_OperDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.peBottom.SuspendLayout();
            this.peTop.SuspendLayout();
            this.peBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SheetDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // peBottom
            // 
            this.peBottom.BackColor = System.Drawing.Color.White;
            this.peBottom.BorderColor = System.Drawing.Color.Empty;
            this.peBottom.Controls.Add(this.btnConfirm);
            this.peBottom.Controls.Add(this.btnClose);
            this.peBottom.CustomValidate = null;
            this.peBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.peBottom.FillColorEnd = System.Drawing.Color.Empty;
            this.peBottom.FillColorStart = System.Drawing.Color.Empty;
            this.peBottom.FillMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.peBottom.FillStyle = TalleNia_Controls.FillStyle.Solid;
            this.peBottom.HighLight = false;
            this.peBottom.Location = new System.Drawing.Point(0, 320);
            this.peBottom.Name = "peBottom";
            this.peBottom.ShowBorder = false;
            this.peBottom.Size = new System.Drawing.Size(588, 44);
            this.peBottom.TabIndex = 1;
            this.peBottom.Title = null;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConfirm.CornerRadius = 5;
            this.btnConfirm.Image = null;
            this.btnConfirm.Location = new System.Drawing.Point(362, 7);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(100, 28);
            this.btnConfirm.TabIndex = 1;
            this.btnConfirm.Text = "确定(Enter)";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.CornerRadius = 5;
            this.btnClose.Image = null;
            this.btnClose.Location = new System.Drawing.Point(478, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 28);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "退出(ESC)";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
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
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pageBorder1.labStrText = "历史数据";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(588, 31);
            this.pageBorder1.TabIndex = 5;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(116)))), ((int)(((byte)(140)))));
            // 
            // peTop
            // 
            this.peTop.BackColor = System.Drawing.Color.White;
            this.peTop.BorderColor = System.Drawing.Color.Empty;
            this.peTop.Controls.Add(this.QueryButton);
            this.peTop.Controls.Add(this.EndDate);
            this.peTop.Controls.Add(this.kmLabel4);
            this.peTop.Controls.Add(this.BeginDate);
            this.peTop.Controls.Add(this.kmLabel3);
            this.peTop.CustomValidate = null;
            this.peTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.peTop.FillColorEnd = System.Drawing.Color.Empty;
            this.peTop.FillColorStart = System.Drawing.Color.Empty;
            this.peTop.FillMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.peTop.FillStyle = TalleNia_Controls.FillStyle.Solid;
            this.peTop.HighLight = false;
            this.peTop.Location = new System.Drawing.Point(0, 31);
            this.peTop.Name = "peTop";
            this.peTop.ShowBorder = false;
            this.peTop.Size = new System.Drawing.Size(588, 45);
            this.peTop.TabIndex = 6;
            this.peTop.Title = null;
            // 
            // QueryButton
            // 
            this.QueryButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.QueryButton.CornerRadius = 5;
            this.QueryButton.Image = null;
            this.QueryButton.Location = new System.Drawing.Point(478, 6);
            this.QueryButton.Name = "QueryButton";
            this.QueryButton.Size = new System.Drawing.Size(100, 28);
            this.QueryButton.TabIndex = 4;
            this.QueryButton.Text = "查询(F2)";
            this.QueryButton.UseVisualStyleBackColor = true;
            this.QueryButton.Click += new System.EventHandler(this.QueryButton_Click);
            // 
            // EndDate
            // 
            this.EndDate.CalendarFont = new System.Drawing.Font("微软雅黑", 10F);
            this.EndDate.CustomFormat = "yyyy-MM-dd HH:mm";
            this.EndDate.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.EndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.EndDate.Location = new System.Drawing.Point(278, 7);
            this.EndDate.Name = "EndDate";
            this.EndDate.Relation = null;
            this.EndDate.RelationType = null;
            this.EndDate.Size = new System.Drawing.Size(156, 25);
            this.EndDate.TabIndex = 3;
            this.EndDate.Title = null;
            // 
            // kmLabel4
            // 
            this.kmLabel4.AutoSize = true;
            this.kmLabel4.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.kmLabel4.Location = new System.Drawing.Point(249, 9);
            this.kmLabel4.Name = "kmLabel4";
            this.kmLabel4.Size = new System.Drawing.Size(23, 20);
            this.kmLabel4.TabIndex = 2;
            this.kmLabel4.Text = "至";
            // 
            // BeginDate
            // 
            this.BeginDate.CalendarFont = new System.Drawing.Font("微软雅黑", 10F);
            this.BeginDate.CustomFormat = "yyyy-MM-dd HH:mm";
            this.BeginDate.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.BeginDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.BeginDate.Location = new System.Drawing.Point(89, 7);
            this.BeginDate.Name = "BeginDate";
            this.BeginDate.Relation = null;
            this.BeginDate.RelationType = null;
            this.BeginDate.Size = new System.Drawing.Size(156, 25);
            this.BeginDate.TabIndex = 1;
            this.BeginDate.Title = null;
            // 
            // kmLabel3
            // 
            this.kmLabel3.AutoSize = true;
            this.kmLabel3.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.kmLabel3.Location = new System.Drawing.Point(11, 9);
            this.kmLabel3.Name = "kmLabel3";
            this.kmLabel3.Size = new System.Drawing.Size(79, 20);
            this.kmLabel3.TabIndex = 0;
            this.kmLabel3.Text = "查询日期：";
            // 
            // peBody
            // 
            this.peBody.BackColor = System.Drawing.Color.White;
            this.peBody.BorderColor = System.Drawing.Color.Empty;
            this.peBody.Controls.Add(this.SheetDataGrid);
            this.peBody.CustomValidate = null;
            this.peBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.peBody.FillColorEnd = System.Drawing.Color.Empty;
            this.peBody.FillColorStart = System.Drawing.Color.Empty;
            this.peBody.FillMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.peBody.FillStyle = TalleNia_Controls.FillStyle.Solid;
            this.peBody.HighLight = false;
            this.peBody.Location = new System.Drawing.Point(0, 76);
            this.peBody.Name = "peBody";
            this.peBody.ShowBorder = false;
            this.peBody.Size = new System.Drawing.Size(588, 244);
            this.peBody.TabIndex = 7;
            this.peBody.Title = null;
            // 
            // SheetDataGrid
            // 
            this.SheetDataGrid.AllowUserToAddRows = false;
            this.SheetDataGrid.AllowUserToDeleteRows = false;
            this.SheetDataGrid.AllowUserToResizeRows = false;
            this.SheetDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.SheetDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SheetDataGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.SheetDataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.SheetDataGrid.ColumnHeadersHeight = 28;
            this.SheetDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.SheetDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dg_SheetId,
            this.dg_OperName,
            this.dg_ApproveFlag,
            this.dg_OperDate});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9.3F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.SheetDataGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.SheetDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SheetDataGrid.GridColor = System.Drawing.Color.Silver;
            this.SheetDataGrid.Location = new System.Drawing.Point(0, 0);
            this.SheetDataGrid.MultiSelect = false;
            this.SheetDataGrid.Name = "SheetDataGrid";
            this.SheetDataGrid.ReadOnly = true;
            this.SheetDataGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.SheetDataGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.SheetDataGrid.RowHeadersVisible = false;
            this.SheetDataGrid.RowHeadersWidth = 25;
            this.SheetDataGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.SheetDataGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.SheetDataGrid.RowTemplate.Height = 28;
            this.SheetDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SheetDataGrid.Size = new System.Drawing.Size(588, 244);
            this.SheetDataGrid.TabIndex = 173;
            // 
            // dg_SheetId
            // 
            this.dg_SheetId.DataPropertyName = "SheetId";
            this.dg_SheetId.HeaderText = "单据编号";
            this.dg_SheetId.Name = "dg_SheetId";
            this.dg_SheetId.ReadOnly = true;
            this.dg_SheetId.Width = 200;
            // 
            // dg_OperName
            // 
            this.dg_OperName.DataPropertyName = "OperName";
            this.dg_OperName.HeaderText = "制单人";
            this.dg_OperName.Name = "dg_OperName";
            this.dg_OperName.ReadOnly = true;
            this.dg_OperName.Width = 80;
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
            // 
            // dg_OperDate
            // 
            this.dg_OperDate.DataPropertyName = "OperDate";
            this.dg_OperDate.HeaderText = "制单日期";
            this.dg_OperDate.Name = "dg_OperDate";
            this.dg_OperDate.ReadOnly = true;
            this.dg_OperDate.Width = 150;
            // 
            // SelectHistorySheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(588, 364);
            this.Controls.Add(this.peBody);
            this.Controls.Add(this.peTop);
            this.Controls.Add(this.pageBorder1);
            this.Controls.Add(this.peBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SelectHistorySheet";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择历史单据";
            this.peBottom.ResumeLayout(false);
            this.peTop.ResumeLayout(false);
            this.peTop.PerformLayout();
            this.peBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SheetDataGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DataGridView SheetDataGrid;
        private DataGridViewTextBoxColumn dg_SheetId;
        private DataGridViewTextBoxColumn dg_OperName;
        private DataGridViewCheckBoxColumn dg_ApproveFlag;
        private DataGridViewTextBoxColumn dg_OperDate;

        private KMPanel peBottom;
        private KMButton btnClose;
        private KMButton btnConfirm;
        private KMLabel kmLabel1;
        private KMLabel kmLabel2;
        private UserControls.function.pageBorder pageBorder1;
        private KMPanel peTop;
        private KMButton QueryButton;
        private KMDatetimePicker EndDate;
        private KMLabel kmLabel4;
        private KMDatetimePicker BeginDate;
        private KMLabel kmLabel3;
        private KMPanel peBody;
    }
}
