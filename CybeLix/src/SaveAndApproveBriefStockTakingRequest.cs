using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 新增并且保存简易盘点
    /// </summary>
    public class SaveAndApproveBriefStockTakingRequest
    {
        /// <summary>
        /// 简易盘点实体
        /// </summary>
        public  BriefStockTaking BriefStockTaking { get; set; }
        /// <summary>
        /// 简易盘点明细
        /// </summary>
        public  List<SheetDetail> ItemAndItemQty { get; set; }

        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsApprove { get; set; }
    }
}
