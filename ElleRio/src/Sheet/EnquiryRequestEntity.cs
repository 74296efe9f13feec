/*
 * Holds an enquiry request together with its item lines in Details, using DateTime for
 * ValidityDate and OperDate where EnquiryRequest uses strings; nothing here converts between the
 * two shapes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class EnquiryRequestEntity
    {
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string SalesMan { get; set; }
        [DataMember]
        public string WhsCode { get; set; }
        [DataMember]
        public DateTime ValidityDate { get; set; }
        [DataMember]
        public DateTime OperDate { get; set; }
        [DataMember]
        public string SheetID { get; set; }
        [DataMember]
        public string LeagueID { get; set; }
        [DataMember]
        public string OperName { get; set; }
        [DataMember]
        public string Comments { get; set; }
        /// <summary>
        /// Details has no initializer, so it stays null until a caller assigns a list.
        /// </summary>
        [DataMember]
        public List<EnquiryRequestEntryEntity> Details { get; set; }
    }
}
