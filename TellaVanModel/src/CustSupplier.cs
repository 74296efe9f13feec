/*
 * Holds one supplier entry for a customer: the supplier's name, region and address, a contact
 * person and that person's phone number, and the operation time. Each of the eight DataMember
 * properties maps one-to-one to a private field, with no checks.
 */
using System;

using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 用户供应商信息表-实体
    /// </summary>
    [Serializable, DataContract]
    public class CustSupplier : Entity
    {
        /// <summary>
        /// The phone number is kept as a string, so leading zeros and separators survive, and
        /// nothing checks its format. dq backs OperDate and reads DateTime.MinValue until it is
        /// assigned.
        /// </summary>
        private int di;
        private string dj;
        private string dk;
        private string dl;
        private string dm;
        private string dn;
        private string dp;
        private System.DateTime dq;
        /// <summary>
        /// ID
        /// </summary>
        [DataMember]
        public int ID { get => di; set => di = value; }
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember]
        public string CustId { get => dj; set => dj = value; }
        /// <summary>
        /// 供应商名称
        /// </summary>
        [DataMember]
        public string SupplierName { get => dk; set => dk = value; }
        /// <summary>
        /// 供应商所属地区
        /// </summary>
        [DataMember]
        public string SupplierRegionName { get => dl; set => dl = value; }
        /// <summary>
        /// 供应商联系地址
        /// </summary>
        [DataMember]
        public string SupplierAddr { get => dm; set => dm = value; }
        /// <summary>
        /// 供应商联系人
        /// </summary>
        [DataMember]
        public string Contacter { get => dn; set => dn = value; }
        /// <summary>
        /// 供应商联系人电话
        /// </summary>
        [DataMember]
        public string ContacterMobileNum { get => dp; set => dp = value; }
        /// <summary>
        /// 操作时间
        /// </summary>
        [DataMember]
        public System.DateTime OperDate { get => dq; set => dq = value; }
    }
}
