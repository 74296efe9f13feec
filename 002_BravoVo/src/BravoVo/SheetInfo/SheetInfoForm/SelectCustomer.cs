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
    /// 选择批发客户：按单据类型从服务器取本操作员可用的客户（SheetClient.GetCustomerListByParam，可按名称
    /// 筛选），双击或回车选中，_CustomerIdAndName 为 "[客户号]客户名"。
    /// </summary>
    public class SelectCustomer : Form
    {
        public string _CustomerIdAndName = "";

        private readonly string sheetType;
        private readonly System.Windows.Forms.TextBox txtSearch = new System.Windows.Forms.TextBox();
        private readonly DataGridView grid = new DataGridView();

        public SelectCustomer(string sheetType)
        {
            this.sheetType = sheetType;
            this.Text = "选择客户";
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
                MessageHelper.ShowInfo("断网，无法查询客户");
                return;
            }
            this.Query();
        }

        private void Query()
        {
            try
            {
                string key = this.txtSearch.Text.Trim();
                this.grid.DataSource = new SheetClient().GetCustomerListByParam(User.oper.Id, User.oper.BranchId, User.posBranchId, sheetType, "", key, "", User.oper.SuperGrantFlag);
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
            string id = Convert.ToString(row.Table.Columns.Contains("CustomerId") ? row["CustomerId"] : row["Id"]).Trim();
            string name = row.Table.Columns.Contains("Name") ? Convert.ToString(row["Name"]).Trim() : "";
            this._CustomerIdAndName = "[" + id + "]" + name;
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
