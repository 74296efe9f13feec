using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 商品状态变更
    /// </summary>
    public class ItemStatus
    {
        /// <summary>
        /// 单据类型
        /// </summary>
        public string SheetType { get; set; }

        /// <summary>
        /// 机构代码
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 目标机构代码
        /// </summary>
        public string DestBranchId { get; set; }

        /// <summary>
        /// 商品
        /// </summary>
        public List<ItemStatusList> ItemList { get; set; } 
    }
}
