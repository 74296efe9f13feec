/*
 * Shows a modal grid of item tiles so the user can pick one item, paging through twelve at a time.
 * The constructor fills itemList either from a ready item list or by looking up each code through
 * ItemBLL for the current branch. Load then fixes itemCount and draws the first page. SetItemList
 * is the only drawing routine: the paging buttons and F1/F2 move startIndex by twelve and call it
 * again, and it sets the Enabled flags that those handlers check. A tile click stores its item and
 * closes with OK, while Esc or the exit button closes with Cancel.
 */
using DorraVik;
using MiraRen;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.UserControls;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo
{
    /// <summary>
    /// Modal picker that shows candidate items twelve to a page (four columns by three rows) and
    /// hands the clicked one back through ItemId, ItemBarcode and SelectMainItem with
    /// DialogResult.OK.
    /// </summary>
    public class selectItemBlock : Form
    {
        /// <summary>
        /// Index in itemList of the first tile on the page; it starts at 0 and moves only by 12
        /// while the matching button is enabled, so it stays a non-negative multiple of 12.
        /// </summary>
        private int startIndex;
        /// <summary>
        /// A snapshot of itemList.Count taken on Load; all page bounds are checked against it.
        /// </summary>
        private int itemCount;
        private IContainer components;
        private BindingSource holdedRetailBindingSource;
        private UserControls.function.pageBorder pageBorder1;
        private enterCon btn_close;
        private TableLayoutPanel ItemBlockPanel;
        private enterCon btn_up;
        private enterCon btn_down;
        /// <summary>
        /// These three stay null until a tile is clicked, so callers should read them only after an
        /// OK result.
        /// </summary>
        private string itemId;
        private string itemBarcode;
        private List<Item> itemList = new List<Item>();
        private Item selectMainItem;

        public string ItemId
        {
            get
            {
                return this.itemId;
            }
            set
            {
                this.itemId = value;
            }
        }

        public string ItemBarcode
        {
            get
            {
                return this.itemBarcode;
            }
            set
            {
                this.itemBarcode = value;
            }
        }

        public Item SelectMainItem
        {
            get
            {
                return this.selectMainItem;
            }
            set
            {
                this.selectMainItem = value;
            }
        }

        /// <summary>
        /// When mainItem is given it is used as is and itemList is ignored; otherwise each code is
        /// looked up and only the first match is kept, so codes with no match drop out and the grid
        /// can end up empty.
        /// </summary>
        public selectItemBlock(List<string> itemList, string title = "", List<Item> mainItem = null)
        {
            if (mainItem != null)
            {
                // The caller's list reference is stored as is, so the caller and this form share
                // one list.
                this.itemList = mainItem;
                InitializeComponent();
            }
            else
            {
                // A null or empty code list skips the lookups and leaves the grid empty.
                if (itemList != null && itemList.Count > 0)
                {
                    ItemBLL itemBLL = new ItemBLL();
                    foreach (var itemId in itemList)
                    {
                        List<Item> foundItems = itemBLL.SelectItem(User.posBranchId, itemId, "", true);
                        if (foundItems.Count > 0)
                        {
                            this.itemList.Add(foundItems.First());
                        }
                    }
                }
                // Load is wired up in InitializeComponent, so the first page is drawn only after
                // itemList has been filled above.
                InitializeComponent();
            }
        }

        private void getAssistant_Load(object sender, EventArgs e)
        {
            // itemCount is fixed here, so the item list must not change after the form loads.
            itemCount = itemList.Count;
            SetItemList();
        }

        /// <summary>
        /// Rebuilds the current page from scratch; startIndex below zero is clamped to 0, and the
        /// page end is capped at itemCount, e.g. 30 items at startIndex 24 shows items 24 to 29.
        /// </summary>
        private void SetItemList()
        {
            // The previous page's tiles are removed first, so the grid never holds tiles from two
            // pages.
            ItemBlockPanel.Controls.Clear();
            if (startIndex <= 0)
            {
                startIndex = 0;
            }

            // With 8 items at startIndex 0, pageEnd is capped to 8, so the down button is disabled
            // and only two rows fill.
            int pageEnd = startIndex + 12;
            if (pageEnd >= itemCount)
            {
                pageEnd = itemCount;
            }

            // Paging methods check these Enabled flags, so they are what keeps startIndex inside
            // the list.
            btn_up.Enabled = startIndex > 0;
            btn_down.Enabled = pageEnd < itemCount;
            for (int i = startIndex; i < pageEnd; i++)
            {
                UserControls.Btn.labItemSelect labItemSelect = new UserControls.Btn.labItemSelect();
                labItemSelect.Click += new EventHandler(ele_Click);
                // Name and BarCode are the keys ele_Click uses to find this tile's item again.
                labItemSelect.Name = itemList[i].Id;
                labItemSelect.BarCode = itemList[i].BarCode;
                labItemSelect.IsItemBarcodeUnit = itemList[i].IsItemBarcodeUnit;
                string shownText = string.Empty;
                // ItemShowType picks the tile's top text: 0 shows the Id, 1 the barcode, 2 and 3
                // the price per unit, and any other value leaves it empty.
                switch (_SysSetting.RetailStyle.ItemShowType)
                {
                    case 0:
                        shownText = itemList[i].Id;
                        break;
                    case 1:
                        shownText = itemList[i].BarCode;
                        break;
                    case 2:
                    case 3:
                        // The "0.0#" format gives one or two decimals, e.g. 3 shows as 3.0 and
                        // 12.55 as 12.55.
                        shownText = itemList[i].RetailPrice.ToString("0.0#") + "/" + itemList[i].UnitName;

                        //计价单位为公斤时显示成斤
                        if (BufferList.GetSysSettingById("RetailRightShowJin").Value == "1")
                        {
                            // The unit list is wrapped in commas and matched as ",unit," so only a
                            // whole unit name matches, not a fragment of a longer one.
                            if (",kg,公斤,千克,".ToUpper().Contains("," + itemList[i].UnitName.ToUpper() + ","))
                            {
                                // A kilo is two jin, so the per-kilo price is halved, e.g.
                                // 12.00/kg shows as 6.0/斤.
                                shownText = (itemList[i].RetailPrice / 2).ToString("0.0#") + "/斤";
                            }
                        }
                        break;
                }

                // Tile colours are read as HTML colour strings from the retail style settings.
                labItemSelect.defaultColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemBackGround);
                labItemSelect.defaultLabColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemLabColor);
                // An ItemStatus of "3" marks the tile as new.
                labItemSelect.IsNew = itemList[i].ItemStatus == "3";
                labItemSelect.Margin = new Padding(2);
                labItemSelect.Dock = DockStyle.Fill;
                labItemSelect.SetStr(shownText, itemList[i].ItemName, "");

                // The item cache is copied and scanned again for every tile; a tile is marked as
                // graded when any cached item names it as parent.
                List<Item> g = new List<Item>();
                g.AddRange(CacheInfo.ItemList.ToArray());

                if (g.Exists(t => t.ParentId == itemList[i].Id))
                {
                    labItemSelect.IsGrade = true;
                }
                else
                {
                    labItemSelect.IsGrade = false;
                }

                if (_SysSetting.RetailStyle.ItemShowType == 3)
                {
                    // Type 3 also shows a picture, so the first text line gets a semi-transparent
                    // white backing (alpha 180) to stay readable over it.
                    labItemSelect.LabStr1BackColor = Color.FromArgb(180, Color.White);
                    // Variants show their parent's picture; items with no parent use their own.
                    string itemId = BaseUtil.IsEmpty(itemList[i].ParentId) ? itemList[i].Id : itemList[i].ParentId;
                    labItemSelect.SetPic(itemId);
                }

                // Tiles fill row by row: position 5 on the page goes to column 1, row 1 of the
                // 4-column grid.
                ItemBlockPanel.Controls.Add(labItemSelect, BaseUtil.VarToInt((i - startIndex) % ItemBlockPanel.ColumnCount), BaseUtil.VarToInt((i - startIndex) / ItemBlockPanel.ColumnCount));
            }
        }

        private void ele_Click(object sender, EventArgs e)
        {
            // A sender that is not an item tile casts to null and the click is ignored.
            UserControls.Btn.labItemSelect labItemSelect = sender as UserControls.Btn.labItemSelect;
            // A tile is matched on both Id and BarCode, since one Id can appear with several
            // barcodes.
            if (labItemSelect != null && itemList.Where(a => a.Id.VarToStr() == labItemSelect.Name.VarToStr() && a.BarCode.VarToStr() == labItemSelect.BarCode.VarToStr()).Count() > 0)
            {
                // When several items share both the Id and the barcode, the first one in list
                // order is returned.
                Item item = itemList.Where(a => a.Id.VarToStr() == labItemSelect.Name.VarToStr() && a.BarCode.VarToStr() == labItemSelect.BarCode.VarToStr()).First();
                itemId = item.Id;
                itemBarcode = item.BarCode;
                selectMainItem = item;
                // OK is set before Close so the caller sees the selection as accepted.
                base.DialogResult = DialogResult.OK;
                base.Close();
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        /// <summary>
        /// Only key-down messages (256, and 260 for the Alt/system variant) are handled; Return is
        /// left to the base handling, and every key still passes through to it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int msgId = msg.Msg;
            int WM_SYSKEYDOWN = 260;
            if (msgId == 256 || msgId == WM_SYSKEYDOWN)
            {
                Keys keys = keyData;
                // F1 and F2 call the page handlers with null arguments; those handlers recheck the
                // Enabled flags, so the keys cannot page past either end.
                if (keys != Keys.Return)
                {
                    if (keys == Keys.F1)
                    {
                        btn_up_Click(null, null);
                    }
                    else if (keys == Keys.F2)
                    {
                        btn_down_Click(null, null);
                    }
                    else if (keys == Keys.Escape)
                    {
                        // Esc cancels the same way as the exit button, leaving the selection
                        // fields unchanged.
                        base.DialogResult = DialogResult.Cancel;
                        base.Close();
                    }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btn_up_Click(object sender, EventArgs e)
        {
            if (btn_up.Enabled)
            {
                // Steps one page of 12; SetItemList clamps a negative start back to 0.
                startIndex -= 12;
                SetItemList();
            }
        }

        private void btn_down_Click(object sender, EventArgs e)
        {
            if (btn_down.Enabled)
            {
                // For example, from 12 to 24; the down button is enabled only while items remain
                // past the current page, so the new start is always inside the list.
                startIndex += 12;
                SetItemList();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a grid of four 160-pixel columns and three 120-pixel rows holds the
        /// twelve tiles per page that the paging step of 12 assumes, and the Load handler that
        /// draws the first page is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.holdedRetailBindingSource = new BindingSource(this.components);
            this.btn_close = new enterCon();
            this.pageBorder1 = new UserControls.function.pageBorder();
            this.ItemBlockPanel = new TableLayoutPanel();
            this.btn_up = new enterCon();
            this.btn_down = new enterCon();
            ((ISupportInitialize)this.holdedRetailBindingSource).BeginInit();
            this.SuspendLayout();
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = Properties.Resources.btn_white;
            this.btn_close.BackgroundImageLayout = ImageLayout.Stretch;
            this.btn_close.defaultBackImage = Properties.Resources.btn_white;
            this.btn_close.ForeColor = SystemColors.ControlDarkDark;
            this.btn_close.IsActive = 0;
            this.btn_close.labColor = Color.FromArgb(51, 51, 51);
            this.btn_close.labFont = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.btn_close.labImageLayout = ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new Point(520, 422);
            this.btn_close.Margin = new Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new Size(100, 37);
            this.btn_close.TabIndex = 167;
            this.btn_close.Click += new EventHandler(this.btn_close_Click);
            // 
            // pageBorder1
            // 
            this.pageBorder1.Dock = DockStyle.Fill;
            this.pageBorder1.labStrText = "商品";
            this.pageBorder1.Location = new Point(0, 0);
            this.pageBorder1.Margin = new Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new Size(662, 480);
            this.pageBorder1.TabIndex = 73;
            // 
            // ItemBlockPanel
            // 
            this.ItemBlockPanel.ColumnCount = 4;
            this.ItemBlockPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160f));
            this.ItemBlockPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160f));
            this.ItemBlockPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160f));
            this.ItemBlockPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160f));
            this.ItemBlockPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
            this.ItemBlockPanel.Location = new Point(12, 43);
            this.ItemBlockPanel.Name = "ItemBlockPanel";
            this.ItemBlockPanel.RowCount = 3;
            this.ItemBlockPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 120f));
            this.ItemBlockPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 120f));
            this.ItemBlockPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 120f));
            this.ItemBlockPanel.Size = new Size(640, 360);
            this.ItemBlockPanel.TabIndex = 168;
            // 
            // btn_up
            // 
            this.btn_up.BackgroundImage = Properties.Resources.btn_blue;
            this.btn_up.BackgroundImageLayout = ImageLayout.Stretch;
            this.btn_up.defaultBackImage = Properties.Resources.btn_blue;
            this.btn_up.ForeColor = SystemColors.ControlDarkDark;
            this.btn_up.IsActive = 0;
            this.btn_up.labColor = Color.White;
            this.btn_up.labFont = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.btn_up.labImageLayout = ImageLayout.Stretch;
            this.btn_up.labStrText = "上一页(F1)";
            this.btn_up.Location = new Point(23, 422);
            this.btn_up.Margin = new Padding(0);
            this.btn_up.Name = "btn_up";
            this.btn_up.Size = new Size(100, 37);
            this.btn_up.TabIndex = 169;
            this.btn_up.Click += new EventHandler(this.btn_up_Click);
            // 
            // btn_down
            // 
            this.btn_down.BackColor = Color.Transparent;
            this.btn_down.BackgroundImage = Properties.Resources.btn_blue;
            this.btn_down.BackgroundImageLayout = ImageLayout.Stretch;
            this.btn_down.defaultBackImage = Properties.Resources.btn_blue;
            this.btn_down.ForeColor = SystemColors.ControlDarkDark;
            this.btn_down.IsActive = 0;
            this.btn_down.labColor = Color.White;
            this.btn_down.labFont = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.btn_down.labImageLayout = ImageLayout.Stretch;
            this.btn_down.labStrText = "下一页(F2)";
            this.btn_down.Location = new Point(161, 422);
            this.btn_down.Margin = new Padding(0);
            this.btn_down.Name = "btn_down";
            this.btn_down.Size = new Size(100, 37);
            this.btn_down.TabIndex = 169;
            this.btn_down.Click += new EventHandler(this.btn_down_Click);
            // 
            // selectItemBlock
            // 
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(242, 249, 255);
            this.ClientSize = new Size(662, 480);
            this.Controls.Add(this.btn_down);
            this.Controls.Add(this.btn_up);
            this.Controls.Add(this.ItemBlockPanel);
            this.Controls.Add(this.btn_close);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "selectItemBlock";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "营业员";
            this.Load += new EventHandler(this.getAssistant_Load);
            ((ISupportInitialize)this.holdedRetailBindingSource).EndInit();
            this.ResumeLayout(false);
        }
    }
}
