/*
 * Builds a deposit list from the shopping-detail entries on a sales list and lets the cashier set
 * how much of each item to deposit. The constructor fills a DataTable with one row per item that
 * may be deposited, and the Load handler binds that table to the grid. F1 or the quantity button
 * edits the selected row's deposit quantity, capped at its sales quantity. Confirming copies every
 * row with a positive quantity into the public result dictionary, keyed by item id, and closes the
 * form with DialogResult.OK so the caller can read it.
 */
using DorraVik;
using BravoVo.UserControls.RetailPos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.FuctionForm
{
    public partial class ItemDeposit : Pageborder
    {
        /// <summary>
        /// Replaced with a new dictionary on each successful confirm; it stays empty if the form is
        /// closed any other way.
        /// </summary>
        public Dictionary<string, double> result = new Dictionary<string, double>();
        /// <summary>
        /// 寄存界面需要加载的数据，根据商品分组
        /// </summary>
        System.Data.DataTable dt;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="leftListCon">左边购物明细信息</param>
        public ItemDeposit(leftList leftListCon)
        {
            InitializeComponent();

            dt = new System.Data.DataTable();//初始化
            dt.Columns.Add(new System.Data.DataColumn { ColumnName = "ItemId" });
            dt.Columns.Add(new System.Data.DataColumn { ColumnName = "ItemName" });
            dt.Columns.Add(new System.Data.DataColumn { ColumnName = "RetailQty" });
            dt.Columns.Add(new System.Data.DataColumn { ColumnName = "Qty" });
            dt.Columns.Add(new System.Data.DataColumn { ColumnName = "ValuationFlag" });
            // A null list leaves the table with columns but no rows, so the grid opens empty.
            if (leftListCon != null)
            {
                // Only entries whose PickUpType is "0" are kept. Entries sharing ItemId, ItemName
                // and ValuationFlag collapse into one group.
                var groups = from ele in leftListCon.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where((a) => a.PickUpType == "0") //过滤自提商品的数据
                             group ele by new { ele.ItemId, ele.ItemName, ele.ValuationFlag } into g
                             select new { g.Key.ItemId, g.Key.ItemName, g.Key.ValuationFlag };

                if (groups != null)
                {
                    foreach (var ele in groups)
                    {
                        System.Data.DataRow dr = dt.NewRow();
                        //获取STOCK_FLAG判断该商品是否可以寄存
                        List<JalnoVo.Item> lists =new ItemBLL().SelectItem(User.posBranchId, ele.ItemId, "", true, "", "", false, false);
                        // Items whose first lookup result has StockFlag "0" get no row and cannot
                        // be deposited.
                        if(lists!=null && !((from item in lists select item).First().StockFlag == "0"))
                        {
                            dr["ItemId"] = ele.ItemId;
                            dr["ItemName"] = ele.ItemName;
                            dr["ValuationFlag"] = ele.ValuationFlag;
                            // Sums ItemQuantity over every entry with this ItemId, whatever its
                            // PickUpType, rounded to two places. For example, entries of 1.5 and 2
                            // give a sales quantity of 3.5.
                            dr["RetailQty"] = Quanerel.Core.BaseUtil.VarToFloat(leftListCon.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Where(a => a.ItemId == ele.ItemId).Sum(a => a.ItemQuantity), 2);
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 快捷键命令
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 0x0100;
            int WM_SYSKEYDOWN = 0x0104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Enter:
                        // Enter returns true, so the key is consumed here. Escape and F1 fall
                        // through to the base handler after their clicks.
                        this.InvokeOnClick(this.btn_ok, null);
                        return true;
                    case Keys.Escape:
                        this.InvokeOnClick(this.btn_close, null);
                        break;
                    case Keys.F1:
                        this.InvokeOnClick(this.btn_uQty, null);
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// 退出按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 修改数量按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_uQty_Click(object sender, EventArgs e)
        {
            // Nothing happens when no row is selected. MultiSelect is off, so at most one row is
            // ever selected.
            if (dgCon.SelectedRows.Count > 0)
            {
                DataGridViewRow dr = dgCon.SelectedRows[0];
                InputNumber dlg = new InputNumber("Q");
                dlg.InputValue = Quanerel.Core.BaseUtil.VarToStr(dr.Cells["Qty"].Value, "0");
                dlg.valuationFlag = dr.Cells["ValuationFlag"].Value.ToString();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    double inputvalue = Quanerel.Core.BaseUtil.VarToFloat(dlg.InputValue);
                    double qty = Quanerel.Core.BaseUtil.VarToFloat(dr.Cells["RetailQty"].Value);
                    // A rejected value leaves the row's previous deposit quantity unchanged.
                    if (inputvalue > qty)
                    {
                        MessageHelper.ShowWarning("寄存数量不能大于销售数量", "");
                        return;
                    }
                    // The "0.###" format drops trailing zeros and keeps at most three decimals, so
                    // 2 shows as "2" and 1.25 as "1.25".
                    dr.Cells["Qty"].Value = inputvalue.ToString("0.###");
                }
            }
        }
        /// <summary>
        /// 确认按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Rows with an empty quantity convert to a value that fails the > 0 test and are
            // skipped.
            var rows = from DataGridViewRow a in dgCon.Rows
                       where Quanerel.Core.BaseUtil.VarToFloat(a.Cells["Qty"].Value) > 0
                       select a;
            if (rows == null || rows.Count() == 0)
            {
                MessageHelper.ShowWarning("请输入需要寄存商品数量", "");
                return;
            }

            // The dialog result is set before the dictionary is filled; the caller reads result
            // only after Close returns.
            this.DialogResult = DialogResult.OK;
            result = new Dictionary<string, double>();
            foreach (DataGridViewRow dr in rows.ToList())
            {
                result.Add(dr.Cells["ItemId"].Value.ToString(), Quanerel.Core.BaseUtil.VarToFloat(dr.Cells["Qty"].Value, 2));
            }
            this.Close();
        }

        private void ItemDeposit_Load(object sender, EventArgs e)
        {
            // With AutoGenerateColumns off, the grid shows only its designer columns, each bound
            // by DataPropertyName.
            dgCon.AutoGenerateColumns = false;
            dgCon.DataSource = dt;
        }
    }
}
