namespace JalnoVo
{
    /// <summary>
    /// 查询优惠券接口的入参
    /// </summary>
    public class GetCouponCheckInfoEntity
    {
        /// <summary>
        /// 推广商户号
        /// </summary>
        public string app_id { get; set; }
         /// <summary>
        /// 消息类型
        /// </summary>
        public string api_code { get; set; }
        /// <summary>
        /// 业务流水号流水号16位版yyyyMMddHHmmssfff+4位流水号
        /// </summary>
        public string req_no { get; set; }
        /// <summary>
        /// 接口处理结果代码，SUCCESS 成功，FAIL失败
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 接口返回信息
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 系统时间戳系统当前时间戳 yyyyMMddHHmmssfff
        /// </summary>
        public string time_stamp { get; set; }
        /// <summary>
        /// 随机字符串必须保证字符串的唯一性，终端采用GUID算法生成
        /// </summary>
        public string nonce_str { get; set; }
        /// <summary>
        /// 
        /// 支付方式CASH现金VPAY京东E卡
        /// </summary>
        public string pay_method { get; set; }
        /// <summary>
        /// 京东E卡BIN目前有：/n 长期有效6173330000测试环境：125430000/n 180天有效6173350000测试环境：128036999/n 365天有效6173360000测试环境：128037999/n 730天有效6173370000测试环境：128038999/n 优惠券凭证
        /// </summary>
        public string cd_bin { get; set; }
        /// <summary>
        /// 支付金额以日元计，不带小数点
        /// </summary>
        public string pay_amt { get; set; }
        /// <summary>
        ///  私钥与加密串MD5格式串（md5（商户号 app_id，Api类型代码api_code，流水号req_no，系统时间戳time_stamp，当前时间戳time_stamp）
        /// </summary>
        public string sign { get; set; }
    }
}
