/*
 * Collects request helpers: a machine MAC string, a Unix-seconds timestamp, an MD5 hex digest, and
 * AES-ECB Base64 encryption and decryption. The AES pair works like SecurityUtility's but catches
 * every error, writes its message to the console and returns null.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace FenveLix.Tool
{
    public class ToolUtility
    {
        /// <summary>
        /// Mac 地址
        /// </summary>
        /// <returns>mac地址</returns>
        public static string GetMacAddr()
        {
            string macAddress = "";
            var netWorks = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var n in netWorks)
            {
                // The first pass matches only an interface whose trimmed name equals this fixed
                // name; its bytes become uppercase hex with no separators, e.g. six bytes give 12
                // chars.
                if (n.Name.Trim() == "本地连接")
                {
                    var bytes = n.GetPhysicalAddress().GetAddressBytes();
                    var sb = new StringBuilder();
                    for (var i = 0; i < bytes.Length; i++)
                    {
                        sb.Append(bytes[i].ToString("X2"));
                    }
                    macAddress = sb.ToString();
                    break;
                }
            }
            // Also reached when the named interface reports an empty address; this pass takes the
            // first non-loopback interface with a non-empty address.
            if (macAddress == "")
            {
                foreach (var n in netWorks)
                {
                    var bytes = n.GetPhysicalAddress().GetAddressBytes();
                    if (n.NetworkInterfaceType == NetworkInterfaceType.Loopback || bytes.Length == 0) continue;
                    // BitConverter gives dash-separated pairs; stripping the dashes yields the
                    // same format as the first pass.
                    macAddress = BitConverter.ToString(bytes).Replace("-", "");
                    break;
                }
            }
            if (macAddress == "")
            {
                // Fixed fallback so the result is never empty.
                macAddress = "704D7B339FD3";
            }
            return macAddress;
        }
        /// <summary>
        /// 获取时间戳
        /// </summary>
        public static string GetTimestamp()
        {
            // The epoch in local time; subtracting it from local now gives seconds since the Unix
            // epoch, truncated by the cast to long.
            DateTime Jan1st1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long sec = (long)(DateTime.Now - Jan1st1970).TotalSeconds;
            return sec.ToString();
        }
        public static string EnMD5(string str)
        {
            byte[] sor = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(str);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] result = md5.ComputeHash(sor);
            StringBuilder strbul = new StringBuilder(40);
            for (int i = 0; i < result.Length; i++)
                strbul.Append(result[i].ToString("x").PadLeft(2, '0'));
            if (strbul.Length > 32) strbul = strbul.Remove(32, strbul.Length - 32);
            return strbul.ToString().ToLower();
        }

        #region AES加密
        /// <summary>
        /// Aes加密
        /// </summary>
        /// <param name="EncryptStr">需要加密的字符串</param>
        /// <param name="Key">加密秘钥</param>
        /// <returns>加密后的字符串</returns>
        public static String AesEncryptor_Base64(String EncryptStr, String Key)
        {
            try
            {
                byte[] _Key = System.Text.Encoding.UTF8.GetBytes(Key);
                byte[] _ToEncrypt = System.Text.Encoding.UTF8.GetBytes(EncryptStr);
                // Key must be 16, 24 or 32 UTF-8 bytes; a null input or bad key throws inside the
                // try and ends as a null return.
                RijndaelManaged rm = new RijndaelManaged
                {
                    Key = _Key,
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7
                };

                ICryptoTransform cTransform = rm.CreateEncryptor();
                byte[] _Result = cTransform.TransformFinalBlock(_ToEncrypt, 0, _ToEncrypt.Length);
                return Convert.ToBase64String(_Result, 0, _Result.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Aes解密
        /// </summary>
        /// <param name="DecryptStr">Aes解密</param>
        /// <param name="Key">解密秘钥</param>
        /// <returns>解密后的字符串</returns>
        public static String AesDecryptor_Base64(String DecryptStr, String Key)
        {
            try
            {
                byte[] _Key = System.Text.Encoding.UTF8.GetBytes(Key);
                // Invalid Base64, a wrong key or bad padding all end in the catch below and a null
                // return.
                byte[] _ToDecrypt = Convert.FromBase64String(DecryptStr);


                RijndaelManaged rm = new RijndaelManaged
                {
                    Key = _Key,
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7
                };

                ICryptoTransform cTransform = rm.CreateDecryptor();
                byte[] _Result = cTransform.TransformFinalBlock(_ToDecrypt, 0, _ToDecrypt.Length);

                return Encoding.UTF8.GetString(_Result);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        #endregion

    }
}
