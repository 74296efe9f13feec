namespace FenveLix
{
    /// <summary>
    /// 设置卡券支付密码（或者修改）
    /// </summary>
    public class Request_ShoppingCardUpdatePayPwd_ReqData
    {
        /// <summary>
        /// All fields default to empty; oldPassword stays empty for newer clients as its comment
        /// says.
        /// </summary>
        public Request_ShoppingCardUpdatePayPwd_ReqData()
        {
            cardNumber = string.Empty;
            operateType = string.Empty;
            newPassoword = string.Empty;
            oldPassword = string.Empty;
        }

        /// <summary>
        /// 卡号
        /// </summary>
        public string cardNumber { get; set; }
        /// <summary>
        /// 操作类型（0 、1兼容旧版接口 其他：appwechat）
        /// </summary>
        public string operateType { get; set; }
        /// <summary>
        /// 新密码
        /// </summary>
        public string newPassoword { get; set; }
        /// <summary>
        /// 3.0以上版本都传的空(只做兼容)
        /// </summary>
        public string oldPassword { get; set; }
    }
}
