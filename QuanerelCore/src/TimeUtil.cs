using System;

namespace Quanerel.Core
{
    /// <summary>
    /// 有关时间和日期的实用功能
    /// </summary>
    public class TimeUtil
    {
        /// <summary>
        /// 最小日期
        /// </summary>
        public static DateTime MinDate = new DateTime(1970,1,1);

        /// <summary>
        /// 最大日期
        /// </summary>
        public static DateTime MaxDate = new DateTime(2050,1,1);

        /// <summary>
        /// 格式化时间
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string Format(DateTime dt)
        {
            // Produces 24-hour "HH-mm" with a hyphen, not a colon; for example 9:05 gives "09-05".
            return dt.Hour.ToString().PadLeft(2, '0') + "-"
               + dt.Minute.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// 返回自1970年1月1日以来的秒数
        /// </summary>
        /// <returns></returns>
        public static double GetTimeStamp()
        {
            // Rounds to whole seconds, then returns the value as a double. Reassigning the mutable
            // MinDate shifts the result.
            return Convert.ToInt64((DateTime.UtcNow - MinDate).TotalSeconds);
        }
    }
}
