using CybeLix;
using System;
using System.Data;
using PelroTor;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择机构（配送中心、调入/调出门店）：按单据类型从服务器取可选机构（BranchClient.GetDCBranchListByParam，
    /// 可按编号或名称筛选），双击或回车选中，_BranchIdAndName 为 "[机构号]机构名"。
    /// </summary>
    public class SelectDCBranch : SelectListForm
    {
        public string _BranchIdAndName = "";
        /// <summary>
        /// 选中机构的经营方式（行里有 SellWay 列时），"[经营方式] 名称"；没有则为空
        /// </summary>
        public string _OtherInfo = "";

        private readonly string sheetType;

        public SelectDCBranch(string sheetType)
            : base("选择机构", 500, true, "断网，无法查询机构")
        {
            this.sheetType = sheetType;
        }

        protected override object GetList(string key)
        {
            return new BranchClient().GetDCBranchListByParam(User.oper.Id, User.oper.BranchId, User.posBranchId, sheetType, key, key);
        }

        protected override void Pick(DataRow row)
        {
            string id = Convert.ToString(row.Table.Columns.Contains("BranchId") ? row["BranchId"] : row["Id"]).Trim();
            string name = row.Table.Columns.Contains("Name") ? Convert.ToString(row["Name"]).Trim() : "";
            this._BranchIdAndName = "[" + id + "]" + name;
            this._OtherInfo = row.Table.Columns.Contains("SellWay") ? Quanerel.Core.BaseUtil.EncodeKey(row["SellWay"], row.Table.Columns.Contains("SellWayName") ? Convert.ToString(row["SellWayName"]) : "") : "";
        }
    }
}
