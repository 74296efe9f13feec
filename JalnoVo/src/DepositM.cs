using System;
using System.Collections.Generic;

namespace JalnoVo
{
    /// <summary>
    /// Deposit or deposit refund header; DepositEntryList rows link back to it through
    /// DepositUniquenessStr.
    /// </summary>
    public class DepositBM
    {
        /// <summary>
        /// 单据编号生成编号 桌台号+"_"+机构+"_"+订货时间yyMMddHHmmxx+xx
        /// </summary>
        public string UniquenessStr { get; set; }
        /// <summary>
        /// 单据类型  0、定金 1、退定金 
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 机构编号 
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 会员ID 
        /// </summary>
        public string VipId { get; set; }
        /// <summary>
        /// 总金额 
        /// </summary>
        public double Amount { get; set; }
        /// <summary>
        /// 操作人编号 
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 操作时间yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string Operdate { get; set; }
        /// <summary>
        /// 单据号
        /// </summary>
        public string VoucherId { get; set; }
        /// <summary>
        /// 传输标志 0、未上传 1、已上传
        /// </summary>
        public string TransFlag { get; set; }
        /// <summary>
        /// 预定单list
        /// </summary>
        public List<DepositEntryBM> DepositEntryList { get; set; } 
    }

    /// <summary>
    /// One item line of a deposit. SubAmt is stored separately from ActualQty multiplied by
    /// ActualPrice.
    /// </summary>
    public class DepositEntryBM
    {
        /// <summary>
        /// 商品流水编号
        /// </summary>
        public string FlowId { get; set; }
        /// <summary>
        /// 单据编号
        /// </summary>
        public string DepositUniquenessStr { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 实收数量
        /// </summary>
        public double ActualQty { get; set; }
        /// <summary>
        /// 实收价格
        /// </summary>
        public double ActualPrice { get; set; }
        /// <summary>
        /// 付款金额
        /// </summary>
        public double SubAmt { get; set; }
    }
}
