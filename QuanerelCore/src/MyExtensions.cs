using System;

namespace Quanerel.Core
{
    /// <summary>
    /// 类型转换扩展方法，转调BaseUtil
    /// </summary>
    public static class MyExtensions
    {
        public static string VarToStr(this object o) { return BaseUtil.VarToStr(o); }
        public static string VarToStr(this object o, string defaultVal) { return BaseUtil.VarToStr(o, defaultVal); }
        public static int VarToInt(this object o) { return BaseUtil.VarToInt(o); }
        public static int VarToInt(this object o, int defaultReturnValue) { return BaseUtil.VarToInt(o, defaultReturnValue); }
        public static double VarToFloat(this object o) { return BaseUtil.VarToFloat(o); }
        public static double VarToFloat(this object o, int f) { return BaseUtil.VarToFloat(o, f); }
        public static decimal VarToDecimal(this object o) { return BaseUtil.VarToDecimal(o); }
        public static bool VarToBool(this object o) { return BaseUtil.VarToBool(o); }
        public static DateTime VarToDate(this object o) { return BaseUtil.VarToDate(o); }
        public static DateTime VarToDate(this object o, DateTime? defVal) { return BaseUtil.VarToDate(o, defVal); }
        public static bool IsEmpty(this string s) { return StrUtil.IsEmpty(s); }
        public static string DecodeKeyAsStr(this string s) { return BaseUtil.DecodeKeyAsStr(s); }
        public static string DecodeValueAsStr(this string s) { return BaseUtil.DecodeValueAsStr(s); }
        public static string GetFirstWord(this string s, char splitChar) { return StrUtil.GetFirstWord(s, splitChar); }
        public static string GetLastWord(this string s, char splitChar) { return StrUtil.GetLastWord(s, splitChar); }
    }
}
