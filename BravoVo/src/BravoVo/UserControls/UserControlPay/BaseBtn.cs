using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>付款面板的按钮：KeyName 为显示文字，Key 为对应按键，点击时执行 KeyClick。</summary>
    public class BaseBtn : UserControl
    {
        private readonly Label lab = new Label();

        public Action KeyClick;

        /// <summary>点击时执行，参数为按钮的文字标签（其 ImageKey 为 Key）。</summary>
        public Action<object> KeyClickOne;

        public BaseBtn()
        {
            this.lab.Dock = DockStyle.Fill;
            this.lab.TextAlign = ContentAlignment.MiddleCenter;
            this.lab.BackColor = Color.Transparent;
            this.lab.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.lab);
        }

        public string KeyName { get { return this.lab.Text; } set { this.lab.Text = value; } }
        public string Key { get { return this.lab.ImageKey; } set { this.lab.ImageKey = value; } }
        public Color NewBackColor { get { return this.BackColor; } set { this.BackColor = value; } }
        public Font NewFont { get { return this.lab.Font; } set { this.lab.Font = value; } }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.KeyClick != null) this.KeyClick();
            if (this.KeyClickOne != null) this.KeyClickOne(this.lab);
        }
    }
}
