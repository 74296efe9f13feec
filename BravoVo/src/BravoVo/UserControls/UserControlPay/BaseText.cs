using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>付款面板中带边框的输入区（容器）：NewBorderColor 边框色，NewBackColor 底色。</summary>
    public class BaseText : Panel
    {
        private Color _borderColor = Color.FromArgb(207, 214, 226);

        public BaseText()
        {
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public Color NewBorderColor { get { return this._borderColor; } set { this._borderColor = value; this.Invalidate(); } }
        public Color NewBackColor { get { return this.BackColor; } set { this.BackColor = value; } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(this._borderColor))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }
    }
}
