using System;

namespace BravoVo.ItemManager
{
    /// <summary>
    /// Marked [Serializable] so instances can pass through BinaryFormatter or be copied; every
    /// member is an auto-property, so all six values are serialized. Prices are double, not
    /// decimal.
    /// </summary>
    [Serializable]
    public class TempEntutyItem
    {
        /// <summary>
        /// 当次标贴顺序号
        /// </summary>
        public virtual int OrderNo { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        public virtual string Id { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public virtual string ItemName { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public virtual string Barcode { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public virtual double RetailPrice { get; set; }

        /// <summary>
        /// 会员价
        /// </summary>
        public virtual double VipPrice { get; set; }
    }
}
