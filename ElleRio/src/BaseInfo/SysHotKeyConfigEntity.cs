using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 热键功能列表
	/// </summary>
	[DataContract]
    public class SysHotKeyConfigEntity
    {
        /// <summary>
        /// 功能ID
        /// </summary>
        [DataMember] 
        public int FuncId { get; set; }

        /// <summary>
        /// 功能名称
        /// </summary>
        [DataMember] 
        public string FuncName { get; set; }

        /// <summary>
        /// 热键对应的虚拟键
        /// </summary>
        [DataMember] 
        public Nullable<int> KeyCode { get; set; }

        /// <summary>
        /// 热键
        /// </summary>
        [DataMember] 
        public string KeyName { get; set; }

        /// <summary>
        /// 功能描述
        /// </summary>
        [DataMember] 
        public string FuncDesc { get; set; }
    }
}
