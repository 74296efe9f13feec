namespace FenveLix
{
    /// <summary>
    /// 消费卷查询
    /// </summary>
    public class Request_QueryCoupon_ReqData
    {

        /// <summary>
        /// 客户端IP
        /// </summary>
        public string remoteIp
        {
            get;
            set;
        }

        /// <summary>
        /// 卷码
        /// </summary>
        public string sn
        {
            get;
            set;
        }

        /// <summary>
        /// 卡券类型 8在线积分消费劵 9小票核销劵
        /// </summary>
        public int type
        {
            get;
            set;
        }

        /// <summary>
        /// type defaults to 6, which is neither of the 8 or 9 codes listed; callers set it
        /// explicitly.
        /// </summary>
        public Request_QueryCoupon_ReqData()
        {
            sn = string.Empty;
            type = 6;
            remoteIp = string.Empty;
        }
    }

    /// <summary>
    /// 消费券消费
    /// </summary>
    public class Request_Consume_ReqData
    {

        /// <summary>
        /// 消费次数
        /// </summary>
        public int num
        {
            get;
            set;
        }

        /// <summary>
        /// 客户端IP
        /// </summary>
        public string remoteIp
        {
            get;
            set;
        }

        /// <summary>
        /// 卷码
        /// </summary>
        public string sn
        {
            get;
            set;
        }

        /// <summary>
        /// 卡券类型 8在线积分消费劵 9小票核销劵
        /// </summary>
        public int type
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to one consumption with type 6; sn must be set by the caller.
        /// </summary>
        public Request_Consume_ReqData()
        {
            sn = string.Empty;
            num = 1;
            type = 6;
            remoteIp = string.Empty;
        }
    }
}
