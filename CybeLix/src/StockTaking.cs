using System;

namespace CybeLix
{
    /**
     * 盘点主表
     */
    public class StockTaking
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
        /// 批号
        /// </summary>
        public string BatchId { get; set; }

        /// <summary>
        /// 机构编号
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 是否已经报表标志
        /// </summary>
        public string ReptFlag { get; set; }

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
        /// 复核日期
        /// </summary>
        public string ApproveDate { get; set; }

        /// <summary>
        /// 复核人
        /// </summary>
        public string ApproveOper { get; set; }

        /// <summary>
        /// 复核标志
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

        /// <summary>
        /// 前一单据号
        /// </summary>
        public string PreTackingId { get; set; }

        /// <summary>
        /// 锁定时间
        /// </summary>
        public string LockTime { get; set; }
        /// <summary>
        /// 重复盘点
        /// </summary>
        public string RepeatTacking { get; set; }
    }
}
