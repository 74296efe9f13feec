namespace FenveLix
{
    /// <summary>
    /// 请求及小票图片到服务商
    /// </summary>
    public class Request_UploadTicket_ReqData
    {
        /// <summary>
        /// 小票图片
        /// </summary>
        public string image { get; set; }
        /// <summary>
        /// 图片类型
        /// </summary>
        public string imageType { get; set; }
        /// <summary>
        /// 门店管理员ID
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public string storeId { get; set; }
        /// <summary>
        /// 第三方订单唯一编号 
        /// </summary>
        public string thirdOrderId { get; set; }
    }
}
