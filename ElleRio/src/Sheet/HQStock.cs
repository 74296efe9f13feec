/*
 * Gives the stock quantity of one item in one warehouse, as a double so fractional quantities pass
 * through unchanged.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class HQStock
    {
        [DataMember]
        public string WareHouseId { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        [DataMember]
        public double StockQty { get; set; }
    }
}
