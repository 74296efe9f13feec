/*
 * Serializable data contract that carries a file's name, path and raw bytes, along with long size,
 * index and offset values that travel with them.
 */
using System.Runtime.Serialization;

namespace ElleRio.Upgrade.BaseInfo
{
    [DataContract]
    public class KMFile
    {
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string FielPath { get; set; }

        [DataMember]
        public byte[] FileData { get; set; }

        [DataMember]
        public long CurrentIndex { get; set; }

        [DataMember]
        public long FileSize { get; set; }

        [DataMember]
        public long OffSet { get; set; }
    }
}
