/*
 * Branch record exchanged as a data contract, with each property name used as its serialized
 * element name and, as no DataMember sets an Order, members written in alphabetical order.
 * Renaming a property changes both its name and its position on the wire. Every member except
 * LeagueCreditLine is a string, so the Flag members and BranchDutyTime carry whatever text the
 * sender writes, with no parsing or range check here.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public class BranchEntity
    {
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ParentId { get; set; }
        [DataMember]
        public string Property { get; set; }
        [DataMember]
        public string SavingCardFlag { get; set; }
        [DataMember]
        public string POSFlag { get; set; }
        [DataMember]
        public string DefaultPOSStorage { get; set; }
        [DataMember]
        public string UseFlag { get; set; }
        [DataMember]
        public string ReceiptPrintFlag { get; set; }
        [DataMember]
        public string SystemId { get; set; }
        [DataMember]
        public string ManageScope { get; set; }
        [DataMember]
        public string DeliveryBranchId { get; set; }
        [DataMember]
        public string Func { get; set; }
        [DataMember]
        public string Other2 { get; set; }
        /// <summary>
        /// The only numeric member; a double that deserializes as 0 when the sender omits it, since
        /// no default is set.
        /// </summary>
        [DataMember]
        public double LeagueCreditLine { get; set; }
        [DataMember]
        public string DutyTimeFlag { get; set; }
        [DataMember]
        public string BranchDutyTime { get; set; }
        [DataMember]
        public string UnionPayFlag { get; set; }
    }
}
