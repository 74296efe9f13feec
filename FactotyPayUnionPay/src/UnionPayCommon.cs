using JalnoVo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Factoty_PayUnionPay
{
    /// <summary>
    /// 银联支付公共方法: settings from the program's appSettings (ServiceIP, ServicePort, Merchno,
    /// TERM_ID, merNo, Key, UnionPayUrl ...), and the MD5-signed JSON requests of the UnionPay menu.
    /// </summary>
    public static class UnionPayCommon
    {
        /// <summary>
        /// 读取配置 (appSettings); "" when absent
        /// </summary>
        public static string GetConfigInfo(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? "";
        }

        /// <summary>
        /// 请求参数: every UnionPayModel property with a value (with isAll, the empty ones too),
        /// ordered by name
        /// </summary>
        public static IDictionary<string, string> GetALLParametersByRequestType(UnionPayModel model, Requesttype requesttype, bool isAll)
        {
            SortedDictionary<string, string> parameters = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (PropertyInfo p in typeof(UnionPayModel).GetProperties())
            {
                string value = p.GetValue(model, null) as string;
                if (isAll || !string.IsNullOrEmpty(value))
                {
                    parameters[p.Name] = value ?? "";
                }
            }
            Log.WriteLog("银联请求参数(" + requesttype + "):" + JsonConvert.SerializeObject(parameters));
            return parameters;
        }

        /// <summary>
        /// 签名: MD5 of "k1=v1&amp;k2=v2...&amp;key=" + Key (keys in ordinal order, sign left out), upper-case hex
        /// </summary>
        public static string GetSignString(IDictionary<string, string> parameters)
        {
            StringBuilder sb = new StringBuilder();
            List<string> keys = new List<string>(parameters.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (string k in keys)
            {
                if (k == "sign" || string.IsNullOrEmpty(parameters[k]))
                {
                    continue;
                }
                sb.Append(k).Append("=").Append(parameters[k]).Append("&");
            }
            sb.Append("key=").Append(GetConfigInfo("Key"));
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        /// <summary>
        /// 请求地址: UnionPayUrl + "/" + 请求类型
        /// </summary>
        public static string GetUrl(Requesttype requesttype)
        {
            return GetConfigInfo("UnionPayUrl").TrimEnd('/') + "/" + requesttype.ToString();
        }

        /// <summary>
        /// 发送 JSON (the parameters plus sign); returns the answer text
        /// </summary>
        public static string PostJsonData(IDictionary<string, string> parameters, string sign, string url)
        {
            Dictionary<string, string> body = new Dictionary<string, string>(parameters);
            body["sign"] = sign;
            string json = JsonConvert.SerializeObject(body);
            Log.WriteLog("银联请求:" + url + " " + json);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json;charset=utf-8";
            request.Timeout = 30000;
            byte[] data = Encoding.UTF8.GetBytes(json);
            request.ContentLength = data.Length;
            using (Stream s = request.GetRequestStream())
            {
                s.Write(data, 0, data.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                string result = reader.ReadToEnd();
                Log.WriteLog("银联返回:" + result);
                return result;
            }
        }
    }
}
