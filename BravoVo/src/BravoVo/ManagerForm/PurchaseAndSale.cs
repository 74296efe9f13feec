namespace BravoVo.ManagerForm
{
    /// <summary>
    /// 类别采购销售；类别由店长日志窗体的类别下拉框选定
    /// </summary>
    public class PurchaseAndSale : ManagerLogPage
    {
        public static string ItemClsId = "";
        public static string ItemClsName = "";

        public PurchaseAndSale()
            : base("0", "BravoVo.ManagerForm.PurchaseAndSale.rdlc")
        {
        }

        protected override string QueryItemClsId { get { return ItemClsId; } }

        protected override string ReportParam { get { return ItemClsName; } }
    }
}
