using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CybeLix;
using DorraVik;
using MiraRen;

namespace BravoVo.MainMenu
{
    /// <summary>
    /// 按编码或名称查找基础资料（类别、品牌、供应商、单位、会员类别）：isServer 为 true 时查总部，否则查本地库。
    /// 选中后 SelectValue 为 "[编码]名称"；未选时为空。
    /// </summary>
    public class FrmSearchCode : Form
    {
        private readonly TableType codeType;
        private readonly bool isServer;
        private readonly System.Windows.Forms.TextBox txtFilter = new System.Windows.Forms.TextBox();
        private readonly DataGridView dgvCode = new DataGridView();

        public string SelectValue { get; private set; }

        public FrmSearchCode(TableType codeType, string code, bool isServer, bool multiSelect)
        {
            this.codeType = codeType;
            this.isServer = isServer;
            this.SelectValue = string.Empty;
            this.Text = "查找";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(480, 400);
            this.txtFilter.Location = new Point(15, 14);
            this.txtFilter.Size = new Size(350, 26);
            this.txtFilter.Text = code;
            this.txtFilter.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; this.Search(); } };
            Button btnSearch = new Button { Text = "查询", Location = new Point(380, 12) };
            btnSearch.Click += (s, e) => this.Search();
            this.dgvCode.Location = new Point(15, 50);
            this.dgvCode.Size = new Size(450, 290);
            this.dgvCode.ReadOnly = true;
            this.dgvCode.AllowUserToAddRows = false;
            this.dgvCode.RowHeadersVisible = false;
            this.dgvCode.MultiSelect = multiSelect;
            this.dgvCode.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvCode.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) this.btnOk_Click(s, e); };
            Button btnOk = new Button { Text = "确定", Location = new Point(290, 355) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(385, 355), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.txtFilter, btnSearch, this.dgvCode, btnOk, btnCancel });
            this.Shown += (s, e) => this.Search();
        }

        private void Search()
        {
            DataTable dt = null;
            string filter = this.txtFilter.Text.Trim();
            if (this.isServer)
            {
                DataSet ds = new SysClient().GetBaseInfoByIdOrName(this.codeType.ToString(), filter, "1");
                if (ds != null && ds.Tables.Count > 0) dt = ds.Tables[0];
            }
            else
            {
                dt = new CommonBll().GetBaseInfoByIdOrName(this.codeType, filter, "1");
            }
            this.dgvCode.DataSource = dt;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.dgvCode.CurrentRow == null)
            {
                return;
            }
            DataRowView row = this.dgvCode.CurrentRow.DataBoundItem as DataRowView;
            string idCol, nameCol;
            switch (this.codeType)
            {
                case TableType.Category: idCol = "ClsId"; nameCol = "ClsName"; break;
                case TableType.Brand: idCol = "BrandId"; nameCol = "BrandName"; break;
                case TableType.Supplier: idCol = "SupplierId"; nameCol = "SupplierName"; break;
                case TableType.Unit: idCol = "UnitId"; nameCol = "UnitName"; break;
                case TableType.VipCategory: idCol = "VipClsId"; nameCol = "VipClsName"; break;
                default: idCol = row.Row.Table.Columns[0].ColumnName; nameCol = row.Row.Table.Columns[row.Row.Table.Columns.Count > 1 ? 1 : 0].ColumnName; break;
            }
            this.SelectValue = "[" + row[idCol].ToString().Trim() + "]" + row[nameCol].ToString();
            this.DialogResult = DialogResult.OK;
        }
    }
}
