using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.Common
{
    /// <summary>
    /// 快捷金额键：KeyName 为显示的金额，Key 为依次发送的按键（逗号分隔，如 "NumPad2,NumPad0"），
    /// 发送后触发 ele_ClickAfter。
    /// </summary>
    public class BaseNum : UserControl
    {
        private readonly Label lab = new Label();

        public event EventHandler ele_ClickAfter;

        public BaseNum()
        {
            this.lab.Dock = DockStyle.Fill;
            this.lab.TextAlign = ContentAlignment.MiddleCenter;
            this.lab.BackColor = Color.Transparent;
            this.lab.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.lab);
        }

        public string KeyName { get { return this.lab.Text; } set { this.lab.Text = value; } }
        public string Key { get; set; }
        public Label lblNum { get { return this.lab; } }
        public override Font Font { get { return base.Font; } set { base.Font = value; this.lab.Font = value; } }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.ele_ClickAfter != null) this.ele_ClickAfter(this, e);
        }
    }
}
