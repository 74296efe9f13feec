using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 订单列表商品
    /// </summary>
    public class YSOrderEntryEntity
    {
        /// <summary>
        /// 订单id
        /// </summary>
        public string orderId { set; get; }
        /// <summary>
        /// 更改单标记
        /// </summary>
        public int changeOrderTag { set; get; }
        /// <summary>
        /// Times are kept as raw strings throughout this entity, so no date format is enforced when
        /// reading.
        /// </summary>
        public string createTime { set; get; }
        /// <summary>
        /// 数据类型（0-线上数据 1-历史数据)
        /// </summary>
        public int dataType { set; get; }
        /// <summary>
        /// 子订单id
        /// </summary>        
        public string orderItemId { set; get; }
        /// <summary>
        /// 原价
        /// </summary>
        public double originalPrice { set; get; }
        /// <summary>
        /// 金额
        /// </summary>
        public double price { set; get; }
        /// <summary>
        /// product_code
        /// </summary>
        public string productCode { set; get; }
        /// <summary>
        /// 商品id
        /// </summary>
        public string productId { set; get; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string productName { set; get; }
        /// <summary>
        /// 数量
        /// </summary>
        public double quantity { set; get; }
        /// <summary>
        /// 销售价格
        /// </summary>
        public double sellPrice { set; get; }
        /// <summary>
        /// 发货数量
        /// </summary>
        public double sendQuantity { set; get; }
        /// <summary>
        /// skuId
        /// </summary>
        public string skuId { set; get; }
        /// <summary>
        /// sku名称
        /// </summary>
        public string skuName { set; get; }
        /// <summary>
        /// 分行金额
        /// </summary>
        public double itemAmount { set; get; }
        /// <summary>
        /// 第三方商品编码
        /// </summary>
        public string thirdProductCode { set; get; }
        /// <summary>
        /// 单位
        /// </summary>
        public string unit { set; get; }
        /// <summary>
        /// upc
        /// </summary>
        public string upcCode { set; get; }
    }

    /// <summary>
    /// 订单实体
    /// </summary>
    public class YSOrderEntity
    {
        /// <summary>
        /// 备注
        /// </summary>
        public string caution { set; get; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public string memberId { set; get; }
        /// <summary>
        /// 订单业务状态
        /// </summary>
        public int orderBusinessStatus { set; get; }
        /// <summary>
        /// 订单类型（业务类型）
        /// </summary>
        public int orderBusinessType { set; get; }
        /// <summary>
        /// 订单完成时间
        /// </summary>
        public string orderFinishTime { set; get; }
        /// <summary>
        /// 订单ID
        /// </summary>
        public string orderId { set; get; }
        /// <summary>
        /// 订单项集合
        /// </summary>
        public List<YSOrderEntryEntity> orderItemVoList { set; get; }
        /// <summary>
        /// 订单退单状态
        /// </summary>
        public int orderRefundStatus { set; get; }
        /// <summary>
        /// 订单来源类型
        /// </summary>
        public int orderSource { set; get; }
        /// <summary>
        /// 订单状态
        /// </summary>
        public int orderStatus { set; get; }
        /// <summary>
        /// 下单时间
        /// </summary>
        public string orderTime { set; get; }
        /// <summary>
        /// 订单总额
        /// </summary>
        public double orderTotal { set; get; }
        /// <summary>
        /// 付款状态
        /// </summary>
        public int payType { set; get; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public int payWay { set; get; }
        /// <summary>
        /// 平台类型
        /// </summary>
        public int platformType { set; get; }
        /// <summary>
        /// 手续费
        /// </summary>
        public double poundageFee { set; get; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public double productCouponMoney { set; get; }
        /// <summary>
        /// 收货人地址
        /// </summary>
        public string recipientAddress { set; get; }
        /// <summary>
        /// 收货人姓名
        /// </summary>
        public string recipientName { set; get; }
        /// <summary>
        /// 收货人手机号
        /// </summary>
        public string recipientPhone { set; get; }
        /// <summary>
        /// 运费金额
        /// </summary>
        public double shippingFee { set; get; }
        /// <summary>
        /// 指定配送时间
        /// </summary>
        public string specifiedDeliveryTime { set; get; }
        /// <summary>
        /// 终端类型
        /// </summary>
        public int terminalType { set; get; }
        /// <summary>
        /// 三方取单号
        /// </summary>
        public string thirdDaySeq { set; get; }
        /// <summary>
        /// 外卖单Id
        /// </summary>
        public string thirdOrderId { set; get; }
        /// <summary>
        /// 用户Id
        /// </summary>
        public string userId { set; get; }
        /// <summary>
        /// 用户支付金额
        /// </summary>
        public double userPayMoney { set; get; }
        /// <summary>
        /// ERP订单状态(0_未审核 1-已审核 2-已确认 3-已回退 4-已弃审)
        /// </summary>
        public string Sheet_status { set; get; }
        /// <summary>
        /// 转换状态(0-未转换 1-已转换 8-异常)
        /// </summary>
        public string TransFlag { set; get; }
        /// <summary>
        /// 配送方式(1-到店 送货 2-到店 自提)
        /// </summary>
        public int shippingType { set; get; }
        /// <summary>
        /// 退款单集合
        /// </summary>
        public List<YSReturnOrderEntity> orderRefundVo { set; get; }
    }
}
