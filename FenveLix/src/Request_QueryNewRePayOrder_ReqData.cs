namespace FenveLix
{
    /// <summary>
    ///重新支付订单-根据订单ID查询重新支付订单状态
    /// </summary>
    public class Request_QueryNewRePayOrder_ReqData
    {

        /// <summary>
        /// 第三方订单ID（二平台订单ID）
        /// </summary>
        public string erpOrderId
        {
            // Both ids are carried; either may identify the order being re-paid.
            get;
            set;
        }

        /// <summary>
        /// 第三方订单ID（二平台订单ID）
        /// </summary>
        public string orderId
        {
            get;
            set;
        }
    }
}
