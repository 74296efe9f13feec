/*
 * Collects the files in the application directory into a single zip and uploads it to the server
 * in pieces, with the work done on a BackgroundWorker. Load wires the worker's events. The upload
 * button starts the worker only when the machine is online and no run is already in progress.
 * DoWork builds the archive with CreateZipFile and the recursive CompressDirectory, then sends it
 * in 100 KB chunks through SysClient, reporting a percentage after each chunk. The completion
 * handler shows success or failure, sets the bar, and disables the upload button after a
 * successful run.
 */
using ICSharpCode.SharpZipLib.Zip;
using CybeLix;
using BravoVo.MenuSetting;
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using PelroTor;
namespace BravoVo.FuctionForm
{
    public partial class UploadLocalFile : Pageborder
    {
        string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase.Replace("\\", "//");
        System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
        public UploadLocalFile()
        {
            this.InitializeComponent();
        }

        private void UploadLocalFile_Load(object sender, EventArgs e)
        {
            worker.DoWork += worker_DoWork;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.WorkerSupportsCancellation = true;
            label1.Text = "请点击“上传”按钮，将日志文件上传到服务器";
        }
        void worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            label1.Text = "正在上传文件...";
            if (this.progressBar.InvokeRequired) {
                this.progressBar.Invoke(new ThreadStart(() => {
                    progressBar.Value= e.ProgressPercentage;
                }));
            }
            else
            {
                this.progressBar.Value = e.ProgressPercentage;
                this.progressBar.Update();
            }
        }
        void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                string zipName = "pos_" + User.posBranchId + "_" + User.posId;
                // The archive is written inside the very directory being compressed. The ".zip"
                // filter in CompressDirectory is what keeps it, and any older zips, out of its own
                // contents.
                string zipPath = path + zipName + ".zip";
                if (CreateZipFile(path, zipPath))
                {
                    System.IO.FileInfo f = new System.IO.FileInfo(zipPath);
                    using (System.IO.FileStream fs = System.IO.File.OpenRead(f.FullName))
                    {
                        int fileLength = 1024 * 100;
                        CustomFileInfo customInfo = new CustomFileInfo();
                        customInfo.OffSet = 0;
                        customInfo.Name = f.Name;
                        customInfo.Length = fs.Length;
                        SysClient sysClient = new SysClient();
                        // The loop ends exactly when OffSet reaches Length, so an empty archive
                        // sends no chunks at all.
                        while ((customInfo.Length != customInfo.OffSet))
                        {
                            // Each chunk is the smaller of the remaining bytes and 102400. For a
                            // 250000-byte zip this gives chunks of 102400, 102400 and 45200, with
                            // progress reported as 40, 81 and 100.
                            customInfo.SendByte = new byte[(customInfo.Length - customInfo.OffSet) <= fileLength ? (customInfo.Length - customInfo.OffSet) : fileLength];
                            fs.Position = customInfo.OffSet;
                            fs.Read(customInfo.SendByte, 0, customInfo.SendByte.Length);
                            // The same CustomFileInfo object is sent for every chunk, with OffSet
                            // still at the chunk's start position. OffSet is advanced only after
                            // the call returns.
                            sysClient.UploadFileInfo(customInfo);
                            customInfo.OffSet = customInfo.OffSet + customInfo.SendByte.Length;
                            int progress = (int)((((double)customInfo.OffSet) / ((double)customInfo.Length)) * 100);
                            (sender as System.ComponentModel.BackgroundWorker).ReportProgress(progress);
                        }
                    }
                    // Every path through DoWork sets e.Result to a bool, including the exception
                    // path, so the unboxing cast in the completion handler always has a value to
                    // read.
                    e.Result = true;
                }
                else {
                    e.Result = false;
                }

            }
            catch (Exception ex)
            {
                e.Result = false;
                Share.Log("上传日志文件 (worker_DoWork)出错：" + ex.Message); 
            }

        }
        void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Int32 progress = 0;
            // On failure the bar is reset to 0. On success it is forced to 100 and the upload
            // button is disabled, so the same form cannot send the file a second time.
            if ((bool)e.Result==false) {
                label1.Text = "上传文件失败";
            }
            else
            {
                label1.Text = "上传文件成功";
                progress = 100;
                if (this.InvokeRequired)
                {
                    this.Invoke(new ThreadStart(() => {
                        enterCon.Enabled = false;
                    }));
                }
                else {
                    enterCon.Enabled = false;
                }
            }

            if (progressBar.InvokeRequired)
            {
                progressBar.Invoke(new ThreadStart(delegate ()
                {
                    progressBar.Value = progress;
                }));
            }
            else {

                progressBar.Value = progress;
            }
        }
        private bool CreateZipFile(string filesPath, string zipFilePath)
        {
            // A missing directory returns false without logging anything, and DoWork reports that
            // as a failed upload.
            if (!System.IO.Directory.Exists(filesPath))
            { //压缩目录不存在
                return false;
            }
            try
            {
                using (ZipOutputStream s = new ZipOutputStream(File.Create(zipFilePath)))
                {
                    // In SharpZipLib, level 9 is the maximum compression on its 0–9 scale.
                    s.SetLevel(9); // 压缩质量和压缩速度的平衡点

                    byte[] buffer = new byte[4096];
                    // Passing the root as both the base and the current directory gives top-level
                    // files entry names without any folder prefix.
                    CompressDirectory(filesPath, filesPath, s, buffer);

                    // Finish writes the zip's central directory. The archive is only complete
                    // after this call, before the stream is disposed.
                    s.Finish();
                    s.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                Share.Log("上传日志文件 (CreateZipFile)出错：" + ex.Message);
                return false;
            }
        }

        public void CompressDirectory(string DirFilesPath, string FilePath, ZipOutputStream s, byte[] buffer)
        {

            DirFilesPath = DirFilesPath.TrimEnd('/') + "//";
            string[] filenames = Directory.GetFiles(FilePath); // 文件

            string[] dirs = Directory.GetDirectories(FilePath);  // 文件夹
            var zipPath = FilePath.Replace(DirFilesPath, "");
            if (zipPath != "")
            {
                zipPath = zipPath.Replace("//", "/") + "/";
            }
            foreach (string file in filenames)
            {
                // The extension is lowercased before the check, so uppercase ".DLL" or ".PNG"
                // files are skipped too. Files with any other extension, or with none, are added.
                if (!new[] { ".zip", ".exe", ".dll", ".pdb", ".ico", ".png", ".jpg", ".gif" }.Contains(Path.GetExtension(file).ToLower()))
                {
                    ZipEntry entry = new ZipEntry(zipPath + Path.GetFileName(file));
                    // The entry is stamped with the time of zipping, not with the file's own
                    // modified time.
                    entry.DateTime = DateTime.Now;

                    s.PutNextEntry(entry);

                    using (FileStream fs = File.OpenRead(file))
                    {
                        int sourceBytes;

                        // The final Read returns 0 and writes zero bytes, which ends the copy
                        // without adding anything.
                        do
                        {
                            sourceBytes = fs.Read(buffer, 0, buffer.Length);
                            s.Write(buffer, 0, sourceBytes);
                        } while (sourceBytes > 0);
                    }
                }
            }

            // 若当前文件夹包含子文件夹
            foreach (string dir in dirs)
            {
                // 添加 空文件夹

                ZipEntry entry = new ZipEntry(dir.Replace(DirFilesPath, "").Replace("//", "/") + "/");
                // Each subdirectory gets an entry ending in "/" before its contents are added, so
                // empty folders still appear in the archive.
                s.PutNextEntry(entry);

                // 递归调用方法本身
                CompressDirectory(DirFilesPath, dir, s, buffer);
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            // CancelAsync only raises a request flag on the worker. The form closes whether or not
            // the worker stops.
            if (worker.IsBusy) {
                worker.CancelAsync();
            }
            this.Close();
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 0x100;
            int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        btn_close_Click(null, null);
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void enterCon_Click(object sender, EventArgs e)
        {
            // Uses the shared MainMenuForm.isInternet flag to refuse to start the upload while
            // offline.
            if (!MainMenuForm.isInternet) {
                MessageHelper.ShowInfo("当前断网状态，无法上传日志。");
                return;
            }
            // The IsBusy guard stops a second click from calling RunWorkerAsync on a running
            // worker, which would throw InvalidOperationException.
            if (!worker.IsBusy) {
                worker.RunWorkerAsync(path);
                // This text shows while the archive is being built. It is replaced by
                // ProgressChanged once the first chunk is sent.
                label1.Text = "正在压缩文件...";
            }
            
        }
       
    }
}
