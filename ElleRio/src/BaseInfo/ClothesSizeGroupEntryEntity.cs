/*
 * Entry row with its own int FlowId, an int SizeGroupId of the same type as
 * ClothesSizeGroupEntity.FlowId, and a string CsSizeId.
 */
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public class ClothesSizeGroupEntryEntity
    {
        [DataMember]
        public int FlowId { get; set; }
        [DataMember]
        public int SizeGroupId { get; set; }
        [DataMember]
        public string CsSizeId { get; set; }
    }
}
