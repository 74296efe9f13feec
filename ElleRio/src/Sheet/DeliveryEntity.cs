using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// Delivery header sent between a distribution branch (DCBranchId) and a receiving branch
    /// (BranchId). SAPDocEntry is repeated on each detail line to link lines to this header. Amount
    /// is kept separately from the line prices, and nothing in the shown code recomputes it.
    /// OperDate is a DateTime here, whereas several other sheet classes carry dates as strings.
    /// Details may be null.
    /// </summary>
    [DataContract]
    public class DeliveryEntity
    {
        /// <summary>
        /// 图章
        /// </summary>
        [DataMember]
        public string SAPDocEntry { get; set; }


        /// <summary>
        /// 配送店铺编号
        /// </summary>
        [DataMember]
        public string DCBranchId { get; set; }

        /// <summary>
        /// 店铺编号
        /// </summary>
        [DataMember]
        public string BranchId { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        [DataMember]
        public string VoucherId { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        [DataMember]
        public double Amount { get; set; }

        /// <summary>
        /// 单据日期
        /// </summary>
        [DataMember]
        public DateTime OperDate { get; set; }


        /// <summary>
        /// 单别
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Memo { get; set; }

        /// <summary>
        /// 物流公司运单号
        /// </summary>
        [DataMember]
        public string ExpressOrder { get; set; }

        /// <summary>
        /// 配送方式
        /// </summary>
        [DataMember]
        public string ShipType { get; set; }

        /// <summary>
        /// 单据详细
        /// </summary>
        [DataMember]
        public List<DeliveryEntryEntity> Details { get; set; }
    }

    /// <summary>
    /// One delivery line. SAPDocEntry must equal the header's SAPDocEntry. Factor is the item group
    /// quantity, separate from ActualQty. The five-dash summary comments in this class use //
    /// inside the summary tags, so those lines are ordinary comments rather than XML documentation.
    /// </summary>
    [DataContract]
    public class DeliveryEntryEntity
    {
        /// <summary>
        //图章(string, 32)
        /// </summary>
        [DataMember]
        public string SAPDocEntry { get; set; }

        /// <summary>
        //项目代号(string, 32)
        /// </summary>
        [DataMember]
        public string ItemId { get; set; }

        /// <summary>
        /// 实际数量(number, none), not null
        /// </summary>
        [DataMember]
        public double ActualQty { get; set; }

        /// <summary>
        /// 实际价格(number, none), not null
        /// </summary>
        [DataMember]
        public double ActualPrice { get; set; }

        /// <summary>
        /// 备注(string, 255)
        /// </summary>
        [DataMember]
        public string Memo { get; set; }

        /// <summary>
        /// 商品组数量
        /// </summary>
        [DataMember]
        public double Factor { get; set; }
    }
}
