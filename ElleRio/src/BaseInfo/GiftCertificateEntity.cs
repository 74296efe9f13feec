using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 礼券主数据类
	/// </summary>
	[DataContract]
    public class GiftCertificateEntity
    {
        /// <summary>
        /// 礼券号
        /// </summary>
        [DataMember] 
        public string Id { get; set; }

        /// <summary>
        /// 面值
        /// </summary>
        [DataMember] 
        public double ParValue { get; set; }

        /// <summary>
        /// 启用日期
        /// </summary>
        [DataMember] 
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// 截止日期
        /// </summary>
        [DataMember] 
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 礼券状态
        /// </summary>
        [DataMember] 
        public string Status { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        [DataMember] 
        public string OperId { get; set; }

        /// <summary>
        /// 操作日期
        /// </summary>
        [DataMember] 
        public DateTime OperDate { get; set; }

        /// <summary>
        /// 操作营业部
        /// </summary>
        [DataMember] 
        public string OperBranchId { get; set; }

        /// <summary>
        /// 售卷员
        /// </summary>
        [DataMember] 
        public string DispenseOper { get; set; }

        /// <summary>
        /// 售卷时间
        /// </summary>
        [DataMember] 
        public DateTime DispenseDate { get; set; }

        /// <summary>
        /// 售卷门店
        /// </summary>
        [DataMember] 
        public string DispenseBranchId { get; set; }

    }
}
