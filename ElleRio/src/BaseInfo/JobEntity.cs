using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 职位类
	/// </summary>
	[DataContract]
    public class JobEntity
    {
        /// <summary>
        /// 职位编码
        /// </summary>
        [DataMember] 
        public string Id { get; set; }

        /// <summary>
        /// 职位名称
        /// </summary>
        [DataMember] 
        public string Name { get; set; }

    }
}
