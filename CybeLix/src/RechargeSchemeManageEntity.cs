/*
 * Describes one recharge promotion scheme row. It holds the branch and member types, the recharge
 * and present amounts, and a validity given either as extra days or as a fixed date range. The
 * fields after the upgrade-gift comment hold gift ticket and integral settings. Most fields are
 * strings.
 */
namespace CybeLix
{
    public class RechargeSchemeManageEntity
    {
        public string SheetFlowId { get; set; }

        public string BranchId { get; set; }
        /// <summary>
        /// VipClsIdStr sits beside the single VipClsId, and both are plain text that this class
        /// does not parse.
        /// </summary>
        public string VipClsIdStr { get; set; }
        /// <summary>
        /// 促销方案编号
        /// </summary>
        public string SchemeId { get; set; }
        /// <summary>
        /// 促销方案名称
        /// </summary>
        public string SchemeName { get; set; }
        /// <summary>
        /// 会员类型
        /// </summary>
        public string VipClsId { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public string RechargeAmt { get; set; }
        /// <summary>
        /// 赠送余额
        /// </summary>
        public string PresentAmt { get; set; }
        /// <summary>
        /// 有效期-延长有效期天数
        /// </summary>
        public string Validate { get; set; }

        /// <summary>
        /// 有效期-固定起始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 有效期-固定截至日期
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 优惠参与品种
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 每卡使用次数</summary>
        public string UseCounter { get; set; }
        
        public string Memo { get; set; }
        
        /// <summary>
        /// 已生效标志
        /// </summary>
        public string EffectFlag { get; set; }

        //升级有礼

        public string VipClsCardFlag { get; set; }

        /// <summary>
        /// From here on the fields belong to the upgrade-gift settings. PresentType and
        /// PresentIntegral are strings like the amounts above.
        /// </summary>
        public string PresentType { get; set; }

        public string PresentIntegral { get; set; }

        public string GiftTicketClsId { get; set; }

        /// <summary>
        /// GiftNumber and GiftBeginValidDays are ints that are 0 when unset, while GiftValidDays is
        /// a string, so the day counts are read in two different ways.
        /// </summary>
        public int GiftNumber { get; set; }

        /// <summary>
        /// GiftValidPeriodFlag sits beside both a gift date range and the gift day counts; this
        /// class does not decide which of them applies.
        /// </summary>
        public string GiftValidPeriodFlag { get; set; }

        public string GiftBeginDate { get; set; }

        public string GiftEndDate { get; set; }

        public int GiftBeginValidDays { get; set; }

        public string GiftValidDays { get; set; }
        /// <summary>
        /// MessageTemplate is kept exactly as given; nothing in this class fills in or checks its
        /// contents.
        /// </summary>
        public string MessageTemplate { get; set; }
    }
}
