using System;

namespace CybeLix
{
    /// <summary>
    /// 商品门店价格
    /// </summary>
    public class ItemBranchEntity
    {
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
        /// 异动类型
        /// </summary>
        public string Func { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 条码单位价格  0不是条码价格1是条码价格
        /// </summary>
        public string UnitBarcodeFlag { get; set; }
    }
}
