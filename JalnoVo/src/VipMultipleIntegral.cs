/*
 * Holds one rule row: a flow id, a type, a date range both as strings and as DateTime values,
 * weekday and month-day strings, an IntegralMulti factor, a VipClsId and a BranchId.
 */
using System;

namespace JalnoVo
{
    public class VipMultipleIntegral
    {
        public double FlowId { get; set; }
        public string Type { get; set; }
        public string BeginTime { get; set; }
        public string EndTime { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string WeekdayStr { get; set; }
        public string Monthday { get; set; }
        public double IntegralMulti { get; set; }
        public string VipClsId { get; set; }
        public string BranchId { get; set; }
    }
}
