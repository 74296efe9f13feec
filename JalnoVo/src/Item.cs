using System;
using System.Collections.Generic;

namespace JalnoVo
{
    /// <summary>
    ///     商品表
    /// </summary>
    [Serializable]
    public class Item
    {
        /// <summary>
        ///     编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        ///     商品条码（计价条）
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        ///     简码
        /// </summary>
        public string MnemonicCode { get; set; }

        /// <summary>
        ///     名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        ///     英文名称
        /// </summary>
        public string ItemEnName { get; set; }

        /// <summary>
        ///     配送系数（=配送价/零售价）
        /// </summary>
        public string DeliveryFactor { get; set; }

        /// <summary>
        ///     配送价
        /// </summary>
        public double BranchPrice { get; set; }

        /// <summary>
        ///     售价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        ///     原价
        /// </summary>
        public double OriginalPrice { get; set; }

        /// <summary>
        ///     会员价格
        /// </summary>
        public double ViplPrice { get; set; }

        /// <summary>
        ///     促销价格
        /// </summary>
        public double PromotionPrice { get; set; }

        /// <summary>
        ///     计价单位
        /// </summary>
        public string SubName;

        /// <summary>
        ///     规格
        /// </summary>
        public string ItemSize;

        /// <summary>
        ///     配送规格
        /// </summary>
        public string DeliverySize;

        /// <summary>
        ///     重量单位
        /// </summary>
        public string UnitId;

        /// <summary>
        ///     重量单位名称
        /// </summary>
        public string UnitName;

        /// <summary>
        ///     分类编号
        /// </summary>
        public string ItemClsId;

        /// <summary>
        ///     分类名称
        /// </summary>
        public string ItemClsName;

        /// <summary>
        ///     积分
        /// </summary>
        public string IntegralFlag { get; set; }

        /// <summary>
        ///     消费后送积分
        /// </summary>
        public double IntegralScore { get; set; }

        /// <summary>
        ///     收银与配送按比值机器输入值
        /// </summary>
        public string InputValue { get; set; }

        /// <summary>
        /// Promotion sheet applied to this item.
        /// </summary>
        public string promotionsheet { get; set; }

        /// <summary>
        /// Every promotion sheet that matches this item, as one string.
        /// </summary>
        public string AllPromotionSheet { get; set; }

        /// <summary>
        /// Marks whether this is a new item.
        /// </summary>
        public string IsNewItem { get; set; }

        /// <summary>
        /// Operation flag for the row.
        /// </summary>
        public string Func { get; set; }

        /// <summary>
        /// Parent item Id. This and the following brand, supplier and stock values are plain public
        /// fields, not properties.
        /// </summary>
        public string ParentId;
        public string ItemBrandId;
        public string ItemBrandName;
        public string ItemSupId;
        public string StockFlag;

        /// <summary>
        ///     分类状态
        /// </summary>
        public string ItemStatus;

        /// <summary>
        ///     售价
        /// </summary>
        public double ItemSellprice = 0;

        /// <summary>
        ///     数量
        /// </summary>
        public double ItemQty = 0;

        /// <summary>
        ///     金额
        /// </summary>
        public double ItemAmt = 0;

        /// <summary>
        ///     最低售价
        /// </summary>
        public double MinRetailPrice = 0;

        /// <summary>
        ///     进价（成本价）
        /// </summary>
        public double PurchasePrice = 0;

        /// <summary>
        /// Controls whether the item is printed on the POS receipt.
        /// </summary>
        public string PosPrintFlag { get; set; }

        /// <summary>
        /// Marks whether the item needs a serial number.
        /// </summary>
        public string SerialNumberFlag { get; set; }

        /// <summary>
        /// True when the scanned barcode is a unit barcode; UnitFactor then converts to base units.
        /// </summary>
        public bool IsItemBarcodeUnit { get; set; }

        /// <summary>
        /// Base units in one barcode unit. For example, 12 means one scan counts as 12 base units.
        /// </summary>
        public double UnitFactor { get; set; }

        /// <summary>
        /// Daily clear-out flag.
        /// </summary>
        public string DayClearFlag { get; set; }

        /// <summary>
        /// Controls display of obsolete items.
        /// </summary>
        public string DisplayObsoleteFlag { get; set; }

        /// <summary>
        /// Extra points given by a promotion.
        /// </summary>
        public double PromotionIntegral { get; set; }

        /// <summary>
        /// Bulk item flag.
        /// </summary>
        public string BulkItemFlag { get; set; }

        /// <summary>
        /// POS discount flag. It and the other POS flags below are public fields, so property-only
        /// binders skip them.
        /// </summary>
        public string POSDiscountFlag;

        /// <summary>
        /// Only this POS flag is a bool; the others are strings.
        /// </summary>
        public bool POSVipDiscountFlag;

        /// <summary>
        /// Allows price bargaining at the POS.
        /// </summary>
        public string POSBargainingFlag;

        /// <summary>
        /// Allows the item to be given free.
        /// </summary>
        public string POSPresentFlag;

        /// <summary>
        /// Allows the item to be swapped.
        /// </summary>
        public string POSSwapFlag;

        /// <summary>
        /// Allows the item to be sold at the POS.
        /// </summary>
        public string POSSalesFlag;

        /// <summary>
        /// Valuation or pricing mode flag.
        /// </summary>
        public string ValuationFlag;

        /// <summary>
        /// Fresh item flag, stored as a string; IsFresh is a separate bool used for printing.
        /// </summary>
        public string FreshFlag { get; set; }

        /// <summary>
        /// Marks a reserved item.
        /// </summary>
        public bool IsReserve { get; set; }

        /// <summary>
        /// Batch management flag; when it is set, BatchVoucherList holds the batches to choose
        /// from.
        /// </summary>
        public string BatchMGTFlag { get; set; }

        /// <summary>
        /// 商品产地
        /// </summary>
        public string ProductPlace { get; set; }

        /// <summary>
        /// 付款汇总
        /// </summary>
        public double SubAmt { get; set; }
        /// <summary>
        /// 拣货方式
        /// </summary>
        public string PickUpType;
        /// <summary>
        /// 有效期
        /// </summary>
        public string ShelfLife;

        /// <summary>
        /// 批次号
        /// </summary>
        public string VoucherSequence { get; set; }

        /// <summary>
        /// Batches available for this item; the SelectedQty of each batch records what was taken
        /// from it.
        /// </summary>
        public List<BatchVoucher> BatchVoucherList { get; set; }

        /// <summary>
        /// 实收数量
        /// </summary>
        public double ReceiveQty { get; set; }

        /// <summary>
        /// 品退数量
        /// </summary>
        public double ApplyReturnQty { get; set; }

        /// <summary>
        /// Enable flag, stored as a string.
        /// </summary>
        public string Enable { get; set; }
        
        /// <summary>
        /// Sales assistant Id, matching Assistant.Id.
        /// </summary>
        public string AssistantId;
        
        /// <summary>
        /// Sales assistant name, copied for display.
        /// </summary>
        public string AssistantName;

        /// <summary>
        /// Flag for a retail price set at the till.
        /// </summary>
        public string RetailSetPriceFlag;

        /// <summary>
        /// 是否打印出独立的鲜食小票
        /// </summary>
        public bool IsFresh;

        /// <summary>
        /// 是否打印出独立的18码小票
        /// </summary>
        public bool Is_18_CodePrice;
        
        /// <summary>
        /// 是否服务类商品0服务类1非服务类（酒店小票页面）
        /// </summary>
        public string ServesItemFlag;
        /// <summary>
        /// 补录金额
        /// </summary>
        public double SalesPrice { get; set; }
        /// <summary>
        /// 补录实收金额
        /// </summary>
        public double HidActualPrice { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo;
        /// <summary>
        /// 称重商品标志
        /// </summary>
        public bool GradeItemFlag { get; set; }
        /// <summary>
        /// 销项税率
        /// </summary>
        public double SalesTaxRate { get; set; }
        /// <summary>
        /// 打折标志
        /// </summary>
        public string POSAdjustPriceFlag { get; set; }
        /// <summary>
        /// 开箱状态
        /// </summary>
        public bool OpenBoxState { get; set; }
        /// <summary>
        /// 包材重量
        /// </summary>
        public double ItemBoxWeight { get; set; }
        /// <summary>
        /// 是否允许代退商品
        /// </summary>
        public bool ReturnByPrimary;
    }
}
