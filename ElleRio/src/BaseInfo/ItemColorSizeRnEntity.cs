using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 商品颜色尺码规则类
	/// </summary>
	[DataContract]
    public class ItemColorSizeRnEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [DataMember] 
        public int FlowId { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        [DataMember] 
        public string ItemId { get; set; }

        /// <summary>
        /// 颜色编码
        /// </summary>
        [DataMember] 
        public string CSColorId { get; set; }

        /// <summary>
        /// 尺码编码
        /// </summary>
        [DataMember] 
        public string CSSizeId { get; set; }

        /// <summary>
        /// 尺码
        /// </summary>
        [DataMember] 
        public string ColSize { get; set; }

        /// <summary>
        /// 操作功能
        /// </summary>
        [DataMember] 
        public string Func { get; set; }

    }
}
