/*
 * Payment record kept per retail sheet; a RetailEntity holds a list of these in UnionPayList, and
 * every field except the decimal FlowId is a string.
 */
namespace CybeLix
{
    /// <summary>
    /// 银联支付表
    /// </summary>
    public class UnionPayEntity
    {
        /// <summary>
        /// FlowId is a decimal here, while other entities in this namespace use int, double or
        /// string for FlowId.
        /// </summary>
        public decimal FlowId { get; set; }

        public string sheetId { get; set; } //pos零售时单据编号

        public string outTradeNo { get; set; }  //商户订单号（给银联发）

        public string signType { get; set; }

        public string txnType { get; set; }

        /// <summary>
        /// txnAmt, promotion_amount and real_amount are all strings, so they must be parsed before
        /// any sum or comparison.
        /// </summary>
        public string txnAmt { get; set; }

        public string merNo { get; set; }

        public string posNo { get; set; }

        public string payType { get; set; }

        public string orgTxnType { get; set; }

        public string invNo { get; set; }

        public string sysTrace { get; set; }

        public string txnTime { get; set; }

        public string authNo { get; set; }

        public string rrn { get; set; }

        public string bankCode { get; set; }

        public string mid { get; set; }

        public string tid { get; set; }

        public string tradeNo { get; set; }

        public string rspStatus { get; set; }

        public string rc { get; set; }

        public string rspText { get; set; }

        public string pan { get; set; }

        public string promotion_amount { get; set; }

        public string real_amount { get; set; }

        public string memo { get; set; }

        /// <summary>
        /// orgTxnTime pairs with orgTxnType above and is likewise held as a string.
        /// </summary>
        public string orgTxnTime { get; set; }
    }
}
