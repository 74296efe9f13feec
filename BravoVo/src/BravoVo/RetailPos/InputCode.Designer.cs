namespace BravoVo.RetailPos
{
    partial class InputCode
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
            this.codePic = new System.Windows.Forms.Label();
            this.CodeText = new System.Windows.Forms.TextBox();
            this.numKeyBoard1 = new BravoVo.UserControls.KeyNum();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.SuspendLayout();
            // 
            // codePic
            // 
            this.codePic.Font = new System.Drawing.Font("微软雅黑", 23.25F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic) | System.Drawing.FontStyle.Strikeout))), System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.codePic.ForeColor = System.Drawing.Color.RoyalBlue;
            this.codePic.Image = BravoVo.Properties.Resources.hideamt;
            this.codePic.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.codePic.Location = new System.Drawing.Point(61, 78);
            this.codePic.Name = "codePic";
            this.codePic.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.codePic.Size = new System.Drawing.Size(118, 39);
            this.codePic.TabIndex = 157;
            this.codePic.Text = "0000";
            this.codePic.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CodeText
            // 
            this.CodeText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CodeText.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Bold);
            this.CodeText.Location = new System.Drawing.Point(52, 148);
            this.CodeText.Name = "CodeText";
            this.CodeText.Size = new System.Drawing.Size(135, 36);
            this.CodeText.TabIndex = 153;
            this.CodeText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CodeText_KeyDown);
            // 
            // numKeyBoard1
            // 
            this.numKeyBoard1.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.numKeyBoard1.BtnBackColor = System.Drawing.Color.FromArgb(207, 214, 226);
            this.numKeyBoard1.BtnBackStyle = System.Windows.Forms.BorderStyle.None;
            this.numKeyBoard1.BtnForeColor = System.Drawing.Color.Black;
            this.numKeyBoard1.Location = new System.Drawing.Point(240, 33);
            this.numKeyBoard1.Margin = new System.Windows.Forms.Padding(0);
            this.numKeyBoard1.Name = "numKeyBoard1";
            this.numKeyBoard1.PanBackStyle = System.Windows.Forms.BorderStyle.None;
            this.numKeyBoard1.Size = new System.Drawing.Size(288, 246);
            this.numKeyBoard1.TabIndex = 148;
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "请输入验证码";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(528, 279);
            this.pageBorder1.TabIndex = 147;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(97, 116, 140);
            // 
            // InputCode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(242, 249, 255);
            this.ClientSize = new System.Drawing.Size(528, 279);
            this.Controls.Add(this.codePic);
            this.Controls.Add(this.CodeText);
            this.Controls.Add(this.numKeyBoard1);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InputCode";
            this.ShowInTaskbar = false;
            this.Text = "会员授权";
            this.Load += new System.EventHandler(this.InputCode_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private BravoVo.UserControls.KeyNum numKeyBoard1;
        private System.Windows.Forms.TextBox CodeText;
        private System.Windows.Forms.Label codePic;
    }
}
