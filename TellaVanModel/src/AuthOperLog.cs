/*
 * Stores one entry of the customer authorization operation log: the customer, the operator and the
 * operator's IP address, the operation type, when it happened, and a free-text description and
 * remark. The properties only pass values to and from private fields and are exposed through
 * DataMember, so callers fill and read them directly with no checks.
 */
using System;

using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 用户授权操作日志表-实体
    /// </summary>
    [Serializable, DataContract]
    public class AuthOperLog : Entity
    {
        /// <summary>
        /// ev backs ID and ez backs OperDate, the only non-string values. ez reads
        /// DateTime.MinValue until it is set, and every string field may stay null.
        /// </summary>
        private int ev;
        private string ew;
        private string ey;
        private System.DateTime ez;
        private string fa;
        private string fb;
        private string fc;
        private string fd;
        /// <summary>
        /// ID
        /// </summary>
        [DataMember]
        public int ID { get => ev; set => ev = value; }
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember]
        public string CustId { get => ew; set => ew = value; }
        /// <summary>
        /// 操作人IP地址
        /// </summary>
        [DataMember]
        public string IpAddr { get => ey; set => ey = value; }
        /// <summary>
        /// 操作时间
        /// </summary>
        [DataMember]
        public System.DateTime OperDate { get => ez; set => ez = value; }
        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Remark { get => fa; set => fa = value; }
        /// <summary>
        /// 描述
        /// </summary>
        [DataMember]
        public string Description { get => fb; set => fb = value; }
        /// <summary>
        /// 操作人ID
        /// </summary>
        [DataMember]
        public string OperId { get => fc; set => fc = value; }
        /// <summary>
        /// 操作类型
        /// </summary>
        [DataMember]
        public string OperType { get => fd; set => fd = value; }
    }

    
}
