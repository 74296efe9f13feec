/*
 * Joins the items of a list into one string, either with a separator between items or with nothing
 * between them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;

namespace TellaVan.Model
{
    /// <summary>
    /// 列表帮助类
    /// </summary>
    public static class ListUtil
    {
        /// <summary>
        /// 默认的拼接符号
        /// </summary>
        public const char DefaultUnionChar=',';

        /// <summary>
        /// 将列表元素按默认拼接符拼接成字符串
        /// </summary>
        public static string UnionToStr(IList list)
        {
            return UnionToStr(list, DefaultUnionChar);
        }

        /// <summary>
        /// 将列表元素按指定拼接符拼接成字符串
        /// </summary>
        /// <param name="unionChar">拼接符号</param>
        public static string UnionToStr(IList list,char unionChar)
        {
            var builder = new StringBuilder();
            // A null list throws NullReferenceException when the foreach starts.
            foreach (var item in list)
            {
                // Each item is written followed by the separator; null items format as empty text.
                builder.AppendFormat("{0}{1}",item,unionChar);
            }
            // Trims the trailing separator. For example, [1, 2, 3] builds "1,2,3," and returns
            // "1,2,3"; an empty list skips the trim and returns an empty string.
            if (builder.Length > 0)
                builder.Length -= 1;//移除最后一个字符
            return builder.ToString();
        }

        /// <summary>
        /// 将列表元素拼接成字符串（无拼接符）
        /// </summary>
        public static string UnionToStrWithoutSplitChar(IEnumerable list)
        {
            var builder = new StringBuilder();
            foreach (var item in list)
            {
                builder.Append(item);
            }
         
            return builder.ToString();
        }
    }
}
