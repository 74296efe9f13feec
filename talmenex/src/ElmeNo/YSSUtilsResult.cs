using System.Collections.Generic;

namespace talmenex.ElmeNo
{
    /// <summary>
    /// 第三方优惠 二维码支付 返回结果
    /// </summary>
    public class YSSPayReslutInfo
    {
        /// <summary>
        /// The error code and text sit alongside the trade fields. Every field in this class is a
        /// string, so amounts stay as text and must be parsed before any arithmetic. Per the field
        /// notes, actualTransactionAmount should equal transactionAmount minus totalDiscountAmount.
        /// For example, 100.00 minus 15.50 gives 84.50.
        /// </summary>
        public string errCode{get;set;}
        /// <summary>
        /// Error text paired with errCode. Check both before reading the trade fields below, since
        /// those describe a completed payment.
        /// </summary>
        public string errInfo{get;set;}
        /// <summary>
        /// 交易传输时间 MMDDhhmmss 10位
        /// </summary>
        public string transactionTime{get;set;}  
        /// <summary>
        /// 交易时间(带年份) yyyyMMddhhmmss 14位
        /// </summary>
        public string transactionDateWithYear { get; set; }
        /// <summary>
        /// 清算日期(带年份) yyyyMMdd 8位
        /// </summary>
        public string settlementDateWithYear { get; set; }
        /// <summary>
        /// 系统检索号（12位）
        /// </summary>
        public string retrievalRefNum{get;set;}
        /// <summary>
        /// 交易金额（元）
        /// </summary>
        public string transactionAmount{get;set;}
        /// <summary>
        /// 实际支付金额=交易金额-优惠金额
        /// </summary>
        public string actualTransactionAmount{get;set;}
        /// <summary>
        /// 对账文件中清算金额
        /// </summary>
        public string amount { get; set; }
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 第三方渗透
        /// </summary>
        public string marketingAllianceDiscountInstruction { get; set; }
        /// <summary>
        /// 第三方优惠规则
        /// </summary>
        public string thirdPartyDiscountInstruction { get; set; }
        /// <summary>
        /// 第三方商户名称
        /// </summary>
        public string thirdPartyName { get; set; }
        /// <summary>
        /// 第三方用户Id
        /// </summary>
        public string thirdPartyBuyerId { get; set; }
        /// <summary>
        /// 第三方会员账号
        /// </summary>
        public string thirdPartyBuyerUserName { get; set; }
        /// <summary>
        /// 第三方交易流水号
        /// </summary>
        public string thirdPartyOrderId { get; set; }
        /// <summary>
        /// 第三方额外的优惠信息记录
        /// </summary>
        public string thirdPartyPayInformation { get; set; }

        /// <summary>
        /// 优惠金额=平台优惠金额+商户优惠金额+第三方优惠金额(共同商品部分的优惠金额)
        /// </summary>
        public string totalDiscountAmount { get; set; }
        /// <summary>
        /// 优惠状态:不参与（0） ,参与但不符合（1）,参与且符合（2）
        /// </summary>
        public string discountStatus{get;set;}
        /// <summary>
        /// 优惠列表 
        /// </summary>
        public List<YSSPromotionList> promotionList{get;set;}
        /// <summary>
        /// 卡属性：借贷标记（1-借记卡，0-贷记卡）
        /// </summary>
        public string cardAttr { get; set; }
        /// <summary>
        /// 实际支付金额=交易金额+商户营销优惠金额   （删除）
        /// </summary>
        public string merchantAllowance { get; set; }
        /// <summary>
        /// 第三方立减返回总金额（删除）
        /// </summary>
        public string thirdPartyAllowance { get; set; }
    }
    /// <summary>
    /// 查询返回结果解析类
    /// </summary>
    public class YSSQueryReslutInfo
    {
        /// <summary>
        /// The error code of the query reply itself, which is separate from queryResCode.
        /// queryResCode gives the state of the original trade: 2 is success, 3 is failure and 5 is
        /// still processing. A clean reply can therefore still report that the original trade
        /// failed or has not finished.
        /// </summary>
        public string errCode{get;set;}
        /// <summary>
        /// Error text paired with errCode for the query reply. queryResDesc, not this field,
        /// carries the wording for the original trade's state.
        /// </summary>
        public string errInfo{get;set;}
        /// <summary>
        /// 原交易传输时间
        /// </summary>
        public string originalTransactionTime{get;set;}
        /// <summary>
        /// 原清算时间
        /// </summary>
        public string originalSettlementDate { get; set; }
        /// <summary>
        /// 查询结果代号：交易成功（2）,交易失败（3）,交易处理中（5）  
        /// </summary>
        public string queryResCode{get;set;}  
        /// <summary>
        /// 查询结果说明：交易成功，交易失败 ， 交易处理中 , 请稍候查询
        /// </summary>
        public string queryResDesc { get; set; }
        /// <summary>
        /// 原交易返回码
        /// </summary>
        public string originalPayCode { get; set; }
        /// <summary>
        /// 原交易批次号
        /// </summary>
        public string originalBatchNo{get;set;}
        /// <summary>
        /// 原系统跟踪号
        /// </summary>
        public string originalSystemTraceNum{get;set;}
        /// <summary>
        /// Retrieval reference number of the original trade being queried. It mirrors
        /// retrievalRefNum in the pay result, which is noted as 12 digits. Keep the property name
        /// exactly as written, since other code may refer to it by this spelling.
        /// </summary>
        public string origialRetrievalRefNum{get;set;}
        /// <summary>
        /// Amount of the original trade, held as text like the other amounts. Compare it with
        /// refundedAmount to see how much is left to refund. For example, 100.00 paid with 30.00
        /// already refunded leaves 70.00.
        /// </summary>
        public string originalTransactionAmount{get;set;}
        /// <summary>
        /// 退货所属的原交易订单号
        /// </summary>
        public string merchantOrderId{get;set;}
        /// <summary>
        ///原交易流水号
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 原交易已退货金额
        /// </summary>
        public string refundedAmount { get; set; }

        /// <summary>
        /// 实际支付金额=交易金额-优惠金额
        /// </summary>
        public string actualTransactionAmount{get;set;}
        /// <summary>
        /// 对账文件中清算金额
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// 第三方渗透 
        /// </summary>
        public string marketingAllianceDiscountInstruction { get; set; }

        /// <summary>
        /// 第三方优惠规则
        /// </summary>
        public string thirdPartyDiscountInstruction { get; set; }
        /// <summary>
        /// 第三方商户名称
        /// </summary>
        public string thirdPartyName { get; set; }
        /// <summary>
        /// 第三方用户Id
        /// </summary>
        public string thirdPartyBuyerId { get; set; }
        /// <summary>
        /// 第三方会员账号
        /// </summary>
        public string thirdPartyBuyerUserName { get; set; }
        /// <summary>
        /// 第三方交易流水号
        /// </summary>
        public string thirdPartyOrderId { get; set; }

        /// <summary>
        /// 第三方额外的优惠信息记录
        /// </summary>
        public string thirdPartyPayInformation { get; set; }

        /// <summary>
        /// 优惠总金额
        /// </summary>
        public string totalDiscountAmount { get; set; }
        /// <summary>
        /// 优惠状态点不参与（0）点参与但不符合（1）点参与且符合（2）
        /// </summary>
        public string discountStatus { get; set; }
        /// <summary>
        /// 优惠列表
        /// </summary>
        public List<YSSPromotionList> promotionList { get; set; }

        /// <summary>
        /// 优惠列表
        /// </summary>
        public string rawPromotionList { get; set; }
        /// <summary>
        /// 实际支付金额=交易金额+商户营销优惠金额  （删除）
        /// </summary>
        public string merchantAllowance { get; set; }

        /// <summary>
        /// 第三方立减返回总金额（删除）
        /// </summary>
        public string thirdPartyAllowance { get; set; }
        /// <summary>
        /// 第三方积分抵扣
        /// </summary>
        public string thirdPartyPointDiscountAmount { get; set; }
    }

    /// <summary>
    /// 撤销返回结果解析类
    /// </summary>
    public class YSSRecallReslutInfo
    {
        /// <summary>
        /// 报文解析异常返回码
        /// 0：成功 x:错误
        /// </summary>
        public string errCode{get;set;}
        /// <summary>
        /// 报文解析异常返回信息
        /// 0：空 x:错误
        /// </summary>
        public string errInfo{get;set;}
         /// <summary>
        /// 交易传输时间
        /// </summary>
        public string transactionTime{get;set;}

        /// <summary>
        /// 交易时间(带年份) yyyyMMddhhmmss 14位
        /// </summary>
        public string transactionDateWithYear { get; set; }
        /// <summary>
        /// 清算日期(带年份) yyyyMMdd 8位
        /// </summary>
        public string settlementDateWithYear { get; set; }

        /// <summary>
        /// 系统检索号（12位）
        /// </summary>
        public string retrievalRefNum{get;set;}

        /// <summary>
        /// 交易金额（元）
        /// </summary>
        public string transactionAmount{get;set;}

        /// <summary>
        /// 实际支付金额=交易金额-优惠金额
        /// </summary>
        public string actualTransactionAmount{get;set;}

        /// <summary>
        /// 第三方商户名称
        /// </summary>
        public string thirdPartyName { get; set; }

        /// <summary>
        /// 卡属性：借贷标记（1-借记卡，0-贷记卡）
        /// </summary>
        public string cardAttr { get; set; }
    }

    /// <summary>
    /// 优惠列表
    /// </summary>
    public class YSSPromotionList
    {
        /// <summary>
        /// 促销渠道名称
        /// </summary>
        public string channelName { get; set; }
        /// <summary>
        /// 商户优惠标识  （删除）
        /// </summary>
        public string discountId { get; set; }
        /// <summary>
        /// 优惠活动码
        /// </summary>
        public string eventNo { get; set; }
        /// <summary>
        /// 优惠活动名称
        /// </summary>
        public string eventName { get; set; }
        /// <summary>
        /// 促销优惠金额
        /// </summary>
        public string eventDiscountAmount { get; set; }
        /// <summary>
        /// 优惠范围 局部（01）全单（02）
        /// </summary>
        public string discountScope { get; set; }
        /// <summary>
        /// 优惠类型（优惠分摊的类型）商户补贴（01） 平台补贴（02）联合补贴（11）
        /// </summary>
        public string discountType { get; set; }
        /// <summary>
        /// 平台优惠金额
        /// </summary>
        public string platformDiscountAmount { get; set; }
        /// <summary>
        /// 商户优惠金额
        /// </summary>
        public string merchantDiscountAmount { get; set; }
        /// <summary>
        /// 第三方优惠金额
        /// </summary>
        public string thirdPartyDiscountAmount { get; set; }
        /// <summary>
        /// 渠道优惠金额明细
        /// </summary>
        public string thirdPartyDiscountDetail { get; set; }
        /// <summary>
        /// 商品列表
        /// </summary>
        public List<YSSGoodsList> goodsList { get; set; }
    }

    /// <summary>
    /// One goods entry under a promotion. Quantity, price and discount are kept as strings, the
    /// same as the amounts in the result classes. price and discount are set by the merchant, and
    /// goodsId is normally left unset.
    /// </summary>
    public class YSSGoodsList
    {
        /// <summary>
        ///  商户自定义商品Id（无特殊情况不上送）
        /// </summary>
        public string goodsId { get; set; }
        /// <summary>
        /// 商户自定义商品名称
        /// </summary>
        public string goodsName { get; set; }
        /// <summary>
        /// 商户自定义商品数量
        /// </summary>
        public string quantity { get; set; }
        /// <summary>
        /// 商户自定义商品价格
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// 渠道侧商品类目（可以上送商品Id）
        /// </summary>
        public string goodsCategory { get; set; }
        /// <summary>
        /// 商户自定义商品描述
        /// </summary>
        public string body { get; set; }
        /// <summary>
        /// 优惠促销金额
        /// </summary>
        public string discount { get; set; }
    }

}
