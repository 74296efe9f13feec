/*
 * Stores one system parameter as a name/value pair with a remark. The value is kept as an
 * uninterpreted string.
 */
using System;

using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 系统参数表-实体
    /// </summary>
    [Serializable, DataContract]
    public class SysSetting : Entity
    {
        /// <summary>
        /// Unlike the other records here, ID is a string (backed by cy), not an int.
        /// </summary>
        private string cy;
        private string cz;
        private string da;
        private string db;
        /// <summary>
        /// ID
        /// </summary>
        [DataMember]
        public string ID { get => cy; set => cy = value; }
        /// <summary>
        /// 参数名称
        /// </summary>
        [DataMember]
        public string Name { get => cz; set => cz = value; }
        /// <summary>
        /// 参数值
        /// </summary>
        [DataMember]
        public string Value { get => da; set => da = value; }
        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Remark { get => db; set => db = value; }
    }
}
