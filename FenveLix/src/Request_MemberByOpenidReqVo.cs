namespace FenveLix
{
    /// <summary>
    ///根据openid查询会员请求参数
    /// </summary>
    public class Request_MemberByOpenidReqVo
    {

        /// <summary>
        /// 微信openid
        /// </summary>
        public string openid
        {
            // Member lookup key; the service resolves the member from this WeChat openid.
            get;
            set;
        }
    }
}
