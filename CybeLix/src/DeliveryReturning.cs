using System;

namespace CybeLix
{
    /// <summary>
    /// 配送退货主表
    /// </summary>
    public class DeliveryReturning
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
        /// 收发类型
        /// </summary>
        public string IOFlag { get; set; }

        /// <summary>
        /// 机构ID
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 配送中心ID
        /// </summary>
        public string DCBranchId { get; set; }

        /// <summary>
        /// 原单号
        /// </summary>
        public string VoucherId { get; set; }
        /// <summary>
        /// Return reason code, set as on the supplier return sheet.
        /// </summary>
        public string ReasonId { get; set; }

        /// <summary>
        /// 退货金额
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
        /// 复核经手人
        /// </summary>
        public string ApproveOper { get; set; }
        /// <summary>
        /// Approval date as a string, set together with ApproveOper and ApproveFlag.
        /// </summary>
        public string ApproveDate { get; set; }
        /// <summary>
        /// 复核标志
        /// </summary>
        public string ApproveFlag { get; set; }

        /// <summary>
        /// 送货状态
        /// </summary>
        public string DeliveryState { get; set; }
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
