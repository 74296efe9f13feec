using System;
using System.Runtime.Serialization;

namespace ElleRio
{
    /// <summary>
    /// 调用赠券，赠品
    /// </summary>
    [DataContract]
    public class GiftTicketClsEntity
    {
        #region 属性
        /// <summary>
        /// 赠券ID 或赠品ID
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// 赠券类型
        /// </summary>
        [DataMember]
        public string GiftTicketType { get; set; }

        /// <summary>
        /// 面值
        /// </summary>
        [DataMember]
        public string ParValue { get; set; }

        /// <summary>
        /// 赠品
        /// </summary>
        [DataMember]
        public string PresentItem { get; set; }

        /// <summary>
        /// 赠品条码
        /// </summary>
        [DataMember]
        public string PresentBarcode { get; set; }

        /// <summary>
        /// 赠送日期
        /// </summary>
        [DataMember]
        public string GiftEndDate { get; set; }


        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Memo { get; set; }


        /// <summary>
        /// 操作说明 802(赠券),803(赠品)
        /// </summary>
        [DataMember]
        public string Func { get; set; }

        /// <summary>
        /// 1002-赠券 1003-赠品
        /// </summary>
        [DataMember]
        public string TicketType { get; set; }


        /// <summary>
        /// 券ID
        /// </summary>
        [DataMember]
        public string TicketId { get; set; }

        /// <summary>
        /// 是否属于服务器建议数据，仅仅用于POS
        /// </summary>
        [DataMember]
        public bool IsOnline { get; set; }

        /// <summary>
        /// 提示语
        /// </summary>
        [DataMember]
        public string OnlineTip { get; set; }
        #endregion
    }
}
