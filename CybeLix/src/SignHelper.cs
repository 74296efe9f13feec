/*
 * Produces an uppercase MD5 signature for a query string. Sign parses the key=value pairs,
 * lowercases the keys, sorts the pairs by key, joins them again with '&' and passes the result to
 * MD5Encrypt, which hashes the UTF-8 bytes and renders them as hex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace CybeLix
{
    public class SignHelper
    {
        /// <summary>
        /// 礼券、电子小票接口的签名密钥，拼在第一个参数名前
        /// </summary>
        public static string VelmeRioServiceSignKey { get; set; } = "";

        public static string Sign(string queryString)
        {
            if (string.IsNullOrEmpty(queryString))
            {
                // Null or empty input returns an empty string rather than the hash of an empty
                // string.
                return "";
            }


            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            // Pieces without '=' are skipped. A value keeps any later '=' because only the first
            // one splits the pair, so 'k=a=b' gives key 'k' and value 'a=b'.
            string[] strSplit = queryString.Split(new char[]{'&'});
            foreach (string s in strSplit)
            {
                if (s.Contains("="))
                {
                    int index = s.IndexOf('=');
                    string key = s.Substring(0, index).ToLower();
                    string value = s.Substring(index + 1);
                    // Keys can collide after lowercasing, and the first one wins: 'b=2&A=1&a=3'
                    // keeps a=1 and b=2, and signs 'a=1&b=2'.
                    if (!dictionary.ContainsKey(key))
                    {
                        dictionary.Add(key, value);
                    }
                }
            }


            //排序已处理的key=value参数
            IEnumerable<string> queryParams =
                from item in dictionary.OrderBy(i => i.Key)
                select string.Format("{0}={1}", item.Key, item.Value);
            
            //返回签名结果
            return MD5Encrypt(string.Join("&", queryParams));
        }

        public static string MD5Encrypt(string source)
        {
            Byte[] buffer = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(source);
            MD5 md5 = new MD5CryptoServiceProvider();
            buffer = md5.ComputeHash(buffer);
            string dest = "";
            for (int i = 0; i < buffer.Length; i++)
            {
                // MD5 yields 16 bytes, so this builds 32 hex characters, two per byte, before
                // uppercasing.
                dest += buffer[i].ToString("x").PadLeft(2, '0');
            }

            if (dest.Length > 32)
            {
                dest = dest.Substring(0, 32);
            }

            return dest.ToUpper();
        }
    }
}
