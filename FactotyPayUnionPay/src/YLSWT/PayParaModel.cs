using System.Collections.Generic;

namespace Factoty_PayUnionPay.YLSWT
{
    /// <summary>
    /// 银联交易-请求参数
    /// </summary>
    public class PayParaModel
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
        /// 交易币种
        /// </summary>
        public string TransactionCurrencyCode { get; set; } = "156";//人民币，固定填写 156
        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayMode { get; set; } = "CODE_SCAN";//扫码，固定填写 CODE_SCAN
        /// <summary>
        /// 商户订单号
        /// </summary>
        public string MerchantOrderId { get; set; }
        /// <summary>
        /// 二级商户信息
        /// 说明：列表第1个元素为外层交易额与二级交易额的差异部分（适用于支持补充子商户入账场景）
        /// </summary>
        public List<PayInfo> SubAccountInfo { get; set; }
        /// <summary>
        /// 添加商品信息的检索参考号
        /// </summary>
        public string RetrievalRefNumOfAddGoodsInfo { get; set; }
        /// <summary>
        /// pos端条件码
        /// </summary>
        public string PosCondCode { get; set; } = "";
        /// <summary>
        /// 被扫码内容
        /// </summary>
        public string PayCode { get; set; } 
        /// <summary>
        /// 优惠信息
        /// </summary>
        public string PromotionDetail { get; set; } = "";
        /// <summary>
        /// 优惠金额
        /// </summary>
        public string DiscountAmt { get; set; } = "";
        /// <summary>
        /// 订单实收金额
        /// </summary>
        public string RecvAmt { get; set; } = "";
        /// <summary>
        /// 支付串号
        /// </summary>
        public string TransSsn { get; set; } = "";
    }

}
