namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择供应商：采购收货（PI）可选的机构列表即供应商（同 SelectDCBranch），_SupplierIdAndName 为 "[供应商号]供应商名"。
    /// </summary>
    public class SelectSupplier : SelectDCBranch
    {
        public SelectSupplier()
            : base("PI")
        {
            this.Text = "选择供应商";
        }

        public string _SupplierIdAndName
        {
            get { return this._BranchIdAndName; }
        }
    }
}
