/*
 * Models an online retail indent upload: the OnLineRetailIndent header, its item lines in
 * OnLRetailIndentList and payments in OnLinePayList, reusing the OnLinePay class from the delivery
 * note contract. Its shape follows OnLineDeliveryNote, but the status code is named State rather
 * than Status and its lines add AssistantId. Amounts are doubles, and dates such as PickUpDate and
 * SendDate are strings stored as given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// 1.联机订零售单上传
    /// </summary>
    public class OnLineRetailIndent
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string VoucherId { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string POSStorageId { get; set; }
        [DataMember]
        public string VipId { get; set; }
        /// <summary>
        /// State and StatusName are kept independently, so nothing here maps one to the other.
        /// </summary>
        [DataMember]
        public string State { get; set; }
        [DataMember]
        public string StatusName { get; set; }
        [DataMember]
        public double OrderAmt { get; set; }
        [DataMember]
        public double ReceivalAmt { get; set; }
        [DataMember]
        public string PickUpDate { get; set; }
        [DataMember]
        public string OperId { get; set; }
        [DataMember]
        public string OperDate { get; set; }
        [DataMember]
        public string OperBranchId { get; set; }

        [DataMember]
        public string Memo { get; set; }
        [DataMember]
        public string OrderNo { get; set; }
        [DataMember]
        public string Consignee { get; set; }
        [DataMember]
        public string ConAddr { get; set; }
        [DataMember]
        public string ConMobile { get; set; }
        [DataMember]
        public string VipMobile { get; set; }
        [DataMember]
        public string SendDate { get; set; }

        /// <summary>
        /// Both lists stay null unless assigned or present in the serialized data.
        /// </summary>
        [DataMember]
        public List<OnLineRetailIndentEntry> OnLRetailIndentList { get; set; }
        [DataMember]
        public List<OnLinePay> OnLinePayList { get; set; }

        [DataMember]
        public string Other3 { get; set; }
        [DataMember]
        public string VipClsId { get; set; }
        [DataMember]
        public double SheetDiscount { get; set; }  //整单折扣
    }
    /// <summary>
    /// One item line of an indent, joined to the header by SheetId; SubAmt is stored as sent rather
    /// than computed from ActualPrice and ActualQty, and Sequence is a double.
    /// </summary>
    public class OnLineRetailIndentEntry
    {

        [DataMember]
        public double FlowId { get; set; }
        [DataMember]
        public string SheetId { get; set; }
        [DataMember]
        public double Sequence { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        [DataMember]
        public string Barcode { get; set; }
        [DataMember]
        public string ItemName { get; set; }
        [DataMember]
        public string UnitId { get; set; }
        [DataMember]
        public string AssistantId { get; set; }
        [DataMember]
        public string UnitName { get; set; }
        [DataMember]
        public string Size { get; set; }
        [DataMember]
        public double ActualQty { get; set; }
        [DataMember]
        public double OriginalPrice { get; set; }
        [DataMember]
        public double ActualPrice { get; set; }
        [DataMember]
        public double SubAmt { get; set; }
        [DataMember]
        public string Memo { get; set; }

        /// <summary>
        /// UnitFactor is a double kept beside UnitId, with no unit conversion applied in this
        /// class.
        /// </summary>
        [DataMember]
        public double UnitFactor { get; set; }
    }
}
