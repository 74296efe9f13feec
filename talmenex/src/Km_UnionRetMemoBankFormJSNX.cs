using System;
using System.Drawing;
using System.Windows.Forms;

namespace talmenex
{
    /// <summary>
    /// 退货原交易信息 (江苏农信/农商行): 原交易号 (Param1), 原交易日期 (Param3), 原交易时间 (Param4),
    /// 支付渠道 (Param5). Returns "1" when entered, "" when cancelled.
    /// </summary>
    public class Km_UnionRetMemoBankFormJSNX : Km_UnionBaseForm
    {
        private TextBox txt1;
        private TextBox txt3;
        private TextBox txt4;
        private TextBox txt5;
        private Label lbl_tip;

        public string Returns { get; set; }
        public string Param1 { get; set; }
        public string Param3 { get; set; }
        public string Param4 { get; set; }
        public string Param5 { get; set; }

        public Km_UnionRetMemoBankFormJSNX(Km_UnionPayParm auo_param)
        {
            Returns = "";
            this.BackColor = Color.White;
            this.KeyPreview = true;
            Label title = new Label();
            title.Text = "请输入原交易信息";
            title.Font = new Font("宋体", 12F, FontStyle.Bold);
            title.Location = new Point(10, 10);
            title.Size = new Size(380, 25);
            this.Controls.Add(title);
            txt1 = Field("原交易号:", 45, "");
            txt3 = Field("原交易日期:", 80, DateTime.Now.ToString("yyyyMMdd"));
            txt4 = Field("原交易时间:", 115, "");
            txt5 = Field("支付渠道:", 150, "");
            lbl_tip = new Label();
            lbl_tip.ForeColor = Color.Red;
            lbl_tip.Location = new Point(20, 185);
            lbl_tip.Size = new Size(360, 22);
            this.Controls.Add(lbl_tip);
            Button ok = new Button();
            ok.Text = "确定(Enter)";
            ok.Location = new Point(40, 212);
            ok.Size = new Size(140, 36);
            ok.Click += (s, e) => FunOk();
            Button cancel = new Button();
            cancel.Text = "取消(Esc)";
            cancel.Location = new Point(220, 212);
            cancel.Size = new Size(140, 36);
            cancel.Click += (s, e) => FunCan();
            this.Controls.Add(ok);
            this.Controls.Add(cancel);
            this.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                {
                    FunCan();
                }
                else if (e.KeyCode == Keys.Return)
                {
                    FunOk();
                }
            };
            this.ClientSize = new Size(400, 262);
        }

        private TextBox Field(string label, int y, string value)
        {
            Label l = new Label();
            l.Text = label;
            l.Location = new Point(20, y + 3);
            l.Size = new Size(100, 22);
            TextBox t = new TextBox();
            t.Location = new Point(125, y);
            t.Size = new Size(250, 24);
            t.Text = value;
            this.Controls.Add(l);
            this.Controls.Add(t);
            return t;
        }

        public override void FunOk()
        {
            if (string.IsNullOrWhiteSpace(txt1.Text) || string.IsNullOrWhiteSpace(txt3.Text))
            {
                lbl_tip.Text = "请输入原交易号和原交易日期";
                return;
            }
            Param1 = txt1.Text.Trim();
            Param3 = txt3.Text.Trim();
            Param4 = txt4.Text.Trim();
            Param5 = txt5.Text.Trim();
            Returns = "1";
            base.FunOk();
        }

        public override void FunCan()
        {
            Returns = "";
            base.FunCan();
        }
    }
}
