using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using EllaDex.Util;

namespace EllaDex
{
    /// <summary>
    /// 升级工具主窗体：显示当前步骤与进度，在后台线程执行升级（升级结束后升级服务关闭程序）
    /// </summary>
    public partial class MainFrom : Form
    {
        public MainFrom()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 升级包下载与解压目录
        /// </summary>
        private static string DownloadDir
        {
            get { return Path.Combine(Application.StartupPath, "UpgradeDownload"); }
        }

        private void MainFrom_Shown(object sender, EventArgs e)
        {
            var worker = new Thread(() =>
            {
                var service = new UpgradeService(DownloadDir);
                service.ProgressChanged += (o, args) => ShowProgress(args);
                service.StartUpgrade();
            });
            worker.IsBackground = true;
            worker.Start();
        }

        private void ShowProgress(ProgressEventArgs args)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<ProgressEventArgs>(ShowProgress), args);
                return;
            }
            lblTitle.Text = args.Title;
            progressBar.Value = Math.Max(0, Math.Min(100, (int)(args.Progress * 100)));
        }
    }
}
