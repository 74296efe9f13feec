using System;
using System.Windows.Forms;
using System.IO;

namespace talmenex
{

    public class Km_UnionPayMsgInfo : Km_UnionBaseForm
    {

        private string[] parm;
        private string[] defvalue;
        private string Inifile;
        public Km_UnionPayParm _auo_param;
        System.ComponentModel.IContainer components;
        public string ReTurn = "";
        private Label label1;
        private Button button1;
        private Label lbparm0;
        private Label lbparm1;
        private Label lbparm2;
        private Label lbparm3;
        private Label lbparm4;
        private TextBox tbparm0;
        private TextBox tbparm1;
        private TextBox tbparm2;
        private TextBox tbparm3;
        private TextBox tbparm4;
        private Label lbparm5;
        private TextBox tbparm5;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Button button2;
        private Label lbparm6;
        private TextBox tbparm6;
        private Label label10;
        private Label lbparm7;
        private TextBox tbparm7;
        private Label label11;
        private CheckBox cbx_Proxy;
        private Label lbparm8;
        private TextBox tbparm8;
        private Label label12;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="inifile">ini配置文件</param>
        /// <param name="parm1">中文参数名称</param>
        /// <param name="parm2">ini配置项名称</param>
        /// <param name="memo">备注内容</param>
        public Km_UnionPayMsgInfo(Km_UnionPayParm auo_param, string inifile, string[] parm1, string[] parm2, string memo = "")
        {
            InitializeComponent();
            SetForeform(Handle);
            Activate();
            _auo_param = auo_param;
            parm = parm2;

            Inifile = inifile;
            openinit(parm1, memo);
        }

        /// <summary>
        /// 打开初始化设置
        /// </summary>
        /// <param name="parm1"></param>
        /// <param name="memo"></param>
        private void openinit(string[] parm1, string memo)
        {

            int c1 = parm1.Length;
            lbparm0.Visible = false;
            tbparm0.Visible = false;
            lbparm1.Visible = false;
            tbparm1.Visible = false;
            lbparm2.Visible = false;
            tbparm2.Visible = false;
            lbparm3.Visible = false;
            tbparm3.Visible = false;
            lbparm4.Visible = false;
            tbparm4.Visible = false;
            lbparm5.Visible = false;
            tbparm5.Visible = false;
            lbparm6.Visible = false;
            tbparm6.Visible = false;
            lbparm7.Visible = false;
            tbparm7.Visible = false;
            lbparm8.Visible = false;
            tbparm8.Visible = false;

            label2.Text = memo;
            label3.Visible = false;
            label4.Visible = false;
            label5.Visible = false;
            label6.Visible = false;
            label7.Visible = false;
            label8.Visible = false;
            label10.Visible = false;
            label11.Visible = false;
            label12.Visible = false;


            cbx_Proxy.Visible = false;
            cbx_Proxy.Checked = false;

            Km_IniFile autu_ini = new Km_IniFile(Inifile);
            if (_auo_param.CardType == "JLZF")
            {
                defvalue = new string[] { 
                    "https://qrcode.jlpay.com", "YOUR_MERCHANT_ID"
                  , ""
                  , ""
                  , "YOUR_PRIVATE_KEY" };
                tbparm4.UseSystemPasswordChar = true;
            }

            if (_auo_param.CardType == "YSDS")
            {
                defvalue = new string[] { "https://epos.ahrcu.com:3443", "", "", "", "" };
            }

            if (_auo_param.CardType == "JHS" && _auo_param.RetType != "退货")
            {
                cbx_Proxy.Visible = true;
            }

            if (_auo_param.CardType == "YSYF")
            {
                defvalue = new string[] { "https://mobl-test.chinaums.com/yd-19904", "", "", "", "" };
            }
            for (var i = 0; i < c1; i++)
            {
                if (i == 0 && !string.IsNullOrWhiteSpace(parm1[0]))
                {
                    lbparm0.Visible = true;
                    lbparm0.Text = parm1[0].ToString() + ":";
                    tbparm0.Visible = true;
                    if (autu_ini.ReadString("UNIONPAY", parm[i], "") == "" && defvalue != null)
                    {
                        tbparm0.Text = defvalue[i];
                    }
                    else
                    {
                        tbparm0.Text = autu_ini.ReadString("UNIONPAY", parm[i], "");

                    }

                }
                if (i == 1 && !string.IsNullOrWhiteSpace(parm1[1]))
                {
                    lbparm1.Visible = true;
                    lbparm1.Text = parm1[i].ToString() + ":";
                    tbparm1.Visible = true;
                    if (autu_ini.ReadString("UNIONPAY", parm[i], "") == "" && defvalue != null)
                    {
                        tbparm1.Text = defvalue[i];
                    }
                    else
                    {
                        tbparm1.Text = autu_ini.ReadString("UNIONPAY", parm[i], "");

                    }

                }
                if (i == 2 && !string.IsNullOrWhiteSpace(parm1[2]))
                {
                    lbparm2.Visible = true;
                    lbparm2.Text = parm1[i].ToString() + ":";
                    tbparm2.Visible = true;
                    if (autu_ini.ReadString("UNIONPAY", parm[i], "") == "" && defvalue != null)
                    {
                        tbparm2.Text = defvalue[i];
                    }
                    else
                    {
                        tbparm2.Text = autu_ini.ReadString("UNIONPAY", parm[i], "");

                    }
                }
                if (i == 3 && !string.IsNullOrWhiteSpace(parm1[3]))
                {
                    lbparm3.Visible = true;
                    lbparm3.Text = parm1[i].ToString() + ":";
                    tbparm3.Visible = true;
                    if (autu_ini.ReadString("UNIONPAY", parm[i], "") == "" && defvalue != null)
                    {
                        tbparm3.Text = defvalue[i];
                    }
                    else
                    {
                        tbparm3.Text = autu_ini.ReadString("UNIONPAY", parm[i], "");

                    }
                }
                if (i == 4 && !string.IsNullOrWhiteSpace(parm1[4]))
                {
                    lbparm4.Visible = true;
                    lbparm4.Text = parm1[i].ToString() + ":";
                    tbparm4.Visible = true;
                    if (autu_ini.ReadString("UNIONPAY", parm[i], "") == "" && defvalue != null)
                    {
                        tbparm4.Text = defvalue[i];
                    }
                    else
                    {
                        tbparm4.Text = autu_ini.ReadString("UNIONPAY", parm[i], "");

                    }
                }
                if (i == 5 && !string.IsNullOrWhiteSpace(parm1[5]))
                {
                    lbparm5.Visible = true;
                    lbparm5.Text = parm1[i].ToString() + ":";
                    tbparm5.Visible = true;
                    if (autu_ini.ReadString("UNIONPAY", parm[i], "") == "" && defvalue != null)
                    {
                        tbparm5.Text = defvalue[i];
                    }
                    else
                    {
                        tbparm5.Text = autu_ini.ReadString("UNIONPAY", parm[i], "");

                    }
                }
                if (i == 6 && !string.IsNullOrWhiteSpace(parm1[6]))
                {
                    lbparm6.Visible = true;
                    lbparm6.Text = parm1[i].ToString() + ":";
                    tbparm6.Visible = true;
                    if (autu_ini.ReadString("UNIONPAY", parm[i], "") == "" && defvalue != null)
                    {
                        tbparm6.Text = defvalue[i];
                    }
                    else
                    {
                        tbparm6.Text = autu_ini.ReadString("UNIONPAY", parm[i], "");

                    }
                }
                if (i == 7 && !string.IsNullOrWhiteSpace(parm1[7]))
                {
                    lbparm7.Visible = true;
                    lbparm7.Text = parm1[i].ToString() + ":";
                    tbparm7.Visible = true;
                    if (autu_ini.ReadString("UNIONPAY", parm[i], "") == "" && defvalue != null)
                    {
                        tbparm7.Text = defvalue[i];
                    }
                    else
                    {
                        tbparm7.Text = autu_ini.ReadString("UNIONPAY", parm[i], "");

                    }
                }
                if (i == 8 && !string.IsNullOrWhiteSpace(parm1[8]))
                {
                    lbparm8.Visible = true;
                    lbparm8.Text = parm1[i].ToString() + ":";
                    tbparm8.Visible = true;
                    if (autu_ini.ReadString("UNIONPAY", parm[i], "") == "" && defvalue != null)
                    {
                        tbparm8.Text = defvalue[i];
                    }
                    else
                    {
                        tbparm8.Text = autu_ini.ReadString("UNIONPAY", parm[i], "");

                    }
                }

            }

            if (autu_ini.ReadString("UNIONPAY", "cbx_Proxy", "") == "true")
            {
                cbx_Proxy.Checked = true;
                lbparm5.Visible = true;
                tbparm5.Visible = true;
                lbparm6.Visible = true;
                tbparm6.Visible = true;
                lbparm5.Text = "服务器代理IP:";
                lbparm6.Text = "服务器代理端口:";
                tbparm5.Text = autu_ini.ReadString("UNIONPAY", "ProxyIP", "");
                tbparm6.Text = autu_ini.ReadString("UNIONPAY", "ProxyPort", "");

            }
        }



        /// <summary>
        /// 窗体显示完成后事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Km_UnionPayMsgInfo_Shown(object sender, EventArgs e)
        {
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);

            if (tbparm0.Visible)
            {
                tbparm0.Focus();
            }

        }

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            FunOk();
        }

        public override void FunOk()
        {
            if (!File.Exists(Inifile))
                File.Create(Inifile).Close();

            Km_IniFile _inift = new Km_IniFile(Inifile);



            int c = parm.Length;

            if (cbx_Proxy.Visible && cbx_Proxy.Checked)
            {
                _inift.IniWriteValue("UNIONPAY", "cbx_Proxy", "true");
            }


            else if (cbx_Proxy.Visible || _auo_param.CardType != "JHS")
            {
                _inift.IniWriteValue("UNIONPAY", "cbx_Proxy", "false");
            }

            if (c > 0)
            {
                if (tbparm0.Visible && tbparm0.Text.Trim() != "")
                {
                    label3.Visible = false;
                    _inift.IniWriteValue("UNIONPAY", parm[0], tbparm0.Text.Trim());
                }
                else
                {
                    label3.Visible = true;

                    return;
                }
            }
            if (c > 1)
            {
                if (tbparm1.Visible && tbparm1.Text.Trim() != "")
                {
                    label4.Visible = false;
                    _inift.IniWriteValue("UNIONPAY", parm[1], tbparm1.Text.Trim());
                }
                else
                {
                    label4.Visible = true;

                    return;
                }
            }
            if (c > 2)
            {
                if (tbparm2.Visible && tbparm2.Text.Trim() != "")
                {
                    label5.Visible = false;
                    _inift.IniWriteValue("UNIONPAY", parm[2], tbparm2.Text.Trim());
                }
                else
                {
                    label5.Visible = true;

                    return;
                }
            }
            if (c > 3)
            {
                if (tbparm3.Visible && tbparm3.Text.Trim() != "")
                {
                    label6.Visible = false;
                    _inift.IniWriteValue("UNIONPAY", parm[3], tbparm3.Text.Trim());
                }
                else
                {
                    label6.Visible = true;

                    return;
                }
            }
            if (c > 4)
            {
                if (tbparm4.Visible && tbparm4.Text.Trim() != "")
                {
                    label7.Visible = false;
                    _inift.IniWriteValue("UNIONPAY", parm[4], tbparm4.Text.Trim());
                }
                else
                {
                    label7.Visible = true;

                    return;
                }
            }
            if (c > 5)
            {
                if (tbparm5.Visible && tbparm5.Text.Trim() != "")
                {
                    label8.Visible = false;
                    _inift.IniWriteValue("UNIONPAY", parm[5], tbparm5.Text.Trim());
                }
                else
                {
                    label8.Visible = true;

                    return;
                }
            }
            else
            {
                if (_auo_param.CardType == "JHS" && cbx_Proxy.Checked)
                {
                    _inift.IniWriteValue("UNIONPAY", "ProxyIP", tbparm5.Text.Trim());
                }
            }
            if (c > 6)
            {
                if (tbparm6.Visible && tbparm6.Text.Trim() != "")
                {
                    label10.Visible = false;
                    _inift.IniWriteValue("UNIONPAY", parm[6], tbparm6.Text.Trim());
                }
                else
                {
                    label10.Visible = true;

                    return;
                }
            }
            else
            {
                if (_auo_param.CardType == "JHS" && cbx_Proxy.Checked)
                {
                    _inift.IniWriteValue("UNIONPAY", "ProxyPort", tbparm6.Text.Trim());
                }
            }
            if (c > 7)
            {
                if (tbparm7.Visible && tbparm7.Text.Trim() != "")
                {
                    label11.Visible = false;
                    _inift.IniWriteValue("UNIONPAY", parm[7], tbparm7.Text.Trim());
                }
                else
                {
                    label11.Visible = true;

                    return;
                }
            }

            if (c > 8)
            {
                if (tbparm8.Visible && tbparm8.Text.Trim() != "")
                {
                    label12.Visible = false;
                    _inift.IniWriteValue("UNIONPAY", parm[8], tbparm8.Text.Trim());
                }
                else
                {
                    label12.Visible = true;

                    return;
                }
            }
            ReTurn = "参数保存成功，请继续交易！";
            base.FunOk();
        }
        public override void FunCan()
        {
            ReTurn = "取消参数配置，无法完成正常交易！";
            base.FunCan();
        }

        /// <summary>
        /// 键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Km_UnionPayMsgInfo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                FunOk();
            }

            if (e.KeyCode == Keys.Escape)
            {
                FunCan();
            }
        }

        private void cbx_Proxy_CheckedChanged(object sender, EventArgs e)
        {
            if (_auo_param.CardType == "JHS" && cbx_Proxy.Checked)
            {
                lbparm5.Visible = true;
                tbparm5.Visible = true;
                lbparm6.Visible = true;
                tbparm6.Visible = true;
                lbparm5.Text = "服务器代理IP:";
                lbparm6.Text = "服务器代理端口:";
            }
            else
            {
                lbparm5.Visible = false;
                tbparm5.Visible = false;
                lbparm6.Visible = false;
                tbparm6.Visible = false;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            FunCan();
        }

        #region Windows 窗体设计器生成的代码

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
            this.label1 = new System.Windows.Forms.Label();
            this.lbparm0 = new System.Windows.Forms.Label();
            this.lbparm1 = new System.Windows.Forms.Label();
            this.lbparm2 = new System.Windows.Forms.Label();
            this.lbparm3 = new System.Windows.Forms.Label();
            this.lbparm4 = new System.Windows.Forms.Label();
            this.lbparm5 = new System.Windows.Forms.Label();
            this.tbparm0 = new System.Windows.Forms.TextBox();
            this.tbparm1 = new System.Windows.Forms.TextBox();
            this.tbparm2 = new System.Windows.Forms.TextBox();
            this.tbparm3 = new System.Windows.Forms.TextBox();
            this.tbparm4 = new System.Windows.Forms.TextBox();
            this.tbparm5 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.lbparm6 = new System.Windows.Forms.Label();
            this.tbparm6 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.lbparm7 = new System.Windows.Forms.Label();
            this.tbparm7 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cbx_Proxy = new System.Windows.Forms.CheckBox();
            this.lbparm8 = new System.Windows.Forms.Label();
            this.tbparm8 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(59, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(341, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "需要配置如下参数（咨询银联方提供）： ";
            // 
            // lbparm0
            // 
            this.lbparm0.AutoSize = true;
            this.lbparm0.Location = new System.Drawing.Point(31, 69);
            this.lbparm0.Name = "lbparm0";
            this.lbparm0.Size = new System.Drawing.Size(35, 12);
            this.lbparm0.TabIndex = 2;
            this.lbparm0.Text = "url：";
            this.lbparm0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbparm1
            // 
            this.lbparm1.AutoSize = true;
            this.lbparm1.Location = new System.Drawing.Point(31, 101);
            this.lbparm1.Name = "lbparm1";
            this.lbparm1.Size = new System.Drawing.Size(41, 12);
            this.lbparm1.TabIndex = 3;
            this.lbparm1.Text = "密钥：";
            this.lbparm1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbparm2
            // 
            this.lbparm2.AutoSize = true;
            this.lbparm2.Location = new System.Drawing.Point(31, 132);
            this.lbparm2.Name = "lbparm2";
            this.lbparm2.Size = new System.Drawing.Size(53, 12);
            this.lbparm2.TabIndex = 4;
            this.lbparm2.Text = "商户号：";
            this.lbparm2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbparm3
            // 
            this.lbparm3.AutoSize = true;
            this.lbparm3.Location = new System.Drawing.Point(31, 163);
            this.lbparm3.Name = "lbparm3";
            this.lbparm3.Size = new System.Drawing.Size(53, 12);
            this.lbparm3.TabIndex = 5;
            this.lbparm3.Text = "终端号：";
            this.lbparm3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbparm4
            // 
            this.lbparm4.AutoSize = true;
            this.lbparm4.Location = new System.Drawing.Point(31, 193);
            this.lbparm4.Name = "lbparm4";
            this.lbparm4.Size = new System.Drawing.Size(41, 12);
            this.lbparm4.TabIndex = 6;
            this.lbparm4.Text = "label6";
            this.lbparm4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbparm5
            // 
            this.lbparm5.AutoSize = true;
            this.lbparm5.Location = new System.Drawing.Point(31, 225);
            this.lbparm5.Name = "lbparm5";
            this.lbparm5.Size = new System.Drawing.Size(41, 12);
            this.lbparm5.TabIndex = 13;
            this.lbparm5.Text = "label6";
            this.lbparm5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbparm0
            // 
            this.tbparm0.Location = new System.Drawing.Point(131, 66);
            this.tbparm0.Name = "tbparm0";
            this.tbparm0.Size = new System.Drawing.Size(291, 21);
            this.tbparm0.TabIndex = 7;
            // 
            // tbparm1
            // 
            this.tbparm1.Location = new System.Drawing.Point(131, 97);
            this.tbparm1.Name = "tbparm1";
            this.tbparm1.Size = new System.Drawing.Size(291, 21);
            this.tbparm1.TabIndex = 8;
            // 
            // tbparm2
            // 
            this.tbparm2.Location = new System.Drawing.Point(131, 128);
            this.tbparm2.Name = "tbparm2";
            this.tbparm2.Size = new System.Drawing.Size(291, 21);
            this.tbparm2.TabIndex = 9;
            // 
            // tbparm3
            // 
            this.tbparm3.Location = new System.Drawing.Point(131, 159);
            this.tbparm3.Name = "tbparm3";
            this.tbparm3.Size = new System.Drawing.Size(291, 21);
            this.tbparm3.TabIndex = 10;
            // 
            // tbparm4
            // 
            this.tbparm4.Location = new System.Drawing.Point(131, 190);
            this.tbparm4.Name = "tbparm4";
            this.tbparm4.Size = new System.Drawing.Size(291, 21);
            this.tbparm4.TabIndex = 11;
            // 
            // tbparm5
            // 
            this.tbparm5.Location = new System.Drawing.Point(131, 221);
            this.tbparm5.Name = "tbparm5";
            this.tbparm5.Size = new System.Drawing.Size(291, 21);
            this.tbparm5.TabIndex = 14;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(105, 360);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(110, 39);
            this.button1.TabIndex = 1;
            this.button1.Text = "保存(Enter)";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(60, 261);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(430, 46);
            this.label2.TabIndex = 15;
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Blue;
            this.label3.Location = new System.Drawing.Point(430, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 16;
            this.label3.Text = "不能为空！";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Blue;
            this.label4.Location = new System.Drawing.Point(430, 102);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 17;
            this.label4.Text = "不能为空！";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Blue;
            this.label5.Location = new System.Drawing.Point(430, 132);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 18;
            this.label5.Text = "不能为空！";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Blue;
            this.label6.Location = new System.Drawing.Point(430, 163);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 19;
            this.label6.Text = "不能为空！";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Blue;
            this.label7.Location = new System.Drawing.Point(430, 193);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 20;
            this.label7.Text = "不能为空！";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.Blue;
            this.label8.Location = new System.Drawing.Point(430, 223);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 21;
            this.label8.Text = "不能为空！";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(262, 360);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(117, 39);
            this.button2.TabIndex = 22;
            this.button2.Text = "取消(ESC)";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // lbparm6
            // 
            this.lbparm6.AutoSize = true;
            this.lbparm6.Location = new System.Drawing.Point(31, 256);
            this.lbparm6.Name = "lbparm6";
            this.lbparm6.Size = new System.Drawing.Size(41, 12);
            this.lbparm6.TabIndex = 23;
            this.lbparm6.Text = "label9";
            this.lbparm6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbparm6
            // 
            this.tbparm6.Location = new System.Drawing.Point(131, 252);
            this.tbparm6.Name = "tbparm6";
            this.tbparm6.Size = new System.Drawing.Size(291, 21);
            this.tbparm6.TabIndex = 24;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ForeColor = System.Drawing.Color.Blue;
            this.label10.Location = new System.Drawing.Point(430, 256);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 12);
            this.label10.TabIndex = 25;
            this.label10.Text = "不能为空！";
            // 
            // lbparm7
            // 
            this.lbparm7.AutoSize = true;
            this.lbparm7.Location = new System.Drawing.Point(33, 287);
            this.lbparm7.Name = "lbparm7";
            this.lbparm7.Size = new System.Drawing.Size(41, 12);
            this.lbparm7.TabIndex = 26;
            this.lbparm7.Text = "label9";
            // 
            // tbparm7
            // 
            this.tbparm7.Location = new System.Drawing.Point(131, 287);
            this.tbparm7.Name = "tbparm7";
            this.tbparm7.Size = new System.Drawing.Size(291, 21);
            this.tbparm7.TabIndex = 27;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ForeColor = System.Drawing.Color.Blue;
            this.label11.Location = new System.Drawing.Point(432, 288);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 28;
            this.label11.Text = "不能为空！";
            // 
            // cbx_Proxy
            // 
            this.cbx_Proxy.AutoSize = true;
            this.cbx_Proxy.Location = new System.Drawing.Point(209, 195);
            this.cbx_Proxy.Name = "cbx_Proxy";
            this.cbx_Proxy.Size = new System.Drawing.Size(72, 16);
            this.cbx_Proxy.TabIndex = 29;
            this.cbx_Proxy.Text = "启用代理";
            this.cbx_Proxy.UseVisualStyleBackColor = true;
            this.cbx_Proxy.CheckedChanged += new System.EventHandler(this.cbx_Proxy_CheckedChanged);
            // 
            // lbparm8
            // 
            this.lbparm8.AutoSize = true;
            this.lbparm8.Location = new System.Drawing.Point(33, 323);
            this.lbparm8.Name = "lbparm8";
            this.lbparm8.Size = new System.Drawing.Size(41, 12);
            this.lbparm8.TabIndex = 30;
            this.lbparm8.Text = "label9";
            // 
            // tbparm8
            // 
            this.tbparm8.Location = new System.Drawing.Point(131, 319);
            this.tbparm8.Name = "tbparm8";
            this.tbparm8.Size = new System.Drawing.Size(291, 21);
            this.tbparm8.TabIndex = 31;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ForeColor = System.Drawing.Color.Blue;
            this.label12.Location = new System.Drawing.Point(432, 323);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 32;
            this.label12.Text = "不能为空！";
            // 
            // Km_UnionPayMsgInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(521, 425);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.tbparm8);
            this.Controls.Add(this.lbparm8);
            this.Controls.Add(this.cbx_Proxy);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.tbparm7);
            this.Controls.Add(this.lbparm7);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tbparm6);
            this.Controls.Add(this.lbparm6);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbparm5);
            this.Controls.Add(this.lbparm5);
            this.Controls.Add(this.tbparm4);
            this.Controls.Add(this.tbparm3);
            this.Controls.Add(this.tbparm2);
            this.Controls.Add(this.tbparm1);
            this.Controls.Add(this.tbparm0);
            this.Controls.Add(this.lbparm4);
            this.Controls.Add(this.lbparm3);
            this.Controls.Add(this.lbparm2);
            this.Controls.Add(this.lbparm1);
            this.Controls.Add(this.lbparm0);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Name = "Km_UnionPayMsgInfo";
            this.Text = "银联接口参数配置";
            this.Shown += new System.EventHandler(this.Km_UnionPayMsgInfo_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Km_UnionPayMsgInfo_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
