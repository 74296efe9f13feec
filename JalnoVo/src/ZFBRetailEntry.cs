namespace JalnoVo
{
    /// <summary>
    /// This holds one Alipay payment against a sheet, with the fields copied from the parsed
    /// gateway result.
    /// </summary>
    public class ZFBRetailEntry
    {
        public string SheetId { get; set; }
        /// <summary>
        /// 支付的二维码
        /// </summary>
        public string OfflineTradeNo { get; set; }
        /// <summary>
        /// 三方订单号
        /// </summary>
        public string OnlineTradeNo { get; set; }
        /// <summary>
        /// 支付宝交易凭证号
        /// </summary>
        public string TradeNo { get; set; }
        /// <summary>
        /// 支付账号
        /// </summary>
        public string BuyerLogonID { get; set; }
        /// <summary>
        /// 支付时间
        /// </summary>
        public string PayTime { get; set; }
        /// <summary>
        /// 交易明细
        /// </summary>
        public string FundBills { get; set; }
        /// <summary>
        /// 支付类型
        /// </summary>
        public string PayType { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public double PayAmt { get; set; }
        /// <summary>
        /// 支付是否完成标识
        /// </summary>
        public string PayCompletedType { get; set; }
    }
}
