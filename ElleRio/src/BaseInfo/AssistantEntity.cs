/*
 * Serializable assistant record of five strings; AssistantId and BranchId use the same member
 * names as the grant and branch contracts.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public class AssistantEntity
    {
        [DataMember]
        public string AssistantId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public string Func { get; set; }
    }
}
