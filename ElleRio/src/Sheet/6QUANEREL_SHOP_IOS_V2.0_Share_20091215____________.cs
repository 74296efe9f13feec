/*
 * Carries member-account data: counted consumable items held by a VIP, a deposit record, and a
 * recharge sheet whose Details list holds one line per payment method. Amounts are stored as
 * given, with no derived totals. Identifiers, counters and most dates are strings, so values pass
 * through without parsing.
 */
namespace ElleRio.Sheet
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class VipConsumeItemEntity
    {
        /// <summary>
        /// FlowId is a double here but a string on VipRechargeEntryEntity, so it cannot be copied
        /// across without conversion.
        /// </summary>
        [DataMember]
        public double FlowId { get; set; }

        [DataMember]
        public string VipId { get; set; }

        [DataMember]
        public string ItemId { get; set; }

        [DataMember]
        public string ItemName { get; set; }

        /// <summary>
        /// TotalCounter, UsedCounter and RemainCounter are strings, and no arithmetic ties them, so
        /// RemainCounter is not derived from the other two here.
        /// </summary>
        [DataMember]
        public string TotalCounter { get; set; }

        [DataMember]
        public string UsedCounter { get; set; }

        [DataMember]
        public string RemainCounter { get; set; }

        [DataMember]
        public string BeginDate { get; set; }

        [DataMember]
        public string EndDate { get; set; }

        [DataMember]
        public double ActualPrice { get; set; }
    }

    [DataContract]
    public class VipDepositEntity
    {
        [DataMember]
        public string VipId { get; set; }

        [DataMember]
        public string VipClsId { get; set; }

        /// <summary>
        /// ActualAmt, SubAmt and PayAmt have no computed relation: ActualAmt 100 with SubAmt 20 is
        /// kept as given, not reduced to a PayAmt of 80.
        /// </summary>
        [DataMember]
        public double ActualAmt { get; set; }

        [DataMember]
        public double SubAmt { get; set; }

        [DataMember]
        public double PayAmt { get; set; }

        [DataMember]
        public string OperId { get; set; }

        [DataMember]
        public string PosBranchId { get; set; }

        [DataMember]
        public string OperDate { get; set; }

        [DataMember]
        public string RechargeSchemeId { get; set; }
    }

    [DataContract]
    public class VipRechargeEntity
    {
        [DataMember]
        public List<VipRechargeEntryEntity> Details { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string BranchId { get; set; }

        /// <summary>
        /// Amount, PresentAmt and PayAmt are separate doubles; none is computed from the others or
        /// from the PayAmt values on the Details lines.
        /// </summary>
        [DataMember]
        public double Amount { get; set; }

        [DataMember]
        public double PresentAmt { get; set; }

        [DataMember]
        public string BusinessDate { get; set; }

        [DataMember]
        public string VipId { get; set; }

        [DataMember]
        public string OperId { get; set; }

        [DataMember]
        public string OperDate { get; set; }

        [DataMember]
        public string OperBranchId { get; set; }

        [DataMember]
        public string Memo { get; set; }

        [DataMember]
        public string RechargeSchemeId { get; set; }

        [DataMember]
        public double PayAmt { get; set; }

        [DataMember]
        public string TransFlag { get; set; }

        [DataMember]
        public string ReturnDeposit { get; set; }

        [DataMember]
        public string SalesMan { get; set; }

        /// <summary>
        /// DutyTime is a DateTime, while OperDate and BusinessDate are strings, so an unset
        /// DutyTime serializes as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime DutyTime { get; set; }

        [DataMember]
        public string OnlineRechargeSchemeId { get; set; }

        [DataMember]
        public double OnlinePresentIntegral { get; set; }
    }

    [DataContract]
    public class VipRechargeEntryEntity
    {
        [DataMember]
        public string FlowId { get; set; }

        [DataMember]
        public string SheetId { get; set; }

        /// <summary>
        /// Sequence is a string here, so ordering by it compares text: "10" sorts before "9".
        /// </summary>
        [DataMember]
        public string Sequence { get; set; }

        [DataMember]
        public string SellWay { get; set; }

        [DataMember]
        public string PayWay { get; set; }

        [DataMember]
        public string CardId { get; set; }

        [DataMember]
        public string CoinId { get; set; }

        [DataMember]
        public double ExchangeRate { get; set; }

        [DataMember]
        public double PayAmt { get; set; }

        [DataMember]
        public string Memo { get; set; }
    }

    /// <summary>
    /// Has no DataContract attribute, so DataContractSerializer treats it as a plain type: every
    /// public read-write property is serialized, and the DataMember on SheetId has no effect.
    /// </summary>
    public class VipRechargeSynEntity
    {
        [DataMember]
        public string SheetId { get; set; }
    }
}
