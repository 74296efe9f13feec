namespace BravoVo
{
    partial class SubtractTare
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
            this.QuantityTxt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.btnSendPreTare = new BravoVo.UserControls.enterCon();
            this.btnSetTareBykey = new BravoVo.UserControls.enterCon();
            this.btnClearTare = new BravoVo.UserControls.enterCon();
            this.numKeyBoard1 = new BravoVo.UserControls.KeyNum();
            this.SuspendLayout();
            // 
            // QuantityTxt
            // 
            this.QuantityTxt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.QuantityTxt.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Bold);
            this.QuantityTxt.Location = new System.Drawing.Point(99, 50);
            this.QuantityTxt.Name = "QuantityTxt";
            this.QuantityTxt.Size = new System.Drawing.Size(146, 36);
            this.QuantityTxt.TabIndex = 0;
            this.QuantityTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.QuantityTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.QuantityTxt_KeyPress);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.label3.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(24, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 19);
            this.label3.TabIndex = 44;
            this.label3.Text = "皮重：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(251, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 19);
            this.label1.TabIndex = 45;
            this.label1.Text = "KG";
            // 
            // pageBorder1
            // 
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "去皮/清皮";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new System.Drawing.Size(425, 358);
            this.pageBorder1.TabIndex = 77;
            // 
            // btnSendPreTare
            // 
            this.btnSendPreTare.BackgroundImage = BravoVo.Properties.Resources.btn_white;
            this.btnSendPreTare.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSendPreTare.defaultBackImage = BravoVo.Properties.Resources.btn_white;
            this.btnSendPreTare.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnSendPreTare.labColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnSendPreTare.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSendPreTare.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSendPreTare.labStrText = "预置去皮(F1)";
            this.btnSendPreTare.Location = new System.Drawing.Point(306, 47);
            this.btnSendPreTare.Margin = new System.Windows.Forms.Padding(0);
            this.btnSendPreTare.Name = "btnSendPreTare";
            this.btnSendPreTare.Size = new System.Drawing.Size(101, 43);
            this.btnSendPreTare.TabIndex = 170;
            this.btnSendPreTare.Click += new System.EventHandler(this.btnSendPreTare_Click);
            // 
            // btnSetTareBykey
            // 
            this.btnSetTareBykey.BackgroundImage = BravoVo.Properties.Resources.btn_white;
            this.btnSetTareBykey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSetTareBykey.defaultBackImage = BravoVo.Properties.Resources.btn_white;
            this.btnSetTareBykey.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnSetTareBykey.labColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnSetTareBykey.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSetTareBykey.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSetTareBykey.labStrText = "按键去皮(F2)";
            this.btnSetTareBykey.Location = new System.Drawing.Point(306, 105);
            this.btnSetTareBykey.Margin = new System.Windows.Forms.Padding(0);
            this.btnSetTareBykey.Name = "btnSetTareBykey";
            this.btnSetTareBykey.Size = new System.Drawing.Size(101, 43);
            this.btnSetTareBykey.TabIndex = 170;
            this.btnSetTareBykey.Click += new System.EventHandler(this.btnSetTareBykey_Click);
            // 
            // btnClearTare
            // 
            this.btnClearTare.BackgroundImage = BravoVo.Properties.Resources.btn_white;
            this.btnClearTare.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClearTare.defaultBackImage = BravoVo.Properties.Resources.btn_white;
            this.btnClearTare.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnClearTare.labColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnClearTare.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClearTare.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClearTare.labStrText = "清皮(F3)";
            this.btnClearTare.Location = new System.Drawing.Point(306, 165);
            this.btnClearTare.Margin = new System.Windows.Forms.Padding(0);
            this.btnClearTare.Name = "btnClearTare";
            this.btnClearTare.Size = new System.Drawing.Size(101, 43);
            this.btnClearTare.TabIndex = 170;
            this.btnClearTare.Click += new System.EventHandler(this.btnClearTare_Click);
            // 
            // numKeyBoard1
            // 
            this.numKeyBoard1.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.numKeyBoard1.BtnBackColor = System.Drawing.Color.FromArgb(207, 214, 226);
            this.numKeyBoard1.BtnForeColor = System.Drawing.Color.Black;
            this.numKeyBoard1.Location = new System.Drawing.Point(26, 119);
            this.numKeyBoard1.Margin = new System.Windows.Forms.Padding(0);
            this.numKeyBoard1.Name = "numKeyBoard1";
            this.numKeyBoard1.Size = new System.Drawing.Size(266, 226);
            this.numKeyBoard1.TabIndex = 171;
            // 
            // SubtractTare
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(242, 249, 255);
            this.ClientSize = new System.Drawing.Size(425, 358);
            this.Controls.Add(this.numKeyBoard1);
            this.Controls.Add(this.btnClearTare);
            this.Controls.Add(this.btnSetTareBykey);
            this.Controls.Add(this.btnSendPreTare);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.QuantityTxt);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SubtractTare";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "输入数量";
            this.Load += new System.EventHandler(this.InputQuantity_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox QuantityTxt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private BravoVo.UserControls.enterCon btnSendPreTare;
        private BravoVo.UserControls.enterCon btnSetTareBykey;
        private BravoVo.UserControls.enterCon btnClearTare;
        private BravoVo.UserControls.KeyNum numKeyBoard1;
    }
}
