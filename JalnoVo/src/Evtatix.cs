namespace JalnoVo
{
    /// <summary>
    /// Payment channel mapping; switch_flag is 0 for off, 1 for reverse scan, and 2 for both
    /// directions.
    /// </summary>
    public class Evtatix
    {
        /// <summary>
        /// 支付ID
        /// </summary>
        public string pay_type { get; set; }

        /// <summary>
        /// 本地支付方式Id
        /// </summary>
        public string channels { get; set; }

        /// <summary>
        /// 转接开关 0 = 关闭转接,1 = 反扫转接,2 = 正扫和反扫转接
        /// </summary>
        public string switch_flag { get; set; }

        /// <summary>
        /// 支付名称
        /// </summary>
        public string chann_desc { get; set; }

        /// <summary>
        /// 优惠券key
        /// </summary>
        public string couponType { get; set; }

        /// <summary>
        /// 通道ID
        /// </summary>
        public string payType { get; set; }

        /// <summary>
        /// 支付名称
        /// </summary>
        public string channelDesc { get; set; }
    }
}
