/*
 * Line item of an order's orderItems list, named in the same camelCase style that becomes its
 * serialized element names; quantity and boxNum are ints, price and boxPrice doubles.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class EvtatixRetailEntryEntity
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string appFoodCode { get; set; }
        [DataMember]
        public int boxNum { get; set; }
        [DataMember]
        public double boxPrice { get; set; }
        [DataMember]
        public int cartId { get; set; }
        [DataMember]
        public string foodName { get; set; }
        [DataMember]
        public string foodProperty { get; set; }
        /// <summary>
        /// No line total member exists, so an amount such as 3 at 2.5 giving 7.5 has to be worked
        /// out outside this type.
        /// </summary>
        [DataMember]
        public double price { get; set; }
        [DataMember]
        public int quantity { get; set; }
        [DataMember]
        public string unit { get; set; }
        [DataMember]
        public string spec { get; set; } 
    }
}
