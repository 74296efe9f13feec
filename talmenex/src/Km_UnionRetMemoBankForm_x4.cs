/*
 * Asks for up to five parameters of an original transaction, with the fields described at run time
 * by a spec string. The two-argument constructor keeps the Km_UnionPayParm and calls Open_Init.
 * Open_Init sets the title from RetType and reads each '/'-separated "name_length" segment: it
 * labels a text box, caps its MaxLength and adds a note to lb_info, and it hides boxes whose
 * segment is empty. FunOk treats every box whose label is still visible as required, copies the
 * trimmed texts into OrgParam1 to OrgParam5 and sets Returns to "1". Cancelling leaves Returns
 * empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace talmenex
{
    public class Km_UnionRetMemoBankForm_x4 : Km_UnionBaseForm
    {

        /// <summary>
        /// Only RetType is read from this, to choose the title. It is null when the parameterless
        /// constructor is used, so Open_Init must not run on such a form.
        /// </summary>
        private Km_UnionPayParm _auo_parm;

        /// <summary>
        /// 输入参数1长度
        /// </summary>
        private int il_f2;
        /// <summary>
        /// 输入参数2长度
        /// </summary>
        private int il_f3;
        /// <summary>
        /// 输入参数3的长度
        /// </summary>
        private int il_f4;
        /// <summary>
        /// 输入参数4的长度
        /// </summary>
        private int il_f5;
        /// <summary>
        /// 输入参数5的长度
        /// </summary>
        private int il_f6;

        private IContainer components = null;
        private Label lb_title;
        private Label lb_param1;
        private Label lb_param2;
        private Label lb_param3;
        private TextBox txt_param1;
        private TextBox txt_param2;
        private TextBox txt_param3;
        private Label lb_info;
        private Button button_ok;
        private Button button_cancle;
        private TextBox txt_param4;
        private TextBox txt_param5;
        private Label lb_param4;
        private Label lb_param5;

        /// <summary>
        /// Designer path: no parameters are set, Open_Init is not called, and the controls keep
        /// their design-time labels.
        /// </summary>
        public Km_UnionRetMemoBankForm_x4()
        {
            InitializeComponent();
        }
        public Km_UnionRetMemoBankForm_x4(Km_UnionPayParm auo_param, string str_param)
        {
            InitializeComponent();

            SetForeform(this.Handle);
            this.Activate();
            _auo_parm = auo_param;
            // The int result of Open_Init is not used here. After a parse error the remaining
            // segments are skipped, so their boxes keep their designer labels and stay visible and
            // required.
            Open_Init(str_param);

        }
        public string Returns { get; set; }

        /// <summary>
        /// 传过来的输入参数
        /// </summary>
        public string OrgParam1 { get; set; }
        /// <summary>
        /// 传过来的输入参数
        /// </summary>
        public string OrgParam2 { get; set; }
        /// <summary>
        /// 传过来的输入参数
        /// </summary>
        public string OrgParam3 { get; set; }
        /// <summary>
        /// 传过来的输入参数
        /// </summary>
        public string OrgParam4 { get; set; }
        /// <summary>
        /// 传过来的输入参数
        /// </summary>
        public string OrgParam5 { get; set; }

        private void button_ok_Click(object sender, EventArgs e)
        {

            FunOk();
        }

        /// <summary>
        /// FunCan also clears Returns, so every path through FunCan ends with an empty Returns.
        /// </summary>
        private void button_cancle_Click(object sender, EventArgs e)
        {
            Returns = "";
            FunCan();
        }

        public override void FunCan()
        {
            Returns = "";
            base.FunCan();
        }

        public override void FunOk()
        {
            OrgParam1 = this.txt_param1.Text.Trim();
            OrgParam2 = this.txt_param2.Text.Trim();
            OrgParam3 = this.txt_param3.Text.Trim();
            OrgParam4 = this.txt_param4.Text.Trim();
            OrgParam5 = this.txt_param5.Text.Trim();

            // The checks run from box 1 to box 5 and stop at the first visible empty box, which
            // gets focus. FunOk then returns without setting Returns or calling base.FunOk, so the
            // dialog stays open. Open_Init never hides lb_param1, so box 1 is always required.
            if (this.lb_param1.Visible == true)
            {
                if (OrgParam1.Length <= 0)
                {
                    this.txt_param1.Focus();
                    return;
                }
            }
            if (this.lb_param2.Visible == true)
            {
                if (OrgParam2.Length <= 0)
                {
                    this.txt_param2.Focus();
                    return;
                }
            }
            if (this.lb_param3.Visible == true)
            {
                if (OrgParam3.Length <= 0)
                {
                    this.txt_param3.Focus();
                    return;
                }
            }
            if (this.lb_param4.Visible == true)
            {
                if (OrgParam4.Length <= 0)
                {
                    this.txt_param4.Focus();
                    return;
                }
            }
            if (this.lb_param5.Visible == true)
            {
                if (OrgParam5.Length <= 0)
                {
                    this.txt_param5.Focus();
                    return;
                }
            }
            Returns = "1";
            base.FunOk();
        }

        public int Open_Init(string str)
        {
            // Replaces the designer hint with the note header; each parsed field then appends its
            // name and length.
            this.lb_info.Text = "注意：\r";

            string ls_f2, ls_f3, ls_f4, ls_f5, ls_f6;
            // A RetType value not listed here leaves the designer title unchanged.
            switch (_auo_parm.RetType)
            {
                case "撤消交易":
                    this.lb_title.Text = "撤消交易";
                    break;

                case "退货":
                    this.lb_title.Text = "退货交易";
                    break;
                case "重打印":
                    this.lb_title.Text = "重打印";
                    break;
                case "查流水":
                    this.lb_title.Text = "查流水";
                    break;
                default:
                    break;
            }

            // Example: str "RefNo_12/TraceNo_6" gives ls_f2 "RefNo_12", so box 1 gets MaxLength 12
            // and the label "RefNo(F2):". Segments 3 to 5 come back empty and their boxes are
            // hidden.
            ls_f2 = Str_Xsubs(str, '/', 1);
            if (ls_f2.Trim() != "")
            {
                // The part after '_' must be an integer. When it is missing, Str_Xsubs returns ""
                // and int.Parse throws a FormatException, which is not caught here. Values of 0 or
                // less go to Deal_Error instead.
                il_f2 = int.Parse(Str_Xsubs(ls_f2, '_', 2));
                if (il_f2 < 1)
                {
                    return Deal_Error(ls_f2);
                }
                ls_f2 = Str_Xsubs(ls_f2, '_', 1);
                this.lb_param1.Text = ls_f2 + "(F2):";
                txt_param1.MaxLength = il_f2;
                this.lb_info.Text = this.lb_info.Text + ls_f2 + "，长度为：" + il_f2.ToString() + "位\r";
            }
            else
            {
                // The first segment is mandatory: when it is empty, including when str itself is
                // empty, it is reported as an error instead of hidden.
                return Deal_Error(ls_f2);
            }

            ls_f3 = Str_Xsubs(str, '/', 2);
            if (ls_f3.Trim() != "")
            {
                il_f3 = int.Parse(Str_Xsubs(ls_f3, '_', 2));
                if (il_f3 < 1)
                {
                    return Deal_Error(ls_f3);
                }
                ls_f3 = Str_Xsubs(ls_f3, '_', 1);
                this.lb_param2.Text = ls_f3 + "(F3):";
                txt_param2.MaxLength = il_f3;
                this.lb_info.Text = this.lb_info.Text + ls_f3 + "，长度为：" + il_f3.ToString() + "位\r";
            }
            else
            {
                // Hiding the label also matters for validation, because FunOk decides which boxes
                // are required from the labels' Visible flags.
                this.lb_param2.Visible = false;
                this.txt_param2.Visible = false;
                this.txt_param2.Enabled = false;
            }

            ls_f4 = Str_Xsubs(str, '/', 3);
            if (ls_f4.Trim() != "")
            {
                il_f4 = int.Parse(Str_Xsubs(ls_f4, '_', 2));
                if (il_f4 < 1)
                {
                    return Deal_Error(ls_f4);
                }
                ls_f4 = Str_Xsubs(ls_f4, '_', 1);
                this.lb_param3.Text = ls_f4 + "(F4):";
                txt_param3.MaxLength = il_f4;
                this.lb_info.Text = this.lb_info.Text + ls_f4 + "，长度为：" + il_f4.ToString() + "位";
            }
            else
            {
                this.lb_param3.Visible = false;
                this.txt_param3.Visible = false;
                this.txt_param3.Enabled = false;
            }

            // Segment n fills box n but gets the label suffix F(n+1), which matches the F2 to F6
            // keys in button_cancle_KeyDown.
            ls_f5 = Str_Xsubs(str, '/', 4);
            if (ls_f5.Trim() != "")
            {
                il_f5 = int.Parse(Str_Xsubs(ls_f5, '_', 2));
                if (il_f5 < 1)
                {
                    return Deal_Error(ls_f5);
                }
                ls_f5 = Str_Xsubs(ls_f5, '_', 1);
                this.lb_param4.Text = ls_f5 + "(F5):";
                txt_param4.MaxLength = il_f5;
                this.lb_info.Text = this.lb_info.Text + ls_f5 + "，长度为：" + il_f5.ToString() + "位";
            }
            else
            {
                this.lb_param4.Visible = false;
                this.txt_param4.Visible = false;
                this.txt_param4.Enabled = false;
            }

            ls_f6 = Str_Xsubs(str, '/', 5);
            if (ls_f6.Trim() != "")
            {
                il_f6 = int.Parse(Str_Xsubs(ls_f6, '_', 2));
                if (il_f6 < 1)
                {
                    return Deal_Error(ls_f6);
                }
                ls_f6 = Str_Xsubs(ls_f6, '_', 1);
                this.lb_param5.Text = ls_f6 + "(F6):";
                txt_param5.MaxLength = il_f6;
                this.lb_info.Text = this.lb_info.Text + ls_f6 + "，长度为：" + il_f6.ToString() + "位";
            }
            else
            {
                this.lb_param5.Visible = false;
                this.txt_param5.Visible = false;
                this.txt_param5.Enabled = false;
            }
            return 1;
        }

        /// <summary>
        /// Logs the offending segment under "UnionPay", shows a generic message box and returns -1
        /// for Open_Init to pass on. No control is hidden or reset.
        /// </summary>
        private int Deal_Error(string ls_error)
        {
            Km_Log.WriteLog("UnionPay", ls_error, null);
            MessageBox.Show("内部输入参数错误，请联系管理员！", "提示");
            return -1;
        }


        /// <summary>
        /// Returns the n-th piece (counting from 1) of s split on c, or "" when n is past the last
        /// piece. For example, ("A_3", '_', 2) gives "3" and ("A_3", '_', 3) gives "". n must be at
        /// least 1, since n = 0 would index -1 and throw.
        /// </summary>
        public string Str_Xsubs(string s, char c, int n)
        {
            string[] temp = s.Split(c);
            if (n > temp.Length)
            {
                return "";
            }
            return temp[n - 1].ToString();
        }

        /// <summary>
        /// F2 to F6 move focus to boxes 1 to 5, matching the label suffixes. This handler is
        /// attached only to the cancel button, so the keys work only while that button has focus,
        /// and a hidden, disabled box cannot take focus.
        /// </summary>
        private void button_cancle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                this.txt_param1.Focus();

            }
            if (e.KeyCode == Keys.F3)
            {
                this.txt_param2.Focus();

            }

            if (e.KeyCode == Keys.F4)
            {
                this.txt_param3.Focus();

            }
            if (e.KeyCode == Keys.F5)
            {
                this.txt_param4.Focus();

            }
            if (e.KeyCode == Keys.F6)
            {
                this.txt_param5.Focus();

            }
            return;

        }

        private void Km_UnionRetMemoBankForm_x4_Shown(object sender, EventArgs e)
        {
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);
        }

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
            this.lb_title = new Label();
            this.lb_param1 = new Label();
            this.lb_param2 = new Label();
            this.lb_param3 = new Label();
            this.txt_param1 = new TextBox();
            this.txt_param2 = new TextBox();
            this.txt_param3 = new TextBox();
            this.lb_info = new Label();
            this.button_ok = new Button();
            this.button_cancle = new Button();
            this.txt_param4 = new TextBox();
            this.txt_param5 = new TextBox();
            this.lb_param4 = new Label();
            this.lb_param5 = new Label();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.AutoSize = true;
            this.lb_title.Font = new Font("微软雅黑", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lb_title.Location = new Point(142, 16);
            this.lb_title.Name = "lb_title";
            this.lb_title.Size = new Size(138, 28);
            this.lb_title.TabIndex = 0;
            this.lb_title.Text = "结算退款交易";
            // 
            // lb_param1
            // 
            this.lb_param1.AutoSize = true;
            this.lb_param1.Location = new Point(45, 65);
            this.lb_param1.Name = "lb_param1";
            this.lb_param1.Size = new Size(125, 12);
            this.lb_param1.TabIndex = 1;
            this.lb_param1.Text = "原始交易参考号(F2)：";
            // 
            // lb_param2
            // 
            this.lb_param2.AutoSize = true;
            this.lb_param2.Location = new Point(44, 95);
            this.lb_param2.Name = "lb_param2";
            this.lb_param2.Size = new Size(125, 12);
            this.lb_param2.TabIndex = 2;
            this.lb_param2.Text = "原始交易流水号(F3)：";
            // 
            // lb_param3
            // 
            this.lb_param3.AutoSize = true;
            this.lb_param3.Location = new Point(45, 125);
            this.lb_param3.Name = "lb_param3";
            this.lb_param3.Size = new Size(125, 12);
            this.lb_param3.TabIndex = 3;
            this.lb_param3.Text = "原始交易授权号(F4)：";
            // 
            // txt_param1
            // 
            this.txt_param1.Location = new Point(170, 59);
            this.txt_param1.Name = "txt_param1";
            this.txt_param1.Size = new Size(187, 21);
            this.txt_param1.TabIndex = 4;
            // 
            // txt_param2
            // 
            this.txt_param2.Location = new Point(170, 92);
            this.txt_param2.Name = "txt_param2";
            this.txt_param2.Size = new Size(187, 21);
            this.txt_param2.TabIndex = 5;
            // 
            // txt_param3
            // 
            this.txt_param3.Location = new Point(170, 122);
            this.txt_param3.Name = "txt_param3";
            this.txt_param3.Size = new Size(187, 21);
            this.txt_param3.TabIndex = 6;
            // 
            // lb_info
            // 
            this.lb_info.AutoSize = true;
            this.lb_info.ForeColor = Color.Red;
            this.lb_info.Location = new Point(46, 226);
            this.lb_info.Name = "lb_info";
            this.lb_info.Size = new Size(323, 12);
            this.lb_info.TabIndex = 7;
            this.lb_info.Text = "注：如有日期，输入日期格式为月日，如10月1号，输入1001";
            // 
            // button_ok
            // 
            this.button_ok.Location = new Point(105, 284);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new Size(83, 35);
            this.button_ok.TabIndex = 8;
            this.button_ok.Text = "确认";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new EventHandler(this.button_ok_Click);
            // 
            // button_cancle
            // 
            this.button_cancle.Location = new Point(242, 284);
            this.button_cancle.Name = "button_cancle";
            this.button_cancle.Size = new Size(83, 35);
            this.button_cancle.TabIndex = 9;
            this.button_cancle.Text = "取消";
            this.button_cancle.UseVisualStyleBackColor = true;
            this.button_cancle.Click += new EventHandler(this.button_cancle_Click);
            this.button_cancle.KeyDown += new KeyEventHandler(this.button_cancle_KeyDown);
            // 
            // txt_param4
            // 
            this.txt_param4.Location = new Point(170, 152);
            this.txt_param4.Name = "txt_param4";
            this.txt_param4.Size = new Size(187, 21);
            this.txt_param4.TabIndex = 10;
            // 
            // txt_param5
            // 
            this.txt_param5.Location = new Point(170, 182);
            this.txt_param5.Name = "txt_param5";
            this.txt_param5.Size = new Size(187, 21);
            this.txt_param5.TabIndex = 11;
            // 
            // lb_param4
            // 
            this.lb_param4.AutoSize = true;
            this.lb_param4.Location = new Point(45, 155);
            this.lb_param4.Name = "lb_param4";
            this.lb_param4.Size = new Size(125, 12);
            this.lb_param4.TabIndex = 12;
            this.lb_param4.Text = "原始交易授权号(F5)：";
            // 
            // lb_param5
            // 
            this.lb_param5.AutoSize = true;
            this.lb_param5.Location = new Point(46, 186);
            this.lb_param5.Name = "lb_param5";
            this.lb_param5.Size = new Size(125, 12);
            this.lb_param5.TabIndex = 13;
            this.lb_param5.Text = "原始交易授权号(F6)：";
            // 
            // Km_UnionRetMemoBankForm_x4
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(421, 344);
            this.Controls.Add(this.lb_param5);
            this.Controls.Add(this.lb_param4);
            this.Controls.Add(this.txt_param5);
            this.Controls.Add(this.txt_param4);
            this.Controls.Add(this.button_cancle);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.lb_info);
            this.Controls.Add(this.txt_param3);
            this.Controls.Add(this.txt_param2);
            this.Controls.Add(this.txt_param1);
            this.Controls.Add(this.lb_param3);
            this.Controls.Add(this.lb_param2);
            this.Controls.Add(this.lb_param1);
            this.Controls.Add(this.lb_title);
            this.Name = "Km_UnionRetMemoBankForm_x4";
            this.Text = "银联交易参数输入";
            this.Shown += new EventHandler(this.Km_UnionRetMemoBankForm_x4_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
