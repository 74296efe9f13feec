using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 条码规格类
	/// </summary>
	[DataContract]
    public class ItemBarcodeUnitEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [DataMember] 
        public string FlowId { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        [DataMember] 
        public string ItemId { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        [DataMember] 
        public string Barcode { get; set; }

        /// <summary>
        /// 条码名称
        /// </summary>
        [DataMember] 
        public string BarcodeName { get; set; }

        /// <summary>
        /// 单位编码
        /// </summary>
        [DataMember] 
        public string UnitId { get; set; }

        /// <summary>
        /// 单位系数
        /// </summary>
        [DataMember] 
        public double UnitFactor { get; set; }

        /// <summary>
        /// 操作功能
        /// </summary>
        [DataMember] 
        public string Func { get; set; }

        /// <summary>
        /// 销售价格
        /// </summary>
        [DataMember] 
        public double SalesPrice { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        [DataMember] 
        public double RetailPrice { get; set; }

        /// <summary>
        /// 商品采购价
        /// </summary>
        [DataMember] 
        public double PurchasePrice { get; set; }

        /// <summary>
        /// 商品配送价
        /// </summary>
        [DataMember] 
        public double DeliveryPrice { get; set; }

        /// <summary>
        /// 最低零售价
        /// </summary>
        [DataMember] 
        public double MinRetailPrice { get; set; }

        /// <summary>
        /// 会员价1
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

    }
}
