/*
 * Defines header and line contracts for transfer-in and internal-transfer sheets. Each header owns
 * a Details list of its matching entry type and a DateTime OperDate, which DataContractSerializer
 * writes in its own date form rather than as free text. Lines carry item, warehouse, quantity and
 * factor, with no totals kept on the header.
 */
namespace ElleRio.Sheet
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class TransferInEntity
    {
        /// <summary>
        /// Both null and empty lists serialize without error: an empty list is written as an empty
        /// element, while a null one is written as a nil element.
        /// </summary>
        [DataMember]
        public List<TransferInEntryEntity> Details { get; set; }

        [DataMember]
        public string BranchId { get; set; }

        [DataMember]
        public string SheetID { get; set; }

        /// <summary>
        /// An unset OperDate is DateTime.MinValue, not an absent value.
        /// </summary>
        [DataMember]
        public DateTime OperDate { get; set; }

        [DataMember]
        public string OperName { get; set; }

        [DataMember]
        public string Comments { get; set; }
    }

    [DataContract]
    public class TransferInEntryEntity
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
    public class TransferInternalEntity
    {
        [DataMember]
        public List<TransferInternalEntryEntity> Details { get; set; }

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

        /// <summary>
        /// The internal-transfer header has its own WhsCode as well as the one on each line, and
        /// nothing here requires the two to match or says which takes precedence.
        /// </summary>
        [DataMember]
        public string WhsCode { get; set; }
    }

    [DataContract]
    public class TransferInternalEntryEntity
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
}
