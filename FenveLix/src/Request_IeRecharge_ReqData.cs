namespace FenveLix
{
    using System;

    /// <summary>
    ///腾讯核销 会员充标场请求参数
    /// </summary>
    public class Request_IeRecharge_ReqData
    {

        /// <summary>
        /// 充值的金额
        /// </summary>
        public Nullable<int> money
        {
            // Top-up amount; null leaves it out of the request.
            get;
            set;
        }

        /// <summary>
        /// 订单ID
        /// </summary>
        public string orderId
        {
            get;
            set;
        }

        /// <summary>
        /// 会员微信openId
        /// </summary>
        public string userId
        {
            get;
            set;
        }
    }
}
