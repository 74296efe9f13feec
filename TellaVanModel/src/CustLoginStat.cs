/*
 * Records how many times a customer logged in on one statistics date, as a serializable data
 * object whose properties form its data contract.
 */
using System;
using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 客户登录统计
    /// </summary>
    [Serializable]
    [DataContract]
    public class CustLoginStat : Entity
    {
        int _ID;
        [DataMember]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        string _CustId;
        /// <summary>
        /// 客户ID
        /// </summary>
        [DataMember]
        public string CustId
        {
            get { return _CustId; }
            set { _CustId = value; }
        }
        /// <summary>
        /// A full DateTime, so any time-of-day part is kept as given rather than cut down to the
        /// date.
        /// </summary>
        DateTime _StatDate;
        /// <summary>
        /// 统计日期
        /// </summary>
        [DataMember]
        public DateTime StatDate
        {
            get { return _StatDate; }
            set { _StatDate = value; }
        }
        /// <summary>
        /// A plain int with no lower bound; the class neither increments nor checks it, so any
        /// counting is done by whoever fills the object.
        /// </summary>
        int _LoginCount;
        /// <summary>
        /// 登录次数
        /// </summary>
        [DataMember]
        public int LoginCount
        {
            get { return _LoginCount; }
            set { _LoginCount = value; }
        }
        DateTime _OperDate;
        [DataMember]
        public DateTime OperDate
        {
            get { return _OperDate; }
            set { _OperDate = value; }
        }
    }
}
