using System;

namespace JalnoVo
{
    /// <summary>
    /// Wrapper around a query result.
    /// </summary>
    [Serializable]
    public class EvtatixQuerryResultReturnInfo
    {
        /// <summary>
        /// code starts at 1, so a reply that omits code keeps 1 rather than the int default of 0.
        /// </summary>
        public EvtatixQuerryResultReturnInfo()
        {
            this.code = 1;
        }
        /// <summary>
        /// 返回码
        /// </summary>
        public int code { get; set; }

        /// <summary>
        /// 返回说明
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 返回的data数据
        /// </summary>
        public EvtatixQuerryResult data { get; set; }
    }

    /// <summary>
    /// Payload of a query; the amounts are strings.
    /// </summary>
    [Serializable]
    public class EvtatixQuerryResult
    {
        /// <summary>
        /// 优惠信息
        /// </summary>
        public string coupon_amount { get; set; }
        /// <summary>
        /// 门店优惠
        /// </summary>
        public string shop_coupon_amount { get; set; }

        /// <summary>
        /// 小豆豆生成唯一标识
        /// </summary>
        public string sn { get; set; }

        /// <summary>
        /// 付款方式名称
        /// </summary>
        public string payment_method_name { get; set; }
    }
}
