/*
 * Static string helpers: case-insensitive comparison and membership tests, joining values with
 * separators, pulling parts out of bracketed, braced or delimited text, byte-length aware
 * truncation and padding for fixed-width printing, an XML serialization round trip, and simple
 * password checks. Most methods stand alone; In builds on SameText, ConvertToPrinter measures text
 * with GetTextLen, and EncodeParams and DecodeParams form a pair. No state is shared between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace Quanerel.Core
{
    /// <summary>
    /// 此类提供字符串相关的操作。
    /// </summary>
    public class StrUtil
    {
        
        /// <summary>
        /// 比较两个字符串是否相等 stringA=stringB
        /// </summary>
        /// <param name="stringA">字符串A</param>
        /// <param name="stringB">字符串B</param>
        /// <returns>如果相等则返回为true；否则为false。</returns>
        public static bool SameText(string stringA, string stringB)
        {
            bool ret = false;

            // Case-insensitive comparison using the current culture; with string.Compare two nulls
            // compare equal, while null against any non-null string does not.
            if (string.Compare(stringA, stringB, true, CultureInfo.CurrentCulture) == 0)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 用指定的前缀连接两个字符串。一般情况下返回：oldStr+prefix+newEntry
        /// </summary>
        /// <param name="oldStr">旧的字符串。如果旧字符串为空则直接返回newEntry</param>
        /// <param name="prefix">连接前缀</param>
        /// <param name="newEntry">另一个字符串</param>
        /// <returns>连接之后的字符串</returns>
        public static string Link(string oldStr, string prefix, string newEntry)
        {
            // A null or empty oldStr returns newEntry alone, so no separator ever leads the
            // result; Link("a", ",", "b") gives "a,b", while Link("", ",", "b") gives "b".
            if (String.IsNullOrEmpty(oldStr))
                oldStr = newEntry;
            else
                oldStr = string.Format("{0}{1}{2}", oldStr, prefix, newEntry);
            return oldStr;
        }

        /// <summary>
        /// 判断字符串是否与若干字符串之一的内容完全相同，忽略大小写敏感性。
        /// </summary>
        /// <param name="source">源字符串</param>
        /// <param name="strs">要比较的若干字符串</param>
        /// <returns>如果与其中任何一个字符串内容完全相同则返回为true；否则为false。</returns>
        public static bool In(string source, params string[] strs)
        {
            bool ret = false;
            if (strs != null)
            {
                foreach (string str in strs)
                {
                    // Relies on SameText, so the match ignores case, and a null source matches a
                    // null entry in strs.
                    if (SameText(str, source))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 判断对象的字符串表现形式(<c>System.Convert.ToString(object o)</c>)是否为空。
        /// 约定：如果 object 为 null，则认为是空。
        /// </summary>
        /// <param name="o">对象</param>
        /// <returns>如果为空则返回true；否则为false。</returns>
        public static bool IsEmpty(object o)
        {
            // Convert.ToString turns null into an empty string, which is how a null object counts
            // as empty.
            string str = System.Convert.ToString(o);
            return str == "";
        }

        /// <summary>
        /// 由分隔符分割的字符串中取得首字符串
        /// </summary>
        /// <param name="str">要处理的由分隔符连接的字符串</param>
        /// <param name="splitChar">分隔符</param>
        /// <returns>首字符串</returns>
        public static string GetFirstWord(string str,char splitChar)
        {
            // Only the ends of the whole string are trimmed, so "  a ,b " with ',' gives "a " with
            // its inner space kept; a null str throws.
            str = str.Trim();
            int i = str.IndexOf(splitChar);
            if (i == -1) return str;
            return str.Substring(0, i);
        }

        /// <summary>
        /// 由分隔符分割的字符串中取得尾字符串
        /// </summary>
        /// <param name="str">要处理的由分隔符连接的字符串</param>
        /// <param name="splitChar">分隔符</param>
        /// <returns>尾字符串</returns>
        public static string GetLastWord(string str, char splitChar)
        {
            str = str.Trim();
            // The last separator is used: "a,b,c" with ',' gives "c", and text without the
            // separator comes back whole after trimming.
            int i = str.LastIndexOf(splitChar);
            if (i == -1) return str;
            return str.Substring(i + 1);
        }

        /// <summary>
        /// 去掉[]中括号
        /// </summary>
        /// <param name="strInput"></param>
        /// <returns></returns>
        public static string DelBracket(string strInput)
        {
            string sOutStr = strInput;
            try
            {
                // Only the first '[' and the first ']' count, and '[' must come before ']';
                // "[01]Name" gives "01", while text without a proper pair comes back unchanged.
                if (sOutStr.IndexOf("[") >= 0
                        && sOutStr.IndexOf("]") >= 0 && sOutStr.IndexOf("[") < sOutStr.IndexOf("]"))
                {
                    sOutStr = sOutStr.Substring(sOutStr.IndexOf("[") + 1, sOutStr.IndexOf("]") - sOutStr.IndexOf("[") - 1);
                }
            }
            catch (Exception e)
            {
                // A null input makes IndexOf throw, and that exception lands here, so null yields
                // an empty string.
                return "";
            }

            return sOutStr;
        }


        /// <summary>
        /// 解析名称(方括号后面部分)
        /// </summary>
        /// <param name="strInput"></param>
        /// <returns></returns>
        public static string DecodeName(string strInput)
        {
            string sOutStr = strInput;
            try
            {
                if (sOutStr.IndexOf("[") >= 0
                        && sOutStr.IndexOf("]") >= 0 && sOutStr.IndexOf("[") < sOutStr.IndexOf("]"))
                {
                    // The counterpart of DelBracket: it keeps whatever follows the first ']', so
                    // "[01]Name" gives "Name".
                    sOutStr = sOutStr.Substring(sOutStr.IndexOf("]") + 1);
                }
            }
            catch (Exception e)
            {
                return string.Empty;
            }
            return sOutStr;
        }

        /// <summary>
        /// 加密用户密码
        /// </summary>
        /// <param name="info">用户输入的密码明文</param>
        /// <param name="isEncrypt">加密(true)解密(false)</param>
        /// <returns></returns>
        public static string GetTextPWInfo(string info, bool isEncrypt)
        {
            char[] tempInfo = info.ToCharArray();

            StringBuilder tempInfoNew = new StringBuilder();
            char everyInfo;
            // Positions are 1-based, so each character is shifted by its place in the string:
            // encrypting "ab" adds 1 to 'a' and 2 to 'b', giving "bd", and decrypting subtracts
            // the same amounts to restore the text.
            for (int i = 1; i <= tempInfo.Length; )
            {
                everyInfo = tempInfo[i - 1];

                if (isEncrypt)
                {
                    tempInfoNew.Append(((char)(everyInfo + i)).ToString());
                }
                else
                {
                    tempInfoNew.Append(((char)(everyInfo - i)).ToString());
                }

                i++;
            }

            return tempInfoNew.ToString();
        }


        /// <summary>
        /// 是否为http/https网址
        /// </summary>
        public static bool IsUrl(string url)
        {
            Uri uri;
            // Only absolute URIs whose scheme is http or https pass; relative paths and other
            // schemes return false.
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// 计算指定串的字节长度，中文占2个字节，英文数字占1个字节
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static int GetTextLen(string text)
        {
            // Counts bytes under Encoding.Default, so the length per character depends on the
            // platform's default encoding.
            return System.Text.Encoding.Default.GetByteCount(text);
        }

        /// <summary>
        /// 将数据格式化成指定长度
        /// 本方法只适用于纯英文和数字，特殊格式化可设定特殊位为空格或字符，如果要用于格式化输出中文
        /// 请参考方法 GetByteStr_124
        /// </summary>
        /// <param name="originalText">指定的串</param>
        /// <param name="returnLength">要格式化的字节长度</param>
        /// <param name="textAligh">对齐方式 left居左 right居右 center居中</param>
        /// <param name="outStr">空格表示的字符</param>
        /// <returns>返回给定的长度字符</returns>
        public static string ConvertToPrinter(string originalText, int returnLength, string textAligh, string outStr = "")
        {
            String txtbuffer = "";

            //判断元字符串长度大于给定的字节长度
            int len = GetTextLen(originalText);

            // Too long: starts from half of returnLength characters and grows the prefix one
            // character at a time until its byte count reaches or passes returnLength.
            if (len > returnLength)
            {
                bool sub = true;
                int stlen;
                //字符串长度减半
                int substrlen = returnLength / 2;

                //不断切割
                do
                {
                    txtbuffer = originalText.Substring(0, substrlen);
                    //计算新的字符串长度
                    stlen = GetTextLen(txtbuffer);

                    if (stlen > returnLength)
                    {
                        // The last character pushed the prefix past the limit, so it is dropped
                        // and a space appended; with returnLength 5 and four single-byte
                        // characters followed by a two-byte one, the result is those four
                        // characters plus a space.
                        txtbuffer = originalText.Substring(0, substrlen - 1) + " ";
                        sub = false;
                    }
                    else if (stlen == returnLength)
                    {
                        sub = false;
                    }
                    else
                    {
                        // Still short: with returnLength 5 and "abcdefg", the prefix grows from
                        // "ab" to "abcde", where the byte count equals 5 and the loop stops.
                        substrlen = substrlen + 1;
                    }
                }
                while (sub);
            }
            else if (len == returnLength)
            {
                txtbuffer = originalText;
            }
            else
            {
                // Padding adds returnLength - len characters, where len is a byte count; an
                // alignment other than left, center or right leaves the result empty.
                switch (textAligh)
                {
                    case "left": //不够的用空格补到右边
                        // Any non-empty outStr switches the padding character to '-'; its own
                        // value is not used.
                        if (outStr != "")
                        {
                            txtbuffer = originalText + (new string('-', returnLength - len));
                        }
                        else
                        {
                            txtbuffer = originalText + (new string(' ', returnLength - len));
                        }
                        break;
                    case "center": //居中补全
                        // The odd extra space goes to the right: returnLength 7 and len 2 give 2
                        // spaces before and 3 after.
                        int formLeft = (returnLength - len) / 2;
                        int fromRight = returnLength - len - formLeft;

                        txtbuffer = (new string(' ', formLeft)) + originalText + (new string(' ', fromRight));
                        break;
                    case "right": //不够的用空格补到左边
                        txtbuffer = (new string(' ', returnLength - len)) + originalText;
                        break;
                }
            }

            return txtbuffer;
        }

        /// <summary>
        /// 把字符数组转换成字符串
        /// </summary>
        /// <param name="strs"></param>
        /// <returns></returns>
        public static string EncodeArray(params string[] strs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string str in strs)
            {
                // Every entry, including the last, is followed by ';', so "a","b" gives "a;b;" and
                // no entries give an empty string.
                sb.AppendFormat("{0};", str);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 把ArrayList字符串转换成字符串
        /// </summary>
        /// <param name="strings"></param>
        /// <returns></returns>
        public static string GetText(System.Collections.ArrayList strings)
        {
            // Both null and an empty list return null rather than an empty string.
            if (strings == null)
                return null;
            if (strings.Count == 0)
                return null;

            StringBuilder ret = new StringBuilder();
            foreach (object o in strings)
            {
                // Each item, converted with Convert.ToString, is followed by CRLF, so the text
                // ends with a line break.
                ret.AppendFormat("{0}\r\n", System.Convert.ToString(o));
            }
            return ret.ToString();
        }


        /// <summary>
        /// 把Generic 字符队列里的字符串，拼成字符串，以\r的分隔符分开
        /// </summary>
        /// <param name="strings"></param>
        /// <returns></returns>
        public static string GetText(List<string> strings)
        {
            if (strings == null)
                return null;
            if (strings.Count == 0)
                return null;
            StringBuilder ret = new StringBuilder();
            foreach (object o in strings)
            {
                // Unlike the ArrayList overload, each item is followed by a lone '\r'.
                ret.AppendFormat("{0}\r", System.Convert.ToString(o));
            }
            return ret.ToString();
        }


        /// <summary>
        /// 去重把Generic 字符队列里的字符串，拼成字符串，以换行符<br>的分隔符分开
        /// </summary>
        /// <param name="strings"></param>
        /// <returns></returns>
        public static string GetTextNoRepeart(List<string> strings)
        {
            if (strings == null)
                return null;
            if (strings.Count == 0)
                return null;

            // Duplicates are removed with the default case-sensitive comparison and a trailing
            // "<br>" is added; "a","b","a" gives "a<br>b<br>".
            return string.Join("<br>", strings.Distinct()) + "<br>";

        }



        /// <summary>
        /// 判断子字符串是否主字符串内的字符串，都是转化为小写，来判断是否是主字符串内的字符串
        /// </summary>
        /// <param name="mainStr"></param>
        /// <param name="subStr"></param>
        /// <returns></returns>
        public static bool IsSub(string mainStr, string subStr)
        {
            // Both sides are lower-cased with the current culture, and an empty subStr is always
            // found; a null on either side throws.
            return mainStr.ToLower().IndexOf(subStr.ToLower()) >= 0;
        }

        /// <summary>
        /// 判断元字符串是否在给定的列表中，
        /// 字符串列表，以分隔符","号分开，格式一般情况如：{s1,s2,s3,s4}
        /// </summary>
        /// <param name="strEntry"></param>
        /// <param name="strList"></param>
        /// <returns></returns>
        public static bool IsIn(string strEntry, string strList)
        {
            //去掉列表首尾的括号
            strList = strList.Substring(1, strList.Length - 2);

            // After the first and last characters are dropped, each comma-separated item is
            // trimmed and compared exactly, case included; "{s1, s2}" contains "s2" but not "S2".
            // A strList under two characters throws on Substring.
            bool ret = false;
            foreach (string s in strList.Split(new char[] { ',' }))
            {
                if (s.Trim() == strEntry)
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }


        /// <summary>
        /// 计算指定КB的数据大小B
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static string GetTextSize(int size)
        {
            string kb = "";
            int theSize = size;

            // Only sizes above 1024 are divided, with integer division: 2048 gives "2K", 1500
            // gives "1K", while 1024 stays "1024".
            if (size > 1024) //大于1M
            {
                theSize = theSize / 1024;
                kb = theSize.ToString() + "K";
            }
            else
            {
                kb = theSize.ToString();
            }

            return kb;
        }

        /// <summary>
        /// 截取指定的串
        /// </summary>
        /// <param name="s"></param>
        /// <param name="length">按字节截取</param>
        /// <returns></returns>
        public static string SubAnsi(string s, int length)
        {
            if (s == null)
                return null;

            // UTF-16 little-endian bytes, two per character; a character counts 1, or 2 when its
            // high (odd-position) byte is non-zero.
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(s);
            int n = 0; //表示当前的字节数
            int i = 0; //要截取的字节数
            for (; i < bytes.GetLength(0) && n < length; i++)
            {
                //偶数位置，如0、2、4等，为UCS2编码中两个字节的第一个字节
                if (i % 2 == 0)
                {
                    n++;
                }
                else
                {
                    //UCS2编码中两个字节的第二个字节大于0，说明这个字符是汉字，汉字占两个字节
                    if (bytes[i] > 0)
                    {
                        n++;
                    }
                }
            }

            //UCS2编码中两个字节的第二个字节大于0则说明这个字符是汉字，i置位为偶数
            if (i % 2 == 1)
            {
                //UCS2编码中两个字节的第二个字节大于0，则说明这个字符是汉字，i置位为偶数
                if (bytes[i] > 0)
                    i = i - 1;
                else
                    i = i + 1;
            }
            return Encoding.Unicode.GetString(bytes, 0, i);
        }

        /// <summary>
        /// 字符串使用分号结尾
        /// </summary>
        /// <param name="ss"></param>
        /// <returns></returns>
        public static string Encode(string[] ss)
        {
            // Same output as EncodeArray: each element followed by ';', and a null array throws.
            StringBuilder sb = new StringBuilder();
            foreach (string s in ss)
            {
                sb.AppendFormat("{0};", s);
            }
            return sb.ToString();
        }

        /// <summary>
        ///  把对象类型序列化成XML数据格式
        /// </summary>
        /// <param name="paramObject"></param>
        /// <returns></returns>
        public static string EncodeParams(object paramObject)
        {
            // The serializer is built from the runtime type, so a null paramObject throws here.
            XmlSerializer serial = new XmlSerializer(paramObject.GetType());

            StringBuilder sb = new StringBuilder();

            StringWriter sw = new StringWriter(sb);

            serial.Serialize(sw, paramObject);

            // StringWriter reports UTF-16, so the XML declaration in the result names utf-16.
            return sb.ToString();
        }

        /// <summary>
        /// 把序列化的XML值反序列化成对象格式
        /// </summary>
        /// <param name="paramString"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object DecodeParams(string paramString, Type type)
        {
            // type must match the root element produced by EncodeParams for the same class.
            XmlSerializer serial = new XmlSerializer(type);

            StringBuilder sb = new StringBuilder();

            StringReader sr = new StringReader(paramString);

            XmlReaderSettings settings = new XmlReaderSettings();
            // DTD processing is prohibited and no resolver is set, so input that carries a DTD
            // makes the reader throw an XmlException.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;

            using (XmlReader xr = XmlReader.Create(sr, settings))
            {
                return serial.Deserialize(xr);
            }
        }


        /// <summary>
        /// 给字符串集合 以指定的字符进行连接。
        /// </summary>
        /// <param name="list"></param>
        /// <param name="unionedChar">连续的字符,如果没有，不用传递</param>
        /// <returns></returns>
        public static string UnionList(IEnumerable<string> list, string unionedChar = "")
        {
            StringBuilder sb = new StringBuilder();
            foreach (string str in list)
            {
                // The separator follows every element including the last: "a","b" with "," gives
                // "a,b,"; the default empty separator just concatenates.
                sb.AppendFormat("{0}{1}", str, unionedChar);
            }
            return sb.ToString();
        }



        /// <summary>
        /// 解析快速输入项传值{A|B|C} 如{1|2|3}
        /// </summary>
        /// <param name="str_item"></param>
        /// <returns></returns>
        public static string[] TranslateItemStrForQuickInputItem(string str_item)
        {
            string[] ret;

            // The last '{' and last '}' are used, so in "{a}{b" the '}' comes before the '{' and
            // the result is null.
            int ind_l = str_item.LastIndexOf("{");
            int ind_r = str_item.LastIndexOf("}");

            string item = "";
            if (ind_l != -1 && ind_r != -1 && ind_r > ind_l)
            {
                item = str_item.Substring(ind_l + 1, ind_r - ind_l - 1);
            }

            // Empty braces or missing braces return null; "x{1|2|3}" gives ["1","2","3"].
            if (item != "")
            {
                ret = item.Split(new char[] { '|' });
            }
            else
            {
                ret = null;
            }

            return ret;

        }

        /// <summary>
        /// 去掉后缀的'"/后缀
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string TrimStr(string s)
        {
            // Trims these characters from both ends, not only the end.
            return s.Trim(new char[] { '\'', '"', ' ', '/','.' });
        }

        /// <summary>
        /// 弱口令检测_包括大小写字母、数字组合
        /// </summary>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static bool IsWeakPwd(string pwd)
        {
            //口令不能小于7位
            if (pwd.Length < 7)
            {
                // Any one failing rule marks the password weak: under 7 characters, no ASCII
                // letter, or no digit; "abc1234" passes, "abcdefg" is weak.
                return true;
            }

            //口令中至少应包含一个字母
            Regex letterRegex = new Regex("[A-Za-z]");
            if (letterRegex.Matches(pwd).Count < 1)
            {
                return true;
            }


            //口令中至少应包含一个数字
            Regex digitRegex = new Regex("[0-9]");
            if (digitRegex.Matches(pwd).Count < 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 过滤口令是否 在文本内使用的密码
        /// </summary>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static bool IsFilterPwd(string pwd, string path)
        {
            // The file contents come back as a list of strings read with Encoding.Default.
            List<string> strList = FileUtil.FileToStrList(path, Encoding.Default);

            if (strList.Count > 0)
            {
                // An exact, case-sensitive match against any entry marks the password as filtered.
                if (strList.Contains(pwd))
                {
                    return true;
                }
            }

            return false;
        }


    }
}
