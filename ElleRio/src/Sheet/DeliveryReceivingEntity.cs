/*
 * Describes a receiving document header for one branch, with its line items carried in Details so
 * the whole document is serialized as one data contract; DocDate is a real DateTime here rather
 * than a string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class DeliveryReceivingEntity
    {
        //机构代号
        [DataMember]
        public string BranchId { get; set; }
        //单号	DocNum V
        [DataMember]
        public string SheetID { get; set; }
        //单据日期	DocDate
        [DataMember]
        public DateTime DocDate { get; set; }
        //LeagueID	LeagueID
        [DataMember]
        public string LeagueID { get; set; }
        //操作人姓名	OperName
        [DataMember]
        public string OperName { get; set; }
        //备注	Comments
        [DataMember]
        public string Comments { get; set; }
        //基于	BaseEntry
        [DataMember]
        public string BaseEntry { get; set; }
        //总仓	HQWhsCode
        [DataMember]
        public string HQWhsCode { get; set; }

        /// <summary>
        /// The serializer does not run constructors, so Details stays null when the incoming
        /// payload omits it; check for null before iterating.
        /// </summary>
        [DataMember]
        public List<DeliveryReceivingEntryEntity> Details { get; set; }
    }
}
