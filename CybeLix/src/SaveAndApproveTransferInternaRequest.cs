using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 新增并且审核内部调拨入库请求实体类
    /// </summary>
    public class SaveAndApproveTransferInternaRequest
    {
        /// <summary>
        /// 内部调拨入库实体
        /// </summary>
        public TransferInternal TransferInternal { get; set; }

        /// <summary>
        /// 内部调拨入库明细
        /// </summary>
        public List<SheetDetail> SheetDetailList { get; set; }

        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsApprove { get; set; }
    }
}
