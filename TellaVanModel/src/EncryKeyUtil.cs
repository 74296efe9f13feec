/*
 * Produces random values from fresh GUIDs: an eight-character hexadecimal string and a selector of
 * 0 or 1.
 */
using System;
using System.Linq;

namespace TellaVan.Model
{
    /// <summary>
    /// 加密密码串辅助类 
    /// </summary>
    public class EncryKeyUtil
    {
        /// <summary>
        /// 随机生成加密密码串
        /// </summary>
        public static string GenRandomEncryKey()
        {
            string guid;
            // Without hyphens the GUID text is 32 lowercase hex characters, so indices 0 to 31 are
            // all in range. The lines below take two-character pairs from four spots across it.
            guid = Guid.NewGuid().ToString().Replace("-", "");
            string encyStr = "";
            encyStr += guid[0];
            encyStr += guid[1];
            encyStr += guid[10];
            encyStr += guid[11];
            encyStr += guid[20];
            encyStr += guid[21];
            encyStr += guid[30];
            encyStr += guid[31];

            return encyStr;
        }

        /// <summary>
        /// 随机获取选择的加密密码串的位置
        /// 以新生成GUID的最后一个字符是否为字母来决定返回0或1
        /// </summary>
        public static int GenRandomEncryIndex()
        {
            var guid = Guid.NewGuid().ToString().ToString();

            // The default GUID text ends in a hex digit, so a to f gives 0 and 0 to 9 gives 1.
            return Char.IsLetter(guid.Last()) ? 0 : 1;
        }
    }
}
