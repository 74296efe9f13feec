using CybeLix;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.MenuSetting;
using PelroTor;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择机构（配送中心、调入/调出门店）：按单据类型从服务器取可选机构（BranchClient.GetDCBranchListByParam，
    /// 可按编号或名称筛选），双击或回车选中，_BranchIdAndName 为 "[机构号]机构名"。
    /// </summary>
    public class SelectDCBranch : Form
    {
        public string _BranchIdAndName = "";
        /// <summary>
        /// 选中机构的经营方式（行里有 SellWay 列时），"[经营方式] 名称"；没有则为空
        /// </summary>
        public string _OtherInfo = "";

        private readonly string sheetType;
        private readonly System.Windows.Forms.TextBox txtSearch = new System.Windows.Forms.TextBox();
        private readonly DataGridView grid = new DataGridView();

        public SelectDCBranch(string sheetType)
        {
            this.sheetType = sheetType;
            this.Text = "选择机构";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.Size = new Size(500, 480);
            this.txtSearch.Dock = DockStyle.Top;
            this.txtSearch.Font = new Font("微软雅黑", 12F);
            this.grid.Dock = DockStyle.Fill;
            this.grid.ReadOnly = true;
            this.grid.AllowUserToAddRows = false;
            this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grid.MultiSelect = false;
            this.grid.CellDoubleClick += (s, e) => this.Choose();
            this.Controls.Add(this.grid);
            this.Controls.Add(this.txtSearch);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法查询机构");
                return;
            }
            this.Query();
        }

        private void Query()
        {
            try
            {
                string key = this.txtSearch.Text.Trim();
                this.grid.DataSource = new BranchClient().GetDCBranchListByParam(User.oper.Id, User.oper.BranchId, User.posBranchId, sheetType, key, key);
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo(ex.Message);
            }
        }

        private void Choose()
        {
            if (this.grid.CurrentRow == null || !(this.grid.CurrentRow.DataBoundItem is DataRowView))
            {
                return;
            }
            DataRow row = ((DataRowView)this.grid.CurrentRow.DataBoundItem).Row;
            string id = Convert.ToString(row.Table.Columns.Contains("BranchId") ? row["BranchId"] : row["Id"]).Trim();
            string name = row.Table.Columns.Contains("Name") ? Convert.ToString(row["Name"]).Trim() : "";
            this._BranchIdAndName = "[" + id + "]" + name;
            this._OtherInfo = row.Table.Columns.Contains("SellWay") ? Quanerel.Core.BaseUtil.EncodeKey(row["SellWay"], row.Table.Columns.Contains("SellWayName") ? Convert.ToString(row["SellWayName"]) : "") : "";
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Enter:
                    if (this.txtSearch.Focused)
                    {
                        this.Query();
                    }
                    else
                    {
                        this.Choose();
                    }
                    return true;
                case Keys.Escape:
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
