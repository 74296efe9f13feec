using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 付款方式
	/// </summary>
	[DataContract]
    public class PaymentEntity
    {
        /// <summary>
        /// 付款方式ID
        /// </summary>
        [DataMember] 
        public string PaymentId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [DataMember] 
        public string Name { get; set; }

        /// <summary>
        /// 现金标志
        /// </summary>
        [DataMember] 
        public string Flag { get; set; }

        /// <summary>
        /// POS用付款方式
        /// </summary>
        [DataMember] 
        public string PosFlag { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [DataMember] 
        public string Memo { get; set; }

        /// <summary>
        /// 操作功能
        /// </summary>
        [DataMember] 
        public string Func { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        [DataMember]
        public string orderNum { get; set; }

        /// <summary>
        /// 是否显示款号
        /// </summary>
        [DataMember]
        public string IsshowNo { get; set; }

        /// <summary>
        /// 熟键
        /// </summary>
        [DataMember]
        public string keyName { get; set; }

        /// <summary>
        /// 钱箱打开标志
        /// </summary>
        [DataMember]
        public string CashBoxFlag { get; set; }

        /// <summary>
        /// 重复录入标志
        /// </summary>
        [DataMember]
        public string RepeatFlag { get; set; }

        /// <summary>
        /// 舍入转换标志
        /// </summary>
        [DataMember]
        public string RoundFlag { get; set; }
    }
}
