/*
 * Holds one discount line for a VIP class, with the target class or brand id in a single field;
 * VipClsEntity carries these lines in its list.
 */
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class VipClsDiscountEntity
    {
        #region Model
        [DataMember]
        public int FlowId { set; get; }

        [DataMember]
        public string VipClsId { set; get; }

        [DataMember]
        public string ClsOrBrandId { set; get; }

        [DataMember]
        public double Discount { set; get; }

        #endregion Model

    }
}
