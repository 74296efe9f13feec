namespace JalnoVo
{
    /// <summary>
    /// One payment line of a top-up. Lines are ordered by Sequence within the SheetId.
    /// </summary>
    public class VipRechargeEntry
    {
        /// <summary>
        /// 自动编号
        /// </summary>
        public double FlowId { get; set; }
        /// <summary>
        /// 单号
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
        /// 卡号
        /// </summary>
        public string CardId { get; set; }
        /// <summary>
        /// 币种
        /// </summary>
        public string CoinId { get; set; }
        /// <summary>
        /// 汇率
        /// </summary>
        public double ExchangeRate { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public double PayAmt { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 销售方式
        /// </summary>
        public string SellWay { get; set; }
    }
}
