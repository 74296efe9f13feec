/*
 * Stores one photo for a VIP as raw bytes, with a memo and a Func string.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class VipPhotoEntity
    {
        #region Model
        [DataMember]
        public double FlowId { set; get; }

        [DataMember]
        public string VipId { set; get; }

        /// <summary>
        /// Null when absent; the whole image is sent inline with the record.
        /// </summary>
        [DataMember]
        public byte[] VipPhoto { set; get; }

        [DataMember]
        public string Memo { set; get; }

        [DataMember]
        public string Func { set; get; }

        #endregion Model

    }
}
