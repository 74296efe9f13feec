/*
 * Header of a price adjustment sheet, covering branch, supplier, price type and flag, how and when
 * the change takes effect, and its operation, approval and stage fields. Every value, including
 * EffectiveDate and the flags, is a string, so no date parsing or flag validation happens here;
 * callers must agree on formats such as the "1" used by IsPosCreate.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class PriceAdjust
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string PriceType { get; set; }
        [DataMember]
        public string PriceFlag { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string SupplierId { get; set; }
        [DataMember]
        public string EffectiveWay { get; set; }
        [DataMember]
        public string EffectiveDate { get; set; }
        [DataMember]
        public string OperId { get; set; }
        [DataMember]
        public string OperDate { get; set; }
        [DataMember]
        public string OperBranchId { get; set; }
        [DataMember]
        public string ApproveOper { get; set; }
        [DataMember]
        public string ApproveDate { get; set; }
        /// <summary>
        /// ApproveFlag and EffectFlag are independent strings, so setting one does not change the
        /// other in this class.
        /// </summary>
        [DataMember]
        public string ApproveFlag { get; set; }
        [DataMember]
        public string EffectFlag { get; set; }
        [DataMember]
        public string StageId { get; set; }
        [DataMember]
        public string Memo { get; set; }
        /// <summary>
        /// "1" when the sheet was made at a POS (the store's own price change).
        /// </summary>
        [DataMember]
        public string IsPosCreate { get; set; }
    }
}
