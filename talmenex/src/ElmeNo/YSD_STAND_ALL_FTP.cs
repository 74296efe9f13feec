namespace talmenex.ElmeNo
{
    /// <summary>
    /// Reply to a transaction lookup or refund. Every field is a string exactly as the service sent
    /// it, so amounts and times are not parsed or range-checked here; a field missing from the
    /// reply stays null.
    /// </summary>
    public class YSDReCallReslutInfo
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public string resultCode { get; set; }
        /// <summary>
        /// 返回信息
        /// </summary>
        public string resultMessage { get; set; }
        /// <summary>
        /// 商户号
        /// </summary>
        public string merchantNo { get; set; }
        /// <summary>
        /// 终端号
        /// </summary>
        public string terminalNo { get; set; }
        /// <summary>
        /// 受理流水
        /// </summary>
        public string traceNo { get; set; }        
        /// <summary>
        /// 批次号
        /// </summary>
        public string batchNo { get; set; }
        /// <summary>
        /// 交易金额
        /// </summary>
        public string transAmount { get; set; }
        /// <summary>
        /// 退货金额
        /// </summary>
        public string refundAmount { get; set; }
        /// <summary>
        /// 交易时间
        /// </summary>
        public string transTime { get; set; }
        /// <summary>
        /// 参考号
        /// </summary>
        public string referNo { get; set; }
        /// <summary>
        /// 订单ID
        /// </summary>
        public string cposOrderId { get; set; }
        /// <summary>
        /// 渠道内部ID
        /// </summary>
        public string itpOrderId { get; set; }
        /// <summary>
        /// 渠道内部ID
        /// </summary>
        public string chnOrderId { get; set; }
        /// <summary>
        /// 退货状态
        /// </summary>
        public string refundStatus { get; set; }
        /// <summary>
        /// 交易渠道
        /// </summary>
        public string tradeChannel { get; set; }
        /// <summary>
        /// 错误描述
        /// </summary>
        public string errorDesc { get; set; }
    }
    /// <summary>
    /// Reply to a terminal sign-in. keyLength and algType are single-character codes whose meanings
    /// are listed on the properties; the key fields should be read together with them and with the
    /// matching check value. Nothing here validates a key against its check value.
    /// </summary>
    public class YSDSignInReslutInfo
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public string resultCode { get; set; }
        /// <summary>
        /// 返回信息
        /// </summary>
        public string resultMessage { get; set; }
        /// <summary>
        /// 批次号
        /// </summary>
        public string batchNo { get; set; }
        /// <summary>
        /// 服务器生成的会话ID
        /// </summary>
        public string sessionID { get; set; }
        /// <summary>
        /// 双密钥商户标识
        /// </summary>
        public string doubMchntFlag { get; set; }
        /// <summary>
        /// 分段取值，保留未用
        /// </summary>
        public string singAmtLimit { get; set; }
        /// <summary>
        /// 密钥长度标识:0 8字节 1 16字节 2 24字节
        /// </summary>
        public string keyLength { get; set; }
        /// <summary>
        /// 密钥加解密算法 0:不启用密钥加密 1:自定义密钥算法 2:DES 3:AES128
        /// </summary>
        public string algType { get; set; }
        /// <summary>
        /// MAC密钥
        /// </summary>
        public string macKey { get; set; }
        /// <summary>
        /// MAC密钥校验值
        /// </summary>
        public string macKeycheckValue { get; set; }
        /// <summary>
        /// PIN密钥
        /// </summary>
        public string pik { get; set; }
        /// <summary>
        /// PIN密钥校验值
        /// </summary>
        public string pikCheckValue { get; set; }
        /// <summary>
        /// TDK密钥
        /// </summary>
        public string tdk { get; set; }
        /// <summary>
        /// TDK密钥校验值
        /// </summary>
        public string tdkCheckValue { get; set; }
    }

}
