using System;

namespace CybeLix
{
    /// <summary>
    /// Property names are camelCase so they map to the JSON keys one-to-one. All value fields are
    /// nullable so that absent keys stay null instead of becoming 0.
    /// </summary>
    public class YsConsume
    {
         /// <summary>
        /// 购买时间
        /// </summary>
        public Nullable<DateTime> buyingDate { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string cardNumber { get; set; }

        /// <summary>
        /// 整条核销优惠券代码
        /// </summary>
        public string couponAllCode { get; set; }

        /// <summary>
        /// 优惠券代码
        /// </summary>
        public string couponCode { get; set; }

        /// <summary>
        /// 优惠券描述
        /// </summary>
        public string couponDesc { get; set; }

        /// <summary>
        /// 优惠券优惠金额
        /// </summary>
        public Nullable<double> couponDiscountPrice { get; set; }

        /// <summary>
        /// 优惠券名称
        /// </summary>
        public string couponName { get; set; }

        /// <summary>
        /// 优惠劵数量
        /// </summary>
        public Nullable<int> couponNum { get; set; }

        /// <summary>
        /// 优惠券面值
        /// </summary>
        public Nullable<double> couponPrice { get; set; }

        /// <summary>
        /// 优惠券状态：-1表示未领取，0，表示已领取，1已使用，2表示已过期, 3表示终止
        /// </summary>
        public Nullable<int> couponState { get; set; }

        /// <summary>
        /// 优惠类型：1现金券（单品现金券只能指定某门店的某个单品才可以使用，优惠金额为减免金额）, 2返利券（指定门店或门店所属品牌的所有品类，只要求消费金额满足一定条件即可使用，参与活动时去掉若干后为申请发券的金额, 3 折扣券， 4 代金券，5 兑换券, 100体验券
        /// </summary>
        public Nullable<int> couponType { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public Nullable<DateTime> createDate { get; set; }

        /// <summary>
        /// 用券核销方式：-1交易核销，0门店核销，1收银机核销, 2供应商自己核销
        /// </summary>
        public Nullable<int> exchangeSource { get; set; }

        /// <summary>
        /// 优惠券有效期
        /// </summary>
        public Nullable<DateTime> expireDate { get; set; }

        /// <summary>
        /// 优惠券有效开始时间
        /// </summary>
        public Nullable<DateTime> usableStartTime { get; set; }

        /// <summary>
        /// 购买商品代码
        /// </summary>
        public string goodsCode { get; set; }

        /// <summary>
        /// 购买商品名称
        /// </summary>
        public string goodsName { get; set; }

        /// <summary>
        /// 商品UPC码
        /// </summary>
        public string goodsUpc { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string payType { get; set; }

        /// <summary>
        /// 商品库存数量
        /// </summary>
        public Nullable<double> stockQty { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public Nullable<long> storeId { get; set; }

        /// <summary>
        /// 使用用户ID
        /// </summary>
        public Nullable<long> userId { get; set; }

        /// <summary>
        /// 优惠券使用时间
        /// </summary>
        public Nullable<DateTime> usingDate { get; set; }

        /// <summary>
        /// 导购员ID
        /// </summary>
        public Nullable<long> worker { get; set; }
    }
}
