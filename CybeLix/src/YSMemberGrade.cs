using System;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 集团级别会员后台管理获取会员等级请求结果
    /// </summary>
    public class YSMemberGrade
    {
        /// <summary>
        /// 会员的折扣
        /// </summary>
        public Nullable<int> discount { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        public Nullable<int> id { get; set; }
        /// <summary>
        /// 是否送积分
        /// </summary>
        public Nullable<int> isGiveScore { get; set; }
        /// <summary>
        /// 等级名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 打折优先方式
        /// </summary>
        public Nullable<int> preferentialType { get; set; }
    }
}
