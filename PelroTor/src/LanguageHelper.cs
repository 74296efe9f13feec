using System;

namespace PelroTor
{
    /// <summary>
    /// 按编号取当前语言的提示信息
    /// </summary>
    public static class LanguageHelper
    {
        public static string GetValue(string key)
        {
            return Language.Instance().GetData(key);
        }
    }
}
