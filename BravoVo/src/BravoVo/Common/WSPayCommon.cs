/*
 * Connects the retail POS to a face-payment customer screen and to member lookup and registration.
 * Every screen method builds a JSON string by concatenation and passes it, with a channel index,
 * to EvtatixPayBLL.SubMonitorControl. Init sends the advert list on index 1. Close uses index 2,
 * and the other commands use index 3. StartWcFace turns a face result's openid into a member and
 * reprices the cart held in leftList1. PayIsVip runs RegionVip on a new thread, which reads the
 * shared static vipId and openid, so callers must set both before starting it.
 */
#region using 引用
using BravoVo.App_Code;
using BravoVo.RetailPos;
using BravoVo.UserControls;
using BravoVo.UserControls.RetailPos;
using DorraVik;
using MiraRen;
using VelleVel;
using PelroTor;
using JalnoVo;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using BravoVo.VipForm;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using CybeLix;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;
#endregion

namespace BravoVo.Common
{

    /// <summary>
    /// Holds a face result as a tag plus a data payload. StartWcFace reads only data.openid.
    /// </summary>
    public class FaceInfo
    {
       public string tag { get; set; }
       public FaceListInfo data { get; set; }
    }
    public class FaceListInfo
    {
        public string nickname { get; set; }
        public string openid { get; set; }
        public string return_code { get; set; }
        public string return_msg { get; set; }
        public string sub_openid { get; set; }
        public string unionid_code { get; set; }
        public string unionid_msg { get; set; }
    }

    /// <summary>
    /// One advert entry that Init serializes into the advLst array: the file's full path and a
    /// display duration kept as a string.
    /// </summary>
    public class AdvLsts
    {
        public string path { get; set; }
        public string duration { get; set; }
    }
  

    /// <summary>
    /// RegisteredWSVip deserializes into this type. Its property names must match the JSON keys of
    /// the output string for the values to be filled.
    /// </summary>
    public class WxFaceUserInfo
    {
        public string nickname { get; set; }
        public string openid { get; set; }
        public string return_code { get; set; }
        public string return_msg { get; set; }
        public string sub_openid { get; set; }
        public string unionid_code { get; set; }
        public string unionid_msg { get; set; }
    }


    public static class WSPayCommon
    {
        #region 刷脸支付业务方法
        /// <summary>
        /// RegionVip reads these on its worker thread. An empty vipId sends it into the openid-only
        /// registration branch instead of binding an existing member.
        /// </summary>
        public static string vipId = "";
        public static string openid = "";

        /// <summary>
        /// StartWcFace reprices the cart only when this is non-null.
        /// </summary>
        public static leftList leftList1 = null;
        public static RetailPageBase retailPageBase;
        /// <summary>
        /// Init upper-cases each file extension before comparing it, so entries here must stay
        /// upper-case and keep the leading dot.
        /// </summary>
        public static string[] imgFile = { ".JPG", ".GIF", ".PNG", ".BMP" };
        public static string[] WmaFile = { ".WMV", ".WMA", ".AVI", ".MP3", ".MP4", ".MPG", ".3GP" };
        /// <summary>
        /// Returns at once without joining the thread. Failures inside RegionVip are caught and
        /// logged there, so they never reach the caller.
        /// </summary>
        public static void PayIsVip()
        { 
            Thread t = new Thread(RegionVip);
            t.Start();



        }

        /// <summary>
        /// Video and audio adverts are allowed when the IsEnableWMP setting is "1" or when a
        /// plugins folder exists. Init uses this to widen its file filter.
        /// </summary>
        public static bool IsPlayVideo()
        {
            return BufferList.GetSysSettingById("IsEnableWMP").Value == "1" || IshasPlugins();
        }
        public static bool IshasPlugins()
        {
            var path = Application.StartupPath + "//plugins";
            return Directory.Exists(path);
        }
        /// <summary>
        /// 识别为会服务
        /// </summary>
        public static void RegionVip()
        {
            // The whole procedure runs only while online. Offline it does nothing and nothing is
            // queued.
            if (BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                try
                {
                    // Flag "2" looks the member up by openid. If that member already has Other3
                    // set, registration is skipped entirely.
                    VipMEntity vipM = WSPayCommon.GetVipByIdOrOpenid("2", openid);
                    if (vipM != null && vipM.Other3 != null)
                    {
                        return;
                    }
                    #region 进入会员识别
                    // With a vipId, a Flag "1" request binds that member to the openid. Without
                    // one, a Flag "2" request sends the openid with branch and POS, but only if
                    // Retail_Vip_WSPayIsVip is "1".
                    if (!string.IsNullOrEmpty(vipId))
                    {
                        // Flag "1" looks the member up by member id.
                        vipM = WSPayCommon.GetVipByIdOrOpenid("1", vipId);
                        if (!string.IsNullOrEmpty(vipM.Other3))
                        {
                            //已进行即会融合
                            return;
                        }
                        VipClient client = new VipClient();
                        WSRegionVipInfoRequest request = new WSRegionVipInfoRequest();
                        request.Flag = "1";
                        request.VipId = vipId;
                        request.Openid = openid;

                        //提交一次会员信息
                        string resule = client.WSRegionVipInfo(request);
                        // A non-empty reply is stored as the card number together with the branch
                        // and openid. An empty reply is only logged, with no retry.
                        if (!string.IsNullOrEmpty(resule))
                        {
                            WSPayCommon.InsertVipInfoForOffline(User.posBranchId, openid, resule);
                        }
                        else
                        {
                            InterfaceLog.AddEventRec("刷脸支付即会员[RegionVip]失败", "cardNo为空", false, "微信支付");
                        }
                    }
                    else
                    {
                        //默认配置下第一次刷脸成为会员
                        if (BufferList.GetSysSettingById("Retail_Vip_WSPayIsVip").Value == "1")
                        {
                            VipClient client = new VipClient();

                            WSRegionVipInfoRequest request = new WSRegionVipInfoRequest();
                            request.Flag = "2";
                            request.Openid = openid;
                            request.BranchId = User.posBranchId;
                            request.PosId = User.posId;
                            //提交一次会员信息
                            string resule = client.WSRegionVipInfo( request);
                            if (!string.IsNullOrEmpty(resule))
                            {
                                WSPayCommon.InsertVipInfoForOffline(User.posBranchId, openid, resule);
                            }
                            else
                            {
                                InterfaceLog.AddEventRec("刷脸支付即会员[RegionVip]失败", "cardNo为空", false, "微信支付");
                            }
                        }
                    }
                    #endregion

                }
                catch (Exception ex)
                {
                    // Only the message is logged. Because this runs on the worker thread, the
                    // exception never reaches the code that started it.
                    InterfaceLog.AddEventRec("刷脸支付即会员[RegionVip]失败", ex.Message, false, "微信支付");
                }
            }

        }
        /// <summary>
        /// 通过会员主键或者会员微信获取会员
        /// </summary> 
        public static VipMEntity GetVipByIdOrOpenid(string flag, string str)
        {
            // A new VipClient is created on each call. In this file, flag "1" means a member id
            // and "2" means an openid.
            var client = new VipClient();
            return client.GetVipByIdOrOpenid(flag, str);
        }
        /// <summary>
        /// 脱机下通过cardNo更新amount_sum
        /// </summary>
        public static void InsertVipInfoForOffline(string branchId, string openId, string cardNo)
        {
            var wxbll = new WXPayBLL();
            wxbll.InsertVipInfoForOffline(branchId, openId, cardNo);
        }
        /// <summary>
        /// 刷脸券副屏初始化方法
        /// </summary>
        public static void Init(IntPtr handle)
        {
            // Index 1 carries the advert setup. The out pointer and length are passed but never
            // read afterwards.
            int idx = 1;
            string szInParams = "";
            IntPtr pszOutParams = IntPtr.Zero;
            ulong ulOutLen = 0;

            string wndtype = "3"; //视频+图片+文字+声音
           bool pluginsflag= IsPlayVideo();
            string imgpath = BufferList.GetSysSettingById("DoubleScreenDirectory").Value;
            // When the unified setting is "1", the configured directory is replaced by
            // DoubleScreenFile under the startup folder.
            if (BufferList.GetSysSettingById("DoubleScreen_Unified").Value == "1")
            {
                imgpath = Application.StartupPath + "\\DoubleScreenFile\\";
            }
            List<AdvLsts> advlist = new List<AdvLsts>();

            // If the path is empty or the folder is missing, advlist stays empty and the screen is
            // still sent an empty advLst array.
            if (!string.IsNullOrEmpty(imgpath))
            {

                DirectoryInfo dir = new DirectoryInfo(imgpath);
                if (dir.Exists)
                {
                    // Images are always kept, while media files are kept only when pluginsflag is
                    // true. For example, "clip.mp4" becomes ".MP4" and is included only if
                    // IsPlayVideo returned true, and "a.txt" is dropped.
                    List<FileInfo> items = dir.GetFiles().Where(a => imgFile.Contains(Path.GetExtension(a.FullName).ToUpper()) || (pluginsflag && WmaFile.Contains(Path.GetExtension(a.FullName).ToUpper())) ).ToList();
                    AdvLsts advlsts = new AdvLsts();
                    foreach (var item in items)
                    {
                        advlsts = new AdvLsts();
                        advlsts.path = item.FullName;
                        // Every entry gets the same duration, which serializes as "duration":"10".
                        advlsts.duration = 10.ToString();
                        advlist.Add(advlsts);

                    }

                }
            }
            string advertStr = JsonConvert.SerializeObject(advlist);
            // handle.ToString() gives the handle as a decimal number, so hWnd and wndType go into
            // the JSON unquoted.
            szInParams = "{\"hWnd\":" + handle.ToString() + ",\"wndType\":" + wndtype + ",\"msgNotify\":4890, \"advert\":{\"advLst\":" + advertStr + "}}";
            EvtatixPayBLL.SubMonitorControl(idx, szInParams, ref pszOutParams, ref ulOutLen);


        }
        public static Vip StartWcFace(FaceInfo faceInfo)
        {
            // Returns null when faceInfo or its data is null, when offline, or when no member
            // matches the openid.
            VipMEntity vipM = null;
            Vip vip = null;

            if (faceInfo != null)
            {
                if (faceInfo.data != null)
                {
                    if (BravoVo.MenuSetting.MainMenuForm.isInternet)
                    {
                        vipM = WSPayCommon.GetVipByIdOrOpenid("2", faceInfo.data.openid);
                        if (vipM != null && vipM.Id != null)
                        {

                            // Loads the full member record by the looked-up Id. Its VipClsMode is
                            // then filled so UpdateItemPrice can apply the member-class discount.
                            vip = BravoVo.VipForm.VipHelper.GetVipByMobileOrId(vipM.Id, "2", 0);
                            if (vip != null)
                            {
                                //获取会员类型，计算会员折扣
                                vip.VipClsMode = new VipClsBLL().Load(vip.VipClsId);
                            }
                        }
                    } 
                }
            }

            if (vip != null && leftList1 != null)
            {
                //进行商品折扣重新计算
                var itemqyt = (from a in leftList1.ItemListPanel.Controls.Cast<BravoVo.UserControls.RetailPos.ItemSellDetailEntry>().Where(a => a.ItemPriceStatus == BravoVo.App_Code.ItemElePriceStatus.N || a.ItemPriceStatus == BravoVo.App_Code.ItemElePriceStatus.B)
                               group a by new { a.ItemId, Barcode = a.ItemBarcode, IsItemBarcodeUnit = a.IsItemBarodeUnit, a.RetailPrice } into t
                               select new
                               {
                                   ItemId = t.Key.ItemId,
                                   Barcode = t.Key.Barcode,
                                   RetailPrice = t.Key.RetailPrice,
                                   IsItemBarcodeUnit=t.Key.IsItemBarcodeUnit,
                                   ItemQuantity = t.Sum(k => k.ItemQuantity)

                               }).ToList();


                // Each group is repriced once for the member, with the two flags passed as
                // written.
                for (int i = 0; i < itemqyt.Count; i++)
                {
                    leftList1.UpdateItemPrice(itemqyt[i].ItemId, itemqyt[i].Barcode, itemqyt[i].ItemQuantity, vip, itemqyt[i].IsItemBarcodeUnit, false,true);
                }
                // With no eligible rows, the totals are still recomputed so the list sums stay
                // current.
                if (itemqyt.Count() == 0)
                {
                    leftList1.SumItemListAmt();
                }
                //推荐商品图片方式展示副屏广告
                ShowItemCommendPicture2.Exec(WSPayCommon.leftList1);
            }

            return vip;
        }

        /// <summary>
        /// 刷脸券支付成为享钱会员
        /// </summary>
        /// <returns></returns>
        public static WxFaceUserInfo RegisteredWSVip(IntPtr handle)
        {
            // The face capture is placed on screen_index 2 with a shelter window parented to the
            // given handle.
            string szInParams = "{\"screen_index\":2,\"use_shelter\":1,\"shelter_hwnd_parent\":" + handle.ToString() + "}";

            int ret;
            IntPtr pszOutParams = IntPtr.Zero;
            ulong ulOutLen = 0;
            WxFaceUserInfo vipMain = null;
            // A return value of 0 counts as success: the output pointer is read as an ANSI string,
            // logged, and deserialized. Any other value returns null.
            if ((ret = EvtatixPayBLL.GetWxFaceUserInfo(szInParams, ref pszOutParams, ref ulOutLen)) == 0)
            {
                string outstr = Marshal.PtrToStringAnsi(pszOutParams).ToString();
                InterfaceLog.AddEventRec("操作享钱副屏", " szInParams:" + outstr, false, "享钱支付");
                vipMain = JsonConvert.DeserializeObject<WxFaceUserInfo>(outstr);
            }
            return vipMain;
        }

        public static void ShowWxScreen(leftList leftList1)
        {
            int idx = 3;
            string szInParams = "";
            IntPtr pszOutParams = IntPtr.Zero;
            ulong ulOutLen = 0;
            // Unlike StartWcFace, this includes every row regardless of price status. The query is
            // deferred, so both Sum and serialization read the live controls.
            var itemlist = from s in leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>()
                           select new { name = s.ItemName, unitprice = s.RetailPrice, discprice = s.ItemSellprice, num = s.ItemQuantity, unit = s.UnitName, salemoney = s.ItemPriceSum, info = "惠" };
            // The discount figure comes from the promotion label's text, while the pay figure is
            // the sum of the rows' ItemPriceSum.
            double preamt = BaseUtil.VarToFloat(leftList1.PromtionPricelabel.Text);
            double payamt = itemlist.Sum(s => s.salemoney);
            string itemListstr = JsonConvert.SerializeObject(itemlist);

            //preamt -- 优惠//payamt -- 支付//itemList -- 商品信息
            szInParams = "{\"tag\":\"spxx\",\"data\": {\"preamt\":" + preamt + ",\"payamt\": " + payamt + ", \"itemList\": " + itemListstr + "}}";
            EvtatixPayBLL.SubMonitorControl(idx, szInParams, ref pszOutParams, ref ulOutLen);
        }

        /// <summary>
        ///  tag 为vipinfo(会员信息), vipno为通过刷脸识别后的会员编号; vipname为会员姓名, viptel为会员电话cardbalance为会员余额cardintegral为会员积分; 当tag为vipchange时,恢复成 "开卡入会宣传广告"并置正常交易模式。
        /// </summary>
        public static void TranVipInfoToWx(Vip vipMain)
        {
            int idx = 3;
            string szInParams = "";
            IntPtr pszOutParams = IntPtr.Zero;
            ulong ulOutLen = 0;


            // A null member sends the vipchange tag. Otherwise the vipinfo tag carries the
            // member's details.
            if (vipMain == null)
            {
                szInParams = "{\"tag\":\"vipchange\"} ";
            }
            else
            {
                string vipno = vipMain.Id;
                string vipname = vipMain.VipName; ;
                string viptel = vipMain.Tel;
                // Balance and integral are formatted to two decimals, for example 12.5 becomes
                // "12.50", and inserted as unquoted numbers.
                string cardbalance = vipMain.Balance.ToString("f2");
                string cardintegral = vipMain.Integral.ToString("f2");
                string regedittype = "2";
                szInParams = "{\"tag\":\"vipinfo\",\"data\": {\"vipno\": \"" + vipno + "\",\"vipname\": \"" + vipname + "\",\"viptel\":\"" + viptel + "\", \"cardbalance\": " + cardbalance + ", \"cardintegral\": " + cardintegral + ", \"regedittype\": " + regedittype + " }} ";
            }
            EvtatixPayBLL.SubMonitorControl(idx, szInParams, ref pszOutParams, ref ulOutLen);
        }


        /// <summary>
        /// 重置为广告状态
        /// </summary>
        public static void Reset()
        {
            int idx = 3;
            // Sends the reset tag on index 3.
            string szInParams = "{\"tag\":\"reset\"} ";
            IntPtr pszOutParams = IntPtr.Zero;
            ulong ulOutLen = 0;
            EvtatixPayBLL.SubMonitorControl(idx, szInParams, ref pszOutParams, ref ulOutLen);
        }

        /// <summary>
        /// 关闭副屏
        /// </summary>
        public static void Close()
        {
            // Unlike VipPaying, this sends the same "paying" tag on index 2.
            int idx = 2;
            string szInParams = "{\"tag\":\"paying\"} ";
            IntPtr pszOutParams = IntPtr.Zero;
            ulong ulOutLen = 0;
            EvtatixPayBLL.SubMonitorControl(idx, szInParams, ref pszOutParams, ref ulOutLen);
        }
        /// <summary>
        /// 刷脸券通知副屏开始支付，支付方式
        /// </summary>
        /// <param name="SaveRetail"></param>
        public static void WXPayment(Retail SaveRetail, IntPtr Handle)
        {
            int idx = 3;
            string szInParams = "";
            IntPtr pszOutParams = IntPtr.Zero;
            ulong ulOutLen = 0;

            // The total is the sum of OriginalPrice × ActualQty, rounded to two places. The
            // discount is the total minus Amount. For lines of 10×2 and 5×1, the total is 25; with
            // Amount 22.5, the discount is 2.5.
            double allamount = Math.Round(SaveRetail.RetailEntryList.Sum(s => s.OriginalPrice * s.ActualQty), 2);//总额
            double payamt = SaveRetail.Amount;
            double preamt = Math.Round(allamount - payamt, 2);
            // The window handle is appended as a number alongside the three amounts, and voice is
            // set to 1.
            szInParams = "{\"tag\":\"zfzt\",\"data\":{\"allamount \":" + allamount + ", \"preamt\":" + preamt + ", \"payamt\":" + payamt + ", \"hadle\":" + Handle + ", \"voice\":1 }}  ";
            EvtatixPayBLL.SubMonitorControl(idx, szInParams, ref pszOutParams, ref ulOutLen);
        }


        /// <summary>
        /// 刷脸券（报价上屏）会员支付上屏快视频
        /// </summary>
        /// <param name="retail"></param>
        /// <param name="tips"></param>
        public static void VipPayPrompt(Retail retail, string tips)
        {
            int idx = 3;
            string szInParams = "";
            IntPtr pszOutParams = IntPtr.Zero;
            ulong ulOutLen = 0;

            // Uses the same total and discount arithmetic as WXPayment, then adds the tips text
            // inside quotes.
            double allamount = Math.Round(retail.RetailEntryList.Sum(s => s.OriginalPrice * s.ActualQty), 2);//总额
            double payamt = retail.Amount;
            double preamt = Math.Round(allamount - payamt, 2);
            szInParams = "{\"tag\":\"hyts\",\"data\":{\"allamount\":" + allamount + ",\"preamt\":" + preamt + ", \"payamt\":" + payamt + " ,\"tips\":\"" + tips + "\" }}";
            EvtatixPayBLL.SubMonitorControl(idx, szInParams, ref pszOutParams, ref ulOutLen);

        }

        /// <summary>
        /// 会员通知快视频“等待输入支付密码“and indexMode 切回详细价格表模式
        /// </summary>
        public static void VipPaying()
        {
             int idx = 3;
            string szInParams = "";
            IntPtr pszOutParams = IntPtr.Zero;
            ulong ulOutLen = 0;

            // Sends the same tag as Close, but on index 3.
            szInParams = "{\"tag\":\"paying\"}";

            EvtatixPayBLL.SubMonitorControl(idx, szInParams, ref pszOutParams, ref ulOutLen);
        }


        /// <summary>
        /// 会员取消支付
        /// </summary>
        public static void CancelVipPaying()
        {
            int idx = 3;
            string szInParams = "";
            IntPtr pszOutParams = IntPtr.Zero;
            ulong ulOutLen = 0; 

            // Sends the cancel tag on index 3, with no amounts.
            szInParams = "{\"tag\":\"zfztqx\"}";

            EvtatixPayBLL.SubMonitorControl(idx, szInParams, ref pszOutParams, ref ulOutLen);
        }
        #endregion
    }
}
