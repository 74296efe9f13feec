/*
 * One discount row for a member type: a double Discount tied to ClsOrBranId. VipClsEntity.Details
 * holds a list of these.
 */
using System;

namespace CybeLix
{
    /// <summary>
    /// 会员类型折扣详情实体
    /// </summary>
    public class VipClsDiscountEntity
    {
        public int FlowId { get; set; }

        public string VipClsId { get; set; }

        public string ClsOrBranId { get; set; }

        public double Discount { get; set; }

        public string Func { get; set; }
    }
}
