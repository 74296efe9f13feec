using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 新增并且审核收货请求实体类
    /// </summary>
    public class SaveAndApproveDeliveryReceivingRequest
    {
        /// <summary>
        /// 收货实体
        /// </summary>
        public DeliveryReceiving DeliveryReceiving { get; set; }

        /// <summary>
        /// 收货明细
        /// </summary>
        public List<SheetDetail> SheetDetailList { get; set; }
        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsApprove { get; set; }
    }
}
