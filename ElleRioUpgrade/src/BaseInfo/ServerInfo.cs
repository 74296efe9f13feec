/*
 * Serializable reply that carries an UpgradeType status, a server version string, a folder name
 * and a list of file names, all sent together as one data contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ElleRio.Upgrade.Enums;

namespace ElleRio.Upgrade.BaseInfo
{
    [DataContract]
    public class ServerInfo
    {
        [DataMember]
        public UpgradeType UpgradeType { get; set; }

        [DataMember]
        public string ServerVersion { get; set; }

        [DataMember]
        public string UpgradeFoder { get; set; }

        [DataMember]
        public List<string> Files { get; set; }
    }
}
