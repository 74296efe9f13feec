using System;


namespace JalnoVo
{
    /// <summary>
    /// One pick line per sheet, sequence and branch. DiffQty is stored, not computed, so it must be
    /// updated along with PsQty and PickQty.
    /// </summary>
    public class PickBranchItem
    {
        /// <summary>
        /// 流水
        /// </summary>
        public double FlowId { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetId { get; set; }

        /// <summary>
        /// 唯一序号
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// 拣货状态
        /// </summary>
        public string PickState { get; set; }

        /// <summary>
        /// 门店编号，查询条件
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// 周转箱
        /// </summary>
        public string BoxId { get; set; }

        /// <summary>
        /// 拣货人，有权限在配送出库单据查询用户权限
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 拣货时间，查询条件，有权限在配送出库单据查询用户权限
        /// </summary>
        public string PickTime { get; set; }

        /// <summary>
        /// 要货数量
        /// </summary>
        public double PsQty { get; set; }

        /// <summary>
        /// 实拣数量
        /// </summary>
        public double PickQty { get; set; }

        /// <summary>
        /// 差异数量
        /// </summary>
        public double DiffQty { get; set; }

        /// <summary>
        /// 拣货完成1 ，未完成空
        /// </summary>
        public string Flag { get; set; }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperDate { get; set; }

        /// <summary>
        /// 打印标记，查询条件
        /// </summary>
        public string IsPrint { get; set; }

        /// <summary>
        /// 机构名称，展示页面
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>
        /// 商品简码，展示页面
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 商品名称，展示页面
        /// </summary>
        public string ItemSubName { get; set; }

        /// <summary>
        /// 重量单位，展示页面
        /// </summary>
        public string ItemUnitId { get; set; }

        /// <summary>
        /// 重量单位名称，展示页面
        /// </summary>
        public string ItemUnitName { get; set; }

        /// <summary>
        /// 分类ID，展示页面
        /// </summary>
        public string ItemClsId { get; set; }

        /// <summary>
        /// 分类名称，展示页面
        /// </summary>
        public string ItemClsName { get; set; }

        /// <summary>
        /// 是否复拣，展示页面
        /// </summary>
        public bool IsPickAgain { get; set; }

        /// <summary>
        /// 供界面打印标签使用
        /// </summary>
        public string ItemBarcode { get; set; }

        /// <summary>
        /// 配送系数
        /// </summary>
        public float DeliveryFactor { get; set; }

        /// <summary>
        /// 计价单位
        /// </summary>
        public string ValuationFlag { get; set; }

        /// <summary>
        /// 拣货明细界面打印标签时有用
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 打印标签时有用
        /// </summary>
        public string BranchCode { get; set; }

        /// <summary>
        /// 备注，当有多种拣货方式时，需有货码记录具体拣货记录，本地保存，权限拣货单据状态查询使用
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// Marks whether this line has already been distributed.
        /// </summary>
        public bool IsHaveDistribute { get; set; }

        /// <summary>
        /// Sale flag copied from the item; it is an int here, unlike the string flags elsewhere.
        /// </summary>
        public int SaleFlag { get; set; }

        /// <summary>
        /// 是否是鲜食
        /// </summary>
        public bool FreshFlag { get; set; } 
    }
}
