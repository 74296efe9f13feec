using CybeLix;
using System;
using System.Data;
using PelroTor;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择盘点批次：从服务器取本店近 30 天的盘点批次（SheetClient.GetBatchListByParam），双击或回车选中，
    /// _batchId 为批次号。
    /// </summary>
    public class SelectBatch : SelectListForm
    {
        public string _batchId = "";

        public SelectBatch()
            : base("选择盘点批次", 560, false, "断网，无法查询盘点批次")
        {
        }

        protected override object GetList(string key)
        {
            return new SheetClient().GetBatchListByParam(User.oper.Id, DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"), DateTime.Today.ToString("yyyy-MM-dd"), User.posBranchId, "PD");
        }

        protected override void Pick(DataRow row)
        {
            this._batchId = Convert.ToString(row.Table.Columns.Contains("BatchId") ? row["BatchId"] : row["Id"]).Trim();
        }
    }
}
