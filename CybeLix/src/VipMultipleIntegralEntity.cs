using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// 会员消费倍数设置
    /// </summary>
    public class VipMultipleIntegralEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        public double FlowId { get; set; }

        /// <summary>
        /// 消费方式
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string BeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 星期
        /// </summary>
        public string WeekdayStr { get; set; }

        /// <summary>
        /// 每月日期
        /// </summary>
        public string Monthday { get; set; }

        /// <summary>
        /// 积分倍数
        /// </summary>
        public string IntegralMulti { get; set; }

        /// <summary>
        /// 会员类型
        /// </summary>
        public string VipClsId { get; set; }

        /// <summary>
        /// 门店
        /// </summary>
        public string BranchId { get; set; }
    }
}
