using System;
using System.Data;
using System.Windows.Forms;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 一个条码查到多个兑奖商品时选择其一：回车或双击选中，dtSelect 只含选中的那一行
    /// </summary>
    public class FrmPrizeItemItemSelect : Pageborder
    {
        private DataGridView gridPrize;
        private DataTable dtPrize;

        /// <summary>
        /// 选中的兑奖商品（与传入的表同列）
        /// </summary>
        public DataTable dtSelect;

        public FrmPrizeItemItemSelect(DataTable dt)
        {
            dtPrize = dt;
            this.labtit.Text = "选择兑奖商品";
            this.ClientSize = new System.Drawing.Size(562, 331);
            gridPrize = new DataGridView();
            gridPrize.Dock = DockStyle.Fill;
            gridPrize.ReadOnly = true;
            gridPrize.AllowUserToAddRows = false;
            gridPrize.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridPrize.MultiSelect = false;
            gridPrize.RowHeadersVisible = false;
            gridPrize.AutoGenerateColumns = false;
            AddColumn("ItemName", "兑奖商品");
            AddColumn("ItemBarcode", "兑出商品条码");
            AddColumn("ChangeFactor", "兑换系数");
            AddColumn("AddMoneyChange", "加钱");
            gridPrize.DataSource = dt;
            gridPrize.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) SelectRow(); };
            this.panCon.Controls.Add(gridPrize);
        }

        private void AddColumn(string name, string header)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = name;
            col.HeaderText = header;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            gridPrize.Columns.Add(col);
        }

        private void SelectRow()
        {
            if (gridPrize.CurrentRow == null)
            {
                return;
            }
            dtSelect = dtPrize.Clone();
            dtSelect.ImportRow(((DataRowView)gridPrize.CurrentRow.DataBoundItem).Row);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                SelectRow();
                return true;
            }
            if (keyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
