/*
 * Drives the second screen: a background loop cycles through a playlist of images, each shown for
 * a stored number of milliseconds, and videos, each shown for its reported duration. The playlist
 * comes from a configured folder or, when that yields nothing and the setting allows, from advert
 * files downloaded from the ad service. One CancellationTokenSource is the shared pause switch
 * between the loop, ShowItemImage and the download path: cancelling it idles the loop, and
 * replacing a cancelled one resumes playback. Playback starts only through Init_Load.
 */
using TalleNia_Controls;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.Common;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    public partial class SecondaryScreenImage : UserControl
    {
        /// <summary>
        /// Set while a product picture from ShowItemImage is on screen.
        /// </summary>
        public bool HasItemImage = false;//是否有商品图
        private delegate void DownLoadComplete();
        /// <summary>
        /// Raised on the carousel thread after an advert round ends, to reload the playlist.
        /// </summary>
        private event DownLoadComplete Complete;
        VideoControl videoPlayer;//播放控件
        private string[] imgFile = WSPayCommon.imgFile;
        private string[] WmaFile = WSPayCommon.WmaFile;
        /// <summary>
        /// Maps full file paths to display times in milliseconds. The loop reads it by position
        /// through ElementAt(playIndex), so entries play in the dictionary's enumeration order.
        /// </summary>
        private Dictionary<string, int> PlayFile = new Dictionary<string, int>();
        /// <summary>
        /// Pause switch for the carousel. A cancelled source cannot be reset, so resuming means
        /// assigning a fresh source to this field.
        /// </summary>
        CancellationTokenSource cts = new CancellationTokenSource();
        int playIndex = 0;
        string imgPath = string.Empty;
        /// <summary>
        /// Becomes true once downloaded adverts fill the playlist, and no code here sets it back.
        /// While it is true, the loop clears the playlist and refetches after each full round.
        /// </summary>
        bool IsEvtatixAdvert = false;
        /// <summary>
        /// True when the VLC wrapper was chosen. That wrapper gets InitPlayer in Init_Load and an
        /// explicit Stop before each image.
        /// </summary>
        private bool useVlcPlayer = false;
        public SecondaryScreenImage()
        {
            InitializeComponent();
            // Windows Media Player is used when the IsEnableWMP setting is "1" or
            // WSPayCommon.IshasPlugins() returns false; otherwise VLC is used. Only the WMP
            // wrapper is initialised here; the VLC one waits for Init_Load.
            if (BufferList.GetSysSettingById("IsEnableWMP").Value == "1" || !WSPayCommon.IshasPlugins())
            {
                videoPlayer = new WMPlayerCtr();
                videoPlayer.InitPlayer();
            }
            else
            {
                videoPlayer = new VlcPlayerCtrl();
                useVlcPlayer = true;
            }
            
            videoPlayer.Dock = DockStyle.Fill;
            this.Controls.Add(videoPlayer);
            //下载成功后再获取
            Complete += SecondaryScreenImage_Complete;
        }

        private void SecondaryScreenImage_Complete()
        {
            GetEvtatixAdvertData();
        }

        private void SecondaryScreenImage_Load(object sender, EventArgs e)
        {
        }

        public void Init_Load()
        {
            // The order matters: the VLC player is bound to the window first, then the playlist is
            // filled, then the loop starts reading it.
            if (useVlcPlayer)
            {
                videoPlayer.InitPlayer();
            }
            GetEvtatixAdvertData();
            Carousel();
        }

        /// <summary>
        /// 显示商品图片
        /// </summary>
        /// <param name="itemId">商品Id</param>
        public void ShowItemImage(string itemId)
        {
            // Looks for ItemPicture/<itemId>.jpg under the application folder. A null or empty
            // itemId always takes the else branch.
            var itempath = Application.StartupPath + "//ItemPicture//" + BaseUtil.VarToStr(itemId) + ".jpg";
            if (!string.IsNullOrEmpty(itemId) && File.Exists(itempath))
            { 
                videoPlayer.Pause();
                videoPlayer.Visible = false;
                // Cancelling pauses the carousel so its next pass does not replace the product
                // picture.
                if (!cts.Token.IsCancellationRequested)
                { cts.Cancel(); }
                HasItemImage = true;
                this.BackgroundImage = Image.FromFile(itempath);
           
            }
            else
            {
                HasItemImage = false;
                // Renews the source whenever it is cancelled, including after an advert round, so
                // the loop resumes from the current playIndex.
                if (cts.Token.IsCancellationRequested == true)
                { cts = new CancellationTokenSource(); }
            }
        }
        /// <summary>
        /// 轮播图
        /// </summary>
        public void Carousel()
        {
            // Each call starts another endless loop on a pool thread, and all such loops share
            // playIndex, PlayFile and cts. The loop reads the cts field on every pass, so a source
            // replaced elsewhere takes effect within about a second.
            Task task = new Task(() =>
                    {
                        while (true)
                        {
                            if (!cts.Token.IsCancellationRequested)//不存在继续循环图片
                            {
                                Thread.Sleep(1000);
                                try
                                {
                                    // Catches a cancellation made during the one-second wait. The
                                    // pass then goes to the catch block without advancing
                                    // playIndex.
                                    cts.Token.ThrowIfCancellationRequested();
                                    //超出坐标，从第一张开始
                                    if (playIndex > PlayFile.Count() - 1)
                                    {
                                        // After a downloaded round has played through, the list is
                                        // emptied, the loop paused and Complete refetches;
                                        // GetEvtatixAdvert renews the source once new files arrive.
                                        playIndex = 0; //当前是享钱广告并且播放完毕
                                        if (IsEvtatixAdvert)
                                        {
                                            PlayFile.Clear();
                                            cts.Cancel();
                                            Complete();
                                            continue;
                                        }
                                    }
                                    // With an empty playlist outside advert mode, ElementAt
                                    // throws. The catch moves playIndex to 1 and the next pass
                                    // resets it to 0, so the loop retries about once a second
                                    // until files appear.
                                    string imgpath = PlayFile.Keys.ElementAt(playIndex);
                                    //视频播放
                                    if (WmaFile.Contains(Path.GetExtension(imgpath).ToUpper()))
                                    {
                                        if (!videoPlayer.Visible)
                                        {
                                            videoPlayer.SetControlVisible(true);
                                        }
                                        videoPlayer.Start(imgpath);
                                        // Duration is in seconds, so a 12.5-second clip waits
                                        // 12500 ms. A duration of 0 moves straight on to the next
                                        // entry.
                                        Int64 playtime = (Int64)(videoPlayer.Duration * 1000L);
                                        Thread.Sleep((int)playtime);
                                    }
                                    else
                                    {
                                        if (useVlcPlayer)
                                        {
                                            videoPlayer.Stop();
                                        }
                                           
                                        videoPlayer.SetControlVisible(false);
                                        if (HasItemImage && !string.IsNullOrEmpty(imgPath))
                                        {
                                            this.SetControlBackgroundImage(Image.FromFile(imgPath));
                                            cts.Cancel();
                                            continue;
                                        }
                                        else
                                        {
                                            this.SetControlBackgroundImage(Image.FromFile(imgpath));
                                            // Waits the entry's stored milliseconds: the folder
                                            // setting for local files, or the advert's own
                                            // duration for downloaded ones.
                                            var pathtime = PlayFile[imgpath];
                                            Thread.Sleep(pathtime);

                                        }
                                    }
                                    playIndex++;
                                }
                                catch (Exception)
                                {
                                    // playIndex advances unless the pass was cancelled, so a failing
                                    // entry is skipped on the next pass.
                                    if (!cts.Token.IsCancellationRequested)
                                    {
                                        playIndex++;
                                    }
                                    if (useVlcPlayer)
                                    {
                                        videoPlayer.Stop();
                                    }
                                }
                            }
                            else//存在销毁key，轮播享钱广告
                            {
                                // While paused, the loop only polls once a second and plays
                                // nothing until a fresh source replaces the cancelled one.
                                Thread.Sleep(1000);
                            }
                        }
                    }, cts.Token);
            task.Start();
        }
        /// <summary>
        /// 获取广告内容，广告内容由设置提供和享钱提供
        /// </summary>
        private void GetEvtatixAdvertData()
        {
            // Local files take priority; the ad service is queried only when the folder yields
            // nothing and EvtatixAdvertEnable is "1". The download runs on a pool thread.
            GetLocalHostFiles();
            //本地目录不为空无需享钱广告
            if (PlayFile.Count > 0)
            {
                return;
            }
            // Only the exact string "1" enables the advert download.
            bool EvtatixAdvert = BufferList.GetSysSettingById("EvtatixAdvertEnable").Value == "1" ? true : false;
            //享钱广告无需请求
            if (!EvtatixAdvert)
            {
                return;
            }
            // Not awaited, so this method returns before any advert is added to the playlist.
            Task.Factory.StartNew(() => { GetEvtatixAdvert(); });
        }
        /// <summary>
        /// 获取设置的轮播图
        /// </summary>
        private void GetLocalHostFiles()
        {
            // When DoubleScreen_Unified is "1", the DoubleScreenFile folder under the application
            // directory replaces the configured directory.
            string path = BufferList.GetSysSettingById("DoubleScreenDirectory").Value;
            if (BufferList.GetSysSettingById("DoubleScreen_Unified").Value == "1")
            {
                path = Application.StartupPath + "\\DoubleScreenFile\\";
            }
            // The setting is in seconds: "3" gives 3000 ms, and a value that converts to 0 falls
            // back to 5000 ms.
            int showtimes = BaseUtil.VarToInt(BufferList.GetSysSettingById("DoubleScreen_Times").Value) * 1000;
            if (showtimes == 0)
            {
                showtimes = 5000;
            }
            if (!string.IsNullOrEmpty(path))
            {
                DirectoryInfo di = new DirectoryInfo(path);
                if (di.Exists)
                {
                    var pluginsflag = WSPayCommon.IsPlayVideo();
                    // Image extensions always qualify; video extensions qualify only when
                    // WSPayCommon.IsPlayVideo() is true. Extensions are upper-cased before
                    // matching.
                    var filelist = di.GetFiles().Where(a => { return imgFile.Contains(Path.GetExtension(a.FullName).ToUpper()) || (pluginsflag ? WmaFile.Contains(Path.GetExtension(a.FullName).ToUpper()) : false); }).ToList();
                    foreach (var file in filelist)
                    {
                        // Add throws for a path already in the playlist, so this relies on
                        // PlayFile not already holding these files.
                        PlayFile.Add(file.FullName, showtimes);
                    }
                }
            }
        }
        /// <summary>
        /// 获取享钱广告
        /// </summary>
        private void GetEvtatixAdvert()
        {
            try
            {
                var bll = new DorraVik.EvtatixAdvertBLL();
                EvtatixAdvertsResult xddresult    =  bll.GetEvtatixAdvert(EvtatixAdvertType.order, "utf-8");
                // The service result is cached in BufferList even when it holds no adverts.
                BufferList.evtatixAdvertsResult = xddresult;
                if (xddresult != null && xddresult.count > 0 && xddresult.advertsList != null && xddresult.advertsList.Count > 0)
                {
                    var pluginsflag = WSPayCommon.IsPlayVideo();
                    // Applies the same extension filter as the local folder to each advert's image
                    // URL.
                    var filelist = xddresult.advertsList.Where(a => { return imgFile.Contains(Path.GetExtension(a.image).ToUpper()) || (pluginsflag ? WmaFile.Contains(Path.GetExtension(a.image).ToUpper()) : false); }).ToList();
                    var pathdir = Path.Combine(Application.StartupPath, "EvtatixAdvert");
                    if (!Directory.Exists(pathdir))
                    { Directory.CreateDirectory(pathdir); }
                    // The outer loop repeats the whole list count times. A later pass skips
                    // rewriting a file whose saved length equals the reported ContentLength, and
                    // ContainsKey keeps each path in the playlist only once.
                    for (int i = 0; i < xddresult.count; i++)
                    {
                        foreach (var data in filelist)
                        {
                            // Files are saved under EvtatixAdvert by their URL file name, so two ads
                            // with the same file name share one file.
                            var pathfile = Path.Combine(pathdir, Path.GetFileName(data.image));
                            bool dowfileresult =  DownLoadFile(data.image, pathfile);
                            //文件是否下载成功
                            if (dowfileresult && !PlayFile.ContainsKey(pathfile))
                            {
                                // The advert's duration in seconds is multiplied by 1000, so 8
                                // becomes 8000 ms.
                                PlayFile.Add(pathfile, BaseUtil.VarToInt(data.duration * 1000));
                            }
                        }
                    }
                    //下载成功文件数大于0是请求自动进入该广告模式
                    if (PlayFile.Count > 0)
                    {
                        // Switching into advert mode and renewing a cancelled source is what
                        // resumes a loop that paused after the previous round.
                        IsEvtatixAdvert = true;
                        if (cts.Token.IsCancellationRequested)
                        { cts = new CancellationTokenSource(); }
                    }
                }
            }
            catch (Exception ex)
            {
                Share.Log("享钱广告[GetEvtatixAdvert]：" + ex.Message,true);
            }
        }   
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="downLoadUrl">下载图片的URL</param>
        /// <param name="downLoadName">本地路径+图片名.格式</param>
        /// <returns>下载成功返回true失败返回false</returns>
        private bool DownLoadFile(string downLoadUrl, string downLoadName)
        {
            try
            {
                HttpWebRequest request = null;
                // For https URLs the process-wide certificate callback is replaced and the request
                // uses HTTP 1.0.
                if (downLoadUrl.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                    request = WebRequest.Create(downLoadUrl) as HttpWebRequest;
                    request.ProtocolVersion = HttpVersion.Version10;
                }
                else
                {
                    request = WebRequest.Create(downLoadUrl) as HttpWebRequest;
                }
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        double fileLength = response.ContentLength;
                        // The body is written only when no file exists at the target or its length
                        // differs from ContentLength; otherwise the existing file is kept.
                        if (!File.Exists(downLoadName) || new FileInfo(downLoadName).Length != fileLength)
                        {
                            using (FileStream writer = new FileStream(downLoadName, FileMode.Create))
                            {
                                byte[] buff = new byte[1024];
                                int c = stream.Read(buff, 0, buff.Length);
                                // A ContentLength of -1 (unknown) keeps the loop going until Read
                                // returns 0.
                                while (c > 0 && (fileLength > 0 || response.ContentLength < 0))
                                {
                                    writer.Write(buff, 0, c);
                                    c = stream.Read(buff, 0, buff.Length);
                                    fileLength -= c;
                                }
                            }
                        }
                    }
                }
                // Success means a file exists at the target afterwards, and that includes a file
                // kept from an earlier download.
                if (File.Exists(downLoadName))
                { return true; }
                else
                { return false; }
            }
            catch (Exception ex_1)
            {
                PriroVex.LogRecorder.AddExceptionRec("ScreenForm", "DownLoadFile", "downLoadUrl:" + downLoadUrl, ex_1.Message, ex_1, "");
                return false;
            }
        }
        private static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a certificate only when validation found no policy errors.
            return errors == SslPolicyErrors.None;
        }
    }
}
