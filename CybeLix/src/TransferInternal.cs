using System;

namespace CybeLix
{ 
    /// <summary>
    /// 内部调拨入库
    /// </summary>
    public class TransferInternal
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
        /// 目标机构代码
        /// </summary>
        public string DestBranchId { get; set; }

        /// <summary>
        /// 申请金额
        /// </summary>
        public double Amount { get; set; }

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
        /// 复核人
        /// </summary>
        public string ApproveOper { get; set; }

        /// <summary>
        /// 复核日期
        /// </summary>
        public string ApproveDate { get; set; }

        /// <summary>
        /// 复核标志
        /// </summary>
        public string ApproveFlag { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 单据执行阶段
        /// </summary>
        public string StageId { get; set; }
        /// <summary>
        /// 打印标志
        /// </summary>
        public int PrintCount { get; set; }
    }
}
