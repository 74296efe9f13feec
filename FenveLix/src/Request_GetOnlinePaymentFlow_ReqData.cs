using System.Collections.Generic;

namespace FenveLix
{
    /// <summary>
    /// Date range for daily settlement flows, days formatted like 2016-09-09, over one or more
    /// stores.
    /// </summary>
    public class Request_GetOnlinePaymentFlow_ReqData
    {
        /// <summary>
        /// 日结时间-开始 （格式：2016-09-09）
        /// </summary>
        public string beginDay { get; set; }
        /// <summary>
        /// 日结时间-结束
        /// </summary>
        public string endDay { get; set; }
        /// <summary>
        /// 门店ID列表
        /// </summary>
        public List<string> offlineStoreIds { get; set; }
    }
}
