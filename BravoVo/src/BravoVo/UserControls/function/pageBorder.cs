using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.function
{
    /// <summary>
    /// 页面边框：顶部标题栏（标题文字、关闭按钮 ShowClose，颜色 TitleBackColor，按住可拖动所在窗口），
    /// 其余为页面主体（BackColor）。
    /// </summary>
    public class pageBorder : UserControl
    {
        private readonly Panel panTitle = new Panel();
        private readonly Label lab = new Label();
        private readonly Label labClose = new Label();
        private Point downPoint;

        public event EventHandler eleClickClose;

        public pageBorder()
        {
            this.labClose.Text = "×";
            this.labClose.Dock = DockStyle.Right;
            this.labClose.Width = 40;
            this.labClose.TextAlign = ContentAlignment.MiddleCenter;
            this.labClose.ForeColor = Color.White;
            this.labClose.Font = new Font("微软雅黑", 14F);
            this.labClose.Click += (s, e) => this.OnClose();
            this.lab.Dock = DockStyle.Fill;
            this.lab.TextAlign = ContentAlignment.MiddleLeft;
            this.lab.ForeColor = Color.White;
            this.lab.Font = new Font("微软雅黑", 12F);
            this.lab.MouseDown += (s, e) => this.downPoint = e.Location;
            this.lab.MouseMove += (s, e) =>
            {
                Form form = this.FindForm();
                if (e.Button == MouseButtons.Left && form != null)
                    form.Location = new Point(form.Left + e.X - this.downPoint.X, form.Top + e.Y - this.downPoint.Y);
            };
            this.panTitle.Dock = DockStyle.Top;
            this.panTitle.Height = 31;
            this.panTitle.BackColor = Color.FromArgb(56, 137, 255);
            this.panTitle.Controls.Add(this.lab);
            this.panTitle.Controls.Add(this.labClose);
            this.Controls.Add(this.panTitle);
        }

        public string labStrText { get { return this.lab.Text; } set { this.lab.Text = value; } }
        /// <summary>标题文字标签。</summary>
        public Label labtit { get { return this.lab; } }

        public Color TitleBackColor { get { return this.panTitle.BackColor; } set { this.panTitle.BackColor = value; } }
        public bool ShowClose { get { return this.labClose.Visible; } set { this.labClose.Visible = value; } }

        private void OnClose()
        {
            if (this.eleClickClose != null)
            {
                this.eleClickClose(this, EventArgs.Empty);
                return;
            }
            Form form = this.FindForm();
            if (form != null) form.Close();
        }
    }
}
