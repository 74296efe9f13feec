/*
 * Describes one base points rule scoped by range type and code, VIP class and branch. It pairs an
 * amount, ConsAmt, with a score, IntegralScore.
 */
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class VipBaseIntegralEntity
    {
        #region Model
        /// <summary>
        /// FlowId is a double here, unlike the int FlowId of VipClsDiscountEntity, so ids stay
        /// exact only up to 2^53.
        /// </summary>
        [DataMember]
        public double FlowId { set; get; }

        [DataMember]
        public string IntegralRangeType { set; get; }

        [DataMember]
        public string IntegralRangeCode { set; get; }

        [DataMember]
        public double ConsAmt { set; get; }

        [DataMember]
        public double IntegralScore { set; get; }

        [DataMember]
        public string VipClsId { set; get; }

        [DataMember]
        public string BranchId { set; get; }

        #endregion Model

    }
}
