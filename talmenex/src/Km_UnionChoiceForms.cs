using System;
using System.Drawing;
using System.Windows.Forms;
using talmenex.Km_UnionPayAll;

namespace talmenex
{
    /// <summary>
    /// Lays out the small choice/entry dialogs below: a title, one button a choice (F1, F2... pick
    /// them too), or an entry box with 确定/取消.
    /// </summary>
    internal static class Km_UnionFormLayout
    {
        public static void Choices(Km_UnionBaseForm form, string title, string[] choices, Action<string> pick)
        {
            form.SuspendLayout();
            form.BackColor = Color.White;
            form.KeyPreview = true;
            Label lbl = new Label();
            lbl.Text = title;
            lbl.Font = new Font("宋体", 12F, FontStyle.Bold);
            lbl.Location = new Point(10, 10);
            lbl.Size = new Size(320, 28);
            form.Controls.Add(lbl);
            int y = 45;
            foreach (string choice in choices)
            {
                Button b = new Button();
                b.Text = choice;
                b.Font = new Font("宋体", 11F);
                b.Location = new Point(30, y);
                b.Size = new Size(280, 36);
                string c = choice;
                b.Click += (s, e) => pick(c);
                form.Controls.Add(b);
                y += 42;
            }
            Button cancel = new Button();
            cancel.Text = "取消(Esc)";
            cancel.Location = new Point(30, y);
            cancel.Size = new Size(280, 36);
            cancel.Click += (s, e) => form.FunCan();
            form.Controls.Add(cancel);
            form.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                {
                    form.FunCan();
                }
                else if (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12 && (e.KeyCode - Keys.F1) < choices.Length)
                {
                    pick(choices[e.KeyCode - Keys.F1]);
                }
            };
            form.ClientSize = new Size(340, y + 50);
            form.ResumeLayout(false);
        }

        public static TextBox Entry(Km_UnionBaseForm form, string title, bool password)
        {
            form.SuspendLayout();
            form.BackColor = Color.White;
            form.KeyPreview = true;
            Label lbl = new Label();
            lbl.Text = title;
            lbl.Font = new Font("宋体", 12F);
            lbl.Location = new Point(10, 10);
            lbl.Size = new Size(380, 50);
            form.Controls.Add(lbl);
            TextBox txt = new TextBox();
            txt.Font = new Font("宋体", 14F);
            txt.Location = new Point(20, 65);
            txt.Size = new Size(360, 30);
            txt.UseSystemPasswordChar = password;
            form.Controls.Add(txt);
            Button ok = new Button();
            ok.Text = "确定(Enter)";
            ok.Location = new Point(40, 110);
            ok.Size = new Size(140, 36);
            ok.Click += (s, e) => form.FunOk();
            form.Controls.Add(ok);
            Button cancel = new Button();
            cancel.Text = "取消(Esc)";
            cancel.Location = new Point(220, 110);
            cancel.Size = new Size(140, 36);
            cancel.Click += (s, e) => form.FunCan();
            form.Controls.Add(cancel);
            form.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                {
                    form.FunCan();
                }
                else if (e.KeyCode == Keys.Return)
                {
                    form.FunOk();
                }
            };
            form.ClientSize = new Size(400, 160);
            form.ResumeLayout(false);
            return txt;
        }
    }

    /// <summary>
    /// 选一项: Returns is the choice ("" when cancelled)
    /// </summary>
    public class Km_UnionChoiceForm : Km_UnionBaseForm
    {
        public string Returns { get; set; }

        protected Km_UnionChoiceForm(string title, string[] choices)
        {
            Returns = "";
            Km_UnionFormLayout.Choices(this, title, choices, c => { Returns = c; FunOk(); });
        }

        public override void FunCan()
        {
            Returns = "";
            base.FunCan();
        }
    }

    /// <summary>
    /// 输入一项: Returns is the entry ("" when cancelled)
    /// </summary>
    public class Km_UnionEntryForm : Km_UnionBaseForm
    {
        private TextBox txt_info;
        public string Returns { get; set; }

        protected Km_UnionEntryForm(string prompt)
        {
            Returns = "";
            txt_info = Km_UnionFormLayout.Entry(this, prompt, false);
        }

        public override void FunOk()
        {
            Returns = txt_info.Text.Trim();
            base.FunOk();
        }

        public override void FunCan()
        {
            Returns = "";
            base.FunCan();
        }
    }

    /// <summary>
    /// 银联功能菜单: Returns is the chosen function's name (as Km_UnionPayFun.OpenIni maps it)
    /// </summary>
    public class Km_UnionCheckBankForm : Km_UnionChoiceForm
    {
        public Km_UnionCheckBankForm()
            : base("通用银联接口 " + Km_UnionPayFun.ToolVer, new string[] { "签到", "查询余额", "结算", "重打印", "撤消交易", "前台查询流水交易", "下载密钥", "下载AID", "参数设置", "重打印某一笔交易", "第三方支付参数配置" }) { }
    }

    /// <summary>
    /// 银行卡 or 数字人民币: Returns "银行卡交易", "数字人民币交易", or "" when cancelled
    /// </summary>
    public class FrmIsDC : Km_UnionChoiceForm
    {
        public FrmIsDC()
            : base("请选择交易方式", new string[] { "银行卡交易", "数字人民币交易" }) { }
    }

    /// <summary>
    /// 输入要重打印的流水号
    /// </summary>
    public class Km_UnionFlownoForm : Km_UnionEntryForm
    {
        public Km_UnionFlownoForm() : base("请输入要重打印的交易流水号:") { }
    }

    /// <summary>
    /// 输入金额: writes the amount to the provider's is_money ("" when cancelled)
    /// </summary>
    public class Km_UnionMoneyForm : Km_UnionBaseForm
    {
        private TextBox txt_info;
        private Km_UnionPayClass _owner;

        public Km_UnionMoneyForm(Km_UnionPayClass owner)
        {
            _owner = owner;
            _owner.is_money = "";
            txt_info = Km_UnionFormLayout.Entry(this, "请输入交易金额(元):", false);
        }

        public override void FunOk()
        {
            double money;
            if (!double.TryParse(txt_info.Text.Trim(), out money) || money <= 0)
            {
                txt_info.SelectAll();
                return;
            }
            _owner.is_money = txt_info.Text.Trim();
            base.FunOk();
        }

        public override void FunCan()
        {
            _owner.is_money = "";
            base.FunCan();
        }
    }

    /// <summary>
    /// 确认提示: Returns "确定" or "取消"
    /// </summary>
    public class Km_UnionPayInfo : Km_UnionBaseForm
    {
        public string Returns { get; set; }

        public Km_UnionPayInfo(string msg)
        {
            Returns = "取消";
            Km_UnionFormLayout.Choices(this, msg, new string[] { "确定" }, c => { Returns = c; FunOk(); });
        }

        public override void FunCan()
        {
            Returns = "取消";
            base.FunCan();
        }
    }

    /// <summary>
    /// 处理中提示 ("正在进行银联支付..."), shown without waiting and closed by the provider
    /// </summary>
    public class Km_UnionPayMessage : Form
    {
        public Km_UnionPayMessage(string msg)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.BackColor = Color.White;
            this.ClientSize = new Size(320, 80);
            Label lbl = new Label();
            lbl.Dock = DockStyle.Fill;
            lbl.TextAlign = ContentAlignment.MiddleCenter;
            lbl.Font = new Font("宋体", 12F);
            lbl.Text = msg;
            this.Controls.Add(lbl);
        }
    }

    /// <summary>
    /// 输入优惠券信息: Returns the entry ("" when cancelled)
    /// </summary>
    public class Km_YhqInfo : Km_UnionEntryForm
    {
        public Km_YhqInfo() : base("请扫描或输入优惠券信息:") { }
    }

    /// <summary>
    /// 选择交易渠道 (POS通)
    /// </summary>
    public class Km_UnionPayway1 : Km_UnionChoiceForm
    {
        public Km_UnionPayway1(Km_UnionPayParm auo_param)
            : base("请选择交易方式", new string[] { "银行卡(F1)", "无硬件POS通(F2)", "有硬件POS通(F3)" }) { }
    }

    /// <summary>
    /// 选择交易类型 (银行卡 / 聚合支付 / 分期 ...)
    /// </summary>
    public class Km_UnionPayway2 : Km_UnionChoiceForm
    {
        public Km_UnionPayway2(Km_UnionPayParm auo_param)
            : base("请选择交易类型", new string[] { "银行卡(F1)", "聚合支付(F2)", "商场分期(F3)", "分期撤销(F4)", "分期退货(F5)", "分期额度查询(F6)", "银行卡优惠立减交易(F7)", "云闪付优惠立减交易(F8)", "商场分期优惠立减交易(F9)", "聚合支付扫码优惠立减交易(F10)" }) { }
    }

    /// <summary>
    /// 选择查询类型: strReturn is the terminal's code (64/66/72, "" when cancelled)
    /// </summary>
    public class Km_UnionSearchSaleSelect : Km_UnionChoiceForm
    {
        private static readonly string[] Choices = { "单笔聚合支付异常订单查询(F1)", "聚合支付当日订单查询(F2)", "聚合支付历史订单查询(F3)" };
        private static readonly string[] Codes = { "64", "66", "72" };

        public string strReturn
        {
            get { int i = Array.IndexOf(Choices, Returns); return i < 0 ? "" : Codes[i]; }
        }

        public Km_UnionSearchSaleSelect() : base("请选择查询类型", Choices) { }
    }

    /// <summary>
    /// 商场分期参数: 分期期数 and 商品编号 (Returns "1" when entered, "" when cancelled)
    /// </summary>
    public class Km_UnionPay_FenQi_Parm : Km_UnionRetMemoBankForm_new
    {
        public Km_UnionPay_FenQi_Parm(Km_UnionPayParm auo_param) : base(auo_param, "分期期数_2/商品编号_12/")
        {
            Controls["lb_title"].Text = "商场分期";
        }

        public string Orgfq { get { return OrgSerialNo; } }
        public string Orgitemno { get { return OrgAuthId; } }
    }

    /// <summary>
    /// 选择扫码方向
    /// </summary>
    public class Km_UnionPayChooseSao : Km_UnionChoiceForm
    {
        public Km_UnionPayChooseSao(Km_UnionPayParm auo_param)
            : base("请选择扫码方式", new string[] { "终端扫手机(F1)", "手机扫终端(F2)" }) { }
    }

    /// <summary>
    /// 本地银联交易流水 (pos_t_bank_payflow.txt), shown for the cashier to look up
    /// </summary>
    public class Km_UnionPayERPLogFlowSelect : Km_UnionBaseForm
    {
        public Km_UnionPayERPLogFlowSelect(Km_UnionPayParm auo_param)
        {
            this.BackColor = Color.White;
            this.ClientSize = new Size(640, 420);
            TextBox txt = new TextBox();
            txt.Multiline = true;
            txt.ReadOnly = true;
            txt.ScrollBars = ScrollBars.Both;
            txt.Location = new Point(10, 10);
            txt.Size = new Size(620, 350);
            string file = System.IO.Path.Combine(Km_Log.AppDir ?? "", "pos_t_bank_payflow.txt");
            txt.Text = System.IO.File.Exists(file) ? System.IO.File.ReadAllText(file, System.Text.Encoding.Default) : "无交易流水";
            this.Controls.Add(txt);
            Button close = new Button();
            close.Text = "关闭(Esc)";
            close.Location = new Point(250, 370);
            close.Size = new Size(140, 36);
            close.Click += (s, e) => FunCan();
            this.Controls.Add(close);
        }
    }

    /// <summary>
    /// 键盘钩子 (scanner input goes to the focused box of Km_UnionPaywayInfo)
    /// </summary>
    public class KeyBoardHook
    {
    }
}
