namespace BravoVo.MenuSetting.SystemSetting
{
    partial class NewEvtatixSetInfo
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewEvtatixSetInfo));
            this.label8 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdoShowUnCheapY = new System.Windows.Forms.RadioButton();
            this.rdoShowUnCheapN = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chEVTATIXTakeOutY = new System.Windows.Forms.RadioButton();
            this.chEVTATIXTakeOutN = new System.Windows.Forms.RadioButton();
            this.lblBranchNoDesc = new System.Windows.Forms.Label();
            this.lblReturnPasswordDesc = new System.Windows.Forms.Label();
            this.lblCustKeyDesc = new System.Windows.Forms.Label();
            this.lblCustNoDesc = new System.Windows.Forms.Label();
            this.lblBranchNo = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxEvtatixDefaultType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.lblCustKey = new System.Windows.Forms.Label();
            this.lblReturnPassword = new System.Windows.Forms.Label();
            this.lblCustNo = new System.Windows.Forms.Label();
            this.btnExit = new BravoVo.UserControls.UButton();
            this.btnSave = new BravoVo.UserControls.UButton();
            this.txtEvtatixCustID = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtEvtatixCustKey = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtEvtatixReturnKey = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtEvtatixBranchId = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtEvtatixProxyPort = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtEvtatixProxyIP = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.enterCon1 = new BravoVo.UserControls.UButton();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label8.Location = new System.Drawing.Point(90, 355);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(87, 19);
            this.label8.TabIndex = 20;
            this.label8.Text = "启用外卖平台";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rdoShowUnCheapY);
            this.panel2.Controls.Add(this.rdoShowUnCheapN);
            this.panel2.Location = new System.Drawing.Point(182, 309);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(233, 27);
            this.panel2.TabIndex = 19;
            // 
            // rdoShowUnCheapY
            // 
            this.rdoShowUnCheapY.AutoSize = true;
            this.rdoShowUnCheapY.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.rdoShowUnCheapY.Location = new System.Drawing.Point(44, 5);
            this.rdoShowUnCheapY.Name = "rdoShowUnCheapY";
            this.rdoShowUnCheapY.Size = new System.Drawing.Size(40, 23);
            this.rdoShowUnCheapY.TabIndex = 0;
            this.rdoShowUnCheapY.TabStop = true;
            this.rdoShowUnCheapY.Text = "是";
            this.rdoShowUnCheapY.UseVisualStyleBackColor = true;
            // 
            // rdoShowUnCheapN
            // 
            this.rdoShowUnCheapN.AutoSize = true;
            this.rdoShowUnCheapN.Checked = true;
            this.rdoShowUnCheapN.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.rdoShowUnCheapN.Location = new System.Drawing.Point(141, 5);
            this.rdoShowUnCheapN.Name = "rdoShowUnCheapN";
            this.rdoShowUnCheapN.Size = new System.Drawing.Size(40, 23);
            this.rdoShowUnCheapN.TabIndex = 1;
            this.rdoShowUnCheapN.TabStop = true;
            this.rdoShowUnCheapN.Text = "否";
            this.rdoShowUnCheapN.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chEVTATIXTakeOutY);
            this.panel1.Controls.Add(this.chEVTATIXTakeOutN);
            this.panel1.Location = new System.Drawing.Point(182, 351);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(233, 27);
            this.panel1.TabIndex = 21;
            // 
            // chEVTATIXTakeOutY
            // 
            this.chEVTATIXTakeOutY.AutoSize = true;
            this.chEVTATIXTakeOutY.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.chEVTATIXTakeOutY.Location = new System.Drawing.Point(44, 4);
            this.chEVTATIXTakeOutY.Name = "chEVTATIXTakeOutY";
            this.chEVTATIXTakeOutY.Size = new System.Drawing.Size(40, 23);
            this.chEVTATIXTakeOutY.TabIndex = 0;
            this.chEVTATIXTakeOutY.TabStop = true;
            this.chEVTATIXTakeOutY.Text = "是";
            this.chEVTATIXTakeOutY.UseVisualStyleBackColor = true;
            // 
            // chEVTATIXTakeOutN
            // 
            this.chEVTATIXTakeOutN.AutoSize = true;
            this.chEVTATIXTakeOutN.Checked = true;
            this.chEVTATIXTakeOutN.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.chEVTATIXTakeOutN.Location = new System.Drawing.Point(141, 4);
            this.chEVTATIXTakeOutN.Name = "chEVTATIXTakeOutN";
            this.chEVTATIXTakeOutN.Size = new System.Drawing.Size(40, 23);
            this.chEVTATIXTakeOutN.TabIndex = 1;
            this.chEVTATIXTakeOutN.TabStop = true;
            this.chEVTATIXTakeOutN.Text = "否";
            this.chEVTATIXTakeOutN.UseVisualStyleBackColor = true;
            // 
            // lblBranchNoDesc
            // 
            this.lblBranchNoDesc.AutoSize = true;
            this.lblBranchNoDesc.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.lblBranchNoDesc.ForeColor = System.Drawing.Color.Gray;
            this.lblBranchNoDesc.Location = new System.Drawing.Point(440, 152);
            this.lblBranchNoDesc.Name = "lblBranchNoDesc";
            this.lblBranchNoDesc.Size = new System.Drawing.Size(191, 19);
            this.lblBranchNoDesc.TabIndex = 11;
            this.lblBranchNoDesc.Text = "基础设置中的本地机构编码";
            // 
            // lblReturnPasswordDesc
            // 
            this.lblReturnPasswordDesc.AutoSize = true;
            this.lblReturnPasswordDesc.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.lblReturnPasswordDesc.ForeColor = System.Drawing.Color.Gray;
            this.lblReturnPasswordDesc.Location = new System.Drawing.Point(440, 111);
            this.lblReturnPasswordDesc.Name = "lblReturnPasswordDesc";
            this.lblReturnPasswordDesc.Size = new System.Drawing.Size(113, 19);
            this.lblReturnPasswordDesc.TabIndex = 8;
            this.lblReturnPasswordDesc.Text = "享钱平台退款密码";
            // 
            // lblCustKeyDesc
            // 
            this.lblCustKeyDesc.AutoSize = true;
            this.lblCustKeyDesc.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.lblCustKeyDesc.ForeColor = System.Drawing.Color.Gray;
            this.lblCustKeyDesc.Location = new System.Drawing.Point(440, 70);
            this.lblCustKeyDesc.Name = "lblCustKeyDesc";
            this.lblCustKeyDesc.Size = new System.Drawing.Size(61, 19);
            this.lblCustKeyDesc.TabIndex = 5;
            this.lblCustKeyDesc.Text = "享钱秘钥";
            // 
            // lblCustNoDesc
            // 
            this.lblCustNoDesc.AutoSize = true;
            this.lblCustNoDesc.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.lblCustNoDesc.ForeColor = System.Drawing.Color.Gray;
            this.lblCustNoDesc.Location = new System.Drawing.Point(440, 28);
            this.lblCustNoDesc.Name = "lblCustNoDesc";
            this.lblCustNoDesc.Size = new System.Drawing.Size(113, 19);
            this.lblCustNoDesc.TabIndex = 2;
            this.lblCustNoDesc.Text = "享钱平台品牌编码";
            // 
            // lblBranchNo
            // 
            this.lblBranchNo.AutoSize = true;
            this.lblBranchNo.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.lblBranchNo.Location = new System.Drawing.Point(90, 150);
            this.lblBranchNo.Name = "lblBranchNo";
            this.lblBranchNo.Size = new System.Drawing.Size(61, 19);
            this.lblBranchNo.TabIndex = 9;
            this.lblBranchNo.Text = "门店编号";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.Location = new System.Drawing.Point(423, 154);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(11, 12);
            this.label4.TabIndex = 134;
            this.label4.Text = "*";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label2.Location = new System.Drawing.Point(90, 314);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 19);
            this.label2.TabIndex = 18;
            this.label2.Text = "显示不优惠";
            // 
            // cbxEvtatixDefaultType
            // 
            this.cbxEvtatixDefaultType.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.cbxEvtatixDefaultType.FormattingEnabled = true;
            this.cbxEvtatixDefaultType.Items.AddRange(new object[] {
            "0,显示全部;1,aa;2,bb"});
            this.cbxEvtatixDefaultType.Location = new System.Drawing.Point(182, 268);
            this.cbxEvtatixDefaultType.Name = "cbxEvtatixDefaultType";
            this.cbxEvtatixDefaultType.Size = new System.Drawing.Size(233, 25);
            this.cbxEvtatixDefaultType.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label1.Location = new System.Drawing.Point(90, 272);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 19);
            this.label1.TabIndex = 16;
            this.label1.Text = "默认支付类型";
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label54.Location = new System.Drawing.Point(90, 232);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(61, 19);
            this.label54.TabIndex = 14;
            this.label54.Text = "代理端口";
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label53.Location = new System.Drawing.Point(90, 190);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(47, 19);
            this.label53.TabIndex = 12;
            this.label53.Text = "代理IP";
            // 
            // lblCustKey
            // 
            this.lblCustKey.AutoSize = true;
            this.lblCustKey.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.lblCustKey.Location = new System.Drawing.Point(90, 68);
            this.lblCustKey.Name = "lblCustKey";
            this.lblCustKey.Size = new System.Drawing.Size(61, 19);
            this.lblCustKey.TabIndex = 3;
            this.lblCustKey.Text = "享钱密钥";
            // 
            // lblReturnPassword
            // 
            this.lblReturnPassword.AutoSize = true;
            this.lblReturnPassword.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.lblReturnPassword.Location = new System.Drawing.Point(90, 108);
            this.lblReturnPassword.Name = "lblReturnPassword";
            this.lblReturnPassword.Size = new System.Drawing.Size(61, 19);
            this.lblReturnPassword.TabIndex = 6;
            this.lblReturnPassword.Text = "退款密码";
            // 
            // lblCustNo
            // 
            this.lblCustNo.AutoSize = true;
            this.lblCustNo.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.lblCustNo.Location = new System.Drawing.Point(90, 26);
            this.lblCustNo.Name = "lblCustNo";
            this.lblCustNo.Size = new System.Drawing.Size(61, 19);
            this.lblCustNo.TabIndex = 0;
            this.lblCustNo.Text = "品牌编码";
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.White;
            this.btnExit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnExit.BackgroundImage")));
            this.btnExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnExit.defaultBackImage")));
            this.btnExit.IsActive = 2;
            this.btnExit.labColor = System.Drawing.Color.Black;
            this.btnExit.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExit.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.labStrText = "退出(Esc)";
            this.btnExit.Location = new System.Drawing.Point(335, 518);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(95, 35);
            this.btnExit.TabIndex = 23;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.White;
            this.btnSave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSave.BackgroundImage")));
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnSave.defaultBackImage")));
            this.btnSave.IsActive = 1;
            this.btnSave.labColor = System.Drawing.Color.White;
            this.btnSave.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSave.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.labStrText = "设置(Enter)";
            this.btnSave.Location = new System.Drawing.Point(213, 519);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(95, 35);
            this.btnSave.TabIndex = 22;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtEvtatixCustID
            // 
            this.txtEvtatixCustID.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtEvtatixCustID.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtEvtatixCustID.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtEvtatixCustID.Location = new System.Drawing.Point(182, 22);
            this.txtEvtatixCustID.Margin = new System.Windows.Forms.Padding(0);
            this.txtEvtatixCustID.MaxLength = 32767;
            this.txtEvtatixCustID.Multiline = false;
            this.txtEvtatixCustID.Name = "txtEvtatixCustID";
            this.txtEvtatixCustID.PasswordChar = '\0';
            this.txtEvtatixCustID.ReadOnly = false;
            this.txtEvtatixCustID.Size = new System.Drawing.Size(233, 25);
            this.txtEvtatixCustID.TabIndex = 1;
            this.txtEvtatixCustID.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEvtatixCustID.TextIndex = 0;
            this.txtEvtatixCustID.UseSystemPasswordChar = false;
            this.txtEvtatixCustID.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // txtEvtatixCustKey
            // 
            this.txtEvtatixCustKey.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtEvtatixCustKey.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtEvtatixCustKey.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtEvtatixCustKey.Location = new System.Drawing.Point(182, 63);
            this.txtEvtatixCustKey.Margin = new System.Windows.Forms.Padding(0);
            this.txtEvtatixCustKey.MaxLength = 32767;
            this.txtEvtatixCustKey.Multiline = false;
            this.txtEvtatixCustKey.Name = "txtEvtatixCustKey";
            this.txtEvtatixCustKey.PasswordChar = '*';
            this.txtEvtatixCustKey.ReadOnly = false;
            this.txtEvtatixCustKey.Size = new System.Drawing.Size(233, 25);
            this.txtEvtatixCustKey.TabIndex = 4;
            this.txtEvtatixCustKey.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEvtatixCustKey.TextIndex = 0;
            this.txtEvtatixCustKey.UseSystemPasswordChar = false;
            this.txtEvtatixCustKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // txtEvtatixReturnKey
            // 
            this.txtEvtatixReturnKey.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtEvtatixReturnKey.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtEvtatixReturnKey.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtEvtatixReturnKey.Location = new System.Drawing.Point(182, 104);
            this.txtEvtatixReturnKey.Margin = new System.Windows.Forms.Padding(0);
            this.txtEvtatixReturnKey.MaxLength = 32767;
            this.txtEvtatixReturnKey.Multiline = false;
            this.txtEvtatixReturnKey.Name = "txtEvtatixReturnKey";
            this.txtEvtatixReturnKey.PasswordChar = '*';
            this.txtEvtatixReturnKey.ReadOnly = false;
            this.txtEvtatixReturnKey.Size = new System.Drawing.Size(233, 25);
            this.txtEvtatixReturnKey.TabIndex = 7;
            this.txtEvtatixReturnKey.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEvtatixReturnKey.TextIndex = 0;
            this.txtEvtatixReturnKey.UseSystemPasswordChar = false;
            this.txtEvtatixReturnKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox2_KeyDown);
            // 
            // txtEvtatixBranchId
            // 
            this.txtEvtatixBranchId.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtEvtatixBranchId.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtEvtatixBranchId.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtEvtatixBranchId.Location = new System.Drawing.Point(182, 145);
            this.txtEvtatixBranchId.Margin = new System.Windows.Forms.Padding(0);
            this.txtEvtatixBranchId.MaxLength = 32767;
            this.txtEvtatixBranchId.Multiline = false;
            this.txtEvtatixBranchId.Name = "txtEvtatixBranchId";
            this.txtEvtatixBranchId.PasswordChar = '\0';
            this.txtEvtatixBranchId.ReadOnly = false;
            this.txtEvtatixBranchId.Size = new System.Drawing.Size(233, 25);
            this.txtEvtatixBranchId.TabIndex = 10;
            this.txtEvtatixBranchId.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEvtatixBranchId.TextIndex = 0;
            this.txtEvtatixBranchId.UseSystemPasswordChar = false;
            // 
            // txtEvtatixProxyPort
            // 
            this.txtEvtatixProxyPort.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtEvtatixProxyPort.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtEvtatixProxyPort.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtEvtatixProxyPort.Location = new System.Drawing.Point(182, 227);
            this.txtEvtatixProxyPort.Margin = new System.Windows.Forms.Padding(0);
            this.txtEvtatixProxyPort.MaxLength = 32767;
            this.txtEvtatixProxyPort.Multiline = false;
            this.txtEvtatixProxyPort.Name = "txtEvtatixProxyPort";
            this.txtEvtatixProxyPort.PasswordChar = '\0';
            this.txtEvtatixProxyPort.ReadOnly = false;
            this.txtEvtatixProxyPort.Size = new System.Drawing.Size(233, 25);
            this.txtEvtatixProxyPort.TabIndex = 15;
            this.txtEvtatixProxyPort.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEvtatixProxyPort.TextIndex = 0;
            this.txtEvtatixProxyPort.UseSystemPasswordChar = false;
            // 
            // txtEvtatixProxyIP
            // 
            this.txtEvtatixProxyIP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtEvtatixProxyIP.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtEvtatixProxyIP.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtEvtatixProxyIP.Location = new System.Drawing.Point(182, 186);
            this.txtEvtatixProxyIP.Margin = new System.Windows.Forms.Padding(0);
            this.txtEvtatixProxyIP.MaxLength = 32767;
            this.txtEvtatixProxyIP.Multiline = false;
            this.txtEvtatixProxyIP.Name = "txtEvtatixProxyIP";
            this.txtEvtatixProxyIP.PasswordChar = '\0';
            this.txtEvtatixProxyIP.ReadOnly = false;
            this.txtEvtatixProxyIP.Size = new System.Drawing.Size(233, 25);
            this.txtEvtatixProxyIP.TabIndex = 13;
            this.txtEvtatixProxyIP.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEvtatixProxyIP.TextIndex = 0;
            this.txtEvtatixProxyIP.UseSystemPasswordChar = false;
            // 
            // enterCon1
            // 
            this.enterCon1.BackColor = System.Drawing.Color.White;
            this.enterCon1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("enterCon1.BackgroundImage")));
            this.enterCon1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("enterCon1.defaultBackImage")));
            this.enterCon1.IsActive = 1;
            this.enterCon1.labColor = System.Drawing.Color.White;
            this.enterCon1.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.labStrText = "支付宝设置(F1)";
            this.enterCon1.Location = new System.Drawing.Point(9, 519);
            this.enterCon1.Margin = new System.Windows.Forms.Padding(0);
            this.enterCon1.Name = "enterCon1";
            this.enterCon1.Size = new System.Drawing.Size(119, 35);
            this.enterCon1.TabIndex = 22;
            this.enterCon1.Visible = false;
            this.enterCon1.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // NewEvtatixSetInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(635, 560);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.enterCon1);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblBranchNoDesc);
            this.Controls.Add(this.lblCustNo);
            this.Controls.Add(this.lblReturnPasswordDesc);
            this.Controls.Add(this.lblReturnPassword);
            this.Controls.Add(this.lblCustKeyDesc);
            this.Controls.Add(this.lblCustKey);
            this.Controls.Add(this.lblCustNoDesc);
            this.Controls.Add(this.label53);
            this.Controls.Add(this.lblBranchNo);
            this.Controls.Add(this.label54);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtEvtatixCustID);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtEvtatixCustKey);
            this.Controls.Add(this.cbxEvtatixDefaultType);
            this.Controls.Add(this.txtEvtatixReturnKey);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtEvtatixBranchId);
            this.Controls.Add(this.txtEvtatixProxyPort);
            this.Controls.Add(this.txtEvtatixProxyIP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewEvtatixSetInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "基础设置";
            this.Load += new System.EventHandler(this.AlipaySetting_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label lblBranchNo;
        private System.Windows.Forms.Label lblReturnPassword;
        private System.Windows.Forms.Label lblCustNo;
        private BravoVo.UserControls.TextBox.TextBoxFall txtEvtatixProxyPort;
        private BravoVo.UserControls.TextBox.TextBoxFall txtEvtatixProxyIP;
        private BravoVo.UserControls.TextBox.TextBoxFall txtEvtatixBranchId;
        private BravoVo.UserControls.TextBox.TextBoxFall txtEvtatixReturnKey;
        private BravoVo.UserControls.TextBox.TextBoxFall txtEvtatixCustID;
        private BravoVo.UserControls.UButton btnExit;
        private BravoVo.UserControls.UButton btnSave;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxEvtatixDefaultType;
        private System.Windows.Forms.RadioButton rdoShowUnCheapN;
        private System.Windows.Forms.RadioButton rdoShowUnCheapY;
        private System.Windows.Forms.Label label2;
        private BravoVo.UserControls.TextBox.TextBoxFall txtEvtatixCustKey;
        private System.Windows.Forms.Label lblCustKey;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblCustNoDesc;
        private System.Windows.Forms.Label lblBranchNoDesc;
        private System.Windows.Forms.Label lblReturnPasswordDesc;
        private System.Windows.Forms.RadioButton chEVTATIXTakeOutN;
        private System.Windows.Forms.RadioButton chEVTATIXTakeOutY;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblCustKeyDesc;
        private BravoVo.UserControls.UButton enterCon1;
    }
}
