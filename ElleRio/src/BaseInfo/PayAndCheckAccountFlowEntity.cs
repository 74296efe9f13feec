using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 缴款及对账流水
	/// </summary>
	[DataContract]
    public class PayAndCheckAccountFlowEntity
    {
        /// <summary>
        /// 流水ID
        /// </summary>
        [DataMember] 
        public int FlowId { get; set; }

        /// <summary>
        /// 营业部
        /// </summary>
        [DataMember] 
        public string BranchId { get; set; }

        /// <summary>
        /// 缴款员
        /// </summary>
        [DataMember] 
        public string PayOperId { get; set; }

        /// <summary>
        /// 缴款日期
        /// </summary>
        [DataMember] 
        public string PayOperDate { get; set; }

        /// <summary>
        /// 付款方式
        /// </summary>
        [DataMember] 
        public string PayWay { get; set; }

        /// <summary>
        /// 币种
        /// </summary>
        [DataMember] 
        public string CoinId { get; set; }

        /// <summary>
        /// 卡数
        /// </summary>
        [DataMember] 
        public int CardCount { get; set; }

        /// <summary>
        /// 缴款金额
        /// </summary>
        [DataMember] 
        public double PayAmt { get; set; }

        /// <summary>
        /// 押金
        /// </summary>
        [DataMember] 
        public double DepositAmt { get; set; }

        /// <summary>
        /// 实缴金额
        /// </summary>
        [DataMember] 
        public double FactAmt { get; set; }

        /// <summary>
        /// 长短款
        /// </summary>
        [DataMember] 
        public double DiffAmt { get; set; }

        /// <summary>
        /// 收银员
        /// </summary>
        [DataMember] 
        public string OperId { get; set; }

        /// <summary>
        /// 对账标志
        /// </summary>
        [DataMember] 
        public string CheckAccountFlag { get; set; }

        /// <summary>
        /// 对账日期时间
        /// </summary>
        [DataMember] 
        public string CheckOperDate { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [DataMember] 
        public string Memo { get; set; }

        /// <summary>
        /// 数据传送标志
        /// </summary>
        [DataMember] 
        public string TransFlag { get; set; }

    }
}
