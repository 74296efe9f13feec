/*
 * Compact view of a VIP member. It holds status and class, card dates, branch and contact details,
 * running totals for spending and points, and several balances, with every money amount held as a
 * double.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class VipEntity
    {
        #region Model
        [DataMember]
        public string VipId { set; get; }

        [DataMember]
        public string Name { set; get; }

        [DataMember]
        public string Status { set; get; }

        [DataMember]
        public string VipClsId { set; get; }

        [DataMember]
        public string CardFlag { set; get; }

        /// <summary>
        /// BeginDate, SendDate and EndDate are DateTime, unlike the string dates of VipMEntity, and
        /// stay DateTime.MinValue when absent.
        /// </summary>
        [DataMember]
        public DateTime BeginDate { set; get; }

        [DataMember]
        public DateTime SendDate { set; get; }

        [DataMember]
        public DateTime EndDate { set; get; }

        [DataMember]
        public string BranchId { set; get; }

        [DataMember]
        public string Mobile { set; get; }

        [DataMember]
        public double TotalConsAmt { set; get; }

        [DataMember]
        public double TotalIntegral { set; get; }

        [DataMember]
        public double Integral { set; get; }

        [DataMember]
        public string Sex { set; get; }

        [DataMember]
        public string Func { set; get; }

        [DataMember]
        public string Sn { set; get; }

        /// <summary>
        /// Three trade ids are kept as separate strings rather than a list, so a fourth would need
        /// a new member.
        /// </summary>
        [DataMember]
        public string TradeId { set; get; }

        [DataMember]
        public string TradeId2 { set; get; }

        [DataMember]
        public string TradeId3 { set; get; }

        [DataMember]
        public string Addr { set; get; }

        /// <summary>
        /// Balance sits beside EncryptBalance, a string member; nothing in this class keeps the two
        /// in step.
        /// </summary>
        [DataMember]
        public double Balance { set; get; }

        [DataMember]
        public string EncryptBalance { set; get; }

        [DataMember]
        public string Password { set; get; }

        [DataMember]
        public double Deposit { set; get; }

        [DataMember]
        public string IntroduceCard { set; get; }

        /// <summary>
        /// Birthday is a string, so its format is whatever the sender writes.
        /// </summary>
        [DataMember]
        public string Birthday { set; get; }

        [DataMember]
        public string Memo { set; get; }

        /// <summary>
        /// CreditAmt and ValidCreditAmt are separate doubles; nothing here keeps ValidCreditAmt
        /// within CreditAmt or either above zero.
        /// </summary>
        [DataMember]
        public double CreditAmt { set; get; }

        [DataMember]
        public double ValidCreditAmt { set; get; }

        /// <summary>
        /// PresentBalance is a further double balance kept apart from Balance and Deposit, and it
        /// reads as 0 when absent.
        /// </summary>
        [DataMember]
        public double PresentBalance { set; get; }

        #endregion Model

    }
}
