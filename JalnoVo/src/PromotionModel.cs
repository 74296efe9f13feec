using System;
using System.Collections.Generic;

namespace JalnoVo
{
    /// <summary>
    /// Promotion header. Details hold the items it covers and PromotionOutsideItem holds the
    /// excluded items.
    /// </summary>
    public class PromotionM
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 单据类型  0=N条X元  1=N%折扣  2=N-M  
        /// </summary>
        public int PromotionModel { get; set; }
        /// <summary>
        /// 1=数量满足  0=金额满足 
        /// </summary>
        public bool PromotionAmtFlag { get; set; }
        /// <summary>
        /// 叠加性 
        /// </summary>

        public bool MultiplicateFlag { get; set; }

        /// <summary>
        /// Promotion rule, stored as a string.
        /// </summary>
        public string PromotionWayStr { get; set; }
        /// <summary>
        /// 会员折扣范围
        /// </summary>
        public string VipClsId { get; set; }
        /// <summary>
        /// 促销标志 4：无限制 3：VIP 1：实付整单 5：兑奖
        /// </summary>
        public int PromotionFlag { get; set; }

        /// <summary>
        /// Count that must be bought to qualify.
        /// </summary>
        public int BuyFullNum { get; set; }

        /// <summary>
        /// Number of gifts the customer may choose.
        /// </summary>
        public int PresentChooseNum { get; set; }

        /// <summary>
        /// First day of the promotion.
        /// </summary>
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// Last day of the promotion.
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Daily start time, stored as a string.
        /// </summary>
        public string BeginTime { get; set; }

        /// <summary>
        /// Daily end time.
        /// </summary>
        public string EndTime { get; set; }
        /// <summary>
        /// Date the promotion was approved.
        /// </summary>
        public DateTime ApproveDate { get; set; }
        /// <summary>
        /// Promotion function code.
        /// </summary>
        public int PromotionFun { get; set; }

        /// <summary>
        /// Items excluded from the promotion.
        /// </summary>
        public List<Item> PromotionOutsideItem { get; set; }

        /// <summary>
        /// Items covered by the promotion.
        /// </summary>
        public List<Item> Details { get; set; }
    }

    /// <summary>
    /// Gift certificates issued by a promotion.
    /// </summary>
    public class PromotionCertificate
    {
        /// <summary>
        /// Sheet Id of the certificate.
        /// </summary>
        public string GiftCertificateSheetId;
        /// <summary>
        /// Number of certificates.
        /// </summary>
        public int GiftCertificateCount;
        /// <summary>
        /// Sheet total.
        /// </summary>
        public double GiftSheetAmount { get; set; }
        /// <summary>
        /// Value of the gift.
        /// </summary>
        public double GiftAmount { get; set; }

        /// <summary>
        /// Promotion function code; it is a string here, unlike PromotionM, where it is an int.
        /// </summary>
        public string PromotionFun { get; set; }
    }

    /// <summary>
    /// Gift vouchers sent to a member.
    /// </summary>
    public class PromotionGift
    {
        /// <summary>
        /// Sheet Id.
        /// </summary>
        public string SheetId;

        /// <summary>
        /// Ids of the issued vouchers.
        /// </summary>
        public List<string> GiftIdList;

        /// <summary>
        /// First day of voucher validity.
        /// </summary>
        public string GiftBeginDate { get; set; }
        /// <summary>
        /// Last day of voucher validity.
        /// </summary>
        public string GiftEndDate { get; set; }

        /// <summary>
        /// Date the vouchers were sent.
        /// </summary>
        public string SendDate { get; set; }

        /// <summary>
        /// Member who receives the vouchers.
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// Voucher category.
        /// </summary>
        public string GiftTicketClsId { get; set; }

        /// <summary>
        /// Recharge that triggered the gift.
        /// </summary>
        public string VipRechargeId { get; set; }
    }
}
