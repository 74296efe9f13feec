/*
 * Holds the balances, points and card number reported after a member recharge.
 */
namespace FenveLix
{
    public class Response_MemberRecharge
    {
        public int? currentFirstGiveRechargeBalance { get; set; }
		public int? currentGiveRechargeBalance { get; set; }
		public int? currentIntegral { get; set; }
		/// <summary>
		/// currentIntegralB is the only fractional figure, a double rather than a nullable int.
		/// </summary>
		public double currentIntegralB { get; set; }
		public string entityCardNo { get; set; }
		public int? giveElectronRechargeBalance { get; set; }
		public int? giveRechargeBalance { get; set; }
		public int? rechargeBalance { get; set; }
		public System.DateTime time { get; set; }
		public int? totalActualBalance { get; set; }
		public int? totalBalance { get; set; }
		public string userId { get; set; }

        /// <summary>
        /// currentFirstGiveRechargeBalance, currentGiveRechargeBalance and userId are not set and
        /// stay null, and time keeps DateTime.MinValue.
        /// </summary>
        public Response_MemberRecharge()
        {
            currentIntegral = 0;
            currentIntegralB = 0.0;
			entityCardNo = string.Empty;
            giveElectronRechargeBalance = 0;
            giveRechargeBalance = 0;
            rechargeBalance = 0;
			totalActualBalance = 0;
            totalBalance = 0;
        }
    }
}
