using System;

namespace JalnoVo
{
    /// <summary>
    /// Service-side payment parameters. payAmount is an int count of fen, so 12.50 yuan is sent as
    /// 1250.
    /// </summary>
    [Serializable]
    public class YsEvtatixPayServParamModel
    {
        /// <summary>
        /// 操作员
        /// </summary>
        public string clerkName { get; set; }
        /// <summary>
        /// 商品详情(JSON)
        /// </summary>
        public string goodDetail { get; set; }
        /// <summary>
        /// 商品标记(JSON)
        /// 支持: 微信支付 支付宝支付 银联二维码(暂不支持扫码退货,该退款交易将为已关闭交易，如果需要支持此功能请走验证退款接口)
        /// </summary>
        public string goodsTag { get; set; }
        /// <summary>
        /// 花呗分期数 （Int类型：3，6，12）
        /// </summary>
        public int hbfqNum { get; set; }
        /// <summary>
        /// 花呗分期卖家承担手续费比例
        /// </summary>
        public int hbfqSellerPercent { get; set; }
        /// <summary>
        /// 不可打折金额(单位：元 保留两位小数)
        /// </summary>
        public int noDiscountAmount { get; set; }
        /// <summary>
        /// 支付类型(1消费，8预授权,9退款)
        /// </summary>
        public int payChannelType { get; set; }
        /// <summary>
        /// 商品详情(保存下来,传到主屏)
        /// </summary>
        public string paySubject { get; set; }
        /// <summary>
        /// 支付金额(单位分)
        /// </summary>
        public int payAmount { get; set; }
        /// <summary>
        /// 订单类型 （TDMPAY_REFUND = 9;APICHANNEL_QRCODE = 601;APICHANNEL_BARCODE = 602）
        /// </summary>
        public int orderType { get; set; }
        /// <summary>
        /// 第三方订单号 可以不传
        /// </summary>
        public string thirdOrderNo { get; set; }

        /// <summary>
        /// Has no doc comment and may be left null.
        /// </summary>
        public string shopMemberId { get; set; }
    }
}
