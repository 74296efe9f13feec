/*
 * Carries one piece of customer feedback as a plain data object: an identifier, the customer code,
 * a title and body, an optional file location, contact details and an operation time. Each value
 * sits in a private backing field behind a get/set property, and only the properties carry
 * [DataMember]. The data-contract serializer therefore reads and writes them by property name,
 * while [Serializable] binary serialization works on the fields.
 */
using System;
using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 客户发回的反馈
    /// </summary>
    [Serializable]
    [DataContract]
    public class CustFeedBack : Entity
    {
        int _ID;
        /// <summary>
        /// 反馈ID
        /// </summary>
        [DataMember]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        string _CustId;
        /// <summary>
        /// 客户编码
        /// </summary>
        [DataMember]
        public string CustId
        {
            get { return _CustId; }
            set { _CustId = value; }
        }
        string _Title;
        /// <summary>
        /// 标题
        /// </summary>
        [DataMember]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        string _Content;
        /// <summary>
        /// 内容
        /// </summary>
        [DataMember]
        public string Content
        {
            get { return _Content; }
            set { _Content = value; }
        }
        /// <summary>
        /// Held as a plain string; the class neither checks nor opens the path.
        /// </summary>
        string _FileLocation;
        /// <summary>
        /// 文件位置
        /// </summary>
        [DataMember]
        public string FileLocation
        {
            get { return _FileLocation; }
            set { _FileLocation = value; }
        }
        /// <summary>
        /// Stays at DateTime.MinValue until assigned, since nothing in the class sets it.
        /// </summary>
        DateTime _OperDate;
        /// <summary>
        /// 操作日期
        /// </summary>
        [DataMember]
        public DateTime OperDate
        {
            get { return _OperDate; }
            set { _OperDate = value; }
        }

        string _Contacter;
        /// <summary>
        /// 联系人
        /// </summary>
        [DataMember]
        public string Contacter
        {
            get { return _Contacter; }
            set { _Contacter = value; }
        }
        string _ContacterMobileNum;
        /// <summary>
        /// 联系人电话
        /// </summary>
        [DataMember]
        public string ContacterMobileNum
        {
            get { return _ContacterMobileNum; }
            set { _ContacterMobileNum = value; }
        }
    }
}
