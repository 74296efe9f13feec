/*
 * Data shapes for the result of consuming coupons. YSConsumeCouponResult carries the shop
 * identifiers and a status, plus a list of applicable coupons and a list of goods lines. Each
 * goods line can name a coupon (couponId, couponUserId) and the deduction applied to it. Every
 * value property is nullable, so an unset field reads as null rather than zero.
 */
using System;
using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 可使用的优惠券
    /// </summary>
    public class ConsumeCouponCouponResult
    {
        public int? couponDeductionMoney { get; set; }
        public int? couponId { get; set; }
        public string couponName { get; set; }
        public int? couponType { get; set; }
        public int? couponUserId { get; set; }
        /// <summary>
        /// Declared as a string here, unlike the integer discount on the coupon classes in
        /// CouponService.cs.
        /// </summary>
        public string discount { get; set; }
        public long? lessCustomer { get; set; }
        public DateTime? usableEndTime { get; set; }
        public DateTime? usableStartTime { get; set; }
        public int? useScope { get; set; }
    }

    /// <summary>
    /// 商品明细
    /// </summary>
    public class ConsumeCouponGoodsDetailsResult
    {
        public int? lineNumber { get; set; }
        public float? quantity { get; set; }
        public string upc { get; set; }
        public int? salePrice { get; set; }
        public int? couponDeductionMoney { get; set; }
        public int? couponId { get; set; }
        public int? couponUserId { get; set; }
    }

    /// <summary>
    /// 返回实体
    /// </summary>
    public class YSConsumeCouponResult
    {
        public int? enableAutoAddStore { get; set; }
        public string shopAdminId { get; set; }
        public string shopId { get; set; }
        public int? status { get; set; }
        /// <summary>
        /// 优惠券
        /// </summary>
        public List<ConsumeCouponCouponResult> coupon { get; set; }
        /// <summary>
        /// 商品信息（必传）
        /// </summary>
        public List<ConsumeCouponGoodsDetailsResult> goodsDetails { get; set; }
    }
}
