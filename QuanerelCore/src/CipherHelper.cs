using System;

namespace Quanerel.Core
{
    /// <summary>
    /// 服务调用的签名：DES加密明文得到签名，服务端解密比对
    /// </summary>
    public class CipherHelper
    {
        /// <summary>
        /// 用key(8位)加密明文，得到签名串
        /// </summary>
        public static string ServiceEncrypt(string plainText, string key)
        {
            return Security.EncryptDES(plainText, key);
        }

        /// <summary>
        /// 解密签名串并与明文比对，不一致时抛出异常
        /// </summary>
        public static bool ServiceDecrypt(string cipherText, string plainText, string key)
        {
            string decrypted = Security.DecryptDES(cipherText ?? "", key);
            if (decrypted != plainText)
                throw new Exception("签名错误");
            return true;
        }
    }
}
