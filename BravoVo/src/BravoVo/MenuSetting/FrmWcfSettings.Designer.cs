namespace BravoVo.MenuSetting
{
    partial class FrmWcfSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmWcfSettings));
            this.btnExit = new BravoVo.UserControls.enterCon();
            this.txtServiceName = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.cbBranchId = new System.Windows.Forms.ComboBox();
            this.cbPosStorage = new System.Windows.Forms.ComboBox();
            this.txtPosId = new System.Windows.Forms.TextBox();
            this.tabPan = new System.Windows.Forms.TableLayoutPanel();
            this.panServiceAdress = new System.Windows.Forms.Panel();
            this.panBranch = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnEnter = new BravoVo.UserControls.enterCon();
            this.btnNext = new BravoVo.UserControls.enterCon();
            this.btnStep = new BravoVo.UserControls.enterCon();
            this.panCon.SuspendLayout();
            this.tabPan.SuspendLayout();
            this.panServiceAdress.SuspendLayout();
            this.panBranch.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(93, 20);
            this.labtit.Text = "网站地址设置";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.tabPan);
            this.panCon.Size = new System.Drawing.Size(546, 166);
            // 
            // btnExit
            // 
            this.btnExit.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnExit.IsActive = 0;
            this.btnExit.labColor = System.Drawing.Color.Black;
            this.btnExit.labFont = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExit.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.labStrText = "退出";
            this.btnExit.Location = new System.Drawing.Point(466, 5);
            this.btnExit.Margin = new System.Windows.Forms.Padding(5);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 35);
            this.btnExit.TabIndex = 119;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // txtServiceName
            // 
            this.txtServiceName.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtServiceName.Location = new System.Drawing.Point(140, 40);
            this.txtServiceName.Name = "txtServiceName";
            this.txtServiceName.Size = new System.Drawing.Size(387, 26);
            this.txtServiceName.TabIndex = 116;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label14.Location = new System.Drawing.Point(18, 40);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(122, 21);
            this.label14.TabIndex = 115;
            this.label14.Text = "后台登录地址：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(32, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 20);
            this.label1.TabIndex = 120;
            this.label1.Text = "本地机构：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label9.Location = new System.Drawing.Point(30, 52);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(79, 20);
            this.label9.TabIndex = 122;
            this.label9.Text = "出货仓库：";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label13.Location = new System.Drawing.Point(26, 90);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(83, 20);
            this.label13.TabIndex = 121;
            this.label13.Text = "POS 机号：";
            // 
            // cbBranchId
            // 
            this.cbBranchId.DisplayMember = "Name";
            this.cbBranchId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBranchId.FormattingEnabled = true;
            this.cbBranchId.Location = new System.Drawing.Point(108, 16);
            this.cbBranchId.Name = "cbBranchId";
            this.cbBranchId.Size = new System.Drawing.Size(295, 20);
            this.cbBranchId.TabIndex = 123;
            this.cbBranchId.ValueMember = "Id";
            this.cbBranchId.SelectedIndexChanged += new System.EventHandler(this.cbBranchId_SelectedIndexChanged);
            // 
            // cbPosStorage
            // 
            this.cbPosStorage.DisplayMember = "Name";
            this.cbPosStorage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPosStorage.FormattingEnabled = true;
            this.cbPosStorage.Location = new System.Drawing.Point(107, 54);
            this.cbPosStorage.Name = "cbPosStorage";
            this.cbPosStorage.Size = new System.Drawing.Size(295, 20);
            this.cbPosStorage.TabIndex = 124;
            this.cbPosStorage.ValueMember = "Id";
            // 
            // txtPosId
            // 
            this.txtPosId.Location = new System.Drawing.Point(108, 90);
            this.txtPosId.MaxLength = 2;
            this.txtPosId.Name = "txtPosId";
            this.txtPosId.Size = new System.Drawing.Size(117, 21);
            this.txtPosId.TabIndex = 125;
            // 
            // tabPan
            // 
            this.tabPan.ColumnCount = 1;
            this.tabPan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabPan.Controls.Add(this.panServiceAdress, 0, 0);
            this.tabPan.Controls.Add(this.panBranch, 0, 1);
            this.tabPan.Controls.Add(this.flowLayoutPanel1, 0, 3);
            this.tabPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPan.Location = new System.Drawing.Point(0, 0);
            this.tabPan.Margin = new System.Windows.Forms.Padding(0);
            this.tabPan.Name = "tabPan";
            this.tabPan.RowCount = 4;
            this.tabPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tabPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tabPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tabPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tabPan.Size = new System.Drawing.Size(546, 166);
            this.tabPan.TabIndex = 126;
            // 
            // panServiceAdress
            // 
            this.panServiceAdress.BackColor = System.Drawing.Color.White;
            this.panServiceAdress.Controls.Add(this.txtServiceName);
            this.panServiceAdress.Controls.Add(this.label14);
            this.panServiceAdress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panServiceAdress.Location = new System.Drawing.Point(0, 0);
            this.panServiceAdress.Margin = new System.Windows.Forms.Padding(0);
            this.panServiceAdress.Name = "panServiceAdress";
            this.panServiceAdress.Size = new System.Drawing.Size(546, 120);
            this.panServiceAdress.TabIndex = 0;
            // 
            // panBranch
            // 
            this.panBranch.BackColor = System.Drawing.Color.White;
            this.panBranch.Controls.Add(this.label3);
            this.panBranch.Controls.Add(this.cbBranchId);
            this.panBranch.Controls.Add(this.txtPosId);
            this.panBranch.Controls.Add(this.label1);
            this.panBranch.Controls.Add(this.cbPosStorage);
            this.panBranch.Controls.Add(this.label13);
            this.panBranch.Controls.Add(this.label9);
            this.panBranch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBranch.Location = new System.Drawing.Point(0, 120);
            this.panBranch.Margin = new System.Windows.Forms.Padding(0);
            this.panBranch.Name = "panBranch";
            this.panBranch.Size = new System.Drawing.Size(546, 1);
            this.panBranch.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(232, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(125, 12);
            this.label3.TabIndex = 126;
            this.label3.Text = "(只能输入字母或数字)";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Controls.Add(this.btnExit);
            this.flowLayoutPanel1.Controls.Add(this.btnEnter);
            this.flowLayoutPanel1.Controls.Add(this.btnNext);
            this.flowLayoutPanel1.Controls.Add(this.btnStep);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 121);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(546, 45);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // btnEnter
            // 
            this.btnEnter.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnEnter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEnter.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnEnter.IsActive = 0;
            this.btnEnter.labColor = System.Drawing.Color.Black;
            this.btnEnter.labFont = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEnter.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEnter.labStrText = "确定";
            this.btnEnter.Location = new System.Drawing.Point(381, 5);
            this.btnEnter.Margin = new System.Windows.Forms.Padding(5);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new System.Drawing.Size(75, 35);
            this.btnEnter.TabIndex = 120;
            this.btnEnter.Visible = false;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // btnNext
            // 
            this.btnNext.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnNext.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnNext.IsActive = 0;
            this.btnNext.labColor = System.Drawing.Color.Black;
            this.btnNext.labFont = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnNext.labStrText = "下一步";
            this.btnNext.Location = new System.Drawing.Point(296, 5);
            this.btnNext.Margin = new System.Windows.Forms.Padding(5);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 35);
            this.btnNext.TabIndex = 121;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnStep
            // 
            this.btnStep.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnStep.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnStep.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnStep.IsActive = 0;
            this.btnStep.labColor = System.Drawing.Color.Black;
            this.btnStep.labFont = new System.Drawing.Font("Microsoft Sans Serif", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStep.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnStep.labStrText = "上一步";
            this.btnStep.Location = new System.Drawing.Point(211, 5);
            this.btnStep.Margin = new System.Windows.Forms.Padding(5);
            this.btnStep.Name = "btnStep";
            this.btnStep.Size = new System.Drawing.Size(75, 35);
            this.btnStep.TabIndex = 122;
            this.btnStep.Visible = false;
            this.btnStep.Click += new System.EventHandler(this.btnStep_Click);
            // 
            // FrmWcfSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(548, 197);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmWcfSettings";
            this.ShowInTaskbar = true;
            this.Text = "网站地址设置";
            this.Load += new System.EventHandler(this.FrmWcfSettings_Load);
            this.panCon.ResumeLayout(false);
            this.tabPan.ResumeLayout(false);
            this.panServiceAdress.ResumeLayout(false);
            this.panServiceAdress.PerformLayout();
            this.panBranch.ResumeLayout(false);
            this.panBranch.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BravoVo.UserControls.enterCon btnExit;
        private System.Windows.Forms.TextBox txtServiceName;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cbBranchId;
        private System.Windows.Forms.ComboBox cbPosStorage;
        private System.Windows.Forms.TextBox txtPosId;
        private System.Windows.Forms.TableLayoutPanel tabPan;
        private System.Windows.Forms.Panel panServiceAdress;
        private System.Windows.Forms.Panel panBranch;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private BravoVo.UserControls.enterCon btnEnter;
        private BravoVo.UserControls.enterCon btnNext;
        private BravoVo.UserControls.enterCon btnStep;
        private System.Windows.Forms.Label label3;
    }
}
