using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BravoVo.MenuSetting;
using PriroVex;
using PriroVex.Service;

namespace BravoVo.Trans
{
    /// <summary>
    /// 同步数据：联网时从总部下载全部基础资料（与登录同步相同的同步引擎），界面显示进度；断网时不能同步。
    /// </summary>
    public class TransHome : Form, IMessageNotify
    {
        private readonly Label labMsg = new Label();
        private readonly Button btnStart = new Button();
        private readonly Button btnClose = new Button();

        public TransHome()
        {
            this.Text = "同步数据";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(420, 160);
            this.labMsg.Location = new Point(20, 20);
            this.labMsg.Size = new Size(380, 70);
            this.labMsg.Text = "点击“开始同步”从总部下载基础资料。";
            this.btnStart.Text = "开始同步";
            this.btnStart.Location = new Point(220, 110);
            this.btnStart.Click += new EventHandler(this.btnStart_Click);
            this.btnClose.Text = "关闭";
            this.btnClose.Location = new Point(320, 110);
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.btnClose;
            this.Controls.AddRange(new Control[] { this.labMsg, this.btnStart, this.btnClose });
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("当前断网状态，不能同步数据。");
                return;
            }
            this.btnStart.Enabled = false;
            this.btnClose.Enabled = false;
            this.NotifyUI("正在同步数据…");
            SyncEngine engine = new SyncEngine(this, true, true, 2, "");
            new Thread(engine.StartSync) { IsBackground = true }.Start();
        }

        private void OnUI(Action a)
        {
            if (this.IsDisposed) return;
            if (this.InvokeRequired) this.BeginInvoke(a);
            else a();
        }

        public void NotifyUI(string message)
        {
            this.OnUI(() => this.labMsg.Text = message);
        }

        public void AlertUI(string message)
        {
            this.OnUI(() => MessageHelper.ShowInfo(message));
        }

        public void OnEntityEventNotify(object sender, EntityEventArgs e)
        {
            this.OnUI(() => this.labMsg.Text = "正在同步：" + e.EntityName + " " + e.Message);
        }

        public void OnSyncCompleted()
        {
            this.OnUI(() => { this.labMsg.Text = "同步完成。"; this.btnStart.Enabled = true; this.btnClose.Enabled = true; });
            Share.Log("手动同步数据完成", true);
        }

        public void OnInternetUnAvalibale()
        {
            this.OnUI(() => { this.labMsg.Text = "网络不通，同步中止。"; this.btnStart.Enabled = true; this.btnClose.Enabled = true; });
        }

        public event EventHandler OnDisposed;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && this.OnDisposed != null) this.OnDisposed(this, EventArgs.Empty);
        }

        public void OnStartSync()
        {
            this.NotifyUI("开始同步…");
        }

        public void OnInitRunningItems()
        {
        }

        public void OnSqlUnAvaliable()
        {
            this.OnUI(() => { this.labMsg.Text = "本地数据库不可用，同步中止。"; this.btnStart.Enabled = true; this.btnClose.Enabled = true; });
        }

        public void OnWcfUnAvaliable()

        {
            this.OnUI(() => { this.labMsg.Text = "服务器连接失败，同步中止。"; this.btnStart.Enabled = true; this.btnClose.Enabled = true; });
        }
    }
}
