/*
 * Static helpers that turn loosely typed values, such as database fields that may be null or
 * DBNull, into plain values, and that encode and decode keys written as "[key] text". Every VarTo
 * method goes through IsEmpty and returns a default for empty input, and SqlUtil and DbUtil lean
 * on IsEmpty and VarToStr. The rest covers money written in Chinese capital numerals, splitting
 * key lists, exception messages, and searching or combining lists in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;


namespace TellaVan.DataS
{
    //标准函数类，用于数据得转移
    public class BaseUtil
    {

        #region VarToString方法

        /// <summary>
        /// Null, DBNull and strings that are blank after trimming count as empty; any other value,
        /// including 0 or false, does not.
        /// </summary>
        public static bool IsEmpty(object avalue)
        {
            if (avalue == null || avalue == System.DBNull.Value)
            {
                return true;
            }
            if (avalue is string)
            {
                return avalue.ToString().Trim() == "";
            }
            return false;
        }

        /// <summary>
        /// Empty input gives 0, so VarToInt("  ") is 0; other values go to Convert.ToInt32, which
        /// throws on text that is not a number.
        /// </summary>
        public static int VarToInt(object o)
        {
            if (IsEmpty(o)) return 0;
            return Convert.ToInt32(o);
        }

        public static double VarToFloat(object o)
        {
            if (IsEmpty(o)) return 0;
            return Convert.ToDouble(o);
        }

        public static string VarToStr(object o)
        {
            if (IsEmpty(o)) return "";
            return Convert.ToString(o).Trim();
        }

        public static bool VarToBool(object o)
        {
            if (IsEmpty(o)) return false;
            return Convert.ToBoolean(o);
        }

        /// <summary>
        /// Empty input gives DateTime.MinValue, which SqlUtil.GetSQLValue writes back as null.
        /// </summary>
        public static DateTime VarToDate(object o)
        {
            if (IsEmpty(o)) return DateTime.MinValue;
            return Convert.ToDateTime(o);
        }

        #endregion

        #region InSet方法（判断source是否包含在集合destset中）
        //判断source是否包含在集合destset中
        public static bool InSet(object source, params object[] destset)
        {
            bool isIn = false;
            // Values are compared by their ToString form, so the int 1 and the string "1" match;
            // the first hit stops the loop.
            foreach (object obj in destset)
            {
                if (source.ToString() == obj.ToString())
                {
                    isIn = true;
                    break;
                }
            }
            return isIn;
        }

        #endregion

        #region TransformMoney方法（将money格式化成中文大写）
        //将money格式化成中文大写 
        public static string TransformMoney(double money)
        {
            string tempStr = "";
            if (money < 0)
            {
                tempStr = "负";
                money = Math.Abs(money);
            }
            // Units are indexed from the last digit backwards: index 0 is 分, 1 is 角, 2 is 圆, then
            // tens, hundreds and so on. There are 19 units in all, so at most 17 whole-number
            // digits fit.
            string[] OrderChrs = {"分","角", "圆", "拾", "佰", "仟", "万", "拾", 
								   "佰","仟","亿","拾","佰","仟","万","拾","佰","仟","亿"};
            string[] NumberChrs ={"零","壹","贰","叁","肆","伍","陆","柒","捌","玖"};
            string numStr;
            // Example: 12.5 formats as "12.50" and becomes "1250" (four digits), and the loop
            // below yields 壹拾贰圆伍角零分. Zero digits keep their unit, and 0.5 formats as ".50", giving
            // 伍角零分.
            numStr = money.ToString(".00");
            numStr = numStr.Replace(".", "");
            int chrNum=numStr.Length;
            // Amounts needing more than 19 digits give an empty string rather than an exception.
            if (chrNum > OrderChrs.Length)
            {
                return "";
            }
            for (int i = 0; i < chrNum; i++)
            {
                int num = Convert.ToInt32(numStr.Substring(i, 1));
                tempStr = tempStr + NumberChrs[num] + OrderChrs[chrNum - i - 1];
            }
            return tempStr;
        }

        #endregion

        #region EncodeKeyValue方法（将键值对编码成字符串）
        //将键值对编码成字符串 
        public static string EncodeKey(object keyValue,string addiMess)
        {
            // Blank keys give ""; otherwise the result is "[key] text", e.g. EncodeKey(12, "Shop")
            // gives "[12] Shop", the form DecodeKeyAsStr looks for.
            if (VarToStr(keyValue).Trim() != "")
                return "[" + VarToStr(keyValue).Trim() + "] " + VarToStr(addiMess).Trim();
            return "";
        }

        #endregion

        #region DecodeKeyAsStr方法（解码成键方法--返回String）
        //解码成键方法（返回String） 
        public static string DecodeKeyAsStr(string keyStr)
        {
            // Strings without ']' come back unchanged; otherwise the first character, the '['
            // written by EncodeKey, is dropped from the word StrUtil.GetFirstWord returns for ']'.
            if (keyStr.IndexOf("]") < 0) return keyStr;
            string key = StrUtil.GetFirstWord(keyStr, ']');
            if (StrUtil.IsEmpty(key)) return keyStr;
            return key.Substring(1);
        }
        #endregion

        #region DecodeKey方法（解码成键值--返回int）
        //解码成键值（返回int）
        public static int DecodeKeyAsInt(string keyStr)
        {
            // A blank key gives 0, while a non-numeric key makes Convert.ToInt32 throw.
            return VarToInt(DecodeKeyAsStr(keyStr));
        }
        #endregion

        #region DecodeKeysStr方法（将前台传过来的编码成的"2;3;4;5"类型的串解码，用';'分隔）
        //将前台传过来的编码成的"2;3;4;5"类型的串解码，用';'分隔
        public static string[] DecodeKeys(string keys)
        {
            // Empty segments are kept, so "2;;3" gives three entries, one of them empty.
            return keys.Split(new char[] { ';' });
        }

        #endregion

        #region DecodeKeys2Str方法（将前台传过来的编码成的"2,3,4,5"类型的串解码，用','分隔）
        //将前台传过来的编码成的"2,3,4,5"类型的串解码，用','分隔
        public static string[] DecodeKeys2(string keys)
        {
            return keys.Split(new char[] { ',' });
        }

        #endregion

        #region GetExceptMess方法（对抛出异常的处理）
        //对抛出异常的处理
        public static string GetExceptMess(Exception ex)
        {
            return ex.InnerException != null ? ex.InnerException.Message : ex.Message;
        }
        #endregion

        #region FormatMoneyStr方法（格式化小数位数）
        public static string FormatMoney(double money)
        {
            return money.ToString("0.00");
        }
        #endregion

        #region Search方法

        /// <summary>
        /// Reads propName by reflection on each item's runtime type and returns the first item
        /// whose value Equals propValue, or null when none matches; null items are skipped.
        /// </summary>
        public static object Search(IList list, string propName, object propValue)
        {
            object retObj = null;
            foreach (object o in list)
            {
                if (o == null)
                    continue;
                object itemPropValue = o.GetType().GetProperty(propName).GetValue(o, null);
                if (itemPropValue.Equals(propValue))
                {
                    retObj = o;
                    break;
                }
            }
            return retObj;
        }

        #endregion

        #region   列表的集合操作
        /// <summary>
        /// Changes list1 in place and returns it: each item of list2 that IndexOf does not find in
        /// list1 is appended, so an item present in both lists is not added again.
        /// </summary>
        public static List<object> Merge(List<object> list1, List<object> list2)
        {
            foreach (object o in list2)
            {
                if (list1.IndexOf(o) == -1)
                    list1.Add(o);
            }
            return list1;
        }

        /// <summary>
        /// Also changes list1 in place; each item of list2 removes only its first equal occurrence
        /// from list1.
        /// </summary>
        public static List<object> Divide(List<object> list1, List<object> list2)
        {
            foreach (object o in list2)
            {
                if (list1.IndexOf(o) != -1)
                    list1.Remove(o);
            }
            return list1;
        }

        #endregion

    }
}
