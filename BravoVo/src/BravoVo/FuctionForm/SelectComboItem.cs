/*
 * A combo-meal item picker: Load reads the combo's rows from ItemBLL.GetComboItem and lays them
 * out in ComboItemPanel, one row per base item, with that item in column 0 (selected, holding its
 * full quantity) and its replacement items in later columns (unselected). Entries in a grid row
 * share CurrentIndex, and ele_Click moves one unit of quantity at a time between entries of the
 * same row, using OperationalIndex to decide which selected entry gives up the unit. Confirm
 * collects every selected entry as "id;qty" into SelectItemList, checks stock for sales, and
 * closes with DialogResult.OK only if no blocking stock error remains.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JalnoVo;
using Quanerel.Core;
using BravoVo.App_Code;
using BravoVo.UserControls.RetailPos;
using BravoVo.MenuSetting;
using DorraVik;
using BravoVo.UserControls.RetailPos.ComboItem;
using BravoVo.DecodeItem;
using CybeLix.Client;
using PelroTor;

namespace BravoVo.FuctionForm
{
    public partial class SelectComboItem : Pageborder
    {
        /// <summary>
        /// Id of the combo item whose components are loaded.
        /// </summary>
        public string ItemId;
        /// <summary>
        /// Output for the caller: one "itemId;quantity" string per selected entry, rebuilt on each
        /// confirm.
        /// </summary>
        public List<string> SelectItemList;
        /// <summary>
        /// Counter that grows by one on every move, so an entry's OperationalIndex shows when it
        /// last received a unit.
        /// </summary>
        public int CurOperationalIndex = 0;
        public leftList _leftList1;
        /// <summary>
        /// Only the value "销售" turns on the stock check in btn_Confirm_Click.
        /// </summary>
        public string _sellwaystr;

        public string Title
        {
            get { return lableTitle.Text; }
            set { lableTitle.Text = value; }
        }

        public SelectComboItem(string ItemId, string ItemName, leftList leftList1,string sellwaystr)
            : base()
        {
            InitializeComponent();
            this.ItemId = ItemId;
            this.Title = ItemName;
            _leftList1 = leftList1;
            _sellwaystr = sellwaystr;
        }

        private void SelectComboItem_Load(object sender, EventArgs e)
        {
            DataTable table = new ItemBLL().GetComboItem(ItemId);
            #region 套餐选择对象
            /* 
             * 1.先添加原来商品
             * 2.再添加此商品可替换的商品
             */
            //原来商品
            if (table.Select("ReplaceItemId = '' ", "Sequence asc").Count() > 0)
            {
                // Rows with an empty ReplaceItemId are the combo's base items, ordered by
                // Sequence; row i of dt becomes grid row i.
                DataTable dt = table.Select("ReplaceItemId = '' ", "Sequence asc").CopyToDataTable();
                for (int i = 0; i < dt.Rows.Count; i++)
			    {
                    ComboItemEntry ele = new ComboItemEntry();
                    ele.Click += ele_Click;
                    ele.defaultColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemBackGround);
                    ele.defaultLabColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemLabColor);
                    ele.selectColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor);
                    ele.selectLabColor = Color.White;
                    ele.Margin = new Padding(2);
                    ele.Dock = DockStyle.Fill;
                    // CurrentIndex ties the base item and its replacements to one grid row;
                    // ele_Click only moves quantity among entries with the same CurrentIndex.
                    ele.CurrentIndex = i;
                    ele.SetStr(BaseUtil.VarToStr(dt.Rows[i]["ItemId"]), BaseUtil.VarToStr(dt.Rows[i]["ItemName"]));                    
                    // The base item starts owning the whole combo quantity, e.g. ActualQty 2 gives
                    // CurrentQty 2.
                    ele.ActualQty = ele.CurrentQty = BaseUtil.VarToFloat(dt.Rows[i]["ActualQty"]);
                    ele.IsSelected = true;
                    ComboItemPanel.Controls.Add(ele, 0, i);
                    //可替换商品
                    if (table.Select("ReplaceItemId <> '' and ItemId = '" + BaseUtil.VarToStr(dt.Rows[i]["ItemId"]).Replace("'", "''") + "'").Count() > 0)
                    {
                        // Replacement rows carry the base item's id in ItemId; single quotes are
                        // doubled so the id is safe inside the DataTable filter string.
                        DataTable dt2 = table.Select("ReplaceItemId <> '' and ItemId = '" + BaseUtil.VarToStr(dt.Rows[i]["ItemId"]).Replace("'", "''") + "'").CopyToDataTable();
                        for (int j = 0; j < dt2.Rows.Count; j++)
                        {
                            ComboItemEntry ele2 = new ComboItemEntry();
                            ele2.Click += ele_Click;
                            ele2.defaultColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemBackGround);
                            ele2.defaultLabColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemLabColor);
                            ele2.selectColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.PosSkinColor);
                            ele2.selectLabColor = Color.White;
                            ele2.Margin = new Padding(2);
                            ele2.Dock = DockStyle.Fill;
                            ele2.CurrentIndex = i;
                            ele2.SetStr(BaseUtil.VarToStr(dt2.Rows[j]["ReplaceItemId"]), BaseUtil.VarToStr(dt2.Rows[j]["ReplaceItemName"]));                           
                            // A replacement gets the base item's ActualQty as its cap, but
                            // CurrentQty is not set here.
                            ele2.ActualQty = BaseUtil.VarToFloat(dt.Rows[i]["ActualQty"]);
                            ele2.IsSelected = false;
                            ComboItemPanel.Controls.Add(ele2, j + 1, i);
                        }
                    }
			    } 
            }

            #endregion
        }
        private void ele_Click(object sender, EventArgs e)
        {
            ComboItemEntry newSelect = sender as ComboItemEntry;
            List<ComboItemEntry> currentElement = ComboItemPanel.Controls.OfType<ComboItemEntry>().Where(a => a.CurrentIndex == newSelect.CurrentIndex).ToList();
            ComboItemEntry oldSelect;
            if (newSelect.IsSelected)
            {
                // Clicking a selected entry that already holds the whole quantity (by whole units)
                // does nothing; otherwise it takes a unit from the other selected entry with the
                // lowest OperationalIndex.
                if (Math.Floor(newSelect.ActualQty) == Math.Floor(newSelect.CurrentQty)) return;
                oldSelect = currentElement.Where(a => a.IsSelected && a.I_Id != newSelect.I_Id).OrderBy(a => a.OperationalIndex).FirstOrDefault();
            }
            else
            {                
                // An unselected entry takes its unit from the selected entry of this row with the
                // lowest OperationalIndex.
                oldSelect = currentElement.Where(a => a.IsSelected).OrderBy(a => a.OperationalIndex).FirstOrDefault();
            }
            this.CurOperationalIndex++;
            // At most one unit moves per click. Example with ActualQty 2: clicking a replacement
            // moves 1, leaving base 1 and replacement 1; clicking the replacement again moves the
            // last unit, so the base drops to 0 and is deselected.
            var moveQty = Math.Min(1, oldSelect.CurrentQty);
            newSelect.CurrentQty += moveQty;
            newSelect.OperationalIndex = CurOperationalIndex;
            newSelect.IsSelected = true;
            oldSelect.CurrentQty -= moveQty;
            oldSelect.IsSelected = oldSelect.CurrentQty > 0;
        }
        private void bt_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    // Escape and Enter mirror the cancel and confirm buttons; base key processing
                    // still runs.
                    case Keys.Escape:
                        this.bt_Cancel_Click(null, null);
                        break;
                    case Keys.Enter:
                        this.btn_Confirm_Click(null, null);
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btn_Confirm_Click(object sender, EventArgs e)
        {
            try
            {
                string infoMsg = string.Empty;
                string errorMsg = string.Empty;
                SelectItemList = new List<string>();
                List<ComboItemEntry> comboItem = ComboItemPanel.Controls.OfType<ComboItemEntry>().Where(a => a.IsSelected).ToList();
                for (int i = 0; i < comboItem.Count(); i++)
                {
                    ComboItemEntry ele = comboItem[i];
                    // Each selected entry is decoded again as a full Item; if one is missing, the
                    // confirm stops with no dialog result.
                    Item itemObj = ItemFactory.CreateDecodeItem(BaseUtil.VarToStr(ele.I_Id), false).GetItemInfo(true, false, Func: "套餐");
                    if (itemObj == null)
                    {
                        MessageHelper.ShowInfo(BaseUtil.VarToStr(ele.I_Id) + "此商品不存在。");
                        return;
                    }
                    itemObj.ItemQty = ele.CurrentQty;

                    if (_sellwaystr == "销售")
                    {
                        // The "0" argument and the new quantity are passed on to leftList's count.
                        double itemListNum = _leftList1.GetItemAllCount(ele.I_Id, "0", itemObj.ItemQty);
                        string System_Stock_NegativeAlert = new SysSettingBLL().GetStockNegative(itemObj.ItemClsId, User.posBranchId);
                        this.CheckStock(itemObj, 0.0, itemObj.ItemQty, itemListNum, System_Stock_NegativeAlert, ref infoMsg, ref errorMsg);
                    }
                    // Quantity is written from the entry, e.g. "A01;2".
                    SelectItemList.Add(ele.I_Id + ";" + ele.CurrentQty.ToString());
                }
                // Warnings are confirmed before errors are checked, so accepting the warning can
                // still be followed by a blocking error.
                if (!string.IsNullOrEmpty(infoMsg))
                {
                    if (MessageHelper.ShowOKReturn(infoMsg + "确定销售吗？") == DialogResult.No)
                    {
                        return;
                    }
                }
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    MessageHelper.ShowInfo(errorMsg + "负库存不允许销售。");
                    return;
                }
                this.DialogResult = DialogResult.OK;
            }
            catch (ExceptionInfo)
            {
                // An ExceptionInfo during confirm ends the dialog as Cancel instead of OK.
                this.DialogResult = DialogResult.Cancel;
            }
        }
        public void CheckStock(Item itemObj, double eleOldNum, double eleNewNum, double itemListNum, string System_Stock_NegativeAlert, ref string infoMsg, ref string errorMsg)
        {
            // Service items and items flagged as not stocked skip the check.
            if (itemObj.ServesItemFlag == "1" || itemObj.StockFlag == "0")
            {
                return;
            }
            // Live branch stock is queried only when the negative-stock setting is not "0" and
            // MainMenuForm.isInternet is true.
            if ((System_Stock_NegativeAlert != "0") && MainMenuForm.isInternet)
            {
                ClientApi clientApi = new ClientApi();
                double newStock = clientApi.GetBranchStockNum(itemObj.Id, User.posStorageId);
                // Example: itemListNum 3, eleOldNum 0, eleNewNum 2 gives 5 against stock 4, so the
                // check fails; with setting "1" the message reports 4 − 3 = 1.
                if ((itemListNum - eleOldNum + eleNewNum) > newStock)
                {
                    // Setting "1" adds a warning the user may accept; setting "2" adds the item
                    // name to the blocking error list.
                    if (System_Stock_NegativeAlert == "1")
                    {
                        infoMsg += itemObj.ItemName + "库存数量为" + (newStock - itemListNum).ToString("0.###") + " ,";
                        return;
                    }
                    if (System_Stock_NegativeAlert == "2")
                    {
                        errorMsg += itemObj.ItemName + ",";
                    }
                }
            }
        }
    }
}
