using System;
using System.Runtime.Serialization;
namespace ElleRio
{
    /// <summary>
    /// 迅雷付款券 
    /// </summary>
    [DataContract]
    public class EvtatixPayTickeEntity
    {
        /// <summary>
        /// 金额流水号
        /// </summary>
        [DataMember]
        public string FlowId { get; set; } // int, not null,
        /// <summary>
        /// 底单号
        /// </summary>
        [DataMember]
        public string cBill_C { get; set; } // nvarchar2, not null,
        /// <summary>
        /// 二维码
        /// </summary>
        [DataMember]
        public string couponCode { get; set; } // nvarchar2, not null,
        /// <summary>
        /// 支付日划账日期
        /// </summary>
        [DataMember]
        public DateTime dbusiness { get; set; } // datetime, not null,
        /// <summary>
        /// 券名称
        /// </summary>
        [DataMember]
        public string couponDesc { get; set; } // nvarchar2, not null,
        /// <summary>
        /// 原始价格
        /// </summary>
        [DataMember]
        public decimal couponPrice { get; set; } // numeric, not null,
        /// <summary>
        /// 打折后价格
        /// </summary>
        [DataMember]
        public decimal couponDiscountPrice { get; set; } // numeric, not null,
        /// <summary>
        /// 补交金额
        /// </summary>
        [DataMember]
        public decimal disamount { get; set; } // numeric, not null,
        /// <summary>
        /// 券状态
        /// </summary>
        [DataMember]
        public string couponState { get; set; } // nvarchar2, not null,
        /// <summary>
        /// 券种名称
        /// </summary>
        [DataMember]
        public string couponName { get; set; } // nvarchar2, not null,
        /// <summary>
        /// 失效日期
        /// </summary>
        [DataMember]
        public DateTime expireDate { get; set; } // datetime, not null,
        /// <summary>
        /// 划账日期
        /// </summary>
        [DataMember]
        public DateTime buyingDate { get; set; } // datetime, not null,
        /// <summary>
        /// 券使用日期
        /// </summary>
        [DataMember]
        public DateTime usingDate { get; set; } // datetime, not null,
        /// <summary>
        /// 券面额
        /// </summary>
        [DataMember]
        public string couponType { get; set; } // nvarchar2, not null,
        /// <summary>
        /// 操作员id
        /// </summary>
        [DataMember]
        public string operid { get; set; } // nvarchar2, not null,
        /// <summary>
        /// 掌柜验证码
        /// </summary>
        [DataMember]
        public string other2 { get; set; } // nvarchar2, not null,
        /// <summary>
        /// 券数量
        /// </summary>
        [DataMember]
        public int couponNum { get; set; }// int, not null,

         /// <summary>
         /// Carries the coupon codes as one string, unlike couponCode, which holds a single code.
         /// couponNum gives how many coupons the record covers. The shown code does not fix how
         /// codes are joined in this field, so the producer and the consumer must agree on that
         /// format. The three DateTime members above are value types and so never null. A record
         /// built without setting them carries DateTime.MinValue rather than an empty value, and
         /// readers should treat that as not set.
         /// </summary>
         [DataMember]
        public string couponAllCode { get; set; }

  
    }
}
