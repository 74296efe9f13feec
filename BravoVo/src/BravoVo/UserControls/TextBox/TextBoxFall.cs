using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.TextBox
{
    /// <summary>
    /// 带边框的输入框：内含一个 TextBox（textBox），回车时执行 NextStep。
    /// </summary>
    public class TextBoxFall : UserControl
    {
        public System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();
        private Color _borderColor = Color.FromArgb(204, 204, 204);

        public Action NextStep;

        public TextBoxFall()
        {
            this.textBox.BorderStyle = BorderStyle.None;
            this.textBox.Location = new Point(4, 4);
            this.textBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.textBox.TextChanged += (s, e) => this.OnTextChanged(e);
            this.textBox.KeyDown += (s, e) => { this.OnKeyDown(e); if (e.KeyCode == Keys.Enter && this.NextStep != null) this.NextStep(); };
            this.textBox.KeyPress += (s, e) => this.OnKeyPress(e);
            this.textBox.KeyUp += (s, e) => this.OnKeyUp(e);
            this.textBox.Enter += (s, e) => this.OnEnter(e);
            this.textBox.Leave += (s, e) => this.OnLeave(e);
            this.textBox.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.textBox);
            this.BackColor = Color.White;
            this.Padding = new Padding(1);
        }

        // Laid out after the form's auto-scaling, which scales the inner box again after this
        // control's own new size (where the form's font measures otherwise, as under Mono).
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            this.textBox.Left = 4;
            this.textBox.Width = Math.Max(0, this.Width - 8);
            this.textBox.Top = Math.Max(1, (this.Height - this.textBox.Height) / 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(this._borderColor))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }

        public override string Text { get { return this.textBox.Text; } set { this.textBox.Text = value; } }
        public override Font Font { get { return base.Font; } set { base.Font = value; this.textBox.Font = value; } }
        public override Color ForeColor { get { return this.textBox.ForeColor; } set { this.textBox.ForeColor = value; } }
        public Color BorderColor { get { return this._borderColor; } set { this._borderColor = value; this.Invalidate(); } }
        public Color NewBackColor { get { return this.textBox.BackColor; } set { this.textBox.BackColor = value; this.BackColor = value; } }
        public HorizontalAlignment TextAlignn { get { return this.textBox.TextAlign; } set { this.textBox.TextAlign = value; } }
        public int TextIndex { get; set; }
        public bool ReadOnly { get { return this.textBox.ReadOnly; } set { this.textBox.ReadOnly = value; } }
        public int MaxLength { get { return this.textBox.MaxLength; } set { this.textBox.MaxLength = value; } }
        public bool Multiline { get { return this.textBox.Multiline; } set { this.textBox.Multiline = value; } }
        public char PasswordChar { get { return this.textBox.PasswordChar; } set { this.textBox.PasswordChar = value; } }
        public bool UseSystemPasswordChar { get { return this.textBox.UseSystemPasswordChar; } set { this.textBox.UseSystemPasswordChar = value; } }
        public override bool Focused { get { return this.textBox.Focused; } }

        public new bool Focus()
        {
            return this.textBox.Focus();
        }

        public void SelectAll()
        {
            this.textBox.SelectAll();
        }

        public void FocusAndSelectAll()
        {
            this.textBox.Focus();
            this.textBox.SelectAll();
        }
    }
}
