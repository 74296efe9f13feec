using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 日志流水表
	/// </summary>
	[DataContract]
    public class SysLogEntity
    {
        /// <summary>
        /// 流水ID
        /// </summary>
        [DataMember] 
        public double FlowId { get; set; }

        /// <summary>
        /// 操作营业部
        /// </summary>
        [DataMember] 
        public string BranchId { get; set; }

        /// <summary>
        /// 日志类型
        /// </summary>
        [DataMember] 
        public string LogType { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        [DataMember] 
        public string OperId { get; set; }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        [DataMember] 
        public string OperName { get; set; }

        /// <summary>
        /// 操作起始时间
        /// </summary>
        [DataMember] 
        public string OperDate { get; set; }

        /// <summary>
        /// 菜单功能名
        /// </summary>
        [DataMember] 
        public string FuncName { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [DataMember] 
        public string Description { get; set; }

        /// <summary>
        /// 上传标志
        /// </summary>
        [DataMember] 
        public int TransFlag { get; set; }

    }
}
