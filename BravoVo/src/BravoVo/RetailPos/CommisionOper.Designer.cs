using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;

namespace BravoVo.RetailPos
{
    partial class CommisionOper : BravoVo.BaseInputForm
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.txtOperPw = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtOperId = new System.Windows.Forms.TextBox();
            this.newKeyNum1 = new BravoVo.UserControls.NewKeyNum();
            this.panel7.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblOk
            // 
            this.lblOk.Size = new System.Drawing.Size(360, 68);
            this.lblOk.Click += new System.EventHandler(this.labEnd_Click);
            // 
            // panel4
            // 
            this.panel4.Size = new System.Drawing.Size(360, 457);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.label2);
            this.panel7.Controls.Add(this.txtOperPw);
            this.panel7.Controls.Add(this.label1);
            this.panel7.Controls.Add(this.txtOperId);
            this.panel7.Size = new System.Drawing.Size(358, 110);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.newKeyNum1);
            this.panel1.Size = new System.Drawing.Size(358, 229);
            // 
            // lblTitle
            // 
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Size = new System.Drawing.Size(240, 50);
            this.lblTitle.Text = "授权";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.label2.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(34, 73);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 20);
            this.label2.TabIndex = 156;
            this.label2.Text = "密码";
            // 
            // txtOperPw
            // 
            this.txtOperPw.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOperPw.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Bold);
            this.txtOperPw.Location = new System.Drawing.Point(90, 63);
            this.txtOperPw.Name = "txtOperPw";
            this.txtOperPw.PasswordChar = '*';
            this.txtOperPw.Size = new System.Drawing.Size(231, 36);
            this.txtOperPw.TabIndex = 154;
            this.txtOperPw.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtOperPw_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.label1.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.Location = new System.Drawing.Point(34, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 20);
            this.label1.TabIndex = 155;
            this.label1.Text = "用户";
            // 
            // txtOperId
            // 
            this.txtOperId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOperId.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Bold);
            this.txtOperId.Location = new System.Drawing.Point(90, 16);
            this.txtOperId.Name = "txtOperId";
            this.txtOperId.Size = new System.Drawing.Size(231, 36);
            this.txtOperId.TabIndex = 153;
            this.txtOperId.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtOperId_KeyDown);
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
            this.newKeyNum1.Size = new System.Drawing.Size(358, 229);
            this.newKeyNum1.TabIndex = 4;
            // 
            // CommisionOper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(242, 249, 255);
            this.ClientSize = new System.Drawing.Size(360, 457);
            this.Name = "CommisionOper";
            this.ShowInTaskbar = false;
            this.Text = "授权";
            this.Load += new System.EventHandler(this.CommisionOper_Load);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtOperPw;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtOperId;
        private BravoVo.UserControls.NewKeyNum newKeyNum1;
    }
}
