using System;

namespace CybeLix
{
    /// <summary>
    /// 参见KITCHEN_PRINT_ITEM（厨房打印门店设置）。
    /// </summary>
    public class KitchenPrintItemEntity
    {
        #region 变量

        /// <summary>
        /// 排序ID
        /// </summary>
        public int FlowId { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string ItemBarcode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 商品单位名称
        /// </summary>
        public string ItemUnitName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 变更标记
        /// </summary>
        public string Func { get; set; }

        #endregion
    }
}
