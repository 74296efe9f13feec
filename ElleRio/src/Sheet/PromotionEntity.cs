/*
 * Carries one promotion sheet as a data contract: header settings plus four child collections,
 * Details with PromotionEntryEntity lines, RuleDetails with PromotionRulesEntry rows, Days with
 * PromotionDayEntity values and VipClsDetails with SheetVipClsGrantEntity rows. The class has no
 * behaviour of its own, so any consistency between the header and its children is kept only by the
 * code that fills and reads it. No collection is created by the class. Each one stays null until
 * it is assigned or until a message that contains it is read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// Every member here travels under its property name, in the default data contract namespace
    /// taken from the CLR namespace ElleRio.Sheet. Renaming a property or moving the class to
    /// another namespace therefore changes the wire contract, and peers still on the old names will
    /// silently drop the value. Most amounts, flags and dates are strings, so consumers must parse
    /// them and must handle both null and empty text.
    /// </summary>
    [DataContract]
    public class PromotionEntity
    {
        /// <summary>
        /// Held as text with no format check. Rows in Details, RuleDetails and VipClsDetails carry
        /// their own SheetId strings, and nothing here makes them match Id.
        /// </summary>
        [DataMember]
        public string Id
        {
            get;
            set;
        }

        [DataMember]
        public string Type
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
        /// Parsing an amount with the current culture can misread the sender's decimal point:
        /// "12.5" read under a culture that uses a comma for decimals becomes 125, so
        /// culture-invariant parsing keeps such values intact.
        /// </summary>
        [DataMember]
        public string AffixAmt
        {
            get;
            set;
        }

        [DataMember]
        public string ApproveDate
        {
            get;
            set;
        }

        [DataMember]
        public string ApproveFlag
        {
            get;
            set;
        }

        [DataMember]
        public string ApproveOper
        {
            get;
            set;
        }

        /// <summary>
        /// Dates and times are split into separate strings (BeginDate with BeginTime, EndDate with
        /// EndTime) with no declared format, so testing whether a moment falls inside the period
        /// means combining and parsing both parts.
        /// </summary>
        [DataMember]
        public string BeginDate
        {
            get;
            set;
        }

        [DataMember]
        public string BeginTime
        {
            get;
            set;
        }

        [DataMember]
        public string BranchFlag
        {
            get;
            set;
        }

        [DataMember]
        public string Discount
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
        public string EndDate
        {
            get;
            set;
        }

        [DataMember]
        public string EndTime
        {
            get;
            set;
        }

        [DataMember]
        public string FoldedFlag
        {
            get;
            set;
        }

        [DataMember]
        public string MultiplicateFlag
        {
            get;
            set;
        }

        [DataMember]
        public string OperBranchId
        {
            get;
            set;
        }

        [DataMember]
        public string OperDate
        {
            get;
            set;
        }

        [DataMember]
        public string OperId
        {
            get;
            set;
        }

        [DataMember]
        public string PeriodFlag
        {
            get;
            set;
        }

        [DataMember]
        public string PresentFlag
        {
            get;
            set;
        }

        [DataMember]
        public string ProfitAmt
        {
            get;
            set;
        }

        [DataMember]
        public string ProfitType
        {
            get;
            set;
        }

        [DataMember]
        public string PromotionAmtFlag
        {
            get;
            set;
        }

        [DataMember]
        public string PromotionFlag
        {
            get;
            set;
        }

        [DataMember]
        public string PromotionWay
        {
            get;
            set;
        }

        /// <summary>
        /// The wire name is ShresholdAmt exactly as written. A peer that sends the member under any
        /// other name leaves it null.
        /// </summary>
        [DataMember]
        public string ShresholdAmt
        {
            get;
            set;
        }

        [DataMember]
        public string StageId
        {
            get;
            set;
        }

        [DataMember]
        public string SuitePrice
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

        [DataMember]
        public string VipDiscountFlag
        {
            get;
            set;
        }

        [DataMember]
        public string WeekdayFlag
        {
            get;
            set;
        }

        [DataMember]
        public string WeekdayStr
        {
            get;
            set;
        }

        [DataMember]
        public string WholeFlag
        {
            get;
            set;
        }

        [DataMember]
        public string Memo
        {
            get; set;
        }

        [DataMember]
        public string PromotionWayStr
        {
            get;
            set; 
        }


        [DataMember]
        public string PromotionModel
        {
            get; set; 
        }

        /// <summary>
        /// Null when the sender omits it, because an absent member keeps its default and the class
        /// has no initializer. Check for null before iterating.
        /// </summary>
        [DataMember]
        public List<PromotionEntryEntity> Details
        {
            get;
            set;
        }

        [DataMember]
        public string PromotionDayFlag
        {
            get;
            set;
        }

        /// <summary>
        /// Like Details, this stays null unless it is supplied.
        /// </summary>
        [DataMember]
        public List<PromotionDayEntity> Days
        {
            get;
            set; 

        }

        [DataMember]
        public string PromotionFun
        {
            get;
            set;
        }

        /// <summary>
        /// These rows use numeric types, so a rule's Discount arrives as a double while the
        /// header's Discount stays text.
        /// </summary>
        [DataMember]
        public List<PromotionRulesEntry> RuleDetails
        {
            get;
            set;
        }

        [DataMember]
        public string TransFlag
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

        /// <summary>
        /// The gift members have the same names and string types as the gift members of
        /// RechargeSchemeManageEntity, so values can be assigned across directly. A rename on one
        /// side breaks that match.
        /// </summary>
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
        public string GiftValidDays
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
        /// The only int in the header, where the other flags are strings. An omitted value reads as
        /// 0 rather than null, so absence cannot be told apart from an explicit 0.
        /// </summary>
        [DataMember]
        public int VipBirthdayFlag
        {
            get;
            set;
        }

        [DataMember]
        public string Func
        {
            get;
            set;
        }

        /// <summary>
        /// A count held as text. int.Parse throws on null or empty input, so check the text before
        /// parsing.
        /// </summary>
        [DataMember]
        public string PresentChooseNum
        {
            get;
            set;
        }

        /// <summary>
        /// Each row has its own VipClsId, and the header also has a single VipClsId string. Nothing
        /// here keeps the two in step.
        /// </summary>
        [DataMember]
        public List<SheetVipClsGrantEntity> VipClsDetails
        {
            get;
            set;
        }

        /// <summary>
        /// 促销赠送积分会员级别. 
        /// </summary>
        [DataMember]
        public string PromotionIntegralFlag { get; set; }

        /// <summary>
        /// 促销赠送积分会员级别设置集. 
        /// </summary>
        [DataMember]
        public string PromotionIntegralSet { get; set; }
    }

}
