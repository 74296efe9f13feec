using System;
using System.Collections.Generic;

namespace ElleRio.BaseInfo
{
    /// <summary>
    /// 新品申请单（NIA）
    /// </summary>
    public class NewItemApplyEntity
    {
        public string FlowId { get; set; }
        public bool IsNewEntity { get; set; }
        public string Id { get; set; }
        public string Barcode { get; set; }
        public string PickUpType { get; set; }
        public string Name { get; set; }
        public string MnemonicCode { get; set; }
        public string SubName { get; set; }
        public string Size { get; set; }
        public string ProductPlace { get; set; }
        public string UnitId { get; set; }
        public string UnitName { get; set; }
        public string ItemClsId { get; set; }
        public string ItemClsName { get; set; }
        public string ItemBrandId { get; set; }
        public string ItemBrandName { get; set; }
        public string SupplierId { get; set; }
        public string SupplierName { get; set; }
        public string SellWay { get; set; }
        public string SellWayName { get; set; }
        public string StockFlag { get; set; }
        public double PoolRate { get; set; }
        public string PurchaseUnit { get; set; }
        public string PurchaseUnitName { get; set; }
        public string SalesUnit { get; set; }
        public string SalesUnitName { get; set; }
        public string DeliveryUnit { get; set; }
        public string DeliveryUnitName { get; set; }
        public double PurchaseUnitFactor { get; set; }
        public double SalesUnitFactor { get; set; }
        public double DeliveryUnitFactor { get; set; }
        public string ItemStatus { get; set; }
        public string ThirdPartyID { get; set; }
        public string Memo { get; set; }
        public string DisplayObsoleteFlag { get; set; }
        public string RetailSetPriceFlag { get; set; }
        public string ServesItemFlag { get; set; }
        public string ValuationFlag { get; set; }
        public string GradeItemFlag { get; set; }
        public double PurchasePrice { get; set; }
        public double RetailPrice { get; set; }
        public double SalesPrice { get; set; }
        public double DeliveryPrice { get; set; }
        public double VipPrice { get; set; }
        public double VipPrice2 { get; set; }
        public double VipPrice3 { get; set; }
        public double VipPrice4 { get; set; }
        public double VipPrice5 { get; set; }
        public double MinRetailPrice { get; set; }
        public double PurchaseTaxRate { get; set; }
        public double SalesTaxRate { get; set; }
        public int ShelfLife { get; set; }
        public int DisPreDays { get; set; }
        public string IntegralFlag { get; set; }
        public string POSPresentFlag { get; set; }
        public string POSDiscountFlag { get; set; }
        public string POSBargainingFlag { get; set; }
        public string POSSwapFlag { get; set; }
        public string AssistantCommissionFlag { get; set; }
        public double AssistantCommissionRate { get; set; }
        public double AssistantCommissionAmt { get; set; }
        public double IntegralScore { get; set; }
        public int POSSwapDays { get; set; }
        public string BranchPriceAdjustFlag { get; set; }
        public string OperId { get; set; }
        public string OperName { get; set; }
        public DateTime OperDate { get; set; }
        public string ApproveFlag { get; set; }
        public string ApproveId { get; set; }
        public string ApproveName { get; set; }
        public DateTime ApproveDate { get; set; }
    }

    /// <summary>
    /// 屏蔽商品范围：DispalyType 显示类型，OrginType 来源类型（商品/类别），Id 商品或类别编码
    /// </summary>
    public class ItemOrClsDisplay
    {
        public string DispalyType { get; set; }
        public string OrginType { get; set; }
        public string Id { get; set; }
        public string Barcode { get; set; }
    }
}

namespace ElleRio
{
    /// <summary>
    /// 会员积点促销：买满 ThresholdAmt 元或 ThresholdQty 次后可兑换赠品
    /// </summary>
    public class VipPointPromotionEntity
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string EndDate { get; set; }
        /// <summary>
        /// 赠送方式：0 选一种，1 全部，2 选 PresentChooseNum 种
        /// </summary>
        public string PresentFlag { get; set; }
        public string PresentChooseNum { get; set; }
        /// <summary>
        /// 1 赠商品，0 赠券
        /// </summary>
        public string GiftItemFlag { get; set; }
        public bool IsConvertible { get; set; }
        public double ThresholdAmt { get; set; }
        public double SubAmt { get; set; }
        public double ThresholdQty { get; set; }
        public double Qty { get; set; }
        public List<BuyItem> BuyItems { get; set; }
        public List<GiftItem> GiftItems { get; set; }
    }

    /// <summary>
    /// 积点促销的购买商品
    /// </summary>
    public class BuyItem
    {
        public string ItemId { get; set; }
        public string Barcode { get; set; }
        public string ItemName { get; set; }
    }

    /// <summary>
    /// 积点促销的赠品
    /// </summary>
    public class GiftItem
    {
        public string ItemId { get; set; }
        public string Barcode { get; set; }
        public string ItemName { get; set; }
        public string ItemClsId { get; set; }
        public string Qty { get; set; }
    }
}
