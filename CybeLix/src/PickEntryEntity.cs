using System;

namespace CybeLix
{
    /// <summary>
    /// 参见PICKING_ENTRY
    /// 对应DCPOS中，POS拣货出库单管理模块。功能是从束子端获取出库单数据，修改后，同步到DC。
    /// </summary>
    public class PickEntryEntity
    {
        #region

        /// <summary>
        /// 排序编号
        /// </summary>
        public double FlowId { get; set; }

        /// <summary>
        /// 出库日期
        /// </summary>
        public DateTime OperDate { get; set; }

        /// <summary>
        /// 筐位ID
        /// </summary>
        public string BoxId { get; set; }

        /// <summary>
        /// 出库单号
        /// </summary>
        public string SheetId { get; set; }

        /// <summary>
        /// 单据内商品序列号
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品条形码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 商品简称
        /// </summary>
        public string ItemSubName { get; set; }

        /// <summary>
        /// 商品单位编码
        /// </summary>
        public string ItemUnitId { get; set; }

        /// <summary>
        /// 商品单位名称
        /// </summary>
        public string ItemUnitName { get; set; }

        /// <summary>
        /// D仓门店编码
        /// </summary>
        public string DCBrancdId { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 门店出库数量
        /// </summary>
        public double PsQty { get; set; }

        /// <summary>
        /// 拣货数量
        /// </summary>
        public double PickQty { get; set; }

        /// <summary>
        /// 相差数量
        /// </summary>
        public double DiffQty { get; set; }

        /// <summary>
        /// 拣货时间
        /// </summary>
        public string PickTime { get; set; }

        /// <summary>
        /// 拣货情况
        /// </summary>
        public string PickState { get; set; }

        /// <summary>
        /// 操作位号
        /// </summary>
        public double ShelfNo { get; set; }


        /// <summary>
        /// 是否打印
        /// </summary>
        public string IsPrint { get; set; }

        /// <summary>
        /// 是否重新拣货
        /// </summary>
        public bool IsPickAgain { get; set; }

        /// <summary>
        /// 销售标记
        /// </summary>
        public int SaleFlag { get; set; }

        #endregion
    }
}
