using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 退单易库存商品
    /// </summary>
    public class YSReturnOrderEntryEntity
    {
        /// <summary>
        /// 金额
        /// </summary>
        public double price { get; set; }
        /// <summary>
        /// product_code
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// 商品id
        /// </summary>
        public string productId { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public double quantity { get; set; }
        /// <summary>
        /// 退款单号
        /// </summary>
        public string refundNo { get; set; }
        /// <summary>
        /// 退款明细
        /// </summary>
        public double refundPrice { get; set; }
        /// <summary>
        /// 销售价格
        /// </summary>
        public double sellPrice { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// upc
        /// </summary>
        public string upcCode { get; set; }
    }

    /// <summary>
    /// 退单易库存实体
    /// </summary>
    public class YSReturnOrderEntity
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        public string createTime { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public double money { get; set; }
        /// <summary>
        /// 原订单编号
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 原订单商品列表
        /// </summary>
        public List<YSReturnOrderEntryEntity> orderRefundItemVoList { get; set; }
        /// <summary>
        /// 退单来源
        /// </summary>
        public int orderSource { get; set; }
        /// <summary>
        /// 平台类型
        /// </summary>
        public int platformType { get; set; }
        /// <summary>
        /// 退款原因
        /// </summary>
        public string reason { get; set; }
        /// <summary>
        /// 系统退款编号
        /// </summary>
        public string refundNo { get; set; }
        /// <summary>
        /// 退配送费
        /// </summary>
        public double refundShippingMoney { get; set; }
        /// <summary>
        /// 退单状态
        /// </summary>
        public int refundStatus { get; set; }
        /// <summary>
        /// 退款类型
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// 用户id
        /// </summary>        
        public string userId { get; set; }

        /// <summary>
        /// ERP订单状态(0_未审核 1-已审核 2-已确认 3-已回退 4-已弃审)
        /// </summary>
        public string Sheet_status { set; get; }
        /// <summary>
        /// 转换状态(0-未转换 1-已转换 8-异常)
        /// </summary>
        public string TransFlag { set; get; }
    }
}
