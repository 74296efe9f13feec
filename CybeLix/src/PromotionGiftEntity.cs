using System.Collections.Generic;


namespace CybeLix
{
    /// <summary>
    /// 赠送单据
    /// 参见 PROMOTION_GIFT_HD （赠送单据）。
    /// </summary>
    public class PromotionGiftEntity
    {
        #region 变量

        /// <summary>
        /// 卡券号
        /// </summary>
        public List<string> GiftIdList { get; set; }

        /// <summary>
        /// 赠送券组成单号
        /// </summary>
        public string SheetId { get; set; }

        /// <summary>
        /// 起始日期
        /// </summary>
        public string GiftBeginDate { get; set;}

        /// <summary>
        /// 有效日期
        /// </summary>
        public string GiftEndDate { get; set; }

        /// <summary>
        /// 赠送日期
        /// </summary>
        public string SendDate { get; set; }

        /// <summary>
        /// 会员编码
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 卡券类型编码
        /// </summary>
        public string GiftTicketClsId { get; set; }

        /// <summary>
        /// 储值单号
        /// </summary>
        public string VipRechargeId { get; set; }

        #endregion
    }
}
