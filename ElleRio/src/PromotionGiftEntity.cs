using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio
{
    /// <summary>
    /// 营销活动 赠送（赠券，赠品）
    /// </summary>
    [DataContract]
    public class PromotionGiftEntity
    {


        /// <summary>
        /// 赠券ID列表
        /// </summary>
         [DataMember]
        public List<string> GiftIdList { get; set; }
       
        /// <summary>
        /// 一次性批号,多个的情况，以分割符分割
        /// </summary>
         [DataMember]
        public string SheetId { get; set; }

        /// <summary>
        /// 赠券赠送开始日期
        /// </summary>
         [DataMember]
        public string GiftBeginDate { get; set; }

        /// <summary>
        /// 赠券赠送结束日期
        /// </summary>
         [DataMember]
        public string GiftEndDate { get; set; }

        /// <summary>
        /// 每一次赠送时间
        /// </summary>
         [DataMember]
        public string SendDate { get; set; }

        /// <summary>
        /// 发生积分的VIP卡
        /// </summary>
         [DataMember]
        public string VipId { get; set; }

        /// <summary>
        /// 赠送活动ID
        /// </summary>
         [DataMember]
        public string GiftTicketClsId { get; set; }

        /// <summary>
        /// 营销活动赠送的记录标示，(VIP充值的订单号)
        /// </summary>
         [DataMember]
        public string VipRechargeId { get; set; }
    }
}
