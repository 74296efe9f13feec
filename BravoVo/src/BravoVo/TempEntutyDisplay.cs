/*
 * Mutable, serializable record of display values: each public property is a virtual get/set pair
 * over its own private field, with no validation or logic between them, so callers fill it
 * property by property after construction.
 */
using System;

namespace BravoVo
{
    /// <summary>
    /// Runtime serialization stores the private m_ fields directly, so renaming a field changes the
    /// serialized shape.
    /// </summary>
    [Serializable]
    public class TempEntutyDisplay
    {
        /// <summary>
        /// Leaves every field at its default: zero for the int and Double values, null for the
        /// strings.
        /// </summary>
        public TempEntutyDisplay()
        {

        }

        private int  m_OrderNo;

        /// <summary>
        /// Virtual accessors let a subclass override any property.
        /// </summary>
        public virtual int OrderNo
        {
            get { return m_OrderNo; }
            set { m_OrderNo = value; }
        }

        /// <summary>
        /// 商品名字
        /// </summary>
        private string m_ItemName;
        public virtual String ItemName
        {
            get { return m_ItemName; }
            set { m_ItemName = value; }
        }

        /// <summary>
        /// 商品条码
        /// </summary>
        private string m_Barcode;
        public virtual String Barcode
        {
            get { return m_Barcode; }
            set { m_Barcode = value; }
        }

        /// <summary>
        /// 商品零售价
        /// </summary>
        private Double m_RetailPrice;

        public virtual Double RetailPrice
        {
            get { return m_RetailPrice; }
            set { m_RetailPrice = value; }
        }

        /// <summary>
        /// 会员价
        /// </summary>
        private Double m_VipPrice;

        public virtual Double VipPrice
        {
            get { return m_VipPrice; }
            set { m_VipPrice = value; }
        }

        /// <summary>
        /// 优惠价
        /// </summary>
        private String m_PromotionPrice;

        /// <summary>
        /// Unlike the Double prices, this is a string, so it may hold null or any text; nothing
        /// here parses it.
        /// </summary>
        public virtual String PromotionPrice
        {
            get { return m_PromotionPrice; }
            set { m_PromotionPrice = value; }
        }


        private  string   m_BrandName;

        public virtual string BrandName
        {
            get { return m_BrandName; }
            set { m_BrandName = value; }
        }

        /// <summary>
        /// 生产地
        /// </summary>
        private string m_ProductPlace;

        public virtual string ProductPlace
        {
            get { return m_ProductPlace; }
            set { m_ProductPlace = value; }
        }

        private String m_Id;

        public virtual string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
    }
}
