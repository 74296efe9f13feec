/*
 * Provides static string helpers for the data layer. They cover case-insensitive comparison and
 * membership, joining with separators, splitting at a character, removing brackets, counting and
 * cutting by byte length, shifting characters by position, and XML serialization of parameter
 * objects. Link is the joining step behind EncodeArray and Encode, and SameText is the comparison
 * behind In. No method keeps state.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using System.IO;

namespace TellaVan.DataS
{
    /// <summary>
    /// 字符串操作工具类
    /// </summary>
    public class StrUtil
    {
        /// <summary>
        /// 比较两个字符串是否相等(比较时忽略大小写)
        /// </summary>
        /// <param name="stringA">第一个字符串</param>
        /// <param name="stringB">第二个字符串</param>
        /// <returns>如果两个字符串相等,则返回真;如果两个字符串不相等,则返回假</returns>
        public static bool SameText(string stringA, string stringB)
        {
            // The comparison uses the current culture, so results can vary with machine settings;
            // two nulls compare equal, while null and any string do not.
            return String.Compare(stringA, stringB, true,  // true表示大小写不敏感，false表示大小写敏感
                CultureInfo.CurrentCulture) == 0;
        }

        /// <summary>
        /// 以特定的字符串分隔符链接两个字符串。
        /// </summary>
        /// <param name="oldStr">以前的字符串</param>
        /// <param name="prefix">链接符</param>
        /// <param name="newEntry">新的字符串</param>
        /// <returns>链接后字符串</returns>
        public static string Link(string oldStr, string prefix, string newEntry)
        {
            // A null or empty oldStr yields newEntry alone, so no leading separator appears:
            // Link("", ";", "a") is "a" and Link("a", ";", "b") is "a;b".
            if (string.IsNullOrEmpty(oldStr)) oldStr = newEntry;
            else oldStr = oldStr + prefix + newEntry;
            return oldStr;
        }

        /// <summary>
        ///  判断一个字符串是否在数组之类 
        /// </summary>
        /// <param name="source">要判断的字符串</param>
        /// <param name="strs">数组</param>
        /// <returns>如果在数组之内,则返回真;如果不在数组之内,则返回假</returns>
        public static bool In(string source, params string[] strs)
        {
            bool result = false;
            // A null array yields false; each entry is compared case-insensitively, so In("abc",
            // "ABC", "x") is true.
            if (strs != null)
            {
                foreach (string str in strs)
                {
                    if (SameText(str, source))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        public static bool IsEmpty(object o)
        {
            // Convert.ToString turns null and DBNull into an empty string, so both count as empty,
            // as does ""; whitespace does not.
            return Convert.ToString(o)==""; 
        }
        /// <summary>
        /// 得到字符串中分号之前的字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="splitChar"></param>
        /// <returns></returns>

        public static string GetFirstWord(string str, char splitChar)
        {
            // The input is trimmed first, and a null str throws; with no separator the whole
            // trimmed string comes back, and GetFirstWord(" a;b;c ", ';') gives "a".
            str = str.Trim();
            int nSepartePos = str.IndexOf(splitChar);
            if (nSepartePos == -1) return str;
            else
                return str.Substring(0, nSepartePos);
        }
        /// <summary>
        /// 得到字符串中分号之后的字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="splitChar"></param>
        /// <returns></returns>
        public static string GetLastWord(string str, char splitChar)
        {
            str = str.Trim();
            // LastIndexOf picks the final separator, so GetLastWord("a;b;c", ';') gives "c".
            int nSepartePos = str.LastIndexOf(splitChar);
            if (nSepartePos == -1) return str;
            else
                return str.Substring(nSepartePos + 1);
        }
        /// <summary>
        /// 去掉[]中括号
        /// </summary>
        /// <param name="strInput">输入字符串</param>
        /// <returns>输出字符串</returns>
        public static string DelBracket(string strInput)
        {
            string strOut = strInput;
            // Only the first [ and the first ] count, and only when [ comes first; "x[ab]y" yields
            // "ab", and text without that order is returned unchanged.
            if (strOut.IndexOf("[") >= 0 && strOut.IndexOf("]") >= 0 && strOut.IndexOf("[") < strOut.IndexOf("]"))
            {
                strOut = strOut.Substring(strOut.IndexOf("[") + 1, strOut.IndexOf("]") - strOut.IndexOf("[") - 1);
            }
            return strOut;
        }
        /// <summary>
        /// 将字符串中的字段提取出来
        /// </summary>
        /// <param name="strInput">输入字符串</param>
        /// <returns>输出字符串</returns>
        public static string DecodeName(string strInput)
        {
            string strOut = strInput;
            if (strOut.IndexOf("[") >= 0 && strOut.IndexOf("]") >= 0 && strOut.IndexOf("[") < strOut.IndexOf("]"))
            {
                // Everything after the first ] is kept, so "[ab]name" becomes "name".
                strOut = strOut.Substring(strOut.IndexOf("]") + 1);
            }
            return strOut;
        }
        public static string GetTextPWInfo(string info, bool isEncrypt)
        {
            // Shifts each character's code by its 1-based position, up when isEncrypt is true and
            // down otherwise, so a call with false undoes a call with true; "ab" shifted up
            // becomes "bd".
            char[] textPass = info.ToCharArray();
            string newpw = "";
            char pwInfo;
            for (int i = 1; i <= textPass.Length; ++i)
            {
                pwInfo = textPass[i - 1];
                if (isEncrypt)
                {
                    newpw = newpw + (char)((pwInfo + i));
                }
                else
                {
                    newpw = newpw + (char)((pwInfo - i));
                }
            }
            return newpw;
        }
        /// <summary>
        /// 得到字符串的字节数
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static int GetTextLen(string text)
        {
            // Encoding.Default depends on the runtime: on .NET Framework it is the system ANSI
            // code page, where a Chinese character counts as two bytes; on .NET Core it is UTF-8.
            return System.Text.Encoding.Default.GetByteCount(text);
        }
        /// <summary>
        /// 编码字符串数组
        /// </summary>
        /// <param name="strs">字符串数组</param>
        /// <returns>返回的字符串</returns>
        public static string EncodeArray(params string[] strs)
        {
            // Starting from "" means the first element gets no separator: {"a","b"} gives "a;b",
            // and an empty array gives "".
            string r = "";
            foreach (string s in strs)
            {
                r = Link(r, ";", s);
            }
            return r;
        }

        /// <summary>
        /// 根据字符串数组获得文字
        /// </summary>
        /// <param name="strings">字符串数组</param>
        /// <returns></returns>
        public static string GetText(ArrayList strings)
        {

            // Null and empty lists both return null rather than ""; every element, the last
            // included, is followed by \r\n, and a null element adds an empty line.
            if (strings == null) return null;
            if (strings.Count == 0) return null;
            string _Result = "";
            foreach (object objString in strings)
                _Result += objString + "\r\n";
            return _Result;
        }

        /// <summary>
        /// 根据字符串数组获得文字
        /// </summary>
        /// <param name="strings">字符串数组</param>
        /// <returns></returns>
        public static string GetText(List<string> strings)
        {
            // Same behaviour as the ArrayList overload: null for null or empty input, and \r\n
            // after each element.
            if (strings == null) return null;
            if (strings.Count == 0) return null;
            string _Result = "";
            foreach (object objString in strings)
                _Result += objString + "\r\n";
            return _Result;
        }

        /// <summary>
        /// 判断子字符串是否在主字符串中（忽略字母大小写）
        /// </summary>
        /// <param name="mainStr">主字符串</param>
        /// <param name="subStr">子字符串</param>
        /// <returns>true:在主字符串中 false:不在主字符串中</returns>
        public static bool IsSub(string mainStr, string subStr)
        {
            // Both strings are lower-cased before the search, so IsSub("Hello", "LL") is true; an
            // empty subStr always matches, and either argument being null throws.
            return mainStr.ToLower().IndexOf(subStr.ToLower()) >= 0;
        }

        /// <summary>
        /// 判断字符串是否在列表之中,该列表是以“,”逗号为分隔符
        /// </summary>
        /// <param name="strEntry">字符串</param>
        /// <param name="strList">列表(实际上还是字符串)</param>
        /// <returns>如果在列表之中,则返回真;如果不在列表之中,则返回假</returns>
        public static bool IsIn(string strEntry, string strList)
        {
            // The first and last characters are dropped, so the list must be wrapped, as in "(a,
            // b)" becoming "a, b"; a string shorter than two characters throws.
            strList = strList.Substring(1, strList.Length - 2);

            bool found = false;
            string[] strs = strList.Split(',');
            foreach (string str in strs)
            {
                // Entries are trimmed but strEntry is not, and the match is case-sensitive:
                // IsIn("b", "(a, b)") is true and IsIn("B", "(a, b)") is false.
                if (str.Trim() == strEntry)
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// 获取文件大小
        /// 如果size大于1024则转为K单位
        /// </summary>
        /// <param name="size">参数</param>
        /// <returns>返回规格化的字符串</returns>
        public static string GetTextSize(int size)
        {
            string strSize = "";
            int nTempSize = size;
            // Integer division truncates, and exactly 1024 stays unconverted: 1024 gives "1024",
            // 2047 gives "1K" and 2048 gives "2K".
            if (size > 1024)
            {
                nTempSize /= 1024;
                strSize = nTempSize.ToString() + "K";
            }
            else
            {
                strSize = nTempSize.ToString();
            }
            return strSize;
        }

        /// <summary>
        /// 获取字符串指定长度的字串，中文算两个字节
        /// </summary>
        /// <param name="s"></param>
        /// <param name="length">指定长度</param>
        /// <returns></returns>
        public static string SubAnsi(string s, int length)
        {
            if (s == null) return null;

            // In UTF-16 little-endian each char takes two bytes, and the second byte is nonzero
            // only above U+00FF, so such characters add 2 to n while others add 1.
            byte[] bytes = Encoding.Unicode.GetBytes(s);
            int n = 0;  // 表示当前的字节数	
            int i = 0;  // 要截取的字节数	
            // The loop stops when n reaches length or the bytes run out, leaving i as the byte
            // count to keep.
            for (; i < bytes.GetLength(0) && n < length; i++)
            {
                if (i % 2 == 0)
                {
                    n++;      // 在ASCII字符串中的bit高位为10
                }
                else
                {
                    if (bytes[i] > 0)
                    {
                        n++;  // bit高位为01
                    }
                }
            }

            //在UnContents考虑区域位码时，如果要截取的字节为偶数个字节时，有一个半字问题。因而改为加1或减1
            if (i % 2 == 1)
            {
                // An odd i falls inside a character: a wide one is dropped and a narrow one is
                // completed. SubAnsi("a中", 2) ends with i = 3, steps back to 2 and gives "a",
                // while a length of 3 gives "a中".
                if (bytes[i] > 0) i--; else i++;
            }
            return System.Text.Encoding.Unicode.GetString(bytes, 0, i);
        }
        public static string Encode(string[] ss)
        {
            // Starting from null, unlike EncodeArray, means an empty array yields null rather than
            // ""; otherwise the result is the same ;-joined text.
            string r = null;
            foreach (string s in ss)    //用分号“；”替换掉‘\n’回车符
            {
                r = Link(r, ";", s);
            }

            return r;
        }

        public static string EncodeParams(object paramObject)
        {
            // The runtime type drives the serializer, so DecodeParams must be given that same type
            // to read the text back.
            XmlSerializer ser = new XmlSerializer(paramObject.GetType());
            StringBuilder sb = new StringBuilder();
            StringWriter writer = new StringWriter(sb);
            ser.Serialize(writer, paramObject);
            return sb.ToString();
        }

        public static object DecodeParams(string paramString, Type type)
        {
            XmlSerializer ser = new XmlSerializer(type);
            StringBuilder sb = new StringBuilder();
            StringReader reader = new StringReader(paramString);
            // Deserialize returns object, which the caller casts to type.
            return ser.Deserialize(reader);
        }
        public static string UnionList(IEnumerable<string> list)
        {
            if (list == null) { return ""; }
            else
            {
                StringBuilder resul = new StringBuilder();

                foreach (string p in list)
                {
                    // Items are joined with no separator, so {"a","b"} gives "ab"; a null list
                    // gives "" and a null item adds nothing.
                    resul.AppendFormat("{0}", p);
                }

                return resul.ToString();
            }
        }
    }
}
