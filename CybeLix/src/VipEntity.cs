/*
 * Describes a member card: identity, status, dates, contact details, spending and integral totals,
 * balances, credit and deposit.
 */
using System;

namespace CybeLix
{
    public class VipEntity
    {
        public string VipId { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public string VipClsId { get; set; }
        public string CardFlag { get; set; }
        /// <summary>
        /// BeginDate, SendDate and EndDate are DateTime values here but strings in VipMEntity, so
        /// copying between the two classes needs parsing or formatting.
        /// </summary>
        public DateTime BeginDate { get; set; }
        public DateTime SendDate { get; set; }
        public DateTime EndDate { get; set; }
        public string BranchId { get; set; }
        public string Mobile { get; set; }
        public double TotalConsAmt { get; set; }
        public double TotalIntegral { get; set; }
        public double Integral { get; set; }
        public string Sex { get; set; }
        public string Func { get; set; }
        public string Sn { get; set; }

        public string TradeId { get; set; }
        public string TradeId2 { get; set; }
        public string TradeId3 { get; set; }

        public string Addr { get; set; }
        public double Balance { get; set; }
        /// <summary>
        /// SmallChange is a double here but a string in VipMEntity.
        /// </summary>
        public double SmallChange { get; set; }
       
        /// <summary>
        /// EncryptBalance and EncryptSmallChange are strings kept beside the plain Balance and
        /// SmallChange; this class does not keep each pair in step.
        /// </summary>
        public string EncryptBalance { get; set; }
        public string EncryptSmallChange { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Deposit and the CashPledge below are separate doubles, and each is 0 when unset.
        /// </summary>
        public double Deposit { get; set; }
        public string IntroduceCard { get; set; }

        /// <summary>
        /// Birthday stays a string, unlike the DateTime dates above.
        /// </summary>
        public string Birthday { get; set; }

        public string Memo { get; set; }
        /// <summary>
        ///  客户额度
        /// </summary>
        public double CreditAmt { get; set; }

        /// <summary>
        /// 可用信用额度
        /// </summary>
        public double ValidCreditAmt { get; set; }

        /// <summary>
        /// 赠送余额
        /// </summary>
        public double PresentBalance { get; set; }

        /// <summary>
        /// 押金
        /// </summary>
        public double CashPledge { get; set; }
    }
}
