using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 新增并且审核供应商退货请求实体类
    /// </summary>
    public class SaveAndApproveSupplierDeliveryReturningRequest
    {
        /// <summary>
        /// 供应商退货实体
        /// </summary>
        public Returning Returning { get; set; }

        /// <summary>
        /// 供应商退货明细
        /// </summary>
        public List<SheetDetail> SheetDetailList { get; set; }

        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsApprove { get; set; }
    }
}
