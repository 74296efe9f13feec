
namespace CybeLix
{
    /// <summary>
    /// 更新外送状态
    /// </summary>
    public class UpdateOnDeliveryStatusRequest
    {
        /// <summary>
        /// 零售实体
        /// </summary>
        public RetailEntity Retail { get; set; }

        /// <summary>
        /// 支付宝标志
        /// </summary>
        public string PayFlag { get; set; }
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
