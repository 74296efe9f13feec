using System;

namespace talmenex
{
    /// <summary>
    /// 类型转换
    /// </summary>
    public static class ConverHelper
    {
        /// <summary>
        /// 转为 double; empty or unreadable text gives 0
        /// </summary>
        public static double ToDouble(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return 0;
            }
            double result;
            return double.TryParse(value.ToString().Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : 0;
        }
    }
}
