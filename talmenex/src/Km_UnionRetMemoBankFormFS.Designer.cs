namespace talmenex
{
    partial class Km_UnionRetMemoBankFormFS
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
        private System.Windows.Forms.Label lb_info1;
        private System.Windows.Forms.Button button_ok;
        private System.Windows.Forms.Button button_cancle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbsm;
        private System.Windows.Forms.RadioButton rbsk;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txt_param3;
        private System.Windows.Forms.Label label3;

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
            this.lb_info1 = new System.Windows.Forms.Label();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancle = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.rbsm = new System.Windows.Forms.RadioButton();
            this.rbsk = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_param3 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.AutoSize = true;
            this.lb_title.Font = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_title.Location = new System.Drawing.Point(193, 20);
            this.lb_title.Name = "lb_title";
            this.lb_title.Size = new System.Drawing.Size(138, 28);
            this.lb_title.TabIndex = 0;
            this.lb_title.Text = "结算退款交易";
            // 
            // lb_param1
            // 
            this.lb_param1.Location = new System.Drawing.Point(18, 65);
            this.lb_param1.Name = "lb_param1";
            this.lb_param1.Size = new System.Drawing.Size(188, 17);
            this.lb_param1.TabIndex = 1;
            this.lb_param1.Text = "    原交易凭证号(F2)：";
            this.lb_param1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lb_param2
            // 
            this.lb_param2.Location = new System.Drawing.Point(46, 120);
            this.lb_param2.Name = "lb_param2";
            this.lb_param2.Size = new System.Drawing.Size(160, 17);
            this.lb_param2.TabIndex = 2;
            this.lb_param2.Text = "原交易参考号(F3)：";
            this.lb_param2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_param1
            // 
            this.txt_param1.Location = new System.Drawing.Point(204, 62);
            this.txt_param1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_param1.MaxLength = 6;
            this.txt_param1.Name = "txt_param1";
            this.txt_param1.Size = new System.Drawing.Size(269, 23);
            this.txt_param1.TabIndex = 4;
            // 
            // txt_param2
            // 
            this.txt_param2.Location = new System.Drawing.Point(204, 117);
            this.txt_param2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_param2.MaxLength = 50;
            this.txt_param2.Name = "txt_param2";
            this.txt_param2.Size = new System.Drawing.Size(269, 23);
            this.txt_param2.TabIndex = 5;
            // 
            // lb_info1
            // 
            this.lb_info1.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_info1.ForeColor = System.Drawing.Color.Red;
            this.lb_info1.Location = new System.Drawing.Point(45, 226);
            this.lb_info1.Name = "lb_info1";
            this.lb_info1.Size = new System.Drawing.Size(478, 127);
            this.lb_info1.TabIndex = 7;
            this.lb_info1.Text = "注意：1.扫码交易退货需要填写凭证号及参考号。原交易小票打印银行卡号，以[-]号分隔，前面为6位数的凭证号，后面为参考号，或单独打印银联签单中有单独的凭证号和参考号；";
            // 
            // button_ok
            // 
            this.button_ok.Location = new System.Drawing.Point(132, 330);
            this.button_ok.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(97, 50);
            this.button_ok.TabIndex = 8;
            this.button_ok.Text = "确认";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_cancle
            // 
            this.button_cancle.Location = new System.Drawing.Point(292, 330);
            this.button_cancle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button_cancle.Name = "button_cancle";
            this.button_cancle.Size = new System.Drawing.Size(97, 50);
            this.button_cancle.TabIndex = 9;
            this.button_cancle.Text = "取消";
            this.button_cancle.UseVisualStyleBackColor = true;
            this.button_cancle.Click += new System.EventHandler(this.button_cancle_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(102, 157);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 17);
            this.label1.TabIndex = 10;
            this.label1.Text = "原交易付款方式：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rbsm
            // 
            this.rbsm.AutoSize = true;
            this.rbsm.Checked = true;
            this.rbsm.Location = new System.Drawing.Point(236, 155);
            this.rbsm.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rbsm.Name = "rbsm";
            this.rbsm.Size = new System.Drawing.Size(95, 21);
            this.rbsm.TabIndex = 11;
            this.rbsm.TabStop = true;
            this.rbsm.Text = "扫码支付(F4)";
            this.rbsm.UseVisualStyleBackColor = true;
            // 
            // rbsk
            // 
            this.rbsk.AutoSize = true;
            this.rbsk.Location = new System.Drawing.Point(353, 155);
            this.rbsk.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rbsk.Name = "rbsk";
            this.rbsk.Size = new System.Drawing.Size(95, 21);
            this.rbsk.TabIndex = 12;
            this.rbsk.Text = "刷卡支付(F5)";
            this.rbsk.UseVisualStyleBackColor = true;
            this.rbsk.CheckedChanged += new System.EventHandler(this.rbsk_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(105, 192);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 17);
            this.label2.TabIndex = 13;
            this.label2.Text = "原交易日期(F6)：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_param3
            // 
            this.txt_param3.Location = new System.Drawing.Point(204, 189);
            this.txt_param3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_param3.MaxLength = 4;
            this.txt_param3.Name = "txt_param3";
            this.txt_param3.Size = new System.Drawing.Size(269, 23);
            this.txt_param3.TabIndex = 14;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(204, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(259, 24);
            this.label3.TabIndex = 15;
            this.label3.Text = "注意：填写000000代表最后一笔交易";
            // 
            // Km_UnionRetMemoBankFormFS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(545, 421);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txt_param3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.rbsk);
            this.Controls.Add(this.rbsm);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_cancle);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.lb_info1);
            this.Controls.Add(this.txt_param2);
            this.Controls.Add(this.txt_param1);
            this.Controls.Add(this.lb_param2);
            this.Controls.Add(this.lb_param1);
            this.Controls.Add(this.lb_title);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Km_UnionRetMemoBankFormFS";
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
