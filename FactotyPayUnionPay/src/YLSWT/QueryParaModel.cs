namespace Factoty_PayUnionPay.YLSWT
{
    /// <summary>
    /// 银联交易查询-请求参数
    /// </summary>
    public class QueryParaModel
    {
        /// <summary>
        /// 银联商户号
        /// </summary>
        public string MerchantCode { get; set; }
        /// <summary>
        /// 终端号
        /// </summary>
        public string TerminalCode { get; set; }
        /// <summary>
        /// 受理系统流水
        /// </summary>
        public string SystemTraceNum { get; set; }
        /// <summary>
        /// 原始受理系统跟踪号
        /// </summary>
        public string OriginalSystemTraceNum { get; set; }
        /// <summary>
        /// 商户订单号
        /// </summary>
        public string MerchantOrderId { get; set; }
    }

}
