using System.Runtime.Serialization;
 
namespace ElleRio.Sheet
{
    /// <summary>
    /// Delivery or pickup contact details attached to a retail sheet through
    /// RetailEntity.RetailCustomer. The sheet can also carry none, in which case this object is
    /// null.
    /// </summary>
    [DataContract]
    public class RetailCustomerEntity
    {
        /// <summary>
        /// Id is an int and reads as 0 when absent, unlike the string ids on the other sheet
        /// classes.
        /// </summary>
        [DataMember]
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        ///销售单号
        /// </summary>
        [DataMember]
        public string SheetId { get; set; }

        /// <summary>
        /// 收货人
        /// </summary>
        [DataMember]
        public string Consignee { get; set; }

        /// <summary>
        /// 收货人手机号码
        /// </summary>
        [DataMember]
        public string ConMobile { get; set; }

        /// <summary>
        /// 收货地址
        /// </summary>
        [DataMember]
        public string ConAddr { get; set; }

        /// <summary>
        /// 提货人
        /// </summary>
        [DataMember]
        public string Taker { get; set; }

        /// <summary>
        /// 提货人手机号码
        /// </summary>
        [DataMember]
        public string TakerMobile { get; set; }

        /// <summary>
        /// 送货期
        /// </summary>
        [DataMember]
        public string SendDate { get; set; }

        /// <summary>
        /// 提货期
        /// </summary>
        [DataMember]
        public string TakeDate { get; set; }

        /// <summary>
        /// 收货备注
        /// </summary>
        [DataMember]
        public string ConMemo { get; set; }

        /// <summary>
        /// 提货备注
        /// </summary>
        [DataMember]
        public string TakeMemo { get; set; }


    }
}
