/*
 * Per-member counters and balances attached as memberEx to the member record: balances, integral
 * totals, sign counts and consume counts and times. The constructor zeroes every count and balance
 * and empties entityCardNo. It leaves the four DateTime? fields and the two discount-money fields
 * null.
 */
using System;

namespace FenveLix
{
    public class Response_GetMemberEntityByUserId_MemberEx
    {
		public int ?cardId {get;set;}
		public int ?connectSignTimes {get;set;}
		public int ?consumBalance {get;set;}
		public int ?couponNum {get;set;}
		public int ?currentGroupValue {get;set;}
		public int ?currentIntegral {get;set;}
		/// <summary>
		/// currentIntegralB and totalIntegralB are double?, unlike the int? integral counters
		/// beside them.
		/// </summary>
		public double ?currentIntegralB {get;set;}
		public int ?enableAutoAddStore {get;set;}
		public string entityCardNo {get;set;}
		/// <summary>
		/// firstConsumTime, nearConsumTime, nearSignTime and updateTime are not set in the
		/// constructor and start null.
		/// </summary>
		public DateTime? firstConsumTime {get;set;}
		public int ?giveElectronRechargeBalance {get;set;}
		public int ?giveRechargeBalance {get;set;}
		public int ?isImproved {get;set;}
		public DateTime? nearConsumTime {get;set;}
		public DateTime? nearSignTime {get;set;}
		public int ?newAddedNotViewedCouponCount {get;set;}
		public int ?rechargeBalance {get;set;}
		/// <summary>
		/// shopAdminId, shopId, updateId and userId are long?.
		/// </summary>
		public long ?shopAdminId {get;set;}
		public long ?shopId {get;set;}
		public int ?storeBalance {get;set;}
		public int ?totalActualBalance {get;set;}
		public int ?totalBalance {get;set;}
		public int ?totalConsumTimes {get;set;}
		public int ?totalIntegral {get;set;}
		public double ?totalIntegralB {get;set;}
		public int ?totalSignTimes {get;set;}
		public long ?updateId {get;set;}
		public DateTime? updateTime {get;set;}
		public long ?userId {get;set;}
        /// <summary>
        /// monthDiscountMoney and yearDiscountMoney are skipped by the constructor, so they stay
        /// null on a fresh instance.
        /// </summary>
        public int? monthDiscountMoney { get; set; }

        public int? yearDiscountMoney { get; set; }
        public Response_GetMemberEntityByUserId_MemberEx()
        {
			this.cardId = 0;
			this.connectSignTimes = 0;
			this.consumBalance = 0;
			this.couponNum = 0;
			this.currentGroupValue = 0;
			this.currentIntegral = 0;
			this.currentIntegralB = 0;
			this.enableAutoAddStore = 0;
			this.entityCardNo = String.Empty;
			this.giveElectronRechargeBalance = 0;
			this.giveRechargeBalance = 0;
			this.isImproved = 0;
			this.newAddedNotViewedCouponCount = 0;
			this.rechargeBalance = 0;
			this.shopAdminId = 0;
			this.shopId = 0;
			this.storeBalance = 0;
			this.totalActualBalance = 0;
			this.totalBalance = 0;
			this.totalConsumTimes = 0;
			this.totalIntegral = 0;
			this.totalIntegralB = 0;
			this.totalSignTimes = 0;
			this.updateId = 0;
			this.userId = 0;

		}
	}
}
