/*
 * Narrows a sequence of sell-detail entries to the ones whose AllowPromotionFlag is exactly "1",
 * so callers can run promotion logic only on eligible lines.
 */
using System.Collections.Generic;
using System.Linq;
using BravoVo.UserControls.RetailPos;

namespace BravoVo.App_Code.Extensions
{
    /// <summary>
    /// Description : ItemSellDetailEntryExtensions
    /// </summary>
    public static class ItemSellDetailEntryExtensions
    {
        /// <summary>
        /// 强大的过滤
        /// </summary>
        /// <param name="entries">商品列表</param>
        /// <returns>是否陪行活动</returns>
        public static IEnumerable<ItemSellDetailEntry> Filter(this IEnumerable<ItemSellDetailEntry> entries)
        {
            // Filtering is deferred until the sequence is enumerated, and any value other than
            // "1", including null, excludes the entry.
            return entries.Where(a => a.AllowPromotionFlag == "1");
        }

    }
}
