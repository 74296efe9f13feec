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
    /// 选择盘点批次：从服务器取本店近 30 天的盘点批次（SheetClient.GetBatchListByParam），双击或回车选中，
    /// _batchId 为批次号。
    /// </summary>
    public class SelectBatch : Form
    {
        public string _batchId = "";

        private readonly DataGridView grid = new DataGridView();

        public SelectBatch()
        {
            this.Text = "选择盘点批次";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.Size = new Size(560, 480);
            this.grid.Dock = DockStyle.Fill;
            this.grid.ReadOnly = true;
            this.grid.AllowUserToAddRows = false;
            this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grid.MultiSelect = false;
            this.grid.CellDoubleClick += (s, e) => this.Choose();
            this.Controls.Add(this.grid);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法查询盘点批次");
                return;
            }
            try
            {
                this.grid.DataSource = new SheetClient().GetBatchListByParam(User.oper.Id, DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"), DateTime.Today.ToString("yyyy-MM-dd"), User.posBranchId, "PD");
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
            this._batchId = Convert.ToString(row.Table.Columns.Contains("BatchId") ? row["BatchId"] : row["Id"]).Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Enter:
                    this.Choose();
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
