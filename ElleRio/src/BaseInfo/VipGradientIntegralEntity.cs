/*
 * Holds one step of a gradient points table: a PointLimit paired with a Point value, both double,
 * plus a FlowId.
 */
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class VipGradientIntegralEntity
    {
        #region Model
        [DataMember]
        public double FlowId { set; get; }

        [DataMember]
        public double PointLimit { set; get; }

        [DataMember]
        public double Point { set; get; }

        #endregion Model

    }
}
