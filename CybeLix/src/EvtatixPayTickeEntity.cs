using System;


namespace CybeLix
{
    /// <summary>
    /// One coupon used on a receipt; cBill_C holds the receipt number it was spent on.
    /// </summary>
    public class EvtatixPayTickeEntity
    {
        public string FlowId { get; set; }
        /// <summary>
        /// 零售单据号
        /// </summary>
        public string cBill_C { get; set; }
        /// <summary>
        /// 优惠券编号（优惠券券明码）
        /// </summary>
        public string couponCode { get; set; }
        /// <summary>
        /// 零售日期
        /// </summary>
        public DateTime dbusiness { get; set; }
        ///<summary>
        /// 优惠卷描述
        /// </summary>
        public string couponDesc { get; set; }
        /// <summary>
        /// 优惠卷面额（优惠卷须创建时再定义）	
        /// </summary>
        public decimal couponPrice { get; set; }
        /// <summary>
        /// 销抵额
        /// 	销抵额=零售单优惠金额 几优惠券抵扣金额的合计额
        ///     (在零售POS端有开始支持零售单使用多张优惠券综合抵销金额，可以存在一张优惠券扣默认不完全扣完，或要求零售单必须整数退换货的情况)
        /// </summary>
        public decimal couponDiscountPrice { get; set; }
        /// <summary>
        /// 零售抵扣实多放的金额
        /// 如：零售单使用零售金额94.21元的券，付款时需要找还零售顾客5.79元（因为和回来时券不能撕开了找钱），
        /// 则可以使用10元优惠券，则造成抵扣实多彷的金额差异为：5.79元,既优惠金额为94.21+5.79==》为抵扣实多放的金额差异
        /// </summary>
        public decimal disamount { get; set; }

        /// <summary>
        /// 优惠卷状态(0:购买不可用(未激活/付款成功)//已购买,但顾客未付款状态 1:可用,	2:已使用 ,	3:已过期,4退款49是7位编码)
        /// </summary>
        public string couponState { get; set; }
        /// <summary>
        /// 优惠卷名称
        /// </summary>
        public string couponName { get; set; }

        /// <summary>
        /// Non-nullable DateTime: an absent date deserializes as DateTime.MinValue, not null.
        /// </summary>
        public DateTime expireDate { get; set; }

        public DateTime buyingDate { get; set; }

        public DateTime usingDate { get; set; }

        public string couponType { get; set; }

        public string operid { get; set; }

        public string other2 { get; set; }

        /// <summary>
        /// Count of coupons this row stands for.
        /// </summary>
        public int couponNum { get; set; }

        /// <summary>
        /// Full coupon code, kept apart from couponCode.
        /// </summary>
        public string couponAllCode { get; set; }
    }
}
