/*
 * Carries a card's amounts as doubles: deposit, balance, return payment, integral, total
 * consumption, vip balance and small change. It also holds the operator, branch, duty time,
 * terminal and login key.
 */
namespace CybeLix
{
    public class ReturnCardRequest
	{
        public string VipId { get; set; }
		public double Deposit { get; set; }
		public double BalanceAmt { get; set; }
		public double ReturnPayAmt { get; set; }
		public double Integral { get; set; }
		public double TotalConsAmt { get; set; }
		public string OperId { get; set; }
		public string OperBranchId { get; set; }
		public string DutyTime { get; set; }
		public string PosId { get; set; }

        public double VipBalance { get; set; }
        public double SmallChange { get; set; }
       public string loginKey { get; set; }
    }
}
