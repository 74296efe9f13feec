using System;
using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 描述客户的功能使用次数统计，数据来源于新客户端
    /// </summary>
    [Serializable]
    [DataContract]
    public class CustFuncUseStat : Entity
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
        /// 功能名称
        /// </summary>
        [DataMember]
        public string FuncName { get; set; }
        /// <summary>
        /// 使用日期(只有年月日)
        /// </summary>
        [DataMember]
        public DateTime StatDate { get; set; }
        /// <summary>
        /// 使用次数
        /// </summary>
        [DataMember]
        public int UseCount { get; set; }
        /// <summary>
        /// 记录本记录的操作Date
        /// </summary>
        [DataMember]
        public DateTime OperDate { get; set; }
    }
}
