namespace JalnoVo
{
    /// <summary>
    /// Lightweight key for a pick line, made up of flow, branch, item, barcode and sheet; RowId is
    /// not set by either constructor.
    /// </summary>
    public class PickItemWithBranch
    {
        public int RowId { get; set; }

        public string Barcode { get; set; }

        public double FlowId { get; set; }

        public string BranchId { get; set; }

        public string ItemId { get; set; }

        public string SheetId { get; set; }

        /// <summary>
        /// RowId keeps its default of 0; the caller assigns it.
        /// </summary>
        public PickItemWithBranch(double flowId,string branchId,string itemId,string barcode,string sheetId)
        {
            this.FlowId = flowId;
            this.BranchId = branchId;
            this.ItemId = itemId;
            this.SheetId = sheetId;
            this.Barcode = barcode;
        }
        /// <summary>
        /// A parameterless constructor is kept so that serializers and binders can create
        /// instances.
        /// </summary>
        public PickItemWithBranch()
        { }
    }
}
