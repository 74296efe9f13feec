namespace CybeLix
{
    /// <summary>
    /// 零售消费券兑换明细
    /// </summary>
    public class ConvenienceServicesEntryEntity
    {
        /// <summary>
        /// 列关联主表
        /// 流水号
        /// </summary>
        public double FlowId { get; set; }
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetId { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayWay { get; set; }

        /// <summary>
        /// 礼品卡卡号
        /// </summary>
        public string CardId { get; set; }
        /// <summary>
        /// 礼品卡余额
        /// </summary>
        public double CardBalance { get; set; }

        /// <summary>
        /// 币值编号
        /// </summary>
        public string CoinId { get; set; }
        /// <summary>
        /// 兑换比率
        /// </summary>
        public double ExchangeRate { get; set; }
        /// <summary>
        /// 实际金额
        /// </summary>
        public double PayAmt { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 更新标志
        /// </summary>
        public string TransFlag { get; set; }
        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string PayWayName { get; set; }
    }
}
