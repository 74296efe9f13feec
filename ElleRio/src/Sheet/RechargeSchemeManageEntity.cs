/*
 * Describes one recharge scheme: the scheme id and name, branch, VIP class, recharge and present
 * amounts, validity dates, the gift ticket settings and a message template. Three bools, CashFlag,
 * GiftTicketFlag and IntegralFlag, sit beside string settings, and nothing here links a flag to
 * the values it may govern or checks either side. Every other value is text and must be parsed
 * before use.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract] 
    public class RechargeSchemeManageEntity
    {
        [DataMember]
        public string Func
        {
            get;
            set;
        }

        [DataMember]
        public string SheetFlowId
        {
            get;
            set;
        }

        [DataMember]
        public string BranchId
        {
            get;
            set;
        }

        /// <summary>
        /// Carried alongside the single VipClsId. Both are free text, and nothing here keeps them
        /// consistent.
        /// </summary>
        [DataMember]
        public string VipClsIdStr
        {
            get;
            set;
        }

        [DataMember]
        public string SchemeId
        {
            get;
            set;
        }

        [DataMember]
        public string SchemeName
        {
            get;
            set;
        }

        [DataMember]
        public string VipClsId
        {
            get;
            set;
        }

        /// <summary>
        /// double.Parse throws on null or empty text. Under a culture that uses a comma for
        /// decimals, "100.5" is read as 1005, so parse amounts with an invariant culture.
        /// </summary>
        [DataMember]
        public string RechargeAmt
        {
            get;
            set;
        }

        [DataMember]
        public string PresentAmt
        {
            get;
            set;
        }

        [DataMember]
        public string Validate
        {
            get;
            set;
        }

        [DataMember]
        public string BeginDate
        {
            get;
            set;
        }

        [DataMember]
        public string EndDate
        {
            get;
            set;
        }

        [DataMember]
        public string ItemId
        {
            get;
            set;
        }

        [DataMember]
        public string UseCounter
        {
            get;
            set;
        }

        [DataMember]
        public string Memo
        {
            get;
            set;
        }

        [DataMember]
        public string EffectFlag
        {
            get;
            set;
        }

        [DataMember]
        public string VipClsCardFlag
        {
            get;
            set;
        }

        /// <summary>
        /// 赠送类型。
        /// </summary>
        [DataMember]
        public string PresentType
        {
            get;
            set;
        }

        /// <summary>
        /// 赠送积分。
        /// </summary>
        [DataMember]
        public string PresentIntegral
        {
            get;
            set;
        }

         /// <summary>
        /// 赠送礼券类型编码
        /// </summary>
        [DataMember]
        public string GiftTicketClsId
        {
            get;
            set;
        }

        [DataMember]
        public string GiftValidPeriodFlag
        {
            get;
            set;
        }

        [DataMember]
        public string GiftBeginDate
        {
            get;
            set;
        }

        [DataMember]
        public string GiftEndDate
        {
            get;
            set;
        }

        [DataMember]
        public string GiftBeginValidDays
        {
            get;
            set;
        }

        /// <summary>
        /// Declared after GiftBeginValidDays, while PromotionEntity declares them the other way
        /// round. Declaration order does not change the wire format, because members without an
        /// explicit Order are written alphabetically.
        /// </summary>
        [DataMember]
        public string GiftValidDays
        {
            get;
            set;
        }

        /// <summary>
        /// 短信模板
        /// </summary>
        [DataMember]
        public string MessageTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// 赠送现金是否启用
        /// </summary>
        [DataMember]
        public bool CashFlag
        {
            // A sender that omits these switches produces a scheme with all three set to false,
            // since an absent bool reads as false.
            get;
            set;
        }

        /// <summary>
        /// 赠送礼券是否启用
        /// </summary>
        [DataMember]
        public bool GiftTicketFlag
        {
            get;
            set;
        }

        /// <summary>
        /// 赠送积分是否启用
        /// </summary>
        [DataMember]
        public bool IntegralFlag
        {
            get;
            set;
        }
    }
}
