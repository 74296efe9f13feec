/*
 * Models one retail sale as a data contract graph. It holds header fields, item lines in Details,
 * payment rows in RetailPayDetails, VIP cash flow rows, an optional RetailIndent order with its
 * own lines, delivery note and return lists, a RetailCustomer with consignee and taker details,
 * evtatixDetails lines and EvtatixPayTgqList tickets. A second small contract, RetailSynEntity,
 * carries only a sheet id. Every list and object member is null unless it is set or present in the
 * message, so code walking the graph must check each one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
 

namespace ElleRio.Sheet
{
    [DataContract]
    public class RetailEntity
    {
        [DataMember]
        public string Id
        {
            get;
            set;
        }

        [DataMember]
        public string Type
        {
            get;
            set;
        }

        [DataMember]
        public string BranchId
        {
            get;
            set;
        }

        [DataMember]
        public string SellWay
        {
            get;
            set;
        }

        [DataMember]
        public string VoucherId
        {
            get;
            set;
        }

        /// <summary>
        /// Amount is a double while each RetailPayEntity.PayAmt is text. Comparing payments with
        /// the total therefore means parsing every PayAmt and allowing a tolerance, because in
        /// doubles 0.1 + 0.2 gives 0.30000000000000004, not 0.3.
        /// </summary>
        [DataMember]
        public double Amount
        {
            get;
            set;
        }

        [DataMember]
        public double SheetIntegralAmt
        {
            get;
            set;
        }

        /// <summary>
        /// The only nullable number here, so null can mean the value was absent. SheetIntegralAmt
        /// and EarnedReward are plain doubles and simply read as 0.
        /// </summary>
        [DataMember]
        public double? IntegralFlow
        {
            get;
            set;
        }

        [DataMember]
        public double EarnedReward
        {
            get;
            set;
        }

        [DataMember]
        public string CrmReceiptNo
        {
            get;
            set;
        }

        [DataMember]
        public string TicketChangedFlag
        {
            get;
            set;
        }

        [DataMember]
        public string ShiftId
        {
            get;
            set;
        }

        /// <summary>
        /// An absent DutyTime reads as DateTime.MinValue, which code must not mistake for a real
        /// time.
        /// </summary>
        [DataMember]
        public DateTime DutyTime
        {
            get;
            set;
        }

        /// <summary>
        /// Text, unlike DutyTime, so its format is whatever the sender wrote.
        /// </summary>
        [DataMember]
        public string BusinessDate
        {
            get;
            set;
        }

        [DataMember]
        public string VipId
        {
            get;
            set;
        }

        [DataMember]
        public string OperId
        {
            get;
            set;
        }

        [DataMember]
        public string OperDate
        {
            get;
            set;
        }

        [DataMember]
        public string OperBranchId
        {
            get;
            set;
        }

        [DataMember]
        public string PosId { get; set; }

        [DataMember]
        public string Memo
        {
            get;
            set;
        }

        [DataMember]
        public string TransFlag
        {
            get;
            set;
        }

        /// <summary>
        /// 是否发送微信通知
        /// </summary>
        [DataMember]
        public string SendWxMsg { get; set; }

        /// <summary>
        /// Each line repeats the sheet id in its own SheetId. The class does not copy Id into the
        /// lines, so whoever builds the sheet must set both.
        /// </summary>
        [DataMember]
        public List<RetailEntryEntity> Details
        {
            get;
            set;
        }

        [DataMember]
        public List<RetailPayEntity> RetailPayDetails
        {
            get;
            set;
        }

        [DataMember]
        public List<VipCashFlowEntity> VipCashFlowDetails
        {
            get;
            set;
        }

        /// <summary>
        /// A single optional object, not a list. Its RetailIndentList is a further level that may
        /// itself be null.
        /// </summary>
        [DataMember]
        public RetailIndentEntity RetailIndent
        {
            get;
            set;
        }

        [DataMember]
        public List<DeliveryNoteEntity> DeliveryNoteList
        {
            get;
            set;
        }

        [DataMember]
        public List<DeliveryReturnStockEntity> DeliveryRSList
        {
            get;
            set;
        }

        [DataMember]
        public RetailCustomerEntity RetailCustomer
        {
            get;
            set; 
        }


        /// <summary>
        /// The wire name is the lowercase evtatixDetails exactly as spelled, so a rename must keep it.
        /// </summary>
        [DataMember]
        public List<ZFBRetailEntryEntity> evtatixDetails { get; set; }

        /// <summary>
        /// 销售单号
        /// </summary>
        [DataMember] 
        public string UniquenessStr { get; set; }

        /// <summary>
        /// O2O订单号
        /// </summary>
        [DataMember]
        public string O2oOrderno { get; set; }

        [DataMember]
        public string SheetSource { get; set; }

        /// <summary>
        /// Null when absent, like the other lists.
        /// </summary>
        [DataMember]
        public List<EvtatixPayTickeEntity> EvtatixPayTgqList { get; set; }




    }

    /// <summary>
    /// Holds a SheetId string and nothing else. It has no link to any RetailEntity instance, so the
    /// caller decides which sheet it names.
    /// </summary>
    [DataContract]
    public class RetailSynEntity
    {
        /// <summary>
        /// 销售单号
        /// </summary>
        [DataMember]
        public string SheetId { get; set; }
    }
}
