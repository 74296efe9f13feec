using System;
using System.Security.Cryptography;
using System.Text;

namespace talmenex
{
    /// <summary>
    /// kmjxc.ini 金额/订单号加密 (AES-CBC, PKCS7, Base64). The key and IV are the ini value "testiv"
    /// (PayStrParm.KeyB), taken as UTF-8 and fitted to 16 bytes.
    /// </summary>
    public class Km_UnionAES
    {
        private readonly byte[] _key;

        public Km_UnionAES()
        {
            string keyb = Km_UnionCommon.km_payfun == null ? "" : (Km_UnionCommon.km_payfun.PayStrParm.KeyB ?? "");
            _key = new byte[16];
            byte[] b = Encoding.UTF8.GetBytes(keyb);
            Array.Copy(b, _key, Math.Min(16, b.Length));
        }

        /// <returns>1 成功, 0 失败</returns>
        public int AES_Encryptcbc(string plain, out string cipher)
        {
            cipher = "";
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    using (ICryptoTransform t = aes.CreateEncryptor(_key, _key))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(plain ?? "");
                        cipher = Convert.ToBase64String(t.TransformFinalBlock(data, 0, data.Length));
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("UnionPay", "AES加密异常:" + ex.Message, null);
                return 0;
            }
        }

        /// <returns>1 成功, 0 失败</returns>
        public int AES_Decryptcbc(string cipher, out string plain)
        {
            plain = "";
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    using (ICryptoTransform t = aes.CreateDecryptor(_key, _key))
                    {
                        byte[] data = Convert.FromBase64String(cipher ?? "");
                        plain = Encoding.UTF8.GetString(t.TransformFinalBlock(data, 0, data.Length));
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("UnionPay", "AES解密异常:" + ex.Message, null);
                return 0;
            }
        }
    }
}
