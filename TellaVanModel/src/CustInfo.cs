using System;

using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 客户信息（门店数、软件版本、数据库版本），由客户端上传
    /// </summary>
    [Serializable, DataContract]
    public class CustInfo
    {
        /// <summary>
        /// 客户ID
        /// </summary>
        [DataMember]
        public string CustId { get; set; }

        /// <summary>
        /// 门店数
        /// </summary>
        [DataMember]
        public int BranchNum { get; set; }

        /// <summary>
        /// 软件版本
        /// </summary>
        [DataMember]
        public string SoftVersion { get; set; }

        /// <summary>
        /// 数据库版本
        /// </summary>
        [DataMember]
        public string SqlVersion { get; set; }
    }
}
