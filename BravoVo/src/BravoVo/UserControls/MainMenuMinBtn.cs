using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 功能菜单按钮：背景图、功能名称和右上角的快捷键。
    /// </summary>
    public class MainMenuMinBtn : UserControl
    {
        private readonly Label lab = new Label();
        private readonly Label labKey = new Label();

        public MainMenuMinBtn()
        {
            this.labKey.Dock = DockStyle.Top;
            this.labKey.Height = 20;
            this.labKey.TextAlign = ContentAlignment.MiddleRight;
            this.labKey.BackColor = Color.Transparent;
            this.lab.Dock = DockStyle.Fill;
            this.lab.TextAlign = ContentAlignment.MiddleCenter;
            this.lab.BackColor = Color.Transparent;
            this.lab.Click += (s, e) => this.OnClick(e);
            this.labKey.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.lab);
            this.Controls.Add(this.labKey);
        }

        public string labStr { get { return this.lab.Text; } set { this.lab.Text = value; } }
        public Font labStrFont { get { return this.lab.Font; } set { this.lab.Font = value; } }
        public Color labStrForeColor { get { return this.lab.ForeColor; } set { this.lab.ForeColor = value; } }
        public string hotKey { get { return this.labKey.Text; } set { this.labKey.Text = value; } }
        public Font hotKeyFont { get { return this.labKey.Font; } set { this.labKey.Font = value; } }
        public Color hotKeyForeColor { get { return this.labKey.ForeColor; } set { this.labKey.ForeColor = value; } }
        public bool HideHotKey { get { return !this.labKey.Visible; } set { this.labKey.Visible = !value; } }
        public Image backImg { get { return this.BackgroundImage; } set { this.BackgroundImage = value; } }
    }
}
