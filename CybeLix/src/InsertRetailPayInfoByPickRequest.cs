
namespace CybeLix
{
    /// <summary>
    /// 自提订单支付记录插入
    /// </summary>
    public class InsertRetailPayInfoByPickRequest
    {
        /// <summary>
        /// Receipt carrying the pickup order's payments; ReceiveBranchId names the branch that took
        /// the order.
        /// </summary>
        public RetailEntity Entity { get; set; }

        /// <summary>
        /// 接单机构
        /// </summary>
        public string ReceiveBranchId { get; set; }
        /// <summary>
        /// 是否发送订单取消微信推送消息
        /// </summary>
        public bool IsSendMsg { get; set; }
        /// <summary>
        /// 发送消息
        /// </summary>
        public string SendMsg { get; set; }
        /// <summary>
        /// 是否云收银
        /// </summary>
        public bool IsYS { get; set; }
    }
}
