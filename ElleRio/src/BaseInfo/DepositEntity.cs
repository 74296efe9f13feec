/*
 * Deposit header sent as a data contract that carries its line rows in DepositEntryList. Operdate
 * is plain text, not a DateTime, so its format is whatever the sender writes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public class DepositEntity
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string UniquenessStr { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string VipId { get; set; }
        [DataMember]
        public double Amount { get; set; }
        [DataMember]
        public string OperId { get; set; }
        [DataMember]
        public string Operdate { get; set; }
        [DataMember]
        public string VoucherId { get; set; }
        [DataMember]
        public string TransFlag { get; set; }
        /// <summary>
        /// No constructor creates this list, so it stays null until the sender or caller assigns
        /// one; code that iterates it must handle null as well as an empty list.
        /// </summary>
        [DataMember]
        public List<DepositDialEntity> DepositEntryList { get; set; }
    }
}
