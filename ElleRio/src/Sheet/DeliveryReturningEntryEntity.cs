/*
 * Holds one line of a return document, listed in its header's Details; unlike the receiving line
 * it also carries a Price.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// Price is declared with the System.Double alias, which is the same type as double.
    /// </summary>
    [DataContract]
    public class DeliveryReturningEntryEntity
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
        //价格	Price
        [DataMember]
        public Double Price { get; set; }
        //商品组数量
        [DataMember]
        public double Factor { get; set; }
    }
}
