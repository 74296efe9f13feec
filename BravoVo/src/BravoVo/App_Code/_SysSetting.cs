using System;
using System.Collections.Generic;
using System.Linq;
using BravoVo.RetailPos.RetailPosForm;
using BravoVo.RetailPos;
using System.Drawing;
using CybeLix;
using System.Windows.Forms;
using System.IO;
using PriroVex;
using System.Net.NetworkInformation;
using JalnoVo;
using DorraVik;
using BravoVo.Setting;
using BravoVo.MenuSetting;
using PelroTor;


namespace BravoVo.App_Code
{
    public class _SysSetting
    {

        #region 属性
        /// <summary>
        /// 版权信息
        /// </summary>
        public static string VersionsInfo = "版权所有 © 1999-" + DateTime.Now.Year.ToString() + " 示例软件有限公司  （400-000-0000）";
        /// <summary>
        /// 版本号码
        /// </summary>
        public const string VersionNumber = "V20.29.15.20220930";
        /// <summary>
        /// 原WindowsXp，实际是2003的处理问题。
        /// </summary>
        private static string isXpOr2003 = string.Empty;
        /// <summary>
        /// 操作系统判断
        /// </summary>
        public static string IsXpOr2003
        {
            // The result is cached as the string "true" or "false"; an empty field means it has
            // not been computed yet.
            get
            {
                if (!string.IsNullOrEmpty(isXpOr2003))
                {
                    return isXpOr2003;
                }
                OperatingSystem osInfo = Environment.OSVersion;
                System.Version version = osInfo.Version;   //取得操作系统版本 
                if (osInfo.Platform == PlatformID.Win32NT)
                {
                    // NT version 5.1 or 5.2 gives "true"; 5.0 and any other major version give
                    // "false".
                    if (version.Major == 5 && version.Minor != 0)
                    {
                        isXpOr2003 = "true";
                    }
                    else
                    {
                        isXpOr2003 = "false";
                    }
                }
                else
                {
                    // Platforms other than Win32NT are always reported as "false".
                    isXpOr2003 = "false";
                }
                return isXpOr2003;
            }
        }
        /// <summary>
        /// 可配置的版本名称，应急可配置智海鲸其他名称
        /// </summary>
        public static string VersionName = "智海鲸";
        /// <summary>
        /// 是否OEM版本
        /// </summary>
        public static bool IsOem = false;
        /// <summary>
        /// 多版本包类型
        /// </summary>
        public static string VersionType
        {
            get
            {

                string VersionType = "";
                // This is read again on every access and not cached; a missing setting or an empty
                // value yields "".
                SysSetting sys = BufferList.GetSysSettingById("System_MultiVersion_Type");
                if (sys != null && !string.IsNullOrEmpty(sys.Value))
                {
                    VersionType = sys.Value;
                }
                return VersionType;
            }
        }

        /// <summary>
        /// 产品标识
        /// </summary>
        public static string EvtatixProductType
        {
            get
            {
                return "12";
            }
        }

        public static IntPtr YsVipGetMessageHandle = IntPtr.Zero;

        public static bool IsPracticeModel = false;

        //会员照片下载地址;
        public static string VipPhotoUrl = "";

        /// <summary>
        /// 收银样式
        /// </summary>
      
        public static RetailPageStyle RetailStyle = new RetailPageStyle();

        public static int sleepTime = 50;

        /// <summary>
        /// 载入收银样式
        /// </summary>
        public static void loadStyle()
        {
            // The style file lives in Application.StartupPath, the same path SavetoXml writes to.
            string xmlpath = Path.Combine(Application.StartupPath, "RetailStyle.xml");
            if (File.Exists(xmlpath))
            {
                // The cast uses "as", so a deserialized object of any other type leaves
                // RetailStyle null.
                RetailStyle = XmlUtil.Deserialize(typeof(RetailPageStyle), File.ReadAllText(xmlpath)) as RetailPageStyle;
                // When the file exists, none of the resolution defaults below are applied.
                return;
            }

            else
            {
                RetailStyle = new RetailPageStyle();
                string width = Screen.PrimaryScreen.Bounds.Width.ToString();
                string height = Screen.PrimaryScreen.Bounds.Height.ToString();
                System.Drawing.FontConverter fc = new System.Drawing.FontConverter();
                // The key is width and height joined as text, for example 1024×768 gives
                // "1024768"; every resolution other than the two listed falls to the default
                // branch.
                switch (width + height)
                {
                    case "800600":
                        // Only the 800×600 case sets KeyNum_X and KeyNum_Y; the other cases keep
                        // whatever RetailPageStyle sets at construction.
                        RetailStyle.KeyNum_X = 305;
                        RetailStyle.KeyNum_Y = 370;
                        RetailStyle.MaxClsCount_X = 5;
                        RetailStyle.MaxClsCount_Y = 1;
                        RetailStyle.MinClsCount_X = 5;
                        RetailStyle.MinClsCount_Y = 1;
                        RetailStyle.ItemCount_X = 3;
                        RetailStyle.ItemCount_Y = 4;
                        // Fonts are stored as invariant strings produced by FontConverter, and all
                        // three branches use the same 16-pixel regular font.
                        RetailStyle.MaxClsLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        RetailStyle.MinClsLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        RetailStyle.ItemLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        RetailStyle.NewItemLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        break;
                    case "1024768":
                        RetailStyle.MaxClsCount_X = 6;
                        RetailStyle.MaxClsCount_Y = 1;
                        RetailStyle.MinClsCount_X = 6;
                        RetailStyle.MinClsCount_Y = 2;
                        RetailStyle.ItemCount_X = 4;
                        RetailStyle.ItemCount_Y = 5;
                        RetailStyle.MaxClsLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        RetailStyle.MinClsLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        RetailStyle.ItemLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        RetailStyle.NewItemLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        break;
                    default:
                        RetailStyle.MaxClsCount_X = 8;
                        RetailStyle.MaxClsCount_Y = 1;
                        RetailStyle.MinClsCount_X = 8;
                        RetailStyle.MinClsCount_Y = 2;
                        RetailStyle.ItemCount_X = 7;
                        RetailStyle.ItemCount_Y = 5;
                        RetailStyle.MaxClsLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        RetailStyle.MinClsLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        RetailStyle.ItemLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        RetailStyle.NewItemLabFont = fc.ConvertToInvariantString(new Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134))));
                        break;
                }
                // The default function list is built only when no style file exists. Each entry is
                // written as "code,label".
                RetailStyle.FunList = new List<string>();
                RetailStyle.FunList.Add("10011,钱箱");
                RetailStyle.FunList.Add("10004,挂单");
                RetailStyle.FunList.Add("115,会员管理");
            }

        }

        /// <summary>
        /// 将新的配置保存到xml里
        /// </summary>
        public static void SavetoXml(RetailPageStyle RetailStyle)
        {
            // A null style is ignored. The parameter hides the static RetailStyle field, so saving
            // writes the file without changing the style currently held in memory.
            if (RetailStyle != null)
            {
                string xmlpath = Path.Combine(Application.StartupPath, "RetailStyle.xml");
                string commandStr = XmlUtil.Serializer(typeof(RetailPageStyle), RetailStyle);
                File.WriteAllText(xmlpath, commandStr);

            }

        }

        /// <summary>
        /// 检验客户端时间和服务端时间一致异常
        /// </summary>
        public static void CheckTime()
        {
            try
            {
                if (MainMenuForm.isInternet)
                {
                    DateTime ServerTime = new UtilClient().GetServerDateTime();
                    // The comparison is to the minute: 10:05:59 and 10:05:01 match, while 10:05:59
                    // and 10:06:00 do not.
                    string ServerTime2 = ServerTime.ToString("yyyy-MM-dd HH:mm");
                    string ClientTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    SystemTime _SystemTime = new SystemTime();
                    if (ServerTime2 != ClientTime)
                    {
                        //记录本机时间被修改
                        LogRecorder.AddEventRec("修改本机时间,改为服务器时间：" + ServerTime2 + "，修改前本机时间：" + ClientTime, "");
                        // The old and new times are logged before the server time is handed to
                        // SystemTime.FromDateTime.
                        _SystemTime.FromDateTime(ServerTime);
                      }
                }

            }
            catch (Exception t)
            {
                // Failures, including an unreachable server, are logged and never rethrown, so
                // callers carry on.
                LogRecorder.AddEventRec("校验服务器时间CheckTime()" + t.Message.ToString(), "");
            }

        }

        /// <summary>
        /// 显示服务器时间不一致提醒
        /// </summary>
        public static void ShowTimeTip()
        {
            try
            {
                if (MainMenuForm.isInternet)
                {
                    DateTime ServerTime = new UtilClient().GetServerDateTime();
                    string ServerTime2 = ServerTime.ToString("yyyy-MM-dd HH:mm");
                    string ClientTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    // Uses the same minute-level comparison as CheckTime, but only shows a prompt
                    // and leaves the clock alone.
                    if (ServerTime2 != ClientTime)
                    {
                        MessageHelper.ShowInfo("服务器时间和本地时间不一致，请修改本地时间");
                    }
                   
                }

            }
            catch (Exception t)
            {
                LogRecorder.AddEventRec("显示服务器时间不一致提醒ShowTimeTip()" + t.Message.ToString(), "");
            }

        }

        public static string WcfAddress
        {
            get
            {
                // The IShopWCFService attribute is read again through ConfigUtil on every access.
                return ConfigUtil.GetClickNodeAttr("IShopWCFService");
            }
        }

        //租户后台url
        public static string ServerUrl
        {
            get
            {
                // The whole address is lowercased first, so a mixed-case
                // ".../Wcf/Shop/ShopWcfService.svc" becomes ".../home/login.aspx". If the suffix
                // is absent, the lowercased address comes back otherwise unchanged.
                return WcfAddress.ToLower().Replace("/wcf/shop/shopwcfservice.svc", "/home/login.aspx");
            }
        }

        /// <summary>
        /// 得到MAC网卡地址
        /// </summary>
        /// <returns>MAC网卡地址</returns>
        public static string GetMacAddressStr
        {
            get
            {
                string mac = "";
                List<string> macList = GetMacAddressList();

                if (macList!=null&&macList.Count>0)
                {
                    // The list is sorted in descending order, so this is the greatest address as a
                    // string; with no usable adapter the result is "".
                    mac = macList.First();
                }

                return mac;
            }
        }

        /// <summary>
        ///  得到MAC网卡地址列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetMacAddressList()
        {
            List<string> MacList = new List<string>();

            //取得网卡列表
            NetworkInterface[] Interface = NetworkInterface.GetAllNetworkInterfaces();

            foreach (var item in Interface)
            {
                // PhysicalAddress.ToString returns hex digits without separators. Only
                // 12-character results are kept, so empty addresses and longer ones are skipped.
                string macAddress = item.GetPhysicalAddress().ToString();
                if (macAddress.Length == 12)
                {

                    string q1 = macAddress.Substring(0, 2);
                    string q2 = macAddress.Substring(2, 2);
                    string q3 = macAddress.Substring(4, 2);
                    string q4 = macAddress.Substring(6, 2);
                    string q5 = macAddress.Substring(8, 2);
                    string q6 = macAddress.Substring(10, 2);

                    // For example, "001A2B3C4D5E" becomes "00-1A-2B-3C-4D-5E".
                    MacList.Add(q1 + "-" + q2 + "-" + q3 + "-" + q4 + "-" + q5 + "-" + q6);
                }

            }

            if (MacList!=null)
            {
                // Sorting makes the first entry independent of the order in which adapters are
                // enumerated.
                MacList = MacList.OrderByDescending(a => a).ToList();
            }

            return MacList;
        }

        /// <summary>
        /// 获取最新的数据库版本
        /// </summary>
        public static string WebVersionNumber
        {
            get
            {
                // Each read online makes a service call; offline the value is always "".
                if (MainMenuForm.isInternet)
                {
                    return new UtilClient().GetSqlVersionService();
                }
                else
                {
                    return "";
                }
            }

        }


        /// <summary>
        ///读取数据库版本
        /// </summary>
        public static string DBversionNumber
        {
            get
            {
                SysSetting sys = BufferList.GetSysSettingById("System_Version_SQL");
                // A missing or empty setting defaults to "V10.2001.01.01.01".
                string _sysVersion = (sys == null || string.IsNullOrEmpty(sys.Value)) ? "V10.2001.01.01.01" : sys.Value.Trim();
                // If the last dot-separated part is longer than two characters, the whole value is
                // replaced; for example, "V12.2021.01.01.123" becomes "V11.2020.01.01.01".
                if (_sysVersion.Split('.').Last().Length > 2)
                {
                    _sysVersion = "V11.2020.01.01.01";
                }
                // Any value that does not start with 'V' throws ExceptionInfo instead of
                // returning.
                if (_sysVersion[0] != 'V')
                {
                    throw new ExceptionInfo("数据库版本异常:" + _sysVersion);
                }
                return _sysVersion;
            }
        }


        /// <summary>
        /// 是否是触摸屏
        /// </summary>
        public static bool isTouch
        {
            get
            {
                // A value of "0" means touch mode; any other value means non-touch.
                if (BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value != "0")
                {
                    return false;
                }

                return true;
            }
        }
        private static string managescope = null;
        /// <summary>
        /// 适用范围
        /// </summary>
        public static string Managescope
        {
            get
            {
                // Loaded for User.posBranchId on first read. Because the check is against null, a
                // null Managescope is fetched again on the next read.
                if (managescope == null)
                    managescope = new BranchBLL().Load(User.posBranchId).Managescope;
                return managescope;
            }
        }



        private static string screenStr;

        /// <summary>
        /// 电脑屏幕信息字符串 宽 + 高
        /// </summary>
        public static string ScreenStr
        {
            get
            {
                // Built once with the same width-and-height joining that loadStyle uses.
                if (string.IsNullOrEmpty(screenStr))
                {
                    string width = Screen.PrimaryScreen.Bounds.Width.ToString(); ;
                    string height = Screen.PrimaryScreen.Bounds.Height.ToString();
                    screenStr = width + height;
                }
                return screenStr;
            }
        }


        public static string DutyTimeFlag { get; set; }

        public static string DutyTime { get; set; }

        public static string ShiftDutyTime { get; set; }

        public static string BeginWorkTime { get; set; }//print
        public static string EndWorkTime { get; set; }//print
        public static string ShiftPrintTime { get; set; }//print


        private static bool isDelivery = false;
        /// <summary>
        /// 是否可以配送
        /// </summary>
        public static bool IsDelivery
        {
            get
            {
                // Only a true result is cached; while the branch property is not "1", every read
                // loads the branch again.
                if (!isDelivery)
                {
                    isDelivery = new BranchBLL().Load(User.posBranchId).Property.Equals("1");
                }

                return isDelivery;
            }
        }

        /// <summary>
        /// 收银后台背景
        /// </summary>
        public static string PosBack
        {
            get
            {
                // Fixed value; this background setting is not read from any store.
                return "1";
            }
        }

        /// <summary>
        /// 收银后台皮肤
        /// </summary>
        public static string PosSkin
        {
            get
            {
                // Fixed value; this skin setting is not read from any store.
                return "0";
            }
        }

        /// <summary>
        /// 启用背景
        /// </summary>
        private static bool _isEnableBackGround = true;
        public static bool IsEnableBackGround
        {
            get { return _isEnableBackGround; }
            set
            {
                _isEnableBackGround = value;
            }
        }

        #endregion
    }	
}
