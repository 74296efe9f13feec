/*
 * Logs one rejected request: the customer it claimed, the method it called, the caller's IP
 * address and a remark. It has no time field of its own, so any timing must come from elsewhere.
 */
using System;

using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 非法请求记录表-实体
    /// </summary>
    [Serializable, DataContract]
    public class IllegalRequest : Entity
    {
        /// <summary>
        /// All fields are plain storage for the DataMember properties. The IP address is kept as an
        /// unparsed string.
        /// </summary>
        private int cm;
        private string cn;
        private string co;
        private string cp;
        private string cq;
        /// <summary>
        /// 记录ID
        /// </summary>
        [DataMember]
        public int ID { get => cm; set => cm = value; }
        /// <summary>
        /// 客户ID
        /// </summary>
        [DataMember]
        public string CustId { get => cn; set => cn = value; }
        /// <summary>
        /// 调用的方法名称
        /// </summary>
        [DataMember]
        public string MethodName { get => co; set => co = value; }
        /// <summary>
        /// 发起请求的ip地址
        /// </summary>
        [DataMember]
        public string IpAddr { get => cp; set => cp = value; }
        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Remark { get => cq; set => cq = value; }
    }
}
