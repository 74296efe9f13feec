using System;
using System.Drawing;

namespace talmenex
{
    partial class Km_UnionPaywayInfo2Parm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lb_info;
        private System.Windows.Forms.TextBox txt_info;
        private System.Windows.Forms.Label lb_parm;
        private System.Windows.Forms.TextBox txt_parm2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lb_info = new System.Windows.Forms.Label();
            this.txt_info = new System.Windows.Forms.TextBox();
            this.lb_parm = new System.Windows.Forms.Label();
            this.txt_parm2 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lb_info
            // 
            this.lb_info.AutoSize = true;
            this.lb_info.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.lb_info.Location = new System.Drawing.Point(7, 108);
            this.lb_info.Name = "lb_info";
            this.lb_info.Size = new System.Drawing.Size(145, 21);
            this.lb_info.TabIndex = 1;
            this.lb_info.Text = "微信/支付宝订单号";
            // 
            // txt_info
            // 
            this.txt_info.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txt_info.Location = new System.Drawing.Point(158, 108);
            this.txt_info.Name = "txt_info";
            this.txt_info.Size = new System.Drawing.Size(233, 26);
            this.txt_info.TabIndex = 1;
            this.txt_info.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_info_KeyDown);
            // 
            // lb_parm
            // 
            this.lb_parm.AutoSize = true;
            this.lb_parm.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_parm.Location = new System.Drawing.Point(53, 50);
            this.lb_parm.Name = "lb_parm";
            this.lb_parm.Size = new System.Drawing.Size(99, 21);
            this.lb_parm.TabIndex = 2;
            this.lb_parm.Text = "6位原凭证号";
            // 
            // txt_parm2
            // 
            this.txt_parm2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txt_parm2.Location = new System.Drawing.Point(158, 50);
            this.txt_parm2.MaxLength = 6;
            this.txt_parm2.Name = "txt_parm2";
            this.txt_parm2.Size = new System.Drawing.Size(233, 26);
            this.txt_parm2.TabIndex = 0;
            this.txt_parm2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_parm2_KeyDown);
            // 
            // Km_UnionPaywayInfo2Parm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(432, 240);
            this.Controls.Add(this.txt_parm2);
            this.Controls.Add(this.lb_parm);
            this.Controls.Add(this.txt_info);
            this.Controls.Add(this.lb_info);
            this.Name = "Km_UnionPaywayInfo2Parm";
            this.Text = "扫码账号信息";
            this.Shown += new System.EventHandler(this.Km_UnionPaywayInfo_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
