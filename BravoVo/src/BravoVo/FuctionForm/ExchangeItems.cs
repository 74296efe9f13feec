/*
 * Builds a list of goods being taken back as part of an exchange and returns it to the caller as
 * negative-quantity Item objects. Rows reach the grid in one of two ways. F3 picks lines from an
 * earlier sale through the ReturnRetail dialog and records that sale's number in the static
 * sheetId. F4 picks goods through the QueryItem picker, which first wipes any rows taken from a
 * sale. F1, F2 and F5 change the quantity, price or presence of the selected row, and Enter runs
 * btn_ok_Click, which turns every filled row into posItemList and closes with DialogResult.OK so
 * the caller can read posItemList and sheetId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using BravoVo.RetailPos;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;
using BravoVo.App_Code;

using BravoVo.UserControls;
using DorraVik;
using JalnoVo;
using VelleVel;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.FuctionForm
{
    public partial class ExchangeItems : Pageborder
    {
        #region 全局变量

        /// <summary>
        /// Supplies the scale state (headerBalance1.showType and NumScaleWeight) that decides
        /// whether weighed goods take their quantity from the scale, and is passed on to the
        /// itemRounding dialog.
        /// </summary>
        private RetailPageBase retailPageBase;
        /// <summary>
        /// 请退单单号
        /// </summary>
        public static string sheetId;
        /// <summary>
        /// 请退单明细
        /// </summary>
        public List<Item> posItemList = new List<Item>();

        #endregion

        #region 构造函数

        public ExchangeItems(RetailPageBase retailPageBase)
        {
            InitializeComponent();
            this.retailPageBase = retailPageBase;
            // sheetId is static and so shared by every instance; clearing it here stops a sale
            // number left by an earlier exchange from being read as belonging to this one.
            sheetId = string.Empty;
        }

        #endregion

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds extended window style bits to the ones the base form already requests,
                // rather than replacing them.
                cp.ExStyle |= 0x02000000;
                // The setting is compared as the exact string "true", so any other spelling or
                // value leaves the second bit off.
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    cp.ExStyle |= 0x00080000;
                }
                return cp;
            }
        }

        #region 控件事件

        private void btn_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 按单退货按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imageButton1_Click(object sender, EventArgs e)
        {
            // isExchangeItem is set before ShowDialog so the return dialog can act in exchange
            // mode while the user picks lines from an earlier sale.
            ReturnRetail returnRetail = new ReturnRetail();
            returnRetail.isExchangeItem = true;
            if (returnRetail.ShowDialog() == DialogResult.OK)
            {
                // Loading a sale replaces the whole grid, including goods added earlier through
                // F4.
                this.dgvReturnItem.Rows.Clear();
                sheetId = ReturnRetail.sheetId;
                // Adds all the empty rows at once, so row i matches the i-th selected flow id;
                // each row is then filled from the first entry of retailEntrydt whose FlowId
                // equals that id.
                this.dgvReturnItem.Rows.Add(ReturnRetail.selectItemFlows.Count);
                for (int i = 0; i < ReturnRetail.selectItemFlows.Count; i++)
                {
                    // First() throws if no entry of retailEntrydt has the selected FlowId, so
                    // every id in selectItemFlows must exist in that table.
                    List<DataRow> drs
                        = (ReturnRetail.retailEntrydt.Rows.Cast<DataRow>()
                        .Where(a => a["FlowId"].ToString() == ReturnRetail.selectItemFlows[i]))
                        .ToList();
                    this.dgvReturnItem.Rows[i].Cells["ItemId"].Value = drs.First()["ItemId"].ToString();
                    this.dgvReturnItem.Rows[i].Cells["ItemName"].Value = drs.First()["ItemName"].ToString();
                    this.dgvReturnItem.Rows[i].Cells["Barcode"].Value = drs.First()["Barcode"].ToString();
                    // The sold quantity is negated for the return. For example, ActualQty 2 at
                    // price 5 shows quantity -2 and line total -10.
                    this.dgvReturnItem.Rows[i].Cells["ActualQty"].Value = BaseUtil.VarToFloat(drs.First()["ActualQty"].ToString()) * -1;
                    this.dgvReturnItem.Rows[i].Cells["ActualPrice"].Value = BaseUtil.VarToFloat(drs.First()["ActualPrice"].ToString());
                    this.dgvReturnItem.Rows[i].Cells["ItemSum"].Value = BaseUtil.VarToFloat(drs.First()["ActualQty"].ToString()) * -1 * BaseUtil.VarToFloat(drs.First()["ActualPrice"].ToString());
                    // MaxNum keeps the positive sold quantity, and btn_UpdateNum_Click uses it as
                    // the upper limit when the quantity is changed.
                    this.dgvReturnItem.Rows[i].Cells["MaxNum"].Value = BaseUtil.VarToFloat(drs.First()["ActualQty"].ToString());
                    this.dgvReturnItem.Rows[i].Cells["IsItemBarcodeUnit"].Value = BaseUtil.VarToFloat(drs.First()["IsItemBarcodeUnit"].ToString());
                    this.dgvReturnItem.Rows[i].Cells["promotionsheet"].Value = drs.First()["promotionsheet"].ToString();
                    this.dgvReturnItem.Rows[i].Cells["AllPromotionSheet"].Value = drs.First()["AllPromotionSheet"].ToString();
                    this.dgvReturnItem.Rows[i].Cells["UnitFactor"].Value = drs.First()["UnitFactor"].ToString();
                    this.dgvReturnItem.Rows[i].Cells["Integral"].Value = drs.First()["Integral"].ToString();
                    this.dgvReturnItem.Rows[i].Cells["VoucherSequence"].Value = drs.First()["VoucherSequence"].ToString();
                    // MultiSelect is off, so selecting each row in turn leaves only the last
                    // loaded row selected.
                    this.dgvReturnItem.Rows[i].Selected = true;
                    this.dgvReturnItem.Rows[i].Cells["AssistantId"].Value = drs.First()["AssistantId"].ToString();
                }
            }
            // Takes focus back after the dialog so the shortcut keys in ProcessCmdKey keep
            // reaching this form.
            this.Focus();
        }

        // 快捷键事件
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // These are the Win32 key-down and system-key-down message codes; other messages, such
            // as key-up, fall through without running a handler.
            int WM_KEYDOWN = 256;
            int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.F1:
                        // The handlers are called with null sender and args, so none of them may
                        // read those parameters.
                        this.btn_UpdateNum_Click(null, null);
                        break;
                    case Keys.F2:
                        this.btn_UpdatePrice_Click(null, null);
                        break;
                    case Keys.F3:
                        this.imageButton1_Click(null, null);
                        break;
                    case Keys.F4:
                        this.btn_selectItem_Click(null, null);
                        break;
                    case Keys.F5:
                        this.btn_deleteItem_Click(null, null);
                        break;
                    case Keys.Enter:
                        this.btn_ok_Click(null, null);
                        break;
                    case Keys.Escape:
                        this.btn_close_Click(null, null);
                        break;
                    default:
                        break;
                }
            }
            // The base handler always runs afterwards and its result is returned, so a key handled
            // here still goes on through normal processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btn_selectItem_Click(object sender, EventArgs e)
        {
            QueryItem queryItem = new QueryItem(null, null, null, 0, null, "");
            if (queryItem.ShowDialog() ==DialogResult.OK)
            {
                // A non-empty sheetId means the grid holds lines from a sale. Those lines are
                // discarded and the sale number is cleared, so the result is either sale-based or
                // free-picked, never a mix of the two.
                if (!string.IsNullOrEmpty(sheetId))
                {
                    this.dgvReturnItem.Rows.Clear();
                    sheetId = string.Empty;
                }
                foreach (var item in queryItem.SelectItemList)
                {
                    if (item == null)
                        continue;
                    // Goods that are not weighed default to a quantity of -1.
                    string weigthScale = "-1";
                    // The weight is read from the scale only when the scale display is on and the
                    // item has ValuationFlag "1". Otherwise the default quantity is kept.
                    if (this.retailPageBase.retailLogo1.headerBalance1.showType)
                    {
                        if (item.ValuationFlag == "1")
                        {
                            itemRounding itemRounding = new itemRounding(item, this.retailPageBase,item.RetailPrice.ToString("f2"));
                            // Cancelling the weighing dialog leaves the whole loop, so this item
                            // and every later picked item are not added.
                            if (itemRounding.ShowDialog() != DialogResult.OK)
                                return;
                            itemRounding.Dispose();
                            // The scale weight is negated for the return. For example, a weight of
                            // 0.532 gives "-0.532", and at a price of 10.00 the line total is
                            // "-5.32".
                            weigthScale = (this.retailPageBase.retailLogo1.headerBalance1.NumScaleWeight * -1).ToString("f3");
                        }
                    }
                    this.dgvReturnItem.Rows.Add(1);
                    // The indexes 0 to 5 follow the designer's column order: ItemId, ItemName,
                    // Barcode, ActualQty, ActualPrice and ItemSum. MaxNum is not set for picked
                    // goods.
                    this.dgvReturnItem.Rows[this.dgvReturnItem.Rows.Count - 1].Cells[0].Value = item.Id;
                    this.dgvReturnItem.Rows[this.dgvReturnItem.Rows.Count - 1].Cells[1].Value = item.ItemName;
                    this.dgvReturnItem.Rows[this.dgvReturnItem.Rows.Count - 1].Cells[2].Value = item.BarCode;
                    this.dgvReturnItem.Rows[this.dgvReturnItem.Rows.Count - 1].Cells[3].Value = weigthScale;
                    this.dgvReturnItem.Rows[this.dgvReturnItem.Rows.Count - 1].Cells[4].Value = item.RetailPrice.ToString("f2");
                    this.dgvReturnItem.Rows[this.dgvReturnItem.Rows.Count - 1].Cells[5].Value = (BaseUtil.VarToFloat(weigthScale) * item.RetailPrice).ToString("f2");
                    this.dgvReturnItem.Rows[this.dgvReturnItem.Rows.Count - 1].Cells["IsItemBarcodeUnit"].Value = item.IsItemBarcodeUnit;
                    this.dgvReturnItem.Rows[this.dgvReturnItem.Rows.Count - 1].Cells["UnitFactor"].Value = item.UnitFactor;
                    this.dgvReturnItem.Rows[this.dgvReturnItem.Rows.Count - 1].Selected = true;
                    // An empty AssistantId gives btn_ok_Click a non-null value to call ToString
                    // on.
                    this.dgvReturnItem.Rows[this.dgvReturnItem.Rows.Count - 1].Cells["AssistantId"].Value = "";
                }
            }
            // Focus back from the picker (Windows does it when a dialog closes; Mono without a window manager does not, and then no key reaches this form)
            this.Focus();
        }

        private void btn_UpdateNum_Click(object sender, EventArgs e)
        {
            // A selected row with an empty first cell is treated the same as having no selection.
            if (this.dgvReturnItem.SelectedRows.Count < 1 || dgvReturnItem.SelectedRows[0].Cells[0].Value == null)
            {
                MessageHelper.ShowInfo("请选择需要修改的商品。", null);
                return;
            }
            string itemId = this.dgvReturnItem.SelectedRows[0].Cells["ItemId"].Value.ToString();
            string actualQty = this.dgvReturnItem.SelectedRows[0].Cells["ActualQty"].Value.ToString();
            string actualPrice = this.dgvReturnItem.SelectedRows[0].Cells["ActualPrice"].Value.ToString();

            ItemBLL itemBLL = new ItemBLL();
            // The item is looked up again to get its ValuationFlag, and First() requires the
            // lookup to return at least one item.
            Item findItem = itemBLL.SelectItem(User.posBranchId,itemId).First();

            string inputNum = "";
            // Weighed goods on a scale take the scale reading. All other goods use the numeric
            // pad, prefilled with the absolute value of the current quantity.
            if (this.retailPageBase.retailLogo1.headerBalance1.showType)
            {
                if (findItem.ValuationFlag == "1")
                {
                    itemRounding itemRounding = new itemRounding(findItem, this.retailPageBase, actualPrice);
                    if (itemRounding.ShowDialog() != DialogResult.OK)
                        return;
                    itemRounding.Dispose();
                    inputNum = this.retailPageBase.retailLogo1.headerBalance1.NumScaleWeight.ToString("f3");
                }
                else
                {
                    InputNumber inputNumber = new InputNumber("Q");
                    inputNumber.InputValue = Math.Abs(BaseUtil.VarToFloat(actualQty)).ToString();
                    inputNumber.valuationFlag = findItem.ValuationFlag;
                    if (inputNumber.ShowDialog() != DialogResult.OK)
                    {
                        this.Focus();
                        return;
                    }
                    inputNum = inputNumber.InputValue;
                }
            }
            else
            {
                InputNumber inputNumber = new InputNumber("Q");
                inputNumber.InputValue = Math.Abs(BaseUtil.VarToFloat(actualQty)).ToString();
                inputNumber.valuationFlag = findItem.ValuationFlag;
                if (inputNumber.ShowDialog() != DialogResult.OK)
                {
                    this.Focus();
                    return;
                }
                inputNum = inputNumber.InputValue;
            }
            // A zero or negative entry changes nothing.
            if (BaseUtil.VarToFloat(inputNum) > 0)
            {
                // Keeps the sign of the current quantity and applies the entered amount. For
                // example, a current quantity of -2 and an entry of 3 give 3 * -2 / 2 = -3.
                var newQty = (BaseUtil.VarToFloat(inputNum) * BaseUtil.VarToFloat(actualQty)) / Math.Abs(BaseUtil.VarToFloat(actualQty));

                // Only rows loaded from a sale carry a positive MaxNum. For example, with MaxNum
                // 2, a new quantity of -3 has an absolute value of 3, which is over the limit, so
                // a message is shown and the row keeps its old values.
                var maxNum = BaseUtil.VarToFloat(this.dgvReturnItem.SelectedRows[0].Cells["MaxNum"].Value);
                if (maxNum > 0)
                {
                    if (Math.Abs(maxNum) < Math.Abs(newQty))
                    {
                        MessageHelper.ShowInfo("此商品最大退货数量为：" + maxNum + "。", null);
                        return;
                    }
                }
                // The line total is recomputed from the current price so the two cells stay
                // consistent.
                this.dgvReturnItem.SelectedRows[0].Cells["ActualQty"].Value = newQty.ToString();
                this.dgvReturnItem.SelectedRows[0].Cells["ItemSum"].Value = newQty * BaseUtil.VarToFloat(this.dgvReturnItem.SelectedRows[0].Cells["ActualPrice"].Value);
            }
            this.Focus();
        }

        private void btn_UpdatePrice_Click(object sender, EventArgs e)
        {
            if (this.dgvReturnItem.SelectedRows.Count < 1 || dgvReturnItem.SelectedRows[0].Cells[0].Value == null)
            {
                MessageHelper.ShowInfo("请选择需要修改的商品。", null);
                return;
            }
            string itemId = this.dgvReturnItem.SelectedRows[0].Cells["ItemId"].Value.ToString();
            string actualPrice = this.dgvReturnItem.SelectedRows[0].Cells["ActualPrice"].Value.ToString();
            string actualQty = this.dgvReturnItem.SelectedRows[0].Cells["ActualQty"].Value.ToString();
            string itemSum = this.dgvReturnItem.SelectedRows[0].Cells["ItemSum"].Value.ToString();

            ItemBLL itemBLL = new ItemBLL();
            itemBLL.SelectItem(User.posBranchId,itemId).First();
            // The price dialog is given the current unit price and the absolute line total, so the
            // user can edit either one.
            ChangePrice openCost = new ChangePrice(BaseUtil.VarToFloat(actualPrice), Math.Abs(BaseUtil.VarToFloat(actualPrice) * BaseUtil.VarToFloat(actualQty)));
            if (openCost.ShowDialog() == DialogResult.OK)
            {
                // A changed unit price takes precedence, and the line total is then the new price
                // times the signed quantity. For example, price 6 and quantity -2 give "-12.00". A
                // changed total is applied only when the price was left as it was.
                if (openCost.PriceValue > 0 && openCost.PriceValue != BaseUtil.VarToFloat(actualPrice))
                {
                    this.dgvReturnItem.SelectedRows[0].Cells["ActualPrice"].Value = openCost.PriceValue.ToString("f2");
                    this.dgvReturnItem.SelectedRows[0].Cells["ItemSum"].Value = (openCost.PriceValue * BaseUtil.VarToFloat(actualQty)).ToString("f2");
                }
                else if (openCost.SumPriceValue > 0 && openCost.SumPriceValue != Math.Abs(BaseUtil.VarToFloat(itemSum)))
                {
                    // An edited total is always stored as negative, and the unit price is then
                    // derived from it. For example, a total of 9 with quantity -2 gives total
                    // "-9.00" and price "4.50".
                    this.dgvReturnItem.SelectedRows[0].Cells["ItemSum"].Value = (-1 * Math.Abs(openCost.SumPriceValue)).ToString("f2");
                    this.dgvReturnItem.SelectedRows[0].Cells["ActualPrice"].Value = ((-1 * Math.Abs(openCost.SumPriceValue)) / BaseUtil.VarToFloat(actualQty)).ToString("f2");
                }
            }
            this.Focus();
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Clearing the list first means that pressing Enter again after a failed attempt does
            // not duplicate items.
            posItemList.Clear();
            foreach (DataGridViewRow item in this.dgvReturnItem.Rows)
            {
                // Rows with an empty first cell are skipped, and every other row becomes one Item.
                if (item.Cells[0].Value != null)
                {
                    Item posItem = new Item();
                    posItem.Id = item.Cells[0].Value.ToString().Trim();
                    posItem.ItemName = item.Cells[1].Value.ToString().Trim();
                    posItem.BarCode = item.Cells[2].Value.ToString().Trim();
                    // The quantity is forced negative whatever sign the cell holds, so the caller
                    // always receives return quantities.
                    posItem.ItemQty = -Math.Abs(BaseUtil.VarToFloat(item.Cells[3].Value.ToString()));
                    posItem.RetailPrice = BaseUtil.VarToFloat(item.Cells[4].Value.ToString());
                    posItem.ItemSellprice = posItem.RetailPrice;
                    // Both storage forms count as true: "1" from the float written on the sale
                    // path, and "true" from a boolean value stored on the F4 path.
                    posItem.IsItemBarcodeUnit = item.Cells["IsItemBarcodeUnit"].Value.ToString().Trim().ToLower() == "true" || item.Cells["IsItemBarcodeUnit"].Value.ToString().Trim().ToLower() == "1" ? true : false;
                    if (item.Cells["UnitFactor"] == null)
                    {
                        posItem.UnitFactor = 1;
                    }
                    else
                    {
                        posItem.UnitFactor = BaseUtil.VarToFloat(item.Cells["UnitFactor"].Value);
                    }
                    if (item.Cells["promotionsheet"].Value != null)
                    {
                        posItem.promotionsheet = item.Cells["promotionsheet"].Value.ToString();
                    }
                    if (item.Cells["AllPromotionSheet"].Value != null)
                    {
                        posItem.AllPromotionSheet = item.Cells["AllPromotionSheet"].Value.ToString();
                    }
                    if (item.Cells["Integral"].Value != null)
                    {
                        // Promotion points are also forced negative so that they are taken back
                        // along with the goods.
                        posItem.PromotionIntegral = -Math.Abs(BaseUtil.VarToFloat(item.Cells["Integral"].Value.ToString()));
                    }
                    if (item.Cells["VoucherSequence"].Value != null)
                    {
                        posItem.VoucherSequence = BaseUtil.VarToStr(item.Cells["VoucherSequence"].Value.ToString());
                    }
                    posItem.AssistantId = item.Cells["AssistantId"].Value.ToString();
                    posItemList.Add(posItem);
                }
            }
            // Only when no filled row exists does the form stay open with a prompt; otherwise OK
            // is set before Close so the caller can read posItemList.
            if (posItemList.Count < 1)
            {
                MessageHelper.ShowInfo("请选择需要退货商品。", null);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ExchangeItems_Load(object sender, EventArgs e)
        {
            // sheetId is cleared again at load time because it is static and may have been set by
            // another instance after this one was constructed.
            sheetId = string.Empty;
        }

        private void btn_deleteItem_Click(object sender, EventArgs e)
        {
            //删除当前商品
            if (this.dgvReturnItem.SelectedRows.Count > 0)
            {
                try
                {
                    DataGridViewRow row = this.dgvReturnItem.SelectedRows[0];
                    // Nothing happens when the selected row has an empty first cell, or when the
                    // grid holds a single row whose first cell is blank.
                    if (row.Cells[0].Value == null || (row.Cells[0].Value.ToString() == "" && this.dgvReturnItem.Rows.Count == 1))
                        return;
                    int index = row.Index;
                    this.dgvReturnItem.Rows.RemoveAt(row.Index);
                    // Selection moves to the row above the one removed, or to the new first row
                    // when the top row was removed. For example, removing row 3 selects row 2.
                    if (this.dgvReturnItem.Rows.Count > 0)
                    {
                        if (index > 0)
                        {
                            this.dgvReturnItem.Rows[index - 1].Selected = true;
                        }
                        else
                        {
                            this.dgvReturnItem.Rows[0].Selected = true;
                        }
                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        #endregion
    }
}
