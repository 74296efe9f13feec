using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 无边框弹出窗体的基类：顶部标题栏（labtit/lableTitle，panClose 关闭），内容放在 panCon 中。
    /// Esc 或点击关闭时先触发 eleClickClose，没有订阅者时以 Cancel 关闭窗口。
    /// </summary>
    public class Pageborder : Form
    {
        protected Panel panTitle;
        protected Label labtit;
        protected Label lableTitle;
        protected Panel panClose;
        protected Panel panCon;

        public event EventHandler eleClickClose;

        private Point downPoint;

        public Pageborder()
        {
            this.panTitle = new Panel();
            this.labtit = new Label();
            this.lableTitle = new Label();
            this.panClose = new Panel();
            this.panCon = new Panel();
            this.SuspendLayout();
            this.panTitle.Dock = DockStyle.Top;
            this.panTitle.Height = 31;
            this.panTitle.AutoSize = true;
            this.panTitle.BackColor = Color.FromArgb(56, 137, 255);
            this.labtit.AutoSize = true;
            this.labtit.BackColor = Color.Transparent;
            this.labtit.ForeColor = Color.White;
            this.labtit.Font = new Font("微软雅黑", 10.5F);
            this.labtit.Location = new Point(12, 5);
            this.lableTitle.BackColor = Color.Transparent;
            this.lableTitle.ForeColor = Color.White;
            this.lableTitle.Font = new Font("微软雅黑", 12F);
            this.lableTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.lableTitle.Location = new Point(12, 0);
            this.lableTitle.Size = new Size(300, 31);
            this.panClose.Dock = DockStyle.Right;
            this.panClose.Width = 54;
            this.panClose.Cursor = Cursors.Hand;
            this.panClose.Paint += (s, e) =>
            {
                using (Pen pen = new Pen(Color.White, 2))
                {
                    int c = this.panClose.Width / 2, h = this.panClose.Height / 2;
                    e.Graphics.DrawLine(pen, c - 8, h - 8, c + 8, h + 8);
                    e.Graphics.DrawLine(pen, c + 8, h - 8, c - 8, h + 8);
                }
            };
            this.panClose.Click += (s, e) => this.DoClose();
            this.panTitle.Controls.Add(this.labtit);
            this.panTitle.Controls.Add(this.lableTitle);
            this.panTitle.Controls.Add(this.panClose);
            this.panTitle.MouseDown += (s, e) => this.downPoint = e.Location;
            this.panTitle.MouseMove += (s, e) =>
            {
                if (e.Button == MouseButtons.Left)
                    this.Location = new Point(this.Left + e.X - this.downPoint.X, this.Top + e.Y - this.downPoint.Y);
            };
            this.panCon.Dock = DockStyle.Fill;
            this.panCon.BackColor = Color.White;
            this.Controls.Add(this.panCon);
            this.Controls.Add(this.panTitle);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.KeyPreview = true;
            this.ResumeLayout(false);
        }

        public Size TitleSize { get { return this.panTitle.Size; } set { this.panTitle.Size = value; } }

        private void DoClose()
        {
            if (this.eleClickClose != null)
            {
                this.eleClickClose(this, EventArgs.Empty);
                return;
            }
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.DoClose();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
