using System;

namespace CybeLix
{
    /// <summary>
    /// 简易盘点单
    /// </summary>
    public class BriefStockTaking
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 单据类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 机构代码
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 经手人
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 输入日期
        /// </summary>
        public string OperDate { get; set; }

        /// <summary>
        /// 输入机构
        /// </summary>
        public string OperBranchId { get; set; }

        /// <summary>
        /// 审核日期
        /// </summary>
        public string ApproveDate { get; set; }

        /// <summary>
        /// 审核人
        /// </summary>
        public string ApproveOper { get; set; }

        /// <summary>
        /// 审核标志
        /// </summary>
        public string ApproveFlag { get; set; }

        /// <summary>
        /// 单据执行阶段
        /// </summary>
        public string StageId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
    }
}
