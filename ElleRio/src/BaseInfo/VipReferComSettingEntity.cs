/*
 * Holds one referral setting: ReferSeries is an int, IntegralComRate is a string rate, and FlowId
 * is a double.
 */
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class VipReferComSettingEntity
    {
        #region Model
        [DataMember]
        public double FlowId { set; get; }

        [DataMember]
        public int ReferSeries { set; get; }

        [DataMember]
        public string IntegralComRate { set; get; }

        #endregion Model

    }
}
