namespace BravoVo.VipManage
{
    partial class VipInfo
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
            this.label12 = new System.Windows.Forms.Label();
            this.txtFaceId = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.birthday = new System.Windows.Forms.DateTimePicker();
            this.label11 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.VipEmail_Text = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.VipQQ_Text = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.VipMobile_Text = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.VipCarId_Text = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.label3 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnFace = new BravoVo.UserControls.Btn.BtnTwo();
            this.btnReadCard = new BravoVo.UserControls.Btn.BtnTwo();
            this.VipId_Text = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.VipName_Text = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.VipMemo_Text = new BravoVo.UserControls.VipManage.TextBoxFlower();
            this.label9 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbFemale = new System.Windows.Forms.RadioButton();
            this.rbMale = new System.Windows.Forms.RadioButton();
            this.vipInfoBoard = new BravoVo.UserControls.FullBoardNum();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.label12, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtFaceId, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.birthday, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label11, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.VipEmail_Text, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.VipQQ_Text, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.VipMobile_Text, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.VipCarId_Text, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.VipName_Text, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.VipMemo_Text, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.label9, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(25, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 12;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.09091F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.09091F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.09091F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.09091F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.09091F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.09091F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.09091F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.09091F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.09091F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.09091F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.09091F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(750, 420);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label12.Location = new System.Drawing.Point(3, 56);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(129, 36);
            this.label12.TabIndex = 144;
            this.label12.Text = "人脸编号：";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFaceId
            // 
            this.txtFaceId.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtFaceId.BackColor = System.Drawing.SystemColors.Control;
            this.txtFaceId.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.txtFaceId.Location = new System.Drawing.Point(135, 60);
            this.txtFaceId.Margin = new System.Windows.Forms.Padding(0);
            this.txtFaceId.MaxLength = 32767;
            this.txtFaceId.Multiline = false;
            this.txtFaceId.Name = "txtFaceId";
            this.txtFaceId.PasswordChar = '\0';
            this.txtFaceId.ReadOnly = true;
            this.txtFaceId.Size = new System.Drawing.Size(200, 28);
            this.txtFaceId.TabIndex = 143;
            this.txtFaceId.TabStop = false;
            this.txtFaceId.UseSystemPasswordChar = false;
            // 
            // birthday
            // 
            this.birthday.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.birthday.CalendarMonthBackground = System.Drawing.Color.FromArgb(242, 251, 255);
            this.birthday.CalendarTitleBackColor = System.Drawing.Color.FromArgb(163, 224, 255);
            this.birthday.CalendarTitleForeColor = System.Drawing.Color.FromArgb(2, 61, 120);
            this.birthday.CustomFormat = "yyyy-MM-dd";
            this.birthday.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.birthday.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.birthday.Location = new System.Drawing.Point(135, 131);
            this.birthday.Margin = new System.Windows.Forms.Padding(0);
            this.birthday.Name = "birthday";
            this.birthday.Size = new System.Drawing.Size(200, 30);
            this.birthday.TabIndex = 130;
            this.birthday.Value = new System.DateTime(1900, 1, 1, 15, 26, 0, 0);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label11.Location = new System.Drawing.Point(3, 128);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(129, 36);
            this.label11.TabIndex = 128;
            this.label11.Text = "出生日期：";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label1.Location = new System.Drawing.Point(3, 92);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(129, 36);
            this.label1.TabIndex = 127;
            this.label1.Text = "性 别：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // VipEmail_Text
            // 
            this.VipEmail_Text.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.VipEmail_Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.VipEmail_Text.Location = new System.Drawing.Point(135, 276);
            this.VipEmail_Text.Margin = new System.Windows.Forms.Padding(0);
            this.VipEmail_Text.MaxLength = 32767;
            this.VipEmail_Text.Multiline = false;
            this.VipEmail_Text.Name = "VipEmail_Text";
            this.VipEmail_Text.PasswordChar = '\0';
            this.VipEmail_Text.ReadOnly = false;
            this.VipEmail_Text.Size = new System.Drawing.Size(200, 28);
            this.VipEmail_Text.TabIndex = 123;
            this.VipEmail_Text.UseSystemPasswordChar = false;
            // 
            // VipQQ_Text
            // 
            this.VipQQ_Text.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.VipQQ_Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.VipQQ_Text.Location = new System.Drawing.Point(135, 240);
            this.VipQQ_Text.Margin = new System.Windows.Forms.Padding(0);
            this.VipQQ_Text.MaxLength = 32767;
            this.VipQQ_Text.Multiline = false;
            this.VipQQ_Text.Name = "VipQQ_Text";
            this.VipQQ_Text.PasswordChar = '\0';
            this.VipQQ_Text.ReadOnly = false;
            this.VipQQ_Text.Size = new System.Drawing.Size(200, 28);
            this.VipQQ_Text.TabIndex = 122;
            this.VipQQ_Text.UseSystemPasswordChar = false;
            // 
            // VipMobile_Text
            // 
            this.VipMobile_Text.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.VipMobile_Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.VipMobile_Text.Location = new System.Drawing.Point(135, 204);
            this.VipMobile_Text.Margin = new System.Windows.Forms.Padding(0);
            this.VipMobile_Text.MaxLength = 32767;
            this.VipMobile_Text.Multiline = false;
            this.VipMobile_Text.Name = "VipMobile_Text";
            this.VipMobile_Text.PasswordChar = '\0';
            this.VipMobile_Text.ReadOnly = false;
            this.VipMobile_Text.Size = new System.Drawing.Size(200, 28);
            this.VipMobile_Text.TabIndex = 120;
            this.VipMobile_Text.UseSystemPasswordChar = false;
            // 
            // VipCarId_Text
            // 
            this.VipCarId_Text.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.VipCarId_Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.VipCarId_Text.Location = new System.Drawing.Point(135, 168);
            this.VipCarId_Text.Margin = new System.Windows.Forms.Padding(0);
            this.VipCarId_Text.MaxLength = 32767;
            this.VipCarId_Text.Multiline = false;
            this.VipCarId_Text.Name = "VipCarId_Text";
            this.VipCarId_Text.PasswordChar = '\0';
            this.VipCarId_Text.ReadOnly = false;
            this.VipCarId_Text.Size = new System.Drawing.Size(200, 28);
            this.VipCarId_Text.TabIndex = 119;
            this.VipCarId_Text.UseSystemPasswordChar = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label3.Location = new System.Drawing.Point(3, 308);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(129, 36);
            this.label3.TabIndex = 117;
            this.label3.Text = "备 注：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.btnFace);
            this.panel2.Controls.Add(this.btnReadCard);
            this.panel2.Controls.Add(this.VipId_Text);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(378, 23);
            this.panel2.Name = "panel2";
            this.tableLayoutPanel1.SetRowSpan(this.panel2, 11);
            this.panel2.Size = new System.Drawing.Size(369, 394);
            this.panel2.TabIndex = 0;
            // 
            // btnFace
            // 
            this.btnFace.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnFace.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnFace.BtnFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFace.BtnForeColor = System.Drawing.Color.Black;
            this.btnFace.BtnId = null;
            this.btnFace.BtnText = "人脸识别(Ctrl+W)";
            this.btnFace.defaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnFace.Location = new System.Drawing.Point(273, 74);
            this.btnFace.Margin = new System.Windows.Forms.Padding(0);
            this.btnFace.Name = "btnFace";
            this.btnFace.Size = new System.Drawing.Size(90, 32);
            this.btnFace.TabIndex = 142;
            this.btnFace.eleClick += new System.EventHandler(this.btnFace_eleClick);
            // 
            // btnReadCard
            // 
            this.btnReadCard.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnReadCard.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnReadCard.BtnFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReadCard.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnReadCard.BtnId = null;
            this.btnReadCard.BtnText = "读IC卡(F2)";
            this.btnReadCard.defaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnReadCard.Location = new System.Drawing.Point(179, 74);
            this.btnReadCard.Margin = new System.Windows.Forms.Padding(0);
            this.btnReadCard.Name = "btnReadCard";
            this.btnReadCard.Size = new System.Drawing.Size(88, 32);
            this.btnReadCard.TabIndex = 132;
            // 
            // VipId_Text
            // 
            this.VipId_Text.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.VipId_Text.Font = new System.Drawing.Font("微软雅黑", 17F);
            this.VipId_Text.Location = new System.Drawing.Point(12, 73);
            this.VipId_Text.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.VipId_Text.MaxLength = 32767;
            this.VipId_Text.Multiline = false;
            this.VipId_Text.Name = "VipId_Text";
            this.VipId_Text.PasswordChar = '\0';
            this.VipId_Text.ReadOnly = false;
            this.VipId_Text.Size = new System.Drawing.Size(160, 33);
            this.VipId_Text.TabIndex = 25;
            this.VipId_Text.UseSystemPasswordChar = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label10.Location = new System.Drawing.Point(8, 42);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 24);
            this.label10.TabIndex = 24;
            this.label10.Text = "卡 号";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label8.Location = new System.Drawing.Point(3, 164);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(129, 36);
            this.label8.TabIndex = 26;
            this.label8.Text = "身份证：";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label7.Location = new System.Drawing.Point(3, 200);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(129, 36);
            this.label7.TabIndex = 27;
            this.label7.Text = "手 机：";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label5.Location = new System.Drawing.Point(3, 236);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(129, 36);
            this.label5.TabIndex = 29;
            this.label5.Text = "      QQ：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label4.Location = new System.Drawing.Point(3, 272);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(129, 36);
            this.label4.TabIndex = 30;
            this.label4.Text = "Email：";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // VipName_Text
            // 
            this.VipName_Text.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.VipName_Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.VipName_Text.Location = new System.Drawing.Point(135, 24);
            this.VipName_Text.Margin = new System.Windows.Forms.Padding(0);
            this.VipName_Text.MaxLength = 32767;
            this.VipName_Text.Multiline = false;
            this.VipName_Text.Name = "VipName_Text";
            this.VipName_Text.PasswordChar = '\0';
            this.VipName_Text.ReadOnly = false;
            this.VipName_Text.Size = new System.Drawing.Size(200, 28);
            this.VipName_Text.TabIndex = 118;
            this.VipName_Text.UseSystemPasswordChar = false;
            // 
            // VipMemo_Text
            // 
            this.VipMemo_Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.VipMemo_Text.Location = new System.Drawing.Point(135, 312);
            this.VipMemo_Text.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
            this.VipMemo_Text.MaxLength = 32767;
            this.VipMemo_Text.Multiline = false;
            this.VipMemo_Text.Name = "VipMemo_Text";
            this.VipMemo_Text.PasswordChar = '\0';
            this.VipMemo_Text.ReadOnly = false;
            this.VipMemo_Text.Size = new System.Drawing.Size(200, 28);
            this.VipMemo_Text.TabIndex = 126;
            this.VipMemo_Text.UseSystemPasswordChar = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label9.Location = new System.Drawing.Point(3, 20);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(129, 36);
            this.label9.TabIndex = 25;
            this.label9.Text = "姓 名：";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbFemale);
            this.panel1.Controls.Add(this.rbMale);
            this.panel1.Location = new System.Drawing.Point(138, 95);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 30);
            this.panel1.TabIndex = 131;
            // 
            // rbFemale
            // 
            this.rbFemale.AutoSize = true;
            this.rbFemale.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.rbFemale.ForeColor = System.Drawing.Color.Black;
            this.rbFemale.Location = new System.Drawing.Point(75, 3);
            this.rbFemale.Name = "rbFemale";
            this.rbFemale.Size = new System.Drawing.Size(46, 26);
            this.rbFemale.TabIndex = 16;
            this.rbFemale.Text = "女";
            this.rbFemale.UseVisualStyleBackColor = true;
            // 
            // rbMale
            // 
            this.rbMale.AutoSize = true;
            this.rbMale.Checked = true;
            this.rbMale.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.rbMale.ForeColor = System.Drawing.Color.Black;
            this.rbMale.Location = new System.Drawing.Point(3, 3);
            this.rbMale.Name = "rbMale";
            this.rbMale.Size = new System.Drawing.Size(46, 26);
            this.rbMale.TabIndex = 15;
            this.rbMale.TabStop = true;
            this.rbMale.Text = "男";
            this.rbMale.UseVisualStyleBackColor = true;
            // 
            // vipInfoBoard
            // 
            this.vipInfoBoard.Location = new System.Drawing.Point(450, 193);
            this.vipInfoBoard.Name = "vipInfoBoard";
            this.vipInfoBoard.ShowType = "1";
            this.vipInfoBoard.Size = new System.Drawing.Size(250, 200);
            this.vipInfoBoard.TabIndex = 133;
            // 
            // VipInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.vipInfoBoard);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "VipInfo";
            this.Size = new System.Drawing.Size(800, 420);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private BravoVo.UserControls.VipManage.TextBoxFlower VipName_Text;
        private BravoVo.UserControls.VipManage.TextBoxFlower VipEmail_Text;
        private BravoVo.UserControls.VipManage.TextBoxFlower VipQQ_Text;
        private BravoVo.UserControls.VipManage.TextBoxFlower VipMobile_Text;
        private BravoVo.UserControls.VipManage.TextBoxFlower VipCarId_Text;
        private BravoVo.UserControls.VipManage.TextBoxFlower VipId_Text;
        private System.Windows.Forms.Label label10;
        private BravoVo.UserControls.Btn.BtnTwo btnReadCard;
        private BravoVo.UserControls.VipManage.TextBoxFlower VipMemo_Text;
        private BravoVo.UserControls.FullBoardNum vipInfoBoard;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.DateTimePicker birthday;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbFemale;
        private System.Windows.Forms.RadioButton rbMale;
        private BravoVo.UserControls.Btn.BtnTwo btnFace;
        private BravoVo.UserControls.VipManage.TextBoxFlower txtFaceId;
        private System.Windows.Forms.Label label12;
    }
}
