/*
 * Probes network reachability for the application in three ways: it derives the service host from
 * the configured WCF address, checks the server by downloading a status page, and pings a payment
 * host. IsWcfServiceAvaliable drives TryDownloadWcfSvc through one lazily created wrapper. When
 * the result changes while a user is logged in, it records the transition in the user log, and
 * ConnectWCF holds the last recorded state between calls. Failures are logged through LogRecorder
 * or turned into status codes instead of being thrown.
 */
using System;
using System.Text;
using System.Net;
using System.Runtime.InteropServices;
using DorraVik;
using VelleVel;
using BravoVo.Trans.Util;
using BravoVo.App_Code;
using BravoVo.Setting;

namespace PriroVex
{
    public class NetworkSpy
    {
        /// <summary>
        /// Holds the last availability code written to the user log; it starts empty, which marks
        /// the first recorded transition as the login one.
        /// </summary>
        public static string ConnectWCF = "";
        [DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);

        /// <summary>
        /// Returns only the host part of _SysSetting.WcfAddress, or logs and returns an empty
        /// string if the address is not a valid absolute URI.
        /// </summary>
        public static string RetrieveWcfHostIP()
        {
            try
            {
                Uri uri = new Uri(_SysSetting.WcfAddress);
                return uri.Host;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("NetworkSpy", "RetrieveWcfHostIP", "", "读取配置文件WCF地址出现异常", ex);
                return "";
            }
        }

        /// <summary>
        /// Takes the first address that DNS returns for this machine's name, which may be IPv6
        /// depending on resolver order; returns null when the list is empty.
        /// </summary>
        public static string RetrieveHostIP()
        {
            string ipStr = null;
            IPAddress[] addr = Dns.GetHostAddresses(Dns.GetHostName());
            if (addr.Length != 0)
            {
                ipStr = addr[0].ToString();
            }
            return ipStr;
        }

        private class WcfAvaliableWrapper
        {
            public WcfAvaliableWrapper(string wcfAddress, string avaliable)
            {
                this.WcfAddress = wcfAddress;
                this.Avaliable = avaliable;
            }
            public string WcfAddress { get; set; }
            public string Avaliable { get; set; }
            public string VersionSql { get; set; }
        }
        /// <summary>
        /// Created on the first availability check with the address current at that moment. Later
        /// checks reuse it, so a changed _SysSetting.WcfAddress is not picked up by the probe.
        /// </summary>
        private static WcfAvaliableWrapper WcfAvaliable = null;

        /// <summary>
        /// Returns "1" when the server answered with anything other than "0", "0" when it answered
        /// "0", and "-1" when the request failed or this getter threw. Example: with ConnectWCF
        /// empty and a probe result of "1", the user log gets the login prefix plus the connected
        /// text. Another "1" logs nothing, and a later "-1" logs the disconnected text.
        /// </summary>
        public static string IsWcfServiceAvaliable
        {
            get
            {
                string wcfAddress = "";
                try
                {
                    wcfAddress = _SysSetting.WcfAddress;
                    if (WcfAvaliable == null)
                    {
                        WcfAvaliable = new WcfAvaliableWrapper(wcfAddress, "-1");
                    }
                    TryDownloadWcfSvc(WcfAvaliable);
                    // While no user id is set, ConnectWCF is not updated, so the first check after
                    // login records whatever state is current then.
                    if (ConnectWCF != WcfAvaliable.Avaliable && !string.IsNullOrEmpty(PelroTor.User.userId))//未登录时不写入数据库
                    {
                        ConnectWCF = WcfAvaliable.Avaliable;
                        string phtml = "";
                        string dmsg = "";
                        if (ConnectWCF == "")
                        {
                            dmsg = "登录";
                        }
                        phtml = "网络断开";
                        if (WcfAvaliable.Avaliable == "1")
                        {
                            phtml = "网络连接";
                        }
                        phtml = dmsg + phtml;
                        UserLogBll ulbll = new UserLogBll();
                        ulbll.InsertLog("0", PelroTor.User.userId, PelroTor.User.posId, phtml, _SysSetting.DutyTime);
                    }
                    return WcfAvaliable.Avaliable;
                }
                catch (Exception ex)
                {
                    LogRecorder.AddExceptionRec("NetworkSpy", "IsWcfServiceAvaliable", "", string.Format("尝试下载WCF契约文件{0}出现异常",wcfAddress), ex);
                    return "-1";
                }
            }
        }

        /// <summary>
        /// Both derived URLs are built by replacing the service path suffix in the lowercased
        /// address. If the configured address lacks that suffix, the status request goes to the
        /// lowercased address itself. VipPhotoUrl is rewritten only when it already has a value.
        /// </summary>
        private static void TryDownloadWcfSvc(WcfAvaliableWrapper wcfAvaliableWrapper)
        {
	        
	        try
            {
                if (!string.IsNullOrEmpty(_SysSetting.VipPhotoUrl))
                {
                    _SysSetting.VipPhotoUrl = wcfAvaliableWrapper.WcfAddress.ToLower().Replace("/wcf/shop/shopwcfservice.svc", "/VipPhotoInfo.aspx");
                }
                string serverUrl = wcfAvaliableWrapper.WcfAddress.ToLower().Replace("/wcf/shop/shopwcfservice.svc", "/api/ServerStatus/index");
		        CNNWebClient webClient = new CNNWebClient();
                webClient.Timeout = 10;
		        Uri uri = new Uri(serverUrl);
		        string version  = Encoding.UTF8.GetString(webClient.DownloadData(uri));
		        if (version != "0")
		        {
    		        wcfAvaliableWrapper.Avaliable = "1";
    		        wcfAvaliableWrapper.VersionSql = version;		
		        }
		        else
		        {
		            wcfAvaliableWrapper.Avaliable = "0"; 
		        } 
            }
            catch (Exception)
            {
                // Any failure, including a timeout or an invalid URI, maps to "-1"; the exception
                // itself is not logged.
                wcfAvaliableWrapper.Avaliable = "-1";
            }        
        }

        /// <summary>
        /// Returns ConfigUtil.GetClickNodeAttr for "IShopWCFService", a separate source from the
        /// _SysSetting.WcfAddress used by the probes above.
        /// </summary>
        public static string WcfAddress
        {
            get
            {
                return ConfigUtil.GetClickNodeAttr("IShopWCFService");
            }
        }

        /// <summary>
        /// 检查到支付宝服务器的连接
        /// </summary>
        public static bool CanConnToZFBUrl(string url, int TimeOut)
        {
            try
            {
                System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping();
                var uri = new Uri(string.Format("http://{0}",url.Replace("http://","").Replace("https://","")));
                var pay = pingSender.Send(uri.Host, TimeOut);

                if (pay != null && pay.Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    return true;
                }

            }
            catch (Exception)
            {
            }
            return false;
        }

        private class IpAvaliableWrapper
        {
            public IpAvaliableWrapper(string ip, bool avaliable)
            {
                this.IpAddress = ip;
                this.Avaliable = avaliable;
            }
            public string IpAddress { get; private set; }
            public bool Avaliable { get; set; }
        }
    }
}
