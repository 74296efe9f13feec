using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 图片按钮：背景图加居中文字。IsActive 0 为普通，1 为选中，2 为固定图（点击不换图，仍响应点击）。
    /// </summary>
    public class enterCon : UserControl
    {
        public delegate void OnMouseDownDelegate(object sender, MouseEventArgs e);

        public event OnMouseDownDelegate MouseDownEvent;
        public event EventHandler eleClick;

        private readonly Label lab = new Label();
        private Image _defaultBackImage;
        private int _isActive;

        public enterCon()
        {
            this.lab.Dock = DockStyle.Fill;
            this.lab.BackColor = Color.Transparent;
            this.lab.TextAlign = ContentAlignment.MiddleCenter;
            this.lab.MouseDown += (s, e) => this.OnMouseDown(e);
            this.lab.MouseUp += (s, e) => this.OnMouseUp(e);
            this.lab.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.lab);
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }

        public string labStrText { get { return this.lab.Text; } set { this.lab.Text = value; } }
        public string BtnText { get { return this.labStrText; } set { this.labStrText = value; } }
        public string BtnId { get; set; }
        public Font labFont { get { return this.lab.Font; } set { this.lab.Font = value; } }
        public Color labColor { get { return this.lab.ForeColor; } set { this.lab.ForeColor = value; } }
        public ImageLayout labImageLayout { get { return this.BackgroundImageLayout; } set { this.BackgroundImageLayout = value; } }
        public Image MouseClickImage { get; set; }
        public Label labStr { get { return this.lab; } }

        public Image defaultBackImage
        {
            get { return this._defaultBackImage; }
            set { this._defaultBackImage = value; if (this._isActive == 0) this.BackgroundImage = value; }
        }

        public int IsActive
        {
            get { return this._isActive; }
            set { this._isActive = value; if (value == 1 && this.MouseClickImage != null) this.BackgroundImage = this.MouseClickImage; else if (value == 0 && this._defaultBackImage != null) this.BackgroundImage = this._defaultBackImage; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this._isActive != 2 && this.MouseClickImage != null) this.BackgroundImage = this.MouseClickImage;
            base.OnMouseDown(e);
            if (this.MouseDownEvent != null) this.MouseDownEvent(this, e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this._isActive == 0 && this._defaultBackImage != null) this.BackgroundImage = this._defaultBackImage;
            base.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (!this.Enabled) return;
            base.OnClick(e);
            if (this.eleClick != null) this.eleClick(this, e);
        }
    }
}
