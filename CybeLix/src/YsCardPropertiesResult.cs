using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 获取会员卡属性请求结果
    /// </summary>
    public  class YsCardPropertiesResult
    {
        /// <summary>
        /// 会员卡类别
        /// </summary>
        public List<YsCardCategorysResult> cardCategorys { get; set; }

        /// <summary>
        /// 会员卡类型
        /// </summary>
        public List<YsCardTypesResult> cardTypes { get; set; }

        /// <summary>
        /// 会员可查询的学校
        /// </summary>
        public List<YsEducationsResult> educations { get; set; }

        /// <summary>
        ///会员积分规则
        /// </summary>
        public YsIntegralRuleVoResult integralRuleVo { get; set; }

        /// <summary>
        /// 是否启用会员充值
        /// </summary>
        public Nullable<int> isOpenMemberCard { get; set; }

        /// <summary>
        /// 会员婚姻状况
        /// </summary>
        public List<YsMarrysResult> marrys { get; set; }

        /// <summary>
        /// 会员生日日期
        /// </summary>
        public string memberBirthDate { get; set; }

        /// <summary>
        /// 生日类型
        /// </summary>
        public Nullable<int> memberBirthType { get; set; }

        /// <summary>
        /// 会员等级
        /// </summary>
        public List<YsMemberGradeVosResult> memberGradeVos { get; set; }

        /// <summary>
        /// 会员权益类型
        /// </summary>
        public List<YsRightsResult> rights { get; set; }

        /// <summary>
        /// 会员来源
        /// </summary>
        public List<YsSourceResult> source { get; set; }

        /// <summary>
        /// 会员新增时获取门店标签请求结果
        /// </summary>
        public List<YsTagShopVosResult> tagShopVos { get; set; }
    }
}
