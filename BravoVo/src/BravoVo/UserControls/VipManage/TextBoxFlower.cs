using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.VipManage
{
    /// <summary>
    /// 边框样式：颜色、线型、线宽。
    /// </summary>
    public class TextBoxBorderStyle
    {
        public Color Color { get; set; }
        public ButtonBorderStyle Style { get; set; }
        public int Width { get; set; }

        public TextBoxBorderStyle()
        {
            this.Color = Color.FromArgb(197, 197, 197);
            this.Style = ButtonBorderStyle.Solid;
            this.Width = 1;
        }
    }

    /// <summary>
    /// 会员界面的输入框：内含 textBox，按 FlowerBorderStyle 画边框，获得焦点时边框变蓝；
    /// 回车时执行 NextStep。
    /// </summary>
    public class TextBoxFlower : UserControl
    {
        public System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();
        private TextBoxBorderStyle _borderStyle = new TextBoxBorderStyle();

        public Action NextStep;

        public TextBoxFlower()
        {
            this.textBox.BorderStyle = BorderStyle.None;
            this.textBox.Location = new Point(6, 6);
            this.textBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.textBox.TextChanged += (s, e) => this.OnTextChanged(e);
            this.textBox.KeyDown += (s, e) => { this.OnKeyDown(e); if (e.KeyCode == Keys.Enter && this.NextStep != null) this.NextStep(); };
            this.textBox.KeyPress += (s, e) => this.OnKeyPress(e);
            this.textBox.KeyUp += (s, e) => this.OnKeyUp(e);
            this.textBox.Enter += (s, e) => { this.Invalidate(); this.OnEnter(e); };
            this.textBox.Leave += (s, e) => { this.Invalidate(); this.OnLeave(e); };
            this.textBox.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.textBox);
            this.BackColor = Color.White;
        }

        public TextBoxBorderStyle FlowerBorderStyle
        {
            get { return this._borderStyle; }
            set { this._borderStyle = value ?? new TextBoxBorderStyle(); this.Invalidate(); }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.textBox.Width = Math.Max(0, this.Width - 12);
            if (!this.textBox.Multiline) this.textBox.Top = Math.Max(1, (this.Height - this.textBox.Height) / 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color color = this.textBox.Focused ? Color.FromArgb(4, 146, 255) : this._borderStyle.Color;
            int w = Math.Max(1, this._borderStyle.Width);
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, color, w, this._borderStyle.Style, color, w, this._borderStyle.Style,
                color, w, this._borderStyle.Style, color, w, this._borderStyle.Style);
        }

        public override string Text { get { return this.textBox.Text; } set { this.textBox.Text = value; } }
        public override Font Font { get { return base.Font; } set { base.Font = value; this.textBox.Font = value; } }
        public override Color ForeColor { get { return this.textBox.ForeColor; } set { this.textBox.ForeColor = value; } }
        public bool ReadOnly { get { return this.textBox.ReadOnly; } set { this.textBox.ReadOnly = value; this.textBox.BackColor = this.BackColor; } }
        public int MaxLength { get { return this.textBox.MaxLength; } set { this.textBox.MaxLength = value; } }
        public bool Multiline { get { return this.textBox.Multiline; } set { this.textBox.Multiline = value; if (value) { this.textBox.Top = 6; this.textBox.Height = Math.Max(0, this.Height - 12); this.textBox.Anchor |= AnchorStyles.Bottom; } } }
        public char PasswordChar { get { return this.textBox.PasswordChar; } set { this.textBox.PasswordChar = value; } }
        public bool UseSystemPasswordChar { get { return this.textBox.UseSystemPasswordChar; } set { this.textBox.UseSystemPasswordChar = value; } }
        public new bool Focused { get { return this.textBox.Focused; } }

        public new bool Focus() { return this.textBox.Focus(); }
        public void SelectAll() { this.textBox.SelectAll(); }
        public void Clear() { this.textBox.Clear(); }

        /// <summary>
        /// 获得焦点并全选内容。
        /// </summary>
        public void FocusAndSelectAll()
        {
            this.textBox.Focus();
            this.textBox.SelectAll();
        }
    }

    /// <summary>
    /// 画有边框的面板（与 TextBoxFlower 同样的边框）。
    /// </summary>
    public class PanerFlower : Panel
    {
        public TextBoxBorderStyle FlowerBorderStyle { get; set; }

        public PanerFlower()
        {
            this.FlowerBorderStyle = new TextBoxBorderStyle();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, this.FlowerBorderStyle.Color, ButtonBorderStyle.Solid);
        }
    }
}
