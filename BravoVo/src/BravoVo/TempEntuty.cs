/*
 * Holds one product record: an order number, identifiers, names, two numeric prices, a text
 * promotion price, and origin and size details. Each member is a virtual auto-property with no
 * checks, so any value, including null strings, is stored as given.
 */
using System;

namespace BravoVo
{
    [Serializable]
    public class TempEntuty
    {
        /// <summary>
        /// A new instance leaves OrderNo and both double prices at 0 and every string property
        /// null.
        /// </summary>
        public TempEntuty()
        { }

        #region Model

        public virtual int OrderNo
        {
            get;
            set;
        }

        public virtual string Id
        {
            get;
            set;
        }
        public virtual string ItemName
        {
            get;
            set;
        }
        public virtual string Barcode
        {
            get;
            set;
        }
        public virtual double RetailPrice
        {
            get;
            set;
        }
        public virtual double VipPrice
        {
            get;
            set;
        }
        /// <summary>
        /// Unlike RetailPrice and VipPrice, this price is held as text, so it takes no numeric
        /// format or range.
        /// </summary>
        public virtual string PromotionPrice
        {
            get;
            set;
        }
        public virtual string BrandName
        {
            get;
            set;
        }
        public virtual string ProductPlace
        {
            get;
            set;
        }
        public virtual string ItemSize
        {
            get;
            set;
        }
        #endregion Model
    }
}
