/*
 * Fetches an advert for one ad slot from a remote HTTP API. It reads the customer ID, key and
 * branch ID from stored system settings and picks a space code from the advert type. It signs the
 * query with an MD5 of the parameter string plus the key and sends a GET request. The device
 * serial sent is the first local MAC address after a descending sort. The JSON reply is unwrapped
 * in two steps, a status envelope and then its result, and each failure path returns null.
 */
using MiraRen;
using JalnoVo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace DorraVik
{
    /// <summary>
    /// 享多多广告API接口
    /// </summary>
    public class EvtatixAdvertBLL
    {
        public EvtatixAdvertsResult GetEvtatixAdvert(EvtatixAdvertType advertType, string encoding = "utf-8")
        {
            string url = "http://ad-api.xiangqianpos.com/adverts/queryAdvertsByCodeEn?";
            SysSettingDao sysSettingDao = new SysSettingDao();
            string CustKey = sysSettingDao.Load("EvtatixCustKey").Value;
            string CustID = sysSettingDao.Load("EvtatixCustID").Value;
            // Without both credentials no signature can be built, so no request is sent.
            if (string.IsNullOrEmpty(CustID) || string.IsNullOrEmpty(CustKey))
            {
                return null;
            }
            // A 14-digit local timestamp of year, month, day, hour, minute and second with no
            // separators.
            string date = DateTime.Now.ToString("yyyyMMddHHmmss");
            string sid = sysSettingDao.Load("Retail_POSBanchId").Value.Trim();
            string size = "800X600";
            string sn = GetMacAddressStr;
            string spaceCode = string.Empty;
            // Any other advert type leaves spaceCode empty, and the request is still sent with an
            // empty spaceCode value.
            switch (advertType)
            {
                case EvtatixAdvertType.EVTATIX_Login_Picture:
                    spaceCode = "<login-picture-space-code>";
                    break;
                case EvtatixAdvertType.EVTATIX_Chuangda_Foot:
                    spaceCode = "<chuangda-foot-space-code>";
                    break;
                default:
                    break;
            }

            // The same string is both the signed payload and the start of the query string, so
            // parameter order and values must stay identical in both; size is appended afterwards
            // and is not covered by the signature.
            string sign = string.Format("date={0}&mid={1}&sid={2}&sn={3}&spaceCode={4}", date, CustID, sid, sn, spaceCode);

            // The key is appended directly to the parameter string, with no separator, before
            // hashing.
            string signResult = CommonUtilBll.MD5(sign + CustKey);

            url += sign + string.Format("&size={0}&sign={1}", size, signResult);

            try
            {
                InterfaceLog.AddEventRec("请求地址[GetEvtatixAdvert]", url, false, "获取享多多广告");
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                using (HttpWebResponse rsp = (HttpWebResponse)req.GetResponse())
                {
                    string retString = string.Empty;
                    if (rsp.StatusCode == HttpStatusCode.OK)
                    {
                        // Decoded with the caller-chosen encoding, which defaults to utf-8.
                        retString = new System.IO.StreamReader(rsp.GetResponseStream(), System.Text.Encoding.GetEncoding(encoding)).ReadToEnd();

                        InterfaceLog.AddEventRec("返回信息[GetEvtatixAdvert]", retString, false, "获取享多多广告");
                        EvtatixAdvertsStatus evtatixAdsStaus = JsonConvert.DeserializeObject<EvtatixAdvertsStatus>(retString);
                        // Success needs status 0 and a non-string result; the result object is
                        // turned back into JSON text and deserialized as the advert result type.
                        if (evtatixAdsStaus.status == 0 && evtatixAdsStaus.result.GetType() != typeof(string))
                        {
                            return JsonConvert.DeserializeObject<EvtatixAdvertsResult>(evtatixAdsStaus.result.ToString());
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        InterfaceLog.AddEventRec("返回信息[GetEvtatixAdvert]", "未响应：2001", false, "获取享多多广告");
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Network errors, JSON parse errors and a null result (GetType on null throws) all
                // end here and yield null.
                InterfaceLog.AddEventRec("请求异常[GetEvtatixAdvert]", ex.Message, false, "获取享多多广告");
                return null;
            }
        }

        /// <summary>
        /// 获取MAC
        /// </summary>
        private string GetMacAddressStr
        {
            get
            {
                // Stays empty when no interface reports a 6-byte address, so sn is sent empty.
                string retMac = "";
                List<string> lstMacAddress = GetMacAddressList();
                if (lstMacAddress != null && lstMacAddress.Count > 0)
                {
                    retMac = lstMacAddress.First();
                }
                return retMac;
            }
        }

        /// <summary>
        /// 获取MAC
        /// </summary>
        private List<string> GetMacAddressList()
        {
            List<string> macAddresses = new List<string>();
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface ni in nics)
            {
                string sMacAddress = ni.GetPhysicalAddress().ToString();
                // PhysicalAddress.ToString gives hex digits with no separators, so only 6-byte
                // addresses are kept; for example 001A2B3C4D5E becomes 00-1A-2B-3C-4D-5E.
                if (sMacAddress.Length == 12)
                {
                    string s1 = sMacAddress.Substring(0, 2);
                    string s2 = sMacAddress.Substring(2, 2);
                    string s3 = sMacAddress.Substring(4, 2);
                    string s4 = sMacAddress.Substring(6, 2);
                    string s5 = sMacAddress.Substring(8, 2);
                    string s6 = sMacAddress.Substring(10, 2);
                    macAddresses.Add(s1 + "-" + s2 + "-" + s3 + "-" + s4 + "-" + s5 + "-" + s6);
                }
            }

            // Sorting descending means First() takes the highest address string instead of
            // depending on the order interfaces are enumerated.
            if (macAddresses != null) macAddresses = macAddresses.OrderByDescending(a => a).ToList();

            return macAddresses;
        }
    }
}
