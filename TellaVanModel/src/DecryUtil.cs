/*
 * Wraps the StreamUtil cipher with key shaping, checks access tokens, and adds a checksum and a
 * chunk-reversing scrambler. EncryString and DecryString shape the key through
 * ModifyEncryFlagByIndex, so a round trip works only with the same key and index. DecryToken
 * rebuilds the flag from a token's Seed as AccessToken.GenToken does, and accepts the token when
 * the decrypted Key equals Seed followed by Date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quanerel.Core;

namespace TellaVan.Model
{
    public class DecryUtil
    {
        private const string INVALID_DECRY_STRING = "[INVALID_ARGUEMNT]";

        /// <summary>
        /// Shared by all DecryToken calls, so token checks on different threads run one at a time.
        /// </summary>
        private static object _object = new object();

        /// <summary>
        /// 解密序列号
        /// </summary>
        public static string DecryString(string encryptString, string flag, int index)
        {
            string modFlag = ModifyEncryFlagByIndex(flag, index);

            return StreamUtil.Decrypt(encryptString, modFlag);
        }

        /// <summary>
        /// 加密序列号
        /// </summary>
        public static string EncryString(string decryptString, string flag, int index)
        {
            string modFlag = ModifyEncryFlagByIndex(flag, index);

            return StreamUtil.Encrypt(decryptString, modFlag);
        }

        /// <summary>
        /// PB客户端字符串加密：按密钥异或后以十六进制输出
        /// </summary>
        public static string EncryPBString(string decryptString, string key)
        {
            return StreamUtil.f_encrypt_str(decryptString, key);
        }

        /// <summary>
        /// PB客户端字符串解密：十六进制还原后按密钥异或
        /// </summary>
        public static string DecryPBString(string encryptString, string key)
        {
            if (string.IsNullOrEmpty(encryptString)) return "";
            StringBuilder sb = new StringBuilder();
            // Each output character comes from four hex digits, one UTF-16 unit: "00410042"
            // becomes "AB" before the XOR. A trailing group shorter than four digits is dropped.
            for (int i = 0; i + 4 <= encryptString.Length; i += 4)
            {
                sb.Append((char)Convert.ToInt32(encryptString.Substring(i, 4), 16));
            }
            return StreamUtil.f_xor(sb.ToString(), key);
        }

        private static string ModifyEncryFlagByIndex(string flag, int index)
        {
            // Forces an eight-character key: "abc" becomes "_____abc", and a longer key such as
            // "abcdefghij" keeps its first eight characters, "abcdefgh".
            string modifiedFlag = flag.PadLeft(8, '_');

            if (modifiedFlag.Length > 8)
            {
                modifiedFlag = modifiedFlag.Substring(0, 8);
            }

            // Any nonzero index, positive or negative, reverses the key, so "_____abc" becomes
            // "cba_____"; index 0 keeps it as is.
            if (index != 0)
            {
                IEnumerable<char> reverseChars = modifiedFlag.Reverse();

                string str = "";
                foreach (char ch in reverseChars)
                {
                    str += ch.ToString();
                }

                modifiedFlag = str;
            }

            return modifiedFlag;
        }

        /// <summary>
        /// Multiplies the ASCII codes of the first, last and middle (index length/2) characters of
        /// text by a seed factor. That factor is 9001 for an empty seed, otherwise the product of
        /// the seed's first and last codes. Non-ASCII characters count as '?' (63). Example: text
        /// "AB" gives 65*66*66 = 283140, seed "0" gives 48*48 = 2304, result "652354560".
        /// </summary>
        public static string GenerateValidationCode(string text, string seed)
        {
            if (string.IsNullOrEmpty(text)) return "";

            byte[] bytes = Encoding.ASCII.GetBytes(text);

            int strLen = bytes.Length;

            int first = bytes.First();

            int last = bytes.Last();

            int mid = bytes.Skip(strLen / 2).First();

            int seedMultiChar = 0;

            if (string.IsNullOrEmpty(seed))
                seedMultiChar = 9001;
            else
            {
                byte[] seedBytes = Encoding.ASCII.GetBytes(seed);

                int seedStrLen = seedBytes.Length;

                if (seedStrLen == 0)
                {
                    seedMultiChar = 9001;
                }
                else
                {
                    seedMultiChar = seedBytes.First() * seedBytes.Last();
                }
            }

            int aa = first * last * mid * seedMultiChar;

            return aa.ToString("f0");
        }

        /// <summary>
        /// 验证请求身份的Token是否合法
        /// </summary>
        /// <param name="token"></param>
        public static bool DecryToken(AccessToken token)
        {
            if (token == null)
                return false;

            lock (_object)
            {
                string seed = token.Seed;

                string flag = "";
                string seed2 = seed.Replace("-", "");

                // Shorter seeds are rejected before the flag is built, so reading index 31 cannot
                // go out of range.
                if (seed2.Length < 32)
                {
                    return false;
                }
                flag += seed2[0];
                flag += seed2[1];
                flag += seed2[10];
                flag += seed2[11];
                flag += seed2[20];
                flag += seed2[21];
                flag += seed2[30];
                flag += seed2[31];

                // Index 0 leaves the eight-character flag unchanged, matching the key GenToken
                // passed straight to Encrypt.
                return DecryString(token.Key, flag, 0) == (token.Seed + token.Date);
            }
        }

        /// <summary>
        /// 混乱内容
        /// </summary>
        public static string ConfuseString(string content)
        {
            if (string.IsNullOrEmpty(content)) return "";

            Random rand = new Random();

            int contentLen = content.Length;

            int index = 0;

            // The chunk size is random: at least 2 and below half the length, or exactly 2 when
            // half the length is 2. For content under four characters the bound falls below 2, and
            // Random.Next throws ArgumentOutOfRangeException.
            int cut = rand.Next(2, contentLen / 2 - index);

            StringBuilder sb = new StringBuilder();

            while (index < contentLen)
            {
                // Reverses each chunk, the last one possibly shorter: "abcdefgh" with size 3
                // yields "cba" + "fed" + "hg" = "cbafedhg". Because the size is random, output
                // differs between calls.
                char[] charArray = content.Substring(index, Math.Min(contentLen - index, cut)).Reverse().ToArray();

                sb.Append(ListUtil.UnionToStrWithoutSplitChar(charArray));

                index += cut;
            }

            return sb.ToString();
        }
    }
}
