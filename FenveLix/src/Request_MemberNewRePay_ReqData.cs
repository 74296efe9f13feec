namespace FenveLix
{
    using System;

    /// <summary>
    /// 卡劵重新支付
    /// </summary>
    public class Request_MemberNewRePay_ReqData
    {

        /// <summary>
        /// 微生活卡号
        /// </summary>
        public string entityCardNo
        {
            // Card used for the re-payment.
            get;
            set;
        }

        /// <summary>
        /// 第三方订单ID（二平台订单ID）
        /// </summary>
        public string erpOrderId
        {
            get;
            set;
        }

        /// <summary>
        /// 第三方二级平台券ID（二平台订单ID）
        /// </summary>
        public string erpTicketId
        {
            get;
            set;
        }

        /// <summary>
        /// 第三方二级平台支付流水ID（二平台订单ID）
        /// </summary>
        public string erpTradeId
        {
            get;
            set;
        }

        /// <summary>
        /// 是否使用积金抵现 0 false 1true
        /// </summary>
        public Nullable<int> isUseintegrationMoney
        {
            get;
            set;
        }

        /// <summary>
        /// 支付金额
        /// </summary>
        public Nullable<int> money
        {
            get;
            set;
        }

        /// <summary>
        /// 门店会员卡ID（微生活卡号）
        /// </summary>
        public Nullable<int> shopCardId
        {
            get;
            set;
        }

        /// <summary>
        /// 未知忽略（请传空 或ALIPAY微信支付）
        /// </summary>
        public string type
        {
            get;
            set;
        }

        /// <summary>
        /// 会员ID
        /// </summary>
        public string userId
        {
            get;
            set;
        }

        /// <summary>
        /// 营业员账号
        /// </summary>
        public string clerkCode
        {
            get;
            set;
        }

        /// <summary>
        /// 二级平台版本
        /// </summary>
        public string erpVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Not documented; nullable so it is omitted when unset.
        /// </summary>
        public Nullable<int> isPartial
        {
            get;
            set;
        }

        /// <summary>
        /// 使用会员哪个资产支付     1 余额 2积分   3电子金 0-卡户全部
        /// </summary>
        public Nullable<int> memberPayMethod
        {
            // 1 balance, 2 points, 3 electronic money, 0 all account assets.
            get;
            set;
        }

        /// <summary>
        /// 订单支付金额 用于核销根据微生活返回的支付方式计算
        /// </summary>
        public Nullable<int> orderPayMoney
        {
            get;
            set;
        }

        /// <summary>
        /// 会员卡支付密码
        /// </summary>
        public string password
        {
            get;
            set;
        }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string storeCode
        {
            get;
            set;
        }

        /// <summary>
        /// 是否使用新接口统一核销  1 false(默认) 0true
        /// </summary>
        public int? newVersion
        {
            // Inverted flag: 0 selects the new unified interface, 1 the old one (default).
            get;
            set;
        }

        /// <summary>
        /// (付款分摊)是否参与先付款后折扣模式 0不参与、1参与
        /// </summary>
        public int? paySplit
        {
            // 0 not taking part, 1 taking part in pay-then-discount splitting.
            get;
            set;
        }

        /// <summary>
        /// (付款分摊)微赠送金额(单位:分)
        /// </summary>
        public int? payGiveMoney
        {
            get;
            set;
        }
    }
}
