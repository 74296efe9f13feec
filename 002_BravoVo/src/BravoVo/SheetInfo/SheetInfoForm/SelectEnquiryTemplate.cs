using CybeLix;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 选择要货模板：从服务器取模板列表（SheetClient.GetEnquiryTemplate，可按编号或名称筛选，机构为
    /// 传入的补货机构，未选时为本店），双击或回车选中，_Id 为模板编号。
    /// </summary>
    public class SelectEnquiryTemplate : Form
    {
        public string _Id = "";

        private readonly string branchId;
        private readonly System.Windows.Forms.TextBox txtSearch = new System.Windows.Forms.TextBox();
        private readonly DataGridView grid = new DataGridView();

        public SelectEnquiryTemplate(string branchId)
        {
            this.branchId = string.IsNullOrEmpty(branchId) ? User.posBranchId : branchId;
            this.Text = "选择要货模板";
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
            this.Query();
        }

        private void Query()
        {
            try
            {
                string key = this.txtSearch.Text.Trim();
                this.grid.DataSource = new SheetClient().GetEnquiryTemplate(key, key, this.branchId);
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
            this._Id = Convert.ToString(row.Table.Columns.Contains("TemplateId") ? row["TemplateId"] : row["Id"]).Trim();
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
