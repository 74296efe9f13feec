using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 商品图片
	/// </summary>
	[DataContract]
    public class ItemPicEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [DataMember] 
        public double FlowId { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        [DataMember] 
        public string ItemId { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        [DataMember] 
        public byte[] ItemPicture { get; set; }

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
        /// <summary>
        /// 图片在服务器上的路径（分段下载用）
        /// </summary>
        [DataMember]
        public string PicturePath { get; set; }

    }
}
