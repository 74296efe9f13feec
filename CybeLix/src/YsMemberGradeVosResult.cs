using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 获取会员等级
    /// </summary>
    public class YsMemberGradeVosResult
    {
        /// <summary>
        /// 会员的折扣（100就是没打折  90就是9折  可控制是否送积分和涉及折扣是乐观锁还是悲观锁）
        /// </summary>
        public Nullable<int> discount { get; set; }
        /// <summary>
        /// 会员等级的主键ID
        /// </summary>
        public Nullable<int> id { get; set; }
        /// <summary>
        /// 是否送积分（1送 2不送）
        /// </summary>
        public Nullable<int> isGiveScore { get; set; }
        /// <summary>
        /// 等级名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 打折优先方式（-1是折扣叠加（会员折扣*商家或者会员折扣*直降商品），1以会员折扣为主（会员折扣优先商家折扣，如果有直降折扣优先按照直降商品售卖）  2 是以商家或者直降折扣为主（商家折扣优先会员折扣 如果没有打折，再去计算会员折扣））
        /// </summary>
        public Nullable<int> preferentialType { get; set; }
    }
}
