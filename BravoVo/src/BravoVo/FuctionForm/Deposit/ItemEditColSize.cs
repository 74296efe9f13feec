using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.FuctionForm.Deposit
{
    /// <summary>
    /// 色码尺寸选择（编辑模式，单据修改时用）：列出商品的全部色码尺寸，勾选要的行；
    /// SelectRowChecked 返回勾选的行。
    /// </summary>
    public class ItemEditColSize : UserControl
    {
        DataTable _dt;
        DataGridView dgvColSize = new DataGridView();

        public ItemEditColSize(DataTable dt)
        {
            _dt = dt;
            dgvColSize.Dock = DockStyle.Fill;
            dgvColSize.AllowUserToAddRows = false;
            dgvColSize.AllowUserToDeleteRows = false;
            dgvColSize.RowHeadersVisible = false;
            dgvColSize.BackgroundColor = Color.White;
            dgvColSize.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvColSize.Font = new Font("微软雅黑", 10.5F);
            dgvColSize.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Check", HeaderText = "选择", FillWeight = 40 });
            dgvColSize.Columns.Add("ColorName", "颜色");
            dgvColSize.Columns.Add("SizeName", "尺码");
            dgvColSize.Columns.Add("ColSize", "色码编码");
            dgvColSize.Columns.Add("StockQty", "库存数量");
            foreach (DataRow dr in _dt.Rows)
                dgvColSize.Rows.Add(false, dr["ColorName"], dr["SizeName"], dr["ColSize"], dr["StockQty"]);
            for (int i = 1; i < dgvColSize.Columns.Count; i++)
                dgvColSize.Columns[i].ReadOnly = true;
            // Space ticks or clears the current row, so the list works without a mouse.
            dgvColSize.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Space && dgvColSize.CurrentRow != null)
                {
                    DataGridViewCell cell = dgvColSize.CurrentRow.Cells["Check"];
                    cell.Value = !(cell.Value is bool && (bool)cell.Value);
                    e.Handled = true;
                }
            };
            Controls.Add(dgvColSize);
        }

        /// <summary>
        /// 勾选的色码尺寸行（表中的行，按列表顺序）
        /// </summary>
        public List<DataRow> SelectRowChecked()
        {
            dgvColSize.EndEdit();
            List<DataRow> rows = new List<DataRow>();
            for (int i = 0; i < dgvColSize.Rows.Count; i++)
            {
                object check = dgvColSize.Rows[i].Cells["Check"].Value;
                if (check is bool && (bool)check)
                    rows.Add(_dt.Rows[i]);
            }
            return rows;
        }
    }
}
