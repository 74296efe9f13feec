namespace BravoVo.NonBusiness
{
    partial class FrmNonBusiness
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNonBusiness));
            this.Rad_out = new System.Windows.Forms.RadioButton();
            this.Rad_In = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtAmount = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtMemo = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.cbxBusinessItem = new System.Windows.Forms.ComboBox();
            this.btn_Confirm = new BravoVo.UserControls.UButton();
            this.bt_Cancel = new BravoVo.UserControls.UButton();
            this.label14 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.keyBoard1 = new BravoVo.UserControls.UserControlPay.KeyBoard();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(750, 54);
            this.lableTitle.Text = "非营业收支";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.keyBoard1);
            this.panCon.Controls.Add(this.label4);
            this.panCon.Controls.Add(this.label14);
            this.panCon.Controls.Add(this.bt_Cancel);
            this.panCon.Controls.Add(this.btn_Confirm);
            this.panCon.Controls.Add(this.cbxBusinessItem);
            this.panCon.Controls.Add(this.txtMemo);
            this.panCon.Controls.Add(this.txtAmount);
            this.panCon.Controls.Add(this.label3);
            this.panCon.Controls.Add(this.label2);
            this.panCon.Controls.Add(this.label1);
            this.panCon.Controls.Add(this.Rad_In);
            this.panCon.Controls.Add(this.Rad_out);
            this.panCon.Size = new System.Drawing.Size(762, 397);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(701, 0);
            // 
            // Rad_out
            // 
            this.Rad_out.AutoSize = true;
            this.Rad_out.BackColor = System.Drawing.Color.Transparent;
            this.Rad_out.Checked = true;
            this.Rad_out.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Rad_out.Location = new System.Drawing.Point(193, 27);
            this.Rad_out.Name = "Rad_out";
            this.Rad_out.Size = new System.Drawing.Size(90, 20);
            this.Rad_out.TabIndex = 10001;
            this.Rad_out.TabStop = true;
            this.Rad_out.Text = "支出(F1)";
            this.Rad_out.UseVisualStyleBackColor = false;
            // 
            // Rad_In
            // 
            this.Rad_In.AutoSize = true;
            this.Rad_In.BackColor = System.Drawing.Color.Transparent;
            this.Rad_In.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Rad_In.Location = new System.Drawing.Point(433, 27);
            this.Rad_In.Name = "Rad_In";
            this.Rad_In.Size = new System.Drawing.Size(90, 20);
            this.Rad_In.TabIndex = 10001;
            this.Rad_In.Text = "收入(F2)";
            this.Rad_In.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(57, 100);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 10003;
            this.label1.Text = "项目名称：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(57, 161);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 16);
            this.label2.TabIndex = 10003;
            this.label2.Text = "金    额：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(57, 217);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 16);
            this.label3.TabIndex = 10003;
            this.label3.Text = "备注信息：";
            // 
            // txtAmount
            // 
            this.txtAmount.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtAmount.Location = new System.Drawing.Point(148, 156);
            this.txtAmount.Margin = new System.Windows.Forms.Padding(0);
            this.txtAmount.MaxLength = 32767;
            this.txtAmount.Multiline = false;
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.PasswordChar = '\0';
            this.txtAmount.ReadOnly = false;
            this.txtAmount.Size = new System.Drawing.Size(226, 25);
            this.txtAmount.TabIndex = 10005;
            this.txtAmount.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtAmount.TextIndex = 0;
            this.txtAmount.UseSystemPasswordChar = false;
            this.txtAmount.Enter += new System.EventHandler(this.txtAmount_Enter);
            // 
            // txtMemo
            // 
            this.txtMemo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtMemo.Location = new System.Drawing.Point(148, 213);
            this.txtMemo.Margin = new System.Windows.Forms.Padding(0);
            this.txtMemo.MaxLength = 32767;
            this.txtMemo.Multiline = false;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.PasswordChar = '\0';
            this.txtMemo.ReadOnly = false;
            this.txtMemo.Size = new System.Drawing.Size(226, 25);
            this.txtMemo.TabIndex = 10005;
            this.txtMemo.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMemo.TextIndex = 0;
            this.txtMemo.UseSystemPasswordChar = false;
            this.txtMemo.Enter += new System.EventHandler(this.txtMemo_Enter);
            // 
            // cbxBusinessItem
            // 
            this.cbxBusinessItem.BackColor = System.Drawing.SystemColors.Window;
            this.cbxBusinessItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBusinessItem.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxBusinessItem.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbxBusinessItem.FormattingEnabled = true;
            this.cbxBusinessItem.Location = new System.Drawing.Point(151, 96);
            this.cbxBusinessItem.Name = "cbxBusinessItem";
            this.cbxBusinessItem.Size = new System.Drawing.Size(223, 25);
            this.cbxBusinessItem.TabIndex = 10006;
            this.cbxBusinessItem.Visible = false;
            // 
            // btn_Confirm
            // 
            this.btn_Confirm.BackColor = System.Drawing.Color.White;
            this.btn_Confirm.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Confirm.BackgroundImage")));
            this.btn_Confirm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Confirm.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_Confirm.defaultBackImage")));
            this.btn_Confirm.IsActive = 1;
            this.btn_Confirm.labColor = System.Drawing.Color.White;
            this.btn_Confirm.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_Confirm.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Confirm.labStrText = "确定 Enter";
            this.btn_Confirm.Location = new System.Drawing.Point(267, 325);
            this.btn_Confirm.Margin = new System.Windows.Forms.Padding(0);
            this.btn_Confirm.Name = "btn_Confirm";
            this.btn_Confirm.Size = new System.Drawing.Size(100, 40);
            this.btn_Confirm.TabIndex = 10008;
            this.btn_Confirm.Click += new System.EventHandler(this.btn_Confirm_Click);
            // 
            // bt_Cancel
            // 
            this.bt_Cancel.BackColor = System.Drawing.Color.White;
            this.bt_Cancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bt_Cancel.BackgroundImage")));
            this.bt_Cancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bt_Cancel.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("bt_Cancel.defaultBackImage")));
            this.bt_Cancel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.bt_Cancel.IsActive = 2;
            this.bt_Cancel.labColor = System.Drawing.Color.Black;
            this.bt_Cancel.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.bt_Cancel.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bt_Cancel.labStrText = "退出 Esc";
            this.bt_Cancel.Location = new System.Drawing.Point(382, 325);
            this.bt_Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Size = new System.Drawing.Size(100, 40);
            this.bt_Cancel.TabIndex = 10009;
            this.bt_Cancel.Click += new System.EventHandler(this.bt_Cancel_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ForeColor = System.Drawing.Color.Red;
            this.label14.Location = new System.Drawing.Point(387, 102);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(11, 12);
            this.label14.TabIndex = 10010;
            this.label14.Text = "*";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.Location = new System.Drawing.Point(387, 161);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(11, 12);
            this.label4.TabIndex = 10010;
            this.label4.Text = "*";
            // 
            // keyBoard1
            // 
            this.keyBoard1.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard1.Location = new System.Drawing.Point(433, 62);
            this.keyBoard1.Name = "keyBoard1";
            this.keyBoard1.ShowClose = false;
            this.keyBoard1.Size = new System.Drawing.Size(296, 245);
            this.keyBoard1.TabIndex = 10011;
            // 
            // FrmNonBusiness
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(764, 454);
            this.Name = "FrmNonBusiness";
            this.Text = "FrmNonBusiness";
            this.TitleSize = new System.Drawing.Size(762, 54);
            this.Load += new System.EventHandler(this.FrmNonBusiness_Load);
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton Rad_In;
        private System.Windows.Forms.RadioButton Rad_out;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private BravoVo.UserControls.TextBox.TextBoxFall txtAmount;
        private BravoVo.UserControls.TextBox.TextBoxFall txtMemo;
        private System.Windows.Forms.ComboBox cbxBusinessItem;
        private BravoVo.UserControls.UButton btn_Confirm;
        private BravoVo.UserControls.UButton bt_Cancel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label14;
        private UserControls.UserControlPay.KeyBoard keyBoard1;
    }
}
