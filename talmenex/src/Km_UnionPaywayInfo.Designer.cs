using talmenex.Helper;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static talmenex.Km_LoadingForm;

namespace talmenex
{
    partial class Km_UnionPaywayInfo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TextBox txt_info;
        private Label label1;
        protected internal System.Windows.Forms.PictureBox picLogo;
        protected internal System.Windows.Forms.Label txtVersion;
        protected internal System.Windows.Forms.Label txtpayway;
        protected internal System.Windows.Forms.Label txtAmount;
        protected internal System.Windows.Forms.Label lb_info;
        protected internal RoundPanel pn1;
        protected internal RoundPanel pn2;
        protected internal System.Windows.Forms.Button btnEsc;
        protected internal System.Windows.Forms.Label txtRight;
        protected internal System.Windows.Forms.Label txttel;
        private Label txtTip;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Km_UnionPaywayInfo));
            this.txt_info = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.txtVersion = new System.Windows.Forms.Label();
            this.txtpayway = new System.Windows.Forms.Label();
            this.txtAmount = new System.Windows.Forms.Label();
            this.lb_info = new System.Windows.Forms.Label();
            this.pn1 = new RoundPanel();
            this.pn2 = new RoundPanel();
            this.btnEsc = new System.Windows.Forms.Button();
            this.txtRight = new System.Windows.Forms.Label();
            this.txttel = new System.Windows.Forms.Label();
            this.txtTip = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.pn1.SuspendLayout();
            this.pn2.SuspendLayout();
            this.SuspendLayout();
            // 
            // txt_info
            // 
            this.txt_info.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_info.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txt_info.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(146)))), ((int)(((byte)(253)))));
            this.txt_info.Location = new System.Drawing.Point(10, 11);
            this.txt_info.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_info.Name = "txt_info";
            this.txt_info.Size = new System.Drawing.Size(389, 43);
            this.txt_info.TabIndex = 0;
            this.txt_info.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_info_KeyDown);
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(52, 363);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(397, 54);
            this.label1.TabIndex = 2;
            this.label1.Text = "注意: 查询前请务必核对客户手机交易信息， 日期时间、 金额是否一致， 不一致就取消订单查询！";
            this.label1.Visible = false;
            // 
            // picLogo
            // 
            this.picLogo.BackColor = System.Drawing.Color.White;
            this.picLogo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picLogo.BackgroundImage")));
            this.picLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picLogo.Location = new System.Drawing.Point(13, 12);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(100, 50);
            this.picLogo.TabIndex = 15;
            this.picLogo.TabStop = false;
            // 
            // txtVersion
            // 
            this.txtVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.txtVersion.AutoSize = true;
            this.txtVersion.BackColor = System.Drawing.Color.White;
            this.txtVersion.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.txtVersion.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.txtVersion.Location = new System.Drawing.Point(393, 25);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.Size = new System.Drawing.Size(90, 21);
            this.txtVersion.TabIndex = 16;
            this.txtVersion.Text = "版本2.6.1.5";
            // 
            // txtpayway
            // 
            this.txtpayway.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.txtpayway.BackColor = System.Drawing.Color.White;
            this.txtpayway.Font = new System.Drawing.Font("微软雅黑", 16F);
            this.txtpayway.Location = new System.Drawing.Point(194, 66);
            this.txtpayway.Name = "txtpayway";
            this.txtpayway.Size = new System.Drawing.Size(112, 31);
            this.txtpayway.TabIndex = 17;
            this.txtpayway.Text = "支付金额";
            this.txtpayway.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtAmount
            // 
            this.txtAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAmount.BackColor = System.Drawing.Color.White;
            this.txtAmount.Font = new System.Drawing.Font("微软雅黑", 50.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtAmount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtAmount.Location = new System.Drawing.Point(5, 108);
            this.txtAmount.Name = "txtAmount";
            this.txtAmount.Size = new System.Drawing.Size(491, 82);
            this.txtAmount.TabIndex = 18;
            this.txtAmount.Text = "¥ 1000.01";
            this.txtAmount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lb_info
            // 
            this.lb_info.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_info.BackColor = System.Drawing.Color.White;
            this.lb_info.Font = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_info.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.lb_info.Location = new System.Drawing.Point(41, 217);
            this.lb_info.Name = "lb_info";
            this.lb_info.Size = new System.Drawing.Size(413, 36);
            this.lb_info.TabIndex = 19;
            this.lb_info.Text = "请扫描消费者付款码";
            this.lb_info.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pn1
            // 
            this.pn1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pn1.Back = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(160)))), ((int)(((byte)(254)))));
            this.pn1.BackColor = System.Drawing.Color.White;
            this.pn1.Controls.Add(this.txt_info);
            this.pn1.Location = new System.Drawing.Point(46, 269);
            this.pn1.MatrixRound = 8;
            this.pn1.Name = "pn1";
            this.pn1.Size = new System.Drawing.Size(409, 65);
            this.pn1.TabIndex = 20;
            // 
            // pn2
            // 
            this.pn2.Back = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(222)))), ((int)(((byte)(224)))));
            this.pn2.BackColor = System.Drawing.Color.White;
            this.pn2.Controls.Add(this.btnEsc);
            this.pn2.Location = new System.Drawing.Point(46, 487);
            this.pn2.MatrixRound = 8;
            this.pn2.Name = "pn2";
            this.pn2.Size = new System.Drawing.Size(409, 53);
            this.pn2.TabIndex = 21;
            // 
            // btnEsc
            // 
            this.btnEsc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.btnEsc.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnEsc.FlatAppearance.BorderSize = 0;
            this.btnEsc.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnEsc.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnEsc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEsc.Font = new System.Drawing.Font("微软雅黑", 16F);
            this.btnEsc.Location = new System.Drawing.Point(43, 5);
            this.btnEsc.Name = "btnEsc";
            this.btnEsc.Size = new System.Drawing.Size(319, 44);
            this.btnEsc.TabIndex = 5;
            this.btnEsc.Text = "关闭 ESC";
            this.btnEsc.UseVisualStyleBackColor = true;
            this.btnEsc.Click += new System.EventHandler(this.btnEsc_Click);
            // 
            // txtRight
            // 
            this.txtRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtRight.AutoSize = true;
            this.txtRight.BackColor = System.Drawing.Color.White;
            this.txtRight.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtRight.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.txtRight.Location = new System.Drawing.Point(22, 565);
            this.txtRight.Name = "txtRight";
            this.txtRight.Size = new System.Drawing.Size(269, 17);
            this.txtRight.TabIndex = 22;
            this.txtRight.Text = "Copyright©2019  示例软件公司";
            // 
            // txttel
            // 
            this.txttel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txttel.AutoSize = true;
            this.txttel.BackColor = System.Drawing.Color.White;
            this.txttel.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.txttel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.txttel.Location = new System.Drawing.Point(343, 565);
            this.txttel.Name = "txttel";
            this.txttel.Size = new System.Drawing.Size(140, 17);
            this.txttel.TabIndex = 23;
            this.txttel.Text = "客服电话 400-000-0000";
            // 
            // txtTip
            // 
            this.txtTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTip.Font = new System.Drawing.Font("微软雅黑", 25F);
            this.txtTip.ForeColor = System.Drawing.Color.Red;
            this.txtTip.Location = new System.Drawing.Point(12, 417);
            this.txtTip.Name = "txtTip";
            this.txtTip.Size = new System.Drawing.Size(476, 52);
            this.txtTip.TabIndex = 24;
            this.txtTip.Text = "试用版，请尽快授权！！！";
            this.txtTip.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.txtTip.Visible = false;
            // 
            // Km_UnionPaywayInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(500, 600);
            this.ControlBox = true;
            this.Controls.Add(this.txtTip);
            this.Controls.Add(this.txttel);
            this.Controls.Add(this.txtRight);
            this.Controls.Add(this.pn2);
            this.Controls.Add(this.pn1);
            this.Controls.Add(this.lb_info);
            this.Controls.Add(this.txtAmount);
            this.Controls.Add(this.txtpayway);
            this.Controls.Add(this.txtVersion);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Km_UnionPaywayInfo";
            this.Text = "扫码账号信息";
            this.Shown += new System.EventHandler(this.Km_UnionPaywayInfo_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.pn1.ResumeLayout(false);
            this.pn1.PerformLayout();
            this.pn2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
