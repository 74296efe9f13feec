namespace JalnoVo
{
    /// <summary>
    /// 微信支付
    /// </summary>
    public class ConfirmState
    {
        /// <summary>
        /// data(MD5)
        /// </summary>
        public ConfirmStateEntry data { get; set; }
        /// <summary>
        /// 交易状态
        /// 1: 交易成功
        /// 2: 交易失败
        /// 3: 交易待付款
        /// 4: 交易关闭
        /// 5: 用户支付中
        /// 子系统通过定时查询微信web平台接口，判断交易单状态，零售系统对于3-5的状态请继续查询，对于2-4的状态不再查询
        /// </summary>
        public string extInfo { get; set; }
        /// <summary>
        /// 接口返回编码000：成功,100：access_token过期,200：域名被封禁,300：签名机制发生变化，需升级,400：请求参数不正确,500：微信端支付配置错误,600：(目前是指微信服务异常)记录下message中的链接tradeno，可以根据邮件里的地址查询微信渠道的结果.也可以与技术支持联系。,900：未知错误
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 开发人员要看的msg
        /// </summary>
        public string devmsg { get; set; }
        /// <summary>
        /// Set by the caller and not derived from code; it can disagree with code unless the caller
        /// keeps the two in step.
        /// </summary>
        public bool IsOk { get; set; }
    }
    /// <summary>
    /// data({GuidStr，OpenId})
    /// </summary>
    public class ConfirmStateEntry
    {
        /// <summary>
        /// 终端生成的唯一标识GUID,请确保总部的唯一性，以和其他终端的标识进行区分
        /// </summary>
        public string GuidStr { get; set; }
        /// <summary>
        /// openId从wx.getUserInfo得到
        /// </summary>
        public string OpenId { get; set; }
    }
}
