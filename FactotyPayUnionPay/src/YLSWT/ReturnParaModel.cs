using System.Collections.Generic;

namespace Factoty_PayUnionPay.YLSWT
{
    /// <summary>
    /// 银联交易退货-请求参数
    /// </summary>
    public class ReturnParaModel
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
        /// 商户订单号
        /// </summary>
        public string MerchantOrderId { get; set; }
        /// <summary>
        /// 交易金额
        /// </summary>
        public int TransactionAmount { get; set; }
        /// <summary>
        /// 交易币种
        /// </summary>
        public string TransactionCurrencyCode { get; set; } =  "156"; //人民币，固定填写 156
        /// <summary>
        /// 原始受理系统跟踪号
        /// </summary>
        public string OriginalSystemTraceNum { get; set; }
        /// <summary>
        /// 原始检索参考号
        /// </summary>
        public string OriginalRetrievalRefNum { get; set; }
        /// <summary>
        /// 原始交易日期
        /// </summary>
        public string OriginalTransactionDate { get; set; }
        /// <summary>
        /// 二级商户信息
        /// </summary>
        public List<PayInfo> SubAccountInfo { get; set; }
    }

}
