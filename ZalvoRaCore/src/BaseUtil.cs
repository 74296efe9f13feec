/*
 * Static conversion and formatting helpers. They turn loose values (strings, DBNull, boxed
 * numbers) into int, double, decimal, bool, date or string, and spell money amounts in Chinese
 * characters. They also encode and decode '[key] text' strings, search and combine lists, cut a
 * page out of a list and rewrite the database name in a connection string. Most converters first
 * ask IsEmpty and return a default, then defer to Convert or TryParse. The key decoders, in turn,
 * build on VarToStr and VarToInt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Microsoft.Win32;

namespace ZalvoRa.Core
{
    /// <summary>
    /// 基本函数
    /// </summary>
    public class BaseUtil
    {
        #region VarTo

        /// <summary>
        /// 判断变量是否为空
        /// </summary>
        /// <param name="avalue"></param>
        /// <returns></returns>
        public static bool IsEmpty(object avalue)
        {
            // Strings count as empty when blank after trimming; any other value only when null or
            // DBNull, so 0 and false are not empty.
            if (avalue is String)
                return avalue.ToString().Trim().Length <= 0;
            else
                return avalue == null || avalue == DBNull.Value;
        }

        // 整数  
        ///<summary>
        ///把指定对象转换为整形数据
        ///</summary>
        ///<param name="o">被转换对象</param>
        ///<param name="defaultReturnValue">如为空值返回的默认值</param>
        ///<returns>整形数据</returns>
        public static int VarToInt(object o, int defaultReturnValue)
        {
            if (IsEmpty(o)) return defaultReturnValue;

            // Non-empty values that Convert cannot turn into an int throw; for example "abc"
            // raises FormatException. Doubles round to even, so 2.5 gives 2.
            return Convert.ToInt32(o);
        }

        ///<summary>
        ///把指定对象转换为整形数据，转换失败时返回 0
        ///</summary>
        ///<param name="o">被转换对象</param>
        ///<returns>整形数据</returns>
        public static int VarToInt(object o)
        {
            return VarToInt(o, 0);
        }

        // 浮点

        ///<summary>
        ///把指定对象转换为双精度数据
        ///</summary>
        ///<param name="o">被转换对象</param>
        ///<param name="f">小数后几位</param>
        ///<returns>双精度数据</returns>
        public static double VarToFloat(object o, int f)
        {
            // Rounds by formatting and re-parsing: 3.14159 with f=2 formats to "3.14" and parses
            // back to 3.14.
            return VarToFloat(VarToFloat(o).ToString("f" + f.ToString()));
        }

        ///<summary>
        ///把指定对象转换为双精度数据，转换失败时返回 0
        ///</summary>
        ///<param name="o">被转换对象</param>
        ///<returns>双精度数据</returns>
        public static double VarToFloat(object o)
        {
            if (IsEmpty(o)) return 0;

            double result = 0;
            // Parsing uses the current culture; anything unparsable, such as "12abc", yields 0.
            if (double.TryParse(o.ToString(), out result))
                return result;

            return 0;
        }

        public static string GetExceptMess(Exception ex)
        {
            // Only one level of InnerException is looked at.
            return (ex.InnerException != null) ? ex.InnerException.Message : ex.Message;
        }

        // 字符串型
        ///<summary>
        ///把指定对象转换为字符串
        ///</summary>
        ///<param name="o">要转换的对象</param>
        ///<returns>转换后的字符串</returns>
        public static string VarToStr(object o)
        {
            if (IsEmpty(o)) return string.Empty;
            return Convert.ToString(o).Trim();
        }

        /// <summary>
        /// Spells a decimal amount in Chinese financial characters, with units down to the fen
        /// (hundredth). The sign is dropped and the value is rounded to two places. The amount is
        /// then scaled to whole fen, and each digit is paired with the unit at the same position
        /// from the right end of strunit. Runs of zeros are collapsed into a single zero character.
        /// The group positions (yuan, wan, yi) get their own rules so their unit can survive a zero
        /// digit.
        /// </summary>
        public static string NumToChineseNum(decimal num)
        {
            string numUp = "零壹贰叁肆伍陆柒捌玖";
            string strunit = "万仟佰拾亿仟佰拾万仟佰拾元角分";
            string digitStr = "";
            string numStr = "";
            string chineseStr = "";
            int i, numLen;
            string digitText = "";
            string unitText = "";
            int zeroCount = 0;
            num = Math.Round(Math.Abs(num), 2);	//保留两位小数
            // Example 1005.5 becomes "100550": six digits, so the unit list is cut to its last six
            // units (thousand, hundred, ten, yuan, jiao, fen).
            numStr = ((Int64)(num * 100)).ToString();
            numLen = numStr.Length;
            int digit;
            // More than 15 digits, that is 10^13 yuan or more, returns a fixed overflow text.
            if (numLen > 15)
            {
                return "溢出";
            }
            else
            {
                strunit = strunit.Substring(15 - numLen);
                for (i = 0; i < numLen; i++)
                {
                    digitStr = numStr.Substring(i, 1);
                    digit = Convert.ToInt32(digitStr);
                    // These four positions are the yuan, wan, yi and top wan units counted from
                    // the right.
                    if ((i != (numLen - 3)) && (i != (numLen - 7)) && (i != (numLen - 11)) && (i != (numLen - 15)))
                    {
                        if (digitStr == "0")
                        {
                            digitText = "";
                            unitText = "";
                            // In 1005.5 the two zeros only raise zeroCount; the following 5 is
                            // written with a leading zero character.
                            zeroCount++;
                        }
                        else
                        {
                            if (digitStr != "0" && zeroCount != 0)
                            {
                                digitText = "零" + numUp.Substring(digit, 1);
                                unitText = strunit.Substring(i, 1);
                                zeroCount = 0;
                            }
                            else
                            {
                                digitText = numUp.Substring(digit, 1);
                                unitText = strunit.Substring(i, 1);
                                zeroCount = 0;
                            }
                        }
                    }
                    else
                    {
                        if (digitStr != "0" && zeroCount != 0)
                        {
                            digitText = "零" + numUp.Substring(digit, 1);
                            unitText = strunit.Substring(i, 1);
                            zeroCount = 0;
                        }
                        else
                        {
                            if (digitStr != "0" && zeroCount == 0)
                            {
                                digitText = numUp.Substring(digit, 1);
                                unitText = strunit.Substring(i, 1);
                                zeroCount = 0;
                            }
                            else
                            {
                                if (digitStr == "0" && zeroCount >= 3)
                                {
                                    digitText = "";
                                    unitText = "";
                                    zeroCount++;
                                }
                                else
                                {
                                    // With 11 or more digits a zero at a group position adds no
                                    // unit here; the yi unit is still forced in below.
                                    if (numLen >= 11)
                                    {
                                        digitText = "";
                                        zeroCount++;
                                    }
                                    else
                                    {
                                        digitText = "";
                                        unitText = strunit.Substring(i, 1);
                                        zeroCount++;
                                    }
                                }
                            }
                        }
                    }
                    // The yuan and yi units are always written at their positions, even when the
                    // digit and zero rules left them out.
                    if (i == (numLen - 11) || i == (numLen - 3))
                    {
                        unitText = strunit.Substring(i, 1);
                    }
                    chineseStr = chineseStr + digitText + unitText;
                    if (i == numLen - 1 && digitStr == "0")
                    {
                        // A final 0 fen closes the text with the "whole" character, so 1005.5 ends
                        // in five jiao followed by that character.
                        chineseStr = chineseStr + "整";
                    }
                }
                // Zero amounts bypass the loop output and get a fixed zero-yuan text.
                if (num == 0)
                {
                    chineseStr = "零圆整";
                }
                return chineseStr;
            }
        }

        public static string VarToChineseNum(object numstr)
        {
            try
            {
                // Empty or null input becomes "", which Convert.ToDecimal rejects, so it lands in
                // the catch like any non-number.
                Decimal num = Convert.ToDecimal(BaseUtil.VarToStr(numstr));
                return NumToChineseNum(num);
            }
            catch
            {
                return "非数字形式！";
            }
        }

        /// <summary>
        /// 把指定对象转换为字符串，为空时返回默认值
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string VarToStr(object o, string defaultVal)
        {
            if (IsEmpty(o)) return defaultVal;
            return Convert.ToString(o).Trim();
        }

        public static decimal VarToDecimal(object o)
        {
            if (IsEmpty(o)) return 0;

            return Convert.ToDecimal(o);
        }

        /// <summary>
        /// 变量转换布尔类型
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static bool VarToBool(object o)
        {
            if (IsEmpty(o)) return false;

            return Convert.ToBoolean(o);
        }

        public static DateTime VarToDate(object o, DateTime ? defVal)
        {
            DateTime result = (defVal == null) ? TimeUtil.MinDate : defVal.Value;
            if (!IsEmpty(o))
            {
                //再严格的格式 SqlDateTime 也可以接受 如：       Nov 27 2006 5:15:05:040 PM 
                DateTime parsed;
                // Input that does not parse keeps the default, or TimeUtil.MinDate when no default
                // is given.
                if (DateTime.TryParse(VarToStr(o), out parsed)) result = parsed;
            }
            return result;
        }

        public static DateTime VarToDate(object o)
        {
            DateTime result = DateTime.MinValue;
            // On failure TryParse sets result to DateTime.MinValue, so empty or bad input returns
            // MinValue.
            DateTime.TryParse(VarToStr(o), out result);
            return result;
        }

        /// <summary>
        /// 是否属于数据源
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destset"></param>
        /// <returns></returns>
        public static bool InSet(object source, params object[] destset)
        {
            bool result = false;
            foreach (object dest in destset)
            {
                // Matching is by string form, so 1 and "1" match. The source and every element
                // must be non-null because ToString is called on each.
                if (source.ToString() == dest.ToString())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        #endregion

        #region 数据转换
        /// <summary>
        /// 将金额转换为人民币大写形式，各位之间以&amp;nbsp;分隔，如99.88 转换为 “玖拾玖圆捌角捌分”
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string TransformMoney(double money)
        {
            string negsign = "";
            if (money < 0)
            {
                negsign = "负";
                money = Math.Abs(money);
            }


            string[] unit = { "分", "角", "圆", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿" };
            string[] cnum = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
            string ch = "";
            // Digits are read from "0.00"-style text without the dot. For example, 99.88 becomes
            // "9988", length 4, so units are taken from index 3 down to 0 (ten, yuan, jiao, fen).
            string str = money.ToString(".00");
            str = str.Replace(".", "");
            int len = str.Length;
            // More than 19 digits cannot be paired with a unit, so an empty string is returned.
            if (len > unit.Length)
            {
                return "";
            }
            else
            {
                for (int i = 0; i < len; i++)
                {
                    int digit = Convert.ToInt32(str.Substring(i, 1));
                    // Zeros are written with their unit, not collapsed. Each digit and unit is
                    // preceded by &nbsp;.
                    ch = ch + "&nbsp;" + cnum[digit] + "&nbsp;" + unit[len - i - 1];
                }
                return negsign + ch;
            }
        }


        public static string EncodeKey(object keyValue, string addiMess)
        {
            // Builds "[12] Name"; an empty key gives "" whatever the extra text is.
            if (BaseUtil.VarToStr(keyValue).Trim() != "")
                return "[" + BaseUtil.VarToStr(keyValue).Trim() + "] " + BaseUtil.VarToStr(addiMess).Trim();
            return "";
        }

        public static string DecodeKeyAsStr(string keyStr)
        {
            keyStr = BaseUtil.VarToStr(keyStr);
            if (keyStr.IndexOf("]") < 0)
                return keyStr;

            string key = StrUtil.GetFirstWord(keyStr, ']');
            if (StrUtil.IsEmpty(key))
                return keyStr;

            // Drops the first character, which in EncodeKey's format is the opening bracket.
            return key.Substring(1);
        }


        public static string DecodeValueAsStr(string keyStr)
        {
            keyStr = keyStr.Trim();
            int index = keyStr.LastIndexOf("]");
            if (index < 0)
                return keyStr;

            // Returns everything after the last ']', untrimmed: "[12] Name" gives " Name".
            return keyStr.Substring(index + 1, keyStr.Length - index - 1);
        }

        public static int DecodeKeyAsInt(string keyStr)
        {
            // Key text that is not a number throws inside Convert.ToInt32; blank key text gives 0.
            return BaseUtil.VarToInt(DecodeKeyAsStr(keyStr));
        }


        public static string[] DecodeKeys(string keys)
        {
            // Empty entries are kept: "a;;b" gives three items.
            return keys.Split(';');
        }


        public static string[] DecodeKeys2(string keys)
        {
            return keys.Split(',');
        }
        /// <summary>
        /// 四舍五入取小数点后两位
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string FormatMoney(double money)
        {
            // Always two decimals, e.g. 1.5 gives "1.50".
            return money.ToString("0.00");
        }
        #endregion

        #region Linq
        /// <summary>
        /// 在当前列表，按指定的某属性值查找
        /// </summary>
        /// <param name="propName"></param>
        /// <param name="propValue"></param>
        /// <returns></returns>
        public static object Search(IList list, string propName, object propValue)
        {
            object resultObject = null;
            foreach (object oItem in list)
            {
                if (oItem==null)
                {
                }else
                {
                    // A propName that is not a public property makes GetProperty return null and
                    // the call fail. Equals compares boxed types strictly, so an int 1 does not
                    // match a long 1.
                    object oValue = oItem.GetType().GetProperty(propName).GetValue(oItem, null);
                    if (oValue != null && oValue.Equals(propValue))
                    {
                        resultObject = oItem;

                        break;
                    }
                }
               
            }
            return resultObject;
        }

        public static List<object> Merge(List<object> list1, List<object> list2)
        {
            foreach (object oItem in list2)
            {
                // Adds to list1 in place and returns that same list. Repeats inside list2 are
                // added once, since the first copy is found by IndexOf.
                if (list1.IndexOf(oItem) == -1) list1.Add(oItem);
            }
            return list1;
        }

        public static List<object> Divide(List<object> list1, List<object> list2)
        {
            foreach (object oItem in list2)
            {
                // Remove deletes only the first match, so an item held twice in list1 keeps one
                // copy unless list2 also lists it twice.
                if (list1.IndexOf(oItem) != -1) list1.Remove(oItem);
            }
            return list1;
        }
        #endregion
        #region paged查询

        /// <summary>
        /// 分页方法
        /// </summary>
        /// <param name="pageInfo"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public static IList GetPagedList(IPagerInfo pageInfo, IList source)
        {
            // The total count is written back to pageInfo as a side effect. The page index is
            // zero-based.
            pageInfo.SetRecordCount(source.Count);
            ArrayList page = new ArrayList();
            for (int iRow = 0; iRow < pageInfo.GetPageSize(); iRow++)
            {
                // Example: page size 10, active index 2 and 25 items take indices 20 to 24, so the
                // page has 5 items; a page past the end comes back empty.
                int iSourceIndex = pageInfo.GetActiveIndex() * pageInfo.GetPageSize() + iRow;
                if (iSourceIndex <= source.Count - 1)
                    page.Add(source[iSourceIndex]);
            }
            return page;
        }
        #endregion


        #region 替换数据库名在链接字符串中
        public static string ReplaceDbNameInConnStr(string connString, string custDbName)
        {
            if (StrUtil.IsEmpty(connString)) return "";

            if (StrUtil.IsEmpty(custDbName)) return VarToStr(connString);

            string newConnString = connString;
            //[4]=Initial Catalog=XXX;  保存的是数据库名 
            if (!StrUtil.IsEmpty(custDbName))
            {
                // Looks for "initial catalog" first, then "database", ignoring case.
                int i = connString.ToLower().IndexOf("initial catalog"); i = (i < 0) ? connString.ToLower().IndexOf("database") : i;
                if (i >= 0)
                {
                    int indexPlus = connString.IndexOf("=", i);

                    int indexPoint = connString.IndexOf(";", indexPlus);
                    // The value runs from just after '=' to the next ';', or to the end when none
                    // follows. So "Server=s;Initial Catalog=Old;User=u" with "New" gives
                    // "Server=s;Initial Catalog=New;User=u".
                    if (indexPlus > i && (indexPoint > indexPlus || indexPoint < 0))
                    {
                        string leftPart = connString.Substring(0, indexPlus + 1);
                        string rightPart = (indexPoint > 0) ? connString.Substring(indexPoint) : "";
                        newConnString = leftPart + custDbName + rightPart;
                    }

                }
            }
            return newConnString;
        }
        #endregion
    }

}
