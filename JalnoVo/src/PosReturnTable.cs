using System;

namespace JalnoVo
{
    /// <summary>
    /// One line of a returned item, including its pricing flags.
    /// </summary>
    public class PosReturnTable
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// 货号
        /// </summary>
        public string IdName { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public double ItemQty { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public double RetailPrice { get; set; }
        /// <summary>
        /// 促销价
        /// </summary>
        public double PromotionPrice { get; set; }
        /// <summary>
        /// 促销单号
        /// </summary>
        public string ItemPromotionId { get; set; }
        /// <summary>
        /// 会员折扣标志
        /// </summary>
        public string VipDiscountFlag { get; set; }
        /// <summary>
        /// 称重商品标志
        /// </summary>
        public string PGFlag { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        public Double QtyInt { get; set; }
        /// <summary>
        ///  计价条标志
        /// </summary>
        public bool IsItemBarcodeUnit { get; set; }
        /// <summary>
        /// N折单号
        /// </summary>
        public string Promotionsheet { get; set; }
    }
}
