/*
 * Serializable record pairing an AssistantId with a BranchId and a Func string; all three members
 * are strings that stay null when not sent.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public class AssistantBranchGrantEntity
    {
        [DataMember]
        public string AssistantId { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string Func { get; set; }
    }
}
