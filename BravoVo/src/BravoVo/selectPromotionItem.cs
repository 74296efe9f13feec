/*
 * Shows a list of items that can be bought with member points, lets the cashier tick rows and
 * lower their quantities, and on confirm rebuilds the sale list with the chosen quantities at the
 * promotion price. The constructor stores the sale list (ItemList), the candidate list (listTemp)
 * and the page base. Load binds the candidates through CopyToDataTable, which keeps each row's
 * starting quantity in a hidden column as its upper limit. Clicks, F8, F9 and N change the check
 * boxes and quantities in the grid. Enter or the OK button validates the ticked rows and then
 * calls Ok, which fills the static ItemListTemp and itemListPromotionIntegral, checks the points
 * needed against RetailPageBase.vipMain.Integral, and closes with DialogResult.OK only when the
 * member has enough points.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.UserControls.RetailPos;
using BravoVo.RetailPos;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;

namespace BravoVo
{
    /// <summary>
    /// 促销积分换购商品选择弹出窗口
    /// </summary>
    public partial class selectPromotionItem : Form
    {
        /// <summary>
        /// 选择的Item对象
        /// </summary>
        public Item item;
        /// <summary>
        /// 记录选择的促销积分换购商品列表
        /// </summary>
        public List<Item> itemListPromotionIntegral = new List<Item>();
        /// <summary>
        /// 记录左列表商品列表
        /// </summary>
        public List<ItemSellDetailEntry> ItemList = new List<ItemSellDetailEntry>();
        /// <summary>
        /// 记录可选择的促销积分换购商品列表
        /// </summary>
        public List<ItemSellDetailEntry> listTemp = new List<ItemSellDetailEntry>();
        /// <summary>
        /// The constructor replaces this default instance with the caller's page base. Ok reads
        /// vipMain.Integral from it for the points check.
        /// </summary>
        RetailPageBase RetailPageBase = new RetailPageBase();
        /// <summary>
        /// 换购处理后的商品列表
        /// </summary>
        public static List<ItemSellDetailEntry> ItemListTemp = new List<ItemSellDetailEntry>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public selectPromotionItem(List<ItemSellDetailEntry> leftList, RetailPageBase retailPageBase, List<ItemSellDetailEntry> listTemp1)
        {
            // The grid must exist before Load binds it. Both lists are stored by reference. Ok
            // only reads ItemList and writes its results into fresh entries in ItemListTemp.
            InitializeComponent();
            this.ItemList = leftList;
            this.listTemp = listTemp1;
            this.RetailPageBase = retailPageBase;
        }
        /// <summary>
        /// Form loaded事件
        /// </summary>
        private void getAssistant_Load(object sender, EventArgs e)
        {
            // With auto-generation off, only the designer columns appear, each bound by
            // DataPropertyName. The other table columns stay in the data but are not shown.
            this.dataGridView1.AutoGenerateColumns = false;
            // A DataTable is bound instead of the list so that quantity cells can be edited and
            // the extra ItemQuantityHide column exists.
            this.dataGridView1.DataSource = CopyToDataTable<ItemSellDetailEntry>(listTemp);
            // The designer made the whole grid read-only. This unlocks it, and the next lines set
            // each visible column so that only the check box and quantity columns accept edits.
            this.dataGridView1.ReadOnly = false;
            this.dataGridView1.Columns["IsOK"].ReadOnly = false;
            this.dataGridView1.Columns["ItemId"].ReadOnly = true;
            this.dataGridView1.Columns["ItemBarcode"].ReadOnly = true;
            this.dataGridView1.Columns["ItemName"].ReadOnly = true;
            this.dataGridView1.Columns["ItemSellprice"].ReadOnly = true;
            this.dataGridView1.Columns["PromotionIntegral"].ReadOnly = true;
            this.dataGridView1.Columns["ItemQuantity"].ReadOnly = false;

            this.dataGridView1.Columns["ItemQuantity"].DefaultCellStyle.BackColor = System.Drawing.Color.White;

        }
        /// <summary>
        /// List转DataTable
        /// </summary>
        public static DataTable CopyToDataTable<T>(IEnumerable<T> array)
        {
            DataTable table = new DataTable();
            // This extra column is not a property of T. It holds the row's starting quantity,
            // which serves as the quantity cap.
            table.Columns.Add("ItemQuantityHide");
            foreach (System.ComponentModel.PropertyDescriptor item in System.ComponentModel.TypeDescriptor.GetProperties(typeof(T)))
            {
                table.Columns.Add(item.Name);
            }

            // Each element becomes one row. An empty sequence gives a table with columns and no
            // rows, which leaves the grid empty.
            foreach (var item in array)
            {
                var row = table.NewRow();
                foreach (System.ComponentModel.PropertyDescriptor info in System.ComponentModel.TypeDescriptor.GetProperties(typeof(T)))
                {


                    row[info.Name] = info.GetValue(item);
                    // The quantity is written twice. For example, a quantity of 3 puts 3 in both
                    // columns; the user may later lower ItemQuantity to 2, but ItemQuantityHide
                    // stays 3 as the limit.
                    if (info.Name == "ItemQuantity")
                    {
                        row["ItemQuantityHide"] = info.GetValue(item);
                    }
                }
                table.Rows.Add(row);
            }
            return table;
        }
        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Only ticked rows are validated. The first bad row shows a message and returns, so Ok
            // never runs while any ticked quantity is invalid.
            foreach (DataGridViewRow getAliveRow in dataGridView1.Rows)
            {
                string ItemName = "";
                try
                {
                    // Column 0 is the IsOK check box. Its Value is null until the row is first
                    // toggled, and null counts as unticked.
                    DataGridViewCheckBoxCell getAliveRowSelect = (DataGridViewCheckBoxCell)getAliveRow.Cells[0];
                    if (getAliveRowSelect.Value != null && (bool)getAliveRowSelect.Value)
                    {
                        getAliveRow.Cells[2].Selected = true;
                        ItemName = getAliveRow.Cells["ItemName"].Value.ToString().Trim();
                        // Both the cap and the entered quantity are rounded to two decimals before
                        // comparing. With a cap of 3, an entry of 3.004 rounds to 3 and passes,
                        // while 3.006 rounds to 3.01 and is rejected.
                        double db = Math.Round(Convert.ToDouble(getAliveRow.Cells["ItemQuantityHide"].Value), 2);
                        var currItemQuantity = Math.Round(Convert.ToDouble(getAliveRow.Cells["ItemQuantity"].Value), 2);
                        // Zero and negative quantities are rejected here, even though UpdateNum
                        // lets them into the cell.
                        if (currItemQuantity <= 0)
                        {
                            MessageHelper.ShowInfo("商品【" + ItemName + "】数量只能为大于0的数字");
                            return;
                        }
                        if (Convert.ToDouble(currItemQuantity) > Convert.ToDouble(db))
                        {
                            MessageHelper.ShowInfo("商品【" + ItemName + "】数量不能大于" + db.ToString() + "。");
                            return;
                        }
                    }

                }
                catch
                {
                    // Any conversion failure, such as non-numeric text, ends up here with the same
                    // message. ItemName is still empty if the failure happened before it was read.
                    MessageHelper.ShowInfo("商品【" + ItemName + "】数量只能为大于0的数字");
                    return;
                }

            }
            // Ok also runs when no row is ticked; it then reports that nothing was selected.
            Ok();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void Ok()
        {

            leftList lef = new leftList();
            // ItemListTemp is rebuilt on every attempt, including attempts that fail later, as a
            // field-by-field copy of ItemList. The matching loop below relies on ItemListTemp[i]
            // lining up with ItemList[i] for the copied entries. The field is static, so its
            // contents outlive this form.
            ItemListTemp = new List<ItemSellDetailEntry>();
            for (int i = 0; i < ItemList.Count; i++)
            {
                ItemSellDetailEntry it = new ItemSellDetailEntry();
                it.ItemQuantity = ItemList[i].ItemQuantity;
                it.ItemSellprice = ItemList[i].ItemSellprice;
                it.ItemId = ItemList[i].ItemId;
                it.ItemBarcode = ItemList[i].ItemBarcode;
                it.ItemName = ItemList[i].ItemName;
                it.UnitFactor = ItemList[i].UnitFactor;
                it.ItemGuid = ItemList[i].ItemGuid;
                it.RetailPrice = ItemList[i].RetailPrice;
                it.ValuationFlag = ItemList[i].ValuationFlag;
                it.FreshFlag = ItemList[i].FreshFlag;
                it.SeqNum = ItemList[i].SeqNum;
                it.IsFresh = ItemList[i].IsFresh;
                it.ItemPriceSum = ItemList[i].ItemPriceSum;
                it.ItemClsId = ItemList[i].ItemClsId;
                it.ItemBrandId = ItemList[i].ItemBrandId;
                it.ItemAssisentId = ItemList[i].ItemAssisentId;
                it.PresentFlag = ItemList[i].PresentFlag;
                it.PickUpType = ItemList[i].PickUpType;
                it.ItemPriceStatus = ItemList[i].ItemPriceStatus;
                it.IsHighLight = ItemList[i].IsHighLight;
                it.PosPrintFlag = ItemList[i].PosPrintFlag;
                it.SerialNumberFlag = ItemList[i].SerialNumberFlag;
                it.IsItemBarodeUnit = ItemList[i].IsItemBarodeUnit;
                it.ItemPriceStatus = ItemList[i].ItemPriceStatus;
                it.PromotionIntegral = ItemList[i].PromotionIntegral;

                ItemListTemp.Add(it);
            }
            //选择的商品
            itemListPromotionIntegral = new List<Item>();
            // This second pass reads FormattedValue, which gives false for a never-toggled box
            // instead of null.
            foreach (DataGridViewRow dgr in dataGridView1.Rows)
            {
                Item mainItem = new Item();
                //获取CheckBox是否选中
                bool ischecked = (bool)((DataGridViewCheckBoxCell)dgr.Cells[0]).FormattedValue;
                if (ischecked)
                {
                    // The cell values are text from the string table columns, so numbers are
                    // parsed back here.
                    string Id = dgr.Cells["ItemId"].Value.ToString().Trim();
                    string BarCode = dgr.Cells["ItemBarcode"].Value.ToString().Trim();
                    string ItemName = dgr.Cells["ItemName"].Value.ToString().Trim();
                    double ItemQty = Convert.ToDouble(dgr.Cells["ItemQuantity"].Value.ToString().Trim());
                    double ItemSellprice = Convert.ToDouble(dgr.Cells["ItemSellprice"].Value.ToString().Trim());
                    double PromotionIntegral = Convert.ToDouble(dgr.Cells["PromotionIntegral"].Value.ToString().Trim());
                    mainItem.Id = Id;
                    mainItem.BarCode = BarCode;
                    mainItem.ItemName = ItemName;
                    mainItem.ItemQty = ItemQty;
                    mainItem.ItemSellprice = ItemSellprice;
                    mainItem.PromotionIntegral = PromotionIntegral;
                    // The hidden promotion columns are carried through unchanged onto the chosen
                    // item and later onto the converted sale lines.
                    mainItem.promotionsheet = dgr.Cells["PromotionHidden"].Value.ToString().Trim();
                    mainItem.AllPromotionSheet = dgr.Cells["AllPromotionSheet"].Value.ToString().Trim();
                    mainItem.PromotionIntegral = PromotionIntegral;

                    itemListPromotionIntegral.Add(mainItem);


                    // This is the quantity still to be placed. It is taken from the matching sale
                    // lines in list order until none is left.
                    double allItemQty = mainItem.ItemQty;
                    // The count is captured before the loop, so lines appended during this pass
                    // for split remainders are not scanned in the same pass.
                    int cou = ItemListTemp.Count;
                    for (int i = 0; i < cou; i++)
                    {

                        // A line matches only if its id and barcode are equal and its status is N.
                        // Lines already set to V by an earlier ticked row are skipped, so two
                        // selections cannot claim the same line.
                        if (ItemListTemp[i].ItemId == mainItem.Id && ItemListTemp[i].ItemBarcode == mainItem.BarCode && ItemListTemp[i].ItemPriceStatus != ItemElePriceStatus.V && ItemListTemp[i].ItemPriceStatus == ItemElePriceStatus.N)
                        {
                            //强行退出循环
                            if (allItemQty == 0)
                            {
                                // All of the selected quantity has been placed, so the remaining
                                // lines keep their normal price.
                                break;
                            }
                            //选择的数量大于该行数量
                            if (allItemQty >= ItemList[i].ItemQuantity)
                            {
                                ItemListTemp[i].ItemSellprice = mainItem.ItemSellprice;
                                ItemListTemp[i].PromotionIntegral = mainItem.PromotionIntegral;
                                ItemListTemp[i].ItemQuantity = ItemList[i].ItemQuantity;
                                ItemListTemp[i].ItemPriceStatus = ItemElePriceStatus.V;
                                ItemListTemp[i].PromotionHidden = mainItem.promotionsheet;
                                ItemListTemp[i].AllPromotionSheet = mainItem.AllPromotionSheet;
                                ItemListTemp[i].PromotionFlag = "1";
                                allItemQty = allItemQty - ItemList[i].ItemQuantity;
                            }
                            else
                            {
                                //增加ItemInfo计算
                                ItemSellDetailEntry selitem = new ItemSellDetailEntry();
                                //商品数量
                                double ItemQuantity = ItemList[i].ItemQuantity - allItemQty;
                                double selItemSellprice = ItemList[i].ItemSellprice;

                                selitem.ItemQuantity = ItemQuantity;
                                selitem.ItemSellprice = selItemSellprice;
                                selitem.ItemId = ItemList[i].ItemId;
                                selitem.ItemBarcode = ItemList[i].ItemBarcode;
                                selitem.ItemName = ItemList[i].ItemName;
                                selitem.UnitFactor = ItemList[i].UnitFactor;
                                // The split line gets a new GUID and the next sequence number, so
                                // it is distinct from the line it came from.
                                selitem.ItemGuid = Guid.NewGuid().ToString();
                                selitem.RetailPrice = ItemList[i].RetailPrice;
                                selitem.ValuationFlag = ItemList[i].ValuationFlag;
                                selitem.FreshFlag = ItemList[i].FreshFlag;
                                selitem.SeqNum = cou + 1;
                                selitem.IsFresh = ItemList[i].IsFresh;
                                selitem.ItemPriceSum = ItemQuantity * ItemSellprice;
                                selitem.ItemClsId = ItemList[i].ItemClsId;
                                selitem.ItemBrandId = ItemList[i].ItemBrandId;
                                selitem.ItemAssisentId = ItemList[i].ItemAssisentId;
                                selitem.PresentFlag = ItemList[i].PresentFlag;
                                selitem.PickUpType = ItemList[i].PickUpType;
                                selitem.ItemPriceStatus = ItemList[i].ItemPriceStatus;
                                selitem.IsHighLight = ItemList[i].IsHighLight;
                                selitem.ItemInfo = string.Empty;
                                // ItemInfo holds the price as a whole-number percentage of the
                                // retail price. Sell 8.5 against retail 10 gives "85". Sell 0.04
                                // against 10 gives 0.4, which rounds to "0" and is raised to "1"
                                // because the price is not zero. A result that rounds to "100",
                                // such as 9.996 against 10, leaves ItemInfo empty.
                                if (selitem.RetailPrice > selitem.ItemSellprice)
                                {
                                    string sc = (selitem.ItemSellprice / selitem.RetailPrice * 100).ToString("0");
                                    if (sc == "0" && selitem.ItemSellprice != 0)
                                    {
                                        sc = "1";
                                    }
                                    if (sc != "100")
                                    {
                                        selitem.ItemInfo = sc;
                                    }
                                }
                                selitem.PosPrintFlag = ItemList[i].PosPrintFlag;
                                selitem.SerialNumberFlag = ItemList[i].SerialNumberFlag;
                                selitem.IsItemBarodeUnit = ItemList[i].IsItemBarodeUnit;
                                selitem.ItemPriceStatus = ItemList[i].ItemPriceStatus;
                                ItemListTemp.Add(selitem);

                                // The original line keeps only the selected quantity at the
                                // promotion price. Setting allItemQty to 0 makes the next matching
                                // line break out.
                                ItemListTemp[i].ItemSellprice = mainItem.ItemSellprice;
                                ItemListTemp[i].PromotionIntegral = mainItem.PromotionIntegral;
                                ItemListTemp[i].ItemQuantity = allItemQty;
                                allItemQty = 0;
                                ItemListTemp[i].ItemPriceStatus = ItemElePriceStatus.V;
                                ItemListTemp[i].PromotionHidden = mainItem.promotionsheet;
                                ItemListTemp[i].AllPromotionSheet = mainItem.AllPromotionSheet;
                                ItemListTemp[i].PromotionFlag = "1";



                            }
                        }
                    }

                }
            }
            // This check runs after the lists are rebuilt. With nothing ticked, ItemListTemp is
            // already replaced but the dialog stays open.
            if (itemListPromotionIntegral.Count == 0)
            {
                MessageHelper.ShowInfo("请选择商品。");
                return;
            }
            // The points needed are the sum of PromotionIntegral times quantity over every V line
            // in ItemListTemp, including lines that were already V in ItemList. Lines of 100
            // points × 2 and 50 × 1 need 250.
            double PromotionIntegralSum = ItemListTemp.Where(w => w.ItemPriceStatus == ItemElePriceStatus.V).Sum(s => s.PromotionIntegral * s.ItemQuantity);
            if (PromotionIntegralSum > RetailPageBase.vipMain.Integral)
            {
                MessageHelper.ShowInfo("所需兑换积分:" + PromotionIntegralSum.ToString() + ",会员总积分:" + RetailPageBase.vipMain.Integral.ToString() + ",请重新选择。");
                return;
            }
            // An OK result tells the caller that ItemListTemp and itemListPromotionIntegral hold
            // the accepted selection.
            this.DialogResult = DialogResult.OK;
            this.Close();
            return;


        }

        /// <summary>
        /// 退出按钮点击事件
        /// </summary>
        private void btn_close_Click(object sender, EventArgs e)
        {
            // Cancel leaves whatever ItemListTemp held before, or the copy built by a failed OK
            // attempt.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 快捷键处理
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Shortcuts fire only on key-down and system key-down messages. keyData must match
            // exactly, so Shift+N or Ctrl+Enter do nothing here. The base call still runs, so keys
            // also reach the focused control.
            int WM_KEYDOWN = 0x100;
            int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Enter: btn_ok_Click(null, null); break;
                    case Keys.Escape: btn_close_Click(null, null); break;
                    case Keys.F8: aloneSelect(); break;
                    case Keys.F9: selectAllButton_Click(null, null); break;
                    case Keys.N: UpdateNum(); break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// 选中行向上滚动
        /// </summary>
        private void DataViewRowUp()
        {
            // On the first row, rowIndex - 1 is -1. Rows then throws, the message is written to
            // the console, and the selection stays where it was.
            try
            {
                if (this.dataGridView1.SelectedRows.Count > 0)
                {
                    // 取得当前选择行的索引
                    int rowIndex = this.dataGridView1.SelectedRows[0].Index;
                    this.dataGridView1.Rows[(rowIndex - 1)].Selected = true; // 选中当前选择行的上一行
                }
                else
                {
                    this.dataGridView1.Rows[(0)].Selected = true; // 选中首行
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        ///选中行向下滚动
        /// </summary>
        private void DataViewRowDown()
        {
            try
            {
                // On the last row, rowIndex + 1 is out of range. The exception is swallowed and
                // the selection stays.
                if (this.dataGridView1.SelectedRows.Count > 0)
                {
                    // 取得当前选择行的索引
                    int rowIndex = this.dataGridView1.SelectedRows[0].Index;
                    this.dataGridView1.Rows[(rowIndex + 1)].Selected = true; // 选中当前选择行的下一行
                }
                else
                {
                    this.dataGridView1.Rows[(0)].Selected = true; // 选中首行
                }
            }
            catch (Exception)
            {
                // 出现异常则忽略之（当前选择行已经是最后一行时会出现异常）
            }
        }
        /// <summary>
        /// 修改修改数量
        /// </summary>
        private void UpdateNum()
        {
            InputQuantity si = new InputQuantity("Q");

            // Cancelling the quantity dialog leaves the grid unchanged.
            if (si.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // MultiSelect is off, so at most one row is selected, and only that row is edited.
            DataGridViewSelectedRowCollection rowmax = dataGridView1.SelectedRows;
            if (rowmax.Count > 0)
            {
                string ItemQuantity = rowmax[0].Cells["ItemQuantityHide"].Value.ToString();
                string ItemName = rowmax[0].Cells["ItemName"].Value.ToString();
                string down = si.InputValue;
                try
                {

                    // The entry is compared with the hidden starting quantity, not the current
                    // value, so a lowered quantity can be raised back up to its original amount.
                    // Zero or negative values pass here and are caught by btn_ok_Click.
                    if (Convert.ToDouble(down) <= Convert.ToDouble(ItemQuantity))
                    {
                        // The text is stored as entered because the bound column is a string
                        // column. Non-numeric text never gets here, because the Convert above
                        // throws into the catch.
                        this.dataGridView1.Rows[rowmax[0].Cells[0].RowIndex].Cells["ItemQuantity"].Value = down;
                    }
                    else
                    {
                        MessageHelper.ShowInfo("商品【" + ItemName + "】数量不能大于" + ItemQuantity + "。");
                    }
                }

                catch
                {
                    MessageHelper.ShowInfo("只能输入不大于" + ItemQuantity + "的数字。");
                }



            }

        }
        /// <summary>
        /// 选择某行商品，快捷键F8
        /// </summary>
        private void aloneSelect()
        {
            // With an empty grid, the message is shown and nothing is toggled.
            if (dataGridView1.Rows.Count <= 0)
            {
                MessageHelper.ShowInfo("没有可以选择的商品。");
                return;
            }

            DataGridViewSelectedRowCollection rowmax = dataGridView1.SelectedRows;
            if (rowmax.Count > 0)
            {
                // This toggles the selected row's box. A null value counts as unticked, so the
                // first press ticks it.
                DataGridViewCheckBoxCell ddd = (DataGridViewCheckBoxCell)rowmax[0].Cells[0];
                if (ddd.Value != null && (bool)ddd.Value)
                {
                    ddd.Value = false;
                }
                else
                {
                    ddd.Value = true;
                }

            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void selectAllButton_Click(object sender, EventArgs e)
        {
            // EndEdit commits any pending check box edit so that EditedFormattedValue matches what
            // is on screen. If any row is unticked, every row is ticked; if all are ticked, all
            // are cleared. With 3 rows and 1 unticked, all become ticked.
            this.dataGridView1.EndEdit();
            List<DataGridViewRow> result = dataGridView1.Rows.Cast<DataGridViewRow>().Where(a => ((bool)a.Cells[0].EditedFormattedValue == false)).ToList();
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                ((DataGridViewCheckBoxCell)dataGridView1.Rows[i].Cells[0]).Value = result.Count() > 0 ? true : false;

            }
        }

        /// <summary>
        /// A click in column 0 of a data row toggles its box the same way F8 does. Header clicks
        /// give RowIndex -1 and are ignored.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex != -1 && this.dataGridView1.Rows.Count > 0)
            {
                if (dataGridView1.Rows[e.RowIndex].Cells[0].Value != null && (bool)dataGridView1.Rows[e.RowIndex].Cells[0].Value)
                {
                    dataGridView1.Rows[e.RowIndex].Cells[0].Value = false;
                }
                else
                {
                    dataGridView1.Rows[e.RowIndex].Cells[0].Value = true;
                }
            }

        }
    }
}
