/*
 * Holds per-branch settings as a data contract. Every member is a string marked for serialization,
 * so a proxy port or an on/off switch travels as text and nothing here parses or validates it.
 */
using System.Runtime.Serialization;
namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class EvtatixBranchSetEntity
    {
        #region Model
        /// <summary>
        /// Each member is serialized under its property name. No member sets Order, so the
        /// serializer writes them in alphabetical order rather than in declaration order.
        /// </summary>
        [DataMember]
        public string BranchId { set; get; }
        /// <summary>
        /// 熊大叔客户号：商盟客户号
        /// </summary>
        [DataMember]
        public string EvtatixCustID { set; get; }
        /// <summary>
        /// 熊大叔客户密钥：商盟客户密钥
        /// </summary>
        [DataMember]
        public string EvtatixCustKey { set; get; }

        [DataMember]
        public string EvtatixReturnKey { set; get; }

        [DataMember]
        public string EvtatixBranchId { set; get; }

        [DataMember]
        public string EvtatixProxyIP { set; get; }

        /// <summary>
        /// Kept as a string, so an empty or non-numeric port survives deserialization unchanged.
        /// </summary>
        [DataMember]
        public string EvtatixProxyPort { set; get; }

        [DataMember]
        public string EvtatixDefaultType { set; get; }

        [DataMember]
        public string EvtatixShowUnCheap { set; get; }

        /// <summary>
        /// 上传设置的收银机号
        /// </summary>
        [DataMember]
        public string POSId { set; get; }

        /// <summary>
        /// 外卖开关（设置项 EvtatixTakeOut 的值）
        /// </summary>
        [DataMember]
        public string EvtatixTakeOut { set; get; }

        #endregion Model

    }
}
