/*
 * Dictionary row holding DictType, OptionId and OptionName as strings, together with a FlowId
 * stored as a double.
 */
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public class DictTableEntity
    {
        [DataMember]
        public double FlowId { get; set; }
        [DataMember]
        public string DictType { get; set; }
        [DataMember]
        public string OptionId { get; set;}
        [DataMember]
        public string OptionName { get; set; }


    }
}
