namespace JalnoVo
{
    /// <summary>
    /// Bank card and mobile payment request and reply in one model. All values, including amounts
    /// and times, are strings.
    /// </summary>
    public class UnionPayModel
    {
        #region 同步映射属性名称
        /// <summary>
        /// 交易单号
        /// </summary>
        public string sheetId { get; set; }

        /// <summary>
        /// 新交易流水号
        /// </summary>
        public string outTradeNo { get; set; }

        /// <summary>
        /// 签名方式
        /// </summary>
        public string signType { get; set; }

        /// <summary>
        /// 原交易流水号
        /// </summary>
        public string orgOutTradeNo { get; set; }

        /// <summary>
        /// 交易类型
        /// </summary>
        public string txnType { get; set; }

        /// <summary>
        /// 交易金额
        /// </summary>
        public string txnAmt { get; set; }

        /// <summary>
        /// 商户号
        /// </summary>
        public string merNo { get; set; }

        /// <summary>
        /// 收银机号
        /// </summary>
        public string posNo { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string tsn { get; set; }

        /// <summary>
        /// 收银员ID
        /// </summary>
        public string tellerNo { get; set; }

        /// <summary>
        /// 凭证号
        /// </summary>
        public string voucher { get; set; }

        /// <summary>
        /// 交易方式
        /// </summary>
        public string payType { get; set; }

        /// <summary>
        /// POS交易流水
        /// </summary>
        public string invNo { get; set; }

        /// <summary>
        /// POS批次号
        /// </summary>
        public string batchNo { get; set; }

        /// <summary>
        /// 系统跟踪号
        /// </summary>
        public string sysTrace { get; set; }

        /// <summary>
        /// POS授权码
        /// </summary>
        public string authNo { get; set; }

        /// <summary>
        /// 交易时间
        /// </summary>
        public string txnTime { get; set; }

        /// <summary>
        /// 原交易时间
        /// </summary>
        public string orgTxnTime { get; set; }

        /// <summary>
        /// 检索参考号
        /// </summary>
        public string rrn { get; set; }
        /// <summary>
        /// 付款码
        /// </summary>
        public string scnCode { get; set; }

        /// <summary>
        /// 银行ID 标识终端的魔方应用类型
        /// </summary>
        public string bankCode { get; set; }

        /// <summary>
        /// 平台商户号
        /// </summary>
        public string mid { get; set; }

        /// <summary>
        /// 终端ID
        /// </summary>
        public string tid { get; set; }

        /// <summary>
        /// 支付平台交易号
        /// </summary>
        public string tradeNo { get; set; }

        /// <summary>
        /// 应答状态
        /// </summary>
        public string rspStatus { get; set; }

        /// <summary>
        /// 应答码
        /// </summary>
        public string rc { get; set; }

        /// <summary>
        /// 应答码描述
        /// </summary>
        public string rspText { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string pan { get; set; }

        /// <summary>
        /// 促销金额
        /// </summary>
        public string promotion_amount { get; set; }

        /// <summary>
        /// 真实扣款金额
        /// </summary>
        public string real_amount { get; set; }
        /// <summary>
        /// Free text note kept with the transaction.
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 原交易类型
        /// </summary>
        public string orgTxnType { get; set; }
        #endregion

    }

    /// <summary>
    /// Links a receipt line to an external trade number. PayAmt is a string here, while RetailPay
    /// uses a double.
    /// </summary>
    public class UnionPayRetailEntry
    {
        /// <summary>
        /// 明细序号
        /// </summary>
        public double Flowid { get; set; }
        /// <summary>
        /// 销售单号
        /// </summary>
        public string SheetId { get; set; }
        /// <summary>
        /// 出口交易单流水号
        /// </summary>
        public string OutTradeNo { get; set; }
        /// <summary>
        /// 明细金额
        /// </summary>
        public string PayAmt { get; set; }

        /// <summary>
        /// 各支付的调用场景
        /// </summary>
        public string BusinessId { get; set; }

        /// <summary>
        /// 三方处理ID
        /// </summary>
        public string ThirdPartyId { get; set; }
    }
}
