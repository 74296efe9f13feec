/*
 * Models an online delivery note upload: the OnLineDeliveryNote header, its item lines in
 * OnLDeliveryNoteList and its payments in OnLinePayList, where OnLinePay is also used by
 * OnLineRetailIndent. Every member carries DataMember, so wire names follow the property names
 * exactly, including the casing of O2oOrderno and sendMemo. Amounts are doubles and dates are
 * strings; totals such as OrderAmt, ReceivalAmt and SheetAmt are stored as given and not derived
 * from the lines here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// 1.联机交货单（零售单）上传
    /// </summary>
    public class OnLineDeliveryNote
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
        public string VipId { get; set; }
        [DataMember]
        public string DCBranchId { get; set; }
        /// <summary>
        /// The three operator and date pairs, OperId/OperDate, OperId1/OperDate1 and
        /// OperId2/OperDate2, are separate fields with no ordering check between their dates.
        /// </summary>
        [DataMember]
        public string OperId { get; set; }
        [DataMember]
        public string OperDate { get; set; }
        [DataMember]
        public double OrderAmt { get; set; }
        [DataMember]
        public double ReceivalAmt { get; set; }
        [DataMember]
        public string DeliveryOper { get; set; }
        [DataMember]
        public string OperId1 { get; set; }
        [DataMember]
        public string OperDate1 { get; set; }
        [DataMember]
        public string Payee { get; set; }
        [DataMember]
        public double SheetAmt { get; set; }
        [DataMember]
        public string RetailPayFlowId { get; set; }
        [DataMember]
        public string OperId2 { get; set; }
        [DataMember]
        public string OperDate2 { get; set; }
        /// <summary>
        /// Status and StatusName are separate strings, so nothing here keeps the name in step with
        /// the code.
        /// </summary>
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public string StatusName { get; set; }
        [DataMember]
        public string Memo { get; set; }
        [DataMember]
        public string O2oOrderno { get; set; }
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
        /// <summary>配送方式："1" 送货，其他为自提</summary>
        [DataMember]
        public string DeliveryMode { get; set; }
        /// <summary>"1" 为须核销提货码的订单</summary>
        [DataMember]
        public string OrderFlag { get; set; }

        /// <summary>
        /// Both lists stay null unless assigned or present in the serialized data, so a note sent
        /// without them yields null rather than empty lists.
        /// </summary>
        [DataMember]
        public List<OnLineDeliveryNoteEntry> OnLDeliveryNoteList { get; set; }
        [DataMember]
        public List<OnLinePay> OnLinePayList { get; set; }

        [DataMember]
        public string Other3 { get; set; }
        [DataMember]
        public string VipClsId { get; set; }
        [DataMember]
        public double SheetDiscount { get; set; }  //整单折扣

        [DataMember]
        public string ExpressSheetId { get; set; } //物流收货电子运单号

    }
    /// <summary>
    /// One item line of a delivery note, joined to the header by SheetId; ActualQty, prices, SubAmt
    /// and UnitFactor are stored as sent, with no arithmetic in this class.
    /// </summary>
    public class OnLineDeliveryNoteEntry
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

        [DataMember]
        public double UnitFactor { get; set; }
    }

    /// <summary>
    /// A payment line shared by online delivery notes and online retail indents, so changing it
    /// alters both contracts.
    /// </summary>
    [DataContract]
    public class OnLinePay
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string CardId { get; set; }
        [DataMember]
        public string CardFlag { get; set; }
        [DataMember]
        public string VipClsId { get; set; }
        /// <summary>
        /// EncryptBalance is a string passed through unchanged; this class does no decoding.
        /// </summary>
        [DataMember]
        public string EncryptBalance { get; set; }

        [DataMember]
        public string PayWay { get; set; }
        [DataMember]
        public string PayWayName { get; set; }
        [DataMember]
        public double PayAmt { get; set; }
        [DataMember]
        public string OpenId { get; set; }

        [DataMember]
        public string sendMemo { get; set; }
    }
}
