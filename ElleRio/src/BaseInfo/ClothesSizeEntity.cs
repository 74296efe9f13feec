/*
 * Size lookup record of three string members (ID, Name and Status), each serialized under its
 * property name.
 */
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public class ClothesSizeEntity
    {
        [DataMember]
        public string ID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Status { get; set; }
    }
}
