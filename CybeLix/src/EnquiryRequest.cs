using System;


namespace CybeLix
{
    /// <summary>
    /// 订货单
    /// </summary>
    public class EnquiryRequest
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 单据类型
        /// -2000订货，2001加盟改单，2002加盟追单
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 申请机构或者配送目的地代码
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 配送基准机构
        /// </summary>
        public string DCBranchId { get; set; }

        /// <summary>
        /// 有效日期
        /// </summary>
        public string ValidityDate { get; set; }

        /// <summary>
        /// 业务员
        /// </summary>
        public string SalesMan { get; set; }

        /// <summary>
        /// 申请金额
        /// </summary>
        public double Amount { get; set; }

        /// <summary>
        /// 订货金额
        /// </summary>
        public double OrderAmount { get; set; }

        /// <summary>
        /// 验收状态
        /// </summary>
        public string ReceiveStatus { get; set; }
        /// <summary>
        /// 经手人
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 操作日期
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
        /// 生效标志
        /// </summary>
        public string EffectFlag { get; set; }

        /// <summary>
        /// 取消经手人
        /// </summary>
        public string CancelOper { get; set; }

        /// <summary>
        /// 模板ID
        /// </summary>
        public string TemplateId { get; set; }

        /// <summary>
        /// 取消日期
        /// </summary>
        public string CancelDate { get; set; }

        /// <summary>
        /// 取消原因
        /// </summary>
        public string CancelReason { get; set; }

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
