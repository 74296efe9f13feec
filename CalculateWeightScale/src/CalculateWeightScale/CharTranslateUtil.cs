/*
 * Static, stateless helpers that convert between characters, character codes, ASCII byte arrays
 * and hex or decimal digit strings. No method depends on another or on any shared data.
 */
using System;
using System.Text;

namespace CalculateWeightScale
{
    /// <summary>
    /// 转换工具类
    /// </summary>
    public class CharTranslateUtil
    {
        /// <summary>
        /// 将字符转成对应数值
        /// </summary>
        /// <param name="c">字符</param>
        /// <returns></returns>
        public static int CharToInt(char c)
        {
            // Returns the UTF-16 code unit, so 'A' gives 65 and characters above 255 give values
            // outside the byte range.
            return (int)c;
        }

        /// <summary>
        /// 将数值转成对应字符
        /// </summary>
        /// <param name="num">数值</param>
        /// <returns></returns>
        public static char IntToChar(int num)
        {
            // Only 0 to 255 is accepted: 65 returns 'A', while 256 or -1 throws.
            if (num < 0 || num > 255)
            {
                throw new Exception("ascii value invalid");
            }
            return (char)num;
        }

        /// <summary>
        /// 将字符串转换为Ascii编码字节数组
        /// </summary>
        /// <param name="str">待转化的字符串</param>
        /// <returns>字符串转化来的Ascii编码字节数组</returns>
        public static byte[] StrToAsciiByte(string str)
        {
            // Encoding.ASCII replaces every character above 127 with '?', so such text does not
            // survive a round trip.
            return Encoding.ASCII.GetBytes(str);
        }

        /// <summary>
        /// 将Ascii编码字节数组转换为字符串
        /// </summary>
        /// <param name="AsciiBytes">待转化的Ascii编码字节数组</param>
        /// <returns>Ascii编码字节数组转化来的字符串</returns>
        public static string AsciiByteToStr(byte[] AsciiBytes)
        {
            return Encoding.ASCII.GetString(AsciiBytes);
        }

        /// <summary>
        /// 将字符串转换为Ascii编码字符串
        /// </summary>
        /// <param name="str">待转化的字符串</param>
        /// <returns>字符串转化来的Ascii编码字符串</returns>
        public static string StrToAsciiStr(string str)
        {
            // Round-trips the text through ASCII bytes. The result equals the input except that
            // non-ASCII characters become '?', so "a€" gives "a?".
            byte[] AsciiBytes = Encoding.ASCII.GetBytes(str);
            string AsciiStr = string.Empty;
            for (int i = 0; i < AsciiBytes.Length; i++)
            {
                int AsciiCode = AsciiBytes[i];
                AsciiStr += Convert.ToString((char)AsciiCode);
            }
            return AsciiStr;
        }

        /// <summary>
        /// 根据索引位置获取相应的Ascii码
        /// </summary>
        /// <param name="asciiArray">Ascii码数组</param>
        /// <param name="index">索引值</param>
        /// <returns>int型Ascii码</returns>
        public static int GetAsciiCodeByIndex(byte[] asciiArray, int index)
        {
            // Throws IndexOutOfRangeException when index lies outside the array.
            return asciiArray[index];
        }

        /// <summary>
        /// 数值对应的Ascii码
        /// </summary>
        /// <param name="str">数值,一位</param>
        /// <returns>数值对应的Ascii码</returns>
        public static int NumberAsciiValue(string str)
        {
            // A single digit maps to its ASCII code, so "7" gives 0x37. Any other single
            // character, and any string of a different length, gives 0x30, the code for '0'. A
            // null string throws when Length is read.
            if (str.Length == 1)
            {
                if (str == "0")
                {
                    return 0x30;
                }
                else if (str == "1")
                {
                    return 0x31;
                }
                else if (str == "2")
                {
                    return 0x32;
                }
                else if (str == "3")
                {
                    return 0x33;
                }
                else if (str == "4")
                {
                    return 0x34;
                }
                else if (str == "5")
                {
                    return 0x35;
                }
                else if (str == "6")
                {
                    return 0x36;
                }
                else if (str == "7")
                {
                    return 0x37;
                }
                else if (str == "8")
                {
                    return 0x38;
                }
                else if (str == "9")
                {
                    return 0x39;
                }
                else
                {
                    return 0x30;
                }
            }
            else
            {
                return 0x30;
            }
        }

        /// <summary>
        /// 将字符串转换成16进制的字符串
        /// </summary>
        /// <param name="strMessage"></param>
        /// <returns></returns>
        public static string StringToHex(string strMessage)
        {
            // Uses the system default code page and writes each byte in hex without padding. Bytes
            // below 0x10 therefore give one digit: "AB" gives "4142", while "\n" gives "A".
            byte[] VTemp = Encoding.Default.GetBytes(strMessage);
            string hexvalue = string.Empty;
            foreach (byte item in VTemp)
            {
                hexvalue += item.ToString("X");
            }
            return hexvalue;
        }

        /// <summary>
        /// 将字节数组转换成十进制数字拼接的字符串
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static string BytesToString(byte[] result)
        {
            // Each byte is appended in decimal with no separator, so {1, 23} and {12, 3} both give
            // "123".
            StringBuilder hexStr = new StringBuilder();
            foreach (byte b in result)
            {
                hexStr.Append(b.ToString());
            }
            return hexStr.ToString();
        }
    }
}
