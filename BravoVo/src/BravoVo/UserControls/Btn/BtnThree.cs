using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.Btn
{
    /// <summary>
    /// 可选中的功能按钮（会员管理、经营分析的标题栏）：文字、快捷键 HotKey，
    /// 普通/选中两套背景色与字色；点击时先触发 eleClick，再置为选中。
    /// </summary>
    public class BtnThree : UserControl
    {
        private readonly Label lab = new Label();
        private BtnThreeSelectStatus _selectStatus = BtnThreeSelectStatus.Default;
        private Color _defaultBackColor = Color.FromArgb(208, 214, 226);
        private Color _defaultFontColor = Color.FromArgb(51, 51, 51);
        private Color _selectedBackColor = Color.FromArgb(4, 146, 255);
        private Color _selectdFontColor = Color.White;

        public event EventHandler eleClick;

        public BtnThree()
        {
            this.lab.Dock = DockStyle.Fill;
            this.lab.TextAlign = ContentAlignment.MiddleCenter;
            this.lab.BackColor = Color.Transparent;
            this.lab.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.lab);
            this.Cursor = Cursors.Hand;
        }

        public string BtnText { get { return this.lab.Text; } set { this.lab.Text = value; } }
        public Font BtnFont { get { return this.lab.Font; } set { this.lab.Font = value; } }
        public Color BtnForeColor { get { return this.lab.ForeColor; } set { this.lab.ForeColor = value; } }
        public Keys HotKey { get; set; }

        public new Color DefaultBackColor { get { return this._defaultBackColor; } set { this._defaultBackColor = value; this.ApplyStatus(); } }
        public Color DeFaultFontColor { get { return this._defaultFontColor; } set { this._defaultFontColor = value; this.ApplyStatus(); } }
        public Color SelectedBackColor { get { return this._selectedBackColor; } set { this._selectedBackColor = value; this.ApplyStatus(); } }
        public Color SelectdFontColor { get { return this._selectdFontColor; } set { this._selectdFontColor = value; this.ApplyStatus(); } }

        public BtnThreeSelectStatus SelectStatus
        {
            get { return this._selectStatus; }
            set { this._selectStatus = value; this.ApplyStatus(); }
        }

        private void ApplyStatus()
        {
            bool selected = this._selectStatus != BtnThreeSelectStatus.Default;
            this.BackColor = selected ? this._selectedBackColor : this._defaultBackColor;
            this.lab.ForeColor = selected ? this._selectdFontColor : this._defaultFontColor;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.eleClick != null) this.eleClick(this, e);
            this.SelectStatus = BtnThreeSelectStatus.Selected;
        }
    }
}
