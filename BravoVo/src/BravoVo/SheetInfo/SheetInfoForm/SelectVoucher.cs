using CybeLix;
using System;
using System.Data;
using PelroTor;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择源单：按单据类型从服务器取可引用的单据（SheetClient.GetVoucherListByParam，可按单号筛选），
    /// 双击或回车选中：VoucherId 为单号，DCBranch 为 "[机构号]机构名"，TargetBranch 为目标机构号。
    /// </summary>
    public class SelectVoucher : SelectListForm
    {
        public string VoucherId = "";
        public string DCBranch = "";
        public string TargetBranch = "";
        /// <summary>批发订单的客户 "[客户号]客户名"</summary>
        public string SalesCustomer = "";
        /// <summary>批发订单的业务员 "[业务员号]业务员名"</summary>
        public string SalesSaleMan = "";

        private readonly string sheetType;

        public SelectVoucher(string sheetType)
            : base("选择单据", 700, true, "断网，无法查询单据")
        {
            this.sheetType = sheetType;
        }

        protected override object GetList(string key)
        {
            return new SheetClient().GetVoucherListByParam(sheetType, User.oper.Id, User.oper.BranchId, User.posBranchId, key, "");
        }

        private static string Col(DataRow row, params string[] names)
        {
            foreach (string name in names)
            {
                if (row.Table.Columns.Contains(name))
                {
                    return Convert.ToString(row[name]).Trim();
                }
            }
            return "";
        }

        protected override void Pick(DataRow row)
        {
            this.VoucherId = Col(row, "Id", "SheetId", "VoucherId");
            string branchId = Col(row, "BranchId", "DBranchId", "SupplierId");
            string branchName = Col(row, "BranchName", "DBranchName", "SupplierName");
            this.DCBranch = string.IsNullOrEmpty(branchId) ? "" : "[" + branchId + "]" + branchName;
            this.TargetBranch = Col(row, "TargetBranch", "TargetBranchId", "InBranch");
            string customerId = Col(row, "CustomerId");
            this.SalesCustomer = string.IsNullOrEmpty(customerId) ? "" : "[" + customerId + "]" + Col(row, "CustomerName");
            string saleManId = Col(row, "SalesManId", "SalesMan");
            this.SalesSaleMan = string.IsNullOrEmpty(saleManId) ? "" : "[" + saleManId + "]" + Col(row, "SalesManName");
        }
    }
}
