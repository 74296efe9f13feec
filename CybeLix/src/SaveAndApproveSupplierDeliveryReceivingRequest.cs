using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 新增并且审核供应商收货请求实体类
    /// </summary>
    public class SaveAndApproveSupplierDeliveryReceivingRequest
    {
        /// <summary>
        /// 供应商收货实体
        /// </summary>
        public ReceivingNote ReceivingNote { get; set; }

        /// <summary>
        /// 供应商收货明细
        /// </summary>
        public List<SheetDetail> SheetDetailList { get; set; }

        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsApprove { get; set; }
    }
}
