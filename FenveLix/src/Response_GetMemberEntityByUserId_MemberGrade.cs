/*
 * The member's grade, attached as memberGrade. It holds discount and pricing settings, a rank, the
 * couponManageVOs and memberGradeRights lists, and a rightIds string list. The constructor sets
 * numbers to 0, strings to empty and all three lists to new empty lists, leaving only updateTime
 * null.
 */
using System;
using System.Collections.Generic;

namespace FenveLix
{
    public class Response_GetMemberEntityByUserId_MemberGrade
    {
		public int ?cardId {get;set;}
		public List<Response_GetMemberEntityByUserId_CouponManageVOsItem> couponManageVOs {get;set;}
		public string description {get;set;}
		public int ?discount {get;set;}
		public int ?discountType {get;set;}
		public string erpCode {get;set;}
		public string giveCoupons {get;set;}
		public int ?giveIntegration {get;set;}
		public string gradeRights {get;set;}
		/// <summary>
		/// groupValue and updateId are long?, while the other nullable numbers here are int?.
		/// </summary>
		public long ?groupValue {get;set;}
		public string headImg {get;set;}
		public int ?id {get;set;}
		public int ?isGiveScore {get;set;}
		public int ?isGoodDiscount {get;set;}
		public int ?isOpenPayMember {get;set;}
		public int ?isOtherOrderDiscount {get;set;}
		public List<Response_GetMemberEntityByUserId_MemberGradeRightsItem> memberGradeRights {get;set;}
		public string name {get;set;}
		/// <summary>
		/// openMemberMoney is a plain double, not nullable, so it is 0 by default and never null.
		/// </summary>
		public double openMemberMoney {get;set;}
		public int ?payMoney {get;set;}
		public int ?preferentialType {get;set;}
		public int ?rank {get;set;}
		public int ?residualAmount {get;set;}
		public List<string> rightIds {get;set;}
		public int ?status {get;set;}
		public long ?updateId {get;set;}
		public DateTime? updateTime {get;set;}

        /// <summary>
        /// The lists start empty rather than null, so code can enumerate couponManageVOs,
        /// memberGradeRights and rightIds on a new grade without a null check.
        /// </summary>
        public Response_GetMemberEntityByUserId_MemberGrade()
        {
			this.cardId = 0;
			this.couponManageVOs = new List<Response_GetMemberEntityByUserId_CouponManageVOsItem>();
			this.description = String.Empty;
			this.discount = 0;
			this.discountType = 0;
			this.erpCode = String.Empty;
			this.giveCoupons = String.Empty;
			this.giveIntegration = 0;
			this.gradeRights = String.Empty;
			this.groupValue = 0;
			this.headImg = String.Empty;
			this.id = 0;
			this.isGiveScore = 0;
			this.isGoodDiscount = 0;
			this.isOpenPayMember = 0;
			this.isOtherOrderDiscount = 0;
			this.memberGradeRights = new List<Response_GetMemberEntityByUserId_MemberGradeRightsItem>();
			this.name = String.Empty;
			this.openMemberMoney = 0;
			this.payMoney = 0;
			this.preferentialType = 0;
			this.rank = 0;
			this.residualAmount = 0;
			this.rightIds = new List<string>();
			this.status = 0;
			this.updateId = 0;

		}
	}
}
