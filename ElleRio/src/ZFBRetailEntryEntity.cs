using System.Runtime.Serialization;
namespace ElleRio
{
    /// <summary>
    /// 支付宝
    /// </summary>
    [DataContract]
    public class ZFBRetailEntryEntity
    {
        /// <summary>
        /// 金额流水号
        /// </summary>
        [DataMember]
        public string FlowId { get; set; }//(number, none), not null


        /// <summary>
        /// 单号
        /// </summary>
        [DataMember]
        public string SheetId { get; set; }//(string, 18), unique

        /// <summary>
        /// 线下交易编号
        /// </summary>
        [DataMember]
        public string OfflineTradeNo { get; set; }//(string, 19),not null
        /// <summary>
        /// 支付宝交易编号
        /// </summary>
        [DataMember]
        public string OnlineTradeNo { get; set; }//(string, 19),not null
        /// <summary>
        /// 线上交综合易编号（老值服务用//TradeNo＝OnlineTradeNo+@+OfflineTradeNo）
        /// </summary>
        [DataMember]
        public string TradeNo { get; set; }//(string, 65),not null
        /// <summary>
        /// 支付宝账号
        /// </summary>
        [DataMember]
        public string BuyerLogonID { get; set; }//(string, 65),not null
        /// <summary>
        /// 支付时间
        /// </summary>
        [DataMember]
        public string PayTime { get; set; }//(date, none),not null

        /// <summary>
        /// 支付方式
        /// </summary>
        [DataMember]
        public string FundBills { get; set; } //(string, 32),null

        /// <summary>
        /// 第三方支付平台编号 evtatix/zfb
        /// </summary>
        [DataMember]
        public string PayType { get; set; }//(string, 8),not null

        /// <summary>
        /// 实付金额
        /// </summary>
        [DataMember]
        public double PayAmt { get; set; }// (number, none),null


        /// <summary>
        /// 0改码 1付款
        /// </summary>
        [DataMember]
        public string PayCompletedType { get; set; }//(string, 1),null
           
    }
}
