using System;

namespace CybeLix
{
    /// <summary>
    /// 参见BULK_ITEM_ENTRY（散装商品组合关系）。
    /// </summary>
    public class BulkItemEntryEntity
    {
        #region 变量

        /// <summary>
        /// 排序编号
        /// </summary>
        public int FlowId { get; set; }

        /// <summary>
        /// 构成散装商品的散装商品编码
        /// </summary>
        public string BulkItemId { get; set; }

        /// <summary>
        /// 包含在散装商品中的基本商品商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 变更标记A新增，U修改，D删除
        /// </summary>
        public string Func { get; set; }
        #endregion
    }
}
