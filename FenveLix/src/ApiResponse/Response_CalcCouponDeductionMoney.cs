using System.Collections.Generic;

namespace FenveLix.ApiResponse
{
    /// <summary>
    /// 优惠券计算
    /// </summary>
    public class Response_CalcCouponDeductionMoney
    {
        /// <summary>
        /// 优惠券详情
        /// </summary>          
        public List<CalcCoupon_CouponItem> coupon { get; set; }
        /// <summary>
        /// (不传是优惠券查询) 1标识优惠券计算 0标识优惠券使用
        /// </summary>          
        public int? enableAutoAddStore { get; set; }
        /// <summary>
        /// 商品列表
        /// </summary>          
        public List<CalcCoupon_GoodsDetailsItem> goodsDetails { get; set; }
        /// <summary>
        /// 当前联盟的商户账户ID
        /// </summary>          
        public string shopAdminId { get; set; }
        /// <summary>
        /// 当前联盟的商铺ID
        /// </summary>          
        public string shopId { get; set; }
        /// <summary>
        /// 优惠券状态 接口异常时定义   0表过期，1表未过期
        /// </summary>          
        public int? status { get; set; }
    }

    /// <summary>
    /// 优惠券详情
    /// </summary> 
    public class CalcCoupon_CouponItem
    {
        /// <summary>
        /// 优惠券抵扣金额
        /// </summary>          
        public int? couponDeductionMoney { get; set; }
        /// <summary>
        /// 优惠券ID
        /// </summary>          
        public int? couponId { get; set; }
        /// <summary>
        /// 优惠券名称
        /// </summary>          
        public string couponName { get; set; }
        /// <summary>
        /// 优惠券类型(扣次卡（次卡编码|L或次卡|内码）小计算价场景用|预充值|优惠券)
        /// </summary>          
        public string couponType { get; set; }
        /// <summary>
        /// 优惠券用户表的id
        /// </summary>          
        public int? couponUserId { get; set; }
        /// <summary>
        /// 优惠券折扣（商品大于0时返回）
        /// </summary>          
        public int discount { get; set; }
        /// <summary>
        /// 顾客交易金额必须满足的最小值
        /// </summary>          
        public int? lessCustomer { get; set; }
        /// <summary>
        /// 可使用的优惠券结束时间格式
        /// </summary>          
        public string usableEndTime { get; set; }
        /// <summary>
        /// 可使用的优惠券起始时间起始时间时分秒（固定返回 00：00：00）
        /// </summary>          
        public string usableStartTime { get; set; }
        /// <summary>
        /// 优惠券使用的范围全单折扣（0表全单折扣1表折扣，2表折扣仅限门市方(不传时计算为未知值)
        /// </summary>          
        public int? useScope { get; set; }
    }

    /// <summary>
    /// 商品列表
    /// </summary> 
    public class CalcCoupon_GoodsDetailsItem
    {
        /// <summary>
        /// 交易明细id
        /// </summary>          
        public int? lineNumber { get; set; }
        /// <summary>
        /// 数量（收银系统购买的数量，比如购买重量为1kg,那么此处的数量为1000）
        /// </summary>          
        public double? quantity { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>          
        public string upc { get; set; }
        /// <summary>
        /// 销售价（收银系统的商品价格，精确到最低单位分）
        /// </summary>          
        public int? salePrice { get; set; }
        /// <summary>
        /// 优惠金额（优惠券的优惠金额，不占新会员操作员预算）
        /// </summary>          
        public int? couponDeductionMoney { get; set; }
        /// <summary>
        /// 优惠券id
        /// </summary>          
        public int? couponId { get; set; }
        /// <summary>
        /// 优惠券用户id
        /// </summary>          
        public int? couponUserId { get; set; }
    }
}
