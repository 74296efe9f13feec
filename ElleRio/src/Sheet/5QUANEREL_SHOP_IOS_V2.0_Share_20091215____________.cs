/*
 * Describes transfer-out data in two shapes: a flat TransferOut record with string dates, flags
 * and a single Amount, and a TransferOutEntity header whose Details list holds per-item quantity
 * lines. The two types share no base class or reference, so converting between them is left to
 * callers.
 */
namespace ElleRio.Sheet
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class TransferOut
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// IOFlag, ApproveFlag and StageId are unconstrained strings, so any value deserializes.
        /// </summary>
        [DataMember]
        public string IOFlag { get; set; }

        [DataMember]
        public string BranchId { get; set; }

        [DataMember]
        public string DestBranchId { get; set; }

        [DataMember]
        public string VoucherId { get; set; }

        /// <summary>
        /// Amount is a single stored double, not computed from any lines, since this type has none.
        /// </summary>
        [DataMember]
        public double Amount { get; set; }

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

        [DataMember]
        public string ApproveFlag { get; set; }

        [DataMember]
        public string StageId { get; set; }

        [DataMember]
        public string Memo { get; set; }
    }

    [DataContract]
    public class TransferOutEntity
    {
        [DataMember]
        public List<TransferOutEntryEntity> Details { get; set; }

        [DataMember]
        public string BranchId { get; set; }

        [DataMember]
        public string SheetID { get; set; }

        [DataMember]
        public DateTime OperDate { get; set; }

        [DataMember]
        public string OperName { get; set; }

        [DataMember]
        public string Comments { get; set; }
    }

    [DataContract]
    public class TransferOutEntryEntity
    {
        [DataMember]
        public string SheetId { get; set; }

        [DataMember]
        public string ItemCode { get; set; }

        [DataMember]
        public string WhsCode { get; set; }

        /// <summary>
        /// Quantity is a double, so fractional quantities are accepted, and a missing element
        /// deserializes as 0.
        /// </summary>
        [DataMember]
        public double Quantity { get; set; }

        [DataMember]
        public string Comments { get; set; }

        [DataMember]
        public double Factor { get; set; }
    }
}
