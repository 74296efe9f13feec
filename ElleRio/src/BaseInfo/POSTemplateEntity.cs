using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 小票模板
	/// </summary>
	[DataContract]
    public class POSTemplateEntity
    {
        /// <summary>
        /// 模板编码
        /// </summary>
        [DataMember] 
        public string POSTemplateId { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        [DataMember] 
        public string Name { get; set; }

        /// <summary>
        /// 打印纸张宽度
        /// </summary>
        [DataMember] 
        public string TemplateWidth { get; set; }

        /// <summary>
        /// XML
        /// </summary>
        [DataMember] 
        public string XML { get; set; }

        /// <summary>
        /// 系统默认模板依据
        /// </summary>
        [DataMember] 
        public string SysDefaultFlag { get; set; }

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

    }
}
