/*
 * One item line of a promotion, held in PromotionEntity.Details. It carries item, barcode, brand,
 * class, series, color and size ids as strings, and prices, discounts and quantity limits as
 * doubles. Numeric members read as 0 when absent, and any id may be null.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class PromotionEntryEntity
    {
        [DataMember]
        public string SheetId
        {
            get;
            set;
        }

        [DataMember]
        public string ItemId
        {
            get;
            set;
        }

        [DataMember]
        public string Barcode
        {
            get;
            set;
        }

        [DataMember]
        public double ApportionPrice
        {
            get;
            set;
        }

        [DataMember]
        public string BrandId
        {
            get;
            set;
        }

        [DataMember]
        public double Discount
        {
            get;
            set;
        }

        [DataMember]
        public string EffectFlag
        {
            get;
            set;
        }

        [DataMember]
        public string Flag
        {
            get;
            set;
        }

        /// <summary>
        /// A double here, in PromotionRulesEntry and in RetailIndentEntityEntity, but a string in
        /// RetailEntryEntity, RetailPayEntity and ZFBRetailEntryEntity. Moving a flow id between
        /// these types needs a conversion, and a double holds whole numbers exactly only up to
        /// 2^53.
        /// </summary>
        [DataMember]
        public double FlowId
        {
            get;
            set;
        }

        [DataMember]
        public string ItemClsId
        {
            get;
            set;
        }

        [DataMember]
        public string ItemSeriesId
        {
            get;
            set;
        }

        /// <summary>
        /// An absent limit and a limit of zero both read as 0, so this field alone cannot tell an
        /// unset limit from a zero one.
        /// </summary>
        [DataMember]
        public double OverAlllimitQty
        {
            get;
            set;
        }

        [DataMember]
        public string PromotionFlag
        {
            get;
            set;
        }

        [DataMember]
        public double PromotionPrice
        {
            get;
            set;
        }

        [DataMember]
        public double ReferPurchasePrice
        {
            get;
            set;
        }

        [DataMember]
        public double ReferReatailPrice
        {
            get;
            set;
        }

        [DataMember]
        public double Sequence
        {
            get;
            set;
        }

        [DataMember]
        public double ThresholdQty
        {
            get;
            set;
        }

        [DataMember]
        public string VipClsId
        {
            get;
            set;
        }

        [DataMember]
        public string VipIntegralMultiple
        {
            get;
            set;
        }

        /// <summary>
        /// The wire name starts with a lowercase l, as written. Data contract member names are
        /// case-sensitive, so a peer that sends LimitQty does not fill this property.
        /// </summary>
        [DataMember]
        public double limitQty 
        {
            get; set; 
        }

        [DataMember]
        public string ColorId
        {
            get;
            set;
        }

        [DataMember]
        public string SizeId
        {
            get;
            set;
        }
    }
}
