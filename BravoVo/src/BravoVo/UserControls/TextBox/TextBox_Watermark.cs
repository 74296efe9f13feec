using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.TextBox
{
    /// <summary>
    /// 带提示文字的输入框：为空且未获得焦点时显示 DefaultText（灰色）。FormatNum 为小数位数（0 为整数，-1 不限）时只收数字和小数点。
    /// </summary>
    public class TextBox_Watermark : System.Windows.Forms.TextBox
    {
        private string _defaultText = "";
        private Color _foreColor = Color.Black;

        public int FormatNum { get; set; } = -1;

        public TextBox_Watermark()
        {
            // the forms' designers give it a transparent background
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public string DefaultText { get { return this._defaultText; } set { this._defaultText = value ?? ""; this.SetColor(); } }
        public string defaultText { get { return this._defaultText; } }

        public void SetColor()
        {
            if (string.IsNullOrEmpty(this.Text) || this.Text == this._defaultText)
            {
                if (!this.Focused) { base.Text = this._defaultText; base.ForeColor = Color.Gray; }
            }
            else
            {
                base.ForeColor = this._foreColor;
            }
        }

        public override Color ForeColor { get { return base.ForeColor; } set { this._foreColor = value; base.ForeColor = value; } }

        protected override void OnEnter(EventArgs e)
        {
            if (this.Text == this._defaultText) { base.Text = ""; base.ForeColor = this._foreColor; }
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            this.SetColor();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (this.FormatNum >= 0 && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.' || this.FormatNum == 0))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        public void ControlFocus()
        {
            this.Focus();
        }

        public void ControlSelectAll()
        {
            this.Focus();
            this.SelectAll();
        }
    }
}
