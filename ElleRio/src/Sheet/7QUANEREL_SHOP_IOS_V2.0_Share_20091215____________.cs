/*
 * Defines contracts for a delivery return sheet with item lines, a processing sheet with a BOM id
 * and item lines, and flat receiving-note and return-to-supplier records. The processing sheet
 * uses DateTime for its operation and approval dates, while the others keep dates as strings.
 * ReceivingNote and Returning share most members but no base type, so a change to one does not
 * carry over to the other.
 */
namespace ElleRio.Sheet
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Lacks DataContract, so DataContractSerializer treats it as a plain type: all public
    /// read-write properties, Details included, are serialized by name, and the DataMember
    /// attributes do nothing.
    /// </summary>
    public class DeliveryReturnStockEntity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string DCBranchId { get; set; }

        [DataMember]
        public string BranchId { get; set; }

        [DataMember]
        public string VoucherId { get; set; }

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
        public string Memo { get; set; }

        [DataMember]
        public string StageId { get; set; }

        /// <summary>
        /// Holds DeliveryReturnStockEntityEntity lines and stays null unless assigned.
        /// </summary>
        [DataMember]
        public List<DeliveryReturnStockEntityEntity> Details { get; set; }
    }

    [DataContract]
    public class ProcessingEntity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string BranchId { get; set; }

        [DataMember]
        public string BOMId { get; set; }

        [DataMember]
        public string OperId { get; set; }

        [DataMember]
        public DateTime OperDate { get; set; }

        [DataMember]
        public string ApproveOper { get; set; }

        /// <summary>
        /// ApproveDate is a non-nullable DateTime, so an unapproved sheet still carries
        /// DateTime.MinValue rather than an absent value.
        /// </summary>
        [DataMember]
        public DateTime ApproveDate { get; set; }

        [DataMember]
        public string ApproveFlag { get; set; }

        [DataMember]
        public string Memo { get; set; }

        [DataMember]
        public List<ProcessingEntryEntity> Details { get; set; }
    }

    [DataContract]
    public class ProcessingEntryEntity
    {
        [DataMember]
        public string SheetId { get; set; }

        /// <summary>
        /// Sequence is an int here, unlike the string Sequence on VipRechargeEntryEntity. Nothing
        /// enforces uniqueness or order across the Details list, so readers see lines in list
        /// order.
        /// </summary>
        [DataMember]
        public int Sequence { get; set; }

        [DataMember]
        public string ItemId { get; set; }

        [DataMember]
        public double ProcessingQty { get; set; }

        [DataMember]
        public double RetailPrice { get; set; }

        /// <summary>
        /// Flag is a free string, and no values are checked here.
        /// </summary>
        [DataMember]
        public string Flag { get; set; }
    }

    [DataContract]
    public class ReceivingNote
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string BranchId { get; set; }

        [DataMember]
        public string VoucherId { get; set; }

        [DataMember]
        public string SupplierId { get; set; }

        [DataMember]
        public double Amount { get; set; }

        [DataMember]
        public string SaleWay { get; set; }

        /// <summary>
        /// TaxAmt is held apart from Amount, and nothing here settles whether Amount includes tax.
        /// </summary>
        [DataMember]
        public double TaxAmt { get; set; }

        [DataMember]
        public string PayDate { get; set; }

        [DataMember]
        public string SalesMan { get; set; }

        [DataMember]
        public string OperId { get; set; }

        [DataMember]
        public string OperDate { get; set; }

        [DataMember]
        public string OperBranchId { get; set; }

        [DataMember]
        public string ApproveDate { get; set; }

        [DataMember]
        public string ApproveOper { get; set; }

        [DataMember]
        public string ApproveFlag { get; set; }

        /// <summary>
        /// ReconciliationFlag, ApproveFlag and StageId are plain strings, with no allowed values
        /// enforced.
        /// </summary>
        [DataMember]
        public string ReconciliationFlag { get; set; }

        [DataMember]
        public string StageId { get; set; }

        [DataMember]
        public string Memo { get; set; }

        /// <summary>
        /// PrintCount defaults to 0 and is only a stored number; nothing here increments it.
        /// </summary>
        [DataMember]
        public int PrintCount { get; set; }
    }

    [DataContract]
    public class Returning
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string BranchId { get; set; }

        [DataMember]
        public string VoucherId { get; set; }

        [DataMember]
        public string SupplierId { get; set; }

        /// <summary>
        /// ReasonId is the only member Returning has that ReceivingNote lacks, and Returning has no
        /// PrintCount.
        /// </summary>
        [DataMember]
        public string ReasonId { get; set; }

        [DataMember]
        public double Amount { get; set; }

        [DataMember]
        public string SaleWay { get; set; }

        [DataMember]
        public double TaxAmt { get; set; }

        [DataMember]
        public string PayDate { get; set; }

        [DataMember]
        public string SalesMan { get; set; }

        [DataMember]
        public string OperId { get; set; }

        [DataMember]
        public string OperDate { get; set; }

        [DataMember]
        public string OperBranchId { get; set; }

        [DataMember]
        public string ApproveDate { get; set; }

        [DataMember]
        public string ApproveOper { get; set; }

        [DataMember]
        public string ApproveFlag { get; set; }

        [DataMember]
        public string ReconciliationFlag { get; set; }

        [DataMember]
        public string StageId { get; set; }

        [DataMember]
        public string Memo { get; set; }
    }
}
