using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 商品分类类
	/// </summary>
	[DataContract]
    public class ItemClsEntity
    {
        /// <summary>
        /// 品类编码
        /// </summary>
        [DataMember] 
        public string ItemClsId { get; set; }

        /// <summary>
        /// 品类名称
        /// </summary>
        [DataMember] 
        public string Name { get; set; }

        /// <summary>
        /// 父项
        /// </summary>
        [DataMember] 
        public string ParentId { get; set; }

        /// <summary>
        /// 级数
        /// </summary>
        [DataMember] 
        public int Level { get; set; }

        /// <summary>
        /// 底层品类标志
        /// </summary>
        [DataMember] 
        public string BottomClsFlag { get; set; }

        /// <summary>
        /// 抽佣比率
        /// </summary>
        [DataMember] 
        public double CommissionRate { get; set; }

        /// <summary>
        /// 操作功能
        /// </summary>
        [DataMember] 
        public string Func { get; set; }

        /// <summary>
        /// 存可批发
        /// </summary>
        [DataMember] 
        public string PosSale { get; set; }

        /// <summary>
        /// 允负零售
        /// </summary>
        [DataMember] 
        public string StockNegative { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        [DataMember] 
        public int SortLevel { get; set; }

        /// <summary>
        /// 是否厨打
        /// </summary>
        [DataMember] 
        public string PosKitchenPrint { get; set; }

    }
}
