namespace FenveLix
{
    /// <summary>
    /// Payload for a pre-return of points on an order; nullable ints are omitted when unset.
    /// </summary>
    public class Request_OrderPreReturnIntegral_ReqData
    {
        /// <summary>
        /// 营业员ID
        /// </summary>
        public string clerkId { get; set; }
        /// <summary>
        /// 二级平台订单ID
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// 返还金额
        /// </summary>
        public int? returnMoney { get; set; }
        /// <summary>
        /// 返还方式
        /// </summary>
        public int? returnType { get; set; }
        /// <summary>
        /// 门店管理员ID
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public string userId { get; set; }
    }
}
