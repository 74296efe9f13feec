using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Quanerel.Core;

namespace BravoVo.VipForm
{
    /// <summary>充值时选择充值方案；确定后 SelectRechargeSchemeModel 为所选方案（方案编号、是否线上方案）。</summary>
    public class SelectRechargeScheme : Form
    {
        public class RechargeSchemeModel
        {
            public string RechargeSchemeId { get; set; }
            public bool IsOnline { get; set; }
        }

        public RechargeSchemeModel SelectRechargeSchemeModel { get; private set; }

        private readonly DataGridView dgvScheme = new DataGridView();

        public SelectRechargeScheme(DataTable dt)
        {
            this.Text = "选择充值方案";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(620, 340);
            this.dgvScheme.Location = new Point(15, 15);
            this.dgvScheme.Size = new Size(590, 260);
            this.dgvScheme.ReadOnly = true;
            this.dgvScheme.AllowUserToAddRows = false;
            this.dgvScheme.RowHeadersVisible = false;
            this.dgvScheme.MultiSelect = false;
            this.dgvScheme.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvScheme.Columns.Add("Id", "方案编号");
            this.dgvScheme.Columns.Add("Name", "方案名称");
            this.dgvScheme.Columns.Add("RechargeAmt", "充值金额");
            this.dgvScheme.Columns.Add("PresentTypeName", "赠送方式");
            this.dgvScheme.Columns.Add("PresentAmt", "赠送");
            this.dgvScheme.Columns.Add("IsOnline", "线上");
            if (dt != null)
            {
                foreach (DataRow r in dt.Rows)
                {
                    this.dgvScheme.Rows.Add(Cell(r, "Id"), Cell(r, "Name"), Cell(r, "RechargeAmt"), Cell(r, "PresentTypeName"), Cell(r, "PresentAmt"), Cell(r, "IsOnline"));
                }
            }
            this.dgvScheme.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) this.btnOk_Click(s, e); };
            Button btnOk = new Button();
            btnOk.Text = "确定";
            btnOk.Location = new Point(420, 295);
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "取消";
            btnCancel.Location = new Point(520, 295);
            btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.dgvScheme, btnOk, btnCancel });
        }

        private static string Cell(DataRow r, string column)
        {
            return r.Table.Columns.Contains(column) ? BaseUtil.VarToStr(r[column]) : "";
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.dgvScheme.CurrentRow == null)
            {
                MessageHelper.ShowInfo("请选择充值方案！");
                return;
            }
            this.SelectRechargeSchemeModel = new RechargeSchemeModel
            {
                RechargeSchemeId = Convert.ToString(this.dgvScheme.CurrentRow.Cells["Id"].Value),
                IsOnline = Convert.ToString(this.dgvScheme.CurrentRow.Cells["IsOnline"].Value) == "1"
            };
            this.DialogResult = DialogResult.OK;
        }
    }
}
