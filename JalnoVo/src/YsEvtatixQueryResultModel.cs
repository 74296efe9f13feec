using System;

namespace JalnoVo
{
    /// <summary>
    /// Query result in which amounts are in fen held as doubles; for example, 1250 means 12.50
    /// yuan.
    /// </summary>
    [Serializable]
    public class YsEvtatixQueryResultModel
    {
        /// <summary>
        /// 实付金额 (单位：分)
        /// </summary>
        public double amount { get; set; }
        /// <summary>
        /// 确认码
        /// </summary>
        public string confirmCode { get; set; }
        /// <summary>
        /// 优惠信息(单位：分)
        /// </summary>
        public double couponAmount { get; set; }
        /// <summary>
        /// 优惠凭证号
        /// </summary>
        public string couponMemo { get; set; }
        /// <summary>
        /// 系统订单号
        /// </summary>
        public string orderNo { get; set; }
        /// <summary>
        /// 支付类型
        /// </summary>
        public int payType { get; set; }
        /// <summary>
        /// 支付名称
        /// </summary>
        public string payTypeName { get; set; }
        /// <summary>
        /// 买家信息
        /// </summary>
        public string payer { get; set; }
        /// <summary>
        /// 打印小票内容
        /// </summary>
        public string printContent { get; set; }
        /// <summary>
        /// 打印小票标题
        /// </summary>
        public string printTitle { get; set; }
        /// <summary>
        /// 门店抵扣金额 (单位：分)
        /// </summary>
        public double shopCouponAmount { get; set; }
        /// <summary>
        /// 门店抵扣凭证号
        /// </summary>
        public string shopCouponMemo { get; set; }
        /// <summary>
        /// 第三方流水号
        /// </summary>
        public string thirdNo { get; set; }
        /// <summary>
        /// 支付时间,时间戳，单位：秒
        /// </summary>
        public string tradeDate { get; set; }
        /// <summary>
        /// 交易平台流水号
        /// </summary>
        public string tradeNo { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public int payMethod { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string payMethodName { get; set; }
    }
}
