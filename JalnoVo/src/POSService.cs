using System;
using System.Collections.Generic;

namespace JalnoVo
{
    /// <summary>
    /// 便利顺序单
    /// </summary>
    public class ConvenienceServices
    {
        /// <summary>
        /// Sheet number of the service order; each Details entry refers to it through SheetId.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 便利服务类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 机构
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ServiceId { get; set; }
        /// <summary>
        /// 实收单价
        /// </summary>
        public double ActualPrice { get; set; }
        /// <summary>
        /// 实收数量
        /// </summary>
        public double ActualQty { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public double Amount { get; set; }
        /// <summary>
        /// 操作人ID
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 操作机构
        /// </summary>
        public string OperBranchId { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperDate { get; set; }
        /// <summary>
        /// 销售方式
        /// </summary>
        public string SellWay { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        ///　传输标志
        /// </summary>
        public string TransFlag { get; set; }
        /// <summary>
        /// 值班时间短
        /// </summary>
        public string DutyTime { get; set; }
        /// <summary>
        /// 机器编码
        /// </summary>
        public string PosId { get; set; }
        /// <summary>
        /// Payment lines for this order. Their PayAmt values, after ExchangeRate, should cover
        /// Amount.
        /// </summary>
        public List<ConvenienceServicesEntry> Details { get; set; }

    }
    /// <summary>
    /// 便利服务单据
    /// </summary>
    public class ConvenienceServicesEntry
    {
        /// <summary>
        /// 流水
        /// </summary>
        public double FlowId { get; set; }
        /// <summary>
        /// 单据号
        /// </summary>
	   public string SheetId { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// 收款方式
        /// </summary>
        public string PayWay { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardId { get; set; }
        /// <summary>
        /// 币种编号
        /// </summary>
        public string CoinId { get; set; }
        /// <summary>
        /// 汇率
        /// </summary>
        public double ExchangeRate { get; set; }
        /// <summary>
        /// 收款金额
        /// </summary>
	   public double PayAmt { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 传输标志
        /// </summary>
        public string TransFlag { get; set; }
    }
}
