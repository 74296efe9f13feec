using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 操作员营业部授权类
	/// </summary>
	[DataContract]
    public class OperatorBranchGrantEntity
    {
        /// <summary>
        /// 操作员编码
        /// </summary>
        [DataMember] 
        public string OperId { get; set; }

        /// <summary>
        /// 营业部编码
        /// </summary>
        [DataMember] 
        public string BranchId { get; set; }

        /// <summary>
        /// 操作功能
        /// </summary>
        [DataMember] 
        public string Func { get; set; }

    }
}
