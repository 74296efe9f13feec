/*
 * Request payload for uploading a refund: the order id, the platform flag, and one line per
 * refunded item.
 */
using System.Collections.Generic;

namespace FenveLix
{
    public class Request_UploadRefundOrder_ReqData
    {
        /// <summary>
        /// 二平台订单ID
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 平台标志码
        /// </summary>
        public int? platformType { get; set; }

        /// <summary>
        /// Has no default, so it is null until a caller assigns a list.
        /// </summary>
        public List<Request_UploadRefundOrder_GoodsDetails_ReqData> goodsDetails { get; set; }
    }

    public class Request_UploadRefundOrder_GoodsDetails_ReqData
    {
        /// <summary>
        /// Quantity is a nullable double, so fractional amounts such as weighed goods can be sent
        /// alongside scatType.
        /// </summary>
        public double? number { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public int? payMoney { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string upc { get; set; }
        /// <summary>
        /// 称样式：0手动输入，1电子秤，2Pos称
        /// </summary>
        public int? scatType { get; set; }
    }
}
