/*
 * Links one VIP class id to one branch id with a Func string; each pairing is its own record.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class VipClsBranchGrantEntity
    {
        #region Model
        [DataMember]
        public string VipClsId { set; get; }

        [DataMember]
        public string BranchId { set; get; }

        [DataMember]
        public string Func { set; get; }

        #endregion Model

    }
}
