using System;

namespace JalnoVo
{
    /// <summary>
    /// Result of the last payment. Every field, amounts included, arrives as a string, so callers
    /// must parse the values themselves.
    /// </summary>
    [Serializable]
    public class EvtatixLastPayResult
    {
        /// <summary>
        /// 实付金额 NO
        /// </summary>
        public string amount { get; set; }
        /// <summary>
        /// 确认码(收银员是否验证的凭证) NO
        /// </summary>
        public string confirm_code { get; set; }
        /// <summary>
        /// 优惠信息NOT
        /// </summary>
        public string coupon_amount { get; set; }
        /// <summary>
        /// 优惠凭证号 NO
        /// </summary>
        public string coupon_memo { get; set; }
        /// <summary>
        /// 系统订单号 NO
        /// </summary>
        public string order_no { get; set; }
        /// <summary>
        /// 支付名称 NO
        /// </summary>
        public string pay_name { get; set; }
        /// <summary>
        /// 支付完成的时间 yyyyMMddHHmmss NO
        /// </summary>
        public string pay_time { get; set; }
        /// <summary>
        /// 二维码信息
        /// </summary>
        public string qrcode { get; set; }
        /// <summary>
        /// 门店优惠
        /// </summary>
        public string shop_coupon_amount { get; set; }
        /// <summary>
        /// 门店优惠凭证号
        /// </summary>
        public string shop_coupon_memo { get; set; }
        /// <summary>
        /// 原消费总额
        /// </summary>
        public string total_amount { get; set; }
        /// <summary>
        /// 买家信息
        /// </summary>
        public string payer { get; set; }
        /// <summary>
        /// 场景名称
        /// </summary>
        public string scene_name { get; set; }
    }
}
