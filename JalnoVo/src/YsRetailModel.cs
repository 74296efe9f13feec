/*
 * Data-only classes carry member, coupon, order, payment and return messages between the POS and
 * outside services; no type here holds a method, so every rule lives in whoever fills or reads
 * them. Master records link to detail lists through plain properties, such as
 * EVTATIXRetail.orderItems, YsVipOrder.goodsDetails and payLists, and
 * YsVipPaymentResult.erpRePayResponseVoList. The nested types in ZFBInterFaceReturnInfo carry
 * XmlRoot and XmlElement attributes, so XmlSerializer maps XML replies onto them by exact,
 * case-sensitive element names. Auto-properties have no initializers, so lists, strings and nested
 * objects start null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace JalnoVo
{
    #region <小al系列>
    /// <summary>
    /// 小al系列
    /// </summary>
    public class EVTATIXRetail
    {
        /// <summary>
        /// Most names copy lower-camel wire keys, but Total, Sheet_status, TransFlag and
        /// OfflineMemo are cased differently, so a case-sensitive name match binds them only to
        /// keys spelled that exact way.
        /// </summary>
        public double actPlatformFee { get; set; }
        public double actShopFee { get; set; }
        public string caution { get; set; }
        public string createDate { get; set; }
        public string distance { get; set; }
        public string hasInvoiced { get; set; }
        /// <summary>
        /// id is long, so values above int's 2,147,483,647 fit, while serialNumber and status stay
        /// int.
        /// </summary>
        public long id { get; set; }
        public string invoiceTitle { get; set; }
        public int isThirdShipping { get; set; }
        /// <summary>
        /// Null until assigned, because the property has no initializer.
        /// </summary>
        public List<EVTATIXRetailEntry> orderItems { get; set; }
        public double originalPrice { get; set; }
        public double packingFee { get; set; }
        public int packingNum { get; set; }
        public int payType { get; set; }
        public double platformServiceFee { get; set; }
        public string recipientAddress { get; set; }
        public string recipientName { get; set; }
        public string recipientPhone { get; set; }
        public int serialNumber { get; set; }
        public double shippingFee { get; set; }
        public double shopReceiptAmount { get; set; }
        public string specifiedDeliveryTime { get; set; }
        public int status { get; set; }
        public string taxerId { get; set; }
        public string thirdDaySeq { get; set; }
        public string thirdOrderId { get; set; }
        public double Total { get; set; }
        public string wmCode { get; set; }
        public string Sheet_status { get; set; }
        public string TransFlag { get; set; }
        public string wmName { get; set; }
        //订单类型 ：0：普通订单（有餐盒费），1：送礼订单（无餐盒费），3：一口价
        public string type { get; set; }
        //离线备注
        public string OfflineMemo { get; set; }
        //退款单（外卖平台历史订单查询带回）
        public EVTATIXRefund orderRefundVo { get; set; }
    }

    /// <summary>
    /// One line of EVTATIXRetail.orderItems; Id is a string while cartId, boxNum and quantity are
    /// int, so a fractional quantity cannot be stored here.
    /// </summary>
    public class EVTATIXRetailEntry
    {
        public string Id { get; set; }
        public string appFoodCode { get; set; }
        public int boxNum { get; set; }
        public double boxPrice { get; set; }
        public int cartId { get; set; }
        public string foodName { get; set; }
        public string foodProperty { get; set; }
        public double price { get; set; }
        public int quantity { get; set; }
        public string unit { get; set; }
        public string spec { get; set; }
    }
    #endregion
    #region <兑换券>
    /// <summary>
    /// 兑换券
    /// </summary>
    [Serializable]
    public class EvtatixTgqReault
    {
        /// <summary>
        /// Amounts in this class are decimal while most classes in this file use double; decimal
        /// holds base-ten values such as 0.1 exactly, and converting to double rounds to the
        /// nearest binary value.
        /// </summary>
        public string cBill_C { get; set; }
        public string couponCode { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so an unset value reads as default(DateTime) and never as null.
        /// </summary>
        public DateTime dbusiness { get; set; }
        public string couponDesc { get; set; }
        public decimal couponPrice { get; set; }
        public decimal couponDiscountPrice { get; set; }
        public decimal disamount { get; set; }
        public string couponState { get; set; }
        public string couponName { get; set; }
        /// <summary>
        /// Text form of the expiry; expireDate1 below is its DateTime twin, and nothing in this
        /// class keeps the two in step, just as with buyingDate and usingDate and their twins.
        /// </summary>
        public string expireDate { get; set; }

        /// <summary>
        /// 失效日期
        /// </summary>
        public DateTime expireDate1 { get; set; }
        public string buyingDate { get; set; }
        /// <summary>
        /// 购卡日期
        /// </summary>
        public DateTime buyingDate1 { get; set; }
        public string usingDate { get; set; }
        /// <summary>
        /// 使用日期
        /// </summary>
        public DateTime usingDate1 { get; set; }
        public string couponType { get; set; }
        public string operid { get; set; }
        public string other2 { get; set; }
        /// <summary>
        /// couponNum is int and stockQty double here, while YsEvtatixTicketReault stores stockQty
        /// and userId as strings, so moving a coupon between the two needs parsing.
        /// </summary>
        public int couponNum { get; set; }
        public string couponAllCode { get; set; }
        public string cardNumber { get; set; }
        public string exchangeSource { get; set; }
        public string storeId { get; set; }
        public string worker { get; set; }
        public string goodsName { get; set; }
        public string goodsUpc { get; set; }
        public double stockQty { get; set; }
        public int userId { get; set; }
    }
    #endregion
    #region <元心会员卡接口>
    /// <summary>
    ///元心接口
    /// </summary>
    [Serializable]
    public class YsVipInit
    {
        /// <summary>
        /// 窗口句柄
        /// </summary>
        public int HWND { get; set; }
        /// <summary>
        /// 调用方式(0:窗体,1:?)
        /// </summary>
        public int CallPos { get; set; }
        /// <summary>
        /// 会员卡读取回调函数ID
        /// </summary>
        public int MSGId_ReadCard { get; set; }
        /// <summary>
        /// 会员卡制作回调函数ID
        /// </summary>
        public int MSGId_MakeCard { get; set; }
        /// <summary>
        /// 打印机小票回调函数ID
        /// </summary>
        public int MSGId_Print { get; set; }
        /// <summary>
        /// 16位卡号前缀
        /// </summary>
        public string prefix { get; set; }
        /// <summary>
        /// 16位卡号后缀
        /// </summary>
        public string suffix { get; set; }
        /// <summary>
        /// 是否按照长度删除
        /// </summary>
        public int IsByLengthDelete { get; set; }
    }
    /// <summary>
    /// Reply to a card read: code reports the outcome and data holds the card fields as a
    /// YsVipReadDetail, which is null unless set.
    /// </summary>
    [Serializable]
    public class YsVipReadMaster
    {
        /// <summary>
        /// 0成功,-1失败
        /// </summary>
        public int code { get; set; }
        /// <summary>
        /// 对二维码内容的解密
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 窗口句柄
        /// </summary>
        public int HWND { get; set; }
        /// <summary>
        /// 消息数据体内容
        /// </summary>
        public YsVipReadDetail data { get; set; }
    }
    /// <summary>
    /// Body of YsVipReadMaster.data; EntityCard is text and CtrlPoint an int whose values are not
    /// defined in this file.
    /// </summary>
    [Serializable]
    public class YsVipReadDetail
    {
        /// <summary>
        /// 会员卡得解密数据
        /// </summary>
        public string EntityCard { get; set; }
        /// <summary>
        /// 会员卡控制
        /// </summary>
        public int CtrlPoint { get; set; }
    }
    /// <summary>
    /// Has the same three members as YsVipMake, but there is no inheritance or conversion between
    /// the two, so moving a value means copying each field.
    /// </summary>
    [Serializable]
    public class YsVipMakeResult
    {
        /// <summary>
        /// 会员卡类型(0:微信，1：支付宝，2：实体卡)
        /// </summary>
        public int cardType { get; set; }
        /// <summary>
        /// 实体卡号
        /// </summary>
        public string entityCardNumber { get; set; }
        /// <summary>
        /// 制作会员卡的实体卡标识
        /// </summary>
        public string cardErpCode { get; set; }
    }
    /// <summary>
    /// Request twin of YsVipMakeResult; cardType takes the same int codes its summary lists.
    /// </summary>
    [Serializable]
    public class YsVipMake
    {
        /// <summary>
        /// 会员卡类型(0:微信，1：支付宝，2：实体卡)
        /// </summary>
        public int cardType { get; set; }
        /// <summary>
        /// 实体卡号
        /// </summary>
        public string entityCardNumber { get; set; }
        /// <summary>
        /// 制作会员卡的实体卡标识
        /// </summary>
        public string cardErpCode { get; set; }
    }
    /// <summary>
    /// printData carries the print content as an ordered list of key/value rows rather than as a
    /// dictionary.
    /// </summary>
    [Serializable]
    public class PrintInfo
    {
        /// <summary>
        /// 打印份数
        /// </summary>
        public int printCount { get; set; }
        /// <summary>
        /// A List keeps row order and allows the same key twice, so readers see rows in the order
        /// they were added, duplicates included.
        /// </summary>
        public List<PrintInfoDetail> printData { get; set; }
    }
    /// <summary>
    /// Both key and value are strings, so numbers and amounts must be formatted as text before they
    /// are added.
    /// </summary>
    [Serializable]
    public class PrintInfoDetail
    {
        public string key { get; set; }
        public string value { get; set; }
    }
    /// <summary>
    /// Not marked [Serializable], unlike its neighbours; the int? fields stay null when a value is
    /// absent, which keeps "not given" apart from 0, while plusMemberFlag is a plain bool and
    /// defaults to false.
    /// </summary>
    public class YsVipInfo
    {
        /// <summary>
        /// 会员折扣
        /// </summary>
        public int? discount { get; set; }
        /// <summary>
        /// 会员等级Id
        /// </summary>
        public int? id { get; set; }
        /// <summary>
        /// 是否可以积分
        /// </summary>
        public int? isGiveScore { get; set; }
        /// <summary>
        /// 会员等级姓名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 划价规则(优惠类型(0:优惠折扣,1:特定价))
        /// </summary>
        public int? preferentialType { get; set; }
        /// <summary>
        /// 是否plus会员
        /// </summary>
        public bool plusMemberFlag { get; set; }        /// <summary>
        /// 会员卡号
        /// </summary>
        public string cardNo { get; set; }
        /// <summary>
        /// expireTime is kept as text, not as a DateTime, so a date comparison needs parsing first.
        /// </summary>
        public string expireTime { get; set; }
        public double currentIntegral { get; set; }
        public string tel { get; set; }
        /// <summary>
        /// 累计消费、储值余额、赠送电子零钱（分）
        /// </summary>
        public double consumBalance { get; set; }
        /// <summary>
        /// The summary above consumBalance lists three balances, so it covers this field and the
        /// next one as well, and the unit it names applies to them.
        /// </summary>
        public double rechargeBalance { get; set; }
        public double giveElectronRechargeBalance { get; set; }
        /// <summary>
        /// ERP会员类别编码
        /// </summary>
        public string erpCode { get; set; }
        /// <summary>
        /// 是否设置密码（"1"为已设置）
        /// </summary>
        public string isPwd { get; set; }
        /// <summary>
        /// userId is a string here but an int in EvtatixTgqReault.
        /// </summary>
        public string userId { get; set; }
    }
    /// <summary>
    /// Every field is a string, status included, so states are compared as text.
    /// </summary>
    [Serializable]
    public class YsVipEntityCards
    {
        /// <summary>
        /// 卡号
        /// </summary>
        public string entityCardNo { get; set; }
        public string erpSecEntityCardNo { get; set; }
        /// <summary>
        /// 会员状态
        /// </summary>
        public string status { get; set; }
    }
    /// <summary>
    /// 开通plus，发起push请求
    /// </summary>
    [Serializable]
    public class YsVipPay
    {
        /// <summary>
        /// The flag fields below are strings, so "1" and "0" are text values and an unset flag is
        /// null, not false.
        /// </summary>
        public int HWND { get; set; }
        /// <summary>
        /// 订单总金额（订单应收）
        /// </summary>
        public double PayAmount { get; set; }
        /// <summary>
        /// 是否快速结算 public enum IsQuickPayment { 是 = "1", 否 = "0" }
        /// </summary>
        public string IsQuickPayment { get; set; }
        /// <summary>
        ///储蓄卡密码  public enum isPwd { 存在 = "1", 不存在 = "0" }
        /// </summary>
        public string isPwd { get; set; }
        /// <summary>
        /// 实体卡号
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// 是否人脸识别 public enum IsPayWithFace { 是 = "1", 否 = "0" }
        /// </summary>
        public string IsPayWithFace { get; set; }
        /// <summary>
        /// The four money fields after this one are independent doubles; no member derives
        /// orderTotalMoney from orderPayMoney, couponMoney or disCountMoney.
        /// </summary>
        public string userId { get; set; }
        //订单的原始金额
        public double orderPayMoney { get; set; }
        //订单的应收订单
        public double orderTotalMoney { get; set; }
        //优惠券抵扣金额
        public double couponMoney { get; set; }
        //折扣抵扣金额
        public double disCountMoney { get; set; }
    }
    /// <summary>
    /// 退货页面结果
    /// </summary>
    [Serializable]
    public class YsVipReturn
    {
        /// <summary>
        /// 当前订单ID
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 退款金额
        /// </summary>
        public double returnMoney { get; set; }
        /// <summary>
        /// erp原订单号(该值为按金额退款订单时赋值,该值 赋初值为null,按优惠券退款该值不赋值即 为null)
        /// </summary>
        public string thirdOrderId { get; set; }
    }
    /// <summary>
    /// Balances here are double, while YsVipPaymentPayResponseVoResult carries fields of the same
    /// names as int.
    /// </summary>
    [Serializable]
    public class YsVipPayResult
    {
        /// <summary>
        /// *存量积分余额 (如果使用了积分支付)
        /// </summary>
        public double currentintegrationB { get; set; }
        /// <summary>
        /// 增量现金余额
        /// </summary>
        public double currentMoney { get; set; }
        /// <summary>
        /// 优惠券抵扣(若使用优惠券现金,此值为负值)
        /// </summary>
        public double edMoney { get; set; }
        /// <summary>
        /// 微信、支付宝、实体卡
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// 赠送余额
        /// </summary>
        public double giveMoney { get; set; }
        /// <summary>
        /// 存量积分--YS
        /// </summary>
        public double integrationMoney { get; set; }
        /// <summary>
        /// 当前订单ID
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 应付款--YS支付的应支付的订单金额
        /// </summary>
        public double payMoney { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public double rechargeMoney { get; set; }
        /// <summary>
        /// waitPayMoney is a double here; useIntegration and CardType below are strings, while
        /// YsVipPaymentPayResponseVoResult holds useIntegration as a double and YsVipMakeResult
        /// holds cardType as an int.
        /// </summary>
        public double waitPayMoney { get; set; }
        public string userId { get; set; }
        //使用积分支付
        public string useIntegration { get; set; }
        //卡类型  0:微信卡  1 :支付宝卡 2:实体卡
        public string CardType { get; set; }
    }
    //退货返回POS结果
    [Serializable]
    public class YsVipReturnResult
    {
        /// <summary>
        /// 增量账户剩余余额
        /// </summary>
        public double currentMoney { get; set; }
        /// <summary>
        /// 优惠券退款金额
        /// </summary>
        public double edMoney { get; set; }
        /// <summary>
        /// 当前退赠送金额
        /// </summary>
        public double giveMoney { get; set; }
        /// <summary>
        /// 存量积分余额
        /// </summary>
        public double integralMoney { get; set; }
        /// <summary>
        /// 当前订单的原应退积分+现金
        /// </summary>
        public double money { get; set; }
        /// <summary>
        /// 当前订单号
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 付款时间
        /// </summary>
        public string payTime { get; set; }
        /// <summary>
        /// 实际退积分+现金
        /// </summary>
        public double returnMoney { get; set; }
        /// <summary>
        /// 存量积分余额
        /// </summary>
        public string returnIntegral { get; set; }
        /// <summary>
        /// 实体卡
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// returnIntegral is a string beside the double integralMoney, and CardType below is a
        /// string too, so numeric use of either needs parsing.
        /// </summary>
        public string userId { get; set; }
        //卡类型  0:微信卡  1 :支付宝卡 2:实体卡
        public string CardType { get; set; }
    }
    /// <summary>
    /// 小额找零请求
    /// </summary>
    [Serializable]
    public class YsVipSmallChange
    {
        /// <summary>
        /// 金额
        /// </summary>
        public double money { get; set; }
        /// <summary>
        /// 当前订单ID
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// money is a double and userId a string, while the reply type YsVipSmallChangeResult
        /// returns two of its three balances as strings.
        /// </summary>
        public string userId { get; set; }
    }
    //小额找零返回POS结果
    [Serializable]
    public class YsVipSmallChangeResult
    {
        /// <summary>
        /// 电子充值余额
        /// </summary>
        public double electronRrechargeBalance { get; set; }
        /// <summary>
        /// 赠送余额
        /// </summary>
        public string giveRechargeBalance { get; set; }
        /// <summary>
        /// 增量可用余额
        /// </summary>
        public string rechargeBalance { get; set; }
    }
    /// <summary>
    /// 积分兑换商品
    /// </summary>
    [Serializable]
    public class YsIntegralExChangeResult
    {
        /// <summary>
        /// integral is a double while each goodsintegral in goodsItems is a string, so totalling
        /// item points needs parsing; ids is one string rather than a list.
        /// </summary>
        public int HWND { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string cardNumber { get; set; }
        /// <summary>
        /// 每次消费积分
        /// </summary>
        public double integral { get; set; }

        /// <summary>
        /// 积分兑换活动ID
        /// </summary>
        public string ids { get; set; }
        /// <summary>
        /// Null until assigned, because the property has no initializer.
        /// </summary>
        public List<YsIntegralExChangeDetails> goodsItems { get; set; }
    }
    /// <summary>
    /// productCode, goodsbarcode and goodsintegral are all strings, including the points value.
    /// </summary>
    [Serializable]
    public class YsIntegralExChangeDetails
    {
        /// <summary>
        /// 大码
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// upc
        /// </summary>
        public string goodsbarcode { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public string goodsintegral { get; set; }
    }
    /// <summary>
    /// 返回积分兑换商品结果
    /// </summary>
    [Serializable]
    public class YsIntegralExChangeInfo
    {
        /// <summary>
        /// 窗体句柄
        /// </summary>
        public int HWND { get; set; }
        /// <summary>
        /// 是否兑换成功(1:成功,0:不成功)
        /// </summary>
        public int IsSucc { get; set; }
        /// <summary>
        /// 不成功原因(1001:积分不足不能兑换，2为兑换商品已过失效期，3为当前时间未在兑换活动时间范围内，4为积分兑换已不存在，5为兑换商品在此门店已不存在，6为兑换活动部分商品已不存，7为积分兑换商品类型不存在，8为兑换商品所属类型在门店已不存在，9为兑换商品没有不在此门店兑换)
        /// </summary>
        public string FailedReason { get; set; }
    }
    /// <summary>
    /// Uses hWnd in lower camel case while other classes use HWND, so a case-sensitive name match
    /// binds each to a differently spelled key.
    /// </summary>
    [Serializable]
    public class YsItemTicket
    {
        /// <summary>
        /// 窗口句柄
        /// </summary>
        public int hWnd { get; set; }
        /// <summary>
        /// 回调句柄
        /// </summary>
        public int hMsgWnd { get; set; }
        /// <summary>
        /// 回调ID的消息ID
        /// </summary>
        public int MsgId { get; set; }
    }
    #endregion
    #region <元心支付接口>
    /// <summary>
    /// erpOrderId appears both here and on each entry of erpRePayResponseVoList, so the two copies
    /// can be compared.
    /// </summary>
    [Serializable]
    public class YsVipPaymentResult
    {
        /// <summary>
        /// ERP订单号
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// 余额支付响应信息
        /// </summary>
        public List<YsVipPaymentPayResponseVoResult> erpRePayResponseVoList { get; set; }
    }
    /// <summary>
    /// Most amounts here are int while YsVipPayResult uses double for currentMoney, edMoney,
    /// giveMoney, integrationMoney, payMoney, rechargeMoney and waitPayMoney; an explicit cast from
    /// double to int drops the fraction, so 12.5 becomes 12.
    /// </summary>
    [Serializable]
    public class YsVipPaymentPayResponseVoResult
    {
        /// <summary>
        /// 实际消费金额
        /// </summary>
        public int actualBalance { get; set; }
        /// <summary>
        /// 存量积分余额
        /// </summary>
        public double currentIntegrationB { get; set; }
        /// <summary>
        /// 增量余额余额
        /// </summary>
        public int currentMoney { get; set; }
        /// <summary>
        /// 优惠券抵扣
        /// </summary>
        public int edMoney { get; set; }
        /// <summary>
        /// entityCardNo and memberCardNo are separate strings; nothing here links one to the other.
        /// </summary>
        public string entityCardNo { get; set; }
        /// <summary>
        /// Repeats the erpOrderId of the enclosing YsVipPaymentResult.
        /// </summary>
        public string erpOrderId { get; set; }
        /// <summary>
        /// ERP支付ID
        /// </summary>
        public string erpTradeId { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public int giveElectronRechargeBalance { get; set; }
        /// <summary>
        /// 赠送余额
        /// </summary>
        public int giveMoney { get; set; }
        /// <summary>
        /// 赠送余额
        /// </summary>
        public int giveRechargeBalance { get; set; }
        /// <summary>
        /// 存量余额
        /// </summary>
        public int integrationMoney { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string memberCardNo { get; set; }
        /// <summary>
        /// 实际消费的金额
        /// </summary>
        public int payMoney { get; set; }
        /// <summary>
        /// 平台订单号
        /// </summary>
        public string platOrderId { get; set; }
        /// <summary>
        /// 增量充值金额
        /// </summary>
        public int rechargeMoney { get; set; }
        /// <summary>
        /// 使用积分数额,用于下一次分期付款时减少应付款
        /// </summary>
        public double useIntegration { get; set; }
        /// <summary>
        /// userId is a string, as in YsVipPayResult.
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// 分期付款后剩余订单应付款
        /// </summary>
        public int waitPayMoney { get; set; }
    }
    /// <summary>
    /// Request whose goodsItem lines carry the same six fields as YsCashTicketResultItemDetail,
    /// without its two coupon fields.
    /// </summary>
    [Serializable]
    public class YsCashTicket
    {
        public string userId { get; set; }
        public int hWnd { get; set; }
        public List<YsCashTicketItemDetail> goodsItem { get; set; }
    }
    /// <summary>
    /// quantity is a double, so fractional quantities such as 0.35 fit, and isSpecProduct is an int
    /// flag rather than a bool.
    /// </summary>
    [Serializable]
    public class YsCashTicketItemDetail
    {
        public int lineNumber { get; set; }
        public double salePrice { get; set; }
        public double quantity { get; set; }
        public string upc { get; set; }
        public string productCode { get; set; }
        public int isSpecProduct { get; set; }
    }
    /// <summary>
    /// Not marked [Serializable]; status is a string, goodsDetails echoes the request lines with
    /// coupon fields added, and coupon holds YsTicketCashCoupon entries.
    /// </summary>
    public class YsCashTicketResult
    {
        public string status { get; set; }
        public List<YsCashTicketResultItemDetail> goodsDetails { get; set; }
        public List<YsTicketCashCoupon> coupon { get; set; }
    }
    /// <summary>
    /// lineNumber, upc and productCode match the request detail's fields, the values available to
    /// pair a result line with the line that was sent.
    /// </summary>
    [Serializable]
    public class YsCashTicketResultItemDetail
    {
        public int lineNumber { get; set; }
        public double salePrice { get; set; }
        public double quantity { get; set; }
        public string upc { get; set; }
        public string productCode { get; set; }
        public int isSpecProduct { get; set; }
        /// <summary>
        /// couponDeductionMoney and couponId are the only members this adds to the request detail.
        /// </summary>
        public double couponDeductionMoney { get; set; }
        public string couponId { get; set; }
    }
    /// <summary>
    /// couponId, couponType and lessCustomer are strings while discount is a double.
    /// </summary>
    [Serializable]
    public class YsTicketCashCoupon
    {
        /// <summary>
        /// 优惠券ID
        /// </summary>
        public string couponId { get; set; }
        /// <summary>
        /// 优惠券类型
        /// </summary>
        public string couponType { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public double discount { get; set; }
        public string lessCustomer { get; set; }
    }
    /// <summary>
    /// coupon wraps each id in YsTicketCashUseNos, so it serializes as a list of objects with a
    /// couponId, not as a list of plain strings.
    /// </summary>
    [Serializable]
    public class YsTicketCashUse
    {
        /// <summary>
        /// 第三方订单ID
        /// </summary>
        public string thirdOrderId { get; set; }
        public string userId { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 优惠券ID列表
        /// </summary>
        public List<YsTicketCashUseNos> coupon { get; set; }
    }
    /// <summary>
    /// A one-field wrapper around a coupon id string.
    /// </summary>
    [Serializable]
    public class YsTicketCashUseNos
    {
        /// <summary>
        /// 优惠券ID
        /// </summary>
        public string couponId { get; set; }
    }
    /// <summary>
    /// couponIds is a single string while coupon lists elsewhere are typed lists; memberInfo is one
    /// nested object and the two lists hold goods and payments.
    /// </summary>
    [Serializable]
    public class YsVipOrder
    {
        /// <summary>
        /// Deduction amounts are separate doubles; no member derives money or payMoney from them.
        /// </summary>
        public double couponDeductionMoney { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string createTime { get; set; }
        public double discountDeductionMoney { get; set; }
        public double integration { get; set; }
        public double integrationMoney { get; set; }
        /// <summary>
        /// 是否计算积分:1可以计算积分,0不可以计算积分
        /// </summary>
        public int isCalcIntegration { get; set; }
        /// <summary>
        /// 实际交易金额
        /// </summary>
        public double money { get; set; }
        /// <summary>
        /// 会员收银支付总额
        /// </summary>
        public double payMoney { get; set; }
        public double redDeductionMoney { get; set; }
        public string memberId { get; set; }
        public string thirdOrderId { get; set; }
        public string couponIds { get; set; }
        public List<YsVipOrderGoodsDetail> goodsDetails { get; set; }
        public List<YsVipOrderPay> payLists { get; set; }
        public YsVipOrderMember memberInfo { get; set; }
    }
    /// <summary>
    /// One goods line of YsVipOrder.goodsDetails; isSpecProduct and isCalScore are int flags, the
    /// latter's values given in its summary.
    /// </summary>
    [Serializable]
    public class YsVipOrderGoodsDetail
    {
        public string brandCode { get; set; }
        public double couponDeductionMoney { get; set; }
        public double discount { get; set; }
        public int isSpecProduct { get; set; }
        public double specDeductionMoney { get; set; }
        public string goodsId { get; set; }
        public string goodsCode { get; set; }
        public string goodsName { get; set; }
        public double integration { get; set; }
        public double payMoney { get; set; }
        public double price { get; set; }
        public double quantity { get; set; }
        public double salePrice { get; set; }
        public string upc { get; set; }
        public string goodTypeId { get; set; }
        /// <summary>
        /// 是否计算积分(0:不计算,1:计算)
        /// </summary>
        public int isCalScore { get; set; }
    }
    /// <summary>
    /// One payment of YsVipOrder.payLists; payType is an int while erpPayTypeCode holds a text
    /// code.
    /// </summary>
    [Serializable]
    public class YsVipOrderPay
    {
        public int payType { get; set; }
        public double payMoney { get; set; }
        public string erpPayTypeCode { get; set; }
        public string orderId { get; set; }
        public string thirdOrderId { get; set; }
    }
    /// <summary>
    /// birth and gradeId are both strings, so a birth date is not parsed here.
    /// </summary>
    [Serializable]
    public class YsVipOrderMember
    {
        /// <summary>
        /// 出生日期
        /// </summary>
        public string birth { get; set; }
        /// <summary>
        /// 会员等级
        /// </summary>
        public string gradeId { get; set; }
    }
    /// <summary>
    /// Carries only integration, as a double.
    /// </summary>
    [Serializable]
    public class YsVipOrderIntegralResult
    {
        public double integration { get; set; }
    }
    /// <summary>
    /// 退货查询接口返回
    /// </summary>
    [Serializable]
    public class YSOrderReturn
    {
        /// <summary>
        /// orderId is a string and goodsDetails lists the returned lines, null until assigned.
        /// </summary>
        public string orderId { get; set; }
        public List<YSOrderReturnEntry> goodsDetails { get; set; }
    }
    /// <summary>
    /// 退货查询接口返回表体
    /// </summary>
    [Serializable]
    public class YSOrderReturnEntry
    {
        /// <summary>
        /// 金额
        /// </summary>
        public double payMoney { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public double number { get; set; }
        /// <summary>
        /// upc
        /// </summary>
        public string upc { get; set; }
    }
    /// <summary>
    /// 返回结果
    /// </summary>
    [Serializable]
    public class YSOrderReturnResult
    {
        /// <summary>
        /// returnIntegration is the single member, a double.
        /// </summary>
        public double returnIntegration { get; set; }
    }
    #endregion

    #region <券对象定义>
    /// <summary>
    /// exprireDate below is spelled differently from expireDate, so the two bind to different keys
    /// and both can be set at once.
    /// </summary>
    [Serializable]
    public class YsEvtatixTicketReault
    {
        /// <summary>
        /// This mirrors EvtatixTgqReault, except that stockQty and userId are strings here and only
        /// buyingDate has a parsed DateTime twin.
        /// </summary>
        public string cBill_C { get; set; }
        public string couponCode { get; set; }
        public DateTime dbusiness { get; set; }
        public string couponDesc { get; set; }
        public decimal couponPrice { get; set; }
        public decimal couponDiscountPrice { get; set; }
        public decimal disamount { get; set; }
        public string couponState { get; set; }
        public string couponName { get; set; }
        public string expireDate { get; set; }
        public string buyingDate { get; set; }
        public DateTime buyingDate1 { get; set; }
        public string usingDate { get; set; }
        public string couponType { get; set; }
        public string operid { get; set; }
        public string other2 { get; set; }
        public int couponNum { get; set; }
        public string couponAllCode { get; set; }
        public string cardNumber { get; set; }
        public string exchangeSource { get; set; }
        public string storeId { get; set; }
        public string worker { get; set; }
        public string goodsName { get; set; }
        public string goodsUpc { get; set; }
        public string stockQty { get; set; }
        public string userId { get; set; }
        /// <summary>
        /// 券有效期
        /// </summary>
        public string exprireDate { get; set; }
        /// <summary>
        /// 券可使用商品的大码
        /// </summary>
        public string productCode { get; set; }
    }
    #endregion

    #region <支付宝接口返回对象定义>
    /// <summary>
    /// A holder for nested reply types with no members of its own; callers name them as
    /// ZFBInterFaceReturnInfo.returnPay and so on.
    /// </summary>
    public class ZFBInterFaceReturnInfo
    {
        #region <直连支付接口>
        /// <summary>
        /// XmlRoot("Result") makes XmlSerializer expect a root element named Result; several
        /// classes share that name, so the root element alone does not tell which type to use.
        /// </summary>
        [XmlRoot("Result")]
        public class returnPay
        {
            /// <summary>
            /// Each property maps to a child element of the same name, matched case-sensitively; a
            /// missing element leaves its string null.
            /// </summary>
            public string Code { get; set; }

            /// <summary>
            /// Code and ResultCode are separate strings, each bound to its own element.
            /// </summary>
            public string ResultCode { get; set; }

            public string Message { get; set; }

            public string BuyerLogonID { get; set; }

            public string OnlineTradeNo { get; set; }

            public string TradeNo { get; set; }

            public string PayTime { get; set; }

            public string FundBills { get; set; }

        }
        #endregion
        #region <direct_query接口>
        /// <summary>
        /// 交易查询类
        /// </summary>
        [XmlRoot("Result")]
        public class returnQuery
        {
        
            /// <summary>
            /// Carries the same eight properties as returnPay under the same root name.
            /// </summary>
            public string Code { get; set; }

            public string ResultCode { get; set; }

            public string Message { get; set; }

            public string BuyerLogonID { get; set; }

            public string OnlineTradeNo { get; set; }

            public string TradeNo { get; set; }

            public string PayTime { get; set; }

            public string FundBills { get; set; }
        }
        #endregion
        #region 
        [XmlRoot("Result")]
        public class returnCancel
        {
        
            /// <summary>
            /// Keeps only Code, ResultCode and Message; any other elements in the reply are not
            /// bound.
            /// </summary>
            public string Code { get; set; }

            public string ResultCode { get; set; }

            public string Message { get; set; }
        }
        #endregion
        #region 
        [XmlRoot("Result")]
        public class returnRefund
        {
        
            /// <summary>
            /// Adds BuyerLogonID and FundBills to the three common fields.
            /// </summary>
            public string Code { get; set; }

            public string ResultCode { get; set; }

            public string Message { get; set; }

            public string BuyerLogonID { get; set; }

            /// <summary>
            /// 交易明细
            /// </summary>
            public string FundBills { get; set; }
        }
        #endregion
        #region 
        [XmlRoot("Result")]
        public class returnCustActive
        {
            /// <summary>
            /// Adds CustName, BranchName, FinancialType and SellerNo to the three common fields,
            /// each as a string.
            /// </summary>
            public string Code { get; set; }

            public string ResultCode { get; set; }

            public string Message { get; set; }

            public string CustName { get; set; }

            public string BranchName { get; set; }

            public string FinancialType { get; set; }

            public string SellerNo { get; set; }
        }
        #endregion
        #region 
        [XmlRoot("Result")]
        public class returnCustStatus
        {
            /// <summary>
            /// Only the three common fields.
            /// </summary>
            public string Code { get; set; }

            public string ResultCode { get; set; }

            public string Message { get; set; }
        }
        #endregion
        #region 返回接口内容
        [XmlRoot("Result")]
        public class returnPreCreate
        {
            /// <summary>
            /// Adds QRCode and OnlineTradeNo to the three common fields.
            /// </summary>
            public string Code { get; set; }

            public string ResultCode { get; set; }
        
            public string Message { get; set; }
        
            public string QRCode { get; set; }
        
            public string OnlineTradeNo { get; set; }
        }
        #endregion
        #region ***************************net接口***********************
        #region 
        /// <summary>
        /// 网关接口返回消息体
        /// </summary>
        [XmlRoot(ElementName = "alipay")]
        public class returnPay1
        {

            /// <summary>
            /// Envelope for replies whose root is alipay; is_success, sign, sign_type and error sit
            /// beside the response element.
            /// </summary>
            public string is_success { get; set; }

            /// <summary>
            /// XmlElement maps the lowercase response element onto Response, and its child alipay
            /// maps onto Alipay, so fields are read as Response.Alipay.trade_no; each level is null
            /// when its element is missing.
            /// </summary>
            [XmlElement(ElementName = "response")]
            public response Response { get; set; }

            public string sign { get; set; }

            public string sign_type { get; set; }

            public string error { get; set; }

        }

        /// <summary>
        /// 返回内容体
        /// </summary>
        public class response
        {
            /// <summary>
            /// The inner element shares the name alipay with the root; XmlElement binds it here
            /// because it sits under response.
            /// </summary>
            [XmlElement(ElementName = "alipay")]
            public alipay Alipay { get; set; }
        }
        /// <summary>
        /// 返回消息
        /// </summary>
        public class alipay
        {
            /// <summary>
            /// Field names keep the underscores of the element names, since XmlSerializer matches
            /// names exactly.
            /// </summary>
            public string buyer_logon_id { get; set; }

            public string gmt_payment { get; set; }

            public string result_code { get; set; }

            public string trade_no { get; set; }

            public string detail_error_code { get; set; }

            public string detail_error_des { get; set; }
        }
        #endregion
        #region 
        /// <summary>
        /// Same envelope as returnPay1, with response1 and alipay1 in place of response and alipay
        /// so that qr_code can be read.
        /// </summary>
        [XmlRoot(ElementName = "alipay")]
        public class returnPreCreate1
        {

            public string is_success { get; set; }

            [XmlElement(ElementName = "response")]
            public response1 Response { get; set; }

            public string sign { get; set; }

            public string sign_type { get; set; }

            public string error { get; set; }

        }

        /// <summary>
        /// 返回内容体
        /// </summary>
        public class response1
        {
            [XmlElement(ElementName = "alipay")]
            public alipay1 Alipay { get; set; }
        }
        /// <summary>
        /// 返回消息
        /// </summary>
        public class alipay1
        {
            /// <summary>
            /// qr_code is a string under Response.Alipay, null when the element is absent.
            /// </summary>
            public string qr_code { get; set; }

            public string result_code { get; set; }

            public string detail_error_code { get; set; }

            public string detail_error_des { get; set; }
        }
        #endregion
        #region 
        /// <summary>
        /// Same envelope again, wrapping responseQuery and alipayQuery.
        /// </summary>
        [XmlRoot(ElementName = "alipay")]
        public class returnQuery1
        {

            public string is_success { get; set; }

            [XmlElement(ElementName = "response")]
            public responseQuery Response { get; set; }

            public string sign { get; set; }

            public string sign_type { get; set; }

            public string error { get; set; }

        }

        /// <summary>
        /// 返回内容体
        /// </summary>
        public class responseQuery
        {
            [XmlElement(ElementName = "alipay")]
            public alipayQuery Alipay { get; set; }
        }
        /// <summary>
        /// 返回消息
        /// </summary>
        public class alipayQuery
        {
            public string buyer_logon_id { get; set; }

            public string trade_no { get; set; }

            public string out_trade_no { get; set; }

            public string result_code { get; set; }

            public string detail_error_code { get; set; }

            public string detail_error_des { get; set; }

            /// <summary>
            /// trade_status is kept as text.
            /// </summary>
            public string trade_status { get; set; }

        }
        #endregion
        #region 
        /// <summary>
        ///退货、取消接口返回对象
        /// </summary>
        [XmlRoot(ElementName = "alipay")]
        public class returnCancel1
        {

            /// <summary>
            /// Envelope for cancel replies, wrapping responseCancel1 and alipayCancel1.
            /// </summary>
            public string is_success { get; set; }

            [XmlElement(ElementName = "response")]
            public responseCancel1 Response { get; set; }

            public string sign { get; set; }

            public string sign_type { get; set; }

            public string error { get; set; }

        }

        /// <summary>
        /// 返回内容体
        /// </summary>
        public class responseCancel1
        {
            [XmlElement(ElementName = "alipay")]
            public alipayCancel1 Alipay { get; set; }
        }
        /// <summary>
        /// 返回消息
        /// </summary>
        public class alipayCancel1
        {
            /// <summary>
            /// retry_flag is a string, not a bool.
            /// </summary>
            public string retry_flag { get; set; }

            public string out_trade_no { get; set; }

            public string result_code { get; set; }

            public string detail_error_code { get; set; }

            public string detail_error_des { get; set; }

        }
        #endregion
        #region 
        /// <summary>
        /// 退款类接口返回对象
        /// </summary>
        [XmlRoot(ElementName = "alipay")]
        public class returnRefund1
        {

            /// <summary>
            /// Envelope for refund replies, wrapping responseRefund1 and alipayRefund1.
            /// </summary>
            public string is_success { get; set; }

            [XmlElement(ElementName = "response")]
            public responseRefund1 Response { get; set; }

            public string sign { get; set; }

            public string sign_type { get; set; }

            public string error { get; set; }

        }

        /// <summary>
        /// 返回内容体
        /// </summary>
        public class responseRefund1
        {
            [XmlElement(ElementName = "alipay")]
            public alipayRefund1 Alipay { get; set; }
        }
        /// <summary>
        /// 返回消息
        /// </summary>
        public class alipayRefund1
        {
            public string buyer_logon_id { get; set; }

            /// <summary>
            /// trade_no sits beside buyer_logon_id and result_code, all strings.
            /// </summary>
            public string trade_no { get; set; }

            /// <summary>
            /// 返回1 成功
            /// </summary>
            public string result_code { get; set; }

            /// <summary>
            /// detail_error_code and detail_error_des are strings, null when absent.
            /// </summary>
            public string detail_error_code { get; set; }

            public string detail_error_des { get; set; }

        }
        #endregion
        #endregion
    }
    #endregion
}
