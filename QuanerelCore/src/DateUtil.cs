/*
 * Formats and compares DateTime values: Chinese year and weekday names, date strings that print
 * DateTime.MinValue as empty, a year-plus-day-of-year integer, and month or day differences. The
 * methods are independent and stateless; only ConvertJDEDate calls out, using BaseUtil to parse
 * the first day of the year.
 */
using System;

namespace Quanerel.Core
{
    public class DateUtil
    {
        /// <summary>
        /// 取农历年
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static string GetLunarYear(DateTime date)
        {
            string Stem = "甲乙丙丁戊己庚辛壬癸";//天干
            string Branch = "子丑寅卯辰巳午未申酉戌亥";//地支
            string zodiac = "鼠牛虎兔龙蛇马羊猴鸡狗猪";//生肖
            System.UInt16 year = (System.UInt16)date.Year;
            // Only date.Year is read, with year 4 as index 0 of all three cycles: year 14 gives 10
            // % 10 = 0 for 甲, and 10 % 12 = 10 for 戌 and 狗.
            return Stem.Substring((year - 4) % 10, 1) + Branch.Substring((year - 4) % 12, 1) + " " + zodiac.Substring((year - 4) % 12, 1) + "年";
        }
        public static string GetDayOfWeek(DateTime dt)
        {
            string strDay;
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    strDay = "星期一";
                    break;
                case DayOfWeek.Tuesday:
                    strDay = "星期二";
                    break;
                case DayOfWeek.Wednesday:
                    strDay = "星期三";
                    break;
                case DayOfWeek.Thursday:
                    strDay = "星期四";
                    break;
                case DayOfWeek.Friday:
                    strDay = "星期五";
                    break;
                case DayOfWeek.Saturday:
                    strDay = "星期六";
                    break;
                case DayOfWeek.Sunday:
                    strDay = "星期日";
                    break;
                default:
                    strDay = "";
                    break;
            }
            return strDay;
        }

        public static string Format(DateTime dt)
        {
            if (dt == DateTime.MinValue)
            {
                return "";
            }
            // Any nonzero time, even milliseconds only, selects the full pattern; exactly midnight
            // prints the date only.
            if (dt.TimeOfDay.TotalSeconds > 0)
                return dt.ToString("yyyy-MM-dd HH:mm:ss");
            else
            {
                return dt.ToString("yyyy-MM-dd");
            }
        }

        public static int ConvertJDEDate(DateTime FBSDate)
        {
            int iJDEDate = 0;
            string s = "";
            int iTemp = 0;
            s = Format(FBSDate);

            //取当年
            iJDEDate = FBSDate.Year;
            //当年第一天
            s = iJDEDate.ToString() + "-01-01";

            // The day of year is counted from January 1 of the same year, starting at 1.
            iTemp = FBSDate.Subtract(BaseUtil.VarToDate(s)).Days + 1;

            // The result is (year - 1900) followed by the day of year padded to three digits, so
            // day 7 of year 1900 + Y reads as Y then 007, which is Y * 1000 + 7.
            return BaseUtil.VarToInt(((iJDEDate - 1900).ToString()) + "".PadRight(3 - iTemp.ToString().Length, '0') + iTemp.ToString());

        }
        public static string FormatDate(DateTime dt)
        {
            if (dt == DateTime.MinValue)
            {
                return "";
            }
            return dt.ToString("yyyy-MM-dd");
        }
        public static string FormatCn(DateTime dt)
        {
            if (dt == DateTime.MinValue)
            {
                return "";
            }
            // Month and day are not zero-padded, so the third of March prints as ...年3月3日.
            return dt.Year.ToString() + "年" + dt.Month.ToString() + "月" + dt.Day.ToString() + "日";
        }

        /// <summary>
        /// 比较两个日期的大小
        /// </summary>
        /// <param name="timeType"></param>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public static int Compare(TimeType timeType, DateTime dt1, DateTime dt2)
        {
            int iRet = 0;
            TimeSpan ts = new TimeSpan();
            switch (timeType)
            {
                case TimeType.Month:
                    // Only calendar months are counted and days are ignored, so the last day of
                    // one month and the first of the next differ by 1; the result is positive when
                    // dt2 is later.
                    iRet = (dt2.Year * 12 + dt2.Month) - (dt1.Year * 12 + dt1.Month);

                    break;
                case TimeType.Day:
                    // The time of day is ignored; any other TimeType value returns 0.
                    ts = dt2.Date - dt1.Date;
                    iRet = ts.Days;
                    break;
                default:
                    break;
            }

            return iRet;


        }
    }
}
