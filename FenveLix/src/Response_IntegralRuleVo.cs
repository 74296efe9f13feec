
/*
 * Integral rule settings held as nullable ints and two strings. There is no constructor, so most
 * fields start null.
 */
namespace FenveLix
{
    public class Response_IntegralRuleVo
    {
		public int ?consumMin {get;set;}
		public int ?consumMoney {get;set;}
		public string date {get;set;}
		public int ?expireType {get;set;}
		public int ?fromIntegral {get;set;}
		public int ?giveScore {get;set;}
		public int ?integralPayPercent {get;set;}
		public int ?isCouponGoodsIntegral {get;set;}
		public int ?isDiscountGoodsIntegral {get;set;}
		public int ?isGoodsIntegralType {get;set;}
		public int ?isIntegralPay {get;set;}
		/// <summary>
		/// isOpenIntegralPay and isOpenIntegralRecharge are plain ints, so they are 0 rather than
		/// null when never assigned.
		/// </summary>
		public int isOpenIntegralPay {get;set;}
		public int isOpenIntegralRecharge {get;set;}
		public int ?isRounding {get;set;}
		public int ?payIntegral {get;set;}
		public int ?payIntegralMoney {get;set;}
		public string ruleDescription {get;set;}
		public int ?ruleType {get;set;}
		public int ?toGiveMoney {get;set;}

    }
}
