using System.Collections.Generic;
namespace CybeLix
{
    /// <summary>
    /// 新增并且审核盘点单请求实体类
    /// </summary>
    public class SaveAndApproveStockTakingRequest
    {
        /// <summary>
        /// 盘点实体
        /// </summary>
        public StockTaking StockTaking { get; set; }
        /// <summary>
        /// 盘点明细
        /// </summary>
        public List<SheetDetail> ItemAndItemQty { get; set; }

        /// <summary>
        /// 是否审核
        /// </summary>
        public bool IsApprove { get; set; }
    }
}
