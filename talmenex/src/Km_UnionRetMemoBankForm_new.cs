/*
 * Collects up to three original-transaction fields for a UnionPay void, return, reprint or lookup,
 * with labels and length limits taken from a descriptor string. The two-argument constructor
 * stores the parameter object and then runs Open_Init. Open_Init reads RetType for the title and
 * splits the descriptor on '/' into up to three "name_length" segments, each of which Str_Xsubs
 * splits on '_'. The first segment is required, and the second and third rows are hidden when
 * their segment is absent. FunOk copies the trimmed boxes into the Org* properties, refuses any
 * empty visible field, and sets Returns to "1"; cancel paths leave Returns empty.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace talmenex
{
    public class Km_UnionRetMemoBankForm_new : Km_UnionBaseForm
    {
        /// <summary>
        /// Supplies RetType to Open_Init, so it must be assigned before Open_Init runs.
        /// </summary>
        private Km_UnionPayParm _auo_parm;
        private Label lb_title;
        private Label lb_param1;
        private Label lb_param2;
        private Label lb_param3;
        private TextBox txt_param1;
        private TextBox txt_param2;
        private Label lb_info;
        IContainer components;
        private TextBox txt_param3;
        private Button button_ok;
        private Button button_cancle;
        /// <summary>
        /// Maximum lengths parsed from the descriptor for the F2, F3 and F4 boxes; each is at least
        /// 1 whenever its row is shown.
        /// </summary>
        private int il_f2;
        private int il_f3;
        private int il_f4;

        /// <summary>
        /// Holds "1" after a confirmed entry and "" after cancel; it stays null if neither has run.
        /// </summary>
        public string Returns { get; set; }
        /// <summary>
        /// Filled in FunOk from txt_param1, txt_param2 and txt_param3 respectively.
        /// </summary>
        public string OrgSerialNo { get; set; }
        public string OrgAuthId { get; set; }
        public string OrgReferNo { get; set; }

        public Km_UnionRetMemoBankForm_new()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Km_UnionRetMemoBankForm_new构造函数
        /// </summary>
        public Km_UnionRetMemoBankForm_new(Km_UnionPayParm auo_param, string str_param)
        {
            // The controls must exist before SetForeform reads Handle and before Open_Init
            // relabels them.
            InitializeComponent();

            // 置前
            SetForeform(Handle);
            Activate();

            // Assigned before Open_Init because its switch reads RetType.
            _auo_parm = auo_param;

            Open_Init(str_param);
        }

        /// <summary>
        /// Km_UnionRetMemoBankForm_new窗体加载函数
        /// </summary>
        private void Km_RetMemoBankForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Km_UnionRetMemoBankForm_new窗体button_ok点击事件
        /// </summary>
        private void button_ok_Click(object sender, EventArgs e)
        {
            FunOk();
        }

        /// <summary>
        /// Km_UnionRetMemoBankForm_new窗体button_cancle点击事件
        /// </summary>
        private void button_cancle_Click(object sender, EventArgs e)
        {
            Returns = "";
            FunCan();
        }

        /// <summary>
        /// 退出操作
        /// </summary>
        public override void FunCan()
        {
            // Clears Returns here as well, so any caller of FunCan, not only the cancel button,
            // leaves it empty.
            Returns = "";
            base.FunCan();
        }

        /// <summary>
        /// 确认操作
        /// </summary>
        public override void FunOk()
        {
            OrgSerialNo = txt_param1.Text.Trim();
            OrgAuthId = txt_param2.Text.Trim();
            OrgReferNo = txt_param3.Text.Trim();

            // Hidden rows are skipped, so only rows that Open_Init kept visible are required. The
            // first empty required box gets focus, and Returns is left unchanged.
            if (lb_param1.Visible && OrgSerialNo.Length <= 0)
            {
                txt_param1.Focus();
                return;
            }
            if (lb_param2.Visible && OrgAuthId.Length <= 0)
            {
                txt_param2.Focus();
                return;
            }
            if (lb_param3.Visible && OrgReferNo.Length <= 0)
            {
                txt_param3.Focus();
                return;
            }

            // Reached only once every visible field is non-empty.
            Returns = "1";
            base.FunOk();
        }

        /// <summary>
        /// 窗体Open_Init用来判断传入的参数进行显示判断
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public int Open_Init(string str)
        {
            // Replaces the designer's hint text with a header. Each accepted field then appends
            // its name and length, separated by '\r'.
            lb_info.Text = "注意：" + '\r';

            // An unmatched RetType keeps the designer's title.
            switch (_auo_parm.RetType)
            {
                // 撤销交易
                case "撤消交易":
                    lb_title.Text = "撤消交易";
                    break;
                case "退货":
                    lb_title.Text = "退货交易";
                    break;
                case "重打印":
                    lb_title.Text = "重打印";
                    break;
                case "查流水":
                    lb_title.Text = "查流水";
                    break;
            }

            // Example: str "A_7/B_6" gives the segment "A_7", length 7, label "A(F2):" and
            // txt_param1.MaxLength 7. The segment "B_6" sets F3 to 6, and the third segment is "",
            // so the F4 row is hidden.
            string as_col1 = Str_Xsubs(str, '/', 1);
            string as_col2;
            string as_col3;
            if (as_col1.Trim() != "")
            {
                // Length text that int.Parse cannot read throws from here instead of reaching
                // Open_Error. A missing "_length" part yields "" and throws the same way.
                il_f2 = int.Parse(Str_Xsubs(as_col1, '_', 2));
                // A zero or negative length is treated as a descriptor error. The method returns
                // -1, and the later rows keep their designer state.
                if (il_f2 < 1)
                    return Open_Error(as_col1);
                as_col1 = Str_Xsubs(as_col1, '_', 1);
                lb_param1.Text = as_col1 + "(F2):";
                txt_param1.MaxLength = il_f2;
                lb_info.Text += (as_col1 + "，长度为：" + il_f2.ToString() + "位" + '\r');
            }
            else
                return Open_Error(as_col1);

            as_col2 = Str_Xsubs(str, '/', 2);
            if (as_col2.Trim() != "")
            {
                il_f3 = int.Parse(Str_Xsubs(as_col2, '_', 2));
                if (il_f3 < 1)
                    return Open_Error(as_col2);
                as_col2 = Str_Xsubs(as_col2, '_', 1);
                lb_param2.Text = as_col2 + "(F3):";
                txt_param2.MaxLength = il_f3;
                lb_info.Text += (as_col2 + "，长度为：" + il_f3.ToString() + "位" + '\r');
            }
            else
            {
                // With no second segment, the F3 row is hidden and disabled, so FunOk does not
                // require it; OrgAuthId still reads that box's text.
                lb_param2.Visible = false;
                txt_param2.Visible = false;
                txt_param2.Enabled = false;
            }
            as_col3 = Str_Xsubs(str, '/', 3);
            if (as_col3.Trim() != "")
            {
                il_f4 = int.Parse(Str_Xsubs(as_col3, '_', 2));
                if (il_f4 < 1)
                    return Open_Error(as_col3);

                as_col3 = Str_Xsubs(as_col3, '_', 1);
                lb_param3.Text = as_col3 + "(F4):";
                txt_param3.MaxLength = il_f4;
                // The last line gets no trailing '\r'.
                lb_info.Text += (as_col3 + "，长度为：" + il_f4.ToString() + "位");
            }
            else
            {
                lb_param3.Visible = false;
                txt_param3.Visible = false;
                txt_param3.Enabled = false;
            }
            // 1 means every present segment was accepted.
            return 1;
        }

        /// <summary>
        /// 参数错误时记录日志并提示
        /// </summary>
        private int Open_Error(string as_err)
        {
            // Logs the offending segment, shows a dialog, and returns -1 for Open_Init to pass
            // back.
            Km_Log.WriteLog("UnionPay", as_err, null);
            MessageBox.Show("内部输入参数错误，请联系管理员！", "提示");
            return -1;
        }

        /// <summary>
        /// 按分割符获取结果集
        /// </summary>
        /// <param name="s">传入字符串：例如（结算单号(F2)_7/原交易授权号(F3)_6）str格式</param>
        /// <param name="c">分隔符</param>
        /// <param name="n">要返回字段位置</param>
        /// <returns></returns>
        public string Str_Xsubs(string s, char c, int n)
        {
            // n counts from 1. For example, ("A_7/B_6", '/', 2) gives "B_6", and ("B_6", '_', 2)
            // gives "6". An n of 3 gives "" because only two parts exist. An empty s splits into
            // one empty part, so n of 1 gives "".
            string[] spl = s.Split(c);
            if (n > spl.Length)
            {
                return "";
            }
            return spl[n - 1];
        }

        private void Km_RetMemoBankForm_new_KeyDown(object sender, KeyEventArgs e)
        {
            // F2, F3 and F4 move focus to the boxes whose labels carry the same key suffix.
            if (e.KeyCode == Keys.F2)
            { txt_param1.Focus(); }
            if (e.KeyCode == Keys.F3)
            { txt_param2.Focus(); }
            if (e.KeyCode == Keys.F4)
            { txt_param3.Focus(); }
        }

        private void Km_UnionRetMemoBankForm_new_Shown(object sender, EventArgs e)
        {
            // Passes SetMouseClick a point 10 pixels right of and 20 below the form's top-left
            // screen position.
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer texts of lb_title, the three parameter labels and lb_info are replaced by
        /// Open_Init when it succeeds.
        /// </summary>
        private void InitializeComponent()
        {
            lb_title = new Label();
            lb_param1 = new Label();
            lb_param2 = new Label();
            lb_param3 = new Label();
            txt_param1 = new TextBox();
            txt_param2 = new TextBox();
            txt_param3 = new TextBox();
            lb_info = new Label();
            button_ok = new Button();
            button_cancle = new Button();
            SuspendLayout();
            // 
            // lb_title
            // 
            lb_title.AutoSize = true;
            lb_title.Font = new System.Drawing.Font("微软雅黑", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            lb_title.Location = new System.Drawing.Point(142, 16);
            lb_title.Name = "lb_title";
            lb_title.Size = new System.Drawing.Size(138, 28);
            lb_title.TabIndex = 0;
            lb_title.Text = "结算退款交易";
            // 
            // lb_param1
            // 
            lb_param1.AutoSize = true;
            lb_param1.Location = new System.Drawing.Point(45, 82);
            lb_param1.Name = "lb_param1";
            lb_param1.Size = new System.Drawing.Size(119, 12);
            lb_param1.TabIndex = 1;
            lb_param1.Text = "原始交易参考号(F2):";
            // 
            // lb_param2
            // 
            lb_param2.AutoSize = true;
            lb_param2.Location = new System.Drawing.Point(44, 127);
            lb_param2.Name = "lb_param2";
            lb_param2.Size = new System.Drawing.Size(125, 12);
            lb_param2.TabIndex = 2;
            lb_param2.Text = "原始交易流水号(F3)：";
            // 
            // lb_param3
            // 
            lb_param3.AutoSize = true;
            lb_param3.Location = new System.Drawing.Point(45, 181);
            lb_param3.Name = "lb_param3";
            lb_param3.Size = new System.Drawing.Size(125, 12);
            lb_param3.TabIndex = 3;
            lb_param3.Text = "原始交易授权号(F4)：";
            // 
            // txt_param1
            // 
            txt_param1.Location = new System.Drawing.Point(170, 76);
            txt_param1.Name = "txt_param1";
            txt_param1.Size = new System.Drawing.Size(187, 21);
            txt_param1.TabIndex = 4;
            // 
            // txt_param2
            // 
            txt_param2.Location = new System.Drawing.Point(170, 124);
            txt_param2.Name = "txt_param2";
            txt_param2.Size = new System.Drawing.Size(187, 21);
            txt_param2.TabIndex = 5;
            // 
            // txt_param3
            // 
            txt_param3.Location = new System.Drawing.Point(170, 175);
            txt_param3.Name = "txt_param3";
            txt_param3.Size = new System.Drawing.Size(187, 21);
            txt_param3.TabIndex = 6;
            // 
            // lb_info
            // 
            lb_info.AutoSize = true;
            lb_info.ForeColor = System.Drawing.Color.Red;
            lb_info.Location = new System.Drawing.Point(46, 234);
            lb_info.Name = "lb_info";
            lb_info.Size = new System.Drawing.Size(323, 12);
            lb_info.TabIndex = 7;
            lb_info.Text = "注：如有日期，输入日期格式为月日，如10月1号，输入1001";
            // 
            // button_ok
            // 
            button_ok.Location = new System.Drawing.Point(105, 284);
            button_ok.Name = "button_ok";
            button_ok.Size = new System.Drawing.Size(83, 35);
            button_ok.TabIndex = 8;
            button_ok.Text = "确认";
            button_ok.UseVisualStyleBackColor = true;
            button_ok.Click += new EventHandler(button_ok_Click);
            // 
            // button_cancle
            // 
            button_cancle.Location = new System.Drawing.Point(242, 284);
            button_cancle.Name = "button_cancle";
            button_cancle.Size = new System.Drawing.Size(83, 35);
            button_cancle.TabIndex = 9;
            button_cancle.Text = "取消";
            button_cancle.UseVisualStyleBackColor = true;
            button_cancle.Click += new EventHandler(button_cancle_Click);
            // 
            // Km_UnionRetMemoBankForm_new
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(421, 344);
            Controls.Add(button_cancle);
            Controls.Add(button_ok);
            Controls.Add(lb_info);
            Controls.Add(txt_param3);
            Controls.Add(txt_param2);
            Controls.Add(txt_param1);
            Controls.Add(lb_param3);
            Controls.Add(lb_param2);
            Controls.Add(lb_param1);
            Controls.Add(lb_title);
            Name = "Km_UnionRetMemoBankForm_new";
            Text = "银联交易参数输入";
            Shown += new EventHandler(Km_UnionRetMemoBankForm_new_Shown);
            KeyDown += new KeyEventHandler(Km_RetMemoBankForm_new_KeyDown);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
