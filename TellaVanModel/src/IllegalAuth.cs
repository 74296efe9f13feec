/*
 * Holds one record of illegal-authorization information as plain properties, each marked
 * DataMember so DataContractSerializer carries it, and the class is also [Serializable]; it has no
 * logic of its own.
 */
using System;
using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 记录非法授权信息
    /// </summary>
    [Serializable]
    [DataContract]
    public class IllegalAuth: Entity
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public string CustId { get; set; }
        /// <summary>
        /// Values read on the client server and on the IDC server come in pairs: serial, hardware
        /// code, auth count and expire date.
        /// </summary>
        [DataMember]
        public string SNOnClientSrv { get; set; }
        [DataMember]
        public string CoreDllHashCodeOnClientSrv { get; set; }
        [DataMember]
        public string HarewareCodeOnClientSrv { get; set; }
        [DataMember]
        public string SNOnIDCSrv { get; set; }
        [DataMember]
        public string HardwareCodeOnIDCSrv { get; set; }
        [DataMember]
        public DateTime OperDate { get; set; }
        [DataMember]
        public int AuthCountOnIDCSrv { get; set; }
        [DataMember]
        public int AuthCountOnClientSrv { get; set; }
        [DataMember]
        public DateTime ExpireDateOnIDCSrv { get; set; }
        [DataMember]
        public DateTime ExpireDateOnClientSrv { get; set; }
        [DataMember]
        public string IllegalType { get; set; }
        [DataMember]
        public string Remark { get; set; }
    }
}
