/*
 * Online order header carrying payment, pickup, delivery and contact fields, with its lines in
 * OnLOrderList. Amount, PayAmount and DeliveryFee are separate doubles; nothing in this type adds
 * them together or checks one against another.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    public class OnLineOrder
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string PayFlag { get; set; }
        [DataMember]
        public string PickUpType { get; set; }
        [DataMember]
        public string VipId { get; set; }
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public string OperId { get; set; }
        /// <summary>
        /// A non-nullable DateTime; an unset value holds DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public double Amount { get; set; }
        [DataMember]
        public double PayAmount { get; set; }
        [DataMember]
        public double DeliveryFee { get; set; }
        [DataMember]
        public string Linkman { get; set; }
        /// <summary>
        /// Also a non-nullable DateTime, so an order with no delivery date carries
        /// DateTime.MinValue rather than null.
        /// </summary>
        [DataMember]
        public DateTime DeliveryDate { get; set; }
        [DataMember]
        public string Memo { get; set; }
        [DataMember]
        public string Address { get; set; }
        [DataMember]
        public string ContactTel { get; set; }
        [DataMember]
        public string OldSheetNo { get; set; }
        [DataMember]
        public string VoucherId { get; set; }
        /// <summary>
        /// Left null unless assigned, since no constructor creates the list.
        /// </summary>
        [DataMember]
        public List<OnLineOrderEntry> OnLOrderList { get; set; }

    }
}
