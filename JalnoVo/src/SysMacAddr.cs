using System;

namespace JalnoVo
{
    /// <summary>
    /// Machine address approval record. Both dates are nullable, so an unapproved row may have no
    /// approve date.
    /// </summary>
    public class SysMacAddr
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 审核日期
        /// </summary>
        public DateTime? ApproveDate { get; set; }
        /// <summary>
        /// 审核标志
        /// </summary>
        public string ApproveFlag { get; set; }
        /// <summary>
        /// 审核人
        /// </summary>
        public string ApproveOper { get; set; }
        /// <summary>
        /// 功能
        /// </summary>
        public string Func { get; set; }
        /// <summary>
        /// Mac地址
        /// </summary>
        public string MacAddr { get; set; }
        /// <summary>
        /// 操作部门
        /// </summary>
        public string OperBranchId { get; set; }
        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime? OperDate { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string OperId { get; set; }
    }
}
