namespace BravoVo.SheetInfo
{
    partial class Sheet_PriceAdjustInfoInPut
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sheet_PriceAdjustInfoInPut));
            this.lblBarcode = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblItemName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblOldRetailPrice = new System.Windows.Forms.Label();
            this.lbltext = new System.Windows.Forms.Label();
            this.lblOldVipPrice = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblOldVipPrice2 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblOldVipPrice3 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lblOldVipPrice4 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lblOldVipPrice5 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txtNewVipPrice5 = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtNewVipPrice4 = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtNewVipPrice3 = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtNewVipPrice2 = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtNewRetailPrice = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtNewVipPrice = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.BtnClose = new BravoVo.UserControls.UButton();
            this.BtnOk = new BravoVo.UserControls.UButton();
            this.payBoard = new BravoVo.UserControls.UserControlPay.KeyBoard();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(703, 54);
            this.lableTitle.Text = "调价";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.label5);
            this.panCon.Controls.Add(this.txtNewVipPrice5);
            this.panCon.Controls.Add(this.lblBarcode);
            this.panCon.Controls.Add(this.payBoard);
            this.panCon.Controls.Add(this.lbltext);
            this.panCon.Controls.Add(this.txtNewVipPrice4);
            this.panCon.Controls.Add(this.label6);
            this.panCon.Controls.Add(this.BtnOk);
            this.panCon.Controls.Add(this.lblOldVipPrice5);
            this.panCon.Controls.Add(this.txtNewVipPrice3);
            this.panCon.Controls.Add(this.label8);
            this.panCon.Controls.Add(this.BtnClose);
            this.panCon.Controls.Add(this.lblOldVipPrice4);
            this.panCon.Controls.Add(this.txtNewVipPrice2);
            this.panCon.Controls.Add(this.label10);
            this.panCon.Controls.Add(this.label1);
            this.panCon.Controls.Add(this.lblOldVipPrice3);
            this.panCon.Controls.Add(this.txtNewRetailPrice);
            this.panCon.Controls.Add(this.label12);
            this.panCon.Controls.Add(this.lblItemName);
            this.panCon.Controls.Add(this.lblOldVipPrice2);
            this.panCon.Controls.Add(this.txtNewVipPrice);
            this.panCon.Controls.Add(this.label14);
            this.panCon.Controls.Add(this.lblOldRetailPrice);
            this.panCon.Controls.Add(this.lblOldVipPrice);
            this.panCon.Size = new System.Drawing.Size(714, 398);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(642, 0);
            // 
            // lblBarcode
            // 
            this.lblBarcode.AutoSize = true;
            this.lblBarcode.Font = new System.Drawing.Font("微软雅黑", 11.5F);
            this.lblBarcode.Location = new System.Drawing.Point(83, 16);
            this.lblBarcode.Name = "lblBarcode";
            this.lblBarcode.Size = new System.Drawing.Size(55, 21);
            this.lblBarcode.TabIndex = 127;
            this.lblBarcode.Text = "01001";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 11.5F);
            this.label5.Location = new System.Drawing.Point(13, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(52, 21);
            this.label5.TabIndex = 126;
            this.label5.Text = "条  码";
            // 
            // lblItemName
            // 
            this.lblItemName.AutoSize = true;
            this.lblItemName.Font = new System.Drawing.Font("微软雅黑", 11.5F);
            this.lblItemName.Location = new System.Drawing.Point(456, 16);
            this.lblItemName.Name = "lblItemName";
            this.lblItemName.Size = new System.Drawing.Size(74, 21);
            this.lblItemName.TabIndex = 125;
            this.lblItemName.Text = "测试商品";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 11.5F);
            this.label1.Location = new System.Drawing.Point(392, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 21);
            this.label1.TabIndex = 124;
            this.label1.Text = "商  品：";
            // 
            // lblOldRetailPrice
            // 
            this.lblOldRetailPrice.AutoSize = true;
            this.lblOldRetailPrice.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblOldRetailPrice.Location = new System.Drawing.Point(276, 69);
            this.lblOldRetailPrice.Name = "lblOldRetailPrice";
            this.lblOldRetailPrice.Size = new System.Drawing.Size(41, 21);
            this.lblOldRetailPrice.TabIndex = 126;
            this.lblOldRetailPrice.Text = "0.00";
            // 
            // lbltext
            // 
            this.lbltext.AutoSize = true;
            this.lbltext.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbltext.Location = new System.Drawing.Point(11, 69);
            this.lbltext.Name = "lbltext";
            this.lbltext.Size = new System.Drawing.Size(58, 21);
            this.lbltext.TabIndex = 126;
            this.lbltext.Text = "新售价";
            // 
            // lblOldVipPrice
            // 
            this.lblOldVipPrice.AutoSize = true;
            this.lblOldVipPrice.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblOldVipPrice.Location = new System.Drawing.Point(276, 112);
            this.lblOldVipPrice.Name = "lblOldVipPrice";
            this.lblOldVipPrice.Size = new System.Drawing.Size(41, 21);
            this.lblOldVipPrice.TabIndex = 126;
            this.lblOldVipPrice.Text = "0.00";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(11, 112);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(74, 21);
            this.label6.TabIndex = 126;
            this.label6.Text = "新会员价";
            // 
            // lblOldVipPrice2
            // 
            this.lblOldVipPrice2.AutoSize = true;
            this.lblOldVipPrice2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblOldVipPrice2.Location = new System.Drawing.Point(276, 155);
            this.lblOldVipPrice2.Name = "lblOldVipPrice2";
            this.lblOldVipPrice2.Size = new System.Drawing.Size(41, 21);
            this.lblOldVipPrice2.TabIndex = 126;
            this.lblOldVipPrice2.Text = "0.00";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(11, 155);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(83, 21);
            this.label8.TabIndex = 126;
            this.label8.Text = "新会员价1";
            // 
            // lblOldVipPrice3
            // 
            this.lblOldVipPrice3.AutoSize = true;
            this.lblOldVipPrice3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblOldVipPrice3.Location = new System.Drawing.Point(276, 198);
            this.lblOldVipPrice3.Name = "lblOldVipPrice3";
            this.lblOldVipPrice3.Size = new System.Drawing.Size(41, 21);
            this.lblOldVipPrice3.TabIndex = 126;
            this.lblOldVipPrice3.Text = "0.00";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label10.Location = new System.Drawing.Point(11, 198);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(83, 21);
            this.label10.TabIndex = 126;
            this.label10.Text = "新会员价2";
            // 
            // lblOldVipPrice4
            // 
            this.lblOldVipPrice4.AutoSize = true;
            this.lblOldVipPrice4.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblOldVipPrice4.Location = new System.Drawing.Point(276, 241);
            this.lblOldVipPrice4.Name = "lblOldVipPrice4";
            this.lblOldVipPrice4.Size = new System.Drawing.Size(41, 21);
            this.lblOldVipPrice4.TabIndex = 126;
            this.lblOldVipPrice4.Text = "0.00";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label12.Location = new System.Drawing.Point(11, 241);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(83, 21);
            this.label12.TabIndex = 126;
            this.label12.Text = "新会员价3";
            // 
            // lblOldVipPrice5
            // 
            this.lblOldVipPrice5.AutoSize = true;
            this.lblOldVipPrice5.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblOldVipPrice5.Location = new System.Drawing.Point(276, 284);
            this.lblOldVipPrice5.Name = "lblOldVipPrice5";
            this.lblOldVipPrice5.Size = new System.Drawing.Size(41, 21);
            this.lblOldVipPrice5.TabIndex = 126;
            this.lblOldVipPrice5.Text = "0.00";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label14.Location = new System.Drawing.Point(11, 284);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(83, 21);
            this.label14.TabIndex = 126;
            this.label14.Text = "新会员价4";
            // 
            // txtNewVipPrice5
            // 
            this.txtNewVipPrice5.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtNewVipPrice5.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.txtNewVipPrice5.Location = new System.Drawing.Point(111, 279);
            this.txtNewVipPrice5.Margin = new System.Windows.Forms.Padding(0);
            this.txtNewVipPrice5.MaxLength = 32767;
            this.txtNewVipPrice5.Multiline = false;
            this.txtNewVipPrice5.Name = "txtNewVipPrice5";
            this.txtNewVipPrice5.PasswordChar = '\0';
            this.txtNewVipPrice5.ReadOnly = false;
            this.txtNewVipPrice5.Size = new System.Drawing.Size(136, 32);
            this.txtNewVipPrice5.TabIndex = 5;
            this.txtNewVipPrice5.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNewVipPrice5.TextIndex = 0;
            this.txtNewVipPrice5.UseSystemPasswordChar = false;
            // 
            // txtNewVipPrice4
            // 
            this.txtNewVipPrice4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtNewVipPrice4.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.txtNewVipPrice4.Location = new System.Drawing.Point(111, 236);
            this.txtNewVipPrice4.Margin = new System.Windows.Forms.Padding(0);
            this.txtNewVipPrice4.MaxLength = 32767;
            this.txtNewVipPrice4.Multiline = false;
            this.txtNewVipPrice4.Name = "txtNewVipPrice4";
            this.txtNewVipPrice4.PasswordChar = '\0';
            this.txtNewVipPrice4.ReadOnly = false;
            this.txtNewVipPrice4.Size = new System.Drawing.Size(136, 32);
            this.txtNewVipPrice4.TabIndex = 4;
            this.txtNewVipPrice4.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNewVipPrice4.TextIndex = 0;
            this.txtNewVipPrice4.UseSystemPasswordChar = false;
            // 
            // txtNewVipPrice3
            // 
            this.txtNewVipPrice3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtNewVipPrice3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.txtNewVipPrice3.Location = new System.Drawing.Point(111, 193);
            this.txtNewVipPrice3.Margin = new System.Windows.Forms.Padding(0);
            this.txtNewVipPrice3.MaxLength = 32767;
            this.txtNewVipPrice3.Multiline = false;
            this.txtNewVipPrice3.Name = "txtNewVipPrice3";
            this.txtNewVipPrice3.PasswordChar = '\0';
            this.txtNewVipPrice3.ReadOnly = false;
            this.txtNewVipPrice3.Size = new System.Drawing.Size(136, 32);
            this.txtNewVipPrice3.TabIndex = 3;
            this.txtNewVipPrice3.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNewVipPrice3.TextIndex = 0;
            this.txtNewVipPrice3.UseSystemPasswordChar = false;
            // 
            // txtNewVipPrice2
            // 
            this.txtNewVipPrice2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtNewVipPrice2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.txtNewVipPrice2.Location = new System.Drawing.Point(111, 150);
            this.txtNewVipPrice2.Margin = new System.Windows.Forms.Padding(0);
            this.txtNewVipPrice2.MaxLength = 32767;
            this.txtNewVipPrice2.Multiline = false;
            this.txtNewVipPrice2.Name = "txtNewVipPrice2";
            this.txtNewVipPrice2.PasswordChar = '\0';
            this.txtNewVipPrice2.ReadOnly = false;
            this.txtNewVipPrice2.Size = new System.Drawing.Size(136, 32);
            this.txtNewVipPrice2.TabIndex = 2;
            this.txtNewVipPrice2.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNewVipPrice2.TextIndex = 0;
            this.txtNewVipPrice2.UseSystemPasswordChar = false;
            // 
            // txtNewRetailPrice
            // 
            this.txtNewRetailPrice.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtNewRetailPrice.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.txtNewRetailPrice.Location = new System.Drawing.Point(111, 64);
            this.txtNewRetailPrice.Margin = new System.Windows.Forms.Padding(0);
            this.txtNewRetailPrice.MaxLength = 32767;
            this.txtNewRetailPrice.Multiline = false;
            this.txtNewRetailPrice.Name = "txtNewRetailPrice";
            this.txtNewRetailPrice.PasswordChar = '\0';
            this.txtNewRetailPrice.ReadOnly = false;
            this.txtNewRetailPrice.Size = new System.Drawing.Size(136, 32);
            this.txtNewRetailPrice.TabIndex = 0;
            this.txtNewRetailPrice.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNewRetailPrice.TextIndex = 0;
            this.txtNewRetailPrice.UseSystemPasswordChar = false;
            // 
            // txtNewVipPrice
            // 
            this.txtNewVipPrice.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtNewVipPrice.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.txtNewVipPrice.Location = new System.Drawing.Point(111, 107);
            this.txtNewVipPrice.Margin = new System.Windows.Forms.Padding(0);
            this.txtNewVipPrice.MaxLength = 32767;
            this.txtNewVipPrice.Multiline = false;
            this.txtNewVipPrice.Name = "txtNewVipPrice";
            this.txtNewVipPrice.PasswordChar = '\0';
            this.txtNewVipPrice.ReadOnly = false;
            this.txtNewVipPrice.Size = new System.Drawing.Size(136, 32);
            this.txtNewVipPrice.TabIndex = 1;
            this.txtNewVipPrice.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNewVipPrice.TextIndex = 0;
            this.txtNewVipPrice.UseSystemPasswordChar = false;
            // 
            // BtnClose
            // 
            this.BtnClose.BackColor = System.Drawing.Color.White;
            this.BtnClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnClose.BackgroundImage")));
            this.BtnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BtnClose.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("BtnClose.defaultBackImage")));
            this.BtnClose.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.BtnClose.IsActive = 2;
            this.BtnClose.labColor = System.Drawing.Color.Black;
            this.BtnClose.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.BtnClose.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BtnClose.labStrText = "退出 Esc";
            this.BtnClose.Location = new System.Drawing.Point(553, 336);
            this.BtnClose.Margin = new System.Windows.Forms.Padding(0);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(100, 40);
            this.BtnClose.TabIndex = 7;
            this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // BtnOk
            // 
            this.BtnOk.BackColor = System.Drawing.Color.White;
            this.BtnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnOk.BackgroundImage")));
            this.BtnOk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BtnOk.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("BtnOk.defaultBackImage")));
            this.BtnOk.IsActive = 1;
            this.BtnOk.labColor = System.Drawing.Color.White;
            this.BtnOk.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.BtnOk.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BtnOk.labStrText = "确定 Enter";
            this.BtnOk.Location = new System.Drawing.Point(421, 336);
            this.BtnOk.Margin = new System.Windows.Forms.Padding(0);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(100, 40);
            this.BtnOk.TabIndex = 6;
            this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);
            // 
            // payBoard
            // 
            this.payBoard.BackColor = System.Drawing.Color.Transparent;
            this.payBoard.Location = new System.Drawing.Point(385, 57);
            this.payBoard.Name = "payBoard";
            this.payBoard.Size = new System.Drawing.Size(300, 264);
            this.payBoard.TabIndex = 89;
            this.payBoard.TabStop = false;
            // 
            // Sheet_PriceAdjustInfoInPut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(716, 457);
            this.KeyPreview = true;
            this.Name = "Sheet_PriceAdjustInfoInPut";
            this.Text = "Sheet_PriceAdjustInfoInPut";
            this.TitleSize = new System.Drawing.Size(703, 54);
            this.Load += new System.EventHandler(this.Sheet_PriceAdjustInfoInPut_Load);
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);

        }

        private BravoVo.UserControls.UserControlPay.KeyBoard payBoard;
        private BravoVo.UserControls.UButton BtnClose;
        private BravoVo.UserControls.UButton BtnOk;
        private System.Windows.Forms.Label lblBarcode;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblItemName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblOldRetailPrice;
        private System.Windows.Forms.Label lbltext;
        private System.Windows.Forms.Label lblOldVipPrice;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblOldVipPrice2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblOldVipPrice3;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lblOldVipPrice4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lblOldVipPrice5;
        private System.Windows.Forms.Label label14;
        private BravoVo.UserControls.TextBox.TextBoxFall txtNewVipPrice;
        private BravoVo.UserControls.TextBox.TextBoxFall txtNewVipPrice2;
        private BravoVo.UserControls.TextBox.TextBoxFall txtNewVipPrice3;
        private BravoVo.UserControls.TextBox.TextBoxFall txtNewVipPrice4;
        private BravoVo.UserControls.TextBox.TextBoxFall txtNewRetailPrice;
        private BravoVo.UserControls.TextBox.TextBoxFall txtNewVipPrice5;
    }
}
