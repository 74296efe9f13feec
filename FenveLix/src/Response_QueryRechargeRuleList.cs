/*
 * Describes one recharge rule: the amount to pay, the money, points and coupons it gives, and a
 * separate set given on a first recharge. The coupon lists start empty and the amounts start at
 * 0.0.
 */
using System.Collections.Generic;

namespace FenveLix
{
    public class Response_QueryRechargeRuleList
    {
        /// <summary>
        /// coupons and firstGiveCoupons are plain strings alongside the structured lists below; the
        /// constructor sets them empty, not null.
        /// </summary>
        public string coupons {get;set;}
		public int? enableAutoAddStore {get;set;}
		public string firstGiveCoupons {get;set;}
		public List<Response_QueryRechargeRuleList_FirstGiveCouponsVoListItem> firstGiveCouponsVoList {get;set;}
		/// <summary>
		/// Amounts are nullable doubles, so the 0.0 set by the constructor is distinct from null.
		/// </summary>
		public double? firstGiveMoney {get;set;}
		public List<Response_QueryRechargeRuleList_GiveCouponsVoListItem> giveCouponsVoList {get;set;}
		public int? giveGroup {get;set;}
		public int? giveIntegral {get;set;}
		public double? giveMoney {get;set;}
		public int? id {get;set;}
		public double? money {get;set;}
		public int? ruleId {get;set;}
		/// <summary>
		/// shopAdminId and shopId are not initialised and stay null.
		/// </summary>
		public string shopAdminId {get;set;}
		public string shopId {get;set;}

        public Response_QueryRechargeRuleList()
        {
            coupons = string.Empty;
            enableAutoAddStore = 0;
            firstGiveCoupons = string.Empty;
            firstGiveCouponsVoList = new List<Response_QueryRechargeRuleList_FirstGiveCouponsVoListItem>();
            firstGiveMoney = 0.0;
            giveCouponsVoList = new List<Response_QueryRechargeRuleList_GiveCouponsVoListItem>();
            giveGroup = 0;
            giveIntegral = 0;
            giveMoney = 0.0;
            id = 0;
            money = 0.0;
            ruleId = 0;
        }
    }

    /// <summary>
    /// The first-give and give coupon items have identical properties but are distinct types, so an
    /// item of one cannot be added to the other's list.
    /// </summary>
    public class Response_QueryRechargeRuleList_FirstGiveCouponsVoListItem
    {
        public string couponName { get; set; }
        public int? id { get; set; }
        public int? num { get; set; }

        public Response_QueryRechargeRuleList_FirstGiveCouponsVoListItem()
        {
            couponName = string.Empty;
            id = 0;
            num = 0;
        }
    }

    public class Response_QueryRechargeRuleList_GiveCouponsVoListItem
    {
        public string couponName { get; set; }
        public int? id { get; set; }
        public int? num { get; set; }

        public Response_QueryRechargeRuleList_GiveCouponsVoListItem()
        {
            couponName = string.Empty;
            id = 0;
            num = 0;
        }
    }
}
