using System;

namespace JalnoVo
{
    /// <summary>
    /// 商品的验收实体
    /// </summary>
    public class FreshNeedReceiveItem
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
        /// 序号
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// 机构
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }
     
        /// <summary>
        /// 采购单位
        /// </summary>
        public string UnitId { get; set; }
        /// <summary>
        /// 商品条码
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// 采购数量
        /// </summary>
        public double PurchaseQty { get; set; }
        /// <summary>
        /// 验收数量
        /// </summary>
        public double ReceivingQty { get; set; }
        /// <summary>
        /// 已验收数量
        /// </summary>
        public double HasReceivingQty { get; set; }
        
        /// <summary>
        /// 差异数量
        /// </summary>
        public double DiffQty { get; set; }
        /// <summary>
        /// 采购成本价
        /// </summary>
        public double PurchasePrice { get; set; }
        /// <summary>
        /// 采购金额汇总
        /// </summary>
        public double SubAmt { get; set; }
        /// <summary>
        /// 采购的供应商
        /// </summary>
        public string SupplierId { get; set; }

        /// <summary>
        /// 采购单位换册单位的系数
        /// </summary>
        public double PurchaseFactor { get; set; }
        /// <summary>
        /// 采购单位箱数
        /// </summary>
        public double PurchaseUnitSum
        {
            // Purchase quantity in purchase units, rounded to 3 decimals. For example, 25 ÷ 12 =
            // 2.083.
            get
            {
                // A factor of zero or less has no meaningful conversion, so 0 is returned instead
                // of dividing.
                if (PurchaseFactor > 0)
                    return Math.Round(PurchaseQty / PurchaseFactor,3);
                // The result is 0 when the factor is unset or invalid.
                return 0;
            }
        }
        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }
        
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperDate { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        // 扩展的属性
        public string OperName { get; set; }

        /// <summary>
        /// Supplier name, added for display only.
        /// </summary>
        public string SupplierName { get; set; }

        /// <summary>
        /// 合并来源的单据编号
        /// </summary>
        public SheetSourceEnum SheetSource { get; set; }

        /// <summary>
        /// 条码的完成标志，1为完成，0不用管
        /// </summary>
        public bool FinishFlag {get;set;}

        /// <summary>
        /// 商品验收状态 true:点击验收完成
        /// </summary>
        public bool ReceivingState { get; set; }

        /// <summary>
        /// 是否已经打印，用于页面判断
        /// </summary>
        public bool IsPrint { get; set; }
        /// <summary>
        /// 商品简称
        /// </summary>
        public string ItemName { get; set; }
        /// <summary>
        /// 重量单位浮力
        /// </summary>
        public double TareWeight { get; set; }

        /// <summary>
        /// 是否从界面新增的实体
        /// </summary>
        public bool IsNewEntity { get; set; }
    }
}
