using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 商品尺码规则类
	/// </summary>
	[DataContract]
    public class ItemSizeRnEntity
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
        /// 尺码ID
        /// </summary>
        [DataMember] 
        public string CSSizeId { get; set; }

        /// <summary>
        /// 尺码名称
        /// </summary>
        [DataMember] 
        public string SizeName { get; set; }

        /// <summary>
        /// 尺码状态
        /// </summary>
        [DataMember] 
        public string SizeStatus { get; set; }

        /// <summary>
        /// 显示优先级
        /// </summary>
        [DataMember] 
        public string Priority { get; set; }

        /// <summary>
        /// 操作功能
        /// </summary>
        [DataMember] 
        public string Func { get; set; }

    }
}
