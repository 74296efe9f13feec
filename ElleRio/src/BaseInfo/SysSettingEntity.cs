using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 系统参数值
	/// </summary>
	[DataContract]
    public class SysSettingEntity
    {
        /// <summary>
        /// 参数编号
        /// </summary>
        [DataMember] 
        public string Id { get; set; }

        /// <summary>
        /// 参数名称
        /// </summary>
        [DataMember] 
        public string Name { get; set; }

        /// <summary>
        /// 设置值
        /// </summary>
        [DataMember] 
        public string Value { get; set; }

        /// <summary>
        /// 是否可修改
        /// </summary>
        [DataMember] 
        public string ModifiableFlag { get; set; }

        /// <summary>
        /// 参数说明
        /// </summary>
        [DataMember] 
        public string Description { get; set; }

    }
}
