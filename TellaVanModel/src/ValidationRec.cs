/*
 * Captures one validation check of a customer's installation. It records the hardware codes and
 * serial numbers seen on the client server and on the data-center server, a hash of the client's
 * core DLL, the result and a summary, and the authorized and real customer names. Every property
 * is a DataMember get/set over a private field. Nothing here compares the paired values or
 * computes IsValid.
 */
using System;

using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 用户验证记录
    /// </summary>
    [Serializable, DataContract]
    public class ValidationRec : Entity
    {
        /// <summary>
        /// Each side's identifiers are stored as plain strings: the client in dt and du, the data
        /// center in dv and dw.
        /// </summary>
        private int dr;
        private string ds;
        private string dt;
        private string du;
        private string dv;
        private string dw;
        private string dx;
        /// <summary>
        /// Two timestamps are kept: dy backs ValidationDate and ea backs OperDate. Each reads
        /// DateTime.MinValue until set, and nothing ties one to the other.
        /// </summary>
        private System.DateTime dy;
        /// <summary>
        /// dz backs IsValid, which is a string, so the result is whatever text the writer stores,
        /// not a bool.
        /// </summary>
        private string dz;
        private System.DateTime ea;
        /// <summary>
        /// AuthCustName and RealCustName are independent strings, and no code here checks whether
        /// they match.
        /// </summary>
        private string eb;
        private string ec;
        private string ed;
        /// <summary>
        /// ID
        /// </summary>
        [DataMember]
        public int ID { get => dr; set => dr = value; }
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember]
        public string CustId { get => ds; set => ds = value; }
        /// <summary>
        /// 客户端服务器硬件标识码
        /// </summary>
        [DataMember]
        public string HarewareCodeOnClientSrv { get => dt; set => dt = value; }
        /// <summary>
        /// 客户端服务器序列号
        /// </summary>
        [DataMember]
        public string SNOnClientSrv { get => du; set => du = value; }
        /// <summary>
        /// 数据中心服务器硬件标识码
        /// </summary>
        [DataMember]
        public string HardwareCodeOnIDCServer { get => dv; set => dv = value; }
        /// <summary>
        /// 数据中心服务器序列号
        /// </summary>
        [DataMember]
        public string SNOnIDCServer { get => dw; set => dw = value; }
        /// <summary>
        /// 客户端核心dll的HashCode
        /// </summary>
        [DataMember]
        public string CoreDllHashCodeOnClientSrv { get => dx; set => dx = value; }
        /// <summary>
        /// 验证时间
        /// </summary>
        [DataMember]
        public System.DateTime ValidationDate { get => dy; set => dy = value; }
        /// <summary>
        /// 验证结果
        /// </summary>
        [DataMember]
        public string IsValid { get => dz; set => dz = value; }
        /// <summary>
        /// 操作时间
        /// </summary>
        [DataMember]
        public System.DateTime OperDate { get => ea; set => ea = value; }
        /// <summary>
        /// 授权用户名称
        /// </summary>
        [DataMember]
        public string AuthCustName { get => eb; set => eb = value; }
        /// <summary>
        /// 真实用户名称
        /// </summary>
        [DataMember]
        public string RealCustName { get => ec; set => ec = value; }
        /// <summary>
        /// 验证结果摘要
        /// </summary>
        [DataMember]
        public string ValidationSummary { get => ed; set => ed = value; }
    }
}
