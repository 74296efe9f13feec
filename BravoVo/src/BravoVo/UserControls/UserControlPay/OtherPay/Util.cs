using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Factoty_PayUnionPay;

namespace BravoVo.UserControls.UserControlPay.OtherPay
{
    /// <summary>
    /// 收呗接口的签名与请求
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// 签名: MD5 of "k1=v1&amp;k2=v2...&amp;key=" + 密钥 (keys in ordinal order, empty values and sign left out), upper-case hex
        /// </summary>
        public static string GetSignString(IDictionary<string, string> parameters, string key)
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
            sb.Append("key=").Append(key);
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        /// <summary>
        /// 发送 JSON (the parameters plus sign); returns the answer text
        /// </summary>
        public static string PostJsonData(IDictionary<string, string> parameters, string sign, string url)
        {
            return UnionPayCommon.PostJsonData(parameters, sign, url);
        }
    }
}
