using System;

namespace CybeLix
{
    /// <summary>
    /// 参见ITEM_BARCODE_UNIT（商品条码及单位）。
    /// </summary>
    public class ItemBarcodeUnitEntity
    {
        #region 变量

        /// <summary>
        /// 排序ID
        /// </summary>
        public string FlowId { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 条码名称
        /// </summary>
        public string BarcodeName { get; set; }

        /// <summary>
        /// 单位编码
        /// </summary>
        public string UnitId { get; set; }

        /// <summary>
        /// 单位转换因子
        /// </summary>
        public double UnitFactor { get; set; }

        /// <summary>
        /// 变更标记A新增，U修改，D删除
        /// </summary>
        public string Func { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double SalesPrice { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 进价（用于计算商品进销差价）
        /// </summary>
        public double PurchasePrice { get; set; }

        /// <summary>
        /// 配送价
        /// </summary>
        public double DeliveryPrice { get; set; }

        /// <summary>
        /// 最低售价
        /// </summary>
        public double MinRetailPrice { get; set; }

        /// <summary>
        /// 会员1价
        /// </summary>
        public double VipPrice { get; set; }

        /// <summary>
        /// 会员2价
        /// </summary>
        public double VipPrice2 { get; set; }

        /// <summary>
        /// 会员3价
        /// </summary>
        public double VipPrice3 { get; set; }

        /// <summary>
        /// 会员4价
        /// </summary>
        public double VipPrice4 { get; set; }

        /// <summary>
        /// 会员5价
        /// </summary>
        public double VipPrice5 { get; set; }

        /// <summary>
        /// 是否计算积分
        /// </summary>
        public string IntegralFlag { get; set; }

        /// <summary>
        /// Y：条码价格有效
        /// </summary>
        public string Enable { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string EnName { get; set; }

        #endregion
    }
}
