/*
 * Defines the points rule result, plus requests for converting points to balance, adjusting points
 * and counting the points issued under a rule. All of them are plain property bags. The rule
 * result's numeric fields are nullable, so a field missing from a response stays null rather than
 * 0. Each request type also carries a loginKey string that is sent with the call.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 会员积分规则
    /// </summary>
    public class YsIntegralRuleVoResult
    {

        /// <summary>
        /// Every numeric field in this class is int?, so test HasValue before using one; an omitted
        /// field deserializes to null.
        /// </summary>
        public Nullable<int> consumMin { get; set; }
        public Nullable<int> consumMoney { get; set; }
        /// <summary>
        /// Kept as raw text; no date parsing happens here.
        /// </summary>
        public string date { get; set; }
        public Nullable<int> expireType { get; set; }
        public Nullable<int> fromIntegral { get; set; }
        public Nullable<int> giveScore { get; set; }
        public Nullable<int> integralPayPercent { get; set; }
        public Nullable<int> isCouponGoodsIntegral { get; set; }
        public Nullable<int> isDiscountGoodsIntegral { get; set; }
        public Nullable<int> isGoodsIntegralType { get; set; }
        public Nullable<int> isIntegralPay { get; set; }
        public Nullable<int> isOpenIntegralPay { get; set; }
        public Nullable<int> isOpenIntegralRecharge { get; set; }
        public Nullable<int> isRounding { get; set; }
        public Nullable<int> payIntegral { get; set; }
        public Nullable<int> payIntegralMoney { get; set; }
        /// <summary>
        /// Free text, not interpreted by this class.
        /// </summary>
        public string ruleDescription { get; set; }
        public Nullable<int> ruleType { get; set; }
        public Nullable<int> toGiveMoney { get; set; }

    }


    /// <summary>
    /// 积分兑换余额请求参数
    /// </summary>
    public class IntegralToBanlanceRequest
    {
        /// <summary>
        /// 会员Id
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 使用的积分
        /// </summary>
        public double UseIntegral { get; set; }

        /// <summary>
        /// 兑换的金额
        /// </summary>
        public double ToMoney { get; set; }

        /// <summary>
        /// 积分类型：0积分余额，1积分
        /// </summary>
        public int IntegralType { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string UserID { get; set; }

        /// <summary>
        /// 操作门店
        /// </summary>
        public string OperBranchId { get; set; }


        /// <summary>
        /// 操作员的code
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// A string like the other identifiers here; it is not validated.
        /// </summary>
        public string PosId { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// Serialized under the key loginKey, because no attribute renames it.
        /// </summary>
        public string loginKey { get; set; }
    }

    /// <summary>
    /// Carries one total point change for a member, together with the operator and the branch that
    /// made it.
    /// </summary>
    public class IntegralIncreaseOrDecreaseRequest
    {
        /// <summary>
        /// 会员id
        /// </summary>
        public String VipId { get; set; }

        /// <summary>
        /// 积分变更的总数(调其他接口的时候传0)
        /// </summary>
        public double IntegralSum { get; set; }

        /// <summary>
        /// 操作员的id
        /// </summary>
        public String UserId { get; set; }

        /// <summary>
        /// 门店Id
        /// </summary>
        public String BranchId { get; set; }

        /// <summary>
        /// Sent as-is with the request; this class does nothing with it itself.
        /// </summary>
        public string loginKey { get; set; }


    }


    //获取积分规则的已发积分
    public class YSCountByRuleIdAndUserIdRequest
    {
        /// <summary>
        /// 释放规则id
        /// </summary>
        public Nullable<int> ruleId { get; set; }
        /// <summary>
        /// 会员id
        /// </summary>
        public string userid { get; set; }
        /// <summary>
        /// Because ruleId is nullable, a request built without it serializes ruleId as null under
        /// Newtonsoft's default settings.
        /// </summary>
        public string loginKey { get; set; }

    }
}
