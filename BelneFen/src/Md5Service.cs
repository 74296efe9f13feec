/*
 * Computes a file's MD5 as lowercase hex; a missing path returns an empty string.
 */
using System;
using System.Linq;
using Quanerel.Core;
using System.IO;
using System.Security.Cryptography;

namespace BelneFen
{
    /// <summary>
    /// Md5服务
    /// </summary>
    public class Md5Service
    {
        /// <summary>
        /// 获取文件MD5码
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string GetFileMd5Code(string filePath)
        {
            if(!File.Exists(filePath))return "";
            var sb = new System.Text.StringBuilder();
            // The hash is taken from a GUID-named copy in the temp folder, so the original is only
            // opened by File.Copy.
            string newFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            File.Copy(filePath, newFilePath);
            FileStream newFile = File.OpenRead(newFilePath);
            using (newFile)
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                md5.Initialize();
                byte[] encryptedBytes = md5.ComputeHash(newFile);
                md5.Clear();
                foreach (byte b in encryptedBytes)
                {
                    // Two lowercase hex digits per byte give a 32-character string.
                    sb.Append(b.ToString("x2"));
                }
            }
            // A failed delete is ignored, which can leave the copy in the temp folder.
            try
            {
                File.Delete(newFilePath);
            }
            catch { }
            return sb.ToString();
        }
    }
}
