using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.Btn
{
    /// <summary>
    /// 功能键按钮：功能名称（labStr）、快捷键（labHotKey）、功能编号（labId），可画边框。
    /// </summary>
    public class HotKeyButton : UserControl
    {
        public Label btnFunHotKey = new Label();
        public Label labInfo = new Label();
        private readonly Label lab = new Label();
        private Color _borderColor = Color.FromArgb(204, 204, 204);

        public HotKeyButton()
        {
            this.btnFunHotKey.Dock = DockStyle.Top;
            this.btnFunHotKey.Height = 18;
            this.btnFunHotKey.TextAlign = ContentAlignment.TopRight;
            this.btnFunHotKey.BackColor = Color.Transparent;
            this.labInfo.Dock = DockStyle.Bottom;
            this.labInfo.Height = 16;
            this.labInfo.BackColor = Color.Transparent;
            this.labInfo.TextAlign = ContentAlignment.MiddleCenter;
            this.labInfo.Visible = false;
            this.lab.Dock = DockStyle.Fill;
            this.lab.TextAlign = ContentAlignment.MiddleCenter;
            this.lab.BackColor = Color.Transparent;
            foreach (Control c in new Control[] { this.lab, this.btnFunHotKey, this.labInfo })
            {
                c.Click += (s, e) => this.OnClick(e);
                this.Controls.Add(c);
            }
        }

        public string labStr { get { return this.lab.Text; } set { this.lab.Text = value; } }
        public Color labStrColor { get { return this.lab.ForeColor; } set { this.lab.ForeColor = value; } }
        public Font labStrFont { get { return this.lab.Font; } set { this.lab.Font = value; } }
        public string labHotKey { get { return this.btnFunHotKey.Text; } set { this.btnFunHotKey.Text = value; } }
        public Color labStrHotKeyColor { get { return this.btnFunHotKey.ForeColor; } set { this.btnFunHotKey.ForeColor = value; } }
        public Font labStrHotKeyFont { get { return this.btnFunHotKey.Font; } set { this.btnFunHotKey.Font = value; } }
        public ContentAlignment KeyTextAlign { get { return this.btnFunHotKey.TextAlign; } set { this.btnFunHotKey.TextAlign = value; } }
        public ContentAlignment HotKeyTextAlign { get { return this.lab.TextAlign; } set { this.lab.TextAlign = value; } }
        public string labId { get; set; }
        public bool IsPaintBorder { get; set; }
        public Color BorderColor { get { return this._borderColor; } set { this._borderColor = value; this.Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.IsPaintBorder) return;
            using (Pen pen = new Pen(this._borderColor))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }
    }
}
