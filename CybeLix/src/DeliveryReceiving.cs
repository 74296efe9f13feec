using System;

namespace CybeLix
{
    /// <summary>
    /// 收货单主表
    /// </summary>
    public class DeliveryReceiving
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
        /// 收货金额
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
        /// 复核日期
        /// </summary>
        public string ApproveDate { get; set; }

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
    }
}
