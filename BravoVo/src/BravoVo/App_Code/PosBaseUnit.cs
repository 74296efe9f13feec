using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace BravoVo.App_Code
{
    /// <summary>
    /// 收银端常用的字符串和控件工具：小票排版的显示宽度（中文占两格）、输入的特殊字符检查、后台登录参数编码。
    /// </summary>
    public static class PosBaseUnit
    {
        /// <summary>输入框不允许的字符（会破坏拼接的 SQL 或条码查询）。</summary>
        private static readonly char[] SpecialChars = { '\'', '"', '%', ';', '<', '>', '\\', '&' };

        /// <summary>显示宽度：非 ASCII 字符占两格。</summary>
        public static int StrLen(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            int len = 0;
            foreach (char c in str)
            {
                len += c > 127 ? 2 : 1;
            }
            return len;
        }

        /// <summary>按显示宽度截取，不超过 width 格。</summary>
        public static string GetSubString(string str, int width)
        {
            if (string.IsNullOrEmpty(str) || width <= 0)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            int len = 0;
            foreach (char c in str)
            {
                int w = c > 127 ? 2 : 1;
                if (len + w > width)
                {
                    break;
                }
                sb.Append(c);
                len += w;
            }
            return sb.ToString();
        }

        /// <summary>按显示宽度截取，nLen 为截取的字符数（至少 1 个，换行排版时用它前进）。</summary>
        public static string GetSubString(string str, int width, out int nLen)
        {
            string sub = GetSubString(str, width);
            if (sub.Length == 0 && !string.IsNullOrEmpty(str))
            {
                sub = str.Substring(0, 1);
            }
            nLen = sub.Length;
            return sub;
        }

        /// <summary>是否含有不允许的特殊字符。</summary>
        public static bool IsSpecialChar(string str)
        {
            return !string.IsNullOrEmpty(str) && str.IndexOfAny(SpecialChars) >= 0;
        }

        /// <summary>去掉不允许的特殊字符。</summary>
        public static string ReplaceChar(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                if (Array.IndexOf(SpecialChars, c) < 0)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>数据库值转字符串，DBNull 和 null 为空串。</summary>
        public static string GetString(object value)
        {
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }

        /// <summary>后台登录参数编码（UTF-8 后 Base64，再做 URL 转义）。</summary>
        public static string Encode(string str)
        {
            return Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(str ?? "")));
        }

        /// <summary>收集容器下的全部子控件（递归）。</summary>
        public static void getPanControls(Control parent, List<Control> list)
        {
            foreach (Control c in parent.Controls)
            {
                list.Add(c);
                getPanControls(c, list);
            }
        }
    }
}
