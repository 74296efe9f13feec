using CybeLix;
using System;
using System.Data;
using PelroTor;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择要货模板：从服务器取模板列表（SheetClient.GetEnquiryTemplate，可按编号或名称筛选，机构为
    /// 传入的补货机构，未选时为本店），双击或回车选中，_Id 为模板编号。
    /// </summary>
    public class SelectEnquiryTemplate : SelectListForm
    {
        public string _Id = "";

        private readonly string branchId;

        public SelectEnquiryTemplate(string branchId)
            : base("选择要货模板", 500, true, null)
        {
            this.branchId = string.IsNullOrEmpty(branchId) ? User.posBranchId : branchId;
        }

        protected override object GetList(string key)
        {
            return new SheetClient().GetEnquiryTemplate(key, key, this.branchId);
        }

        protected override void Pick(DataRow row)
        {
            this._Id = Convert.ToString(row.Table.Columns.Contains("TemplateId") ? row["TemplateId"] : row["Id"]).Trim();
        }
    }
}
