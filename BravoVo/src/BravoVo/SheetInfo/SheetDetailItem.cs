/*
 * Holds one detail line of a sheet, built either empty or from an Item plus a zero-based position.
 * The Item constructor copies the pricing, quantity, unit, batch and fresh-item fields, turns the
 * position into a one-based sequence number and marks the line highlighted. The remaining
 * properties keep their defaults until callers set them.
 */
using System.Collections.Generic;
using JalnoVo;

namespace BravoVo.SheetInfo
{
    public class SheetDetailItem
    {
        /// <summary>
        /// Backs Flag; lines from both constructors start as "0", which Flag's comment reads as a
        /// trade quantity.
        /// </summary>
        private string _Flag = "0";


        /// <summary>
        /// Fields not read from item, such as FlowId, Memo, DeliveryPackages, ZPPrice,
        /// PriceAdjustItem, ColorId, SizeId and ItemBarcodeUnitFlag, stay at their defaults (0,
        /// null or false).
        /// </summary>
        public SheetDetailItem(Item item, int _SeqNum)
        {
            this.RetailPrice = item.RetailPrice;
            this.PurchasePrice = item.PurchasePrice;
            // InputNum takes the item's entered text, kept apart from the numeric ItemQuantity
            // copied below.
            this.InputNum = item.InputValue;
            this.ItemSize = item.ItemSize;
            this.ValuationFlag = item.ValuationFlag;
            // _SeqNum is treated as zero-based and stored one-based, so an index of 0 gives SeqNum
            // 1 and an index of 4 gives 5.
            this.SeqNum = _SeqNum + 1;
            this.IsFresh = item.IsFresh;
            this.ItemQuantity = item.ItemQty;
            this.ItemId = item.Id;
            this.ItemBarcode = item.BarCode;
            this.ItemName = item.ItemName;
            this.StockFlag = item.StockFlag;
            this.UnitId = item.UnitId;
            this.UnitFactor = item.UnitFactor;
            this.SalesPrice = item.SalesPrice;
            // Every line built from an item starts highlighted; the parameterless constructor
            // leaves it false.
            this.IsHighLight = true;
            // The batch list is taken by reference and no new list is built here, so changes made
            // through it reach whatever list the item handed over.
            this.BatchVoucherList = item.BatchVoucherList;
            this.ReceiveQty = item.ReceiveQty;
            this.ApplyReturnQty = item.ApplyReturnQty;
            this.DeliveryFactor = item.DeliveryFactor;
            this.HidActualPrice = item.HidActualPrice;
            this.FreshFlag = item.FreshFlag;
        }

        /// <summary>
        /// Leaves every property at its default except Flag, which reads "0".
        /// </summary>
        public SheetDetailItem() {}


        private double flowId;
        public double FlowId
        {
            get { return flowId; }
            set { flowId = value; }
        }

        private int seqNum;
        /// <summary>
        /// 序号
        /// </summary>
        public int SeqNum
        {
            get { return seqNum; }
            set { seqNum = value; }
        }

        public string ItemId { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string ItemBarcode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 单位系数
        /// </summary>
        public double UnitFactor { get; set; }

        /// <summary>
        /// 配送包装系数
        /// </summary>
        public string DeliveryFactor { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public double ItemQuantity { get; set; }

        /// <summary>
        /// 录入数据
        /// </summary>
        public string InputNum { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 进价
        /// </summary>
        public double PurchasePrice { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string ItemSize { get; set; }

        /// <summary>
        /// 标黄
        /// </summary>
        public bool IsHighLight { get; set; }

        public double SalesPrice { get; set; }

        public bool IsFresh { get; set; }

        public string ValuationFlag { get; set; }

        public string StockFlag { get; set; }

        /// <summary>
        /// 是否是 非交易量，1 非交易 0，交易
        /// </summary>
        public string Flag
        {
            get { return _Flag; }
            set { _Flag = value; }
        }

        public string UnitId { get; set; }

        public List<BatchVoucher> BatchVoucherList {get;set;}

        public double ReceiveQty {get;set;}

        public double ApplyReturnQty {get;set;}

        public string Memo {get;set;}

        public double DeliveryPackages {get;set;}

        public double ZPPrice {get;set;}

        public double HidActualPrice {get;set;}

        public string FreshFlag {get;set;}

        /// <summary>
        /// 调价单：原价与新价
        /// </summary>
        public PriceAdjustItemInfo PriceAdjustItem { get; set; }

        /// <summary>
        /// 款码商品的颜色、尺码（来源单按颜色尺码核对数量）
        /// </summary>
        public string ColorId { get; set; }
        public string SizeId { get; set; }

        /// <summary>
        /// 是单位条码
        /// </summary>
        public bool ItemBarcodeUnitFlag { get; set; }
    }
}
