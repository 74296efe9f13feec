/*
 * Describes a sellable item as a serializable record: identity and lookup codes, links to class,
 * supplier, brand and operator by id, status, unit, and four price fields held as double.
 */
using System.Runtime.Serialization;
namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class PosItemEntity
    {
        #region Model
        [DataMember]
        public string ItemId { set; get; }

        [DataMember]
        public string Name { set; get; }

        [DataMember]
        public string Barcode { set; get; }

        [DataMember]
        public string MnemonicCode { set; get; }

        /// <summary>
        /// Classification and supplier are referenced by id strings only; no nested entity is
        /// carried.
        /// </summary>
        [DataMember]
        public string ItemClsId { set; get; }

        [DataMember]
        public string SupplierId { set; get; }

        [DataMember]
        public string OperId { set; get; }

        [DataMember]
        public string ItemBrandId { set; get; }

        [DataMember]
        public string ItemStatus { set; get; }

        /// <summary>
        /// Prices are double, so an amount such as 0.1 is stored as a binary approximation; an
        /// absent price deserializes as 0.
        /// </summary>
        [DataMember]
        public double RetailPrice { set; get; }

        [DataMember]
        public double VipPrice { set; get; }

        [DataMember]
        public string Size { set; get; }

        [DataMember]
        public string UnitName { set; get; }

        [DataMember]
        public double PurchasePrice { set; get; }
        /// <summary>
        /// 单价
        /// </summary>
        [DataMember]
        public double SalePrice { set; get; }
        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Memo { set; get; }

        /// <summary>
        /// ValuationFlag is free text; no set of valid values is defined here.
        /// </summary>
        [DataMember]
        public string ValuationFlag { set; get; }

        #endregion Model
    }
}
