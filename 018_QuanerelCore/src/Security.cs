using System;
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
    }
}
