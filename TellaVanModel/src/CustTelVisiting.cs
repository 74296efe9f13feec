/*
 * Records one follow-up phone call with a customer: the result of the call, who made it, when, and
 * a remark. The properties are DataMember get/set pairs over private fields with no logic.
 */
using System;

using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 电话回访记录表-实体
    /// </summary>
    [Serializable, DataContract]
    public class CustTelVisiting : Entity
    {
        /// <summary>
        /// VisitingResult is free text, not a fixed set of codes. dg, which backs OperDate, holds
        /// the call time itself.
        /// </summary>
        private int dc;
        private string dd;
        private string de;
        private string df;
        private System.DateTime dg;
        private string dh;
        /// <summary>
        /// ID
        /// </summary>
        [DataMember]
        public int ID { get => dc; set => dc = value; }
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember]
        public string CustId { get => dd; set => dd = value; }
        /// <summary>
        /// 回访结果
        /// </summary>
        [DataMember]
        public string VisitingResult { get => de; set => de = value; }
        /// <summary>
        /// 回访操作人
        /// </summary>
        [DataMember]
        public string OperId { get => df; set => df = value; }
        /// <summary>
        /// 回访时间
        /// </summary>
        [DataMember]
        public System.DateTime OperDate { get => dg; set => dg = value; }
        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Remark { get => dh; set => dh = value; }
    }
}
