/*
 * Describes one item line of an enquiry request, joined to its sheet by SheetId; Quantity, Price
 * and Factor are stored as given, with no arithmetic in this class.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class EnquiryRequestEntryEntity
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
        public string LineMemo { get; set; }
        [DataMember]
        public double Price { get; set; }
        [DataMember]
        public double Factor { get; set; }
    }
}
