using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.Btn
{
    /// <summary>
    /// 设置菜单按钮：左侧图标（LogoImage）和文字（LabText）。
    /// </summary>
    public class BaseMenuButton : UserControl
    {
        private readonly PictureBox pic = new PictureBox();
        private readonly Label lab = new Label();

        public BaseMenuButton()
        {
            this.pic.Dock = DockStyle.Left;
            this.pic.Width = 40;
            this.pic.SizeMode = PictureBoxSizeMode.CenterImage;
            this.lab.Dock = DockStyle.Fill;
            this.lab.TextAlign = ContentAlignment.MiddleLeft;
            this.pic.Click += (s, e) => this.OnClick(e);
            this.lab.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.lab);
            this.Controls.Add(this.pic);
        }

        public string LabText { get { return this.lab.Text; } set { this.lab.Text = value; } }
        public Image LogoImage { get { return this.pic.Image; } set { this.pic.Image = value; this.pic.Visible = value != null; } }
        public Color BackgroundColor { get { return this.BackColor; } set { this.BackColor = value; } }
        public Color FontColor { get { return this.lab.ForeColor; } set { this.lab.ForeColor = value; } }
        public Font FontStyle { get { return this.lab.Font; } set { this.lab.Font = value; } }
    }
}
