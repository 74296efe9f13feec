using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 商品(门店)类
	/// </summary>
	[DataContract]
    public class ItemBranchEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [DataMember] 
        public string FlowId { get; set; }

        /// <summary>
        /// 营业部
        /// </summary>
        [DataMember] 
        public string BranchId { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        [DataMember] 
        public string ItemId { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        [DataMember] 
        public double RetailPrice { get; set; }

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

        /// <summary>
        /// 操作功能
        /// </summary>
        [DataMember] 
        public string Func { get; set; }

        /// <summary>
        /// Barcode and UnitBarcodeFlag are part of the serialized contract like every other member.
        /// Without an Order on the DataMember, DataContractSerializer writes members
        /// alphabetically, so placing them after Func changes nothing on the wire.
        /// </summary>
        [DataMember]
        public string Barcode { get; set; }

        /// <summary>
        /// The serialized name is the property name, so renaming this breaks both ends of the
        /// exchange until both are updated.
        /// </summary>
        [DataMember]
        public string UnitBarcodeFlag { get; set; }
    }
}
