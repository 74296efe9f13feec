/*
 * Links one VipId to one BranchId with a Func string; it is the member-level counterpart of
 * VipClsBranchGrantEntity.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class VipCreditBranchGrantEntity
    {
        #region Model
        [DataMember]
        public string VipId { set; get; }

        [DataMember]
        public string BranchId { set; get; }

        [DataMember]
        public string Func { set; get; }

        #endregion Model

    }
}
