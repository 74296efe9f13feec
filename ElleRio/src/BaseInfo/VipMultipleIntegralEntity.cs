/*
 * Describes a points multiplier rule for a VIP class and branch. It combines a type, a date range,
 * a time-of-day window, weekday and month-day selections and a multiplier.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public partial class VipMultipleIntegralEntity
    {
        #region Model
        [DataMember]
        public double FlowId { set; get; }

        [DataMember]
        public string Type { set; get; }

        /// <summary>
        /// BeginTime and EndTime are strings while BeginDate and EndDate are DateTime, so the time
        /// window and the date range use different forms.
        /// </summary>
        [DataMember]
        public string BeginTime { set; get; }

        [DataMember]
        public string EndTime { set; get; }

        [DataMember]
        public DateTime BeginDate { set; get; }

        [DataMember]
        public DateTime EndDate { set; get; }

        [DataMember]
        public string WeekdayStr { set; get; }

        [DataMember]
        public string Monthday { set; get; }

        /// <summary>
        /// IntegralMulti is a string, not a number, so it must be parsed before use in any
        /// arithmetic.
        /// </summary>
        [DataMember]
        public string IntegralMulti { set; get; }

        [DataMember]
        public string VipClsId { set; get; }

        [DataMember]
        public string BranchId { set; get; }

        #endregion Model

    }
}
