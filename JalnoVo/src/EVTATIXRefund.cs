using System.Collections.Generic;

namespace JalnoVo
{
    /// <summary>
    /// 外卖平台退款单（历史订单查询结果中订单的 orderRefundVo）
    /// </summary>
    public class EVTATIXRefund
    {
        /// <summary>
        /// 退款单号
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 退款类型：1-部分退款（foodDetail 为退款商品），2-整单退款
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 退款金额
        /// </summary>
        public double? money { get; set; }
        /// <summary>
        /// 退款商品明细
        /// </summary>
        public List<EVTATIXRetailEntry> foodDetail { get; set; }
    }

    /// <summary>
    /// 外卖平台历史订单查询结果（一页）
    /// </summary>
    public class QuerOrderData
    {
        public QuerOrderPage data { get; set; }
    }

    public class QuerOrderPage
    {
        public List<EVTATIXRetail> results { get; set; }
    }
}
