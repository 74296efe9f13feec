using System;

namespace JalnoVo
{
    /// <summary>
    /// 兑奖商品实体
    /// </summary>
    public class PrizeItem
    {
        /// <summary>
        /// 条码库流水号
        /// </summary>
        public double FlowId { get; set; }

        /// <summary>
        /// 操作标志
        /// </summary>
        public string Func { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 商品条码（计价条）
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 商品简码
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 商品助记符
        /// </summary>
        public string MnemonicCode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string SubName { get; set; }

        /// <summary>
        /// 商品单位（计价单位）
        /// </summary>
        public string UnitId { get; set; }

        /// <summary>
        /// 商品单位名称
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// 商品分类编号
        /// </summary>
        public string ItemClsId { get; set; }

        /// <summary>
        /// 商品品牌编号
        /// </summary>
        public string ItemBrandId { get; set; }

        /// <summary>
        /// 商品供应商编号
        /// </summary>
        public string SupplierId { get; set; }

        /// <summary>
        /// 商品积分
        /// </summary>
        public double AddMoneyChange { get; set; }

        /// <summary>
        /// 兑换金额
        /// </summary>
        public double PrizeAmt { get; set; }

        /// <summary>
        /// 整件条码ID（计价条）
        /// </summary>
        public string ChangeItemId { get; set; }

        /// <summary>
        /// 转换比例
        /// </summary>
        public double ChangeFactor { get; set; }

        /// <summary>
        /// 进价
        /// </summary>
        public double PurchasePrice { get; set; }

        /// <summary>
        /// 配送价
        /// </summary>
        public double DeliveryPrice { get; set; }

        /// <summary>
        /// 选鲜类型
        /// </summary>
        public string ItemType { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string ItemStatus { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime OperDate { get; set; }
    }
}
