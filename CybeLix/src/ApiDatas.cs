/*
 * Defines plain data classes for sales, online orders, delivery, picking, purchasing groups,
 * fresh-goods receiving, promotions, discount codes, payments, currencies and POS templates, with
 * no behaviour of their own. Header classes such as OnLineDeliveryNote, PickingEntity,
 * PromotionEntity and DeliveryReturnStockEntity hold lists of detail classes. Detail classes
 * repeat a sheet or group key field, but nothing here checks that it matches the header. Every
 * member is an auto-property, so unset strings, lists and byte arrays are null, and numbers are
 * zero. Code that fills or reads these objects decides formats, keys and consistency.
 */
namespace CybeLix
{
    /// <summary>
    /// Header of an online delivery note. It carries most of DeliveryNoteEntity's fields, plus
    /// consignee, member, payment and order-number fields, and it holds two detail lists. Both
    /// lists start as null, so a reader must handle null as well as empty.
    /// </summary>
    public class OnLineDeliveryNote
    {
        public string Id { get; set; }
        /// <summary>
        /// 交易类型 1 销售 2 退货
        /// </summary>
        public string Type { get; set; }
        public string VoucherId { get; set; }
        public string BranchId { get; set; }
        public string VipId { get; set; }
        public string DCBranchId { get; set; }
        public string OperId { get; set; }
        /// <summary>
        /// Dates here are plain strings, so this class never parses or validates them. Their format
        /// is whatever the producer writes, and comparing them as text only orders them correctly
        /// if every producer uses the same fixed-width format.
        /// </summary>
        public string OperDate { get; set; }
        /// <summary>
        /// Money is held as double, so totals built from these values carry binary rounding: 0.1 +
        /// 0.2 gives 0.30000000000000004, not exactly 0.3.
        /// </summary>
        public double OrderAmt { get; set; }
        public double ReceivalAmt { get; set; }
        public string DeliveryOper { get; set; }
        /// <summary>
        /// OperId1/OperDate1 and OperId2/OperDate2 form two more operator-and-date pairs beside
        /// OperId/OperDate. Each date is a string, like OperDate.
        /// </summary>
        public string OperId1 { get; set; }
        public string OperDate1 { get; set; }
        public string Payee { get; set; }
        /// <summary>
        /// SheetAmt is stored as given. Nothing in this class derives it from OrderAmt,
        /// ReceivalAmt, SheetDiscount or the detail lines.
        /// </summary>
        public double SheetAmt { get; set; }
        public string RetailPayFlowId { get; set; }
        public string OperId2 { get; set; }
        public string OperDate2 { get; set; }
        /// <summary>
        /// Status holds a code and StatusName its text. Both are set separately, and nothing keeps
        /// the two in step.
        /// </summary>
        public string Status { get; set; }
        public string StatusName { get; set; }
        public string Memo { get; set; }
        public string O2oOrderno { get; set; }
        public string Consignee { get; set; }
        public string ConAddr { get; set; }
        public string ConMobile { get; set; }
        public string VipMobile { get; set; }
        public string SendDate { get; set; }
        /// <summary>
        /// Detail lines for this note. The property is null until assigned, and an assigned list
        /// may be empty.
        /// </summary>
        public System.Collections.Generic.List<OnLineDeliveryNoteEntry> OnLDeliveryNoteList { get; set; }
        public System.Collections.Generic.List<OnLinePay> OnLinePayList { get; set; }
        public string Other3 { get; set; }
        public string VipClsId { get; set; }
        /// <summary>
        /// SheetDiscount defaults to 0 when not set, so a missing value cannot be told apart from
        /// an explicit zero discount.
        /// </summary>
        public double SheetDiscount { get; set; }
        public string ExpressSheetId { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Detail line of an online retail indent; instances sit in
    /// OnLineRetailIndent.OnLRetailIndentList. Unlike RetailIndentEntityEntity, it carries barcode,
    /// item name, unit and size text, which lets it be read without looking up the item.
    /// </summary>
    public class OnLineRetailIndentEntry
    {
        /// <summary>
        /// 单据细单主键 从图发流水生成
        /// </summary>
        public double FlowId { get; set; }
        public string SheetId { get; set; }
        /// <summary>
        /// Sequence is a double here, while several other detail classes use int. Copying between
        /// them needs an explicit cast, which truncates any fraction.
        /// </summary>
        public double Sequence { get; set; }
        public string ItemId { get; set; }
        public string Barcode { get; set; }
        public string ItemName { get; set; }
        public string UnitId { get; set; }
        public string AssistantId { get; set; }
        public string UnitName { get; set; }
        public string Size { get; set; }
        public double ActualQty { get; set; }
        public double OriginalPrice { get; set; }
        public double ActualPrice { get; set; }
        /// <summary>
        /// SubAmt is stored, not computed. ActualQty 2 at ActualPrice 3.5 does not set SubAmt to 7
        /// by itself, so whoever fills the line must keep the values consistent.
        /// </summary>
        public double SubAmt { get; set; }
        public string Memo { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// 线上零售预订单主表
    /// </summary>
    public class OnLineRetailIndent
    {
        /// <summary>
        /// 单据号码
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Type is free text and is not restricted to any set of codes here.
        /// </summary>
        public string Type { get; set; }
        public string VoucherId { get; set; }
        /// <summary>
        /// 店面
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// POSStorageId and OperBranchId sit beside BranchId as separate fields. None of them is
        /// filled from another.
        /// </summary>
        public string POSStorageId { get; set; }
        public string VipId { get; set; }
        /// <summary>
        /// 状态  1：预订单  2:预订单转零售单  3：预订单转配送单
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// 状态名称
        /// </summary>
        public string StatusName { get; set; }
        /// <summary>
        /// Amounts are doubles and default to 0. ReceivalAmt is not derived from OrderAmt or from
        /// the payment list.
        /// </summary>
        public double OrderAmt { get; set; }
        public double ReceivalAmt { get; set; }
        /// <summary>
        /// 取货日期  预订单的预计取货日期
        /// </summary>
        public string PickUpDate { get; set; }
        public string OperId { get; set; }
        public string OperDate { get; set; }
        public string OperBranchId { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// This class names its order number OrderNo, while OnLineDeliveryNote uses O2oOrderno.
        /// Mapping between the two types must pair these fields by hand.
        /// </summary>
        public string OrderNo { get; set; }
        public string Consignee { get; set; }
        public string ConAddr { get; set; }
        public string ConMobile { get; set; }
        public string VipMobile { get; set; }
        public string SendDate { get; set; }
        /// <summary>
        /// Detail list of OnLineRetailIndentEntry items, null until assigned.
        /// </summary>
        public System.Collections.Generic.List<OnLineRetailIndentEntry> OnLRetailIndentList { get; set; }
        /// <summary>
        /// Payment list shares its element type with OnLineDeliveryNote.OnLinePayList, so payment
        /// entries can be moved between the two without conversion.
        /// </summary>
        public System.Collections.Generic.List<OnLinePay> OnLinePayList { get; set; }
        public string Other3 { get; set; }
        public string VipClsId { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Request body with a single Ids string. How more than one id is packed into it is not set by
    /// this class.
    /// </summary>
    public class UpdatePaymentRequest
    {
        public string Ids { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Payment-method record whose flags and order number are all strings, so numeric sorting by
    /// orderNum needs parsing first: as text, "10" sorts before "9".
    /// </summary>
    public class PaymentEntity
    {
        public string PaymentId { get; set; }
        public string Name { get; set; }
        public string Flag { get; set; }
        public string PosFlag { get; set; }
        public string Memo { get; set; }
        public string Func { get; set; }
        /// <summary>
        /// orderNum and keyName start with a lower-case letter, unlike the other properties. Any
        /// serialiser that keeps property names as written emits them that way.
        /// </summary>
        public string orderNum { get; set; }
        public string IsshowNo { get; set; }
        public string keyName { get; set; }
        public string OpenMoneyBox { get; set; }
        public string RepeatFlag { get; set; }
        public string RoundFlag { get; set; }
        /// <summary>
        /// Integral is a string here, an int in PromotionEntryEntity and a double in
        /// RetailEntryEntity. Copying the value between these classes needs conversion.
        /// </summary>
        public string Integral { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// One payment row of a retail sheet. Most amounts and rates are strings, while the present,
    /// return and coupon amounts are doubles.
    /// </summary>
    public class RetailPayEntity
    {
        public string FlowId { get; set; }
        public string SheetId { get; set; }
        public string Sequence { get; set; }
        public string SellWay { get; set; }
        public string PayWay { get; set; }
        public string PayWayName { get; set; }
        public string CardId { get; set; }
        public string CoinId { get; set; }
        public string ExchangeRate { get; set; }
        /// <summary>
        /// PayAmt and ExchangeRate are text, so any arithmetic first has to parse them. A parse
        /// that follows the current culture can read a decimal separator differently on different
        /// machines.
        /// </summary>
        public string PayAmt { get; set; }
        public string CardBalance { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// These doubles default to 0 when the row does not set them, unlike the string amounts
        /// above, which default to null.
        /// </summary>
        public double PayPresentAmt { get; set; }
        public double ReturnPresentAmt { get; set; }
        public string PayDate { get; set; }
        public string IsOnLineGift { get; set; }
        public string OrderId { get; set; }
        public double ShopCouponAmt { get; set; }
        public string ShopCouponAmtMemo { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Tare setting keyed by an int Id, with TareWeight as a double.
    /// </summary>
    public class TareSettingEntity
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double TareWeight { get; set; }
        public string Func { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Links an operator to a picking group through a repeated PickingNo. The property name
    /// OperatoeId is used as written.
    /// </summary>
    public class PickingOperatorEntity
    {
        public string PickingNo { get; set; }
        public string OperatoeId { get; set; }
    }
    /// <summary>
    /// Item of a picking group, ordered by an int Sequence.
    /// </summary>
    public class PickingItemEntity
    {
        public string PickingNo { get; set; }
        public int Sequence { get; set; }
        public string ItemId { get; set; }
        public string Barcode { get; set; }
    }
    /// <summary>
    /// Picking group header that owns both the operator list and the item list. Both start as null,
    /// and nothing checks that each child's PickingNo equals this PickingNo.
    /// </summary>
    public class PickingEntity
    {
        public string PickingNo { get; set; }
        public string PickingName { get; set; }
        public string Func { get; set; }
        public System.Collections.Generic.List<PickingOperatorEntity> PickingOperator { get; set; }
        public System.Collections.Generic.List<PickingItemEntity> PickingItem { get; set; }
    }
    /// <summary>
    /// Per-branch pick line. PickTime and OperDate are non-nullable DateTime values, so an unset
    /// time reads as DateTime.MinValue rather than null.
    /// </summary>
    public class PickBranchItemEntity
    {
        public double FlowId { get; set; }
        public string SheetId { get; set; }
        public int Sequence { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string PickState { get; set; }
        public string BranchId { get; set; }
        public string ItemId { get; set; }
        public string Barcode { get; set; }
        public string BoxId { get; set; }
        public string OperId { get; set; }
        public System.DateTime PickTime { get; set; }
        /// <summary>
        /// PsQty, PickQty and DiffQty are stored independently. Setting PsQty 10 and PickQty 8
        /// leaves DiffQty at 0 unless it is also assigned.
        /// </summary>
        public double PsQty { get; set; }
        public double PickQty { get; set; }
        public double DiffQty { get; set; }
        public string Flag { get; set; }
        public System.DateTime OperDate { get; set; }
        public string Func { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// SaleFlag is an int, while the Flag field above and most other flags in these classes are
        /// strings.
        /// </summary>
        public int SaleFlag { get; set; }
        public string CustomerName { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Branch row of a delivery way, carrying both its own FlowId and the parent's ID.
    /// </summary>
    public class DeliveryWayEntryEntity
    {
        public double FlowId { get; set; }
        public string ID { get; set; }
        public int Sequence { get; set; }
        public string BranchId { get; set; }
    }
    /// <summary>
    /// Delivery way with an ID, a Name and a list of branch rows, which is null until assigned.
    /// </summary>
    public class DeliveryWayEntity
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public System.Collections.Generic.List<DeliveryWayEntryEntity> DeliveryWayList { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Operator link of a purchase group. It has the same shape as PickingOperatorEntity, keyed by
    /// GroupId instead of PickingNo.
    /// </summary>
    public class PurchaseGroupOperatorEntity
    {
        public string GroupId { get; set; }
        public string OperatoeId { get; set; }
    }
    /// <summary>
    /// Item row of a purchase group, ordered by an int Sequence.
    /// </summary>
    public class PurchaseGroupEntryEntity
    {
        public string GroupId { get; set; }
        public int Sequence { get; set; }
        public string ItemId { get; set; }
        public string Barcode { get; set; }
    }
    /// <summary>
    /// Purchase group header holding operator and item lists, built the same way as PickingEntity.
    /// </summary>
    public class PurchaseGroupEntity
    {
        public string GroupId { get; set; }
        public string GroupName { get; set; }
        public string Func { get; set; }
        public System.Collections.Generic.List<PurchaseGroupOperatorEntity> PurchaseGroupOperator { get; set; }
        public System.Collections.Generic.List<PurchaseGroupEntryEntity> PurchaseGroupEntry { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// 生鲜门店待收货单明细
    /// </summary>
    public class FreshNeedReceiveItemEntity
    {
        /// <summary>
        /// FlowId is a double, as in most detail classes here. Large integer ids stay exact in a
        /// double only up to 2^53.
        /// </summary>
        public double FlowId { get; set; }
        public string SheetId { get; set; }
        public int Sequence { get; set; }
        public string BranchId { get; set; }
        /// <summary>
        /// 商品ID，下单时会验证这个有效性
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 单位ID
        /// </summary>
        public string UnitId { get; set; }
        /// <summary>
        /// 商品条码
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// 进货数量
        /// </summary>
        public double PurchaseQty { get; set; }
        /// <summary>
        /// ReceivingQty, HasReceivingQty and DiffQty are stored beside PurchaseQty, and none is
        /// computed from the others. A line with PurchaseQty 10 and HasReceivingQty 6 keeps DiffQty
        /// at whatever was assigned.
        /// </summary>
        public double ReceivingQty { get; set; }
        public double HasReceivingQty { get; set; }
        public double DiffQty { get; set; }
        /// <summary>
        /// 进货价
        /// </summary>
        public double PurchasePrice { get; set; }
        /// <summary>
        /// 小计
        /// </summary>
        public double SubAmt { get; set; }
        public string SupplierId { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// OperDate is a DateTime here, whereas many header classes store OperDate as a string.
        /// </summary>
        public System.DateTime OperDate { get; set; }
        /// <summary>
        /// FinishFlag is a string and SheetSource an int. Neither is limited to a set of values
        /// here.
        /// </summary>
        public string FinishFlag { get; set; }
        public int SheetSource { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        public string Func { get; set; }
        public string OperName { get; set; }
        public string SupplierName { get; set; }
        /// <summary>
        /// TareWeight here is a double on the receiving line itself, separate from any
        /// TareSettingEntity record.
        /// </summary>
        public double TareWeight { get; set; }
        /// <summary>
        /// PurchaseFactor and UnitFactor default to 0 when unset, so any code that divides by them
        /// has to handle zero.
        /// </summary>
        public double PurchaseFactor { get; set; }
        public double UnitFactor { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Wraps one receiving line with the operator and branch that save it. The wrapped item has its
    /// own OperId, so the two can differ.
    /// </summary>
    public class SaveFreshReceiveRequest
    {
        public FreshNeedReceiveItemEntity FreshNeedReceiveItem { get; set; }
        public string OperId { get; set; }
        public string OperBranchId { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Request for pick-task calls. Its int fields default to 0, so an unset PickFlowId, No or Id
    /// cannot be told from an explicit 0.
    /// </summary>
    public class PickTaskRequest
    {
        public string LoginUserId { get; set; }
        public int PickFlowId { get; set; }
        public int No { get; set; }
        public int Id { get; set; }
        public string ItemId { get; set; }
        public string PickState { get; set; }
        public string SheetId { get; set; }
        public string Barcode { get; set; }
        /// <summary>
        /// SheetDate is a string, so its format is set by the sender.
        /// </summary>
        public string SheetDate { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// One detail row of a promotion sheet, at item, brand, class, supplier or series level, with
    /// price, discount, quantity limits and a time window.
    /// </summary>
    public class PromotionEntryEntity
    {
        public string SheetId { get; set; }
        public string ItemId { get; set; }
        public string Barcode { get; set; }
        public double ApportionPrice { get; set; }
        public string BrandId { get; set; }
        public double Discount { get; set; }
        public string EffectFlag { get; set; }
        public string Flag { get; set; }
        public double FlowId { get; set; }
        public string ItemClsId { get; set; }
        public string ItemSupId { get; set; }
        public string ItemSeriesId { get; set; }
        /// <summary>
        /// OverAlllimitQty, ThresholdQty and limitQty are separate doubles, each 0 when unset.
        /// limitQty is spelled with a lower-case first letter.
        /// </summary>
        public double OverAlllimitQty { get; set; }
        public string PromotionFlag { get; set; }
        public double PromotionPrice { get; set; }
        /// <summary>
        /// Integral is an int here, while VipIntegralMultiple below is a string.
        /// </summary>
        public int Integral { get; set; }
        public double ReferPurchasePrice { get; set; }
        public double ReferReatailPrice { get; set; }
        public double Sequence { get; set; }
        public double ThresholdQty { get; set; }
        public string VipClsId { get; set; }
        public string VipIntegralMultiple { get; set; }
        public double limitQty { get; set; }
        /// <summary>
        /// StartTime and EndTime are strings, separate from the BeginDate/EndDate strings on
        /// PromotionEntity.
        /// </summary>
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public int GroupNum { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// An item row listed under a promotion sheet, keyed by FlowId and SheetId like the other
    /// detail rows.
    /// </summary>
    public class PromotionOutSideItemEntity
    {
        public double FlowId { get; set; }
        public string SheetId { get; set; }
        public int Sequence { get; set; }
        public string ItemId { get; set; }
        public string Barcode { get; set; }
    }
    /// <summary>
    /// One rule tier of a promotion, holding item count, discount, amount, count and sheet amount.
    /// </summary>
    public class PromotionRulesEntry
    {
        public double FlowId { get; set; }
        public string SheetId { get; set; }
        public int Sequence { get; set; }
        public double ItemCount { get; set; }
        public double Discount { get; set; }
        public double Amt { get; set; }
        public int Count { get; set; }
        public string Remark { get; set; }
        public double SheetAmt { get; set; }
    }
    /// <summary>
    /// Promotion header whose date, time, flag and amount fields are nearly all strings. It also
    /// holds three lists, each null until assigned.
    /// </summary>
    public class PromotionEntity
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string BranchId { get; set; }
        public string AffixAmt { get; set; }
        public string ApproveDate { get; set; }
        /// <summary>
        /// 是否需要审核
        /// </summary>
        public string ApproveFlag { get; set; }
        public string ApproveOper { get; set; }
        public string BeginDate { get; set; }
        public string BeginTime { get; set; }
        public string BranchFlag { get; set; }
        /// <summary>
        /// Discount, ProfitAmt, ShresholdAmt and SuitePrice are text, so numeric comparison or
        /// arithmetic needs parsing first.
        /// </summary>
        public string Discount { get; set; }
        public string EffectFlag { get; set; }
        public string EndDate { get; set; }
        public string EndTime { get; set; }
        public string FoldedFlag { get; set; }
        public string MultiplicateFlag { get; set; }
        public string OperBranchId { get; set; }
        public string OperDate { get; set; }
        public string OperId { get; set; }
        public string PeriodFlag { get; set; }
        /// <summary>
        /// 满赠
        /// </summary>
        public string PresentFlag { get; set; }
        public string PresentChooseNum { get; set; }
        public string ProfitAmt { get; set; }
        public string ProfitType { get; set; }
        /// <summary>
        /// 金额优惠标记
        /// </summary>
        public string PromotionAmtFlag { get; set; }
        public string PromotionFlag { get; set; }
        public string PromotionWay { get; set; }
        /// <summary>
        /// ShresholdAmt is used as spelled.
        /// </summary>
        public string ShresholdAmt { get; set; }
        public string StageId { get; set; }
        public string SuitePrice { get; set; }
        public string VipClsId { get; set; }
        public string VipDiscountFlag { get; set; }
        public string WeekdayFlag { get; set; }
        public string WeekdayStr { get; set; }
        public string WholeFlag { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// 优惠方式中文名
        /// </summary>
        public string PromotionWayStr { get; set; }
        public string PromotionModel { get; set; }
        public string PromotionFun { get; set; }
        public string TransFlag { get; set; }
        public string GiftTicketClsId { get; set; }
        /// <summary>
        /// GiftValidPeriodFlag sits beside two sets of validity fields: fixed begin and end dates,
        /// and relative begin and valid day counts. All four values are strings.
        /// </summary>
        public string GiftValidPeriodFlag { get; set; }
        /// <summary>
        /// 固定有效期 开始时间
        /// </summary>
        public string GiftBeginDate { get; set; }
        /// <summary>
        /// 固定有效期 结束时间
        /// </summary>
        public string GiftEndDate { get; set; }
        /// <summary>
        /// 相对有效期 开始天数
        /// </summary>
        public string GiftBeginValidDays { get; set; }
        /// <summary>
        /// 相对有效天数 有效天数
        /// </summary>
        public string GiftValidDays { get; set; }
        /// <summary>
        /// 每日可参加次数
        /// </summary>
        public int VipJoinTimesPreDay { get; set; }
        /// <summary>
        /// 每月可参加次数
        /// </summary>
        public int VipJoinTimesPreMonth { get; set; }
        public string Func { get; set; }
        /// <summary>
        /// Details, OutsideItems and RuleDetails are independent lists. None is filled from
        /// another.
        /// </summary>
        public System.Collections.Generic.List<PromotionEntryEntity> Details { get; set; }
        public System.Collections.Generic.List<PromotionOutSideItemEntity> OutsideItems { get; set; }
        public System.Collections.Generic.List<PromotionRulesEntry> RuleDetails { get; set; }
        /// <summary>
        /// 活动名称
        /// </summary>
        public string ActivityName { get; set; }
        /// <summary>
        /// 导购员商品折扣券
        /// </summary>
        public string UseTicketFlag { get; set; }
        /// <summary>
        /// 1:年 2月 3周 4日
        /// </summary>
        public string PromotionDayType { get; set; }
        /// <summary>
        /// PromotionDayStr holds the days that go with PromotionDayType, as free text.
        /// </summary>
        public string PromotionDayStr { get; set; }
        /// <summary>
        /// 单品买满
        /// </summary>
        public string BuyFullFlag { get; set; }
        /// <summary>
        /// 件数
        /// </summary>
        public int BuyFullNum { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Same fields as OverAlllimit plus Func. The two classes are unrelated types, so moving data
    /// between them means copying each property.
    /// </summary>
    public class OverAlllimitEntity
    {
        public double FlowId { get; set; }
        public string BranchId { get; set; }
        public string SheetId { get; set; }
        public string ItemId { get; set; }
        public string Barcode { get; set; }
        /// <summary>
        /// OverAlllimitQty and ActualQty are doubles that default to 0. Nothing here compares them.
        /// </summary>
        public double OverAlllimitQty { get; set; }
        public double ActualQty { get; set; }
        public string Func { get; set; }
    }
    /// <summary>
    /// Purchase-limit record without the Func field.
    /// </summary>
    public class OverAlllimit
    {
        /// <summary>
        /// 流水ID
        /// </summary>
        public double FlowId { get; set; }
        public string BranchId { get; set; }
        public string SheetId { get; set; }
        public string ItemId { get; set; }
        public string Barcode { get; set; }
        /// <summary>
        /// 限购数量
        /// </summary>
        public double OverAlllimitQty { get; set; }
        /// <summary>
        /// 已购数量
        /// </summary>
        public double ActualQty { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Gift-ticket record with a Result string alongside ticket, class, status and validity fields,
    /// all stored as text.
    /// </summary>
    public class GiftTicketCancel
    {
        public string Result { get; set; }
        public string Id { get; set; }
        public string GiftTicketId { get; set; }
        public string GiftTicketClsId { get; set; }
        public string GiftTicketClsName { get; set; }
        public string GiftTicketTypeName { get; set; }
        public string StatusName { get; set; }
        /// <summary>
        /// OverTime is a string, separate from the GiftBeginDate/GiftEndDate fields below.
        /// </summary>
        public string OverTime { get; set; }
        /// <summary>
        /// 有效期开始
        /// </summary>
        public string GiftBeginDate { get; set; }
        /// <summary>
        /// 有效期结束
        /// </summary>
        public string GiftEndDate { get; set; }
        /// <summary>
        /// 可用门店
        /// </summary>
        public string UseBranch { get; set; }
        /// <summary>
        /// 发放日期
        /// </summary>
        public string SendDate { get; set; }
        /// <summary>
        /// 赠送券的活动名称
        /// </summary>
        public string GiftTicketActivityName { get; set; }
        /// <summary>
        /// ActivityStatus is free text, like StatusName.
        /// </summary>
        public string ActivityStatus { get; set; }
    }
}
namespace CybeLix
{
    //生鲜折扣码明细
    public class FreshDiscountCodeEntryEntity
    {
        /// <summary>
        /// 单据号
        /// </summary>
        public string SheetId { get; set; }
        /// <summary>
        /// ItemId and ItemClsId can both be present on one row, and this class does not say which
        /// one applies.
        /// </summary>
        public string ItemId { get; set; }
        public string ItemClsId { get; set; }
        /// <summary>
        /// 是否复用 Y：是，N：否
        /// </summary>
        public string ReuseFlag { get; set; }
        //明细折扣码，只有是多码的时候有值
        public string DiscountCode { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Fresh discount-code header with a list of detail rows. ReuseFlag lives on each detail row,
    /// not on the header.
    /// </summary>
    public class FreshDiscountCodeEntity
    {
        public string Id { get; set; }
        public string ApproveFlag { get; set; }
        public string BranchFlag { get; set; }
        public string BranchId { get; set; }
        public string DiscountType { get; set; }
        public string DiscountCode { get; set; }
        /// <summary>
        /// DBeginDate and DEndDate are strings, so the validity window is not parsed or
        /// range-checked here.
        /// </summary>
        public string DBeginDate { get; set; }
        public string DEndDate { get; set; }
        /// <summary>
        /// 商品折扣值 1-99  1代表全价
        /// </summary>
        public string DiscountValue { get; set; }
        /// <summary>
        /// 折扣码优惠标记，一期只会出现‘按商品类别’
        /// </summary>
        public string DiscountFlag { get; set; }
        public string Func { get; set; }
        /// <summary>
        /// Detail rows, null until assigned.
        /// </summary>
        public System.Collections.Generic.List<FreshDiscountCodeEntryEntity> Details { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Detail row of a general discount code. Unlike FreshDiscountCodeEntryEntity, it has no
    /// ReuseFlag.
    /// </summary>
    public class CommonDiscountCodeEntryEntity
    {
        /// <summary>
        /// 单据号
        /// </summary>
        public string SheetId { get; set; }
        public string ItemId { get; set; }
        public string ItemClsId { get; set; }
        //明细折扣码，只有是多码的时候有值
        public string DiscountCode { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// General discount-code header. It matches FreshDiscountCodeEntity but carries ReuseFlag once
    /// for the whole sheet instead of per row.
    /// </summary>
    public class CommonDiscountCodeEntity
    {
        public string Id { get; set; }
        /// <summary>
        /// 是否需要审批
        /// </summary>
        public string ApproveFlag { get; set; }
        public string BranchFlag { get; set; }
        /// <summary>
        /// 分店ID
        /// </summary>
        public string BranchId { get; set; }
        public string DiscountType { get; set; }
        public string DiscountCode { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public string DBeginDate { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public string DEndDate { get; set; }
        /// <summary>
        /// DiscountValue is a string with no range stated or checked in this class.
        /// </summary>
        public string DiscountValue { get; set; }
        public string ReuseFlag { get; set; }
        public string DiscountFlag { get; set; }
        public string Func { get; set; }
        /// <summary>
        /// Detail list of CommonDiscountCodeEntryEntity rows, null until assigned.
        /// </summary>
        public System.Collections.Generic.List<CommonDiscountCodeEntryEntity> Details { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Currency record; ExchangeRate is a double and defaults to 0 when unset.
    /// </summary>
    public class CurrencyEntity
    {
        public string CurrencyId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 兑换比率
        /// </summary>
        public double ExchangeRate { get; set; }
        /// <summary>
        /// 允许收取的最大金额，是人民币，比率之前的限制
        /// </summary>
        public int MaxMoney { get; set; }
        /// <summary>
        /// MaxMoney is an int, so a limit with a fractional part cannot be stored in it.
        /// </summary>
        public string Func { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// POS template record whose layout is held as one XML string. TemplateWidth is text rather
    /// than a number.
    /// </summary>
    public class POSTemplateEntity
    {
        public string POSTemplateId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// 模板宽度
        /// </summary>
        public string TemplateWidth { get; set; }
        public string XML { get; set; }
        public string SysDefaultFlag { get; set; }
        /// <summary>
        /// TempType is an int, while SysDefaultFlag is a string.
        /// </summary>
        public int TempType { get; set; }
        public string Memo { get; set; }
        public string Func { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Picture attached to a POS template. Its raw bytes are in FileData, and its width and height
    /// are held as strings.
    /// </summary>
    public class POSTemplatePicEntity
    {
        public string Id { get; set; }
        public string TemplateId { get; set; }
        public string OperId { get; set; }
        public string Position { get; set; }
        /// <summary>
        /// FileData is null until assigned, and the array is not copied on set, so changing the
        /// array after assignment also changes what this object holds.
        /// </summary>
        public byte[] FileData { get; set; }
        public string Func { get; set; }
        public string PicWidth { get; set; }
        public string PicHeight { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// File sent for a second screen, as raw bytes plus name and type strings. FileData is null
    /// until assigned.
    /// </summary>
    public class DoubleScreenFileEntity
    {
        public byte[] FileData { get; set; }
        public string FileName { get; set; }
        public string FileType { get; set; }
        public string Func { get; set; }
        public string SheetFlowId { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Payment row tied to a retail sheet with trade, business and third-party identifiers. Flowid
    /// is spelled with a lower-case i, unlike FlowId elsewhere.
    /// </summary>
    public class UnionPayRetailEntryEntity
    {
        public double Flowid { get; set; }
        public string SheetId { get; set; }
        public string OutTradeNo { get; set; }
        /// <summary>
        /// PayAmt is a string here, as in RetailPayEntity.
        /// </summary>
        public string PayAmt { get; set; }
        public string BusinessId { get; set; }
        public string ThirdPartyId { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Retail sale line. FlowId is a string here, while most other detail classes use double.
    /// </summary>
    public class RetailEntryEntity
    {
        public string FlowId { get; set; }
        public string SheetId { get; set; }
        public int Sequence { get; set; }
        public string ItemId { get; set; }
        public string ItemName { get; set; }
        public string Barcode { get; set; }
        /// <summary>
        /// PrintActualQty and ActualQty are separate values. Neither is set from the other.
        /// </summary>
        public double PrintActualQty { get; set; }
        public string UnitName { get; set; }
        /// <summary>
        /// 货品副名称
        /// </summary>
        public string SubName { get; set; }
        /// <summary>
        /// 货品规格
        /// </summary>
        public string ItemSize { get; set; }
        public double ActualQty { get; set; }
        public double OriginalPrice { get; set; }
        public double ActualPrice { get; set; }
        /// <summary>
        /// SubAmt is stored as given, not computed from ActualQty and ActualPrice.
        /// </summary>
        public double SubAmt { get; set; }
        public string AssistantId { get; set; }
        /// <summary>
        /// CommissionAmt and TaxRate are strings here, while RetailIndentEntityEntity stores them
        /// as doubles.
        /// </summary>
        public string CommissionAmt { get; set; }
        public string PromotionFlag { get; set; }
        public string PromotionSheet { get; set; }
        public string TaxRate { get; set; }
        public string Memo { get; set; }
        public string CommisionOper { get; set; }
        public string InvoiceFlag { get; set; }
        public string PickUpType { get; set; }
        public string DeliveryBranchId { get; set; }
        public double UnitFactor { get; set; }
        /// <summary>
        /// AllPromotionSheet is a separate string beside PromotionSheet. Nothing here fills one
        /// from the other.
        /// </summary>
        public string AllPromotionSheet { get; set; }
        /// <summary>
        /// Integral is a double on this class.
        /// </summary>
        public double Integral { get; set; }
        public string VoucherSequence { get; set; }
        /// <summary>
        /// 一卡通领取码
        /// </summary>
        public string YsCashGiftNo { get; set; }
        /// <summary>
        /// YsDiscountAmt is a double that defaults to 0.
        /// </summary>
        public double YsDiscountAmt { get; set; }
        public string PromotionModel { get; set; }
        public string DiscountCode { get; set; }
        /// <summary>
        /// 商品类别ID
        /// </summary>
        public string ItemClsId { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// Member cash-flow row; AcqtualAmt is used as spelled. The amounts are doubles, and BalanceAmt
    /// is stored rather than computed from the others.
    /// </summary>
    public class VipCashFlowEntity
    {
        public string VipId { get; set; }
        public double AcqtualAmt { get; set; }
        public double PayAmt { get; set; }
        public double BalanceAmt { get; set; }
        public double PresentAmt { get; set; }
        public string Type { get; set; }
        public string OperId { get; set; }
        public string OperDate { get; set; }
        public string BranchId { get; set; }
        public string Memo { get; set; }
        public string SheetId { get; set; }
        public string ItemId { get; set; }
        /// <summary>
        /// UseCounter is an int that defaults to 0, while FlowId on this class is a string.
        /// </summary>
        public int UseCounter { get; set; }
        public string FlowId { get; set; }
        public string TransFlag { get; set; }
        public string SalesMan { get; set; }
        /// <summary>
        /// DutyTime is a non-nullable DateTime, so it reads as DateTime.MinValue when not set.
        /// </summary>
        public System.DateTime DutyTime { get; set; }
    }
}
namespace CybeLix
{
    public class RetailIndentEntityEntity
    {
        /// <summary>
        /// 单据细单主键 从图发流水生成
        /// </summary>
        public double FlowId { get; set; }
        /// <summary>
        /// This detail row has no barcode or item name, unlike OnLineRetailIndentEntry. It adds
        /// commission, promotion and tax fields, held as doubles and strings.
        /// </summary>
        public string SheetId { get; set; }
        public double Sequence { get; set; }
        public string ItemId { get; set; }
        public double ActualQty { get; set; }
        public double OriginalPrice { get; set; }
        public double ActualPrice { get; set; }
        public double SubAmt { get; set; }
        public string AssistantId { get; set; }
        public double CommissionAmt { get; set; }
        public string PromotionFlag { get; set; }
        public string PromotionSheet { get; set; }
        public double TaxRate { get; set; }
        public string Memo { get; set; }
    }
    /// <summary>
    /// 零售预订单主表
    /// </summary>
    public class RetailIndentEntity
    {
        /// <summary>
        /// 单据号码
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Type is free text here, with no codes defined by this class.
        /// </summary>
        public string Type { get; set; }
        public string VoucherId { get; set; }
        /// <summary>
        /// 店面
        /// </summary>
        public string BranchId { get; set; }
        public string POSStorageId { get; set; }
        public string VipId { get; set; }
        /// <summary>
        /// 状态  1：预订单  2:预订单转零售单  3：预订单转配送单
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// OrderAmt and ReceivalAmt are doubles that default to 0. Neither is derived from the
        /// detail list.
        /// </summary>
        public double OrderAmt { get; set; }
        public double ReceivalAmt { get; set; }
        /// <summary>
        /// 取货日期  预订单的预计取货日期
        /// </summary>
        public string PickUpDate { get; set; }
        public string OperId { get; set; }
        public string OperDate { get; set; }
        public string OperBranchId { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// Detail rows, null until assigned.
        /// </summary>
        public System.Collections.Generic.List<RetailIndentEntityEntity> RetailIndentList { get; set; }
    }
}
namespace CybeLix
{
    /// <summary>
    /// 配送单细单
    /// </summary>
    public class DeliveryNoteEntityEntity
    {
        /// <summary>
        /// 单据细单主键 从图发流水生成
        /// </summary>
        public double FlowId { get; set; }
        /// <summary>
        /// SheetId repeats the delivery note's key, but nothing here checks that it matches the
        /// header's Id.
        /// </summary>
        public string SheetId { get; set; }
        public double Sequence { get; set; }
        public string ItemId { get; set; }
        public double ActualQty { get; set; }
        public double OriginalPrice { get; set; }
        public double ActualPrice { get; set; }
        public double SubAmt { get; set; }
        public string AssistantId { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// PickUpType is a string on each line, as in RetailEntryEntity.
        /// </summary>
        public string PickUpType { get; set; }
    }
    /// <summary>
    /// 配送单
    /// </summary>
    public class DeliveryNoteEntity
    {
        /// <summary>
        /// Delivery note header. Compared with OnLineDeliveryNote, it lacks the consignee, member
        /// and payment-list fields.
        /// </summary>
        public string Id { get; set; }
        public string Type { get; set; }
        public string VoucherId { get; set; }
        public string BranchId { get; set; }
        public string DCBranchId { get; set; }
        public string OperId { get; set; }
        public string OperDate { get; set; }
        public double OrderAmt { get; set; }
        public double ReceivalAmt { get; set; }
        public string DeliveryOper { get; set; }
        /// <summary>
        /// OperId1/OperDate1 and OperId2/OperDate2 mirror the same pairs on OnLineDeliveryNote,
        /// with dates stored as strings.
        /// </summary>
        public string OperId1 { get; set; }
        public string OperDate1 { get; set; }
        public string Payee { get; set; }
        public double SheetAmt { get; set; }
        public string RetailPayFlowId { get; set; }
        public string OperId2 { get; set; }
        public string OperDate2 { get; set; }
        public string Status { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// ExpressSheetId is shared by name and type with OnLineDeliveryNote.
        /// </summary>
        public string ExpressSheetId { get; set; }
        /// <summary>
        /// Lines of this note, null until assigned.
        /// </summary>
        public System.Collections.Generic.List<DeliveryNoteEntityEntity> DeliveryNoteList { get; set; }
    }
}
namespace CybeLix
{
    public class DeliveryReturnStockEntityEntity
    {
        /// <summary>
        /// 单据细单主键 从图发流水生成
        /// </summary>
        public double FlowId { get; set; }
        public string SheetId { get; set; }
        /// <summary>
        /// Sequence is an int here, while the delivery note lines use double.
        /// </summary>
        public int Sequence { get; set; }
        public string ItemId { get; set; }
        public string UnitId { get; set; }
        /// <summary>
        /// ReturnQty, ActualPrice, SubAmt and RetailPrice are independent doubles, and SubAmt is
        /// not computed from the others.
        /// </summary>
        public double ReturnQty { get; set; }
        public double ActualPrice { get; set; }
        public double SubAmt { get; set; }
        public double TaxRate { get; set; }
        public string Memo { get; set; }
        public double RetailPrice { get; set; }
        public string PickUpType { get; set; }
    }
    /// <summary>
    /// 配送退货主表
    /// </summary>
    public class DeliveryReturnStockEntity
    {
        /// <summary>
        /// 单据号
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 单据类型  1-顾客退货 2-员工退货
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Header fields hold a DC branch and a branch side by side, with their approval data
        /// stored as strings.
        /// </summary>
        public string DCBranchId { get; set; }
        public string BranchId { get; set; }
        public string VoucherId { get; set; }
        /// <summary>
        /// Amount is stored as given and is not summed from Details.
        /// </summary>
        public double Amount { get; set; }
        public string OperId { get; set; }
        public string OperDate { get; set; }
        public string OperBranchId { get; set; }
        public string ApproveOper { get; set; }
        public string ApproveDate { get; set; }
        /// <summary>
        /// ApproveFlag, ApproveOper and ApproveDate are strings. Nothing here ties the flag to the
        /// other two being set.
        /// </summary>
        public string ApproveFlag { get; set; }
        public string Memo { get; set; }
        public string StageId { get; set; }
        /// <summary>
        /// Return lines, null until assigned.
        /// </summary>
        public System.Collections.Generic.List<DeliveryReturnStockEntityEntity> Details { get; set; }
    }
}
