using System;

namespace CybeLix
{
    /// <summary>
    /// 赠品资料实体类
    /// </summary>
    public class PrizeItemEntity
    {
        /// <summary>
        /// 编号
        /// </summary>
        public double FlowId { get; set; }

        /// <summary>
        /// 加减功能
        /// </summary>
        public string Func { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 条形码
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 助记符
        /// </summary>
        public string MnemonicCode { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string SubName { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string UnitId { get; set; }

        /// <summary>
        /// 商品大类
        /// </summary>
        public string ItemClsId { get; set; }
        /// <summary>
        /// 品牌
        /// </summary>
        public string ItemBrandId { get; set; }
        /// <summary>
        /// 主供应商
        /// </summary>
        public string SupplierId { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public double AddMoneyChange { get; set; }

        /// <summary>
        /// 赠送(兑换)数量
        /// </summary>
        public double PrizeAmt { get; set; }
        /// <summary>
        /// 积分商品ID
        /// </summary>
        public string ChangeItemId { get; set; }
        /// <summary>
        /// 赠送(兑换)积分
        /// </summary>
        public double ChangeFactor { get; set; }

        /// <summary>
        /// 最后一次采购价
        /// </summary>
        public double PurchasePrice { get; set; }
        /// <summary>
        /// 最后一次送货价
        /// </summary>
        public double DeliveryPrice { get; set; }
        /// <summary>
        /// 商品类型
        /// </summary>
        public string ItemType { get; set; }
        /// <summary>
        /// 商品状态
        /// </summary>
        public string ItemStatus { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public System.DateTime OperDate { get; set; }

    }
}
