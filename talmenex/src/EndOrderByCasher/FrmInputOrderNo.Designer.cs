using System.Windows.Forms;

namespace talmenex.EndOrderByCasher
{
    partial class FrmInputOrderNo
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            btnhelp = new Label();
            txt_info = new TextBox();
            key0 = new Label();
            key3 = new Label();
            key2 = new Label();
            key1 = new Label();
            keyclear = new Label();
            key6 = new Label();
            key5 = new Label();
            key4 = new Label();
            keyback = new Label();
            key9 = new Label();
            key8 = new Label();
            key7 = new Label();
            label13 = new Label();
            label12 = new Label();
            label11 = new Label();
            label10 = new Label();
            label9 = new Label();
            label8 = new Label();
            label7 = new Label();
            label6 = new Label();
            label5 = new Label();
            label4 = new Label();
            label3 = new Label();
            panel1 = new Panel();
            panel4 = new Panel();
            panel2 = new Panel();
            txtTip = new Label();
            btnEsc = new Label();
            btnOK = new Label();
            panel3 = new Panel();
            lb_title = new Label();
            panel1.SuspendLayout();
            panel4.SuspendLayout();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            // 
            // btnhelp
            // 
            btnhelp.BackColor = System.Drawing.Color.Transparent;
            btnhelp.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Underline);
            btnhelp.ForeColor = System.Drawing.Color.FromArgb(143, 194, 241);
            btnhelp.Location = new System.Drawing.Point(171, 84);
            btnhelp.Name = "btnhelp";
            btnhelp.Size = new System.Drawing.Size(152, 23);
            btnhelp.TabIndex = 12;
            btnhelp.Click += btnhelp_Click;
            // 
            // txt_info
            // 
            txt_info.BackColor = System.Drawing.Color.WhiteSmoke;
            txt_info.BorderStyle = BorderStyle.None;
            txt_info.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            txt_info.ForeColor = System.Drawing.Color.FromArgb(26, 146, 253);
            txt_info.Location = new System.Drawing.Point(175, 23);
            txt_info.Margin = new Padding(3, 4, 3, 4);
            txt_info.Name = "txt_info";
            txt_info.Size = new System.Drawing.Size(389, 43);
            txt_info.TabIndex = 0;
            // 
            // key0
            // 
            key0.Image = Properties.Resources._0;
            key0.Location = new System.Drawing.Point(414, 262);
            key0.Name = "key0";
            key0.Size = new System.Drawing.Size(65, 61);
            key0.TabIndex = 11;
            key0.Tag = "0";
            key0.Click += lab_Click;
            // 
            // key3
            // 
            key3.Image = Properties.Resources._3;
            key3.Location = new System.Drawing.Point(343, 262);
            key3.Name = "key3";
            key3.Size = new System.Drawing.Size(65, 61);
            key3.TabIndex = 10;
            key3.Tag = "3";
            key3.Click += lab_Click;
            // 
            // key2
            // 
            key2.Image = Properties.Resources._2;
            key2.Location = new System.Drawing.Point(272, 262);
            key2.Name = "key2";
            key2.Size = new System.Drawing.Size(65, 61);
            key2.TabIndex = 9;
            key2.Tag = "2";
            key2.Click += lab_Click;
            // 
            // key1
            // 
            key1.Image = Properties.Resources._1;
            key1.Location = new System.Drawing.Point(201, 262);
            key1.Name = "key1";
            key1.Size = new System.Drawing.Size(65, 61);
            key1.TabIndex = 8;
            key1.Tag = "1";
            key1.Click += lab_Click;
            // 
            // keyclear
            // 
            keyclear.Image = Properties.Resources.clear;
            keyclear.Location = new System.Drawing.Point(414, 190);
            keyclear.Name = "keyclear";
            keyclear.Size = new System.Drawing.Size(65, 61);
            keyclear.TabIndex = 7;
            keyclear.Click += labclear_Click;
            // 
            // key6
            // 
            key6.Image = Properties.Resources._6;
            key6.Location = new System.Drawing.Point(343, 190);
            key6.Name = "key6";
            key6.Size = new System.Drawing.Size(65, 61);
            key6.TabIndex = 6;
            key6.Tag = "6";
            key6.Click += lab_Click;
            // 
            // key5
            // 
            key5.Image = Properties.Resources._5;
            key5.Location = new System.Drawing.Point(272, 190);
            key5.Name = "key5";
            key5.Size = new System.Drawing.Size(65, 61);
            key5.TabIndex = 5;
            key5.Tag = "5";
            key5.Click += lab_Click;
            // 
            // key4
            // 
            key4.Image = Properties.Resources._4;
            key4.Location = new System.Drawing.Point(201, 190);
            key4.Name = "key4";
            key4.Size = new System.Drawing.Size(65, 61);
            key4.TabIndex = 4;
            key4.Tag = "4";
            key4.Click += lab_Click;
            // 
            // keyback
            // 
            keyback.Image = Properties.Resources.back;
            keyback.Location = new System.Drawing.Point(414, 118);
            keyback.Name = "keyback";
            keyback.Size = new System.Drawing.Size(65, 61);
            keyback.TabIndex = 3;
            keyback.Tag = "backspace";
            keyback.Click += lab_Click;
            // 
            // key9
            // 
            key9.Image = Properties.Resources._9;
            key9.Location = new System.Drawing.Point(343, 118);
            key9.Name = "key9";
            key9.Size = new System.Drawing.Size(65, 61);
            key9.TabIndex = 2;
            key9.Tag = "9";
            key9.Click += lab_Click;
            // 
            // key8
            // 
            key8.Image = Properties.Resources._8;
            key8.Location = new System.Drawing.Point(272, 118);
            key8.Name = "key8";
            key8.Size = new System.Drawing.Size(65, 61);
            key8.TabIndex = 1;
            key8.Tag = "8";
            key8.Click += lab_Click;
            // 
            // key7
            // 
            key7.Image = Properties.Resources._7;
            key7.Location = new System.Drawing.Point(201, 118);
            key7.Name = "key7";
            key7.Size = new System.Drawing.Size(65, 61);
            key7.TabIndex = 0;
            key7.Tag = "7";
            key7.Click += lab_Click;
            // 
            // label13
            // 
            label13.Image = Properties.Resources._7;
            label13.Location = new System.Drawing.Point(343, 263);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(65, 61);
            label13.TabIndex = 10;
            // 
            // label12
            // 
            label12.Image = Properties.Resources._7;
            label12.Location = new System.Drawing.Point(272, 263);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(65, 61);
            label12.TabIndex = 9;
            // 
            // label11
            // 
            label11.Image = Properties.Resources._7;
            label11.Location = new System.Drawing.Point(201, 263);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(65, 61);
            label11.TabIndex = 8;
            // 
            // label10
            // 
            label10.Image = Properties.Resources._7;
            label10.Location = new System.Drawing.Point(414, 190);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(65, 61);
            label10.TabIndex = 7;
            // 
            // label9
            // 
            label9.Image = Properties.Resources._7;
            label9.Location = new System.Drawing.Point(343, 190);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(65, 61);
            label9.TabIndex = 6;
            // 
            // label8
            // 
            label8.Image = Properties.Resources._7;
            label8.Location = new System.Drawing.Point(272, 190);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(65, 61);
            label8.TabIndex = 5;
            // 
            // label7
            // 
            label7.Image = Properties.Resources._7;
            label7.Location = new System.Drawing.Point(201, 190);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(65, 61);
            label7.TabIndex = 4;
            // 
            // label6
            // 
            label6.Image = Properties.Resources._7;
            label6.Location = new System.Drawing.Point(414, 118);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(65, 61);
            label6.TabIndex = 3;
            // 
            // label5
            // 
            label5.Image = Properties.Resources._7;
            label5.Location = new System.Drawing.Point(343, 118);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(65, 61);
            label5.TabIndex = 2;
            // 
            // label4
            // 
            label4.Image = Properties.Resources._7;
            label4.Location = new System.Drawing.Point(272, 118);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(65, 61);
            label4.TabIndex = 1;
            // 
            // label3
            // 
            label3.Image = Properties.Resources._7;
            label3.Location = new System.Drawing.Point(201, 118);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(65, 61);
            label3.TabIndex = 0;
            // 
            // panel1
            // 
            panel1.BackgroundImage = Properties.Resources.billno_background;
            panel1.Controls.Add(panel4);
            panel1.Controls.Add(label13);
            panel1.Controls.Add(label12);
            panel1.Controls.Add(label11);
            panel1.Controls.Add(label10);
            panel1.Controls.Add(label9);
            panel1.Controls.Add(label8);
            panel1.Controls.Add(label7);
            panel1.Controls.Add(label6);
            panel1.Controls.Add(label5);
            panel1.Controls.Add(label4);
            panel1.Controls.Add(label3);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 71);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(649, 346);
            panel1.TabIndex = 0;
            // 
            // panel4
            // 
            panel4.BackgroundImage = Properties.Resources.billno_background;
            panel4.Controls.Add(btnhelp);
            panel4.Controls.Add(txt_info);
            panel4.Controls.Add(key0);
            panel4.Controls.Add(key3);
            panel4.Controls.Add(key2);
            panel4.Controls.Add(key1);
            panel4.Controls.Add(keyclear);
            panel4.Controls.Add(key6);
            panel4.Controls.Add(key5);
            panel4.Controls.Add(key4);
            panel4.Controls.Add(keyback);
            panel4.Controls.Add(key9);
            panel4.Controls.Add(key8);
            panel4.Controls.Add(key7);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new System.Drawing.Point(0, 0);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(649, 346);
            panel4.TabIndex = 11;
            // 
            // panel2
            // 
            panel2.Controls.Add(txtTip);
            panel2.Controls.Add(btnEsc);
            panel2.Controls.Add(btnOK);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new System.Drawing.Point(0, 417);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(649, 139);
            panel2.TabIndex = 1;
            // 
            // txtTip
            // 
            txtTip.AutoSize = true;
            txtTip.Font = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            txtTip.ForeColor = System.Drawing.Color.FromArgb(180, 180, 180);
            txtTip.Location = new System.Drawing.Point(26, 15);
            txtTip.Name = "txtTip";
            txtTip.Size = new System.Drawing.Size(0, 28);
            txtTip.TabIndex = 2;
            // 
            // btnEsc
            // 
            btnEsc.BackColor = System.Drawing.Color.Transparent;
            btnEsc.Image = Properties.Resources._return;
            btnEsc.Location = new System.Drawing.Point(368, 54);
            btnEsc.Name = "btnEsc";
            btnEsc.Size = new System.Drawing.Size(246, 73);
            btnEsc.TabIndex = 1;
            btnEsc.Click += btnEsc_Click;
            // 
            // btnOK
            // 
            btnOK.BackColor = System.Drawing.Color.Transparent;
            btnOK.Image = Properties.Resources.confirm;
            btnOK.Location = new System.Drawing.Point(40, 54);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(246, 73);
            btnOK.TabIndex = 0;
            btnOK.Click += btnOK_Click;
            // 
            // panel3
            // 
            panel3.Controls.Add(lb_title);
            panel3.Dock = DockStyle.Top;
            panel3.Location = new System.Drawing.Point(0, 0);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(649, 71);
            panel3.TabIndex = 2;
            panel3.MouseDown += FrmInputOrderNo_MouseDown;
            panel3.MouseMove += FrmInputOrderNo_MouseMove;
            // 
            // lb_title
            // 
            lb_title.AutoSize = true;
            lb_title.Font = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            lb_title.ForeColor = System.Drawing.Color.FromArgb(180, 180, 180);
            lb_title.Location = new System.Drawing.Point(26, 22);
            lb_title.Name = "lb_title";
            lb_title.Size = new System.Drawing.Size(285, 28);
            lb_title.TabIndex = 0;
            lb_title.Text = "请输入顾客手机上的商户单号";
            // 
            // FrmInputOrderNo
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Properties.Resources.oval;
            ClientSize = new System.Drawing.Size(649, 556);
            Controls.Add(panel1);
            Controls.Add(panel3);
            Controls.Add(panel2);
            FormBorderStyle = FormBorderStyle.None;
            Name = "FrmInputOrderNo";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "输入商户订单号";
            panel1.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private Panel panel1;
        private Panel panel2;
        private Label btnEsc;
        private Label btnOK;
        private Panel panel3;
        private Label label3;
        private Label label6;
        private Label label5;
        private Label label4;
        private Label label7;
        private Panel panel4;
        private Label key0;
        private Label key3;
        private Label key2;
        private Label key1;
        private Label keyclear;
        private Label key6;
        private Label key5;
        private Label key4;
        private Label keyback;
        private Label key9;
        private Label key8;
        private Label key7;
        private Label label13;
        private Label label12;
        private Label label11;
        private Label label10;
        private Label label9;
        private Label label8;
        private Label lb_title;
        private TextBox txt_info;
        private Label txtTip;
        private Label btnhelp;
    }
}
