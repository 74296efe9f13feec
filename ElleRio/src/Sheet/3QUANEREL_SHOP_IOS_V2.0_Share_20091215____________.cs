/*
 * Holds data contracts for a stock-taking line, a store payment sheet with per-currency payment
 * lines, and a transfer-in record. Headers reach their lines only through Details lists, and the
 * serializer never checks the lines' SheetId strings against the header. Every member is a plain
 * auto-property, so a deserialized object carries exactly what the payload held. Unset strings and
 * lists stay null, and unset numbers stay zero.
 */
namespace ElleRio.Sheet
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Has the same members as StockAdjustEntryEntity but is a distinct contract type, so an
    /// instance of one cannot be passed where the other is expected.
    /// </summary>
    [DataContract]
    public class StocktakingEntryEntity
    {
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

        [DataMember]
        public double Factor { get; set; }
    }

    [DataContract]
    public class StorePayEntity
    {
        [DataMember]
        public string BranchId { get; set; }

        [DataMember]
        public string SheetID { get; set; }

        [DataMember]
        public DateTime OperDate { get; set; }

        [DataMember]
        public string OperName { get; set; }

        [DataMember]
        public string BankName { get; set; }

        [DataMember]
        public string AccountName { get; set; }

        [DataMember]
        public string OJDTDocEntry { get; set; }

        [DataMember]
        public string Comments { get; set; }

        /// <summary>
        /// The payment lines sit last in declaration order, but the serializer still places Details
        /// alphabetically among the other members.
        /// </summary>
        [DataMember]
        public List<StorePayEntryEntity> Details { get; set; }
    }

    [DataContract]
    public class StorePayEntryEntity
    {
        [DataMember]
        public string SheetId { get; set; }

        [DataMember]
        public string CoinId { get; set; }

        /// <summary>
        /// ExchangeRate and PayAmt are independent doubles, and no conversion happens here: a line
        /// with PayAmt 100 and ExchangeRate 7 stays at PayAmt 100.
        /// </summary>
        [DataMember]
        public double ExchangeRate { get; set; }

        [DataMember]
        public double PayAmt { get; set; }
    }

    /// <summary>
    /// Unlike TransferInEntity, this record has no Details list, keeps OperDate and ApproveDate as
    /// strings, and has Amount as its only numeric total.
    /// </summary>
    [DataContract]
    public class TransferIn
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string IOFlag { get; set; }

        [DataMember]
        public string BranchId { get; set; }

        [DataMember]
        public string DestBranchId { get; set; }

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

        /// <summary>
        /// ApproveFlag and StageId are unconstrained strings, so any value deserializes.
        /// </summary>
        [DataMember]
        public string ApproveFlag { get; set; }

        [DataMember]
        public string StageId { get; set; }

        [DataMember]
        public string Memo { get; set; }
    }
}
