/*
 * Holds one reseller operation record: which reseller acted on which customer, the operation and
 * authorization type, how many authorizations were given, their expiry and when it happened. Each
 * property is a plain get/set over a private field and is marked DataMember so the data contract
 * carries it. Nothing is checked or computed.
 */
using System;

using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 经销商操作流水表-实体
    /// </summary>
    [Serializable, DataContract]
    public class AgencyOperationFlow : Entity
    {
        /// <summary>
        /// Backing fields for the properties below. Unset ints read 0, strings read null and
        /// DateTimes read DateTime.MinValue. Field names matter only to field-based serialization
        /// under [Serializable], not to the data contract, which takes its names from the
        /// properties.
        /// </summary>
        private int ee;
        private string ef;
        private string eg;
        private string eh;
        private int ei;
        private string ej;
        private System.DateTime ek;
        private System.DateTime el;
        private string em;
        /// <summary>
        /// ID
        /// </summary>
        [DataMember]
        public int ID { get => ee; set => ee = value; }
        /// <summary>
        /// 经销商ID
        /// </summary>
        [DataMember]
        public string ResellerId { get => ef; set => ef = value; }
        /// <summary>
        /// 客户ID
        /// </summary>
        [DataMember]
        public string CustId { get => eg; set => eg = value; }
        /// <summary>
        /// 操作类型
        /// </summary>
        [DataMember]
        public string OperType { get => eh; set => eh = value; }
        /// <summary>
        /// 授权数量
        /// </summary>
        [DataMember]
        public int AuthCount { get => ei; set => ei = value; }
        /// <summary>
        /// 授权类型
        /// </summary>
        [DataMember]
        public string AuthType { get => ej; set => ej = value; }
        /// <summary>
        /// 授权有效期
        /// </summary>
        [DataMember]
        public System.DateTime ExpireDate { get => ek; set => ek = value; }
        /// <summary>
        /// 操作时间
        /// </summary>
        [DataMember]
        public System.DateTime OperDate { get => el; set => el = value; }
        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Remark { get => em; set => em = value; }
    }
}
