using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo
{
    /// <summary>
    /// 付款方式设置中的一行：序号、名称，按钮“上移”“下移”“置顶”“停用”。上移时 moveflag 为 "0"、下移为 "2"
    /// （新序号 = seq + moveflag - 1）；点击行触发 eleClick，Selected 高亮该行。
    /// </summary>
    public class PaymentDeatil : UserControl
    {
        private readonly Label labSeq = new Label();
        private readonly Label labName = new Label();
        private int _seq;
        private string _payName;
        private bool _selected;

        public string payId { get; set; }
        public string moveflag { get; set; }

        public event EventHandler eleMoveClick;
        public event EventHandler eleMoveTopClick;
        public event EventHandler eleRemoveClick;
        public event EventHandler eleClick;

        public PaymentDeatil(int seq, string payId, string payName)
        {
            this.Size = new Size(550, 36);
            this.Dock = DockStyle.Top;
            this.labSeq.Dock = DockStyle.Left;
            this.labSeq.Width = 40;
            this.labSeq.TextAlign = ContentAlignment.MiddleCenter;
            this.labName.Dock = DockStyle.Fill;
            this.labName.TextAlign = ContentAlignment.MiddleLeft;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 260, FlowDirection = FlowDirection.LeftToRight };
            buttons.Controls.Add(this.NewButton("上移", () => { this.moveflag = "0"; this.Raise(this.eleMoveClick); }));
            buttons.Controls.Add(this.NewButton("下移", () => { this.moveflag = "2"; this.Raise(this.eleMoveClick); }));
            buttons.Controls.Add(this.NewButton("置顶", () => this.Raise(this.eleMoveTopClick)));
            buttons.Controls.Add(this.NewButton("停用", () => this.Raise(this.eleRemoveClick)));
            this.Controls.Add(this.labName);
            this.Controls.Add(this.labSeq);
            this.Controls.Add(buttons);
            this.labName.Click += (s, e) => this.Raise(this.eleClick);
            this.labSeq.Click += (s, e) => this.Raise(this.eleClick);
            this.seq = seq;
            this.payId = payId;
            this.payName = payName;
        }

        private Button NewButton(string text, Action click)
        {
            Button btn = new Button { Text = text, Size = new Size(58, 28) };
            btn.Click += (s, e) => click();
            return btn;
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public int seq { get { return this._seq; } set { this._seq = value; this.labSeq.Text = value.ToString(); } }

        public string payName { get { return this._payName; } set { this._payName = value; this.labName.Text = "[" + this.payId + "]" + value; } }

        public bool Selected
        {
            get { return this._selected; }
            set { this._selected = value; this.BackColor = value ? Color.FromArgb(219, 238, 255) : Color.White; }
        }
    }
}
