using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BravoVo.SheetInfo.SheetInfoForm;
using DorraVik;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 选择本地机构：列出本地机构表中启用零售的门店（核算单位除外，同基础设置的机构列表），可带筛选框
    /// （按编号或名称），进入时选中 selectedBranchId；双击或回车选中后 selectedBranchId / selectedBranchName 为所选机构。
    /// </summary>
    public class SelectLocalBranch : SelectListForm
    {
        public string selectedBranchId = "";
        public string selectedBranchName = "";

        public SelectLocalBranch(bool withSearch)
            : base("选择机构", 420, withSearch, null)
        {
        }

        protected override object GetList(string key)
        {
            DataTable dtBranch = new BranchBLL().GetList(" and POSFlag<>'0'  and UseFlag='1'  order  by Id   ");
            DataTable dt = new DataTable();
            dt.Columns.Add("编号");
            dt.Columns.Add("名称");
            foreach (DataRow dr in dtBranch.AsEnumerable().Where(a => a["Property"].ToString() != "9"))
            {
                string id = dr["Id"].ToString().Trim();
                string name = dr["Name"].ToString().Trim();
                if (key.Length == 0 || id.Contains(key) || name.Contains(key))
                {
                    dt.Rows.Add(id, name);
                }
            }
            return dt;
        }

        protected override void Pick(DataRow row)
        {
            this.selectedBranchId = row["编号"].ToString();
            this.selectedBranchName = row["名称"].ToString();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (DataGridViewRow row in this.grid.Rows)
            {
                if (Convert.ToString(row.Cells[0].Value) == this.selectedBranchId)
                {
                    this.grid.CurrentCell = row.Cells[0];
                    break;
                }
            }
        }
    }
}
