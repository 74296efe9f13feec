namespace FenveLix
{
    using System;

    /// <summary>
    /// 会员权益消费
    /// </summary>
    public class Request_MemberPay_ReqData
    {

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string entityCardNo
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
        public int money
        {
            // Non-nullable payment amount, 0 when unset.
            get;
            set;
        }

        /// <summary>
        /// 订单号
        /// </summary>
        public string orderId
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
        /// 消费积金用多少
        /// </summary>
        public Nullable<int> isPartial
        {
            get;
            set;
        }

        /// <summary>
        /// 会员支付方式 0全部 1余额 2积分3电子金
        /// </summary>
        public Nullable<int> memberPayMethod
        {
            // 0 all, 1 balance, 2 points, 3 electronic money.
            get;
            set;
        }

        /// <summary>
        /// 订单总金额 用于积金抵现
        /// </summary>
        public Nullable<int> orderPayMoney
        {
            get;
            set;
        }

        /// <summary>
        /// 支付密码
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
    }
}
