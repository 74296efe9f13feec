/*
 * One template line ties an item to its template by TemplateId with a quantity range; Sequence is
 * a string while FlowId is a double, so sorting by Sequence compares text and puts "10" before
 * "9".
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class EnquiryTemplateEntryEntity
    {
        [DataMember]
        public double FlowId { get; set; }
        [DataMember]
        public string TemplateId { get; set; }
        [DataMember]
        public string Sequence { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        [DataMember]
        public double MinActualQty { get; set; }
        [DataMember]
        public double MaxActualQty { get; set; }
        [DataMember]
        public string Memo { get; set; }
    }
}
