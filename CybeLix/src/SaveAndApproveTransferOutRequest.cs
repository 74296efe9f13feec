using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 新增并且审核内部调拨申请单请求实体类
    /// </summary>
    public class SaveAndApproveTransferOutRequest
    {
        /// <summary>
        /// 内部调拨申请单实体
        /// </summary>
        public TransferOut TransferOut { get; set; }

        /// <summary>
        /// 内部调拨申请单明细
        /// </summary>
        public List<SheetDetail> SheetDetailList { get; set; }

        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsApprove { get; set; }
    }
}
