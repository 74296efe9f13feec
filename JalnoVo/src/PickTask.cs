namespace JalnoVo
{
    /// <summary>
    /// POS端扫描主的条码记录
    /// </summary>
    public class PickTask
    {
        /// <summary>
        /// Local row key, separate from PickFlowId, which numbers the pick operation.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 用户账号
        /// </summary>
        public string LoginUserId { get; set; }
        /// <summary>
        /// 操作流水号
        /// </summary>
        public int PickFlowId { get; set; }
        /// <summary>
        /// 序列
        /// </summary>
        public int No { get; set; }
        /// <summary>
        /// 其他信息
        /// </summary>
        public string AdditionaData { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 主条码或计价条
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// 拣货单号
        /// </summary>
        public string SheetId { get; set; }
        /// <summary>
        /// 拣货状态(0 未开启 1 进行中  8  拣货取消 9 拣货完成 ）
        /// </summary>
        public string PickState { get; set; }
    }
}
