using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 单据明细
    /// </summary>
    public class SheetDetail
    {
        /// <summary>
        /// 编号
        /// </summary>
        public double FlowId { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public double ItemQty { get; set; }

        /// <summary>
        /// 单位换算系数
        /// </summary>
        public double UnitFactor { get; set; }

        /// <summary>
        /// 批量系数
        /// </summary>
        public double DeliveryFactor { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double RetailPrice { get; set; }

        /// <summary>
        /// 实际价格
        /// </summary>
        public double ActualPrice { get; set; }

        /// <summary>
        /// 零售金额
        /// </summary>
        public double RetailSubAmt { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string UnitId { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public string Sequence { get; set; }

        /// <summary>
        /// 批号号码，可为空
        /// </summary>
        public string BatchNumber { get; set; }

        /// <summary>
        /// Batch lines for this detail row; may be null when the item has no batch numbers, as
        /// BatchNumber may be empty.
        /// </summary>
        public List<BatchVoucherRelation> BatchVoucherList { get; set; }

        /// <summary>
        /// 入库数量
        /// </summary>
        public double ReceiveQty { get; set; }

        /// <summary>
        /// 申请退货数量
        /// </summary>
        public double ApplyReturnQty { get; set; }

        /// <summary>
        /// 配送件数
        /// </summary>
        public double DeliveryPackages { get; set; }

        /// <summary>
        /// 是否计价
        /// </summary>
        public string ValuationFlag { get; set; }

        /// <summary>
        /// 订货数量
        /// </summary>
        public double OrderQty { get; set; }
        /// <summary>
        /// 进价单价
        /// </summary>
        public double ZPPrice { get; set; }
        /// <summary>
        /// 进价金额
        /// </summary>
        public double ZPAmt { get; set; }

        /// <summary>
        /// Extra price field sent alongside ActualPrice; nothing shown sets or reads it, so keep
        /// both in step when editing prices.
        /// </summary>
        public double HidActualPrice { get; set; }
    }
}
