/*
 * Order record whose members mostly keep camelCase names such as recipientPhone and orderItems.
 * Because no DataMember sets a Name, these property names are the serialized element names, so
 * renaming one stops it matching data written under the old name. Fees and prices are doubles,
 * codes such as status, payType and isThirdShipping are ints, and the line items sit in
 * orderItems. Total, Sheet_status and TransFlag use PascalCase or an underscore, and those exact
 * forms are what is serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class EvtatixRetailEntity
    {
        [DataMember]
        public double actPlatformFee { get; set; }
        [DataMember]
        public double actShopFee { get; set; }
        [DataMember]
        public string caution { get; set; }
        [DataMember]
        public string createDate { get; set; }
        [DataMember]
        public string distance { get; set; }
        [DataMember]
        public string hasInvoiced { get; set; }
        /// <summary>
        /// A long, so values above int's 2,147,483,647 still fit.
        /// </summary>
        [DataMember]
        public long id { get; set; }
        [DataMember]    
        public string invoiceTitle { get; set; }
        [DataMember]
        public int isThirdShipping { get; set; }
        /// <summary>
        /// Null unless assigned, since no constructor creates it; check it before iterating.
        /// </summary>
        [DataMember]
        public List<EvtatixRetailEntryEntity> orderItems { get; set; }
        [DataMember]
        public double originalPrice { get; set; }
        [DataMember]
        public double packingFee { get; set; }
        [DataMember]
        public int packingNum { get; set; }
        [DataMember]
        public int payType { get; set; }
        [DataMember]
        public double platformServiceFee { get; set; }
        [DataMember]
        public string recipientAddress { get; set; }
        [DataMember]
        public string recipientName { get; set; }
        [DataMember]
        public string recipientPhone { get; set; }
        [DataMember]
        public int serialNumber { get; set; }
        /// <summary>
        /// shippingFee, packingFee and the other fee doubles are stored separately; nothing here
        /// adds them into Total or shopReceiptAmount.
        /// </summary>
        [DataMember]
        public double shippingFee { get; set; }
        [DataMember]
        public double shopReceiptAmount { get; set; }
        [DataMember]
        public string specifiedDeliveryTime { get; set; }
        /// <summary>
        /// An int code, separate from the string Sheet_status; nothing in this type keeps the two
        /// consistent.
        /// </summary>
        [DataMember]
        public int status { get; set; }
        [DataMember]
        public string taxerId { get; set; } 
        [DataMember]
        public string thirdDaySeq { get; set; }
        [DataMember]
        public string thirdOrderId { get; set; }
        [DataMember]
        public double Total { get; set; }
        [DataMember]
        public string wmCode { get; set; }
        [DataMember]
        public string Sheet_status { get; set; }
        [DataMember]
        public string TransFlag { get; set; }

    }
}
