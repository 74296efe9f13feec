/*
 * Carries one settlement as public fields, with amount and dates as strings and a list of
 * VipCreditPayModel payment details.
 */
using System.Collections.Generic;

namespace JalnoVo
{
    public class VipSettleModel
    {
        public string UniquenessStr;
        public string vipId;
        public string SettleAmt;
        public string OperId;
        public string OperDate;
        public string PayWay;
        public string BranchId;
        public string DutyTime;
        public List<VipCreditPayModel> payDetails;
    }
}
