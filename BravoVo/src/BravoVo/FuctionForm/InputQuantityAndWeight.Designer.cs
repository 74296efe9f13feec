namespace BravoVo.FuctionForm
{
    partial class InputQuantityAndWeight
    {
        /// <summary>
        /// 设计器所需的成员变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private BravoVo.UserControls.TextBox.TextBoxFall txtQty;
        private BravoVo.UserControls.TextBox.TextBoxFall txtWeight;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private UserControls.UserControlPay.KeyBoard keyBoard1;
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.txtQty = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtWeight = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.keyBoard1 = new BravoVo.UserControls.UserControlPay.KeyBoard();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(386, 54);
            this.lableTitle.Text = "数量";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.keyBoard1);
            this.panCon.Controls.Add(this.label1);
            this.panCon.Controls.Add(this.label4);
            this.panCon.Controls.Add(this.label3);
            this.panCon.Controls.Add(this.txtQty);
            this.panCon.Controls.Add(this.txtWeight);
            this.panCon.Controls.Add(this.label2);
            this.panCon.Size = new System.Drawing.Size(398, 473);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(337, 0);
            // 
            // txtQty
            // 
            this.txtQty.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtQty.Font = new System.Drawing.Font("微软雅黑", 15.5F, System.Drawing.FontStyle.Bold);
            this.txtQty.Location = new System.Drawing.Point(111, 86);
            this.txtQty.Margin = new System.Windows.Forms.Padding(0);
            this.txtQty.MaxLength = 32767;
            this.txtQty.Multiline = false;
            this.txtQty.Name = "txtQty";
            this.txtQty.PasswordChar = '\0';
            this.txtQty.ReadOnly = false;
            this.txtQty.Size = new System.Drawing.Size(210, 41);
            this.txtQty.TabIndex = 90;
            this.txtQty.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtQty.TextIndex = 0;
            this.txtQty.UseSystemPasswordChar = false;
            this.txtQty.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtQty_KeyDown);
            this.txtQty.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtQty_KeyPress);
            // 
            // txtWeight
            // 
            this.txtWeight.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtWeight.Font = new System.Drawing.Font("微软雅黑", 15.5F, System.Drawing.FontStyle.Bold);
            this.txtWeight.Location = new System.Drawing.Point(111, 142);
            this.txtWeight.Margin = new System.Windows.Forms.Padding(0);
            this.txtWeight.MaxLength = 32767;
            this.txtWeight.Multiline = false;
            this.txtWeight.Name = "txtWeight";
            this.txtWeight.PasswordChar = '\0';
            this.txtWeight.ReadOnly = false;
            this.txtWeight.Size = new System.Drawing.Size(210, 41);
            this.txtWeight.TabIndex = 90;
            this.txtWeight.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtWeight.TextIndex = 0;
            this.txtWeight.UseSystemPasswordChar = false;
            this.txtWeight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtWeight_KeyDown);
            this.txtWeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtWeight_KeyPress);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(39, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 19);
            this.label3.TabIndex = 93;
            this.label3.Text = "件数:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(39, 157);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 19);
            this.label2.TabIndex = 93;
            this.label2.Text = "重量:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(112, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(169, 19);
            this.label1.TabIndex = 94;
            this.label1.Text = "请正确输入数量值";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(127, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(115, 19);
            this.label4.TabIndex = 95;
            this.label4.Text = "（0-9999）";
            // 
            // keyBoard1
            // 
            this.keyBoard1.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.keyBoard1.Location = new System.Drawing.Point(0, 213);
            this.keyBoard1.Name = "keyBoard1";
            this.keyBoard1.ShowClose = true;
            this.keyBoard1.Size = new System.Drawing.Size(398, 260);
            this.keyBoard1.TabIndex = 96;
            // 
            // InputQuantityAndWeight
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 530);
            this.Name = "InputQuantityAndWeight";
            this.Text = "InputQuantityAndWeight";
            this.TitleSize = new System.Drawing.Size(398, 54);
            this.Load += new System.EventHandler(this.InputQuantityAndWeight_Load);
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
