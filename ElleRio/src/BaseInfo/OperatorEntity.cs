using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
	/// <summary>
	/// 操作员类
	/// </summary>
	[DataContract]
    public class OperatorEntity
    {
        

        /// <summary>
        /// 操作员编码
        /// </summary>
        [DataMember] 
        public string OperatorId { get; set; }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        [DataMember] 
        public string Name { get; set; }

        /// <summary>
        /// 操作员状态
        /// </summary>
        [DataMember] 
        public string Status { get; set; }

        /// <summary>
        /// 营业部
        /// </summary>
        [DataMember] 
        public string BranchId { get; set; }

        /// <summary>
        /// 口令
        /// </summary>
        [DataMember] 
        public string Password { get; set; }

        /// <summary>
        /// 超级许可
        /// </summary>
        [DataMember] 
        public string SuperGrantFlag { get; set; }

        /// <summary>
        /// 从属许可
        /// </summary>
        [DataMember] 
        public string SubordinateGrantFlag { get; set; }

        /// <summary>
        /// 单独授权
        /// </summary>
        [DataMember] 
        public string ParticularGrantFlag { get; set; }

        /// <summary>
        /// 收银员授权
        /// </summary>
        [DataMember] 
        public string CashierGrant { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        [DataMember] 
        public double DiscountRate { get; set; }

        /// <summary>
        /// 操作功能
        /// </summary>
        [DataMember] 
        public string Func { get; set; }

        /// <summary>
        /// 登陆是否验证MAC地址
        /// </summary>
        [DataMember]
        public string RequireValidateMacAddr { get; set; }

        /// <summary>
        /// 角色ID
        /// </summary>
        [DataMember]
        public string RoleId { get; set; }

        /// <summary>
        /// 让价范围限制
        /// </summary>
        [DataMember]
        public double DiscountAmt { get; set; }

        /// <summary>
        /// 整单让价率
        /// </summary>
        [DataMember]
        public double SheetDiscountAmtRate { get; set; }

        /// <summary>
        /// 让价限制标志
        /// </summary>
        [DataMember]
        public string DiscountAmtFlag { get; set; }

        /// <summary>
        /// 收银员标志
        /// </summary>
        [DataMember]
        public string CashierFlag { get; set; }

        /// <summary>
        /// 营销员标志
        /// </summary>
        [DataMember]
        public string SalesmanFlag { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        [DataMember]
        public string mobile { get; set; }

        /// <summary>
        /// 微信号
        /// </summary>
        [DataMember]
        public string WeixinId { get; set; }

        /// <summary>
        /// 微信照片
        /// </summary>
        [DataMember]
        public string WeixinPhoto { get; set; }

        /// <summary>
        /// 采购进价查看权
        /// </summary>
        [DataMember]
        public string PurchasePriceFlag { get; set; }

        /// <summary>
        /// 采购进价变化率查看权
        /// </summary>
        [DataMember]
        public string PurchasePriceRaiseRateFlag { get; set; }

        /// <summary>
        /// 采购进价变化率
        /// </summary>
        [DataMember]
        public double PurchasePriceRaiseRate { get; set; }

    }
}
