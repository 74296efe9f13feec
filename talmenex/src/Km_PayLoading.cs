using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

namespace talmenex
{
    /// <summary>
    /// 等待提示: shows Km_LoadingForm while a provider polls for the result, and waits without
    /// freezing the till's window.
    /// </summary>
    public static class Km_PayLoading
    {
        private static Km_LoadingForm _form;

        public static void StartLoading()
        {
            EndLoading();
            _form = new Km_LoadingForm();
            _form.Show();
            Application.DoEvents();
        }

        public static void EndLoading()
        {
            if (_form != null)
            {
                _form.Close();
                _form.Dispose();
                _form = null;
            }
        }

        /// <summary>
        /// 等待 second 秒
        /// </summary>
        public static void Sleep(int second)
        {
            SleepEx(second * 1000);
        }

        /// <summary>
        /// 等待 millisecond 毫秒, handling window messages meanwhile
        /// </summary>
        public static void SleepEx(int millisecond)
        {
            DateTime end = DateTime.Now.AddMilliseconds(millisecond);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(Math.Max(0, Math.Min(50, (int)(end - DateTime.Now).TotalMilliseconds)));
            }
        }
    }

    /// <summary>
    /// 等待窗体 ("正在查询交易结果...")
    /// </summary>
    public class Km_LoadingForm : Form
    {
        private Label lbl_msg;

        public Km_LoadingForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Size = new Size(300, 80);
            this.BackColor = Color.White;
            lbl_msg = new Label();
            lbl_msg.Dock = DockStyle.Fill;
            lbl_msg.TextAlign = ContentAlignment.MiddleCenter;
            lbl_msg.Font = new Font("宋体", 12F);
            lbl_msg.Text = "正在查询交易结果，请稍候...";
            this.Controls.Add(lbl_msg);
        }

        /// <summary>
        /// 圆角面板
        /// </summary>
        public class RoundPanel : Panel
        {
            private Color _back = Color.White;
            private int _matrixRound = 8;

            public RoundPanel()
            {
                this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            }

            /// <summary>
            /// 填充色
            /// </summary>
            public Color Back
            {
                get { return _back; }
                set { _back = value; Invalidate(); }
            }

            /// <summary>
            /// 圆角半径
            /// </summary>
            public int MatrixRound
            {
                get { return _matrixRound; }
                set { _matrixRound = value; Invalidate(); }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
                int d = Math.Max(1, Math.Min(_matrixRound * 2, Math.Min(r.Width, r.Height)));
                using (GraphicsPath path = new GraphicsPath())
                using (SolidBrush brush = new SolidBrush(_back))
                {
                    path.AddArc(r.X, r.Y, d, d, 180, 90);
                    path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
                    path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
                    path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
                    path.CloseFigure();
                    e.Graphics.FillPath(brush, path);
                }
            }
        }
    }
}
