/*
 * Describes a client to the upgrade service as a serializable data contract: type, version, mark,
 * a flag and a string-to-string table.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Upgrade.BaseInfo
{
    [DataContract]
    public class ClientInfo
    {
        [DataMember]
        public string ClientType { get; set; }

        [DataMember]
        public string ClientVersion { get; set; }

        [DataMember]
        public string ClientMark { get; set; }

        /// <summary>
        /// Can be missing from incoming data, and then deserializes as false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ForceCheckLatestVersion { get; set; }

        [DataMember]
        public Dictionary<string, string> HashTable { get; set; }
    }
}
