using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 三态图片按钮：默认、悬停、按下各一张背景图，Content 为按钮文字。
    /// </summary>
    public class ImageButton : Button
    {
        private Image _defaultBgImage;

        public ImageButton()
        {
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }

        public Image DefaultBgImage { get { return this._defaultBgImage; } set { this._defaultBgImage = value; this.BackgroundImage = value; } }
        public Image MoueseHoverBgImage { get; set; }
        public Image MouseClickImage { get; set; }
        public string Content { get { return this.Text; } set { this.Text = value; } }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (this.MoueseHoverBgImage != null) this.BackgroundImage = this.MoueseHoverBgImage;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.BackgroundImage = this._defaultBgImage;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            if (this.MouseClickImage != null) this.BackgroundImage = this.MouseClickImage;
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            this.BackgroundImage = this.MoueseHoverBgImage ?? this._defaultBgImage;
            base.OnMouseUp(mevent);
        }
    }
}
