using System.Collections.Generic;

namespace Factoty_PayUnionPay.YLSWT
{
    /// <summary>
    /// 银联升位图上传-请求参数
    /// </summary>
    public class GoodsParaModel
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
        /// 交易金额
        /// </summary>
        public int TransactionAmount { get; set; }
        /// <summary>
        /// 商户订单号
        /// </summary>
        public string MerchantOrderId { get; set; }
        /// <summary>
        /// 二级商户信息
        /// </summary>
        public List<PayInfo> SubAccountInfo { get; set; }
        /// <summary>
        /// 商品信息 value=json
        /// </summary>
        public string GoodsInfo { get; set; }
    }


}
