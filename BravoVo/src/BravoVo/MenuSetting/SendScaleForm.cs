/*
 * Builds a list of fresh-produce items whose barcode is five characters long, lets the user edit
 * scale codes, and exports the list to a text file for an external scale tool. The grid's
 * DataTable is the shared state: search replaces it, append adds one row, delete removes one,
 * clear unbinds it, and export reads it. Search and append number the rows 1..n and rewrite each
 * ItemScaleCode as that number padded to five digits. Scale-code edits are checked for duplicates
 * through fields that the begin-edit and end-edit handlers share. Function keys F1 to F4, Enter
 * and Escape trigger the buttons through ProcessCmdKey.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZXing;
using DorraVik;
using System.Diagnostics;
using BravoVo.App_Code;
using JalnoVo;
using Quanerel.Core;
using PelroTor;
namespace BravoVo.MenuSetting
{
    public partial class SendScaleForm : Form
    {
        /// <summary>
        /// Business object that serves item queries by branch, class and barcode, and converts an
        /// exported table into models.
        /// </summary>
        SendScaleBLL sendScaleBll = new SendScaleBLL();
        SysSettingBLL sysSettingBLL = new SysSettingBLL();
        /// <summary>
        /// Receives the model list built on each export; it is replaced whole each time.
        /// </summary>
        List<ItemSendScaleModel> itemModelList = new List<ItemSendScaleModel>();
        public SendScaleForm()
        {
            // Must run before BindItemCls, because cb_ItemClsList is only created inside
            // InitializeComponent.
            InitializeComponent();
            BindItemCls();
        }

        /// <summary>
        /// 绑定商品类别
        /// </summary>
        public void BindItemCls()
        {
            DataTable dt = new DataTable();
            dt = new ItemClsBLL().GetItemClsFromFreshGood();
            List<KeyValuePair<string, string>> pair = new List<KeyValuePair<string, string>>();
            // The empty-key entry comes first, so it is selected by default, and search then
            // passes "" as the class id to mean no class filter.
            pair.Add(new KeyValuePair<string, string>("", "所有类别"));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each class is shown as "[Id]Name" with Id as the value; for example Id "01" and
                // Name "Fruit" display as "[01]Fruit".
                pair.Add(new KeyValuePair<string, string>(dt.Rows[i]["Id"].ToString(), "[" + dt.Rows[i]["Id"].ToString() + "]" + dt.Rows[i]["Name"].ToString()));
            }

            // ValueMember and DisplayMember are set before DataSource, so the binding uses the
            // Key/Value properties of the pairs from the start.
            this.cb_ItemClsList.ValueMember = "Key";
            this.cb_ItemClsList.DisplayMember = "Value";
            this.cb_ItemClsList.DataSource = pair;
        }
        /// <summary>
        /// 开始编辑cell
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dvItem_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            string cellValue = dvItem.Columns[e.ColumnIndex].Name;
            // The row index and pre-edit text are saved so CellEndEdit can exclude this row from
            // the duplicate check and restore the old text on rejection.
            oldcellRowIndex = e.RowIndex;
            oldCellValue = dvItem.CurrentCell.EditedFormattedValue.ToString();
        }

        /// <summary>
        /// Snapshot of every row's scale code, rebuilt by CellEndEdit just before
        /// checkEditItemScaleCode reads it.
        /// </summary>
        List<string> _oldScaleCodeList = new List<string>();
        //check输入scalecode的有效性
        public bool checkEditItemScaleCode()
        {
            int num = 0;
            int.TryParse(newCellValue, out num);
            // A clash needs all three conditions: same code, changed value and a different row.
            // For example, with codes ["00001","00002"], changing row 0 from "00001" to "00002"
            // matches at i=1, so the method returns false and sets existFlag to "1".
            for (int i = 0; i < _oldScaleCodeList.Count; i++)
            {
                if (_oldScaleCodeList[i].ToString() == newCellValue && newCellValue != oldCellValue && i != oldcellRowIndex)
                {
                    existFlag = "1";
                    return false;
                }
                else
                {
                    // A non-matching entry resets the flag, so when the method returns true the
                    // flag is "0", except for an empty list, which leaves it unchanged.
                    existFlag = "0";
                    continue;
                }
            }
            return true;
        }
        string oldCellValue = "";//edit之前的值
        int oldcellRowIndex = -1;
        /// <summary>
        /// "1" when the last check found the entered scale code on another row; CellEndEdit reads
        /// it to choose the message.
        /// </summary>
        string existFlag = "0";//商品电子秤内码相同 flag
        /// <summary>
        /// 单元格发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        string newCellValue = "";//修改之后的值
        private void dvItem_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string name = dvItem.Columns[e.ColumnIndex].Name;
            // Only the scale-code column is validated; edits to other columns, such as an editable
            // promotion price, are kept as entered.
            if (name == "itemScaleCode")
            {
                newCellValue = dvItem.CurrentCell.EditedFormattedValue.ToString();
                _oldScaleCodeList = GetScaleCodeListFormdvItem();
                if (!checkEditItemScaleCode())
                {
                    // Writes the saved pre-edit text back into the cell, so a duplicate code never
                    // stays in the table.
                    dvItem.CurrentCell.Value = oldCellValue;

                    if (existFlag == "1")
                    {
                        System.Windows.Forms.MessageBox.Show("输入无效，商品称内码已经存在");
                    }
                }
            }
        }

        //获取世界秤内码列表
        public List<string> GetScaleCodeListFormdvItem()
        {
            DataTable dt = (DataTable)dvItem.DataSource;
            // AcceptChanges commits pending row states, per the note, before the rows are counted.
            dt.AcceptChanges(); //必须，当点击直接执行dt.Rows.Count后会出现元素无法删除
            List<string> idList = new List<string>();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The list index equals the DataTable row position, and checkEditItemScaleCode
                    // compares that position with the grid row index of the edit.
                    string ItemScaleCode = dt.Rows[i]["itemscalecode"].ToString();
                    idList.Add(ItemScaleCode);
                }

            }
            return idList;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dvItem.SelectedRows.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("请选择需要删除的行。");
                return;
            }
            if (System.Windows.Forms.MessageBox.Show("确认删除选中吗？", "确认", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                DataTable dt = (DataTable)dvItem.DataSource;
                List<string> delitemids = new List<string>(); //用来记录选中行的itemid
                // MultiSelect is false on the grid, so this collects at most one item id.
                for (int i = 0; i < dvItem.SelectedRows.Count; i++)
                {
                    string ItemId = dvItem.SelectedRows[i].Cells["itemid"].FormattedValue.ToString();
                    delitemids.Add(ItemId);
                }
                foreach (string itemid in delitemids)
                {
                    // Rows are matched by item id rather than by grid position, and only the first
                    // match is removed, so a repeated id loses one row per delete. The remaining
                    // rows keep their RowId and ItemScaleCode until the next search or append
                    // renumbers them.
                    List<DataRow> Row = dt.AsEnumerable().Where(a => a["itemid"].ToString() == itemid).ToList(); //查询选中的哪一行
                    if (Row != null && Row.Count() > 0)
                    {

                        dt.Rows.Remove(Row[0]);
                    }
                }
                dvItem.DataSource = dt; ;
            }
        } 
        /// <summary>
        /// 检索生鲜商品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearchFreshGood_Click(object sender, EventArgs e)
        {
            string itemClsId = (this.cb_ItemClsList.SelectedValue == null) ? "" : this.cb_ItemClsList.SelectedValue.ToString();
            // The AllowUpdateFreshPrice system setting decides on every search whether the
            // promotion price column may be edited; any value but "1" locks it.
            if (BravoVo.App_Code.BufferList.GetSysSettingById("AllowUpdateFreshPrice").Value.Trim() == "1")
            {
                this.dvItem.Columns["promotionPrice"].ReadOnly = false;
            }
            else
            {
                this.dvItem.Columns["promotionPrice"].ReadOnly = true;
            }
            DataTable dt = sendScaleBll.GetItemPlu(User.posBranchId, itemClsId, "");
            // A DataTable filter expression keeps only rows whose barcode is exactly five
            // characters, the same rule AppendItem applies to typed barcodes.
            DataRow[] rows = dt.Select("len(barcode)=5");
            // Clone copies the schema but no rows, and ItemArray copies each kept row's values in
            // column order.
            DataTable dt2 = dt.Clone();
            foreach (DataRow row in rows)
            {
                dt2.Rows.Add(row.ItemArray);
            }
            dt2.Columns.Add("RowId"); //RowId 是商品秤内码的值
            for (int i = 0; i < dt2.Rows.Count; i++)
            {
                // Numbering follows the filtered order: the third row gets RowId 3 and
                // ItemScaleCode "00003", replacing whatever code the query returned.
                dt2.Rows[i]["RowId"] = i + 1;
                dt2.Rows[i]["ItemScaleCode"] = dt2.Rows[i]["RowId"].ToString().PadLeft(5, '0');
            }
            this.dvItem.AutoGenerateColumns = false;
            this.dvItem.DataSource = dt2;
        }

        /// <summary>
        /// 导出按钮点击事件，执行操作等同于原来的执行导出
        /// </summary>
        /// <param name="dt"></param>
        private void ExecuteScaleCodeTool(DataTable dt)
        {
            string path = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string fileName = Path.Combine(path, "balance.txt");
            // Any existing balance.txt in the application base folder is removed, so the file
            // holds only this export.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);//删除
            }
            FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);//创建写入文件 
            StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("gb2312"));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // Values are cut to fixed widths: 60 characters for scale code and item id, 13 for
                // barcode, 40 for name, 10 for sub-name and class name. An empty ShelfLife becomes
                // "0".
                string itemScaleCode = dr["ItemScaleCode"].ToString().Length > 60 ? dr["ItemScaleCode"].ToString().Substring(0, 60) : dr["ItemScaleCode"].ToString();
                string itemId = dr["itemid"].ToString().Length > 60 ? dr["itemid"].ToString().Substring(0, 60) : dr["itemid"].ToString();//关联ID
                string barcode = dr["barcode"].ToString().Length > 13 ? dr["barcode"].ToString().Substring(0, 13) : dr["barcode"].ToString();
                string name = dr["name"].ToString().Length > 40 ? dr["name"].ToString().Substring(0, 40) : dr["name"].ToString();
                string subName = dr["SubName"].ToString().Length > 10 ? dr["SubName"].ToString().Substring(0, 10) : dr["SubName"].ToString();
                string ShelfLife = dr["ShelfLife"].ToString().Length > 0 ? dr["ShelfLife"].ToString() : "0";
                string UnitName = dr["UnitName"].ToString().Length > 0 ? dr["UnitName"].ToString() : ""; //单位

                string retailPrice = dr["retailprice"].ToString();
                string promotionPrice = dr["PromotionPrice"].ToString();
                string vipPrice = dr["vipprice"].ToString();//会员价
                string price = retailPrice;

                // The sales price field is the retail price unless the
                // Fresh_SendScales_SpecialPrice setting is "1", in which case the promotion price
                // is used; retail and VIP prices are still written as separate fields.
                if (BravoVo.App_Code.BufferList.GetSysSettingById("Fresh_SendScales_SpecialPrice").Value == "1")//用特价
                {
                    price = promotionPrice;
                }
                StringBuilder sb = new StringBuilder();
                // Each line is tab-separated, with a tab after every field including the last. The
                // first field is the zero-based row index, so the first row starts with "0" even
                // though its RowId is 1.
                sb.Append(i.ToString() + "\t"); 
                sb.Append(" " + "\t"); 
                sb.Append(itemScaleCode + "\t"); 
                sb.Append(itemId + "\t"); 
                sb.Append(name + "\t"); 
                sb.Append(barcode + "\t"); 
                sb.Append(subName + "\t"); 
                sb.Append(retailPrice + "\t"); 
                sb.Append(vipPrice + "\t"); 
                sb.Append("0" + "\t");
                sb.Append(price + "\t"); 
                string isReturnGoods = "0" + "\t"; 
                // When ValuationFlag is "1" this field becomes "1" and the type field below
                // becomes "4"; otherwise they are "0" and "9".
                if (Quanerel.Core.BaseUtil.VarToStr(dr["ValuationFlag"]) == "1") 
                {
                    isReturnGoods = "1" + "\t";
                }
                sb.Append(isReturnGoods);
                sb.Append(" " + "\t"); 
                string type = "9" + "\t";
                if (Quanerel.Core.BaseUtil.VarToStr(dr["ValuationFlag"]) == "1")
                {
                    type = "4" + "\t";
                }
                sb.Append(type);
                sb.Append("0" + "\t"); 
                sb.Append(" " + "\t");
                sb.Append("0" + "\t"); 
                sb.Append("0" + "\t"); 
                sb.Append(" " + "\t"); 
                sb.Append(" " + "\t"); 
                sb.Append(dr["ItemClsId"]?.ToString() + "\t"); 
                string itemclsname = dr["itemclsName"].ToString().Length > 10 ? dr["itemclsName"].ToString().Substring(0, 10) : dr["itemclsName"].ToString();
                sb.Append(itemclsname + "\t"); 
                sb.Append(" " + "\t");
                sb.Append(" " + "\t");
                sb.Append(" " + "\t");
                sb.Append(dr["ValuationFlag"]?.ToString() + "\t"); //0称重商品 1非称重商品
                sb.Append(ShelfLife + "\t"); //保质期
                sb.Append(UnitName + "\t"); //计量单位
                // Round-tripping through gb2312 swaps any character that gb2312 cannot represent
                // for the encoding's fallback character before the writer encodes the line again.
                byte[] str_arr = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                byte[] bytes = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.GetEncoding("gb2312"), str_arr);
                sw.WriteLine(System.Text.Encoding.GetEncoding("gb2312").GetString(bytes));


            }

            // The writer and stream are closed before the tool starts, so the file is fully
            // flushed when km_balance.exe opens it.
            sw.Close();
            fs.Close();
            string exeStringName = Path.Combine(path, "km_balance.exe");
            if (File.Exists(exeStringName))
            {
                // The tool is started with the argument "BLD:POS" and is not waited on, so the
                // form stays usable while it runs.
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(exeStringName, "BLD:POS");
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("缺少通用传秤工具km_balance.exe文件");
            }
        }
        /// <summary>
        /// 追加左边查询条件的单商品
        /// </summary>
        private void AppendItem()
        {
            if (BaseUtil.VarToStr(txtBarcode.Text).Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("国际条码不能为空，请输入国际条码。");
                txtBarcode.Focus();
                return;
            }
            // The length checks use the untrimmed text, while the lookup below trims it, so
            // surrounding spaces make a five-character barcode fail the length rule.
            if (BaseUtil.VarToStr(txtBarcode.Text).Length != 5)
            {
                System.Windows.Forms.MessageBox.Show("只能输入国际条码为5位的商品。");
                txtBarcode.Focus();
                return;
            }
            if (PosBaseUnit.IsSpecialChar(txtBarcode.Text))
            {
                MessageHelper.ShowInfo("输入值不能包含特殊字符！", null);
                return;
            }
            DataTable dt = (DataTable)dvItem.DataSource;
            DataTable dtItemPlu = null;
            dtItemPlu = sendScaleBll.GetItemPlu(User.posBranchId, "", BaseUtil.VarToStr(txtBarcode.Text).Trim());
            if (dtItemPlu == null)
            {
                System.Windows.Forms.MessageBox.Show("查找的商品不存在或不是生鲜商品");
                return;
            }
            if (dtItemPlu.Rows.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("查找的商品不存在或不是生鲜商品");
                return;
            }
            // An item with ItemStatus "2" is refused before the grid is touched.
            if (dtItemPlu.Rows[0]["ItemStatus"].ToString().Trim() == "2")
            {
                System.Windows.Forms.MessageBox.Show("查找的商品已经淘汰，不允许追加");
                return;
            }
            List<string> itemIdList = GetItemIdListFormdvItem(dt);
            string itemId = dtItemPlu.Rows[0]["itemId"].ToString();
            // A null list means no table is bound, either at first use or after Clear, so the
            // query result becomes the grid's table directly. An empty bound table returns an
            // empty list and takes the append branch.
            if (itemIdList == null)
            {
                this.dvItem.AutoGenerateColumns = false;

                if (dtItemPlu.Columns.Cast<DataColumn>().Where(a => a.ColumnName == "RowId").Count() == 0)
                {
                    //RowId 是商品秤内码的值
                    dtItemPlu.Columns.Add("RowId");
                }

                for (int i = 0; i < dtItemPlu.Rows.Count; i++)
                {
                    dtItemPlu.Rows[i]["RowId"] = i + 1;
                    dtItemPlu.Rows[i]["ItemScaleCode"] = dtItemPlu.Rows[i]["RowId"].ToString().PadLeft(5, '0');
                }
                this.dvItem.DataSource = dtItemPlu;
                txtBarcode.Text = "";
            }
            else
            {
                // An item already in the grid is skipped with no message, but the grid is still
                // rebound and the textbox cleared.
                if (!itemIdList.Contains(itemId))
                {
                    DataRow dr = dt.NewRow();
                    dr["ValuationFlag"] = dtItemPlu.Rows[0]["ValuationFlag"].ToString();
                    dr["ItemScaleCode"] = dtItemPlu.Rows[0]["itemScaleCode"].ToString();
                    dr["itemid"] = dtItemPlu.Rows[0]["itemid"].ToString();
                    dr["barcode"] = dtItemPlu.Rows[0]["barcode"].ToString();
                    dr["name"] = dtItemPlu.Rows[0]["name"].ToString();
                    dr["retailPrice"] = dtItemPlu.Rows[0]["retailPrice"].ToString();
                    dr["vipPrice"] = dtItemPlu.Rows[0]["vipPrice"].ToString();
                    dr["promotionPrice"] = dtItemPlu.Rows[0]["promotionPrice"].ToString();
                    dr["itemclsid"] = dtItemPlu.Rows[0]["itemclsid"].ToString();
                    dr["itemclsname"] = dtItemPlu.Rows[0]["itemclsname"].ToString();
                    dr["ShelfLife"] = dtItemPlu.Rows[0]["ShelfLife"].ToString();
                    dr["SubName"] = dtItemPlu.Rows[0]["SubName"].ToString();
                    dr["UnitName"] = dtItemPlu.Rows[0]["UnitName"].ToString();
                    dt.Rows.Add(dr);
                    dt.AcceptChanges();
                    if (dt.Columns.Cast<DataColumn>().Where(a => a.ColumnName == "RowId").Count() == 0)
                    {
                        dt.Columns.Add("RowId");
                    }
                    // Every row is renumbered after the append. For example, with three rows
                    // present the new row gets RowId 4 and "00004", and any scale codes edited by
                    // hand earlier are overwritten.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dt.Rows[i]["RowId"] = i + 1;
                        dt.Rows[i]["ItemScaleCode"] = dt.Rows[i]["RowId"].ToString().PadLeft(5, '0');
                    }
                }
                this.dvItem.AutoGenerateColumns = false;
                dt.AcceptChanges();
                this.dvItem.DataSource = dt;
                txtBarcode.Text = "";
            }
        }
        public List<string> GetItemIdListFormdvItem(DataTable dt)
        {
            DataTable dtItem = dt;
            // Returning null, not an empty list, is how AppendItem tells that no table is bound
            // from a table with zero rows.
            if (dtItem == null)
                return null;
            dtItem.AcceptChanges(); //必须，当点击直接执行dt.Rows.Count后会出现元素无法删除
            List<string> idList = new List<string>();
            if (dtItem != null && dtItem.Rows.Count > 0)
            {
                for (int i = 0; i < dtItem.Rows.Count; i++)
                {
                    string itemId = dtItem.Rows[i]["itemId"].ToString();
                    idList.Add(itemId);
                }

            }
            return idList;
        }
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)dvItem.DataSource;
            if (dt == null || dt.Rows.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("没有数据,不能导出");
                return;
            }
            //存储itemModelList
            ExecuteScaleCodeTool(dt);

            itemModelList = sendScaleBll.GetItemSendScaleListFromDatatable(dt);
        }
        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearGv_Click_1(object sender, EventArgs e)
        {
            // Unbinding, rather than emptying the table, makes the next append start a fresh table
            // from its query result.
            this.dvItem.DataSource = null;
            this.dvItem.Refresh();
        }
        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAppendItem_Click_1(object sender, EventArgs e)
        {
            AppendItem();
        }

        private void SendScaleForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        } 

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // These are the Win32 message ids for key down and system key down; other messages
            // pass straight to the base class.
            const int WM_KEYDOWN = 0x0100;
            const int WM_SYSKEYDOWN = 0x0104;
             
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        this.Close();
                        break;
                    case Keys.Enter:
                        // The handlers ignore sender and args, so passing null is enough. Enter
                        // appends from the barcode box wherever focus is, including while a grid
                        // cell is being edited.
                        btnAppendItem_Click_1(null, null);
                        break;
                    case Keys.F1:
                        btnSearchFreshGood_Click(null, null);
                        break;
                    case Keys.F2:
                        btnDelete_Click(null, null);
                        break;
                    case Keys.F3:
                        btnClearGv_Click_1(null, null);
                        break;
                    case Keys.F4:
                        btnExport_Click(null, null);
                        break;
                }
            }
            // The base class still processes every key after a shortcut runs, and Escape closes
            // the form both here and in the KeyDown handler.
            return base.ProcessCmdKey(ref msg, keyData);
        }


    }
}
