using CybeLix;
using System;
using System.Data;
using PelroTor;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择批发客户：按单据类型从服务器取本操作员可用的客户（SheetClient.GetCustomerListByParam，可按名称
    /// 筛选），双击或回车选中，_CustomerIdAndName 为 "[客户号]客户名"。
    /// </summary>
    public class SelectCustomer : SelectListForm
    {
        public string _CustomerIdAndName = "";

        private readonly string sheetType;

        public SelectCustomer(string sheetType)
            : base("选择客户", 500, true, "断网，无法查询客户")
        {
            this.sheetType = sheetType;
        }

        protected override object GetList(string key)
        {
            return new SheetClient().GetCustomerListByParam(User.oper.Id, User.oper.BranchId, User.posBranchId, sheetType, "", key, "", User.oper.SuperGrantFlag);
        }

        protected override void Pick(DataRow row)
        {
            string id = Convert.ToString(row.Table.Columns.Contains("CustomerId") ? row["CustomerId"] : row["Id"]).Trim();
            string name = row.Table.Columns.Contains("Name") ? Convert.ToString(row["Name"]).Trim() : "";
            this._CustomerIdAndName = "[" + id + "]" + name;
        }
    }
}
