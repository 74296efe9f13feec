using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.Btn
{
    /// <summary>
    /// 文字按钮：BtnText、BtnId，点击时触发 eleClick。
    /// </summary>
    public class BtnTwo : UserControl
    {
        private readonly Label lab = new Label();

        public event EventHandler eleClick;

        public BtnTwo()
        {
            this.lab.Dock = DockStyle.Fill;
            this.lab.TextAlign = ContentAlignment.MiddleCenter;
            this.lab.BackColor = Color.Transparent;
            this.lab.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.lab);
        }

        public string BtnText { get { return this.lab.Text; } set { this.lab.Text = value; } }
        public string BtnId { get; set; }
        public Font BtnFont { get { return this.lab.Font; } set { this.lab.Font = value; } }
        public Color BtnForeColor { get { return this.lab.ForeColor; } set { this.lab.ForeColor = value; } }
        public Color defaultBackColor { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.eleClick != null) this.eleClick(this, e);
        }
    }
}
