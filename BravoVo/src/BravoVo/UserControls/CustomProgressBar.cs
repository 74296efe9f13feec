using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>自绘进度条（0-100）。</summary>
    public class CustomProgressBar : UserControl
    {
        private int _value;

        public CustomProgressBar()
        {
            this.DoubleBuffered = true;
        }

        public int Value
        {
            get { return this._value; }
            set { this._value = Math.Max(0, Math.Min(100, value)); this.Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Brush b = new SolidBrush(Color.FromArgb(56, 137, 255)))
            {
                e.Graphics.FillRectangle(b, 0, 0, this.Width * this._value / 100, this.Height);
            }
        }
    }

    /// <summary>开启双缓冲的 Panel（背景图不闪烁）。</summary>
    public class PanelEnhanced : Panel
    {
        public PanelEnhanced()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public PanelEnhanced(System.ComponentModel.IContainer container) : this()
        {
            container.Add(this);
        }
    }
}
