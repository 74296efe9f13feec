/*
 * Converts loosely typed values (strings, DBNull, boxed numbers and dates) into typed results with
 * fallbacks, and adds helpers for "[key] text" strings, list searching and merging, paging,
 * connection-string database names, money text and reporting periods. IsEmpty is the shared gate:
 * most Var* converters return their default when it holds and otherwise hand the value to Convert
 * or TryParse, so whitespace-only strings, null and DBNull all map to the same fallback. The
 * key-string helpers and date converters build on VarToStr and VarToInt, so their trimming and
 * empty handling follow those methods. The class holds no state, and all its methods are static.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quanerel.Core
{


    public class BaseUtil
    {
        public enum DateSpaceFlagEnum
        { 
            /// <summary>
            /// 周
            /// </summary>
            Week,
            /// <summary>
            /// 月
            /// </summary>
            Month,
            /// <summary>
            /// 季
            /// </summary>
            Quarter,
            /// <summary>
            /// 年
            /// </summary>
            Year
        }


        /// <summary>
        /// 测试是否为空值
        /// </summary>
        /// <param name="avalue">被测试的值</param>
        /// <returns>是空值返回真</returns>
        public static bool IsEmpty(object avalue)
        {

            // Only strings are trimmed and length-tested; null fails the "is string" test and
            // reaches the null/DBNull check below, and any other value, including a boxed 0 or
            // false, counts as not empty.
            if (avalue is string)
            {
                if (avalue.ToString().Trim().Length <= 0) return true;
                else return false;
            }
            else
                return (
                  (avalue == null) ||
                  (avalue == DBNull.Value)

                  );
        }
        /// <summary>
        /// Object转化成整数
        /// </summary>
        /// <param name="o">待处理值</param>
        /// <param name="defaultReturnValue"></param>
        /// <returns></returns>
        public static int VarToInt(object o, int defaultReturnValue)
        {
            if (IsEmpty(o)) return defaultReturnValue;
            // Convert.ToInt32 throws a FormatException on text that is not an integer; a double
            // argument is rounded to the nearest integer with halves going to even, so 2.5 gives
            // 2.
            return Convert.ToInt32(o);
            
        }
        /// <summary>
        /// Object转化成整数
        /// </summary>
        /// <param name="o">待处理值</param>
        /// <returns></returns>
        public static int VarToInt(object o)
        {
            return VarToInt(o,0);
        }

        public static double VarToFloat(object o, int f)
        {
            // Rounds by formatting with a fixed-point pattern and parsing back: with f = 2,
            // 3.14159 becomes "3.14" and then 3.14. Unparseable input arrives here as 0.0 and
            // yields 0.
            return VarToFloat(VarToFloat(o).ToString("f" + f.ToString()));
        }
        /// <summary>
        /// Object转化成Float
        /// </summary>
        /// <param name="o">待处理值</param>
        /// <returns></returns>
        public static double VarToFloat(object o)
        {
            if (IsEmpty(o)) return 0.0;
            Double d=0.0;
            // Parsing goes through ToString under the current culture, so text that is not a
            // number yields 0.0 rather than an exception.
            if (double.TryParse(o.ToString(), out d))
            {
                return d;
            }
            else
            {
                return 0.0;
            }
        }

        /// <summary>
        /// 字符串字节长度（中文占2个字节）不超过maxLen时返回真
        /// </summary>
        public static bool LenValidate(string str, int maxLen)
        {
            // A null string is measured as empty, so it passes for any maxLen of 0 or more.
            return StrUtil.GetTextLen(str ?? "") <= maxLen;
        }

        /// <summary>
        /// 获取异常信息
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static string GetExceptMess(Exception ex)
        {
            // Only one level of InnerException is read; a deeper chain reports the message of the
            // first inner exception, not the innermost one.
            if (ex.InnerException == null)
            {
                return ex.Message;
            }
            else
            {
                return ex.InnerException.Message;
            }
        }
        /// <summary>
        /// Object转化成字符串
        /// </summary>
        /// <param name="o">任意类型数据</param>
        /// <returns></returns>
        public static string VarToStr(object o)
        {
            if (IsEmpty(o)) return string.Empty;
            // DateTime values get a fixed year-month-day, 24-hour pattern; any other value is
            // converted with Convert.ToString and trimmed.
            if (o is DateTime) return Convert.ToDateTime(o).ToString("yyyy-MM-dd HH:mm:ss");
            return Convert.ToString(o).Trim();
        }

        public static string VarToStr(object o, string defaultVal)
        {
            // Unlike the one-argument overload, DateTime values are not specially formatted here
            // and use Convert.ToString under the current culture.
            if (IsEmpty(o)) return defaultVal;
            return Convert.ToString(o).Trim();
        }
        /// <summary>
        /// 将给定值转为decimal类型
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static decimal VarToDecimal(object o)
        {
            if (IsEmpty(o)) return System.Decimal.Zero;
            // Convert.ToDecimal throws on text that is not a number, so only empty input gets the
            // zero fallback.
            return Convert.ToDecimal(o);
        }
        /// <summary>
        /// 将给定值转换为布尔值
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static bool VarToBool(object o)
        {
            if (IsEmpty(o)) return false;
            // Convert.ToBoolean accepts "true" or "false" text in any case and treats any nonzero
            // number as true; text such as "1" throws a FormatException.
            return Convert.ToBoolean(o);
        }
        /// <summary>
        /// 将object值转换为DateTime
        /// </summary>
        /// <param name="o"></param>
        /// <param name="defVal"></param>
        /// <returns></returns>
        public static DateTime VarToDate(object o, DateTime? defVal)
        {
            // A null default falls back to TimeUtil.MinDate; text that does not parse also keeps
            // the default instead of throwing. Going through VarToStr means a DateTime argument is
            // formatted and parsed back, which drops fractions of a second.
            DateTime dt = defVal==null?TimeUtil.MinDate:defVal.Value;
            if (!IsEmpty(o))
            {
                DateTime parsed;
                if (DateTime.TryParse(VarToStr(o), out parsed)) dt = parsed;
            }
            return dt;
        }
        /// <summary>
        /// 将object值转换为DateTime
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string VarToDateFormat(object o)
        {
            DateTime dt = DateTime.MinValue;
            // TryParse leaves DateTime.MinValue on failure, so empty or unparseable input comes
            // back as "0001-01-01 00:00:00" rather than an empty string.
            DateTime.TryParse(VarToStr(o), out dt);
            return dt.ToString("yyyy-MM-dd HH:mm:ss");
        }
        /// <summary>
        /// 将object值转换为DateTime
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static DateTime VarToDate(object o)
        {
            DateTime dt = DateTime.MinValue;
            // Empty or unparseable input returns DateTime.MinValue, which DateUtil.Format and
            // FormatDate print as "".
            DateTime.TryParse(VarToStr(o), out dt);
            return dt;
        }


        public static bool InSet(object source,params object[] destset)
        {
            bool bFind = false;
            foreach (object o in destset)
            {
                // Members are compared by their ToString text, so InSet(1, "1", "2") is true even
                // though a boxed int never Equals a string.
                if (source.ToString() == o.ToString())
                {
                    bFind = true;
                    break;
                }
            }
            return bFind;

        }

        /// <summary>
        /// 金额转大写
        /// </summary>
        /// <param name="money">金额</param>
        /// <returns>金额大写</returns>
        public static string TransformMoney(double money)
        {

            string minus = "";
            // A negative amount gets the 负 prefix and is then spelled from its absolute value.
            if (money < 0)
            {
                minus = "负";
                money = Math.Abs(money);
            }
            string[] unitArr = new string[19] { "分", "角", "圆", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿" };
            string[] portionArr = new string[10] { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
            string ret = "";

            // Amounts are rounded to cents, and units are picked from the right: the last digit is
            // 分, the next 角, then 圆. For example, 12.5 gives "1250" → 壹拾贰圆伍角零分 with &nbsp;
            // separators. Numbers below 1 format with no integer digit, and more than 19 digits
            // gives an empty string.
            string moneyMean = money.ToString(".00");
            moneyMean = moneyMean.Replace(".", "");
            int meanlen = moneyMean.Length;
            if (meanlen > unitArr.Length)
            {
                return "";

            }
            for (int i = 0; i < meanlen; i++)
            {
                int num = Convert.ToInt32(moneyMean.Substring(i, 1));
                // Zero digits are written as 零 followed by their unit and runs of zeros are not
                // collapsed: 100 becomes "10000", length 5, and gives 壹佰 零拾 零圆 零角 零分.
                ret = ret + "&nbsp;" + portionArr[num] + "&nbsp;" + unitArr[meanlen - i - 1];
            }
            return minus + ret;
        }



        public static string EncodeKey(object keyValue, string addiMess)
        {
            // An empty or whitespace key gives "" whatever addiMess is; otherwise the result is
            // "[key] text", so EncodeKey(12, "Apple") gives "[12] Apple".
            if (BaseUtil.VarToStr(keyValue).Trim() == "")
            {
                return "";
            }
            return "[" + BaseUtil.VarToStr(keyValue).Trim() + "] " + BaseUtil.VarToStr(addiMess).Trim();
        }
        public static string DecodeKeyAsStr(string keyStr)
        {

            keyStr = BaseUtil.VarToStr(keyStr);
            // Text without ']' is returned as the trimmed input, and null becomes "".
            if (keyStr.IndexOf("]") < 0)
            {
                return keyStr;
            }
            else
            {
                // Otherwise the first character of what StrUtil.GetFirstWord yields for ']' is
                // dropped; an empty result falls back to the whole input.
                string firstWord = StrUtil.GetFirstWord(keyStr, ']');
                if (StrUtil.IsEmpty(firstWord))
                {
                    return keyStr;
                }
                return firstWord.Substring(1);
            }
        }

        /// <summary>
        /// 得到“]”后的字符串
        /// </summary>
        /// <param name="keyStr"></param>
        /// <returns></returns>
        public static string DecodeValueAsStr(string keyStr)
        {
            keyStr = keyStr.Trim();
            int lastIndex = keyStr.LastIndexOf("]");
            if (lastIndex < 0) return keyStr;
            else
            {
                // The value is everything after the last ']', so "[12] Apple" yields " Apple" with
                // its leading space kept, and any earlier brackets are passed over.
                return keyStr.Substring(lastIndex+1, keyStr.Length - lastIndex-1);
            }
        }
        public static int DecodeKeyAsInt(string keyStr)
        {
           // Goes through VarToInt, so an empty key gives 0 and a non-numeric key makes
           // Convert.ToInt32 throw.
           return BaseUtil.VarToInt(DecodeKeyAsStr(keyStr));
        }
        public static string[] DecodeKeys(string keys)
        {
            // Empty entries are kept: "a;;b" gives three items, the middle one "".
            return keys.Split(';');
        }
        public static string[] DecodeKeys2(string keys)
        {
            // Same as DecodeKeys, but splits on commas.
            return keys.Split(',');
        }
        /// <summary>
        /// 格式化金额
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string FormatMoney(double money)
        {
            // Always two decimals and no grouping separators: 1234.5 gives "1234.50".
            return money.ToString("0.00");
        }

        public static Object Search(IList list, string propName, object propValue)
        {
            object o = null;
            foreach (object s in list)
            {
                if (s==null) {
                    continue;
                }
                // The property is looked up on each element's runtime type, so a list of mixed
                // types works as long as each has propName; the first match is returned, or null
                // if none matches.
                object v = s.GetType().GetProperty(propName).GetValue(s, null);
                // Equals on boxed values also compares types, so an int property never matches a
                // long propValue holding the same number.
                if (v != null && v.Equals(propValue))
                {
                    o=s;
                    break;
                }
            }
            return o;
        }
        public static List<object> Merge(List<object> list1, List<object> list2)
        {
            foreach (object s in list2)
            {
                // list1 itself is changed and returned; because it grows during the loop, a value
                // repeated in list2 is added once, while duplicates already in list1 stay.
                if (list1.IndexOf(s) == -1)
                {
                    list1.Add(s);
                }
            }
            return list1;
        }
        public static List<object> Divide(List<object> list1, List<object> list2)
        {
            foreach (object s in list2)
            {
                if (list1.IndexOf(s) != -1)
                {
                    // List.Remove drops only the first occurrence, so a value present twice in
                    // list1 must appear twice in list2 to be removed completely. list1 is changed
                    // in place.
                    list1.Remove(s);
                }
            }
            return list1;
        }



        /// <summary>
        /// 获取按给定分页参数获取指定的集合
        /// </summary>
        /// <param name="pageInfo"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public static IList GetPagedList(IPagerInfo pageInfo, IList source)
        {
            //设置pagerinfo中需要的记录总数
            pageInfo.SetRecordCount(source.Count);
            //返回页数据
            ArrayList ret = new ArrayList();
            // The active index is zero-based: with page size 10 and index 2, positions 20 to 29
            // are taken, and a 25-item source yields items 20 to 24.
            for (int i = 0; i < pageInfo.GetPageSize(); i++)
            {
                int pos = pageInfo.GetActiveIndex() * pageInfo.GetPageSize() + i;
                if (pos <= source.Count - 1)
                {
                    ret.Add(source[pos]);
                }
            }
            return ret;
        }

        /// <summary>
        /// 替换连接串中的数据库名称
        /// </summary>
        /// <param name="connString"></param>
        /// <param name="custDbName"></param>
        /// <returns></returns>
        public static string ReplaceDbNameInConnStr(string connString, string custDbName)
        {
            // An empty connection string gives ""; an empty database name returns the trimmed
            // connection string unchanged.
            if (StrUtil.IsEmpty(connString)) return "";
            if (StrUtil.IsEmpty(custDbName)) return VarToStr(connString);

            string ret = connString;

            if (!StrUtil.IsEmpty(custDbName))
            {
                // The key is searched case-insensitively, "initial catalog" first and "database"
                // only when that is missing; the text after the next '=' up to the next ';', or to
                // the end, is replaced, so "Server=s;Database=a;User Id=u" with "b" becomes
                // "Server=s;Database=b;User Id=u".
                int start = connString.ToLower().IndexOf("initial catalog");
                start = start < 0 ? connString.ToLower().IndexOf("database") : start;
                if (start >= 0)
                {
                    int equalPos = connString.IndexOf("=", start);
                    int comma = connString.IndexOf(";", equalPos);
                    if (equalPos > start)
                    {
                        if (comma > equalPos || comma < 0)
                        {
                            string begin = connString.Substring(0, equalPos + 1);
                            string end = comma > 0 ? connString.Substring(comma) : "";
                            ret = begin + custDbName + end;
                        }
                    }
                }
            }
            return ret;
        }

        /*-----------------------------------------------------
         * 标题：判断数据是否等于默认数据的方法
         * 功能描述：判断数据是否等于默认数据的方法
         * 
         * 参数：
         * dataL:比较数据左值
         * dataR:比较数据有值
         -----------------------------------------------------*/
        public static bool Dequal(double dataL, double dataR = 0.0,int digital=4)
        {
            // The tolerance is 10^-digital and exclusive: with the defaults, 0.00005 counts as
            // equal to 0 and 0.0001 does not.
            return Math.Abs(dataL - dataR) < 1 / (1 * Math.Pow(10, digital));
        }

        public static double MathFloor(double sumAmt, double shresholdAmt)
        {
            // Dividing as decimal avoids binary rounding: as doubles 0.3 / 0.1 is just under 3 and
            // would floor to 2, while the decimal quotient is exactly 3. A zero threshold throws
            // DivideByZeroException.
            return (double)Math.Floor((decimal)sumAmt / (decimal)shresholdAmt);
        }

        /// <summary>
        /// 获取时间起止空间，用于统计数据
        /// </summary>
        /// <param name="baseTime">基础时间，用于确定统计时间所在的空间</param>
        /// <param name="flag"></param>
        /// <param name="offSet">相对基础时间偏移前后多少周，0为本周，-1为上周</param>
        /// <returns></returns>
        public static Tuple<DateTime, DateTime> GetTimeSpace(DateTime baseTime, DateSpaceFlagEnum flag,int offSet=0)
        {
            // The time of day is dropped so every period starts at midnight; each returned pair is
            // half-open, its end being the start of the following period.
            DateTime baseTimeYearMonthDay = new DateTime(baseTime.Year, baseTime.Month, baseTime.Day);

            switch (flag)
            {
                // (DayOfWeek + 6) % 7 is the number of days since Monday: Wednesday (3) gives 2
                // and Sunday (0) gives 6, so weeks run from Monday to the next Monday, shifted by
                // offSet weeks.
                case DateSpaceFlagEnum.Week:

                    //本周开始时间加减offSet周，默认为本周
                    return Tuple.Create<DateTime, DateTime>(
                        baseTimeYearMonthDay.AddDays(0 - (Convert.ToInt32(baseTimeYearMonthDay.DayOfWeek) + 6) % 7 + offSet * 7),
                        baseTimeYearMonthDay.AddDays(0 - (Convert.ToInt32(baseTimeYearMonthDay.DayOfWeek) + 6) % 7 + (offSet+1) * 7)
                        );
                // Going back Day - 1 days reaches the first of the month, then offSet months are
                // added; the end is the first of the month after.
                case DateSpaceFlagEnum.Month:
                    return Tuple.Create<DateTime, DateTime>(
                        baseTimeYearMonthDay.AddDays(1 - baseTimeYearMonthDay.Day).AddMonths(offSet),
                        baseTimeYearMonthDay.AddDays(1 - baseTimeYearMonthDay.Day).AddMonths(offSet + 1));

                // Going back (Month - 1) % 3 months lands on the quarter's first month: May gives
                // 1, so a May date starts its quarter on April 1 and ends at July 1.
                case DateSpaceFlagEnum.Quarter:
                    return Tuple.Create<DateTime, DateTime>(
                        baseTimeYearMonthDay.AddDays(1 - baseTimeYearMonthDay.Day).AddMonths(0 - (baseTimeYearMonthDay.Month - 1) % 3).AddMonths(3 * offSet),
                        baseTimeYearMonthDay.AddDays(1 - baseTimeYearMonthDay.Day).AddMonths(0 - (baseTimeYearMonthDay.Month - 1) % 3).AddMonths(3 * (offSet+1)));
                    
                // Uses the calendar year of baseTime, and offSet counts whole years.
                case DateSpaceFlagEnum.Year:
                    return Tuple.Create<DateTime, DateTime>(
                        new DateTime(baseTime.Year, 1, 1).AddYears(offSet),
                        (new DateTime(baseTime.Year, 1, 1)).AddYears(offSet + 1)
                        );
                // Reached only by a value cast to DateSpaceFlagEnum that is none of the four named
                // members.
                default:
                    throw new Exception("没有传入正确的区间标志");
             
            }

        }
    }
}
