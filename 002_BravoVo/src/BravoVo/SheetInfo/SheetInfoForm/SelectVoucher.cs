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
    /// 选择源单：按单据类型从服务器取可引用的单据（SheetClient.GetVoucherListByParam，可按单号筛选），
    /// 双击或回车选中：VoucherId 为单号，DCBranch 为 "[机构号]机构名"，TargetBranch 为目标机构号。
    /// </summary>
    public class SelectVoucher : Form
    {
        public string VoucherId = "";
        public string DCBranch = "";
        public string TargetBranch = "";
        /// <summary>批发订单的客户 "[客户号]客户名"</summary>
        public string SalesCustomer = "";
        /// <summary>批发订单的业务员 "[业务员号]业务员名"</summary>
        public string SalesSaleMan = "";

        private readonly string sheetType;
        private readonly System.Windows.Forms.TextBox txtVoucherId = new System.Windows.Forms.TextBox();
        private readonly DataGridView grid = new DataGridView();

        public SelectVoucher(string sheetType)
        {
            this.sheetType = sheetType;
            this.Text = "选择单据";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.Size = new Size(700, 480);
            this.txtVoucherId.Dock = DockStyle.Top;
            this.txtVoucherId.Font = new Font("微软雅黑", 12F);
            this.grid.Dock = DockStyle.Fill;
            this.grid.ReadOnly = true;
            this.grid.AllowUserToAddRows = false;
            this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grid.MultiSelect = false;
            this.grid.CellDoubleClick += (s, e) => this.Choose();
            this.Controls.Add(this.grid);
            this.Controls.Add(this.txtVoucherId);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法查询单据");
                return;
            }
            this.Query();
        }

        private void Query()
        {
            try
            {
                this.grid.DataSource = new SheetClient().GetVoucherListByParam(sheetType, User.oper.Id, User.oper.BranchId, User.posBranchId, this.txtVoucherId.Text.Trim(), "");
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo(ex.Message);
            }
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

        private void Choose()
        {
            if (this.grid.CurrentRow == null || !(this.grid.CurrentRow.DataBoundItem is DataRowView))
            {
                return;
            }
            DataRow row = ((DataRowView)this.grid.CurrentRow.DataBoundItem).Row;
            this.VoucherId = Col(row, "Id", "SheetId", "VoucherId");
            string branchId = Col(row, "BranchId", "DBranchId", "SupplierId");
            string branchName = Col(row, "BranchName", "DBranchName", "SupplierName");
            this.DCBranch = string.IsNullOrEmpty(branchId) ? "" : "[" + branchId + "]" + branchName;
            this.TargetBranch = Col(row, "TargetBranch", "TargetBranchId", "InBranch");
            string customerId = Col(row, "CustomerId");
            this.SalesCustomer = string.IsNullOrEmpty(customerId) ? "" : "[" + customerId + "]" + Col(row, "CustomerName");
            string saleManId = Col(row, "SalesManId", "SalesMan");
            this.SalesSaleMan = string.IsNullOrEmpty(saleManId) ? "" : "[" + saleManId + "]" + Col(row, "SalesManName");
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Enter:
                    if (this.txtVoucherId.Focused)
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
