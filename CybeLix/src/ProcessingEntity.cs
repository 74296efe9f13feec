using System;
using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// BOM单据
    /// </summary>
    public class ProcessingEntity
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 生产类型
        /// = 240生产 = 245生产退货
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 机构编号
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// BOM编号
        /// </summary>
        public string BOMId { get; set; }
        /// <summary>
        /// 经手人
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 输入日期
        /// </summary>
        public DateTime OperDate { get; set; }

        /// <summary>
        /// 审核经手人
        /// </summary>
        public string ApproveOper { get; set; }

        /// <summary>
        /// 审核日期
        /// </summary>
        public DateTime ApproveDate { get; set; }

        /// <summary>
        /// 审批标志
        /// </summary>
        public string ApproveFlag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// BOM单据明细
        /// </summary>
        public List<ProcessingEntryEntity> Details { get; set; }
    }
}
