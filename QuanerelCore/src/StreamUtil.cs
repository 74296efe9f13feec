/*
 * Thin layer over the DataProtection and Security classes for encrypting and decrypting strings.
 * It adds an MD5 hex digest and a service password built from the current year, month and a
 * customer id. Apart from MD5 and GetServicePass, each method only forwards its arguments and
 * returns the callee's result.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Quanerel.Core {
    public class StreamUtil {
        /// <summary>
        /// 加密数据.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string EncrytString(string data) {
            // Both this method and DecrytString pass DataProtection.Store.Machine.
            return DataProtection.Encrypt(data, DataProtection.Store.Machine);
        }

        /// <summary>
        /// 解密加密,Failed to unProtect the data 代表数据错误.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string DecrytString(string data) {
            return DataProtection.Decrypt(data, DataProtection.Store.Machine);
        }

        /// <summary>
        /// Convert a string to MD5-string.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string MD5(string str)
        {
            MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();

            byte[] data = Encoding.UTF8.GetBytes(str);

            Byte[] md5Data = md5CSP.ComputeHash(data);

            string result = "";
            for (int i = 0; i < md5Data.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so the 16-byte digest yields 32
                // characters. PadLeft turns a byte below 16 into '0f' rather than 'f'.
                result = result + md5Data[i].ToString("x").PadLeft(2, '0');
            }
            return result;
        }

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="source_str">要加密的字符串</param>
        /// <returns></returns>
        public static string Encrypt(string source_str, string flag)
        {
            // flag goes unchanged to Security.EncryptDES, and Decrypt passes it to DecryptDES the
            // same way.
            return Security.EncryptDES(source_str, flag);
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="source_str">要解密的字符串</param>
        /// <returns></returns>
        public static string Decrypt(string source_str, string flag)
        {
            return Security.DecryptDES(source_str, flag);

        }

        public static string f_encrypt(string source_str)
        {
            return DataProtection.f_encrypt(source_str);
        }

        public static string f_encrypt_str(string source_str, string as_key)
        {
            return DataProtection.f_encrypt_str(source_str, as_key);
        }

        public static string f_xor(string source_str, string count_str)
        {
            return DataProtection.f_xor(source_str, count_str);
        }

        public static string DecryptPB(string source_str, int flag)
        {
            return Security.DeCrypt(source_str, flag);
        }

        public static string EncryptDecryptPB(string source_str)
        {
            return Security.PBPBPBRRTTDPB(source_str);
        }

        /// <summary>
        /// 加密解密VIP密码
        /// </summary>
        /// <param name="source_str"></param>
        /// <returns></returns>
        public static string EncryptDecryptPBVip(string source_str)
        {
            return Security.PBVip(source_str);
        }


        public static string GetServicePass(string CustomerId)
        {
            // Substring(1, 3) keeps the last three digits of a four-digit year.
            string year = System.DateTime.Now.Year.ToString().Substring(1, 3);
            string p = string.Empty;
            int month = System.DateTime.Now.Month;
            // Maps each two-month pair to one period: months 1 and 2 give 1, 5 and 6 give 3, and
            // 11 and 12 give 6.
            if (month % 2 != 0)
            {
                p = (month / 2 + 1).ToString();
            }
            else if (month % 2 == 0)
            {
                p = (month / 2).ToString();
            }

            // The year digits, period and customer id are joined, then passed through f_encrypt.
            // So the result changes at the start of each two-month period.
            return f_encrypt(year + p + CustomerId);
        }
    }

}
