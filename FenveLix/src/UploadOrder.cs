namespace FenveLix {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 订单上传请求对象
    /// </summary>
    public class Request_UploadOrder_ReqData {

        /// <summary>
        /// 预留：额外得参数字段(JSON)
        /// </summary>
        public string additionalProperties {
            // Free-form JSON string, sent as-is.
            get;
            set;
        }


        /// <summary>
        /// 优惠券金额抵扣，(单位:分)
        /// </summary>
        public Nullable<int> couponDeductionMoney {
            get;
            set;
        }

        /// <summary>
        /// 本次抵扣的优惠券Id
        /// </summary>
        public string couponIds {
            get;
            set;
        }

        /// <summary>
        /// 下单时间(格式:20180408143421)
        /// </summary>
        public string createTime {
            get;
            set;
        }

        /// <summary>
        ///会员折扣抵扣，(单位:分)
        /// </summary>
        public Nullable<int> discountDeductionMoney {
            get;
            set;
        }

        /// <summary>
        /// 商品明细
        /// </summary>
        public List<UploadOrder_GoodsDetailsItem> goodsDetails {
            get;
            set;
        }

        /// <summary>
        /// 本次订单交易积分（此项必传）
        /// </summary>
        public Nullable<double> integral {
            // Marked mandatory, yet nullable; leaving it null omits the value.
            get;
            set;
        }

        /// <summary>
        ///会员等级折扣抵扣余额 (单位:分)
        /// </summary>
        public Nullable<int> integration {
            get;
            set;
        }

        /// <summary>
        /// 是否计算交易积金
        /// </summary>
        public Nullable<int> isCalcIntegration {
            get;
            set;
        }

        /// <summary>
        ///会员id
        /// </summary>
        public string memberId {
            get;
            set;
        }

        /// <summary>
        ///交易总金额(单位:分)
        /// </summary>
        public Nullable<int> money {
            // Order total in fen, e.g. 12.50 is 1250; deductions and payMoney are in the same
            // unit.
            get;
            set;
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public List<UploadOrder_PayListsItem> payLists {
            get;
            set;
        }

        /// <summary>
        ///会员实付款金额(单位:分)
        /// </summary>
        public Nullable<int> payMoney {
            get;
            set;
        }

        /// <summary>
        ///订单平台类型
        /// </summary>
        public Nullable<int> platformType {
            get;
            set;
        }

        /// <summary>
        ///卡劵金额抵扣，本次传0(单位:分)
        /// </summary>
        public Nullable<int> redDeductionMoney {
            // Per its comment, always sent as 0 for now.
            get;
            set;
        }

        /// <summary>
        ///第三方坐标流水
        /// </summary>
        public string thirdOrderId {
            get;
            set;
        }

        /// <summary>
        /// 订单流水号
        /// </summary>
        public string flowNo { get; set; }

    }

    /// <summary>
    /// 商品明细(数据体)
    /// </summary>
    public class UploadOrder_GoodsDetailsItem {

        /// <summary>
        /// 商品品牌
        /// </summary>
        public string brandCode {
            // One goods line of an uploaded order; money values in fen.
            get;
            set;
        }

        /// <summary>
        /// 商品优惠券抵扣金额(单位:分)
        /// </summary>
        public Nullable<int> couponDeductionMoney {
            get;
            set;
        }

        /// <summary>
        /// 商品折扣(单位:分)
        /// </summary>
        public Nullable<int> discount {
            get;
            set;
        }

        /// <summary>
        /// 商品分类ID
        /// </summary>
        public string goodTypeId {
            get;
            set;
        }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string goodsCode {
            get;
            set;
        }

        /// <summary>
        /// 商品ID
        /// </summary>
        public string goodsId {
            get;
            set;
        }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string goodsName {
            get;
            set;
        }

        /// <summary>
        /// 商品积分（注：此项不为空，表示对此商品赠积分，否则计算赠积分）
        /// </summary>
        public Nullable<double> integral {
            // A non-null value fixes this line's points; null lets the service compute them.
            get;
            set;
        }

        /// <summary>
        /// 商品赠积金(单位:分)
        /// </summary>
        public Nullable<int> integration {
            get;
            set;
        }

        /// <summary>
        /// 是否计算返积分
        /// </summary>
        public Nullable<int> isCalScore {
            get;
            set;
        }

        /// <summary>
        /// 是否特价商品，与上传值保持一致
        /// </summary>
        public Nullable<int> isSpecProduct {
            get;
            set;
        }

        /// <summary>
        /// 商品实付款金额(单位:分)
        /// </summary>
        public Nullable<int> payMoney {
            get;
            set;
        }

        /// <summary>
        /// 商品单价(单位:分)
        /// </summary>
        public Nullable<int> price {
            get;
            set;
        }

        /// <summary>
        /// 数量，范围(0-999)
        /// </summary>
        public Nullable<double> quantity {
            // Allowed range 0 to 999; double allows weighed quantities.
            get;
            set;
        }

        /// <summary>
        /// 零售价(单位:分)
        /// </summary>
        public Nullable<int> salePrice {
            get;
            set;
        }

        /// <summary>
        /// 称样式：0手动输入，1电子秤，2Pos称
        /// </summary>
        public Nullable<int> scatType {
            // Same codes as the refund line: 0 manual, 1 electronic scale, 2 POS scale.
            get;
            set;
        }

        /// <summary>
        /// 商品特价减免金额(单位:分)
        /// </summary>
        public Nullable<int> specDeductionMoney {
            get;
            set;
        }

        /// <summary>
        /// 条码
        /// </summary>
        public string upc {
            get;
            set;
        }
    }

    /// <summary>
    /// 支付方式(数据体)
    /// </summary>
    public class UploadOrder_PayListsItem {

        /// <summary>
        /// 二级平台支付名称
        /// </summary>
        public string erpPayName {
            // One payment entry; several entries together make up the order's payment.
            get;
            set;
        }

        /// <summary>
        /// 二级平台支付代码
        /// </summary>
        public string erpPayTypeCode {
            get;
            set;
        }

        /// <summary>
        /// 二平台订单ID
        /// </summary>
        public string orderId {
            get;
            set;
        }

        /// <summary>
        /// 支付金额(单位:分)
        /// </summary>
        public Nullable<int> payMoney {
            get;
            set;
        }

        /// <summary>
        /// 平台支付方式(对应枚举PayTypeEnum)
        /// </summary>
        public Nullable<int> payType {
            // Value from the service's PayTypeEnum.
            get;
            set;
        }

        /// <summary>
        /// 第三方二级平台订单ID
        /// </summary>
        public string thirdOrderId {
            get;
            set;
        }
    }
}
