using System;
using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 定金
    /// </summary>
    public class DepositEntity
    {
        /// <summary>
        /// 定金编号
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 零售单的唯一性串
        /// </summary>
        public string UniquenessStr { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 机构编号
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        public string VipId { get; set; }
        /// <summary>
        /// 定金金额
        /// </summary>
        public double Amount { get; set; }
        /// <summary>
        /// 经手人
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 经手时间（录入时间）
        /// </summary>
        public string Operdate { get; set; }
        /// <summary>
        /// 原始单号
        /// </summary>
        public string VoucherId { get; set; }

        /// <summary>
        /// 传输标志
        /// </summary>
        public string TransFlag { get; set; }
        /// <summary>
        /// 定金项目表
        /// </summary>
        public List<DepositDialEntity> DepositEntryList { get; set; }
    }
}
