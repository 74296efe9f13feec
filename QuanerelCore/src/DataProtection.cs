using System;
using System.Text;
using System.Security.Cryptography;

namespace Quanerel.Core
{
    /// <summary>
    /// 数据保护（DPAPI）及PB加密函数
    /// </summary>
    public class DataProtection
    {
        public enum Store { Machine, User }

        public static string Encrypt(string data, Store store)
        {
            byte[] bytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(data), null, Scope(store));
            return Convert.ToBase64String(bytes);
        }

        public static string Decrypt(string data, Store store)
        {
            try
            {
                byte[] bytes = ProtectedData.Unprotect(Convert.FromBase64String(data), null, Scope(store));
                return Encoding.UTF8.GetString(bytes);
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to unProtect the data", ex);
            }
        }

        private static DataProtectionScope Scope(Store store)
        {
            return store == Store.Machine ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser;
        }

        /// <summary>
        /// 每个字符加上其位置后以十六进制输出
        /// </summary>
        public static string f_encrypt(string source_str)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < source_str.Length; i++)
                sb.Append(((int)source_str[i] + i + 1).ToString("X4"));
            return sb.ToString();
        }

        /// <summary>
        /// 按密钥异或后以十六进制输出
        /// </summary>
        public static string f_encrypt_str(string source_str, string as_key)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in f_xor(source_str, as_key))
                sb.Append(((int)c).ToString("X4"));
            return sb.ToString();
        }

        /// <summary>
        /// 字符串与count_str循环异或
        /// </summary>
        public static string f_xor(string source_str, string count_str)
        {
            if (string.IsNullOrEmpty(source_str) || string.IsNullOrEmpty(count_str)) return source_str;
            char[] chars = source_str.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                chars[i] = (char)(chars[i] ^ count_str[i % count_str.Length]);
            return new string(chars);
        }
    }
}
