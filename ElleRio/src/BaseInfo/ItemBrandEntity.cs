using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 品牌类
	/// </summary>
	[DataContract]
    public class ItemBrandEntity
    {
        /// <summary>
        /// 品牌编码
        /// </summary>
        [DataMember] 
        public string ItemBrandId { get; set; }

        /// <summary>
        /// 品牌名称
        /// </summary>
        [DataMember] 
        public string Name { get; set; }

        /// <summary>
        /// 操作功能
        /// </summary>
        [DataMember] 
        public string Func { get; set; }

    }
}
