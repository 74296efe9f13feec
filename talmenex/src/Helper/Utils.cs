using System;
using System.Collections;
using System.Text;

namespace talmenex.Helper
{
    /// <summary>
    /// XML 报文 and nonce helpers of the QR providers
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// 字典转 xml: &lt;xml&gt;&lt;key&gt;&lt;![CDATA[value]]&gt;&lt;/key&gt;...&lt;/xml&gt; (numbers bare)
        /// </summary>
        public static string toXml(IDictionary parameters)
        {
            StringBuilder sb = new StringBuilder("<xml>");
            foreach (DictionaryEntry item in parameters)
            {
                string key = item.Key.ToString();
                string value = item.Value == null ? "" : item.Value.ToString();
                if (item.Value is int || item.Value is long || item.Value is decimal || item.Value is double)
                {
                    sb.Append("<" + key + ">" + value + "</" + key + ">");
                }
                else
                {
                    sb.Append("<" + key + "><![CDATA[" + value + "]]></" + key + ">");
                }
            }
            sb.Append("</xml>");
            return sb.ToString();
        }

        /// <summary>
        /// 随机字符串 (32 位)
        /// </summary>
        public static string random()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
