/*
 * Describes a return document header for one branch, including the return reason name, with its
 * line items held in Details and serialized together with it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class DeliveryReturningEntity
    {
        //机构代号
        [DataMember]
        public string BranchId { get; set; }
        //单号	DocNum V
        [DataMember]
        public string ReSheetID { get; set; }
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
        //原因描述	ReasonName
        [DataMember]
        public string ReasonName { get; set; }


        /// <summary>
        /// Details is null after deserialization if the payload leaves it out, because constructors
        /// do not run; guard before use.
        /// </summary>
        [DataMember]
        public List<DeliveryReturningEntryEntity> Details { get; set; }
    }
}
