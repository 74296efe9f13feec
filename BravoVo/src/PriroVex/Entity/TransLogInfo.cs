/*
 * A plain property bag with no logic: flow id, start and end dates, count, time, type and maxdate
 * values, an OperFinishType completion state and a failure count.
 */
using System;

namespace PriroVex.Entity
{
    public class TransLogInfo
    {
        public double flow_id { get; set; }
        public DateTime start_date { get; set; }
        public DateTime end_date { get; set; }
        public double count { get; set; }
        public double time { get; set; }
        public OperFinishType complete { get; set; }
        public double type { get; set; }
        public DateTime maxdate { get; set; }
        /// <summary>
        /// 交易失败次数
        /// </summary>
        public int FailCount { get; set; }
    }
}
