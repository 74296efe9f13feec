/*
 * Plain data classes for coupon and order requests, grouped into three regions. The first covers
 * pre-consuming coupons on an order: a request with goods items, calculation results with coupon
 * entries and per-line deductions, and a lock request. The second lists a member's usable coupons.
 * The third applies coupons to an order and uploads orders and refund orders. Each request nests a
 * list of goods lines inside a root object that carries shop, user and LoginCode fields, and the
 * results mirror this with coupon and goods-detail lists. The classes hold no logic and share no
 * state; they only refer to one another through list properties.
 */
using System;
using System.Collections.Generic;
using VelleVel;

namespace CybeLix
{
    #region  订单预消费优惠券

    /// <summary>
    /// 商品实体
    /// </summary>
    public class PreConsumeCouponGoodsItem
    {

        /// <summary>
        /// 商品项编号
        /// </summary>
        public int lineNumber { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public float quantity { get; set; }
        /// <summary>
        /// 商品码（SKU）
        /// </summary>
        public string upc { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        public int? salePrice { get; set; }
        /// <summary>
        /// 优惠券使用的品牌码
        /// </summary>
        public string productBrandCode { get; set; }
        public string productCategoryCode { get; set; }
        /// <summary>
        /// 实收小计
        /// </summary>
        public int? totalPayMoney { get; set; }
        /// <summary>
        /// 是否特价商品0否1是
        /// </summary>
        public int? isSpecProduct { get; set; }
    }

    /// <summary>
    /// 预消费优惠券请求
    /// </summary>
    public class YSPreConsumeCouponRequst
    {
        /// <summary>
        /// 用户id
        /// </summary>
        public string userId { get; set; }
        /// <summary>
        /// Nullable, so a request can leave out a specific coupon. enableAutoAddStore just below is
        /// a plain int, so it reads 0 when never set.
        /// </summary>
        public int? couponUserId { get; set; }
        public int enableAutoAddStore { get; set; }
        public string shopAdminId { get; set; }
        /// <summary>
        /// shopId is a string in this request, while the lock, list and after-consume requests
        /// declare it as int? or long?, so the value has to be converted when it moves between
        /// them.
        /// </summary>
        public string shopId { get; set; }


        /// <summary>
        /// 商品信息
        /// </summary>
        public List<PreConsumeCouponGoodsItem> goodsItem { get; set; }
        /// <summary>
        /// 登录CODE
        /// </summary>
        public string LoginCode { get; set; }
    }


    /// <summary>
    /// 返回实体
    /// </summary>
    public class YSCalcCouponCouponItem
    {
        /// <summary>
        /// Coupon entry returned by the calculation. Unlike YsCanUseCoupon, it keeps couponType as
        /// a string and the usable window as strings, so callers parse those themselves.
        /// </summary>
        public int? couponDeductionMoney { get; set; }
        public int? couponId { get; set; }
        public string couponName { get; set; }
        public string couponType { get; set; }
        public int? couponUserId { get; set; }
        public int? discount { get; set; }
        public int? lessCustomer { get; set; }
        public string usableEndTime { get; set; }
        public string usableStartTime { get; set; }
        public int? useScope { get; set; }
    }

    /// <summary>
    /// 返回实体
    /// </summary>
    public class YSCalcCouponGoodsDetailsItem
    {
        public int? lineNumber { get; set; }
        /// <summary>
        /// quantity is double? here but float in PreConsumeCouponGoodsItem. Copying a request
        /// quantity into this shape widens it, and copying it back narrows it.
        /// </summary>
        public double? quantity { get; set; }
        public string upc { get; set; }
        public int? salePrice { get; set; }
        public int? couponDeductionMoney { get; set; }
        public int? couponId { get; set; }
        public int? couponUserId { get; set; }
    }

    /// <summary>
    /// 返回实体
    /// </summary>
    public class YsCalcCouponDeductionMoney
    {
        /// <summary>
        /// Top-level calculation result. coupon and goodsDetails are lists that stay null, not
        /// empty, if they are never assigned.
        /// </summary>
        public List<YSCalcCouponCouponItem> coupon { get; set; }
        public int? enableAutoAddStore { get; set; }
        public List<YSCalcCouponGoodsDetailsItem> goodsDetails { get; set; }
        public string shopAdminId { get; set; }
        public string shopId { get; set; }
        public int? status { get; set; }
    }

    /// <summary>
    /// 商品实体
    /// </summary>
    public class YsCalcCouponGoodsItemItem
    {
        /// <summary>
        /// Holds the same fields as PreConsumeCouponGoodsItem, but lineNumber and quantity are
        /// nullable here and quantity is a double rather than a float.
        /// </summary>
        public string productBrandCode { get; set; }
        public string productCategoryCode { get; set; }
        public int? lineNumber { get; set; }
        public double? quantity { get; set; }
        public string upc { get; set; }
        public int? salePrice { get; set; }
        public int? totalPayMoney { get; set; }
        /// <summary>
        /// 是否特价商品0否1是
        /// </summary>
        public int? isSpecProduct { get; set; }
    }

    /// <summary>
    /// Lock request: a single couponUserId with its couponDeductionMoney, plus the goods lines
    /// typed as YsCalcCouponGoodsItemItem. shopId is int? here.
    /// </summary>
    public class YSLockCouponRequst
    {
        /// <summary>
        /// 优惠券抵扣金额
        /// </summary>
        public int? couponDeductionMoney { get; set; }
        public int? couponUserId { get; set; }
        public int? enableAutoAddStore { get; set; }
        public List<YsCalcCouponGoodsItemItem> goodsItem { get; set; }
        public string shopAdminId { get; set; }
        public int? shopId { get; set; }
        public string userId { get; set; }
        /// <summary>
        /// 登录CODE
        /// </summary>
        public string LoginCode { get; set; }
    }

    #endregion

    #region  获取当前会员的可用优惠券列表

    /// <summary>
    /// 钱包优惠券实体类
    /// </summary>
    public class YsCanUseCoupon
    {
        public int? couponDeductionMoney { get; set; }
        public int? couponId { get; set; }
        public string couponName { get; set; }
        public int? couponType { get; set; }
        public int? couponUserId { get; set; }
        public int? discount { get; set; }
        public DateTime? endTime { get; set; }
        public int? lessCustomer { get; set; }
        public int? preSharing { get; set; }
        public long? shopAdminId { get; set; }
        /// <summary>
        /// startTime is a string while endTime, usableStartTime and usableEndTime are DateTime?, so
        /// the two start values need different handling.
        /// </summary>
        public string startTime { get; set; }
        public DateTime? usableEndTime { get; set; }
        public DateTime? usableStartTime { get; set; }
        public int? useScope { get; set; }
    }

    /// <summary>
    /// 商品实体
    /// </summary>
    public class ListCanUseCouponGoodsItem
    {
        /// <summary>
        /// 优惠券使用的品牌码
        /// </summary>
        public string productBrandCode { get; set; }
        public string productCategoryCode { get; set; }
        /// <summary>
        /// 商品项编号
        /// </summary>
        public int? lineNumber { get; set; }
        /// <summary>
        /// 商品数量
        /// </summary>
        public double quantity { get; set; }
        /// <summary>
        /// 商品码（SKU）
        /// </summary>
        public string upc { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        public int? salePrice { get; set; }
        /// <summary>
        /// 实收小计
        /// </summary>
        public int? totalPayMoney { get; set; }
        /// <summary>
        /// 是否特价商品0否1是
        /// </summary>
        public int? isSpecProduct { get; set; }
        /// <summary>
        /// 是否优价商品0否1是
        /// </summary>
        public int? isPrefProduct { get; set; }
    }

    /// <summary>
    /// Request for the member's usable coupons. shopAdminId and shopId are int? here, and
    /// couponUserId may stay null.
    /// </summary>
    public class YSListCanUseCouponRequst
    {
        public int? couponUserId { get; set; }
        public int? enableAutoAddStore { get; set; }
        /// <summary>
        /// 商品信息 
        /// </summary>
        public List<ListCanUseCouponGoodsItem> goodsItem { get; set; }
        public int? shopAdminId { get; set; }
        public int? shopId { get; set; }
        public string userId { get; set; }
        /// <summary>
        /// 登录CODE
        /// </summary>
        public string LoginCode { get; set; }
    }

    #endregion

    #region  订单使用优惠券

    /// <summary>
    /// 优惠券
    /// </summary>
    public class PreConsumeCouponCoupon
    {
        /// <summary>
        /// Only the coupon id is carried when coupons are applied to an order.
        /// </summary>
        public int? couponId { get; set; }
    }

    /// <summary>
    /// 订单使用优惠券请求
    /// </summary>
    public class YSAfterConsumeCouponRequst
    {
        public int? enableAutoAddStore { get; set; }
        public int? orderPayMoney { get; set; }
        public long? shopAdminId { get; set; }
        public long? shopId { get; set; }
        public int? status { get; set; }
        /// <summary>
        /// thirdOrderId and flowNo are the same pair of string fields that YSUploadOrderRequst
        /// carries.
        /// </summary>
        public string thirdOrderId { get; set; }
        public string userId { get; set; }
        public string flowNo { get; set; }
        /// <summary>
        /// 可使用的优惠券
        /// </summary>
        public List<PreConsumeCouponCoupon> coupon { get; set; }
        /// <summary>
        /// 登录CODE
        /// </summary>
        public string LoginCode { get; set; }
    }

    /// <summary>
    /// 订单商品实体
    /// </summary>
    public class UploadOrderGoodsDetailsItem
    {
        /// <summary>
        /// integral is a double? and integration an int?, matching the same pair of fields on
        /// YSUploadOrderRequst.
        /// </summary>
        public string brandCode { get; set; }
        public int? couponDeductionMoney { get; set; }
        public int? discount { get; set; }
        public string goodTypeId { get; set; }
        public string goodsCode { get; set; }
        /// <summary>商品ID</summary>
        public string goodsId { get; set; }
        /// <summary>商品名称</summary>
        public string goodsName { get; set; }
        /// <summary>积分返点</summary>
        public double? integral { get; set; }
        /// <summary>积分</summary>
        public int? integration { get; set; }
        /// <summary>是否参与积分抵扣1=参与;0=不参与</summary>
        public int? isCalScore { get; set; }
        /// <summary>是否特价</summary>
        public int? isSpecProduct { get; set; }
        public int? payMoney { get; set; }
        public int? price { get; set; }
        public double? quantity { get; set; }
        public int? salePrice { get; set; }
        /// <summary>商品类型</summary>        
        public int? scatType { get; set; }
        public int? specDeductionMoney { get; set; }
        public string upc { get; set; }
    }

    /// <summary>
    /// 支付列表
    /// </summary>
    public class UploadOrderPayListsItem
    {
        public string erpPayName { get; set; }
        public string erpPayTypeCode { get; set; }
        public string orderId { get; set; }
        public int? payMoney { get; set; }
        public int? payType { get; set; }
        public string thirdOrderId { get; set; }
    }

    /// <summary>
    /// Order upload request: order-level totals and deductions, the goods lines, and payLists
    /// holding one entry per payment. couponIds is a single string, not a list like the coupon list
    /// in YSAfterConsumeCouponRequst.
    /// </summary>
    public class YSUploadOrderRequst
    {
        /// <summary>
        /// A raw string, so any structured extra data has to be turned into text by the caller.
        /// </summary>
        public string additionalProperties { get; set; }
        public int? couponDeductionMoney { get; set; }
        public string couponIds { get; set; }
        public string createTime { get; set; }
        public int? discountDeductionMoney { get; set; }
        public List<UploadOrderGoodsDetailsItem> goodsDetails { get; set; }
        public double? integral { get; set; }
        public int? integration { get; set; }
        public int? isCalcIntegration { get; set; }
        public string memberId { get; set; }
        public int? money { get; set; }
        public List<UploadOrderPayListsItem> payLists { get; set; }
        public int? payMoney { get; set; }
        public int? platformType { get; set; }
        public int? redDeductionMoney { get; set; }
        public string thirdOrderId { get; set; }
        public string flowNo { get; set; }
        /// <summary>
        /// 登录CODE
        /// </summary>
        public string LoginCode { get; set; }
    }

    /// <summary>
    /// 商品实体
    /// </summary>
    public class UploadRefundOrderGoodsDetails
    {
        /// <summary>数量</summary>
        public double? number { get; set; }
        /// <summary>实退金额(单位:分)</summary>
        public int? payMoney { get; set; }
        /// <summary>upc</summary>
        public string upc { get; set; }
        /// <summary>商品类型：函数scatType</summary>
        public int? scatType { get; set; }
    }

    /// <summary>
    /// 退单实体
    /// </summary>
    public class YSUploadRefundOrderRequst
    {
        /// <summary>ERP订单ID</summary>
        public string orderId { get; set; }
        /// <summary>
        /// The refund request names the ERP order by orderId and lists refunded lines, whose
        /// payMoney is in fen according to that class's comment.
        /// </summary>
        public int? platformType { get; set; }
        /// <summary>
        /// 商品列表
        /// </summary>
        public List<UploadRefundOrderGoodsDetails> goodsDetails { get; set; }
        /// <summary>
        /// 登录CODE
        /// </summary>
        public string LoginCode { get; set; }
    }

    #endregion
}
