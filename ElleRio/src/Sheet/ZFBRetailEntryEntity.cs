/*
 * One row of RetailEntity.evtatixDetails, with string ids and sequence and double ItemPrice,
 * TotalPrice, ReturnCount and WriteCheckCount. Counts read as 0 when absent, and TotalPrice is
 * stored rather than computed.
 */
using System.Runtime.Serialization;
 

namespace ElleRio.Sheet
{
    [DataContract]
   public class ZFBRetailEntryEntity
    {

       [DataMember]
        public string FlowId { get; set; }


       [DataMember]
       public string SheetId { get; set; }


       [DataMember]
    public string Sequence { get; set; }

       [DataMember]
        public string ItemId { get; set; }

       [DataMember]
        public double ItemPrice { get; set; }


       [DataMember]
        public double TotalPrice { get; set; }

       [DataMember]
       public double ReturnCount { get; set; }

       [DataMember]
       public double WriteCheckCount { get; set; }
    }
}
