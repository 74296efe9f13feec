/*
 * Holds one line of a receiving document, listed in its header's Details; Quantity and Factor are
 * doubles, so fractional amounts pass through unchanged.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// Only properties marked DataMember are serialized; an unmarked property would be dropped.
    /// </summary>
    [DataContract]
    public class DeliveryReceivingEntryEntity
    {
        //图章	DocEntry
        [DataMember]
        public string SheetId { get; set; }
        //项目代号	ItemCode
        [DataMember]
        public string ItemCode { get; set; }
        //仓库代码	WhsCode
        [DataMember]
        public string WhsCode { get; set; }
        //数量	Quantity
        [DataMember]
        public double Quantity { get; set; }
        //描述	LineMemo
        [DataMember]
        public string LineMemo { get; set; }
        //商品组数量 
        [DataMember]
        public double Factor { get; set; }
    }
}
