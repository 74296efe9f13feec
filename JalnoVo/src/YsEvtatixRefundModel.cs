using System;

namespace JalnoVo
{
    /// <summary>
    /// Refund request in which amount is an int count of fen.
    /// </summary>
    [Serializable]
    public class YsEvtatixRefundModel
    {
        /// <summary>
        /// 退款金额 int类型 单位：分
        /// </summary>
        public int amount { get; set; }
        /// <summary>
        /// 原支付订单号
        /// </summary>
        public string orderNo { get; set; }
        /// <summary>
        /// 退款密码 目前没有验证 随意传
        /// </summary>
        public string refundPwd { get; set; }
        /// <summary>
        /// 第三方退款单号  可以不传
        /// </summary>
        public string thirdRefundNo { get; set; }
        /// <summary>
        /// 第三方支付单号  可以不传
        /// </summary>
        public string thirdOrderNO { get; set; }
        /// <summary>
        /// 退款备注
        /// </summary>
        public string refundMomo { get; set; }
    }

    /// <summary>
    /// Carries only the third-party refund number.
    /// </summary>
    [Serializable]
    public class YsEvtatixRefundModel1
    {
        /// <summary>
        /// 第三方退款单号  可以不传
        /// </summary>
        public string thirdRefundNo { get; set; }
    }

    /// <summary>
    /// Refund lookup made of the original order number and the third-party refund number.
    /// </summary>
    [Serializable]
    public class YsEvtatixRefund
    {
        /// <summary>
        /// 原支付订单号
        /// </summary>
        public string orderNo { get; set; }
        /// <summary>
        /// 第三方退款单号  可以不传
        /// </summary>
        public string thirdRefundNo { get; set; }
    }
}
