namespace FenveLix
{
    using System;

    /// <summary>
    /// 锁定优惠券（通过红包抵扣的方式）
    /// 主要用于微信下单的进方法（锁定优惠券必须在下单前进行锁定）
    /// </summary>
    public class Request_LockCoupon_ReqData
    {

        /// <summary>
        /// 优惠券主键
        /// </summary>
        public Nullable<int> couponId
        {
            // Null sends no coupon; lock must happen before the order is placed.
            get;
            set;
        }

        /// <summary>
        /// 会员微信openid
        /// </summary>
        public string userId
        {
            get;
            set;
        }

        /// <summary>
        /// 优惠券抵顶金额
        /// </summary>
        public Nullable<int> couponDeductionMoney
        {
            // Amount the locked coupon deducts, in fen as elsewhere in this library.
            get;
            set;
        }
    }
}
