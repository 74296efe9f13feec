/*
 * Size group record made of an int FlowId and a string Name.
 */
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public class ClothesSizeGroupEntity
    {
        [DataMember]
        public int FlowId { get; set; }
        [DataMember]
        public string Name { get; set; }
    }
}
