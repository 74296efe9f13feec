using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 商品颜色规则类
	/// </summary>
	[DataContract]
    public class ItemColorRnEntity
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
        /// 颜色名称
        /// </summary>
        [DataMember] 
        public string ColorName { get; set; }

        /// <summary>
        /// 颜色状态
        /// </summary>
        [DataMember] 
        public string ColorStatus { get; set; }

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
