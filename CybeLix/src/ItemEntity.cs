using System;

namespace CybeLix
{
    /// <summary>
    /// 参见ITEM（商品档案）。
    /// </summary>
    public class ItemEntity
    {
        #region

        /// <summary>
        /// 排序ID
        /// </summary>
        public int FlowId { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 商品助记码
        /// </summary>
        public string MnemonicCode { get; set; }

        /// <summary>
        /// 商品简称
        /// </summary>
        public string SubName { get; set; }

        /// <summary>
        /// 商品类别编码
        /// </summary>
        public string ItemClsId { get; set; }

        /// <summary>
        /// 商品品牌编码
        /// </summary>
        public string ItemBrandId { get; set; }

        /// <summary>
        /// 供应商编码
        /// </summary>
        public string ItemSupId { get; set; }

        /// <summary>
        /// 主库存标记0主库存，1主辅库存，2副库存
        /// </summary>
        public string StockFlag { get; set; }

        /// <summary>
        /// 商品状态0暂停，1新品，2正常，3停售，4淘汰
        /// </summary>
        public string ItemStatus { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public double RetailPrice { get; set; }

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
        /// POS允许折扣
        /// </summary>
        public string POSDiscountFlag { get; set; }

        /// <summary>
        /// POS允许议价
        /// </summary>
        public string POSBargainingFlag { get; set; }

        /// <summary>
        /// POS允许赠送
        /// </summary>
        public string POSPresentFlag { get; set; }

        /// <summary>
        /// POS允许换货
        /// </summary>
        public string POSSwapFlag { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// 单位编码
        /// </summary>
        public string UnitId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// 配送单位转换因子
        /// </summary>
        public double DeliveryUnitFactor { get; set; }

        /// <summary>
        /// 时价商品标记0否1是
        /// </summary>
        public string ValuationFlag { get; set; }

        /// <summary>
        /// 等级商品标记0否1是
        /// </summary>
        public string GradeItemFlag { get; set; }

        /// <summary>
        /// 父项编号
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 取货类型0配送，1自提
        /// </summary>
        public string PickUpType { get; set; }

        /// <summary>
        /// 保质期天
        /// </summary>
        public string ShelfLife { get; set; }

        /// <summary>
        /// 零售套餐控制标记
        /// </summary>
        public string RetailSetPriceFlag { get; set; }

        /// <summary>
        /// 变更标记A新增，U修改，D删除
        /// </summary>
        public string Func { get; set; }

        /// <summary>
        /// 是否为服务类商品(Y N)
        /// </summary>
        public string ServesItemFlag { get; set; }

        /// <summary>
        /// 是否计算积分
        /// </summary>
        public string IntegralFlag { get; set; }

        /// <summary>
        /// 积分（同收银参数交易积分-按件）
        /// </summary>
        public double IntegralScore { get; set; }

        /// <summary>
        /// 新品天数
        /// </summary>
        public double IsNewItem { get; set; }

        /// <summary>
        /// POS小票是否打印
        /// </summary>
        public string PosPrintFlag { get; set; }

        /// <summary>
        /// POS是否录入串号
        /// </summary>
        public string SerialNumberFlag { get; set; }

        /// <summary>
        /// 进价（用于计算商品进销差价）
        /// </summary>
        public double PurchasePrice { get; set; }

        /// <summary>
        /// 是否参加小当当需求(1是,0否)
        /// </summary>
        public string EVTATIXFlag { get; set; }

        /// <summary>
        /// 是否废旧品（Y是 N否）
        /// </summary>
        public string DisplayObsoleteFlag { get; set; }

        /// <summary>
        /// POS上架标识(Y是 N否)
        /// </summary>
        public string POSSalesFlag { get; set; }

        /// <summary>
        /// 交易清零标识（Y,N）
        /// </summary>
        public string DayClearFlag { get; set; }

        /// <summary>
        /// 散装称重商品判断（Y,N）
        /// </summary>
        public string BulkItemFlag { get; set; }

        /// <summary>
        /// 批次管理（Y,N）
        /// </summary>
        public string BatchMGTFlag { get; set; }

        /// <summary>
        /// 原产地
        /// </summary>
        public string ProductPlace { get; set; }

        /// <summary>
        /// 配送转换因子
        /// </summary>
        public string DeliveryFactor { get; set; }

        /// <summary>
        /// 是否鲜食商品（Y,N）
        /// </summary>
        public string FreshFlag { get; set; }

        /// <summary>
        /// 销售税率
        /// </summary>
        public double SalesTaxRate { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string EnName { get; set; }

        /// <summary>
        /// 是否允许会员折扣（Y/N）
        /// </summary>
        public string POSVipDiscountFlag { get; set; }

        /// <summary>
        /// 备注说明
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 是否允许调价（Y/N）
        /// </summary>
        public string POSAdjustPriceFlag { get; set; }

        /// <summary>
        /// 是否缺件（1-缺件 2-完好）
        /// </summary>
        public string OpenBoxState { get; set; }

        #endregion
    }
}
