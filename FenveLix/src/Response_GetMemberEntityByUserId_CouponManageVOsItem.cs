/*
 * One coupon entry inside a member grade's couponManageVOs list. The constructor sets every number
 * to 0 and every string to empty, leaving only the three DateTime? fields null.
 */
using System;

namespace FenveLix
{
    public class Response_GetMemberEntityByUserId_CouponManageVOsItem
    {
		public string appid {get;set;}
		public int ?baseInfoType {get;set;}
		public string color {get;set;}
		public string couponName {get;set;}
		public int ?couponType {get;set;}
		/// <summary>
		/// createTime, startTime and endTime are not set by the constructor, so a new coupon entry
		/// has no dates until they are assigned.
		/// </summary>
		public DateTime? createTime {get;set;}
		public string creatorName {get;set;}
		public int ?currentNumber {get;set;}
		public int ?enableAutoAddStore {get;set;}
		public DateTime? endTime {get;set;}
		public int ?endTimeFlag {get;set;}
		public string ext1 {get;set;}
		public int ?fixedBeginTerm {get;set;}
		public int ?fixedTerm {get;set;}
		public int ?id {get;set;}
		public string logo {get;set;}
		public int ?number {get;set;}
		public int ?numberFlag {get;set;}
		public string productCode {get;set;}
		public string productName {get;set;}
		public string productUrl {get;set;}
		/// <summary>
		/// shopAdminId and shopId are long?, while id and the counters are int?.
		/// </summary>
		public long ?shopAdminId {get;set;}
		public long ?shopId {get;set;}
		public string shopName {get;set;}
		public DateTime? startTime {get;set;}
		public int ?status {get;set;}
		public string thirCardId {get;set;}
		public int ?useScope {get;set;}

        /// <summary>
        /// Every nullable number is set to 0 here, so a fresh item reports HasValue true for each
        /// of them; only the DateTime? fields keep null.
        /// </summary>
        public Response_GetMemberEntityByUserId_CouponManageVOsItem()
        {
			this.appid = String.Empty;
			this.baseInfoType = 0;
			this.color = String.Empty;
			this.couponName = String.Empty;
			this.couponType = 0;
			this.creatorName = String.Empty;
			this.currentNumber = 0;
			this.enableAutoAddStore = 0;
			this.endTimeFlag = 0;
			this.ext1 = String.Empty;
			this.fixedBeginTerm = 0;
			this.fixedTerm = 0;
			this.id = 0;
			this.logo = String.Empty;
			this.number = 0;
			this.numberFlag = 0;
			this.productCode = String.Empty;
			this.productName = String.Empty;
			this.productUrl = String.Empty;
			this.shopAdminId = 0;
			this.shopId = 0;
			this.shopName = String.Empty;
			this.status = 0;
			this.thirCardId = String.Empty;
			this.useScope = 0;

		}
	}
}
