using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.Btn
{
    /// <summary>
    /// 图片按钮：背景图、可选图标（LogoImage）和文字（label1），可画边框；点击触发 eleClick。
    /// </summary>
    public class Btn_Img : UserControl
    {
        public Label label1 = new Label();
        private readonly PictureBox pic = new PictureBox();
        private Color _borderColor = Color.FromArgb(216, 216, 216);

        public event EventHandler eleClick;

        public Btn_Img()
        {
            this.pic.Dock = DockStyle.Fill;
            this.pic.BackColor = Color.Transparent;
            this.pic.Visible = false;
            this.label1.Dock = DockStyle.Bottom;
            this.label1.Height = 24;
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.label1.BackColor = Color.Transparent;
            this.pic.Click += (s, e) => this.OnClick(e);
            this.label1.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.pic);
            this.Controls.Add(this.label1);
            this.PaintBorder = true;
        }

        public override string Text { get { return this.label1.Text; } set { this.label1.Text = value; } }
        public bool PaintBorder { get; set; }
        public Color BorderColor { get { return this._borderColor; } set { this._borderColor = value; this.Invalidate(); } }
        /// <summary>按钮上不显示的附带值（如所代表项目的名称）。</summary>
        public string hideName { get; set; }
        public Font LabFont { get { return this.label1.Font; } set { this.label1.Font = value; } }
        public Color LabFontColor { get { return this.label1.ForeColor; } set { this.label1.ForeColor = value; } }
        public Image LogoImage { get { return this.pic.Image; } set { this.pic.Image = value; this.pic.Visible = value != null; } }
        private ImageLayout _logoImageLayout = ImageLayout.None;
        public ImageLayout LogoImageLayout
        {
            get { return this._logoImageLayout; }
            set
            {
                this._logoImageLayout = value;
                this.pic.SizeMode = value == ImageLayout.Center ? PictureBoxSizeMode.CenterImage
                    : value == ImageLayout.Stretch ? PictureBoxSizeMode.StretchImage
                    : value == ImageLayout.Zoom ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.Normal;
            }
        }


        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.eleClick != null) this.eleClick(this, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.PaintBorder) return;
            using (Pen pen = new Pen(this._borderColor))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }
        }
    }
}
