/*
 * Defines a VIP class: points, card, saving and preferential flags, a default discount and
 * deposit, price and discount types, and the per-class lines in VipClsDiscountList.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class VipClsEntity
    {
        #region Model
        [DataMember]
        public string VipClsId { set; get; }

        [DataMember]
        public string Name { set; get; }

        /// <summary>
        /// Flags here are strings, not bool, so any text passes through; valid codes are not
        /// defined in this class.
        /// </summary>
        [DataMember]
        public string IntegralFlag { set; get; }

        [DataMember]
        public string VipClsCardFlag { set; get; }

        [DataMember]
        public string SavingFlag { set; get; }

        [DataMember]
        public string PreferentialFlag { set; get; }

        /// <summary>
        /// Discount and Deposit are doubles and read as 0 when absent.
        /// </summary>
        [DataMember]
        public double Discount { set; get; }

        [DataMember]
        public double Deposit { set; get; }

        [DataMember]
        public string PreferentialType { set; get; }

        [DataMember]
        public string PriceType { set; get; }

        [DataMember]
        public string SuperBranchGrantFlag { set; get; }

        [DataMember]
        public string IntegralCondition { set; get; }

        [DataMember]
        public string ReturnCardFlag { set; get; }

        [DataMember]
        public string DiscountType { set; get; }

        [DataMember]
        public string Func { set; get; }

        /// <summary>
        /// Null when omitted. Each entry carries its own VipClsId, and nothing here checks it
        /// against this class.
        /// </summary>
        [DataMember]
        public List<VipClsDiscountEntity> VipClsDiscountList { set; get; }
        #endregion Model

    }
}
