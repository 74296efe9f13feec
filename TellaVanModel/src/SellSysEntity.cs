/*
 * Defines three record types: changes found in a client's core library file, a reseller's recharge
 * entry, and a customer rename. Like the other model types, they keep values in private fields
 * behind get/set properties marked [DataMember] and add nothing to the empty Entity base. They do
 * no validation, hashing or encryption themselves, so every value is stored and serialized exactly
 * as it was set.
 */
using System;
using System.Runtime.Serialization;
using Quanerel.Core;

namespace TellaVan.Model
{
    #region 终端POS机异常文件修改记录
    /// <summary>
    /// 终端POS机异常文件修改记录
    /// </summary>
    [Serializable]
    [DataContract]
    public class AbnormalFileModRec : Entity
    {
        /// <summary>
        /// An integer key that stays 0 until assigned.
        /// </summary>
        int _ID;
        [DataMember]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        string _CustId;
        /// <summary>
        /// 客户ID
        /// </summary>
        [DataMember]
        public string CustId
        {
            get { return _CustId; }
            set { _CustId = value; }
        }
        /// <summary>
        /// Paired with CoreDllHashCodeOnClient below. The class stores both strings but never
        /// compares them, so any mismatch test belongs to the caller.
        /// </summary>
        string _DefaultDllHashCode;
        /// <summary>
        /// 服务种记录的哈希值（存储时需要做加密处理）
        /// </summary>
        [DataMember]
        public string DefaultDllHashCode
        {
            get { return _DefaultDllHashCode; }
            set { _DefaultDllHashCode = value; }
        }
        string _CoreDllHashCodeOnClient;
        /// <summary>
        /// 客户端存储的哈希值（存储时需要做加密处理）
        /// </summary>
        [DataMember]
        public string CoreDllHashCodeOnClient
        {
            get { return _CoreDllHashCodeOnClient; }
            set { _CoreDllHashCodeOnClient = value; }
        }
        /// <summary>
        /// Left at DateTime.MinValue until set; the record does not stamp itself.
        /// </summary>
        DateTime _OperDate;
        [DataMember]
        public DateTime OperDate
        {
            get { return _OperDate; }
            set { _OperDate = value; }
        }



        string _Remark;
        /// <summary>
        /// 备注
        /// </summary>  
        [DataMember]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// A plain text path; nothing here checks that the file exists.
        /// </summary>
        string _CoreDllFileFullName;
        /// <summary>
        /// 核心dll文件全名
        /// </summary>
        [DataMember]
        public string CoreDllFileFullName
        {
            get { return _CoreDllFileFullName; }
            set { _CoreDllFileFullName = value; }
        }
       
        /// <summary>
        /// The property hands out the same array it holds, so a change made through either
        /// reference is seen by both. The data-contract serializer writes the array as base64 in
        /// XML.
        /// </summary>
        byte[] _CoreDllBinaryOnClient;
        /// <summary>
        /// 客户端存储的dll二进制数组（存储时需要做加密处理）
        /// </summary>       
        [DataMember]
        public byte[] CoreDllBinaryOnClient
        {
            get { return _CoreDllBinaryOnClient; }
            set { _CoreDllBinaryOnClient = value; }
        }
    }
    #endregion


    #region 经销商充值流水
    /// <summary>
    /// 经销商充值流水
    /// </summary>
    [Serializable]
    [DataContract]
    public class ResellerRechargeFlow : Entity
    {
        int _ID;
        [DataMember]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        string _ResellerId;
        /// <summary>
        /// 经销商ID
        /// </summary>
        [DataMember]
        public string ResellerId
        {
            get { return _ResellerId; }
            set { _ResellerId = value; }
        }
        /// <summary>
        /// Held as a decimal, so amounts keep exact base-10 cents. The class accepts any sign and
        /// value, including zero.
        /// </summary>
        decimal _RechargeAmt;
        /// <summary>
        /// 充值金额
        /// </summary>
        [DataMember]
        public decimal RechargeAmt
        {
            get { return _RechargeAmt; }
            set { _RechargeAmt = value; }
        }
        DateTime _OperDate;
        [DataMember]
        public DateTime OperDate
        {
            get { return _OperDate; }
            set { _OperDate = value; }
        }
        /// <summary>
        /// Free text with no length limit in this class.
        /// </summary>
        string _Remark;
        /// <summary>
        /// 注释
        /// </summary>
        [DataMember]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
    #endregion


    #region 客户更名记录
    /// <summary>
    /// 客户更名记录
    /// </summary>
    [Serializable]
    [DataContract]
    public class CustNameChangeRec : Entity
    {
        /// <summary>
        /// An integer key that stays 0 until assigned.
        /// </summary>
        int _ID;
        [DataMember]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        string _CustId;
        /// <summary>
        /// 客户ID
        /// </summary>
        [DataMember]
        public string CustId
        {
            get { return _CustId; }
            set { _CustId = value; }
        }
        string _Remark;
        /// <summary>
        /// 更名原因
        /// </summary>
        [DataMember]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        /// <summary>
        /// Only the new name is kept. The class has no member for the previous name, so this record
        /// alone cannot show what the name was before.
        /// </summary>
        string _NewCustName;
        /// <summary>
        /// 新客户名称      
        /// </summary>
        [DataMember]
        public string NewCustName
        {
            get { return _NewCustName; }
            set { _NewCustName = value; }
        }
        /// <summary>
        /// Left at DateTime.MinValue unless the creator assigns it.
        /// </summary>
        DateTime _OperDate;
        [DataMember]
        public DateTime OperDate
        {
            get { return _OperDate; }
            set { _OperDate = value; }
        }
    }
    #endregion
}
