/*
 * Client for the AI image recognition server over HTTP. Connection and activation go to the
 * activation port; item sync, picture pull, matching and selection logging go to the service port,
 * and every URL is built from the host stored in YouYouSetting. Matching records each image's MD5
 * in shared settings, and Select later reports the chosen SKU with those MD5s and then clears
 * them. SKU codes sent to the server carry an extra leading 1, which is stripped again when
 * downloaded pictures are named. Activate and SetShopInfo let exceptions reach the caller; the
 * other network calls catch them and log or return a fallback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Quanerel.Core;
using System.Linq;
using System.Drawing.Imaging;
using System.Net;
using System.Threading;
using System.Drawing;
using CybeLix;
using BravoVo.Setting;
using PelroTor;

namespace BravoVo.App_Code
{
    /// <summary>
    /// AI识图服务接口
    /// </summary>
    public class YouYouAIUtil
    {

        /// <summary>
        /// 连接ip
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool ConnentAddr(string ip)
        {

            string url = "http://" + ip.Replace("http://", "") + YouYouSetting.activePort;
            bool connent = true;
            try
            {
                // Only a reply within the 10-second timeout saves the host to the app config and
                // to YouYouSetting.IP; any exception returns false and leaves both unchanged.
                HttpClientUtil.Get(url, 10);
                ConfigUtil.AddAppSetting("AIIP", ip);
                YouYouSetting.IP = ip;
            }
            catch (Exception msg)
            {
                Console.WriteLine(msg.Message);
                connent = false;
            }
            return connent;
        }

        /// <summary>
        /// 设备激活
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static YouYouAIResponse<ActiveRespData> Activate(string key)
        {
            // Exceptions from the post are not caught here and reach the caller.
            string activeUrl = YouYouSetting.IP + YouYouSetting.activePort + "/device/activate";
            ActivateResq acti = new ActivateResq() { cd_key = key };
            var ret = HttpClientUtil.Post<YouYouAIResponse<ActiveRespData>>(activeUrl, acti, false, 10);
            return ret;
        }

        /// <summary>
        /// 设置门店信息
        /// </summary>
        /// <returns></returns>
        public static bool SetShopInfo()
        {
            bool set = false;
            string shopInfoUrl = YouYouSetting.IP + YouYouSetting.activePort + "/device/setshopinfo";
            ShopInfo info = new ShopInfo() { name = User.posBranchName, contact = User.userName, contact_phone = "12356789" };
            var setShopRet = HttpClientUtil.Post<YouYouAIResponse<object>>(shopInfoUrl, info, false, 10);
            // Success here is status 200, unlike the service-port calls, which treat 0 as success.
            if (setShopRet.status == 200)
            {
                set = true;
            }
            return set;
        }

        #region 菜品

        /// <summary>
        /// 商品库复制到AI服务器
        /// </summary>
        public static void ItemToYouYouAi()
        {
            try
            {
                ItemClient itemClint = new ItemClient();
                List<YouYouAIRecognitionItem> lst = itemClint.GetYouYouAIItem(User.posBranchId);
                //id 传到五路变为19开头，所以程序插入时把13开头的plu改变成19开头
                lst.ForEach(x => x.plu_code = "1" + x.plu_code);

                // Because of the 1 prefix above, plu 3001 reaches the server as 13001, which is
                // the form Select sends back and the form DownLoadPic strips to name files.
                string url = YouYouSetting.IP + YouYouSetting.otherPort + "/v1/erp/sync";
                var id = HttpClientUtil.Post<YouYouAIResponse<string>>(url, lst, true, 10);
                // The flag is cleared whenever the post returns, whatever status the server
                // reports; an exception leaves it set.
                YouYouSetting.IsSyncItem = false;
            }
            catch (Exception ex)
            {
                PriroVex.AILogRecorder.AddExceptionRec("YouYouAIUtil", "ItemToYouYouAi", "", ex.Message, ex);
            }


        }

        #endregion

        #region 后台识图

        /// <summary>
        /// 后台识图
        /// </summary>
        /// <returns></returns>
        public static List<YouYouMatchingResponseItem> matching()
        {
            YouYouSetting.matchingMsg = "";
            List<YouYouMatchingResponseItem> lst = new List<YouYouMatchingResponseItem>();
            try
            {
                string matchUrl = YouYouSetting.IP + YouYouSetting.otherPort + "/v1/matching";

                // Sends the last captured picture, read from AIImg.jpeg in the application folder.
                string mFilePath = @System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIImg.jpeg");
                var id = HttpClientUtil.Post<YouYouAIResponse<YouYouMatchingResponseData>>(matchUrl, mFilePath, 10);
                // On success the candidates are returned, and the image MD5 is both appended to
                // the list Select reports and kept as the current one; MD5s keep piling up across
                // matches until Select clears them.
                if (id.status == 0)
                {
                    lst = id.data.items;
                    YouYouSetting.imgmd5s.Add(id.data.image_md5);
                    YouYouSetting.Imgmd5Str = id.data.image_md5;
                }
                else
                {
                    // Any other status returns an empty list, with the server's status and message
                    // placed in matchingMsg.
                    YouYouSetting.matchingMsg = "识别错误：状态:" + id.status.ToString() + "; 错误消息：" + id.message;
                }
            }
            catch (Exception ex)
            {
                PriroVex.AILogRecorder.AddExceptionRec("HttpClientUtil", "Post", "", ex.Message, ex);
                // A timeout puts a connection hint in matchingMsg; other exceptions leave it empty
                // and return an empty list.
                if (ex.Message.Contains("操作超时"))
                {
                    YouYouSetting.matchingMsg = "服务器连接失败，请检查设置-慧眼AI中配置项是否正常及服务器网络指示灯是否正常闪烁。";
                }
            }
            return lst;
        }

        /// <summary>
        /// 为了加快任务流时间用此方法
        /// </summary>
        /// <param name="fileData"></param>
        /// <returns></returns>
        public static List<YouYouMatchingResponseItem> matching(Byte[] fileData)
        {
            YouYouSetting.matchingMsg = "";
            List<YouYouMatchingResponseItem> lst = new List<YouYouMatchingResponseItem>();
            try
            {

                string matchUrl = YouYouSetting.IP + YouYouSetting.otherPort + "/v1/matching";

                // Works like the file variant but posts bytes already in memory, sent under the
                // name AIImg.jpeg.
                var id = HttpClientUtil.Post<YouYouAIResponse<YouYouMatchingResponseData>>(matchUrl, fileData, "AIImg.jpeg", 10);
                if (id.status == 0)
                {
                    lst = id.data.items;
                    YouYouSetting.imgmd5s.Add(id.data.image_md5);
                    YouYouSetting.Imgmd5Str = id.data.image_md5;
                }
                else
                {
                    YouYouSetting.matchingMsg = "识别错误：状态:" + id.status.ToString() + "; 错误消息：" + id.message;
                }

            }
            catch (Exception ex)
            {
                PriroVex.AILogRecorder.AddExceptionRec("HttpClientUtil", "Post", "", ex.Message, ex);
                if (ex.Message.Contains("操作超时"))
                {
                    YouYouSetting.matchingMsg = "服务器连接失败，请检查设置-慧眼AI中配置项是否正常及服务器网络指示灯是否正常闪烁。";
                }
            }
            return lst;
        }

        #endregion

        /// <summary>
        /// 确认/改选
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="selectType"></param>
        public static void Select(string itemId,AISelectType selectType)
        {
            try
            {
                string selectUrl = YouYouSetting.IP + YouYouSetting.otherPort + "/v1/log/select";
                YouYouSelectResq select = new YouYouSelectResq();
                // Adds the same leading 1 as the item sync, so item 3001 becomes 13001.
                select.sku_code = Convert.ToInt64("1"+itemId);
                select.image_md5 = YouYouSetting.Imgmd5Str;
                select.image_md5s = YouYouSetting.imgmd5s;
                select.choose_result_type = (int)selectType;
                select.operatorName = User.oper.Name;
                // Weight is sent multiplied by 1000, so 0.256 becomes 256.
                select.weight = BaseUtil.VarToInt(YouYouSetting.Weight * 1000);
                var id = HttpClientUtil.Post<YouYouAIResponse<ActiveRespData>>(selectUrl, select, true, 10);
                // The list is cleared only after the post returns; if the post throws, the MD5s
                // stay for the next selection.
                YouYouSetting.imgmd5s.Clear();
            }
            catch (Exception ex)
            {
                PriroVex.AILogRecorder.AddExceptionRec("YouYouAIUtil", "select", "",ex.Message, ex);
            }
        }

        /// <summary>
        /// 保存AI菜品图片（启动判断）
        /// </summary>
        public static void SaveAIPic()
        { 
            // If the pull fails, an empty list comes back and nothing is downloaded.
            List<PullResponseData> pullResponseDatas = GetItemPicUrl();
            List<PullResponseData> needDownImgList = new List<PullResponseData>();
            needDownImgList.AddRange(pullResponseDatas);
            DirectoryInfo dirImg = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIImg"));
            // Creating the folder first keeps GetFiles from throwing on a first run, because with
            // the default AIImgPath this is the same folder as dirImg.
            if (!Directory.Exists(YouYouSetting.AIImgPath))
            {
                Directory.CreateDirectory(YouYouSetting.AIImgPath);
            }    

            FileInfo[] files = dirImg.GetFiles();
            foreach (FileInfo file in files)
            {
                pullResponseDatas.ForEach(x =>
                 {
                     // A picture counts as present when its file name equals the SKU code minus
                     // its first digit: SKU 13001 matches 3001.png.
                     if (x.sku_code.ToString().Remove(0, 1) == file.Name.Replace(".png", ""))
                     {
                         needDownImgList.Remove(x);
                     }
                 });
            }

            List<List<PullResponseData>> samePzs = new List<List<PullResponseData>>(); ;
            if (needDownImgList.Count > 0)
            {
                // Splits the remaining downloads into batches of eight with one background thread
                // each: 19 pictures make ceiling(19/8) = 3 batches, of 8, 8 and 3.
                double page = Math.Ceiling(BaseUtil.VarToFloat(needDownImgList.Count) / 8);
                for (int i = 0; i < page; i++)
                {
                    samePzs.Add(needDownImgList.Skip(i * 8).Take(8).ToList());
                }

                foreach(var x in samePzs)
                {
                    // Background threads do not keep the process alive, so downloads still running
                    // at exit are dropped.
                    Thread thread = new Thread(new ParameterizedThreadStart(DownLoadPic))
                    {
                        IsBackground = true
                    };
                    thread.Start(x);
                }
                
            }    

        }

        /// <summary>
        /// 商品图片地址
        /// </summary>
        public static List<PullResponseData> GetItemPicUrl()
        {
            List<PullResponseData> pullResponseDatas = new List<PullResponseData>();
            try
            {
                string url = YouYouSetting.IP + YouYouSetting.otherPort + "/v1/sku/pull";

                var id = HttpClientUtil.Get<YouYouAIResponse<List<PullResponseData>>>(url, true, 10);
                // Status 0 means success; with any other status, or on an exception, the list
                // stays empty.
                if (id.status == 0)
                {
                    pullResponseDatas = id.data;
                }
            }
            catch (Exception ex)
            {
                PriroVex.AILogRecorder.AddExceptionRec("YouYouAIUtil", "GetItemPic", "",ex.Message, ex);
            }
            return pullResponseDatas;
        }

        /// <summary>
        /// 下载保存AI菜品图片
        /// </summary>
        public static void DownLoadPic(object pulldata)
        {
            List<PullResponseData> pullResponses = (List<PullResponseData>)pulldata;
            try
            {
                foreach (var x in pullResponses)
                {
                    string url = x.full_url;
                    // Each picture is saved as PNG under its SKU code without the first digit,
                    // replacing any existing file.
                    string sPath = Path.Combine(YouYouSetting.AIImgPath,x.sku_code.ToString().Remove(0, 1) + ".png");
                    if (File.Exists(sPath))
                        File.Delete(sPath);

                    HttpWebRequest req = (HttpWebRequest)System.Net.WebRequest.Create(url);
                    // The timeout is in milliseconds, so each picture gets ten seconds.
                    req.Timeout = 10000;
                    //读取服务器返回信息
                    using (WebResponse res = req.GetResponse())
                    {
                        Stream tream = res.GetResponseStream();
                        Image img = Image.FromStream(tream);
                        img.Save(sPath, ImageFormat.Png);
                        img.Dispose();
                        tream.Close();
                    }
                }
                // This line is reached only if the whole batch succeeded; one failure logs the
                // error and abandons the rest of that batch. Any batch that finishes clears the
                // flag.
                YouYouSetting.IsDownPic = false;
            }
            catch (Exception ex)
            {
                PriroVex.AILogRecorder.AddExceptionRec("YouYouAIUtil", "DownLoadPic", "", ex.Message, ex);
            }
        }



    }

}
