using System;

namespace CybeLix
{
    /// <summary>
    /// 参见ITEM_BARCODE_UNIT_BRANCH（门店商品条码及单位）。
    /// </summary>
    public class ItemBarcodeUnitBranchEntity
    {
        #region 变量

        /// <summary>
        /// 排序ID
        /// </summary>
        public string FlowId { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 会员1价
        /// </summary>
        public double VipPrice { get; set; }

        /// <summary>
        /// 会员2价
        /// </summary>
        public double VipPrice2 { get; set; }

        /// <summary>
        /// 会员3价
        /// </summary>
        public double VipPrice3 { get; set; }

        /// <summary>
        /// 会员4价
        /// </summary>
        public double VipPrice4 { get; set; }

        /// <summary>
        /// 会员5价
        /// </summary>
        public double VipPrice5 { get; set; }

        /// <summary>
        /// 变更标记A新增，U修改，D删除
        /// </summary>
        public string Func { get; set; }

        #endregion
    }
}
