using System.Runtime.Serialization; 


namespace ElleRio.Sheet
{
    /// <summary>
    /// Ticket data for an evtatix payment. TicketFlag reads as false and TicketPrice as 0 when absent
    /// from the message.
    /// </summary>
    [DataContract]
  public  class EvtatixPayTickeEntity
    {
        [DataMember]
        public string TicketId { get; set; }
        [DataMember]
        public string MainCardId { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        [DataMember]
        public double TicketPrice { get; set; }
        [DataMember]
        public bool TicketFlag { get; set; }
        [DataMember]
        public string CrmUuid  { get; set; }
    }
}
