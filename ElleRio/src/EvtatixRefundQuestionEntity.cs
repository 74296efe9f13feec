using System.Runtime.Serialization;
namespace ElleRio
{
    /// <summary>
    /// 迅雷付款券/交易查询 实体
    /// </summary>
    [DataContract]
 public   class EvtatixRefundQuestionEntity
    {
        /// <summary>
        /// 金额流水号
        /// </summary>
        [DataMember]
        public double FlowId { get; set; }//(number, none), unique

     
        /// <summary>
        /// 迅雷订单编号
        /// </summary>
        [DataMember]
        public string OnlineTradeNo { get; set; }//(string, 19),null

        /// <summary>
        /// 支付时间
        /// </summary>
        [DataMember]
        public string PayTime { get; set; }//(date, none),null

        /// <summary>
        /// 支付方式
        /// </summary>
        [DataMember]
        public string FundBills { get; set; } //(string, 32),null
     
        /// <summary>
        /// 实付金额
        /// </summary>
        [DataMember]
        public double PayAmt { get; set; }// (number, none),null

        /// <summary>
        /// 交易标识
        /// </summary>
        [DataMember]
        public string TransFlag { get; set; }//(string, 1),null//(cTrans_Flag)
    }
}
