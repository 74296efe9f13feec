/*
 * Holds an enquiry template header with its lines in Details; OperDate is a string, so no date
 * format is checked here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class EnquiryTemplateEntity
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string OperBranchId { get; set; }
        [DataMember]
        public string OperDate { get; set; }
        [DataMember]
        public string OperId { get; set; }
        [DataMember]
        public string Memo { get; set; }
        /// <summary>
        /// Details stays null until assigned.
        /// </summary>
        [DataMember]
        public List<EnquiryTemplateEntryEntity> Details { get; set; }
    }
}
