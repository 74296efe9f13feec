using System.Xml.Serialization;

namespace JalnoVo
{
    /// <summary>
    /// 微信接口返回参数
    /// </summary>
    [XmlRoot(ElementName = "ResultEntity")]
    public class WXInterfaceReturnInfo
    {
        /// <summary>
        /// 成功/失败
        /// </summary>
        public bool resultBool { get; set; }

        /// <summary>
        /// 错误码 0：成功
        /// </summary>
        public string errorCode { get; set; }

        /// <summary>
        /// 错误提示
        /// </summary>
        public string resultError { get; set; }

        /// <summary>
        /// 返回值
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 线上订单当前状态（如 "9" 已完成）
        /// </summary>
        public string OnlineStatus { get; set; }
    }
}
