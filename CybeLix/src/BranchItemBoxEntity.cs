using System;

namespace CybeLix
{
    /// <summary>
    /// 参见BRANCH_ITEM_BOX（品牌商品特殊装箱）。
    /// 主要用于POS拣货出库单同步(批量拣货中特殊装箱设置)
    /// </summary>
    public class BranchItemBoxEntity
    {
        #region 变量

        /// <summary>
        /// 排序ID
        /// </summary>
        public int FlowId { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 箱型排序编码
        /// </summary>
        public int BoxFlowId { get; set; }

        /// <summary>
        /// 变更标记A新增，U修改，D删除
        /// </summary>
        public string Func { get; set; }

        /// <summary>
        /// 追踪信息
        /// </summary>
        public string TracingFlowId { get; set; }

        #endregion
    }
}
