/*
 * Records one change to a customer's database configuration: the server, database and instance
 * names, plus the time of the change. The properties are plain DataMember get/set pairs over
 * private fields.
 */
using System;

using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 用户数据库配置变更记录表-实体
    /// </summary>
    [Serializable, DataContract]
    public class CustDbChangeRec : Entity
    {
        /// <summary>
        /// cg backs ID, described as the record's sequence ID. The three name strings accept null
        /// or empty values, and cl reads DateTime.MinValue until it is set.
        /// </summary>
        private int cg;
        private string ch;
        private string ci;
        private string cj;
        private string ck;
        private System.DateTime cl;
        /// <summary>
        /// 记录流水ID
        /// </summary>
        [DataMember]
        public int ID { get => cg; set => cg = value; }
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember]
        public string CustId { get => ch; set => ch = value; }
        /// <summary>
        /// 数据库服务器名称
        /// </summary>
        [DataMember]
        public string DBSrvName { get => ci; set => ci = value; }
        /// <summary>
        /// 数据库名称
        /// </summary>
        [DataMember]
        public string DBName { get => cj; set => cj = value; }
        /// <summary>
        /// 数据库实例名称
        /// </summary>
        [DataMember]
        public string DBInstanceName { get => ck; set => ck = value; }
        /// <summary>
        /// 操作时间
        /// </summary>
        [DataMember]
        public System.DateTime OperDate { get => cl; set => cl = value; }
    }
}
