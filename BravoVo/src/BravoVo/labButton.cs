using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo
{
    /// <summary>
    /// 文字按钮：点击时可高亮（IsClickHeight），defaultColor/defaultForeColor 为未选中时的颜色。
    /// </summary>
    public class labButton : UserControl
    {
        private readonly Label lab = new Label();

        public labButton()
        {
            this.lab.Dock = DockStyle.Fill;
            this.lab.BackColor = Color.Transparent;
            this.lab.TextAlign = ContentAlignment.MiddleCenter;
            this.lab.Click += (s, e) => this.OnClick(e);
            this.Controls.Add(this.lab);
        }

        public string labText { get { return this.lab.Text; } set { this.lab.Text = value; } }
        public Color labForeColor { get { return this.lab.ForeColor; } set { this.lab.ForeColor = value; } }
        public Font labFont { get { return this.lab.Font; } set { this.lab.Font = value; } }
        public Color defaultColor { get; set; }
        public Color defaultForeColor { get; set; }
        public bool IsClickHeight { get; set; }

        public void SetControlVisible(bool visible)
        {
            this.Visible = visible;
        }
    }
}
