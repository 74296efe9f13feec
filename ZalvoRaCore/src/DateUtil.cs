/*
 * Date helpers that give the Chinese year name of a date, its weekday name, fixed text formats, a
 * JDE-style day number and day or month differences. ConvertJDEDate builds on BaseUtil.VarToDate
 * and VarToInt; the other methods stand alone.
 */
using System;

namespace ZalvoRa.Core
{
    /// <summary>
    /// 日期处理
    /// </summary>
    public class DateUtil
    {
        #region 农历

        public static string GetLunarYear(DateTime date)
        {
            string str;
            string heavenlyStems = "甲乙丙丁戊己庚辛壬癸";
            string earthlyBranches = "子丑寅卯辰巳午未申酉戌亥";
            string zodiacAnimals = "鼠牛虎兔龙蛇马羊猴鸡狗猪";
            var year = (ushort)date.Year;
            // The Gregorian year is used as it is, with no lunar new year boundary. For 2024, 2020
            // % 10 = 0 picks the first stem, and 2020 % 12 = 4 picks the fifth branch and animal,
            // the dragon.
            str = heavenlyStems.Substring((year - 4) % 10, 1);
            str += earthlyBranches.Substring((year - 4) % 12, 1);
            str += " ";
            str += zodiacAnimals.Substring((year - 4) % 12, 1);
            str += "年";


            return str;
        }

        public static string GetDayOfWeek(DateTime dt)
        {
            string weekday;
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Monday: weekday = "星期一"; break;
                case DayOfWeek.Tuesday: weekday = "星期二"; break;
                case DayOfWeek.Wednesday: weekday = "星期三"; break;
                case DayOfWeek.Thursday: weekday = "星期四"; break;
                case DayOfWeek.Friday: weekday = "星期五"; break;
                case DayOfWeek.Saturday: weekday = "星期六"; break;
                case DayOfWeek.Sunday: weekday = "星期日"; break;
                default: weekday = ""; break;
            }

            return weekday;
        }
        #endregion


        #region 格式


        /// <summary>
        /// 带时分秒
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string Format(DateTime dt)
        {
            // MinValue is treated as "no date" and formats as empty text.
            if (dt == DateTime.MinValue) return "";
            // Only an exact midnight drops the time part.
            if (dt.TimeOfDay.TotalSeconds <= 0)
            {
                return dt.ToString("yyyy-MM-dd");
            }
            else
            {
                return dt.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        /// <summary>
        /// 将日期转换为JDE序号(单位版本版)
        /// 例：2006-02-01 对应 106032
        /// </summary>
        /// <param name="FBSDate"></param>
        /// <returns></returns>
        public static int ConvertJDEDate(DateTime FBSDate)
        {
            string strJDEDate = "";
            int year = 0;
            string shortdate = "";
            int daysofyear = 0;
            shortdate = Format(FBSDate);
            year = FBSDate.Year;

            shortdate = year.ToString() + "-01-01";
            // Days truncates, so the time of day does not shift the count: 1 February is day 32.
            daysofyear = FBSDate.Subtract(BaseUtil.VarToDate(shortdate)).Days + 1;

            // Years since 1900, then the day of year padded to three digits: 2006-02-01 gives
            // "106" + "032" = 106032, and 1999-12-31 gives 99365.
            strJDEDate = (year - 1900).ToString() + "".PadRight(3 - daysofyear.ToString().Length, '0') + daysofyear.ToString();

            return BaseUtil.VarToInt(strJDEDate);
        }

        /// <summary>
        /// 将日期转换为字符串 例：2006-02-01
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string FormatDate(DateTime dt)
        {
            if (dt == DateTime.MinValue) return "";
            return dt.ToString("yyyy-MM-dd");
        }
        /// <summary>
        /// 将日期转换为汉字字符串 例：2006年2月1日
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string FormatCn(DateTime dt)
        {
            if (dt == DateTime.MinValue) return "";
            return dt.Year.ToString() + "年" + dt.Month.ToString() + "月" + dt.Day.ToString() + "日";
        }

        #endregion

        #region 两个日期之间相隔几天或几月

        /// <summary>
        /// 计算两个日期间的差
        /// </summary>
        /// <param name="timeType">计算类型 天，月等</param>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public static int Compare(TimeType timeType, DateTime dt1, DateTime dt2)
        {
            TimeSpan result;
            int iGap = 0;
            switch (timeType)
            {
                case TimeType.Day:
                    // Counts calendar days from dt1 to dt2, ignoring time; the result is negative
                    // when dt2 is earlier.
                    result = (dt2.Date - dt1.Date);
                    iGap = result.Days;
                    break;
                case TimeType.Month:
                    // Month numbers only, so 31 January to 1 February counts as 1. Any other
                    // TimeType gives 0.
                    iGap = dt2.Year * 12 + dt2.Month - dt1.Year * 12 - dt1.Month;
                    break;
            }
            return iGap;
        }
        #endregion
    }

}
