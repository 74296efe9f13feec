/*
 * Holds three serializable shapes: the line item for a stock adjustment, a stock-taking record
 * whose dates and flags are all strings, and a stock-taking sheet header whose Details list
 * carries StocktakingEntryEntity lines. Members are opted in one by one with DataMember, so only
 * marked properties reach the wire. Since no Order is set, DataContractSerializer writes them
 * alphabetically rather than in declaration order.
 */
namespace ElleRio.Sheet
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class StockAdjustEntryEntity
    {
        /// <summary>
        /// Each line repeats its sheet key, and nothing here keeps it equal to the header's
        /// SheetID.
        /// </summary>
        [DataMember]
        public string SheetId { get; set; }

        [DataMember]
        public string ItemCode { get; set; }

        [DataMember]
        public string WhsCode { get; set; }

        [DataMember]
        public double Quantity { get; set; }

        [DataMember]
        public string Comments { get; set; }

        /// <summary>
        /// Factor travels beside Quantity as a separate double; no code here multiplies or checks
        /// them, and a missing element deserializes as 0.
        /// </summary>
        [DataMember]
        public double Factor { get; set; }
    }

    [DataContract]
    public class StockTaking
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string BatchId { get; set; }

        [DataMember]
        public string BranchId { get; set; }

        [DataMember]
        public string ReptFlag { get; set; }

        [DataMember]
        public string OperId { get; set; }

        /// <summary>
        /// OperDate, ApproveDate and LockTime are strings here, unlike the DateTime OperDate on the
        /// sheet headers, so no date format is parsed or enforced on deserialization.
        /// </summary>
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
        public string StageId { get; set; }

        [DataMember]
        public string Memo { get; set; }

        [DataMember]
        public string PreTackingId { get; set; }

        [DataMember]
        public string LockTime { get; set; }

        [DataMember]
        public string RepeatTacking { get; set; }
    }

    [DataContract]
    public class StocktakingEntity
    {
        /// <summary>
        /// Left null when it is not assigned or is absent from the payload, since the class has no
        /// initializer, so callers that iterate it must check for null first.
        /// </summary>
        [DataMember]
        public List<StocktakingEntryEntity> Details { get; set; }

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
}
