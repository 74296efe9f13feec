using System;
using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 描述客户的记录统计数量，数据来源于新客户端
    /// </summary>
    [Serializable]
    [DataContract]
    public class CustItemStat: Entity
    {
        /// <summary>
        /// 主键ID
        /// </summary>
        [DataMember]
        public int ID { get; set; }
        /// <summary>
        /// 客户ID
        /// </summary>
        [DataMember]
        public string CustId { get; set; }
        /// <summary>
        /// 项目分类名称
        /// </summary>
        [DataMember]
        public string ItemClsName { get; set; }
        /// <summary>
        /// 父项目分类名称
        /// </summary>
        [DataMember]
        public string ParentItemClsName { get; set; }
        /// <summary>
        /// 项目数量
        /// </summary>
        [DataMember]
        public int ItemsCount{get;set;}
        /// <summary>
        /// 记录本记录的操作Date
        /// </summary>
        [DataMember]
        public DateTime OperDate { get; set; }
    }
}
