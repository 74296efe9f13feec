/*
 * One item line of a retail sale, held in RetailEntity.Details. It holds item identity, quantity,
 * original and actual prices, subtotal, and line settings for assistant, commission, promotion,
 * tax, invoice, pickup, delivery branch and color or size ids. Quantities and prices are doubles,
 * but FlowId, CommissionAmt and TaxRate are strings, unlike the members with the same names in
 * RetailIndentEntityEntity.
 */
using System.Runtime.Serialization;


namespace ElleRio.Sheet
{
    [DataContract]
    public class RetailEntryEntity
    {
        [DataMember]
        public string FlowId
        {
            get;
            set;
        }

        [DataMember]
        public string SheetId
        {
            get;
            set;
        }

        /// <summary>
        /// An int here, a double in RetailIndentEntityEntity and a string in RetailPayEntity.
        /// Matching rows across these types by sequence needs a conversion to one type first.
        /// </summary>
        [DataMember]
        public int Sequence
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
        public string ItemName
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
        public double ActualQty
        {
            get;
            set;
        }

        [DataMember]
        public double OriginalPrice
        {
            get;
            set;
        }

        [DataMember]
        public double ActualPrice
        {
            get;
            set;
        }

        /// <summary>
        /// Stored, not computed from ActualQty and ActualPrice. A product worked out in doubles can
        /// differ slightly (3 × 0.1 gives 0.30000000000000004), so compare with a tolerance.
        /// </summary>
        [DataMember]
        public double SubAmt
        {
            get;
            set;
        }

        [DataMember]
        public string AssistantId
        {
            get;
            set;
        }

        [DataMember]
        public string CommissionAmt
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
        public string PromotionSheet
        {
            get;
            set;
        }

        [DataMember]
        public string TaxRate
        {
            get;
            set;
        }

        [DataMember]
        public string Memo
        {
            get;
            set;
        }

        [DataMember]
        public string CommisionOper
        {
            get;
            set;
        }

        [DataMember]
        public string InvoiceFlag
        {
            get;
            set; 
        }

        /// <summary>
        /// 提货类型
        /// </summary>
        [DataMember]
        public string PickUpType
        {
            get;
            set;
        }

        /// <summary>
        /// 配送门店
        /// </summary>
        [DataMember]
        public string DeliveryBranchId
        {
            get;
            set;
        }

        /// <summary>
        /// Reads as 0 when absent. Dividing a double by it then gives Infinity or NaN rather than
        /// an exception, so check it first.
        /// </summary>
        [DataMember]
        public double UnitFactor
        {
            get;
            set;
        }

        [DataMember]
        public string CsColorId
        {
            get;
            set; 
        }

        [DataMember]
        public string CsSizeId
        {
            get; set; 
        }

        /// <summary>
        /// 折扣成交  商品单价
        /// </summary>
        [DataMember]
        public double UnitDiscountAmt { get; set; }
    }
}
