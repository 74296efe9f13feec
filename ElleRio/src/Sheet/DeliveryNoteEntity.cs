using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// 出货单
    /// </summary>
    public class DeliveryNoteEntity
    {
        /// <summary>
        /// 单号(string, 18), not null, unique
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// 单别(string, 4), not null
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// 单货单单号(string, 18)
        /// </summary>
        [DataMember]
        public string VoucherId { get; set; }

        /// <summary>
        /// 机构代号(string, 4), not null
        /// </summary>
        [DataMember]
        public string BranchId { get; set; }

        /// <summary>
        //配送机构代号(string, 4)
        /// </summary>
        [DataMember]
        public string DCBranchId { get; set; }

        /// <summary>
        /// 操作员代号(string, 4), not null
        /// </summary>
        [DataMember]
        public string OperId { get; set; }

        /// <summary>
        /// 制单日期(datetime, none), not null
        /// </summary>
        [DataMember]
        public string OperDate { get; set; }

        /// <summary>
        /// 订货金额(number, none), not null
        /// </summary>
        [DataMember]
        public double OrderAmt { get; set; }

        /// <summary>
        /// 实收金额(number, none), not null
        /// </summary>
        [DataMember]
        public double ReceivalAmt { get; set; }

        /// <summary>
        //出货人(string, 32)
        /// </summary>
        [DataMember]
        public string DeliveryOper { get; set; }

        /// <summary>
        //理单员(string, 4)
        /// </summary>
        [DataMember]
        public string OperId1 { get; set; }

        /// <summary>
        /// 理单日期(datetime, none)	not null
        /// </summary>
        [DataMember]
        public string OperDate1 { get; set; }

        /// <summary>
        //收款员(string, 4)
        /// </summary>
        [DataMember]
        public string Payee { get; set; }

        /// <summary>
        /// 收款单金额(number, none)*/
        /// </summary>
        [DataMember]
        public double SheetAmt { get; set; }

        /// <summary>
        //零售付款单号
        /// </summary>
        [DataMember]
        public string RetailPayFlowId { get; set; }

        /// <summary>
        //审核人(string, 4)
        /// </summary>
        [DataMember]
        public string OperId2 { get; set; }

        /// <summary>
        /// 审核日期(datetime, none)	not null
        /// </summary>
        [DataMember]
        public string OperDate2 { get; set; }

        /// <summary>
        /// 阶段标记（cStatus）
        /// </summary>
        [DataMember]
        public string Status { get; set; }

        /// <summary>
        /// 备注(string, 255)
        /// </summary>
        [DataMember]
        public string Memo { get; set; }

        /// <summary>
        //物流单号(string, 16)
        /// </summary>
        [DataMember]
        public string ExpressSheetId { get; set; }
        [DataMember]
        public string DeliveryMode { get; set; }

        /// <summary>
        /// 出货单列表
        /// </summary>
        [DataMember]
        public List<DeliveryNoteEntityEntity> DeliveryNoteList { get; set; }


    }

    /// <summary>
    /// 出货单明细
    /// </summary>
    public class DeliveryNoteEntityEntity
    {
        /// <summary>
        /// 流水号(number, none), unique
        /// </summary>
        [DataMember]
        public double FlowId { get; set; }

        /// <summary>
        /// 单号(string, 18), not null
        /// </summary>
        [DataMember]
        public string SheetId { get; set; }

        /// <summary>
        /// 序号(number, none), not null
        /// </summary>
        [DataMember]
        public double Sequence { get; set; }

        /// <summary>
        /// 品号(string, 32), not null
        /// </summary>
        [DataMember]
        public string ItemId { get; set; }

        /// <summary>
        /// 实际数量(number, none), not null
        /// </summary>
        [DataMember]
        public double ActualQty { get; set; }

        /// <summary>
        /// 原价(number, none), not null
        /// </summary>
        [DataMember]
        public double OriginalPrice { get; set; }

        /// <summary>
        /// 实价(number, none), not null
        /// </summary>
        [DataMember]
        public double ActualPrice { get; set; }

        /// <summary>
        /// 小计金额(number, none), not null
        /// </summary>
        [DataMember]
        public double SubAmt { get; set; }

        /// <summary>
        //导购员(string, 4)
        /// </summary>
        [DataMember]
        public string AssistantId { get; set; }

        /// <summary>
        /// 备注(string, 255)
        /// </summary>
        [DataMember]
        public string Memo { get; set; }

        /// <summary>
        //出货方式
        /// </summary>
        [DataMember]
        public string PickUpType { get; set; }

    }
}
