using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 非法MAC地址类
	/// </summary>
	[DataContract]
    public class SysMacAddrEntity
    {
        /// <summary>
        /// ID
        /// </summary>
        [DataMember] 
        public string Id { get; set; }

        /// <summary>
        /// MAC地址
        /// </summary>
        [DataMember] 
        public string MacAddr { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        [DataMember] 
        public string OperId { get; set; }

        /// <summary>
        /// 操作员营业部
        /// </summary>
        [DataMember] 
        public string OperBranchId { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        [DataMember] 
        public DateTime OperDate { get; set; }

        /// <summary>
        /// 审批人
        /// </summary>
        [DataMember] 
        public string ApproveOper { get; set; }

        /// <summary>
        /// 审批时间
        /// </summary>
        [DataMember] 
        public DateTime ApproveDate { get; set; }

        /// <summary>
        /// 审批标志
        /// </summary>
        [DataMember] 
        public string ApproveFlag { get; set; }

        /// <summary>
        /// 操作功能
        /// </summary>
        [DataMember] 
        public string Func { get; set; }

    }
}
