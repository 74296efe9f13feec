using System;

namespace CybeLix
{
    /// <summary>
    /// 供应商退货单主表
    /// </summary>
    public class Returning
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 单据类型
        /// <para>1001收货，1002退货，1010验货，</para>
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 机构编号
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string VoucherId { get; set; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupplierId { get; set; }

        /// <summary>
        /// 原因编号
        /// </summary>
        public string ReasonId { get; set; }

        /// <summary>
        /// 收货金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 营业方式
        /// </summary>
        public string SaleWay { get; set; }

        /// <summary>
        /// 税金
        /// </summary>
        public double TaxAmt { get; set; }

        /// <summary>
        /// 付款日期
        /// </summary>
        public string PayDate { get; set; }

        /// <summary>
        /// 导购员编号
        /// </summary>
        public string SalesMan { get; set; }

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
        /// 对账标志
        /// </summary>
        public string ReconciliationFlag { get; set; }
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
