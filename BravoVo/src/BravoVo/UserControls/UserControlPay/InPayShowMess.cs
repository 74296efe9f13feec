using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>
    /// 支付进行中的提示窗：显示 Message 并每秒追加一个点；付款线程结束时调用 CloseTimer 和 Close。
    /// </summary>
    public class InPayShowMess : Form
    {
        private readonly Label labMsg = new Label();
        private readonly Timer timer = new Timer();
        private int dots;

        public InPayShowMess()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Size = new Size(360, 120);
            this.BackColor = Color.White;
            this.labMsg.Dock = DockStyle.Fill;
            this.labMsg.TextAlign = ContentAlignment.MiddleCenter;
            this.labMsg.Font = new Font("微软雅黑", 14F);
            this.Controls.Add(this.labMsg);
            this.timer.Interval = 1000;
            this.timer.Tick += (s, e) =>
            {
                this.dots = (this.dots + 1) % 4;
                this.labMsg.Text = this.Message + new string('.', this.dots);
            };
            this.Shown += (s, e) => { this.labMsg.Text = this.Message; this.timer.Start(); };
        }

        /// <summary>
        /// 提示文字
        /// </summary>
        public string Message { get; set; }

        public void CloseTimer()
        {
            if (this.InvokeRequired) { this.Invoke(new Action(this.CloseTimer)); return; }
            this.timer.Stop();
        }

        public new void Close()
        {
            if (this.InvokeRequired) { this.Invoke(new Action(this.Close)); return; }
            base.Close();
        }
    }
}
