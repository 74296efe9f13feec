using System.Collections.Generic;

namespace FenveLix
{
    /// <summary>
    /// 计算红包优惠券的抵扣金额
    /// </summary>
    public class Request_CalcCouponDeductionMoney_ReqData
    {
        /// <summary>
        /// 优惠券主键ID（只传入USERID的时候表示选择最优顺序使用优惠券）
        /// </summary>
        public int? couponUserId { get; set; }
        /// <summary>
        /// 是否启用存储店铺（取值{0false|1true})
        /// </summary>
        public int? enableAutoAddStore { get; set; }
        /// <summary>
        /// 单品列表
        /// </summary>
        public List<CalcCouponDeductionMoney_GoodsItemItem> goodsItem { get; set; }
        /// <summary>
        /// 门店账号ID
        /// </summary>
        public string shopAdminId { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public int? shopId { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public string userId { get; set; }
    }
    /// <summary>
    /// One sale line used for coupon deduction; money fields are in fen (cents).
    /// </summary>
    public class CalcCouponDeductionMoney_GoodsItemItem
    {
        /// <summary>
        /// 商品品牌代码
        /// </summary>
        public string productBrandCode { get; set; }
        /// <summary>
        /// 商品分类代码
        /// </summary>
        public string productCategoryCode { get; set; }
        /// <summary>
        /// 行数
        /// </summary>
        public int? lineNumber { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public double? quantity { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string upc { get; set; }
        /// <summary>
        /// 销售价(分)
        /// </summary>
        public int? salePrice { get; set; }
        /// <summary>
        /// 总支付金额(分)
        /// </summary>
        public int? totalPayMoney { get; set; }
        /// <summary>
        /// 是否参与特价活动 (0false、1true)
        /// </summary>
        public int? isSpecProduct { get; set; }
    }
}
