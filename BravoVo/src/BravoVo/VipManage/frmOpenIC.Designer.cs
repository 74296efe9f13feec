namespace BravoVo.VipManage
{
    partial class FrmOpenIC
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
        /// 设计器支持所需的方法
        /// </summary>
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btnOpenCard = new BravoVo.UserControls.enterCon();
            this.btnOpenIcCard = new BravoVo.UserControls.enterCon();
            this.btnClose = new BravoVo.UserControls.enterCon();
            this.panel7 = new System.Windows.Forms.Panel();
            this.ucCardClsNo = new BravoVo.MainMenu.UCSearchCode();
            this.cbxCardFlag = new System.Windows.Forms.ComboBox();
            this.btnQuerry = new BravoVo.UserControls.enterCon();
            this.txtEndNo = new System.Windows.Forms.TextBox();
            this.txtBeginNo = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.dgvVip = new System.Windows.Forms.DataGridView();
            this.IsChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.seqNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VipClsCardFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VipClsId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VipClsName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CardFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CardFlagName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MakeDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panCon.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvVip)).BeginInit();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(65, 20);
            this.labtit.Text = "批量开卡";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.tableLayoutPanel2);
            this.panCon.Size = new System.Drawing.Size(798, 569);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel6, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.panel7, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel8, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(798, 569);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btnOpenCard);
            this.panel6.Controls.Add(this.btnOpenIcCard);
            this.panel6.Controls.Add(this.btnClose);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 509);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(798, 60);
            this.panel6.TabIndex = 7;
            // 
            // btnOpenCard
            // 
            this.btnOpenCard.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnOpenCard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOpenCard.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnOpenCard.IsActive = 0;
            this.btnOpenCard.labColor = System.Drawing.Color.White;
            this.btnOpenCard.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOpenCard.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOpenCard.labStrText = "发卡(F1)";
            this.btnOpenCard.Location = new System.Drawing.Point(440, 14);
            this.btnOpenCard.Margin = new System.Windows.Forms.Padding(0);
            this.btnOpenCard.Name = "btnOpenCard";
            this.btnOpenCard.Size = new System.Drawing.Size(104, 35);
            this.btnOpenCard.TabIndex = 127;
            this.btnOpenCard.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // btnOpenIcCard
            // 
            this.btnOpenIcCard.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnOpenIcCard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOpenIcCard.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnOpenIcCard.IsActive = 0;
            this.btnOpenIcCard.labColor = System.Drawing.Color.White;
            this.btnOpenIcCard.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOpenIcCard.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOpenIcCard.labStrText = "发IC卡(F2)";
            this.btnOpenIcCard.Location = new System.Drawing.Point(562, 14);
            this.btnOpenIcCard.Margin = new System.Windows.Forms.Padding(0);
            this.btnOpenIcCard.Name = "btnOpenIcCard";
            this.btnOpenIcCard.Size = new System.Drawing.Size(104, 35);
            this.btnOpenIcCard.TabIndex = 127;
            this.btnOpenIcCard.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnClose.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnClose.IsActive = 0;
            this.btnClose.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnClose.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClose.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.labStrText = "退出(Esc)";
            this.btnClose.Location = new System.Drawing.Point(684, 14);
            this.btnClose.Margin = new System.Windows.Forms.Padding(0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 35);
            this.btnClose.TabIndex = 80;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.White;
            this.panel7.Controls.Add(this.ucCardClsNo);
            this.panel7.Controls.Add(this.cbxCardFlag);
            this.panel7.Controls.Add(this.btnQuerry);
            this.panel7.Controls.Add(this.txtEndNo);
            this.panel7.Controls.Add(this.txtBeginNo);
            this.panel7.Controls.Add(this.label7);
            this.panel7.Controls.Add(this.label2);
            this.panel7.Controls.Add(this.label3);
            this.panel7.Controls.Add(this.label1);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(798, 100);
            this.panel7.TabIndex = 8;
            // 
            // ucCardClsNo
            // 
            this.ucCardClsNo.BackColor = System.Drawing.Color.White;
            this.ucCardClsNo.CodeType = MiraRen.TableType.VipCls;
            this.ucCardClsNo.ControlButtonFont = new System.Drawing.Font("微软雅黑", 11.25F);
            this.ucCardClsNo.ControlTxtFont = new System.Drawing.Font("微软雅黑", 11.25F);
            this.ucCardClsNo.Location = new System.Drawing.Point(528, 15);
            this.ucCardClsNo.Name = "ucCardClsNo";
            this.ucCardClsNo.Size = new System.Drawing.Size(187, 31);
            this.ucCardClsNo.TabIndex = 129;
            // 
            // cbxCardFlag
            // 
            this.cbxCardFlag.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.cbxCardFlag.FormattingEnabled = true;
            this.cbxCardFlag.Location = new System.Drawing.Point(93, 55);
            this.cbxCardFlag.Name = "cbxCardFlag";
            this.cbxCardFlag.Size = new System.Drawing.Size(150, 28);
            this.cbxCardFlag.TabIndex = 128;
            // 
            // btnQuerry
            // 
            this.btnQuerry.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnQuerry.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnQuerry.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnQuerry.IsActive = 0;
            this.btnQuerry.labColor = System.Drawing.Color.White;
            this.btnQuerry.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnQuerry.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnQuerry.labStrText = "查询(F5)";
            this.btnQuerry.Location = new System.Drawing.Point(576, 55);
            this.btnQuerry.Margin = new System.Windows.Forms.Padding(0);
            this.btnQuerry.Name = "btnQuerry";
            this.btnQuerry.Size = new System.Drawing.Size(90, 35);
            this.btnQuerry.TabIndex = 127;
            this.btnQuerry.Click += new System.EventHandler(this.btnQuerry_Click);
            // 
            // txtEndNo
            // 
            this.txtEndNo.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtEndNo.Location = new System.Drawing.Point(281, 16);
            this.txtEndNo.Name = "txtEndNo";
            this.txtEndNo.Size = new System.Drawing.Size(150, 27);
            this.txtEndNo.TabIndex = 1;
            // 
            // txtBeginNo
            // 
            this.txtBeginNo.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtBeginNo.Location = new System.Drawing.Point(93, 16);
            this.txtBeginNo.Name = "txtBeginNo";
            this.txtBeginNo.Size = new System.Drawing.Size(150, 27);
            this.txtBeginNo.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.label7.Location = new System.Drawing.Point(453, 19);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(73, 20);
            this.label7.TabIndex = 0;
            this.label7.Text = "类别编码:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.label2.Location = new System.Drawing.Point(250, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 20);
            this.label2.TabIndex = 0;
            this.label2.Text = "至";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.label3.Location = new System.Drawing.Point(11, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 20);
            this.label3.TabIndex = 0;
            this.label3.Text = "卡  类  型:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "起始卡号:";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.dgvVip);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(0, 100);
            this.panel8.Margin = new System.Windows.Forms.Padding(0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(798, 409);
            this.panel8.TabIndex = 8;
            // 
            // dgvVip
            // 
            this.dgvVip.AllowUserToAddRows = false;
            this.dgvVip.AllowUserToResizeColumns = false;
            this.dgvVip.AllowUserToResizeRows = false;
            this.dgvVip.BackgroundColor = System.Drawing.Color.White;
            this.dgvVip.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvVip.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvVip.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvVip.ColumnHeadersHeight = 35;
            this.dgvVip.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvVip.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IsChecked,
            this.seqNum,
            this.Id,
            this.VipClsCardFlag,
            this.VipClsId,
            this.VipClsName,
            this.CardFlag,
            this.CardFlagName,
            this.MakeDate,
            this.Status});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(172)))), ((int)(((byte)(197)))), ((int)(((byte)(233)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvVip.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvVip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvVip.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvVip.GridColor = System.Drawing.Color.Silver;
            this.dgvVip.Location = new System.Drawing.Point(0, 0);
            this.dgvVip.Name = "dgvVip";
            this.dgvVip.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(228)))), ((int)(((byte)(247)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 10F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvVip.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvVip.RowHeadersVisible = false;
            this.dgvVip.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgvVip.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvVip.RowTemplate.Height = 40;
            this.dgvVip.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvVip.Size = new System.Drawing.Size(798, 409);
            this.dgvVip.TabIndex = 80;
            // 
            // IsChecked
            // 
            this.IsChecked.DataPropertyName = "IsChecked";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            dataGridViewCellStyle5.NullValue = false;
            this.IsChecked.DefaultCellStyle = dataGridViewCellStyle5;
            this.IsChecked.FalseValue = "0";
            this.IsChecked.HeaderText = "";
            this.IsChecked.Name = "IsChecked";
            this.IsChecked.TrueValue = "1";
            this.IsChecked.Width = 50;
            // 
            // seqNum
            // 
            this.seqNum.DataPropertyName = "seqNum";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.seqNum.DefaultCellStyle = dataGridViewCellStyle6;
            this.seqNum.HeaderText = "";
            this.seqNum.Name = "seqNum";
            this.seqNum.ReadOnly = true;
            this.seqNum.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.seqNum.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.seqNum.Width = 60;
            // 
            // Id
            // 
            this.Id.DataPropertyName = "Id";
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Id.DefaultCellStyle = dataGridViewCellStyle7;
            this.Id.HeaderText = "卡号";
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            this.Id.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Id.Width = 130;
            // 
            // VipClsCardFlag
            // 
            this.VipClsCardFlag.DataPropertyName = "VipClsCardFlag";
            this.VipClsCardFlag.HeaderText = "VipClsCardFlag";
            this.VipClsCardFlag.Name = "VipClsCardFlag";
            this.VipClsCardFlag.Visible = false;
            // 
            // VipClsId
            // 
            this.VipClsId.DataPropertyName = "VipClsId";
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.VipClsId.DefaultCellStyle = dataGridViewCellStyle8;
            this.VipClsId.HeaderText = "类别编码";
            this.VipClsId.Name = "VipClsId";
            this.VipClsId.ReadOnly = true;
            this.VipClsId.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.VipClsId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.VipClsId.Visible = false;
            // 
            // VipClsName
            // 
            this.VipClsName.DataPropertyName = "VipClsName";
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.VipClsName.DefaultCellStyle = dataGridViewCellStyle9;
            this.VipClsName.HeaderText = "卡类别";
            this.VipClsName.Name = "VipClsName";
            this.VipClsName.ReadOnly = true;
            this.VipClsName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.VipClsName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.VipClsName.Width = 140;
            // 
            // CardFlag
            // 
            this.CardFlag.DataPropertyName = "CardFlag";
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.CardFlag.DefaultCellStyle = dataGridViewCellStyle10;
            this.CardFlag.HeaderText = "类型编码";
            this.CardFlag.Name = "CardFlag";
            this.CardFlag.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.CardFlag.Visible = false;
            // 
            // CardFlagName
            // 
            this.CardFlagName.DataPropertyName = "CardFlagName";
            dataGridViewCellStyle11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.CardFlagName.DefaultCellStyle = dataGridViewCellStyle11;
            this.CardFlagName.HeaderText = "卡类型";
            this.CardFlagName.Name = "CardFlagName";
            this.CardFlagName.ReadOnly = true;
            this.CardFlagName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.CardFlagName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.CardFlagName.Width = 150;
            // 
            // MakeDate
            // 
            this.MakeDate.DataPropertyName = "MakeDate";
            dataGridViewCellStyle12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.MakeDate.DefaultCellStyle = dataGridViewCellStyle12;
            this.MakeDate.HeaderText = "制卡日期";
            this.MakeDate.Name = "MakeDate";
            this.MakeDate.ReadOnly = true;
            this.MakeDate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.MakeDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MakeDate.Width = 160;
            // 
            // Status
            // 
            this.Status.DataPropertyName = "Status";
            dataGridViewCellStyle13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Status.DefaultCellStyle = dataGridViewCellStyle13;
            this.Status.HeaderText = "状态";
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            this.Status.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FrmOpenIC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "FrmOpenIC";
            this.Text = "批量发IC卡";
            this.Load += new System.EventHandler(this.FrmOpenIC_Load);
            this.panCon.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvVip)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private BravoVo.UserControls.enterCon btnClose;
        private System.Windows.Forms.TextBox txtBeginNo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtEndNo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DataGridView dgvVip;
        private BravoVo.UserControls.enterCon btnOpenIcCard;
        private BravoVo.UserControls.enterCon btnQuerry;
        private BravoVo.UserControls.enterCon btnOpenCard;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbxCardFlag;
        private BravoVo.MainMenu.UCSearchCode ucCardClsNo;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsChecked;
        private System.Windows.Forms.DataGridViewTextBoxColumn seqNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn VipClsCardFlag;
        private System.Windows.Forms.DataGridViewTextBoxColumn VipClsId;
        private System.Windows.Forms.DataGridViewTextBoxColumn VipClsName;
        private System.Windows.Forms.DataGridViewTextBoxColumn CardFlag;
        private System.Windows.Forms.DataGridViewTextBoxColumn CardFlagName;
        private System.Windows.Forms.DataGridViewTextBoxColumn MakeDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
    }
}
