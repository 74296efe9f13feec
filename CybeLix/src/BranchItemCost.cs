using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 商品详细表
    /// </summary>
   public class BranchItemCost
    {
       /// <summary>
       /// 机构代码
       /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// List
        /// </summary>
        public List<SheetDetail> List { get; set; }
    }

}
