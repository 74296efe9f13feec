namespace FenveLix
{
    /// <summary>
    /// 修改会员支付密码
    /// </summary>
    public class Request_ModifyMemberPayPwd_ReqData
    {
        /// <summary>
        /// All fields default to empty strings.
        /// </summary>
        public Request_ModifyMemberPayPwd_ReqData()
        {
            newPayPwd = string.Empty;
            oldPayPwd = string.Empty;
            userId = string.Empty;
        }

        /// <summary>
        /// 新支付密码
        /// </summary>
        public string newPayPwd { get; set; }
        /// <summary>
        /// 旧支付密码
        /// </summary>
        public string oldPayPwd { get; set; }
        /// <summary>
        /// 会员微信openId
        /// </summary>
        public string userId { get; set; }
    }
}
