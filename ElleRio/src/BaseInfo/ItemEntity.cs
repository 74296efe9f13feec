using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    /// <summary>
    /// 商品类
    /// </summary>
	[DataContract]
    public class ItemEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [DataMember] 
        public int FlowId { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        [DataMember] 
        public string ItemId { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        [DataMember] 
        public string Barcode { get; set; }

        /// <summary>
        /// 助记码
        /// </summary>
        [DataMember] 
        public string MnemonicCode { get; set; }

        /// <summary>
        /// 单品箱品类
        /// </summary>
        [DataMember] 
        public string SubName { get; set; }

        /// <summary>
        /// 品类编码
        /// </summary>
        [DataMember] 
        public string ItemClsId { get; set; }

        /// <summary>
        /// 品牌
        /// </summary>
        [DataMember] 
        public string ItemBrandId { get; set; }

        /// <summary>
        /// 库存管理
        /// </summary>
        [DataMember] 
        public string StockFlag { get; set; }

        /// <summary>
        /// 商品状态
        /// </summary>
        [DataMember] 
        public string ItemStatus { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        [DataMember] 
        public double RetailPrice { get; set; }

        /// <summary>
        /// 最低零售价
        /// </summary>
        [DataMember] 
        public double MinRetailPrice { get; set; }

        /// <summary>
        /// 会员价
        /// </summary>
        [DataMember] 
        public double VipPrice { get; set; }

        /// <summary>
        /// 会员价2
        /// </summary>
        [DataMember] 
        public double VipPrice2 { get; set; }

        /// <summary>
        /// 会员价3
        /// </summary>
        [DataMember] 
        public double VipPrice3 { get; set; }

        /// <summary>
        /// 会员价4
        /// </summary>
        [DataMember] 
        public double VipPrice4 { get; set; }

        /// <summary>
        /// 会员价5
        /// </summary>
        [DataMember] 
        public double VipPrice5 { get; set; }

        /// <summary>
        /// 手工折扣
        /// </summary>
        [DataMember] 
        public string POSDiscountFlag { get; set; }

        /// <summary>
        /// POS改价标志
        /// </summary>
        [DataMember] 
        public string POSBargainingFlag { get; set; }

        /// <summary>
        /// POS赠送标志
        /// </summary>
        [DataMember] 
        public string POSPresentFlag { get; set; }

        /// <summary>
        /// POS可换货标志
        /// </summary>
        [DataMember] 
        public string POSSwapFlag { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        [DataMember] 
        public string Size { get; set; }

        /// <summary>
        /// 单位编码
        /// </summary>
        [DataMember] 
        public string UnitId { get; set; }

        /// <summary>
        /// 配送单位系数
        /// </summary>
        [DataMember] 
        public double DeliveryUnitFactor { get; set; }

        /// <summary>
        /// 商品定价标志
        /// </summary>
        [DataMember] 
        public string ValuationFlag { get; set; }

        /// <summary>
        /// 统管标志
        /// </summary>
        [DataMember] 
        public string GradeItemFlag { get; set; }

        /// <summary>
        /// 父项
        /// </summary>
        [DataMember] 
        public string ParentId { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [DataMember] 
        public string PickUpType { get; set; }

        /// <summary>
        /// 保质期(天)
        /// </summary>
        [DataMember] 
        public string ShelfLife { get; set; }

        /// <summary>
        /// 零售设置价
        /// </summary>
        [DataMember] 
        public string RetailSetPriceFlag { get; set; }

        /// <summary>
        /// 操作功能
        /// </summary>
        [DataMember] 
        public string Func { get; set; }

        /// <summary>
        /// 服务项标识
        /// </summary>
        [DataMember]
        public string ServesItemFlag { get; set; }

        /// <summary>
        /// 允许积分
        /// </summary>
        [DataMember]
        public string IntegralFlag { get; set; }

        /// <summary>
        /// 赠送积分
        /// </summary>
        [DataMember]
        public double IntegralScore { get; set; }

        /// <summary>
        /// 是否新品
        /// </summary>
        [DataMember]
        public double IsNewItem { get; set; }

        /// <summary>
        /// POS打印标志
        /// </summary>
        [DataMember]
        public string PosPrintFlag { get; set; }

        /// <summary>
        /// 序列号管理标志
        /// </summary>
        [DataMember]
        public string SerialNumberFlag { get; set; }

        /// <summary>
        /// 商品采购价
        /// </summary>
        [DataMember]
        public double PurchasePrice { get; set; }

        /// <summary>
        /// 配送单位
        /// </summary>
        [DataMember]
        public string DeliveryUnit { get; set; }

        /// <summary>
        /// 采购单位系数
        /// </summary>
        [DataMember]
        public double PurchaseUnitFactor { get; set; }

        /// <summary>
        /// 消单底
        /// </summary>
        [DataMember]
        public string EVTATIXFlag { get; set; }

        /// <summary>
        /// 颜色尺码
        /// </summary>
        [DataMember]
        public string CSItemFlag { get; set; }

        /// <summary>
        /// 滞销标志
        /// </summary>
        [DataMember]
        public string DisplayObsoleteFlag { get; set; }

        /// <summary>
        /// Details holds this item's color and size rows. Each row has its own ItemId, and nothing
        /// here checks that it matches this item's ItemId, so callers must keep them in step.
        /// DataContractSerializer does not run constructors or property initializers when it
        /// deserializes. If the payload has no Details element, the property stays null rather than
        /// becoming an empty list, so readers must null-check before iterating. The list is
        /// serialized in its current order, and the receiver sees rows in that same order. An empty
        /// list and a null list are sent differently: an empty element versus a nil marker. Code
        /// that tells "no rows" apart from "not sent" depends on keeping that difference. Items
        /// sent without Details keep null here.
        /// </summary>
        [DataMember]
        public List<ItemColorSizeRnEntity> Details { get; set; }
        
    }
}
