/*
 * A user control for choosing an item's colour and size from a table that has one row per
 * colour-and-size variant. On Load, ShowStockQty runs first, then BindData fills the colour and
 * size grids with distinct values and selects the first row of each, and then SelectColorControl
 * highlights the colour grid. A change of selection in either grid looks up the matching variant
 * row and stores its ColSize in colSize, which SelectItemColSize reads. Clicks and the Left and
 * Right keys move the green highlight between the two grid panels.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace BravoVo.FuctionForm.Deposit
{
    public partial class ItemComplexColSize : UserControl
    {
        /// <summary>
        /// Set only by dgvColSize_SelectionChanged.
        /// </summary>
        string colSize;
        /// <summary>
        /// Columns read from it are CsColorId, CsSizeId, ColorName, SizeName, ColSize, StockQty,
        /// ItemId and Name; the parameterless constructor leaves it null, and BindData then only
        /// clears the grids.
        /// </summary>
        DataTable _dt;
        public DataRow SelectItemColSize
        {
            // Returns the row whose ColSize matches the last variant found on a selection change;
            // null when no selection has found a variant.
            get { return _dt.Select(string.Format(@"ColSize='{0}'", colSize)).FirstOrDefault(); }
        }
        public ItemComplexColSize()
        {
            InitializeComponent();
        }

        public ItemComplexColSize(DataTable dt)
        {
            InitializeComponent();
            _dt = dt;
        }

        /// <summary>
        /// Only the first row is checked: when its StockQty is an empty string, the stock label is
        /// hidden and the colour-size label moves up into its place so no gap is left.
        /// </summary>
        public void ShowStockQty()
        {
            if (_dt != null && _dt.Rows.Count > 0 && _dt.Rows[0]["StockQty"].ToString() == string.Empty)
            {
                lbStockQty.Visible = false;
                lbColSize.Location = lbStockQty.Location;
            }
        }
        /// <summary>
        /// Both grids share this handler and tell each other apart by control Name; a click only
        /// moves the highlight.
        /// </summary>
        private void DataGridViewClick(object sender, EventArgs e)
        {
            DataGridView dg = sender as DataGridView;
            if (dg != null)
                switch (dg.Name)
                {
                    case "dgvColor":
                        peLeft.BackColor = Color.Green;
                        peRight.BackColor = Color.Transparent;
                        break;
                    case "dgvSize":
                        peLeft.BackColor = Color.Transparent;
                        peRight.BackColor = Color.Green;
                        break;
                }
        }
        /// <summary>
        /// Both grids raise this event; it does nothing until each grid has a selected row with a
        /// name, so the row clearing and adding in BindData leave the labels alone.
        /// </summary>
        private void dgvColSize_SelectionChanged(object sender, EventArgs e)
        {
            if (dgvColor.SelectedRows.Count > 0 && dgvColor.SelectedRows[0].Cells["ColorName"].Value != null
                && dgvSize.SelectedRows.Count > 0 && dgvSize.SelectedRows[0].Cells["SizeName"].Value != null)
            {
                DataGridViewRow drColor = dgvColor.SelectedRows[0], drSize = dgvSize.SelectedRows[0];
                string colorSize = drColor.Cells["ColorName"].Value.ToString() + drSize.Cells["SizeName"].Value.ToString();
                // Item name first, then colour and size in brackets: colour "Red" with size "XL"
                // gives "...:Shirt(RedXL)", using the name that BindData stores in lbItemId.Tag.
                lbColorSizeName.Text = string.Format("商品名称+(颜色尺码):{1}({0})", colorSize, lbItemId.Tag.ToString());
                // The colour id and size id pair picks the variant row; when the table has no
                // row for that pair, no variant is selected and the labels show no value.
                var rows = _dt.Select(string.Format(@"CsColorId='{0}' and CsSizeId='{1}'", drColor.Cells["ColorId"].Value.ToString(), drSize.Cells["SizeId"].Value.ToString()));
                colSize = rows.Length > 0 ? rows[0]["ColSize"].ToString() : null;
                lbColSize.Text = "当前选中色码编码:" + colSize;
                lbStockQty.Text = "库存数量:" + (rows.Length > 0 ? rows[0]["StockQty"]?.ToString() : null);
            }
        }
        /// <summary>
        /// Left and Right are handled here, ahead of the focused grid, to switch panels; the base
        /// call still passes the key on.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                KeyEventArgs input_key = new KeyEventArgs(keyData);
                switch (keyData)
                {
                    case Keys.Left://"颜色列"
                        SelectColorControl();
                        break;

                    case Keys.Right://"尺码列"
                        SelectSizeControl();
                        break;

                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        private void ItemComplexColSize_Load(object sender, EventArgs e)
        {
            ShowStockQty();
            BindData();
            SelectColorControl();
        }

        /// <summary>
        /// Each distinct id becomes one grid row, in order of first appearance, named from its
        /// first matching row: rows (C1,S1),(C1,S2),(C2,S1) give colours C1,C2 and sizes S1,S2.
        /// </summary>
        public void BindData()
        {
            dgvColor.Rows.Clear();
            dgvSize.Rows.Clear();
            if (_dt != null && _dt.Rows.Count > 0)
            {
                var colors = from dr in _dt.Rows.Cast<DataRow>()
                             group dr by dr["CsColorId"].ToString();
                foreach (var item in colors)
                {
                    int rowIndex = dgvColor.Rows.Add();
                    dgvColor.Rows[rowIndex].Cells["ColorId"].Value = item.Key;
                    dgvColor.Rows[rowIndex].Cells["ColorName"].Value = _dt.Select(string.Format(@"CsColorId='{0}'", item.Key)).First()["ColorName"];
                }
                var sizes = from dr in _dt.Rows.Cast<DataRow>()
                            group dr by dr["CsSizeId"].ToString();
                foreach (var item in sizes)
                {
                    int rowIndex = dgvSize.Rows.Add();
                    dgvSize.Rows[rowIndex].Cells["SizeId"].Value = item.Key;
                    dgvSize.Rows[rowIndex].Cells["SizeName"].Value = _dt.Select(string.Format(@"CsSizeId='{0}'", item.Key)).First()["SizeName"];
                }
                lbItemId.Text = "商品编号:" + _dt.Rows[0]["ItemId"]?.ToString();
                lbItemId.Tag = _dt.Rows[0]["Name"].ToString();
            }
            // Selecting the colour row may raise the event before any size is selected, so the
            // handler is called once more after both rows are selected to fill the labels.
            if (dgvColor.Rows.Count > 0) dgvColor.Rows[0].Selected = true;
            if (dgvSize.Rows.Count > 0) dgvSize.Rows[0].Selected = true;
            dgvColSize_SelectionChanged(null, null);
        }
        /// <summary>
        /// Resetting CurrentCell to the first row also moves the selection back to the first colour
        /// each time; focus only changes when there are rows.
        /// </summary>
        private void SelectColorControl()
        {
            peLeft.BackColor = Color.Green;
            peRight.BackColor = Color.Transparent;
            if (dgvColor.Rows.Count > 0)
            {
                dgvColor.Focus();
                dgvColor.CurrentCell = dgvColor.Rows[0].Cells[0];
            }
        }
        private void SelectSizeControl()
        {
            peRight.BackColor = Color.Green;
            peLeft.BackColor = Color.Transparent;
            if (dgvSize.Rows.Count > 0)
            {
                dgvSize.Focus();
                dgvSize.CurrentCell = dgvSize.Rows[0].Cells[0];
            }
        }
    }
}
