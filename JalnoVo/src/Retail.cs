using System;
using System.Collections.Generic;
using VelleVel.Vip;
using System.Xml.Serialization;

namespace JalnoVo
{
    /// <summary>
    /// Receipt header for one sale or return, carrying its line items, payments, customer delivery
    /// details and member snapshot. Several members are public fields rather than properties, so
    /// binders or serializers that only look at properties will skip them.
    /// </summary>
    public class Retail
    {
        /// <summary>单据编号
        /// </summary>
        public string Id { get; set; }
        /// <summary>单据类型(0-零售单 1-零售退单 2-批发单 3-批发退单 6-二维码单)
        /// </summary>
        public string Type { get; set; }
        /// <summary>营业单位
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// POS机号
        /// </summary>
        public string PosId;
        /// <summary>买卖方式(1-普通零售 2-商超/卡券)
        /// </summary>
        public string SellWay { get; set; }
        /// <summary>买卖方式名称
        /// </summary>
        public string SellWayName { get; set; }
        /// <summary>销售员/营业员/导购员
        /// </summary>
        public string VoucherId { get; set; }

        /// <summary>
        /// 票据来源类型0:单张1:整本)
        /// </summary>
        public string SheetSource;
        /// <summary>
        /// 促销券打印内容
        /// </summary>
        public List<PromotionCertificate> PrintCertificateList;
        /// <summary>
        /// 赠品券
        /// </summary>
        public string GiftCertificateSheetId;
        /// <summary>
        /// 赠品券数量
        /// </summary>
        public int GiftCertificateCount;
        /// <summary>
        /// 赠品券详情
        /// </summary>
        public List<PrintGiftInfo> PrintGiftCertificateInfo;

        /// <summary>折扣金额
        /// </summary>
        public double Amount { get; set; }
        /// <summary>本单消费奖励积分总额
        /// </summary>
        public double SheetIntegralAmt { get; set; }
        /// <summary>兑换积分总额
        /// </summary>
        public double IntegralFlow { get; set; }
        /// <summary>获得积分
        /// </summary>
        public double EarnedReward { get; set; }
        /// <summary>本次结算后的积分
        /// </summary>
        public string CrmReceiptNo { get; set; }
        /// <summary>改单标记
        /// </summary>
        public string TicketChangedFlag { get; set; }
        /// <summary>班次编号
        /// </summary>
        public string ShiftId { get; set; }
        /// <summary>营业日期
        /// </summary>
        public string BusinessDate { get; set; }
        /// <summary>会员
        /// </summary>
        public string VipId { get; set; }
        /// <summary>
        /// Has no summary of its own. The VipId summary above covers the member id, and this holds
        /// the member's name for display and printing.
        /// </summary>
        public string VipName { get; set; }
        /// <summary>操作员
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 操作员名称
        /// </summary>
        public string OperName { get; set; }
        /// <summary>操作日期
        /// </summary>
        public string OperDate { get; set; }
        /// <summary>操作单位
        /// </summary>
        public string OperBranchId { get; set; }
        /// <summary>备注
        /// </summary>
        public string Memo { get; set; }
        ///<summary>零售单关联组合促销单号
        /// </summary
        public string BusinessOrderNo { get; set; }

        /// <summary>组合促销单金额
        /// </summary
        public string BusinessOrderAmt { get; set; }
        /// <summary>单据同步状态
        /// </summary
        public string TransFlag { get; set; }
        /// <summary>
        /// 是否正常结算后的打印
        /// </summary
        public string DutyTime { get; set; }


        /// <summary>明细
        /// </summary>
        public List<RetailEntry> RetailEntryList { get; set; }
        /// <summary>付款
        /// </summary>
        public List<RetailPay> RetailPayList { get; set; }

        /// <summary>
        /// 现金券核销列表
        /// </summary>
        public List<ShoubeiQueryInfo> ShoubeiPayList { get; set; }

        /// <summary>客户
        /// </summary>
        public RetailCustomer RetailCustomer { get; set; }

        /// <summary>
        /// Member snapshot attached to the receipt, separate from VipId and VipName, so the two can
        /// disagree if only one side is updated.
        /// </summary>
        public Vip vip { get; set; }

        /// <summary>打印小票赠送积分
        /// </summary>
        public double printIntegral { get; set; }

        ///卡密信息
        ///</summary
        public string UniquenessStr { get; set; }
        /// <summary>赠品券总额
        /// </summary>
        public double GiftSheetAmount { get; set; }
        /// <summary>赠品总额
        /// </summary>
        public double GiftAmount { get; set; }
        /// <summary>店主
        /// </summary>
        public string AssistantId { get; set; }

        /// <summary>活动平台佣金(17年9月新增外卖所需字段)
        /// </summary>
        public double actPlatformFee { get; set; }

        /// <summary>活动商家承担(17年9月新增外卖所需字段)
        /// </summary>
        public double actShopFee { get; set; }

        /// <summary>打包费(17年9月新增外卖所需字段)
        /// </summary>
        public double packingFee { get; set; }

        /// <summary>平台佣金(17年9月新增外卖所需字段)
        /// </summary>
        public double platformServiceFee { get; set; }

        /// <summary>配送费(17年9月新增外卖所需字段)
        /// </summary>
        public double shippingFee { get; set; }

        /// <summary>外卖平台编码(17年9月新增外卖所需字段)
        /// </summary>
        public string wmCode { get; set; }

        /// <summary>外卖平台名称(17年9月新增外卖所需字段)
        /// </summary>
        public string wmName { get; set; }

        /// <summary>外卖平台订单号码(17年9月新增外卖所需字段)
        /// </summary>
        public string thirdDaySeq { get; set; }

        /// <summary>外卖平台订单编号(17年9月新增外卖所需字段)
        /// </summary>
        public string thirdOrderId { get; set; }

        /// <summary>打印顾客小票二维码指向页面
        /// </summary>
        public string picCode64 { get; set; }

        /// <summary>云闪付快捷付款标识
        /// </summary>
        public string YSshippingType { get; set; }

        /// <summary>
        /// 小兑到账金额
        /// </summary>
        public double DiscountAmount { get; set; }

        /// <summary>
        /// 小兑
        /// </summary>
        public string EvtatixOrderCipher { get; set; }

        /// <summary>
        /// Recommendation rows for the member on this receipt. The list is never initialized here,
        /// so it is null until a caller assigns it.
        /// </summary>
        public List<ItemRecommend> RecommendList { get; set; }

        /// <summary>
        /// 云闪付的卡密
        /// </summary>
        public string VoucherUniquenessStr { get; set; }

        /// <summary>
        /// 0在线交易未完成，1交易已完成
        /// </summary>
        public string YsTransFlag { get; set; }

        /// <summary>
        ///云闪付会员的UserId
        /// </summary>
        public string YsUserId { get; set; }

        /// <summary>
        ///电子小票二维码
        /// </summary>
        public string EleReceiptTDCode { get; set; }

        /// <summary>
        ///电子小票二维码描绘文字
        /// </summary>
        public string EleReceiptTDCodePrompt1 { get; set; }

        /// <summary>
        ///电子小票二维码提示文字1
        /// </summary>
        public string EleReceiptTDCodePrompt2 { get; set; }

        /// <summary>
        ///电子小票二维码提示文字2
        /// </summary>
        public string EleReceiptTDCodePrompt3 { get; set; }
        /// <summary>
        /// 是否为电子小票
        /// </summary>
        public int EleReceiptTDCodeShape { get; set; }

        /// <summary>
        /// OpenId (收单)
        /// </summary>
        public string OpenId { get; set; }


        /// <summary>
        /// Points that would be granted on the amount before discounts, kept beside the points
        /// actually earned.
        /// </summary>
        public double deservedIntegral { get; set; }//赠送积分（折前金额）

        /// <summary>
        /// Points that exceed a limit, held as a double like the other points totals on this
        /// receipt.
        /// </summary>
        public double overIntegralLimit { get; set; }
    }

    /// <summary>
    /// One gift voucher entry printed on the receipt. Days and spending threshold are strings, so
    /// they print as stored with no numeric check.
    /// </summary>
    public class PrintGiftInfo
    {
        /// <summary>
        /// 赠品券单号
        /// </summary>
        public string GiftTicketId { get; set; }
        /// <summary>
        /// 赠品说明
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 活动名称
        /// </summary>
        public string ActivityName { get; set; }
        /// <summary>
        /// 赠送商品
        /// </summary>
        public string ItemName { get; set; }
        /// <summary>
        /// 有效期天数
        /// </summary>
        public string ValidDays { get; set; }
        /// <summary>
        /// 总消费满
        /// </summary>
        public string Conditions { get; set; }
    }

    /// <summary>
    /// A suggested item for a member, with its regular and promotion prices and a promotion window
    /// held as text dates.
    /// </summary>
    public class ItemRecommend
    {
        public string VipId { get; set; }

        public string VipName { get; set; }

        public string ItemId { get; set; }

        public string ItemName { get; set; }

        public string Size { get; set; }

        public double RetailPrice { get; set; }

        public double PromotionPrice { get; set; }

        public string PromotionFun { get; set; }

        /// <summary>
        /// Start and end dates are strings, so any range comparison depends on the stored text
        /// format.
        /// </summary>
        public string PromotionStartDate { get; set; }
        public string PromotionEndDate { get; set; }

    }

    /// <summary>
    /// Delivery and pick-up contact details for a receipt, linked to it through SheetId.
    /// </summary>
    public class RetailCustomer
    {
        /// <summary>自增编号
        /// </summary>
        public int Id { get; set; }
        /// <summary>单据编号
        /// </summary>
        public string SheetId { get; set; }
        /// <summary>收货方/顾客
        /// </summary>
        public string Consignee { get; set; }
        /// <summary>收顾客--手机
        /// </summary>
        public string ConMobile { get; set; }
        /// <summary>送货日期
        /// </summary>
        public string SendDate { get; set; }
        /// <summary>送货地址/顾客地址
        /// </summary>
        public string ConAddr { get; set; }

        /// <summary>收顾客--备注
        /// </summary>
        public string ConMemo { get; set; }

        /// <summary>提货人
        /// </summary>
        public string Taker { get; set; }
        /// <summary>提货人--手机
        /// </summary>
        public string TakerMobile { get; set; }
        /// <summary>提货日期
        /// </summary>
        public string TakeDate { get; set; }
        /// <summary>提货人--备注
        /// </summary>
        public string TakeMemo { get; set; }
    }

    /// <summary>
    /// One line of a receipt. Quantity and prices are doubles, so totals built from SubAmt can
    /// carry binary rounding.
    /// </summary>
    public class RetailEntry
    {
        /// <summary>原价金额、税前金额、税额（新版小票模板的合计项）</summary>
        public double OriginalAmt { get; set; }
        public double PreTaxAmt { get; set; }
        public double TaxAmt { get; set; }
        /// <summary>数量类型（"00" 为找零行）与实际数量、销售总值（新版小票模板读取）</summary>
        public string QtyType { get; set; }
        public double QtyActual { get; set; }
        public double SaleTotalValue { get; set; }
        /// <summary>找零行（QtyType "00"）的金额</summary>
        public double SumAmt { get; set; }
        /// <summary>序号
        /// </summary>
        public double FlowId { get; set; }
        /// <summary>单据编号
        /// </summary>
        public string SheetId { get; set; }
        /// <summary>退单对应原单的单据明细序号
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>商品ID
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>品牌ID
        /// </summary>
        public string ItemBrandId { get; set; }
        /// <summary>类别ID
        /// </summary>
        public string ItemClsId { get; set; }
        /// <summary>条码
        /// </summary>
        public string BarCode { get; set; }
        /// <summary>
        /// 单品添加子标签
        /// </summary>
        public string SubName { get; set; }
        /// <summary>商品名称
        /// </summary>
        public string ItemName { get; set; }
        /// <summary>尺码
        /// </summary>
        public string ItemSize { get; set; }

        /// <summary>
        /// Public field rather than a property, so property-only mapping leaves it at its default.
        /// </summary>
        public string ItemPriceStatus;

        /// <summary>
        /// Defaults to false when not set. Like the other public fields here, property-only mapping
        /// does not fill it.
        /// </summary>
        public bool IsFresh;

        /// <summary>计价方式;(计价方式：字典1:计件 2:计重)
        /// </summary>
        public string ValuationFlag;
        /// <summary>单位ID
        /// </summary>
        public string UnitId { get; set; }
        /// <summary>单位名称
        /// </summary>
        public string UnitName { get; set; }
        /// <summary>数量/重量
        /// </summary>
        public double ActualQty { get; set; }

        /// <summary>小票打印数量
        /// </summary>
        public string PrintActualQty { get; set; }
        /// <summary>零售价/进价 
        /// </summary>
        public double OriginalPrice { get; set; }
        /// <summary>实际成交价
        /// </summary>
        public double ActualPrice { get; set; }
        /// <summary>小计(分摊后)
        /// </summary>
        public double SubAmt { get; set; }
        /// <summary>
        /// 0 非赠送
        /// 1尾货衣服赠送
        /// 2尾货优惠券赠送
        /// </summary>
        public string PresentFlag;

        /// <summary>店主ID
        /// </summary>
        public string AssistantId { get; set; }
        /// <summary>店主姓名
        /// </summary>
        public string AssistantName { get; set; }
        /// <summary>店主提成
        /// </summary>
        public double CommissionAmt { get; set; }
        /// <summary>是否参与促销(字典1:是 0:否)
        /// </summary>
        public string PromotionFlag { get; set; }
        /// <summary>参加的促销活动
        /// </summary>
        public string PromotionSheet { get; set; }


        /// <summary>税率
        /// </summary>
        public double TaxRate { get; set; }
        /// <summary>备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>提成人
        /// </summary>
        public string CommisionOper { get; set; }

        /// <summary>发票明细
        /// </summary>
        public string InvoiceFlag { get; set; }

        /// <summary>
        /// Public field rather than a property, so property-only mapping leaves it null.
        /// </summary>
        public string ParentId;

        /// <summary>
        /// 配货单位
        /// </summary>
        public string DeliveryBranchId;
        /// <summary>
        /// 自提标记(1-自提 0或NULL-送货)
        /// </summary>
        public string PickUpType { get; set; }

        /// <summary>
        /// 单位比例：记录明细打印时单位比例
        /// </summary>
        public double UnitFactor { get; set; }

        /// <summary>
        /// 当前商品是否商品条码对应的计量单位
        /// </summary>
        public bool IsItemBarcodeUnit { get; set; }


        /// <summary>
        /// 所有参加的促销活动
        /// </summary>
        public string AllPromotionSheet { get; set; }


        /// <summary>规格
        /// </summary>
        public string spec { get; set; }

        /// <summary>进价
        /// </summary>
        public double CostPrice { get; set; }

        /// <summary>进价金额
        /// </summary>
        public double CostAmt { get; set; }

        /// <summary>赠送积分
        /// </summary>
        public double Integral { get; set; }

        /// <summary>
        /// Text sequence number, unlike the integer Sequence used to point at the original line on
        /// returns.
        /// </summary>
        public string VoucherSequence { get; set; }

        /// <summary>
        /// GiftNo, PosPrintFlag and ItemGuid are public fields, so property-only mapping leaves
        /// them null.
        /// </summary>
        public string GiftNo;

        public string PosPrintFlag;

        public string ItemGuid;

        //金额优惠方式
        public bool IsFreshDiscountCode { get; set; }
        /// <summary>
        /// Discount code for the line. The flag above and the item and category ids below share
        /// this discount block.
        /// </summary>
        public string DiscountCode { get; set; }
        /// <summary>
        /// Item id that the discount code refers to.
        /// </summary>
        public string DiscountItemId { get; set; }
        /// <summary>
        /// Item category id that the discount code refers to.
        /// </summary>
        public string DiscountItemClsId { get; set; }
        /// <summary>
        /// 云闪付优惠码
        /// </summary>
        public string YsCashGiftNo { get; set; }
        /// <summary>
        /// 云闪付优惠码优惠金额
        /// </summary>
        public double YsDiscountAmt { get; set; }

        /// <summary>
        /// 云闪付优惠码优惠金额
        /// </summary>
        public string PromotionModel { get; set; }
        /// <summary>
        /// 云闪付优惠码退货使用
        /// </summary>
        public double YsDiscountReturnAmt { get; set; }

        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool IsPrefProduct { get; set; }
    }

    /// <summary>
    /// One payment row of a receipt. On returns, Sequence refers to the matching row of the
    /// original receipt.
    /// </summary>
    public class RetailPay
    {
        /// <summary>付款方式类型（"H" 的付款不列在小票上）</summary>
        public string PayWayType { get; set; }
        /// <summary>赠送余额</summary>
        public double PresentBalance { get; set; }
        /// <summary>序号
        /// </summary>
        public double FlowId { get; set; }
        /// <summary>单据编号
        /// </summary>
        public string SheetId { get; set; }
        /// <summary>退单对应的单据明细序号
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>买卖方式
        /// </summary>
        public string SellWay { get; set; }
        /// <summary>付款方式
        /// </summary>
        public string PayWay { get; set; }
        /// <summary>
        /// Display name for PayWay.
        /// </summary>
        public string PayWayName { get; set; }
        /// <summary>消费卡卡号（卡类的付款方式）
        /// </summary>
        public string CardId { get; set; }
        /// <summary>币种 
        /// </summary>
        public string CoinId { get; set; }
        /// <summary>
        /// Display name for CoinId. ExchangeRate below gives that currency's rate.
        /// </summary>
        public string CoinName { get; set; }
        /// <summary>币种汇率
        /// </summary>
        public double ExchangeRate { get; set; }
        /// <summary>付款金额
        /// </summary>
        public double PayAmt { get; set; }
        /// <summary>消费前余额
        /// </summary>
        public double BeforeBalanceAmt { get; set; }
        /// <summary>消费后余额
        /// </summary>
        public double AfterBalanceAmt { get; set; }
        /// <summary>
        /// Stored separately from the before and after balances, so nothing here keeps them in
        /// agreement.
        /// </summary>
        public double CardBalance { get; set; }
        /// <summary>积分比率
        /// </summary>
        public double IntegralRate { get; set; }
        /// <summary>赠卷
        /// </summary>
        public double PayPresentAmt { get; set; }
        /// <summary>
        /// 会员赠送
        /// </summary>
        public double ReturnPresentAmt { get; set; }
        /// <summary>备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>付款日期 
        /// </summary>
        public string PayDate { get; set; }
        /// <summary>是否开启钱箱
        /// </summary>
        public string OpenMoneyBox { get; set; }
        ///线上现金赠送密码
        /// </summary
        public string IsOnlineGiftItem { get; set; }

        /// <summary>
        /// Order number from the payment side. TicketItemList below lists the items used up by this
        /// payment.
        /// </summary>
        public string OrderId { get; set; }
        /// <summary>
        /// 交易核销品明细
        /// </summary>
        public List<TicketItemInfo> TicketItemList { get; set; } 
        /// <summary>
        /// 导购门店劵
        /// </summary>
        public double ShopCouponAmt { get; set; }
        /// <summary>
        /// 导购门店劵备注
        /// </summary>
        public string ShopCouponAmtMemo { get; set; }
    }

    /// <summary>
    /// Generic row for a pick list. IsSelect records whether the user has checked the row.
    /// </summary>
    public class SelectModel
    {
        /// <summary>
        /// 店主流水
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 助记码
        /// </summary>
        public string MnemonicCode { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// ValuationFlag and UnitId mirror the fields of the same names on receipt lines.
        /// </summary>
        public string ValuationFlag { get; set; }

        public string UnitId { get; set; }

        public bool IsSelect { get; set; }
    }

    /// <summary>
    /// Receipt summary sent to a member. The lowercase member names are kept as they are, since
    /// they likely form the sent field names.
    /// </summary>
    [Serializable()]
    public class SendVipMessage
    {
        /// <summary>
        /// Field names must stay as they are, since renaming one changes the sent key.
        /// </summary>
        public string branchname { get; set; }
        public string orderid { get; set; }
        public string operid { get; set; }
        public string opertime { get; set; }
        /// <summary>
        /// Item lines of the message. It stays null unless a caller assigns a list.
        /// </summary>
        public List<SendVipMessageItem> item { get; set; }
        public double saleamount { get; set; }
        public double discountamt { get; set; }
        public double realamt { get; set; }
        /// <summary>
        /// Payment lines of the message. It stays null unless a caller assigns a list.
        /// </summary>
        public List<SendVipMessagePay> pay { get; set; }
    }

    /// <summary>
    /// One item line of the member message. The name "amout" must stay spelled this way to keep the
    /// field name unchanged.
    /// </summary>
    [Serializable()]
    public class SendVipMessageItem
    {
        public string itemno { get; set; }
        public string itemname { get; set; }
        public double qty { get; set; }
        public double price { get; set; }
        public double amout { get; set; }
    }

    /// <summary>
    /// One payment line of the member message. "payamout" keeps its spelling for the same reason.
    /// </summary>
    [Serializable()]
    public class SendVipMessagePay
    {
        public string payway { get; set; }
        public string payName { get; set; }
        public double payamout { get; set; }
    }
}
