using System;

namespace JalnoVo
{
    /// <summary>
    /// 非营业收支流水：收银员登记的一笔非营业收入或支出（表 NonBusinessFlow，上传后 TransFlag 置 1）。
    /// </summary>
    public class NonBusinessFlow
    {
        /// <summary>
        /// 收支项目编号（字典 NonBusinessItem 的 OptionId）。
        /// </summary>
        public String BusinessItemId { get; set; }

        /// <summary>
        /// 收支项目名称（只用于打印和日志，表里不存）。
        /// </summary>
        public String BusinessItemName { get; set; }

        /// <summary>
        /// 金额，总是正数。
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 1：收入，-1：支出。
        /// </summary>
        public int IOFlag { get; set; }

        /// <summary>
        /// 备注。
        /// </summary>
        public String Memo { get; set; }

        /// <summary>
        /// 机构。
        /// </summary>
        public String BranchId { get; set; }

        /// <summary>
        /// 操作员。
        /// </summary>
        public String OperId { get; set; }

        /// <summary>
        /// 操作时间。
        /// </summary>
        public String OperDate { get; set; }

        /// <summary>
        /// 班次时间。
        /// </summary>
        public String DutyTime { get; set; }
    }
}
