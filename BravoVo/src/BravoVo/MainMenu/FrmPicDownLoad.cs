/*
 * Lets the user download product pictures into an ItemPicture folder under the application's
 * startup path. On load or reload, the names of pictures already in that folder are sent to the
 * server, which returns the list still to fetch, and its count is shown as the remaining total.
 * Download runs DownLoad on a background thread. That thread fetches each picture in 100K chunks,
 * writes them to a .jpg named after the item id, and marshals progress and result text back to the
 * UI thread. The picture list and the worker thread are fields shared between the UI handlers and
 * that thread. Escape, F1 and F12 trigger the button handlers.
 */
using Quanerel.Core;
using CybeLix.Client;
using BelleLin;
using ElleRio.BaseInfo;
using ElleRio.Api;
using ElleRio.Upgrade.BaseInfo;
using BravoVo.FuctionForm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace BravoVo.MainMenu
{
    public partial class FrmPicDownLoad : Pageborder
    {
        /// <summary>
        /// Pictures the server reports as still to download. Each LoadData replaces it and the
        /// worker thread in DownLoad reads it. It can become null if the server call returns null,
        /// which btnDownLoad_Click checks for.
        /// </summary>
        List<ItemPicEntity> downPictureList = null;

        bool _isStop = false;
        /// <summary>
        /// Worker thread running DownLoad, kept so btnExit_Click can abort it when the form closes.
        /// </summary>
        Thread _thread = null;
        /// <summary>
        /// 初始化
        /// </summary>
        public FrmPicDownLoad()
        {
            InitializeComponent();
            downPictureList = new List<ItemPicEntity>();
        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmPicDownLoad_Load(object sender, EventArgs e)
        {
            // Shows the same folder that LoadData scans and DownLoad writes into.
            txtImagePath.Text = Path.Combine(Application.StartupPath, "ItemPicture");
            LoadData();
        }

        private void LoadData()
        {
            // Offline, nothing is sent, and the list and labels keep their previous values.
            if (MenuSetting.MainMenuForm.isInternet)
            {
                String strPath = Path.Combine(Application.StartupPath, "ItemPicture");
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                // The extension match is case-sensitive, so a file saved as .JPG is not listed and
                // the server will not count it as present.
                var list = Directory.GetFiles(strPath, "*.*", SearchOption.TopDirectoryOnly).Where(
                          s => s.EndsWith(".jpg") || s.EndsWith(".gif") || s.EndsWith(".bmp") || s.EndsWith(".png"));
                List<string> files = new List<string>();
                foreach (var s in list)
                {
                    FileInfo fileInfo = new FileInfo(s);
                    if (fileInfo.Extension == ".jpg" || 
                        fileInfo.Extension ==".gif" || 
                        fileInfo.Extension ==".bmp" || 
                        fileInfo.Extension ==".png")
                    {
                        string fileName = fileInfo.Name;
                        if (!string.IsNullOrEmpty(fileName) && fileName.Contains("."))
                        {
                            // Only the part before the first dot is kept, so both 'A001.jpg' and
                            // 'A001.v2.jpg' become 'A001'. These stems line up with DownLoad,
                            // which saves each picture as its item id plus .jpg.
                            fileName = BaseUtil.VarToStr(fileName.Split('.')[0]).Trim();
                        }
                        files.Add(fileName);
                    }
                }

                var client = new ClientApi();
                var request = new GetDownLoadPictureRequest() { Files = files };
                //获取图片名
                downPictureList = client.GetDownLoadPicture(request);
                if (downPictureList != null && downPictureList.Count > 0)
                {
                    lblCount.Text = downPictureList.Count.ToString();
                }
                else
                {
                    lblCount.Text = "0";
                }
                // Progress is reset so a freshly loaded list starts from 0%.
                proDownLoad.Value = 0;
                lblResult.Text = "0%";
            }
        }

        private void btnReLoad_Click(object sender, EventArgs e)
        {
            //重新下载文件列表
            if (MenuSetting.MainMenuForm.isInternet)
            {
                LoadData();
            }
            else
            {
                MessageHelper.ShowInfo("断网重新加载失败");
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            try
            {
                if (_thread != null)
                {
                    // Any exception from aborting is swallowed so the form still closes.
                    _thread.Abort();
                }
            }
            catch (Exception)
            {
            }
            this.Close();
        }

        #region 自动下载

        private delegate void downloadDelegate();

        /// <summary>
        /// Runs on the worker thread started by btnDownLoad_Click, so each UI change goes through
        /// Invoke, which blocks the worker until the UI thread has applied it. The direct branches
        /// only run if this is called on the UI thread.
        /// </summary>
        private void DownLoad()
        {
            if (this.btnDownLoad.InvokeRequired)
            {
                this.btnDownLoad.Invoke(new Action(() =>
                {
                    btnDownLoad.Enabled = false;
                    btnReLoad.Enabled = false;
                    proDownLoad.Value = 0;
                    txtInfo.AppendText(" 商品图片下载开始\r\n");
                }));
            }
            else
            {
                btnDownLoad.Enabled = false;
                btnReLoad.Enabled = false;
                proDownLoad.Value = 0;
                txtInfo.AppendText(" 商品图片下载开始\r\n");
            }

            int index = 0;
            var client = new ClientApi();
            string path = Path.Combine(Application.StartupPath, "ItemPicture");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            foreach (ItemPicEntity p in downPictureList)
            {
                // Items without an id are skipped without advancing index, so the branch that sets
                // exactly 100% is reached only if every item has an id.
                if (string.IsNullOrEmpty(p.ItemId))
                {
                    continue;
                }
                if (_isStop)
                {
                    return;
                }

                try
                {
                    KMFile file = new KMFile();
                    long offset = 0;
                    file.FielPath = BaseUtil.VarToStr(p.PicturePath).Trim();
                    file.FileName = BaseUtil.VarToStr(p.ItemId, "").Trim();
                    // The server is asked for at most 102400 bytes per request, and CurrentIndex
                    // tells it where the next chunk starts.
                    file.OffSet = 102400; //100K
                    string destFile = Path.Combine(path, file.FileName + ".jpg");
                    // The item id comes from the server and becomes a file name. An id such as
                    // '..\x' would resolve outside the picture folder, so it is rejected here and
                    // reported through the outer catch as a failed item.
                    if (!IsInsideFolder(path, destFile))
                    {
                        throw new InvalidOperationException("图片文件名无效：" + file.FileName);
                    }
                    string errMsg = string.Empty;
                    try
                    {
                    do
                    {
                        // Each pass reuses the file object returned by the previous response, so
                        // the position is reset and the previous chunk's data is cleared before
                        // the next request.
                        file.CurrentIndex = offset;
                        file.FileData = null;
                        file.OffSet = 102400; //100K

                        //分段获取
                        bool isBigPicture = this.chkBigPicture.Checked;
                        var request = new DownLoadPictureFileRequest { File = file, IsBigPicture = isBigPicture };
                        var response = client.DownLoadPictureFile(request);
                        // The response's file replaces the local one, so FileSize and the chunk
                        // data come from the server.
                        file = response.File;
                        errMsg = response.Msg;
                        if (file != null)
                        {
                            //内容写到文件中
                            using (FileStream fileStream = new FileStream(destFile, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                            {
                                // A newly opened stream starts at position 0, so seeking from
                                // Current lands at offset. OpenOrCreate keeps earlier chunks in
                                // place.
                                fileStream.Seek(offset, SeekOrigin.Current);
                                fileStream.Write(file.FileData, 0, file.FileData.Length);
                                fileStream.Flush();
                            }
                            // With a 250000-byte picture and full 102400-byte chunks, offset goes
                            // 102400, 204800, 250000. The loop ends after the third request, when
                            // offset is no longer below FileSize.
                            offset = offset + file.FileData.Length;

                        }
                        else
                        {
                            // A null file means the server sent no chunk. Its message, if any, is
                            // shown in the failure box before this item's transfer stops.
                            if (!string.IsNullOrEmpty(errMsg))
                            {
                                if (this.txtFail.InvokeRequired)
                                {
                                    this.txtFail.Invoke(new Action(() =>
                                    {
                                        this.txtFail.AppendText(" 注意：" + errMsg + "\r\n");
                                    }));
                                }
                                else
                                {
                                    this.txtFail.AppendText(" 注意：" + errMsg + "\r\n");
                                }
                            }
                            Share.Log("商品图片下载失败：" + errMsg, true);
                            // Chunks already written leave a partial picture: it is removed too.
                            if (offset > 0) File.Delete(destFile);
                            break;
                        }
                    } while (offset < file.FileSize);
                    }
                    catch
                    {
                        // A partly written picture is removed so the next reload lists it again.
                        if (File.Exists(destFile))
                        {
                            // After deleting, the rethrow reaches the outer catch, which reports
                            // the item.
                            File.Delete(destFile);
                        }
                        throw;
                    }
                    index++;
                    // Only when index equals Count is the bar set to exactly 100, avoiding any
                    // rounding left by the percentage formula.
                    if (index == downPictureList.Count)
                    {
                        #region 下载完成
                        if (this.btnDownLoad.InvokeRequired)
                        {
                            this.btnDownLoad.Invoke(new Action(() =>
                            {
                                proDownLoad.Value = 100;
                                lblResult.Text = "100%";
                                // The remaining count is read back from the label and lowered by
                                // one for each finished item.
                                lblCount.Text = BaseUtil.VarToStr(BaseUtil.VarToInt(lblCount.Text) - 1);
                                txtInfo.AppendText(" 商品：" + p.ItemId.Trim() + "  下载完成" + "(" + index.ToString() + ")\r\n");
                            }));
                        }
                        else
                        {
                            proDownLoad.Value = 100;
                            lblResult.Text = "100%";
                            lblCount.Text = BaseUtil.VarToStr(BaseUtil.VarToInt(lblCount.Text) - 1);
                            txtInfo.AppendText(" 商品：" + p.ItemId.Trim() + "  下载完成" + "(" + index.ToString() + ")\r\n");
                        }
                        #endregion
                    }
                    else
                    {
                        // Integer division rounds down: the 3rd of 7 pictures gives 300 / 7 = 42.
                        int i = 100 * index / downPictureList.Count;
                        if (this.btnDownLoad.InvokeRequired)
                        {
                            this.btnDownLoad.Invoke(new Action(() =>
                            {
                                proDownLoad.Value = i;
                                lblResult.Text = BaseUtil.VarToStr(i) + "%";
                                // Refresh repaints the percentage at once rather than waiting for
                                // the next paint cycle.
                                lblResult.Refresh();
                                lblCount.Text = BaseUtil.VarToStr(BaseUtil.VarToInt(lblCount.Text) - 1);
                                txtInfo.AppendText(" 商品：" + p.ItemId.Trim() + "  下载完成" + "(" + index.ToString() + ")\r\n");
                            }));
                        }
                        else
                        {
                            proDownLoad.Value = i;
                            lblResult.Text = BaseUtil.VarToStr(i) + "%";
                            lblResult.Refresh();
                            lblCount.Text = BaseUtil.VarToStr(BaseUtil.VarToInt(lblCount.Text) - 1);
                            txtInfo.AppendText(" 商品：" + p.ItemId.Trim() + "  下载完成" + "(" + index.ToString() + ")\r\n");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The failure is listed with the item id and the current index, which counts
                    // only finished items, and then logged. The loop then moves on to the next
                    // item.
                    if (this.txtFail.InvokeRequired)
                    {
                        this.txtFail.Invoke(new Action(() =>
                        {
                            this.txtFail.AppendText(" 注意：商品：" + p.ItemId.Trim() + "  下载失败" + "(" + index.ToString() + ")\r\n");
                            this.txtFail.AppendText(" 原因：" + ex.Message);
                        }));
                    }
                    else
                    {
                        this.txtFail.AppendText(" 注意：商品：" + p.ItemId.Trim() + "  下载失败" + "(" + index.ToString() + ")\r\n");
                        this.txtFail.AppendText(" 原因：" + ex.Message);
                    }
                    Share.Log("商品图片下载失败：" + ex.Message, true);
                }
            }

            // After the loop the buttons are enabled again, which also lets F1 and F12 act again.
            if (txtInfo.InvokeRequired)
            {
                txtInfo.Invoke(new Action(() =>
                {
                    txtInfo.AppendText(" 商品图片下载结束\r\n");
                    btnDownLoad.Enabled = true;
                    btnReLoad.Enabled = true;
                    this.btnDownLoad.Focus();
                }));
            }
            else
            {
                txtInfo.AppendText(" 商品图片下载结束\r\n");
                btnDownLoad.Enabled = true;
                btnReLoad.Enabled = true;
                this.btnDownLoad.Focus();
            }
        }

        private static bool IsInsideFolder(string folder, string filePath)
        {
            // The trailing separator makes a sibling path such as 'ItemPicture2\a.jpg' fail the
            // prefix test for 'ItemPicture'. The comparison ignores case, as Windows paths do.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        private void btnDownLoad_Click(object sender, EventArgs e)
        {
            if (downPictureList == null || downPictureList.Count == 0)
            {
                MessageHelper.ShowInfo("未获取到需要下载的商品图片");
                return;
            }
            // The remaining count on the label, not the list, decides whether anything is left. It
            // reaches 0 once every listed item has counted down.
            if (BaseUtil.VarToInt(lblCount.Text) <= 0)
            {
                //下载完成
                MessageHelper.ShowInfo("商品已经下载完成");
            }
            else
            {
                // A background thread does not keep the process alive once the forms close.
                this._thread = new Thread(DownLoad);
                this._thread.IsBackground = true;
                this._thread.Start();
            }
        }

        /// <summary>
        /// 键盘事件
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 and F12 act only while their button is enabled, so a key press cannot start a
            // second download or reload while DownLoad has them disabled.
            if (keyData == Keys.Escape)
            {
                btnExit_Click(btnExit, null);
                return true;
            }
            if (keyData == Keys.F1 && btnDownLoad.Enabled)//下载
            {
                btnDownLoad_Click(btnDownLoad, null);
                return true;
            }
            if (keyData == Keys.F12 && btnReLoad.Enabled)//重新加载
            {
                btnReLoad_Click(btnReLoad, null);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
