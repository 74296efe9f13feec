/*
 * Collects the original ticket number and UnionPay order number for a UnionPay return-type
 * transaction, in two boxes bound to F2 and F3. With a descriptor string, the constructor runs
 * Open_Init, which titles the form from RetType, relabels the rows from '/'-separated
 * "name_length" segments and hides the hint. The constructor then sets notip, so FunOk accepts
 * both boxes empty. Without a descriptor, the designer labels and hint stay and notip stays false,
 * so FunOk requires at least one entry. Confirm sets Returns to "1", and cancel paths set it to
 * "".
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace talmenex
{
    public class Km_UnionRetMemoBankFormhp : Km_UnionBaseForm
    {
        /// <summary>
        /// Replaced by the constructor argument; the parameterless constructor keeps this fresh
        /// instance.
        /// </summary>
        private Km_UnionPayParm _auo_param = new Km_UnionPayParm();
        /// <summary>
        /// Lengths are parsed and checked by Open_Init, but they are not applied to the boxes.
        /// </summary>
        private int il_f2;
        private int il_f3;
        private Label lb_title;
        private Label lb_param1;
        private Label lb_param2;
        private TextBox txt_param1;
        private TextBox txt_param2;
        private Label lb_info;

        private IContainer components = null;

        private Button button_ok;
        private Button button_cancle;
        //新增参数指示原交易小票号为空则可操作退货交易
        private bool notip;


        public Km_UnionRetMemoBankFormhp()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Km_UnionRetMemoBankFormhp构造函数
        /// </summary>
        public Km_UnionRetMemoBankFormhp(Km_UnionPayParm auo_param)
        {
            // Controls must exist before SetForeform reads Handle.
            InitializeComponent();

            // 置前
            SetForeform(Handle);
            Activate();

            _auo_param = auo_param;
        }

        public Km_UnionRetMemoBankFormhp(Km_UnionPayParm auo_param, string str_param)
        {
            InitializeComponent();

            // 置前
            SetForeform(Handle);
            Activate();

            _auo_param = auo_param;

            // Runs before notip is set, and notip becomes true whatever Open_Init returns.
            Open_Init(str_param);

            notip = true;
        }

        /// <summary>
        /// Holds "1" once FunOk gets past its focus step, and "" after cancel.
        /// </summary>
        public string Returns { get; set; }

        /// <summary>
        /// Filled in FunOk from txt_param1 and txt_param2; OrgReferNo is never written in this
        /// class.
        /// </summary>
        public string OrgSerialNo { get; set; }
        public string OrgAuthId { get; set; }
        public string OrgReferNo { get; set; }

        /// <summary>
        /// 窗体Open_Init用来判断传入的参数进行显示判断
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public int Open_Init(string str)
        {
            lb_info.Text = "注意：" + '\r';

            // An unmatched RetType keeps the designer's title.
            switch (_auo_param.RetType)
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
            // Example: "A_8/B_20" labels the rows "A(F2):" and "B(F3):" and stores il_f2 8 and
            // il_f3 20. An empty second segment hides and disables the F3 row, and any further
            // segment is ignored.
            string as_col1 = Str_Xsubs(str, '/', 1);
            string as_col2;
            if (as_col1.Trim() != "")
            {
                // Length text that is missing or unreadable makes int.Parse throw out of this
                // method.
                il_f2 = int.Parse(Str_Xsubs(as_col1, '_', 2));
                if (il_f2 < 1)
                    return Open_Error(as_col1);
                as_col1 = Str_Xsubs(as_col1, '_', 1);
                lb_param1.Text = as_col1 + "(F2):";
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
            }
            else
            {
                lb_param2.Visible = false;
                txt_param2.Visible = false;
                txt_param2.Enabled = false;
            }
            // Reached only on success, so the error paths leave the hint visible.
            lb_info.Visible = false;

            return 1;
        }

        /// <summary>
        /// 参数错误时记录日志
        /// </summary>
        private int Open_Error(string as_err)
        {
            // Logs the segment and a message with no dialog, then returns -1.
            Km_Log.WriteLog("UnionPay", as_err, null);
            Km_Log.WriteLog("UnionPay", "内部输入参数错误，请联系管理员！", null);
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
            // n counts from 1. A position past the last part returns "", as ("B_20", '_', 3) does.
            string[] spl = s.Split(c);
            if (n > spl.Length)
            {
                return "";
            }
            return spl[n - 1];
        }

        /// <summary>
        /// Km_UnionRetMemoBankForm窗体加载函数
        /// </summary>
        private void Km_RetMemoBankForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Km_UnionRetMemoBankForm窗体button_ok点击事件
        /// </summary>
        private void button_ok_Click(object sender, EventArgs e)
        {
            FunOk();
        }

        /// <summary>
        /// Km_UnionRetMemoBankForm窗体button_cancle点击事件
        /// </summary>
        private void button_cancle_Click(object sender, EventArgs e)
        {
            Returns = "";
            FunCan();
        }

        /// <summary>
        /// 判断传入的值是否是数字
        /// </summary>
        /// <param name="oText"></param>
        /// <returns></returns>
        private bool isNumberic(string oText)
        {
            // Any text Convert.ToInt32 accepts counts as numeric; format and overflow errors both
            // give false.
            try
            {
                Convert.ToInt32(oText);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 退出操作
        /// </summary>
        public override void FunCan()
        {
            Returns = "";
            base.FunCan();
        }

        /// <summary>
        /// 确认操作
        /// </summary>
        public override void FunOk()
        {
            // Set before the checks, so Returns already reads "1" when a check below returns
            // early.
            Returns = "1";
            bool bolean1 = false;
            bool bolean2 = false;
            // When FunOk runs with focus in the first box, it only moves focus to the second box
            // and returns.
            if (txt_param1.Focused)
            {
                txt_param2.Focus();
                return;
            }
            OrgSerialNo = txt_param1.Text.Trim();
            OrgAuthId = txt_param2.Text.Trim();
            // Both texts were trimmed above, so each test amounts to an empty check.
            if ((string.IsNullOrEmpty(OrgSerialNo)) || (OrgSerialNo.Trim().Length == 0))
            {
                bolean1 = true;
            }
            if ((string.IsNullOrEmpty(OrgAuthId)) || (OrgAuthId.Trim().Length == 0))
            {
                bolean2 = true;
            }

            // The at-least-one rule applies only while notip is false, which means no descriptor
            // was given.
            if (bolean1 && bolean2 && !notip)
            {
                MessageBox.Show("原交易小票号和与原交易银联订单号至少需要输入一项！", "提示");
                txt_param1.Focus();
                return;
            }
            base.FunOk();
        }

        private void Km_RetMemoBankForm_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 and F3 focus the boxes labelled with those keys.
            if (e.KeyCode == Keys.F2)
            { txt_param1.Focus(); }
            if (e.KeyCode == Keys.F3)
            { txt_param2.Focus(); }
        }

        private void Km_UnionRetMemoBankForm_Shown(object sender, EventArgs e)
        {
            // Uses the same 10, 20 pixel offset from the form's top-left corner.
            SetMouseClick(Location.X + 10, Location.Y + 20);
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

        #region 界面设计
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            lb_title = new Label();
            lb_param1 = new Label();
            lb_param2 = new Label();
            txt_param1 = new TextBox();
            txt_param2 = new TextBox();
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
            lb_param1.Location = new System.Drawing.Point(55, 82);
            lb_param1.Name = "lb_param1";
            lb_param1.Size = new System.Drawing.Size(107, 12);
            lb_param1.TabIndex = 1;
            lb_param1.Text = "原交易小票号(F2):";
            lb_param1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lb_param2
            // 
            lb_param2.AutoSize = true;
            lb_param2.Location = new System.Drawing.Point(29, 127);
            lb_param2.Name = "lb_param2";
            lb_param2.Size = new System.Drawing.Size(131, 12);
            lb_param2.TabIndex = 2;
            lb_param2.Text = "原交易银联订单号(F3):";
            lb_param2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            // lb_info
            // 
            lb_info.AutoSize = true;
            lb_info.ForeColor = System.Drawing.Color.Red;
            lb_info.Location = new System.Drawing.Point(46, 164);
            lb_info.Name = "lb_info";
            lb_info.Size = new System.Drawing.Size(317, 12);
            lb_info.TabIndex = 7;
            lb_info.Text = "注：原交易小票号与原交易银联订单号需要至少填写一项！";
            // 
            // button_ok
            // 
            button_ok.Location = new System.Drawing.Point(105, 195);
            button_ok.Name = "button_ok";
            button_ok.Size = new System.Drawing.Size(83, 35);
            button_ok.TabIndex = 8;
            button_ok.Text = "确认";
            button_ok.UseVisualStyleBackColor = true;
            button_ok.Click += new EventHandler(button_ok_Click);
            // 
            // button_cancle
            // 
            button_cancle.Location = new System.Drawing.Point(242, 195);
            button_cancle.Name = "button_cancle";
            button_cancle.Size = new System.Drawing.Size(83, 35);
            button_cancle.TabIndex = 9;
            button_cancle.Text = "取消";
            button_cancle.UseVisualStyleBackColor = true;
            button_cancle.Click += new EventHandler(button_cancle_Click);
            // 
            // Km_UnionRetMemoBankFormhp
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(421, 246);
            Controls.Add(button_cancle);
            Controls.Add(button_ok);
            Controls.Add(lb_info);
            Controls.Add(txt_param2);
            Controls.Add(txt_param1);
            Controls.Add(lb_param2);
            Controls.Add(lb_param1);
            Controls.Add(lb_title);
            Name = "Km_UnionRetMemoBankFormhp";
            Text = "银联交易参数输入";
            Load += new EventHandler(Km_RetMemoBankForm_Load);
            Shown += new EventHandler(Km_UnionRetMemoBankForm_Shown);
            KeyDown += new KeyEventHandler(Km_RetMemoBankForm_KeyDown);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
        #endregion
    }
}
