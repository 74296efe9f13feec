/*
 * Full VIP member record for transfer. It holds identity, class, card and status codes with
 * display names, personal and contact details, trade links, money and points totals, login data
 * and a list of card payments. Most dates are strings, DutyTime is a DateTime, and amounts and
 * counters are doubles.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ElleRio.Sheet;
namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class VipMEntity
    {
        #region Model
        [DataMember]
        public string Id { set; get; }

        /// <summary>
        /// VipClsId is paired with VipClsName, as CardFlag, Status and BranchId are with their
        /// names, so code and label travel together; nothing here keeps them consistent.
        /// </summary>
        [DataMember]
        public string VipClsId { set; get; }

        [DataMember]
        public string VipClsName { set; get; }

        [DataMember]
        public string CardFlag { set; get; }

        [DataMember]
        public string CardFlagName { set; get; }

        /// <summary>
        /// OriginalId and FlowId sit beside Id as separate strings; no relation between them is
        /// enforced.
        /// </summary>
        [DataMember]
        public string OriginalId { set; get; }

        [DataMember]
        public string FlowId { set; get; }

        [DataMember]
        public string Status { set; get; }

        [DataMember]
        public string StatusName { set; get; }

        /// <summary>
        /// Dates here are strings, so neither format nor BeginDate preceding EndDate is checked; an
        /// absent one is null, not DateTime.MinValue.
        /// </summary>
        [DataMember]
        public string BeginDate { set; get; }

        [DataMember]
        public string EndDate { set; get; }

        [DataMember]
        public string MakeDate { set; get; }

        [DataMember]
        public string SendDate { set; get; }

        [DataMember]
        public string BranchId { set; get; }

        [DataMember]
        public string BranchName { set; get; }

        [DataMember]
        public string Name { set; get; }

        /// <summary>
        /// Sex and SexFlag are both strings with no rule here tying one to the other.
        /// </summary>
        [DataMember]
        public string Sex { set; get; }

        [DataMember]
        public string SexFlag { set; get; }

        /// <summary>
        /// Height, Grade and Weight are strings, so units and ranges are left to whoever fills
        /// them.
        /// </summary>
        [DataMember]
        public string Height { set; get; }

        [DataMember]
        public string Grade { set; get; }

        [DataMember]
        public string IdentityCardId { set; get; }

        [DataMember]
        public string Weight { set; get; }

        [DataMember]
        public string Tel { set; get; }

        [DataMember]
        public string Mobile { set; get; }

        /// <summary>
        /// AcceptMessageFlag is text, not bool.
        /// </summary>
        [DataMember]
        public string AcceptMessageFlag { set; get; }

        [DataMember]
        public string Zip { set; get; }

        [DataMember]
        public string Email { set; get; }

        [DataMember]
        public string QQ { set; get; }

        [DataMember]
        public string Birthday { set; get; }

        [DataMember]
        public string Addr { set; get; }

        [DataMember]
        public string WorkUnit { set; get; }

        [DataMember]
        public string VipRegionId { set; get; }

        [DataMember]
        public string VipRegionName { set; get; }

        /// <summary>
        /// There are three trade id slots but only one TradeName string.
        /// </summary>
        [DataMember]
        public string TradeId { set; get; }

        [DataMember]
        public string TradeId2 { set; get; }

        [DataMember]
        public string TradeId3 { set; get; }

        [DataMember]
        public string TradeName { set; get; }

        /// <summary>
        /// Money members are doubles, and an absent element gives 0, so a zero value and a missing
        /// one look alike.
        /// </summary>
        [DataMember]
        public double Deposit { set; get; }

        [DataMember]
        public double Dues { set; get; }

        /// <summary>
        /// TotalConsTimes is a count held as a double.
        /// </summary>
        [DataMember]
        public double TotalConsTimes { set; get; }

        [DataMember]
        public double TotalConsAmt { set; get; }

        [DataMember]
        public double TotalIntegral { set; get; }

        [DataMember]
        public double Integral { set; get; }

        [DataMember]
        public double RechargingAmt { set; get; }

        /// <summary>
        /// Balance and EncryptBalance are separate members with nothing here tying them together.
        /// </summary>
        [DataMember]
        public double Balance { set; get; }

        [DataMember]
        public string EncryptBalance { set; get; }

        [DataMember]
        public string AncillaryId1 { set; get; }

        [DataMember]
        public string AncillaryId2 { set; get; }

        [DataMember]
        public string Password { set; get; }

        /// <summary>
        /// Other1 to Other3 and Num1 to Num3 are general slots, three strings and three doubles,
        /// with no meaning fixed in this class.
        /// </summary>
        [DataMember]
        public string Other1 { set; get; }

        [DataMember]
        public string Other2 { set; get; }

        [DataMember]
        public string Other3 { set; get; }

        [DataMember]
        public double Num1 { set; get; }

        [DataMember]
        public double Num2 { set; get; }

        [DataMember]
        public double Num3 { set; get; }

        /// <summary>
        /// LastConsumeDate, OperDate and RegistDate are strings like the other dates.
        /// </summary>
        [DataMember]
        public string LastConsumeDate { set; get; }

        [DataMember]
        public string OperId { set; get; }

        [DataMember]
        public string OperDate { set; get; }

        [DataMember]
        public string RegistDate { set; get; }

        /// <summary>
        /// LoginAccount and LoginPassword are separate from Password; all three are ordinary string
        /// members.
        /// </summary>
        [DataMember]
        public string LoginAccount { set; get; }

        [DataMember]
        public string LoginPassword { set; get; }

        [DataMember]
        public string Sn { set; get; }

        [DataMember]
        public string IntroduceCard { set; get; }

        [DataMember]
        public string SmallChange { set; get; }

        [DataMember]
        public string Memo { set; get; }

        [DataMember]
        public string VipClsCardFlag { set; get; }

        /// <summary>
        /// CreditAmt and ValidCreditAmt are independent doubles, and VipCreditBranchGrantFlag is a
        /// string flag, not bool.
        /// </summary>
        [DataMember]
        public double CreditAmt { set; get; }

        [DataMember]
        public double ValidCreditAmt { set; get; }

        [DataMember]
        public string VipCreditBranchGrantFlag { set; get; }

        [DataMember]
        public string SalesMan { set; get; }

        [DataMember]
        public double PresentBalance { set; get; }

        /// <summary>
        /// DutyTime is the only DateTime member, so when absent it is DateTime.MinValue while the
        /// string dates are null.
        /// </summary>
        [DataMember]
        public DateTime DutyTime { set; get; }

        /// <summary>
        /// VipCardPayEntity comes from the ElleRio.Sheet namespace, and the list is null when
        /// omitted from the payload.
        /// </summary>
        [DataMember]
        public List<VipCardPayEntity> VipCardPayEntityList { set; get; }

        #endregion Model

    }
}
