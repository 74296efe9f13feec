namespace BravoVo
{
    partial class ChangePrice
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPrice = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtSumPrice = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.newKeyNum1 = new BravoVo.UserControls.NewKeyNum();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblOk
            // 
            this.lblOk.Size = new System.Drawing.Size(354, 68);
            this.lblOk.Click += new System.EventHandler(this.labEnd_Click);
            // 
            // panel4
            // 
            this.panel4.Size = new System.Drawing.Size(354, 470);
            // 
            // panel7
            // 
            this.panel7.Size = new System.Drawing.Size(352, 110);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.newKeyNum1);
            this.panel1.Size = new System.Drawing.Size(352, 242);
            // 
            // lblTitle
            // 
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Size = new System.Drawing.Size(234, 50);
            this.lblTitle.Text = "改价";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label1.Location = new System.Drawing.Point(18, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 17);
            this.label1.TabIndex = 45;
            this.label1.Text = "单 价：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label2.Location = new System.Drawing.Point(17, 122);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 17);
            this.label2.TabIndex = 46;
            this.label2.Text = "金 额：";
            // 
            // txtPrice
            // 
            this.txtPrice.BorderColor = System.Drawing.Color.FromArgb(197, 197, 197);
            this.txtPrice.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Bold);
            this.txtPrice.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.txtPrice.Location = new System.Drawing.Point(74, 60);
            this.txtPrice.Margin = new System.Windows.Forms.Padding(0);
            this.txtPrice.MaxLength = 32767;
            this.txtPrice.Multiline = false;
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.PasswordChar = '\0';
            this.txtPrice.ReadOnly = false;
            this.txtPrice.Size = new System.Drawing.Size(253, 40);
            this.txtPrice.TabIndex = 0;
            this.txtPrice.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPrice.TextIndex = 0;
            this.txtPrice.UseSystemPasswordChar = false;
            this.txtPrice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPrice_KeyDown);
            this.txtPrice.Click += new System.EventHandler(this.txtSumPrice_Click);
            this.txtPrice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPrice_KeyPress);
            // 
            // txtSumPrice
            // 
            this.txtSumPrice.BorderColor = System.Drawing.Color.FromArgb(197, 197, 197);
            this.txtSumPrice.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Bold);
            this.txtSumPrice.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.txtSumPrice.Location = new System.Drawing.Point(73, 110);
            this.txtSumPrice.Margin = new System.Windows.Forms.Padding(0);
            this.txtSumPrice.MaxLength = 32767;
            this.txtSumPrice.Multiline = false;
            this.txtSumPrice.Name = "txtSumPrice";
            this.txtSumPrice.PasswordChar = '\0';
            this.txtSumPrice.ReadOnly = false;
            this.txtSumPrice.Size = new System.Drawing.Size(254, 40);
            this.txtSumPrice.TabIndex = 48;
            this.txtSumPrice.TextAlignn = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSumPrice.TextIndex = 0;
            this.txtSumPrice.UseSystemPasswordChar = false;
            this.txtSumPrice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPrice_KeyDown);
            this.txtSumPrice.Click += new System.EventHandler(this.txtSumPrice_Click);
            this.txtSumPrice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPrice_KeyPress);
            // 
            // newKeyNum1
            // 
            this.newKeyNum1.BtnBackColor = System.Drawing.Color.Transparent;
            this.newKeyNum1.BtnBackStyle = System.Windows.Forms.BorderStyle.None;
            this.newKeyNum1.BtnForeColor = System.Drawing.Color.FromArgb(81, 51, 51);
            this.newKeyNum1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.newKeyNum1.Location = new System.Drawing.Point(0, 0);
            this.newKeyNum1.Margin = new System.Windows.Forms.Padding(0);
            this.newKeyNum1.Name = "newKeyNum1";
            this.newKeyNum1.PanBackStyle = System.Windows.Forms.BorderStyle.None;
            this.newKeyNum1.Size = new System.Drawing.Size(352, 242);
            this.newKeyNum1.TabIndex = 3;
            // 
            // ChangePrice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(354, 470);
            this.Controls.Add(this.txtSumPrice);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "ChangePrice";
            this.ShowInTaskbar = false;
            this.Text = "输入数量";
            this.Load += new System.EventHandler(this.InputQuantity_Load);
            this.Controls.SetChildIndex(this.panel4, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.txtPrice, 0);
            this.Controls.SetChildIndex(this.txtSumPrice, 0);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private BravoVo.UserControls.TextBox.TextBoxFall txtPrice;
        private BravoVo.UserControls.TextBox.TextBoxFall txtSumPrice;
        private BravoVo.UserControls.NewKeyNum newKeyNum1;
    }
}
