namespace talmenex
{
    partial class Km_UnionRetMemoBankFormYYF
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

        #region 窗体设计器生成的代码

        private System.Windows.Forms.Label lb_title;
        private System.Windows.Forms.Label lb_param1;
        private System.Windows.Forms.Label lb_param2;
        private System.Windows.Forms.TextBox txt_param1;
        private System.Windows.Forms.TextBox txt_param2;
        private System.Windows.Forms.Label lb_info;
        private System.Windows.Forms.Button button_ok;
        private System.Windows.Forms.Button button_cancle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbwx;
        private System.Windows.Forms.RadioButton rbzfb;
        private System.Windows.Forms.RadioButton rbun;
        private System.Windows.Forms.RadioButton rbtnYpay;

        /// <summary>
        /// 初始化窗体
        /// </summary>
        private void InitializeComponent()
        {
            this.lb_title = new System.Windows.Forms.Label();
            this.lb_param1 = new System.Windows.Forms.Label();
            this.lb_param2 = new System.Windows.Forms.Label();
            this.txt_param1 = new System.Windows.Forms.TextBox();
            this.txt_param2 = new System.Windows.Forms.TextBox();
            this.lb_info = new System.Windows.Forms.Label();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancle = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.rbwx = new System.Windows.Forms.RadioButton();
            this.rbzfb = new System.Windows.Forms.RadioButton();
            this.rbun = new System.Windows.Forms.RadioButton();
            this.rbtnYpay = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.AutoSize = true;
            this.lb_title.Font = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_title.Location = new System.Drawing.Point(126, 29);
            this.lb_title.Name = "lb_title";
            this.lb_title.Size = new System.Drawing.Size(138, 28);
            this.lb_title.TabIndex = 0;
            this.lb_title.Text = "结算退款交易";
            // 
            // lb_param1
            // 
            this.lb_param1.Location = new System.Drawing.Point(10, 91);
            this.lb_param1.Name = "lb_param1";
            this.lb_param1.Size = new System.Drawing.Size(161, 12);
            this.lb_param1.TabIndex = 1;
            this.lb_param1.Text = "    原交易平台订单号(F2)：";
            this.lb_param1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lb_param2
            // 
            this.lb_param2.Location = new System.Drawing.Point(34, 124);
            this.lb_param2.Name = "lb_param2";
            this.lb_param2.Size = new System.Drawing.Size(137, 12);
            this.lb_param2.TabIndex = 2;
            this.lb_param2.Text = "原交易官方退款号(F3)：";
            this.lb_param2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_param1
            // 
            this.txt_param1.Location = new System.Drawing.Point(170, 88);
            this.txt_param1.Name = "txt_param1";
            this.txt_param1.Size = new System.Drawing.Size(231, 21);
            this.txt_param1.TabIndex = 4;
            // 
            // txt_param2
            // 
            this.txt_param2.Location = new System.Drawing.Point(170, 120);
            this.txt_param2.Name = "txt_param2";
            this.txt_param2.Size = new System.Drawing.Size(231, 21);
            this.txt_param2.TabIndex = 5;
            // 
            // lb_info
            // 
            this.lb_info.AutoSize = true;
            this.lb_info.Font = new System.Drawing.Font("宋体", 10F);
            this.lb_info.ForeColor = System.Drawing.Color.Red;
            this.lb_info.Location = new System.Drawing.Point(24, 203);
            this.lb_info.Name = "lb_info";
            this.lb_info.Size = new System.Drawing.Size(385, 28);
            this.lb_info.TabIndex = 7;
            this.lb_info.Text = "注意：1.退款必须选择原交易的付款方式\r\n      2.原交易平台订单号和原交易官方退款号填写一项即可";
            // 
            // button_ok
            // 
            this.button_ok.Location = new System.Drawing.Point(103, 284);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(83, 35);
            this.button_ok.TabIndex = 8;
            this.button_ok.Text = "确认";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_cancle
            // 
            this.button_cancle.Location = new System.Drawing.Point(240, 284);
            this.button_cancle.Name = "button_cancle";
            this.button_cancle.Size = new System.Drawing.Size(83, 35);
            this.button_cancle.TabIndex = 9;
            this.button_cancle.Text = "取消";
            this.button_cancle.UseVisualStyleBackColor = true;
            this.button_cancle.Click += new System.EventHandler(this.button_cancle_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(34, 158);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "原交易付款方式：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rbwx
            // 
            this.rbwx.AutoSize = true;
            this.rbwx.Checked = true;
            this.rbwx.Location = new System.Drawing.Point(134, 156);
            this.rbwx.Name = "rbwx";
            this.rbwx.Size = new System.Drawing.Size(71, 16);
            this.rbwx.TabIndex = 11;
            this.rbwx.TabStop = true;
            this.rbwx.Text = "微信(F4)";
            this.rbwx.UseVisualStyleBackColor = true;
            // 
            // rbzfb
            // 
            this.rbzfb.AutoSize = true;
            this.rbzfb.Location = new System.Drawing.Point(202, 156);
            this.rbzfb.Name = "rbzfb";
            this.rbzfb.Size = new System.Drawing.Size(83, 16);
            this.rbzfb.TabIndex = 12;
            this.rbzfb.Text = "支付宝(F5)";
            this.rbzfb.UseVisualStyleBackColor = true;
            // 
            // rbun
            // 
            this.rbun.AutoSize = true;
            this.rbun.Location = new System.Drawing.Point(282, 156);
            this.rbun.Name = "rbun";
            this.rbun.Size = new System.Drawing.Size(71, 16);
            this.rbun.TabIndex = 13;
            this.rbun.Text = "银联(F6)";
            this.rbun.UseVisualStyleBackColor = true;
            // 
            // rbtnYpay
            // 
            this.rbtnYpay.AutoSize = true;
            this.rbtnYpay.Location = new System.Drawing.Point(354, 156);
            this.rbtnYpay.Name = "rbtnYpay";
            this.rbtnYpay.Size = new System.Drawing.Size(83, 16);
            this.rbtnYpay.TabIndex = 14;
            this.rbtnYpay.Text = "翼支付(F7)";
            this.rbtnYpay.UseVisualStyleBackColor = true;
            this.rbtnYpay.Visible = false;
            // 
            // Km_UnionRetMemoBankFormYYF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(446, 344);
            this.Controls.Add(this.rbtnYpay);
            this.Controls.Add(this.rbun);
            this.Controls.Add(this.rbzfb);
            this.Controls.Add(this.rbwx);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_cancle);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.lb_info);
            this.Controls.Add(this.txt_param2);
            this.Controls.Add(this.txt_param1);
            this.Controls.Add(this.lb_param2);
            this.Controls.Add(this.lb_param1);
            this.Controls.Add(this.lb_title);
            this.Name = "Km_UnionRetMemoBankFormYYF";
            this.Text = "银联交易参数输入";
            this.Load += new System.EventHandler(this.Km_RetMemoBankForm_Load);
            this.Shown += new System.EventHandler(this.Km_UnionRetMemoBankForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Km_RetMemoBankForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
