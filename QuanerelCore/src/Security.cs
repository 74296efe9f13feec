/*
 * String scrambling helpers: DES encryption and decryption with Base64 text and a UTF-8 key, a
 * per-character subtraction, and a self-inverse XOR that depends on each character's position. The
 * DES pair turns any failure into an empty string instead of throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Quanerel.Core
{
    public class Security
    {
        private static byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        public static string EncryptDES(string encryptString, string encryptKey)
        {
            try
            {
                // The key is the UTF-8 bytes of encryptKey, and DES accepts only 8 bytes, so any
                // other length throws and "" is returned. The IV comes from Keys and must match
                // the one DecryptDES uses.
                byte[] rbKey = Encoding.UTF8.GetBytes(encryptKey);
                byte[] rbyIV = Keys;
                byte[] rbInput = Encoding.UTF8.GetBytes(encryptString);

                DESCryptoServiceProvider desfm = new DESCryptoServiceProvider();
                MemoryStream msm = new MemoryStream();

                CryptoStream cs = new CryptoStream(msm, desfm.CreateEncryptor(rbKey, rbyIV), CryptoStreamMode.Write);
                cs.Write(rbInput, 0, rbInput.Length);
                cs.FlushFinalBlock();
                return Convert.ToBase64String(msm.ToArray());
            }
            catch
            {
                return "";
            }
        }

        public static string DecryptDES(string decryptString, string decryptKey)
        {
            try
            {
                byte[] rbKey = Encoding.UTF8.GetBytes(decryptKey);
                byte[] rbyIV = Keys;
                // Invalid Base64, a wrong key or bad padding all end in the catch and return "".
                byte[] rbInput = Convert.FromBase64String(decryptString);

                DESCryptoServiceProvider desfm = new DESCryptoServiceProvider();
                MemoryStream msm = new MemoryStream();


                CryptoStream cs = new CryptoStream(msm, desfm.CreateDecryptor(rbKey, rbyIV), CryptoStreamMode.Write);
                cs.Write(rbInput, 0, rbInput.Length);
                cs.FlushFinalBlock();
                return Encoding.UTF8.GetString(msm.ToArray());
            }
            catch
            {

                return "";
            }
        }

        /// <summary>
        /// PB字符串解密：每个字符减去flag
        /// </summary>
        public static string DeCrypt(string source, int flag)
        {
            if (string.IsNullOrEmpty(source)) return "";
            // Each character's code is lowered by flag: with flag 3, "d" (100) becomes "a" (97).
            return new string(source.Select(c => (char)(c - flag)).ToArray());
        }

        /// <summary>
        /// PB加密解密（同一函数，两次调用还原）
        /// </summary>
        public static string PBPBPBRRTTDPB(string source)
        {
            return XorByPos(source, 1);
        }

        /// <summary>
        /// PB会员密码加密解密（同一函数，两次调用还原）
        /// </summary>
        public static string PBVip(string source)
        {
            return XorByPos(source, 7);
        }

        private static string XorByPos(string source, int start)
        {
            if (string.IsNullOrEmpty(source)) return "";
            char[] chars = source.ToCharArray();
            // Character i is XORed with ((start + i) % 8) + 1, a value from 1 to 8. With start 1
            // the first character is XORed with 2, so "A" (65) becomes "C" (67), and applying the
            // same start again restores the text.
            for (int i = 0; i < chars.Length; i++)
                chars[i] = (char)(chars[i] ^ ((start + i) % 8 + 1));
            return new string(chars);
        }
    }
}
