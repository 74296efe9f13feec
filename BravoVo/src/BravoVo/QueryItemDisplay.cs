/*
 * Lets the user look up items in a fixed-size dialog by filter text, a brand or class tree and a
 * price range, and return the chosen rows to the caller. A normal query loads items through
 * ItemBLL, narrows them by shown classes, settings, sheet type and item status, turns them into
 * numbered rows and shows them 100 to a page. The exchange flow instead asks VipClient for gifts,
 * trims them to reserve items when that setting is on, and binds the DataTable unpaged. Depending
 * on the mode, rows are chosen either by the highlighted row or through a checkbox column, and in
 * DisplaySet mode ticked Id and Barcode pairs are kept in ItemDisplayList across pages and
 * searches. GetSelectItem fills ItemIdList and SelectItemList and closes with OK. The constructor
 * must build the trees before Load, and Load must select the first tree nodes before it attaches
 * the AfterSelect handlers that run queries.
 */
namespace BravoVo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using Quanerel.Core;
    using CybeLix;
    using DorraVik;
    using JalnoVo;
    using BravoVo.App_Code;
    using BravoVo.MenuSetting;
    using BravoVo.SheetInfo;
    using BravoVo.UserControls;
using PelroTor;

    /// <summary>
    /// The dialog keeps all query state in its own fields, so each search overwrites the lists of
    /// the previous one.
    /// </summary>
    public class QueryItemDisplay : Form
    {
        /// <summary>
        /// Built in Load, not in InitializeComponent, so it is null until Load has run. Each
        /// handler that uses it runs only after that.
        /// </summary>
        private System.Windows.Forms.CheckBox HeaderCheckBox;
        private IContainer components;
        /// <summary>
        /// Filled only by the exchange path of QueryList and bound straight to the grid. It is also
        /// exposed through DtGift.
        /// </summary>
        private System.Data.DataTable dtGift = new System.Data.DataTable();
        public bool isTouch;
        /// <summary>
        /// The result of the last normal query after every filter. GetSelectItem looks up the
        /// chosen rows here by Id and BarCode.
        /// </summary>
        private List<Item> itemList = new List<Item>();
        /// <summary>
        /// Cleared and refilled on each GetSelectItem call. It holds plain Ids, or Id#Barcode pairs
        /// in the exchange flow.
        /// </summary>
        private List<string> itemIdList = new List<string>();
        /// <summary>
        /// Backing cache for ItemBrandList.
        /// </summary>
        private List<ItemBrand> _itemBrandList;
        private List<ItemCls> _itemClsList;
        /// <summary>
        /// "EXCHANGE" switches QueryList to the gift query, and "RetailPos" turns on the
        /// not-shown-item filter. QueryList reads it through the value passed in.
        /// </summary>
        private string _formType = string.Empty;
        private string _ItemClsId = string.Empty;
        /// <summary>
        /// Called with the only gift row when an exchange query returns exactly one row.
        /// </summary>
        public AfterSelectItemDisplay AfterSelectItem;
        /// <summary>
        /// Null means single selection. "DisplaySet", "RetailItemSort" and "ReserveItem" each
        /// change filtering or startup in QueryList and Load.
        /// </summary>
        private string _StrType = string.Empty;
        /// <summary>
        /// _colLi holds every row of the last normal query. _colFocusLi holds only the slice that
        /// ReLoadData binds for the current page.
        /// </summary>
        private List<TempEntutyDisplay> _colLi = new List<TempEntutyDisplay>();
        private List<TempEntutyDisplay> _colFocusLi = new List<TempEntutyDisplay>();
        /// <summary>
        /// Times the gap between a Return key and the next arrow key in ProcessCmdKey.
        /// </summary>
        private Stopwatch watch = new Stopwatch();
        private BindingSource bdsInfo;
        /// <summary>
        /// The three member values below are passed only to the gift query of the exchange flow.
        /// </summary>
        private string _vipClsId = string.Empty;
        private double _vipIntegral = 0.0;
        private string _vipId = string.Empty;
        /// <summary>
        /// Items matched from itemList for the chosen rows. Like itemIdList, it is rebuilt on each
        /// GetSelectItem.
        /// </summary>
        private List<Item> selectItemList = new List<Item>();
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageItemCls;
        private System.Windows.Forms.TabPage tabPageItemBrand;
        private System.Windows.Forms.TreeView treeItemCls;
        private System.Windows.Forms.TreeView treeItemBrand;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtBeginPrice;
        private System.Windows.Forms.TextBox txtEndPrice;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel PricePanel;
        private BravoVo.UserControls.enterCon btn_close;
        private BravoVo.UserControls.ImageButton btn_ok;
        private BravoVo.UserControls.ImageButton btn_search;
        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private BravoVo.UserControls.FullBoardNum fullBoardNum1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn VipName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Mobile;
        private System.Windows.Forms.DataGridViewTextBoxColumn OperName;
        private System.Windows.Forms.DataGridViewTextBoxColumn OperDate;
        /// <summary>
        /// Public, so a caller can reach the grid directly.
        /// </summary>
        public System.Windows.Forms.DataGridView dgvInfo;
        private BravoVo.UserControls.TextBox.TextBoxFall txtFilter;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Added first in InitializeComponent, so Columns[0] in this class always means this
        /// checkbox column.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn Check;
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn RetailPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn VipPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn PromotionPrice;
        private System.Windows.Forms.DataGridViewTextBoxColumn BrandName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProductPlace;
        /// <summary>
        /// Starts at PageIndex 1 with PageSize 100, as set in InitializeComponent. ReLoadData reads
        /// both values to cut the page.
        /// </summary>
        private BravoVo.UserControls.PagerControl pagerControl1;

        /// <summary>
        /// type selects the exchange flow ("EXCHANGE") or a normal item query. StrType null means
        /// single selection by row. Any other value turns on the checkbox column. ItemClsId is used
        /// only with "RetailItemSort".
        /// </summary>
        public QueryItemDisplay(string type = null, string vipId = null, string vipClsId = null, double vipIntegral = 0.0, string StrType = null, string ItemClsId = "")
        {
            // Must run before the tree binding below, because Bind_ItemBrand and Bind_ItemCls
            // write into the designer-created TreeViews and use imageList1.
            this.InitializeComponent();
            // The trees are built before the fields below are set. They read only the brand and
            // class lists and the shown-class buffer.
            this.Bind_ItemBrand();
            this.Bind_ItemCls();
            // These mode fields are read later by Load, QueryList and GetSelectItem, so they are
            // set before the form is shown.
            this._formType = type;
            this._vipId = vipId;
            this._vipClsId = vipClsId;
            this._vipIntegral = vipIntegral;
            this._StrType = StrType;
            this._ItemClsId = ItemClsId;
            // The keyboard starts hidden. Touch mode below turns it back on.
            this.fullBoardNum1.Visible = false;
            // FindForm returns this form itself, so the dialog opens centred on screen.
            this.FindForm().StartPosition = FormStartPosition.CenterScreen;
            // With auto columns off, only the designer columns show, and each one binds by its
            // DataPropertyName. The TempEntutyDisplay properties and the gift table columns must
            // therefore use those names to appear.
            this.dgvInfo.AutoGenerateColumns = false;
            this.dgvInfo.RowHeadersVisible = false;
            this.dgvInfo.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The exchange view hides the row number and price range and moves the search button
            // next to the filter box. The button sits 10 px to the right of the box and is centred
            // on it vertically.
            if (this._formType == "EXCHANGE")
            {
                // Row numbers come only from TempList, and the gift table is bound without them,
                // so the column is hidden.
                this.dgvInfo.Columns["OrderNo"].Visible = false;
                this.PricePanel.Visible = false;
                int x = ((this.txtFilter.Location.X + this.txtFilter.Width) + 10);
                int y = (this.txtFilter.Location.Y + (this.txtFilter.Height / 2)) - (this.btn_search.Height / 2);
                this.btn_search.Location = new Point(x, y);
            }
            // Touch mode is on when the setting value is "0". Only in that mode do the text boxes
            // show and place the on-screen keyboard when they get or lose focus.
            this.isTouch = BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0";
            if (this.isTouch)
            {
                this.fullBoardNum1.Visible = true;
                this.txtFilter.Enter += new EventHandler(this.txtFilter_Enter);
                this.txtFilter.Leave += new EventHandler(this.txtFilter_Leave);
                this.txtBeginPrice.Enter += new EventHandler(this.txtBeginPrice_Enter);
                this.txtBeginPrice.Leave += new EventHandler(this.txtBeginPrice_Leave);
                this.txtEndPrice.Enter += new EventHandler(this.txtEndPrice_Enter);
                this.txtEndPrice.Leave += new EventHandler(this.txtEndPrice_Leave);
            }
            // These keyboard handlers are wired in every mode. The keyboard stays hidden unless
            // touch mode shows it.
            this.fullBoardNum1.eleClearClick += new EventHandler(this.fullBoardNum1_eleClearClick);
            this.fullBoardNum1.elecloseClick += new EventHandler(this.fullBoardNum1_elecloseClick);
            this.fullBoardNum1.eleenterClick += new EventHandler(this.fullBoardNum1_eleenterClick);
            this.fullBoardNum1.eleEnClick += new EventHandler(this.fullBoardNum1_eleEnClick);
            this.fullBoardNum1.eleNumClick += new EventHandler(this.fullBoardNum1_eleNumClick);
        }

        /// <summary>
        /// Wired only when _StrType is not null. MouseClick comes after the CheckBox has toggled,
        /// so Checked already holds the new state.
        /// </summary>
        private void HeaderCheckBox_MouseClick(object sender, MouseEventArgs e)
        {
            this.HeaderCheckBoxClick((System.Windows.Forms.CheckBox)sender);
        }

        /// <summary>
        /// The grid and the Check column are read-only, so the checkbox does not toggle by itself
        /// and this handler flips the value in code.
        /// </summary>
        private void dgvInfo_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on header cells, where the index is -1, are ignored.
            if ((e.ColumnIndex != -1) && (e.RowIndex != -1))
            {
                // In single-select mode the checkbox column and header box are hidden again on
                // every click.
                if (this._StrType == null)
                {
                    // Column 0 is the Check column. Hiding it here repeats what Load did, in case
                    // it was shown again.
                    this.dgvInfo.Columns[0].Visible = false;
                    this.HeaderCheckBox.Visible = false;
                }
                else
                {
                    // Looked up by column name "Check", not by index.
                    DataGridViewCheckBoxCell currentCell = (DataGridViewCheckBoxCell) this.dgvInfo.Rows[e.RowIndex].Cells["Check"];
                    // A cell that was never set is null and counts as unticked. The value is then
                    // flipped.
                    bool wasChecked = (currentCell.Value == null) ? false : bool.Parse(currentCell.Value.ToString());
                    if (wasChecked)
                    {
                        currentCell.Value = false;
                    }
                    else
                    {
                        currentCell.Value = true;
                    }
                    // Only DisplaySet mirrors ticks into ItemDisplayList. In other checkbox modes
                    // the tick lives only in the cell and is lost when the grid is bound again.
                    if (this._StrType == "DisplaySet")
                    {
                        // Both keys are trimmed. An empty cell becomes "" through VarToStr.
                        string itemId = BaseUtil.VarToStr(this.dgvInfo.Rows[e.RowIndex].Cells["Id"].Value, "").Trim();
                        string barcode = BaseUtil.VarToStr(this.dgvInfo.Rows[e.RowIndex].Cells["Barcode"].Value, "").Trim();
                        // wasChecked holds the state before the flip. Ticking adds the Id and Barcode
                        // pair only once. Unticking removes one matching entry.
                        if (!wasChecked)
                        {
                            // The list can also be set by the caller beforehand, so it is created
                            // here only if it is still null.
                            if (this.ItemDisplayList == null)
                            {
                                this.ItemDisplayList = new List<ItemDisplay>();
                            }
                            if (!this.ItemDisplayList.Any<ItemDisplay>(x => BaseUtil.VarToStr(x.Id).Trim() == itemId && BaseUtil.VarToStr(x.Barcode) == barcode))
                            {
                                ItemDisplay item = new ItemDisplay {
                                    Id = itemId,
                                    Barcode = barcode
                                };
                                this.ItemDisplayList.Add(item);
                            }
                        }
                        else if ((this.ItemDisplayList != null) && ((this.ItemDisplayList.Count > 0) && this.ItemDisplayList.Any<ItemDisplay>(x => BaseUtil.VarToStr(x.Id).Trim() == itemId && BaseUtil.VarToStr(x.Barcode) == barcode)))
                        {
                            // Only the first matching entry is removed. With no duplicates, which
                            // the add branch prevents, that is the single entry.
                            List<ItemDisplay> list = this.ItemDisplayList.Where<ItemDisplay>(x => BaseUtil.VarToStr(x.Id).Trim() == itemId && BaseUtil.VarToStr(x.Barcode) == barcode).ToList<ItemDisplay>();
                            this.ItemDisplayList.Remove(list[0]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Commits the edit as soon as the checkbox changes, so Value holds the new state without
        /// leaving the cell.
        /// </summary>
        private void dgvInfo_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            if (dgv != null)
            {
                dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Only the header cell of column 0 moves the header checkbox. That keeps it over the Check
        /// column as columns scroll or resize.
        /// </summary>
        private void dgvInfo_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if ((e.RowIndex == -1) && (e.ColumnIndex == 0))
            {
                this.ResetHeaderCheckBoxLocation(e.ColumnIndex, e.RowIndex);
            }
        }

        private void ResetHeaderCheckBoxLocation(int ColumnIndex, int RowIndex)
        {
            // With cutOverflow true, the rectangle covers only the visible part of the header cell
            // of the Check column.
            Rectangle oRectangle = this.dgvInfo.GetCellDisplayRectangle(ColumnIndex, RowIndex, true);
            Point oPoint = new Point();
            // Centres the box in the cell, plus 1 px. A 50 px wide cell and a 15 px box give X +
            // 17 + 1 = X + 18.
            oPoint.X = oRectangle.Location.X + ((oRectangle.Width - this.HeaderCheckBox.Width) / 2) + 1;
            oPoint.Y = oRectangle.Location.Y + ((oRectangle.Height - this.HeaderCheckBox.Height) / 2) + 1;
            this.HeaderCheckBox.Location = oPoint;
        }

        /// <summary>
        /// Sets every row, not just the visible page, to the header state. In DisplaySet mode each
        /// row is then added to or removed from ItemDisplayList without duplicates.
        /// </summary>
        private void HeaderCheckBoxClick(System.Windows.Forms.CheckBox HCheckBox)
        {
            // dgvInfo.Rows holds only the page bound by ReLoadData, so items on other pages of
            // _colLi are neither ticked nor added here.
            foreach (DataGridViewRow dr in (IEnumerable) this.dgvInfo.Rows)
            {
                ((DataGridViewCheckBoxCell) dr.Cells["Check"]).Value = HCheckBox.Checked;
                if (this._StrType == "DisplaySet")
                {
                    // The same Id and Barcode keys as in dgvInfo_CellContentClick, so both paths
                    // add and remove the same entries.
                    string itemId = BaseUtil.VarToStr(dr.Cells["Id"].Value, "").Trim();
                    string barcode = BaseUtil.VarToStr(dr.Cells["Barcode"].Value, "").Trim();
                    if (HCheckBox.Checked)
                    {
                        if (this.ItemDisplayList == null)
                        {
                            this.ItemDisplayList = new List<ItemDisplay>();
                        }
                        if (!this.ItemDisplayList.Any<ItemDisplay>(x => BaseUtil.VarToStr(x.Id).Trim() == itemId && BaseUtil.VarToStr(x.Barcode) == barcode))
                        {
                            ItemDisplay item = new ItemDisplay {
                                Id = itemId,
                                Barcode = barcode
                            };
                            this.ItemDisplayList.Add(item);
                        }
                    }
                    else if ((this.ItemDisplayList != null) && ((this.ItemDisplayList.Count > 0) && this.ItemDisplayList.Any<ItemDisplay>(x => BaseUtil.VarToStr(x.Id).Trim() == itemId && BaseUtil.VarToStr(x.Barcode) == barcode)))
                    {
                        List<ItemDisplay> list = this.ItemDisplayList.Where<ItemDisplay>(x => BaseUtil.VarToStr(x.Id).Trim() == itemId && BaseUtil.VarToStr(x.Barcode) == barcode).ToList<ItemDisplay>();
                        this.ItemDisplayList.Remove(list[0]);
                    }
                }
            }
            // Redraws the cell being edited so it shows the value set in code.
            this.dgvInfo.RefreshEdit();
        }

        /// <summary>
        /// Runs after the constructor, so _StrType, _formType and _ItemClsId are already set.
        /// </summary>
        private void QueryItemDisplay_Load(object sender, EventArgs e)
        {
            // The header checkbox is created here and placed on the grid. Its handlers are wired
            // only when checkbox selection is in use.
            if (!base.DesignMode)
            {
                this.HeaderCheckBox = new System.Windows.Forms.CheckBox();
                this.HeaderCheckBox.Size = new Size(15, 15);
                // Added as a child of the grid, so its Location uses grid coordinates, the same
                // ones GetCellDisplayRectangle returns.
                this.dgvInfo.Controls.Add(this.HeaderCheckBox);
                if (this._StrType == null)
                {
                    this.dgvInfo.Columns[0].Visible = false;
                    this.HeaderCheckBox.Visible = false;
                }
                else
                {
                    // Header toggling, commit on dirty and repositioning on paint are needed only
                    // when the Check column is shown.
                    this.HeaderCheckBox.MouseClick += new MouseEventHandler(this.HeaderCheckBox_MouseClick);
                    this.dgvInfo.CurrentCellDirtyStateChanged += new EventHandler(this.dgvInfo_CurrentCellDirtyStateChanged);
                    this.dgvInfo.CellPainting += new DataGridViewCellPaintingEventHandler(this.dgvInfo_CellPainting);
                }
            }
            this.treeItemCls.ExpandAll();
            this.treeItemBrand.ExpandAll();
            // The grid starts empty. The first query runs only on a search, a key or a later tree
            // selection.
            this.dgvInfo.DataSource = null;
            // In RetailItemSort mode with a class given, the tab is locked to categories. A direct
            // child of the root with that Id is selected first. Otherwise the whole tree is
            // searched by node key.
            if ((this._StrType == "RetailItemSort") && (this._ItemClsId != ""))
            {
                this.tabControl.SelectedTab = this.tabPageItemCls;
                this.tabControl.Enabled = false;
                // Looks first among the direct children of TopNode. A match returns from Load at
                // once, so the lines after this if-block, including the AfterSelect and
                // page-change wiring, do not run in that case.
                for (int i = 0; i < this.treeItemCls.TopNode.Nodes.Count; i++)
                {
                    // Every node made by GenItemClsTreeNode carries an ItemCls Tag, so the cast
                    // yields the class.
                    if ((this.treeItemCls.TopNode.Nodes[i].Tag as ItemCls).Id == this._ItemClsId)
                    {
                        this.treeItemCls.SelectedNode = this.treeItemCls.TopNode.Nodes[i];
                        return;
                    }
                }
                // Find matches Node.Name, which GenItemClsTreeNode sets to the class Id, and
                // searches every level. FirstOrDefault gives null when nothing matches, so no node
                // is selected.
                this.treeItemCls.SelectedNode = (from rw in this.treeItemCls.TopNode.Nodes.Find(this._ItemClsId, true)
                    select rw).FirstOrDefault<TreeNode>();
            }
            else
            {
                // Otherwise the "all" root node of each tree is selected. Its Tag has an empty Id,
                // which means no brand or class filter.
                if (this.treeItemBrand.Nodes.Count > 0)
                {
                    this.treeItemBrand.SelectedNode = this.treeItemBrand.Nodes[0];
                }
                if (this.treeItemCls.Nodes.Count > 0)
                {
                    this.treeItemCls.SelectedNode = this.treeItemCls.Nodes[0];
                }
            }
            // The AfterSelect handlers are added after the first selection above, so that
            // selection does not start a query.
            this.treeItemBrand.AfterSelect += delegate (object o, TreeViewEventArgs args) {
                // Each new tree selection runs a query and then hands focus back to the tree, so
                // arrow keys keep moving through it.
                this.QueryList(this._formType);
                this.treeItemBrand.Focus();
            };
            this.treeItemCls.AfterSelect += delegate (object o, TreeViewEventArgs args) {
                this.QueryList(this._formType);
                this.treeItemCls.Focus();
            };
            this.txtFilter.ForeColor = Color.Gray;
            this.txtFilter.Focus();
            // Nodes already hold ImageIndex values taken from imageList1. Attaching the list here
            // makes those icons show.
            this.treeItemBrand.ImageList = this.imageList1;
            this.treeItemCls.ImageList = this.imageList1;
            // Paging only rebinds a slice of _colLi. It never runs a new query.
            this.pagerControl1.OnPageChanged += new EventHandler(this.pagerControl1_OnPageChanged);
        }

        private void pagerControl1_OnPageChanged(object sender, EventArgs e)
        {
            this.ReLoadData();
        }

        /// <summary>
        /// Called after each normal query and on each page change. The exchange path does not use
        /// it.
        /// </summary>
        private void ReLoadData()
        {
            this._colFocusLi = new List<TempEntutyDisplay>();
            // Takes one page from the full result list. With PageSize 100 and PageIndex 3 it skips
            // 200 entries and shows entries 201 to 300. PageIndex starts at 1, so page 1 skips
            // nothing.
            this._colFocusLi = (from x in this._colLi.Skip<TempEntutyDisplay>(this.pagerControl1.PageSize * (this.pagerControl1.PageIndex - 1)).Take<TempEntutyDisplay>(this.pagerControl1.PageSize) select x).ToList<TempEntutyDisplay>();
            // Binding a new List<T> replaces every grid row, which is why the Check values have to
            // be restored below.
            this.dgvInfo.DataSource = this._colFocusLi;
            // The pager is drawn from the count of the whole list, not the current page, so the
            // page count stays right after each page change.
            this.pagerControl1.DrawControl(this._colLi.Count);
            // Rebinding the grid clears the Check column. Rows whose Id and Barcode are already in
            // ItemDisplayList are ticked again, so ticks survive paging and new searches.
            if (((((this._StrType == "DisplaySet") && ((this.ItemDisplayList != null) && this.ItemDisplayList.Any<ItemDisplay>())) && (this._colLi != null)) && this._colLi.Any<TempEntutyDisplay>()))
            {
                foreach (DataGridViewRow dr in (IEnumerable) this.dgvInfo.Rows)
                {
                    string Id = BaseUtil.VarToStr(dr.Cells["Id"].Value, "").Trim();
                    string Barcode = BaseUtil.VarToStr(dr.Cells["barcode"].Value, "").Trim();
                    if (this.ItemDisplayList.Any<ItemDisplay>(x => BaseUtil.VarToStr(x.Id).Trim() == Id && BaseUtil.VarToStr(x.Barcode) == Barcode))
                    {
                        dr.Cells["Check"].Value = true;
                    }
                }
                // Ends the edit so the ticks set in code show at once.
                this.dgvInfo.EndEdit();
            }
        }

        /// <summary>
        /// A special-character check comes first. After it, the exchange flow and the normal flow
        /// each bind their own source to dgvInfo.
        /// </summary>
        public void QueryList(string formType)
        {
            string text = SheetAgent.sheetType;
            string[] strArray = new string[] { "" };
            string[] strB = new string[] { "RT" };
            string[] strArray3 = new string[] { "" };
            string filter = "";
            // The grey hint text counts as an empty filter, so it is never sent as a search term.
            if (this.txtFilter.Text != "商品编码/国际条码/助记码/商品名称")
            {
                // Surrounding spaces are removed before the text is checked and sent.
                filter = this.txtFilter.Text.Trim();
            }
            // Input with special characters stops the search before anything is queried or the
            // grid changes.
            if (PosBaseUnit.IsSpecialChar(filter))
            {
                MessageHelper.ShowInfo("输入值不能包含特殊字符！", null);
            }
            else if (formType == "EXCHANGE")
            {
                // The gift query needs the network. Offline, it only shows a message and leaves
                // the grid as it was.
                if (MainMenuForm.isInternet)
                {
                    VipClient vip = new VipClient();
                    // The price boxes are not sent in this path. Only filter text, member data and
                    // the brand or class from the active tab are.
                    this.dtGift = vip.GetGiftByIntegralExchange(this._vipId, User.posBranchId, this._vipClsId, this._vipIntegral, filter, this.SelectedItemBrandId, this.SelectedItemClsId);
                    List<Item> itemList = new List<Item>();
                    // Copies the buffered reserve items into a local list for the Id check below.
                    itemList.AddRange((Item[]) BufferList.reserveItem.ToArray());
                    // Gifts are trimmed to reserve items only when the reserve-only setting is on
                    // and the reserve list is not empty. An empty reserve list leaves every gift
                    // in place.
                    if (((this.dtGift != null) && ((this.dtGift.Rows.Count > 0) && (BufferList.OnlySaleReserveItem && itemList.Any<Item>()))))
                    {
                        // Walks backward so that RemoveAt does not shift the rows still to be
                        // checked.
                        for (int i = this.dtGift.Rows.Count - 1; i >= 0; i--)
                        {
                            string id = BaseUtil.VarToStr(this.dtGift.Rows[i]["Id"]);
                            // A gift is kept only if its Id equals the Id of some reserve item.
                            // With reserve Ids A and B, gift rows A, C and B shrink to A and B.
                            if (itemList.All<Item>(r => BaseUtil.VarToStr(r.Id) != id))
                            {
                                this.dtGift.Rows.RemoveAt(i);
                            }
                        }
                        // Commits the removals so the bound grid shows only the remaining rows.
                        this.dtGift.AcceptChanges();
                    }
                    // The table is bound whole. The pager is not redrawn, so paging does not apply
                    // to gifts.
                    this.dgvInfo.DataSource = this.dtGift;
                    // When exactly one gift matches and a handler is attached, it gets that row at
                    // once without waiting for a click.
                    if ((this.AfterSelectItem != null) && (this.dtGift.Rows.Count == 1))
                    {
                        this.AfterSelectItem(this.dtGift.Rows[0]);
                    }
                }
                else
                {
                    MessageHelper.ShowInfo("离线状态下，无法查询商品。", null);
                }
            }
            else
            {
                // Price text that fails the check is cleared before GetItemList reads the boxes,
                // so a bad range becomes an open range.
                this.OnEnterVerify(this.txtBeginPrice.Text.Trim(), this.txtEndPrice.Text.Trim());
                // The price boxes are read after OnEnterVerify, so a rejected range reaches
                // GetItemList as empty text.
                this.itemList = new ItemBLL().GetItemList(filter, this.SelectedItemBrandId, this.SelectedItemClsId, this.txtBeginPrice.Text, this.txtEndPrice.Text, User.posBranchId, this._StrType);
                // The shown-class filter is skipped in DisplaySet mode, so that mode can list
                // items from every class.
                if (this._StrType != "DisplaySet")
                {
                    // Keeps only items whose class Id is in BufferList.canShowCls.
                    this.itemList = (from t in this.itemList
                        where BufferList.canShowCls.AsParallel<string>().Contains<string>(t.ItemClsId)
                        select t).ToList<Item>();
                    // Only for RetailPos. Items whose Id matches an entry of
                    // PosSettingNotRetailItem are removed, with case ignored on both sides.
                    if (((this._formType == "RetailPos") && ((BufferList.PosSettingNotShowItem != null) && BufferList.PosSettingNotShowItem.Any<string>())))
                    {
                        this.itemList = (from p in this.itemList
                            where !BufferList.PosSettingNotRetailItem.Any<string>(a => a.ToLower().Equals(BaseUtil.VarToStr(p.Id).ToLower()))
                            select p).ToList<Item>();
                    }
                }
                // strArray holds only an empty string, so status "1" items are dropped only while
                // SheetAgent.sheetType is empty.
                if (((IEnumerable<string>)strArray).Contains<string>(SheetAgent.sheetType))
                {
                    this.itemList = (from w in this.itemList
                        where w.ItemStatus != "1"
                        select w).ToList<Item>();
                }
                // On an "RT" sheet, items with status "4" are left out.
                if (((IEnumerable<string>)strB).Contains<string>(SheetAgent.sheetType))
                {
                    this.itemList = (from w in this.itemList
                        where w.ItemStatus != "4"
                        select w).ToList<Item>();
                }
                // Status "2" items are dropped on every sheet type except the empty one.
                if (!((IEnumerable<string>)strArray3).Contains<string>(SheetAgent.sheetType))
                {
                    this.itemList = (from w in this.itemList
                        where w.ItemStatus != "2"
                        select w).ToList<Item>();
                }
                // A "PA" sheet, matched without regard to case, lists only items flagged for POS
                // price change.
                if (SheetAgent.sheetType.Equals("PA", StringComparison.OrdinalIgnoreCase))
                {
                    this.itemList = (from w in this.itemList
                        where w.POSAdjustPriceFlag == "1"
                        select w).ToList<Item>();
                }
                else if (!("ReserveItem".Equals(this._StrType, StringComparison.OrdinalIgnoreCase) || !SheetAgent.sheetType.Equals("RT", StringComparison.OrdinalIgnoreCase)) && BufferList.OnlySaleReserveItem)
                {
                    this.itemList = (from w in this.itemList
                        where w.IsReserve
                        select w).ToList<Item>();
                }
                // The full row list is rebuilt from the filtered items, so numbering starts again
                // at 1.
                this._colLi = new List<TempEntutyDisplay>();
                this._colLi = this.TempList(this.itemList);
                // ReLoadData uses the pager's current PageIndex, which this method does not
                // change.
                this.ReLoadData();
                if (((((this._StrType == "DisplaySet") && ((this.ItemDisplayList != null) && this.ItemDisplayList.Any<ItemDisplay>())) && (this._colLi != null)) && this._colLi.Any<TempEntutyDisplay>()))
                {
                    foreach (DataGridViewRow dr in (IEnumerable) this.dgvInfo.Rows)
                    {
                        string Id = BaseUtil.VarToStr(dr.Cells["Id"].Value, "").Trim();
                        string Barcode = BaseUtil.VarToStr(dr.Cells["barcode"].Value, "").Trim();
                        if (this.ItemDisplayList.Any<ItemDisplay>(x => BaseUtil.VarToStr(x.Id).Trim() == Id && BaseUtil.VarToStr(x.Barcode) == Barcode))
                        {
                            dr.Cells["Check"].Value = true;
                        }
                    }
                    this.dgvInfo.EndEdit();
                }
            }
        }

        /// <summary>
        /// Builds grid rows numbered from 1 in list order. A promotion price of 0 shows as an empty
        /// cell.
        /// </summary>
        private List<TempEntutyDisplay> TempList(List<Item> listItem)
        {
            List<TempEntutyDisplay> _temp = new List<TempEntutyDisplay>();
            int i = 1;
            foreach (Item item in listItem)
            {
                TempEntutyDisplay temp = new TempEntutyDisplay();
                // The number reflects the position after all filters, not any stored order field.
                temp.OrderNo = i;
                temp.Id = item.Id;
                temp.ItemName = item.ItemName;
                temp.Barcode = item.BarCode;
                temp.VipPrice = item.ViplPrice;
                temp.RetailPrice = item.RetailPrice;
                // Any non-zero promotion price shows through double.ToString. Zero shows as an
                // empty cell.
                temp.PromotionPrice = (item.PromotionPrice == 0.0) ? "" : item.PromotionPrice.ToString();
                temp.BrandName = item.ItemBrandName;
                temp.ProductPlace = item.ProductPlace;
                _temp.Add(temp);
                i++;
            }
            return _temp;
        }

        private void btn_search_Click(object sender, EventArgs e)
        {
            // The same query that F5, Return and a tree selection run.
            this.QueryList(this._formType);
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Returns the chosen rows and closes only if a row is selected.
            this.GetSelectItem();
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            // Cancel tells the caller that nothing was chosen. ItemIdList and SelectItemList keep
            // whatever they held before.
            this.FindForm().DialogResult = DialogResult.Cancel;
            this.FindForm().Close();
        }

        /// <summary>
        /// Called by the constructor before the mode fields are set. It reads only ItemClsList and
        /// BufferList.canShowCls.
        /// </summary>
        public void Bind_ItemCls()
        {
            ItemCls cls = new ItemCls();
            cls.Id = "";
            cls.ItemClsName = "";
            TreeNode oneNode = new TreeNode();
            // An ItemCls with an empty Id as Tag lets SelectedItemClsId return "", meaning no
            // class filter, when the root is selected.
            oneNode.Tag = cls;
            oneNode.Text = "所有类别";
            // Only top-level classes are roots, meaning an empty ParentId. Classes with PosSale
            // "1" or outside the shown-class list are left out.
            foreach (ItemCls parentItemCls in (from t in this.ItemClsList
                                               where (BaseUtil.VarToStr(t.ParentId).Length == 0) && (t.PosSale != "1")
                                               where BufferList.canShowCls.AsParallel<string>().Contains<string>(t.Id)
                                               select t).ToList<ItemCls>())
            {
                TreeNode resultNode = this.GenItemClsTreeNode(parentItemCls);
                oneNode.Nodes.Add(resultNode);
            }
            // The tree is cleared first, so calling this again replaces the tree instead of adding
            // a second root.
            this.treeItemCls.Nodes.Clear();
            this.treeItemCls.Nodes.Add(oneNode);
            this.treeItemCls.ExpandAll();
        }

        /// <summary>
        /// Runs before the focused control sees the key, so these shortcuts work from any control
        /// in the dialog.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // These are the Windows message codes for key-down and system key-down. 260 is 0x104.
            int WM_KEYDOWN = 0x100;
            int WM_SYSKEYDOWN = 260;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        // Stops the Return-to-arrow timing before the dialog closes.
                        this.watch.Stop();
                        this.FindForm().Close();
                        break;

                    // Outside the grid, Return runs a search. Inside the grid, it confirms the
                    // selection. Either way the filter box is focused and selected again, and
                    // timing of the next arrow key starts.
                    case Keys.Return:
                        if (!this.dgvInfo.Focused)
                        {
                            // Blocks the UI thread for 200 ms before the query runs.
                            Thread.Sleep(200);
                            this.QueryList(this._formType);
                        }
                        else
                        {
                            this.GetSelectItem();
                            this.watch.Stop();
                        }
                        this.txtFilter.Focus();
                        this.txtFilter.SelectAll();
                        // Starts the timing that the Up and Down case reads.
                        this.watch.Start();
                        Thread.Sleep(1);
                        break;

                    case Keys.F1:
                        this.txtFilter.Focus();
                        if (this.txtFilter.Text == "商品编码/国际条码/助记码/商品名称")
                        {
                            this.txtFilter.Text = "";
                        }
                        break;

                    case Keys.F2:
                        // Only the active tab's tree feeds the query, so switching tabs also
                        // switches the filter from class to brand. Switching does not run a query
                        // by itself.
                        this.tabControl.SelectedTab = this.tabPageItemBrand;
                        this.treeItemBrand.Focus();
                        break;

                    case Keys.F3:
                        this.tabControl.SelectedTab = this.tabPageItemCls;
                        this.treeItemCls.Focus();
                        break;

                    case Keys.F4:
                        this.txtBeginPrice.Focus();
                        break;

                    case Keys.F5:
                        // The same short pause as for Return, then a search, with focus and
                        // selection back in the filter box.
                        Thread.Sleep(200);
                        this.QueryList(this._formType);
                        this.txtFilter.Focus();
                        this.txtFilter.SelectAll();
                        break;

                    case Keys.F6:
                        this.txtFilter.Focus();
                        this.txtFilter.SelectAll();
                        break;

                    case Keys.Up:
                    case Keys.Down:
                        this.watch.Stop();
                        // ElapsedMilliseconds is a long and widens into decimal here, so the
                        // comparisons below use decimal literals.
                        decimal time = this.watch.ElapsedMilliseconds;
                        this.watch.Reset();
                        // Each arrow-key gap is written to the log.
                        Share.Log("time is : " + time.ToString(), true);
                        // The stopwatch is restarted after every Return. An arrow key more than 50
                        // ms later, or with a zero reading, moves focus into a non-empty grid so
                        // the arrow keys walk the rows. An arrow key that arrives sooner sends
                        // focus back to the filter box. Returning true there swallows that key.
                        if ((time > 50M) || (time == 00M))
                        {
                            if ((!this.dgvInfo.Focused && (this.dgvInfo.Rows.Count > 0)))
                            {
                                // break leads to base.ProcessCmdKey, so after focus moves into the
                                // grid the same key goes on to move the row.
                                this.dgvInfo.Focus();
                            }
                        }
                        else
                        {
                            this.txtFilter.Focus();
                            this.txtFilter.SelectAll();
                            return true;
                        }
                        break;
                }
            }
            // Keys not handled above, and those that break out of the switch, go on to normal
            // processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// With no selected row it only shows a message and the dialog stays open. In single-select
        /// mode the highlighted row is taken. Otherwise every ticked row on the bound page is
        /// taken. Both lists are cleared first, and the dialog then closes with OK.
        /// </summary>
        public void GetSelectItem()
        {
            // Checkbox mode needs a highlighted row too. Ticked rows alone, with no selected row,
            // show the message.
            if (this.dgvInfo.SelectedRows.Count == 0)
            {
                MessageHelper.ShowInfo("请先选择商品。", null);
            }
            else
            {
                this.itemIdList.Clear();
                this.selectItemList.Clear();
                if (this._StrType == null)
                {
                    // MultiSelect is off in InitializeComponent, so this loop sees at most one
                    // row.
                    foreach (DataGridViewRow dr in (IEnumerable) this.dgvInfo.SelectedRows)
                    {
                        if (this._formType == "EXCHANGE")
                        {
                            // Exchange results are keyed as Id#Barcode. Other modes use the Id
                            // alone.
                            this.itemIdList.Add((BaseUtil.VarToStr(dr.Cells["Id"].Value) + "#") + dr.Cells["Barcode"].Value);
                        }
                        else
                        {
                            this.itemIdList.Add(BaseUtil.VarToStr(dr.Cells["Id"].Value));
                        }
                        // The selected Item objects come from itemList, which the exchange path
                        // never fills, so exchange choices reach only ItemIdList.
                        this.selectItemList.AddRange((from x in this.itemList
                            where (x.Id == BaseUtil.VarToStr(dr.Cells["Id"].Value)) && (x.BarCode == BaseUtil.VarToStr(dr.Cells["BarCode"].Value))
                            select x).ToList<Item>());
                    }
                }
                else
                {
                    // Looks at every row of the bound page only. Ticks on other pages stay only in
                    // ItemDisplayList, and only in DisplaySet mode.
                    foreach (DataGridViewRow dr in (IEnumerable) this.dgvInfo.Rows)
                    {
                        // An unset cell is null and counts as unticked. Otherwise the stored bool
                        // is parsed from its text.
                        bool isChecked = (dr.Cells["Check"].Value == null) ? false : bool.Parse(dr.Cells["Check"].Value.ToString());
                        if (isChecked)
                        {
                            if (this._formType == "EXCHANGE")
                            {
                                this.itemIdList.Add((BaseUtil.VarToStr(dr.Cells["Id"].Value) + "#") + dr.Cells["Barcode"].Value);
                            }
                            else
                            {
                                this.itemIdList.Add(BaseUtil.VarToStr(dr.Cells["Id"].Value));
                            }
                            this.selectItemList.AddRange((from x in this.itemList
                                where (x.Id == BaseUtil.VarToStr(dr.Cells["Id"].Value)) && (x.BarCode == BaseUtil.VarToStr(dr.Cells["BarCode"].Value))
                                select x).ToList<Item>());
                        }
                    }
                }
                // OK tells the caller to read ItemIdList and SelectItemList.
                this.FindForm().DialogResult = DialogResult.OK;
                this.FindForm().Close();
            }
        }

        private void cb_ItemBrand_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.QueryList(this._formType);
        }

        private void cb_ItemCls_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.QueryList(this._formType);
        }

        /// <summary>
        /// An empty cached list counts as not loaded, so an empty result is fetched again on each
        /// read.
        /// </summary>
        public List<ItemBrand> ItemBrandList
        {
            get
            {
                if ((this._itemBrandList == null) || (this._itemBrandList.Count == 0))
                {
                    this._itemBrandList = new ItemBrandBLL().List();
                }
                return this._itemBrandList;
            }
        }

        /// <summary>
        /// Read once for each tree node that GenItemClsTreeNode builds, so the cache avoids a fetch
        /// per node. An empty list still refetches on each read.
        /// </summary>
        public List<ItemCls> ItemClsList
        {
            get
            {
                if ((this._itemClsList == null) || (this._itemClsList.Count == 0))
                {
                    this._itemClsList = new ItemClsBLL().List();
                }
                return this._itemClsList;
            }
        }

        /// <summary>
        /// Builds the tree by recursion on ParentId. Child classes are not checked against the
        /// shown-class list, only against PosSale. A cycle in ParentId would not end.
        /// </summary>
        private TreeNode GenItemClsTreeNode(ItemCls parentItemCls)
        {
            string parentClsId = parentItemCls.Id;
            // Node text is "[Id]Name". For class 01 named Food the node reads "[01]Food".
            TreeNode pNode = new TreeNode(string.Format("[{0}]{1}", parentItemCls.Id, parentItemCls.ItemClsName));
            pNode.ToolTipText = pNode.Text;
            pNode.Tag = parentItemCls;
            // The node key is the class Id. Load's Find call depends on this.
            pNode.Name = parentItemCls.Id;
            // IndexOfKey gives -1 when the key is absent from imageList1.
            pNode.ImageIndex = this.imageList1.Images.IndexOfKey("treehide.png");
            foreach (ItemCls itemCls in from t in this.ItemClsList
                where (BaseUtil.VarToStr(t.ParentId) == BaseUtil.VarToStr(parentClsId)) && (t.PosSale != "1")
                select t)
            {
                pNode.Nodes.Add(this.GenItemClsTreeNode(itemCls));
            }
            return pNode;
        }

        /// <summary>
        /// Brand nodes are flat leaves with no Name key, so they cannot be found with Find.
        /// </summary>
        private TreeNode GenItemBrandTreeNode(ItemBrand itemBrand)
        {
            TreeNode node = new TreeNode(string.Format("[{0}]{1}", itemBrand.Id, itemBrand.ItemBrandName));
            node.ToolTipText = node.Text;
            node.Tag = itemBrand;
            node.ImageIndex = this.imageList1.Images.IndexOfKey("treehide.png");
            return node;
        }

        /// <summary>
        /// Unlike classes, every brand in ItemBrandList is listed, with no shown-list or PosSale
        /// filter.
        /// </summary>
        public void Bind_ItemBrand()
        {
            ItemBrand brand = new ItemBrand();
            brand.Id = "";
            brand.ItemBrandName = "";
            TreeNode oneNode = new TreeNode();
            // An ItemBrand with an empty Id makes SelectedItemBrandId return "", meaning no brand
            // filter, when the root is selected.
            oneNode.Tag = brand;
            oneNode.Text = "所有品牌";
            foreach (ItemBrand itemBrand in this.ItemBrandList)
            {
                TreeNode resultNode = this.GenItemBrandTreeNode(itemBrand);
                oneNode.Nodes.Add(resultNode);
            }
            this.treeItemBrand.Nodes.Clear();
            this.treeItemBrand.Nodes.Add(oneNode);
            this.treeItemBrand.ExpandAll();
        }

        /// <summary>
        /// Returns the brand only while the brand tab is open. Otherwise it returns "", so only one
        /// of brand and class filters the query at a time.
        /// </summary>
        public string SelectedItemBrandId
        {
            get
            {
                // The tab check comes before the node check. A brand picked earlier stops counting
                // once the class tab is open.
                TreeNode SelectedNode = this.treeItemBrand.SelectedNode;
                if (((this.tabControl.SelectedTab == this.tabPageItemBrand) && (SelectedNode != null)) && (SelectedNode.Tag is ItemBrand))
                {
                    return (SelectedNode.Tag as ItemBrand).Id;
                }
                return "";
            }
        }

        /// <summary>
        /// Returns the class only while the class tab is open. Otherwise it returns "".
        /// </summary>
        public string SelectedItemClsId
        {
            get
            {
                // Uses the same rule as SelectedItemBrandId, mirrored for the class tab and tree.
                TreeNode SelectedNode = this.treeItemCls.SelectedNode;
                if (((this.tabControl.SelectedTab == this.tabPageItemCls) && (SelectedNode != null)) && (SelectedNode.Tag is ItemCls))
                {
                    return (SelectedNode.Tag as ItemCls).Id;
                }
                return "";
            }
        }

        /// <summary>
        /// After an OK close, each entry is an Id, or an Id#Barcode pair when the form type is
        /// EXCHANGE.
        /// </summary>
        public List<string> ItemIdList
        {
            get
            {
                return this.itemIdList;
            }
            set
            {
                this.itemIdList = value;
            }
        }

        /// <summary>
        /// Filled by GetSelectItem only from itemList, so it stays empty in the exchange flow.
        /// </summary>
        public List<Item> SelectItemList
        {
            get
            {
                return this.selectItemList;
            }
            set
            {
                this.selectItemList = value;
            }
        }

        public DataTable DtGift
        {
            get
            {
                return this.dtGift;
            }
            set
            {
                this.dtGift = value;
            }
        }

        /// <summary>
        /// A list set by the caller before the first query makes matching rows show ticked when
        /// ReLoadData binds them.
        /// </summary>
        public List<ItemDisplay> ItemDisplayList { get; set; }

        /// <summary>
        /// Paints the whole strip and then each tab with the same colours, so the selected tab
        /// looks no different.
        /// </summary>
        private void tabControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The strip background matches the tab page colour (242, 249, 255). Each tab gets the
            // darker (192, 220, 233).
            SolidBrush brush = new SolidBrush(Color.FromArgb(242, 249, 255));
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            e.Graphics.FillRectangle(brush, this.tabControl.ClientRectangle);
            SolidBrush eBack = new SolidBrush(Color.Black);
            for (int i = 0; i < this.tabControl.TabPages.Count; i++)
            {
                Rectangle tabRec = this.tabControl.GetTabRect(i);
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(192, 220, 233)), tabRec);
                // Each tab title is drawn black, centred in its rectangle, in a 12-point font.
                e.Graphics.DrawString(this.tabControl.TabPages[i].Text, new Font("宋体", 12f), eBack, tabRec, stringFormat);
            }
        }

        /// <summary>
        /// The keyboard opens under the filter box and the hint text is cleared so typing starts
        /// empty.
        /// </summary>
        private void txtFilter_Enter(object sender, EventArgs e)
        {
            this.fullBoardNum1.Visible = true;
            // Places the keyboard at x 163, y 70. The filter box starts at x 157 and ends at y 73,
            // so the keyboard sits right under it.
            this.fullBoardNum1.Location = new Point(0xa3, 70);
            this.txtFilter.ForeColor = Color.Black;
            if (this.txtFilter.Text == "商品编码/国际条码/助记码/商品名称")
            {
                this.txtFilter.Text = "";
            }
        }

        /// <summary>
        /// An empty box shows the grey hint again. QueryList treats that hint as no filter.
        /// </summary>
        private void txtFilter_Leave(object sender, EventArgs e)
        {
            if (this.txtFilter.Text == "")
            {
                this.txtFilter.ForeColor = Color.Gray;
                this.txtFilter.Text = "商品编码/国际条码/助记码/商品名称";
            }
            this.fullBoardNum1.Visible = false;
        }

        /// <summary>
        /// Public hooks that hide the keyboard or clear the filter text. None of them runs a query.
        /// </summary>
        public void OnCloseKeyAction()
        {
            this.fullBoardNum1.Visible = false;
        }

        public void OnEnterKeyAction()
        {
            this.fullBoardNum1.Visible = false;
        }

        public void OnClearKeyAction()
        {
            this.txtFilter.Text = "";
        }

        /// <summary>
        /// Wired only in touch mode. It uses the same placement rule as txtEndPrice_Enter.
        /// </summary>
        private void txtBeginPrice_Enter(object sender, EventArgs e)
        {
            this.fullBoardNum1.Visible = true;
            int x = this.PricePanel.Location.X + 50;
            // The vertical position is kept, so only x changes.
            int y = this.fullBoardNum1.Location.Y;
            // ShowType "1" places the keyboard 50 px right of the price panel. ShowType "0" places
            // it at x 260. Any other value leaves it where it was.
            if (this.fullBoardNum1.ShowType == "1")
            {
                this.fullBoardNum1.Location = new Point(x, y);
            }
            else if (this.fullBoardNum1.ShowType == "0")
            {
                this.fullBoardNum1.Location = new Point(260, y);
            }
        }

        /// <summary>
        /// Runs when focus leaves the end price in touch mode. "12.5", ".5" and "+3" pass, while
        /// "1.2.3" and a lone "-" are cleared.
        /// </summary>
        private void txtEndPrice_Leave(object sender, EventArgs e)
        {
            // Allows an optional sign, digits and one dot. An empty box also matches and means no
            // limit.
            Regex rg = new Regex(@"^([-+]?(\d+\.?\d*|\.\d+))?$");
            if (!rg.IsMatch(this.txtEndPrice.Text.Trim()))
            {
                MessageHelper.ShowInfo("价格区间只能输入数字。", null);
                this.txtEndPrice.Text = "";
            }
            // dataVerify reads both boxes itself, so the text passed in does not change its
            // result.
            this.dataVerify(this.txtBeginPrice.Text.Trim());
        }

        private void txtBeginPrice_Leave(object sender, EventArgs e)
        {
            // The same pattern as for the end price.
            Regex rg = new Regex(@"^([-+]?(\d+\.?\d*|\.\d+))?$");
            if (!rg.IsMatch(this.txtBeginPrice.Text.Trim()))
            {
                MessageHelper.ShowInfo("价格区间只能输入数字。", null);
                this.txtBeginPrice.Text = "";
            }
            this.dataVerify(this.txtBeginPrice.Text.Trim());
        }

        private void txtEndPrice_Enter(object sender, EventArgs e)
        {
            this.fullBoardNum1.Visible = true;
            int x = this.PricePanel.Location.X + 50;
            int y = this.fullBoardNum1.Location.Y;
            if (this.fullBoardNum1.ShowType == "1")
            {
                this.fullBoardNum1.Location = new Point(x, y);
            }
            else if (this.fullBoardNum1.ShowType == "0")
            {
                this.fullBoardNum1.Location = new Point(260, y);
            }
        }

        /// <summary>
        /// Clears both prices only when both are set and the start is above the end. Either box
        /// empty leaves the range open on that side.
        /// </summary>
        private void dataVerify(string value)
        {
            this.fullBoardNum1.Visible = false;
            if (((!string.IsNullOrEmpty(this.txtBeginPrice.Text) && !string.IsNullOrEmpty(this.txtEndPrice.Text)) && (Convert.ToDouble(this.txtBeginPrice.Text) > Convert.ToDouble(this.txtEndPrice.Text))))
            {
                MessageHelper.ShowInfo("起始价格不能大于结束价格。", null);
                this.txtBeginPrice.Text = "";
                this.txtEndPrice.Text = "";
            }
        }

        /// <summary>
        /// The same checks run before each normal query, so typed but not yet validated text is
        /// also covered.
        /// </summary>
        private void OnEnterVerify(string BeginPrice, string EndPrice)
        {
            Regex rg = new Regex(@"^([-+]?(\d+\.?\d*|\.\d+))?$");
            // If either box fails the pattern, both are cleared, so start "abc" with end "50"
            // leaves no range at all.
            if (!rg.IsMatch(this.txtBeginPrice.Text.Trim()) || !rg.IsMatch(this.txtEndPrice.Text.Trim()))
            {
                MessageHelper.ShowInfo("价格区间只能输入数字。", null);
                this.txtBeginPrice.Text = "";
                this.txtEndPrice.Text = "";
            }
            if (((!string.IsNullOrEmpty(this.txtBeginPrice.Text) && !string.IsNullOrEmpty(this.txtEndPrice.Text)) && (Convert.ToDouble(this.txtBeginPrice.Text) > Convert.ToDouble(this.txtEndPrice.Text))))
            {
                MessageHelper.ShowInfo("起始价格不能大于结束价格。", null);
                this.txtBeginPrice.Text = "";
                this.txtEndPrice.Text = "";
            }
        }

        /// <summary>
        /// Clears only the focused box.
        /// </summary>
        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            if (this.txtFilter.Focused)
            {
                this.txtFilter.Text = "";
            }
            if (this.txtBeginPrice.Focused)
            {
                this.txtBeginPrice.Text = "";
            }
            if (this.txtEndPrice.Focused)
            {
                this.txtEndPrice.Text = "";
            }
        }

        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            this.fullBoardNum1.Visible = false;
        }

        /// <summary>
        /// The keyboard Enter key moves from filter to start price to end price, then hides the
        /// keyboard.
        /// </summary>
        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            // The filter is a composite control, so its inner textBox is the one that really holds
            // focus.
            if (this.txtFilter.textBox.Focused)
            {
                this.txtBeginPrice.Focus();
            }
            else if (this.txtBeginPrice.Focused)
            {
                this.txtEndPrice.Focus();
            }
            else if (this.txtEndPrice.Focused)
            {
                this.fullBoardNum1.Visible = false;
            }
        }

        /// <summary>
        /// Outside the filter box, a keyboard placed past x 300 is pulled back to x 260.
        /// </summary>
        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {
            if (!this.txtFilter.textBox.Focused)
            {
                // A keyboard past x 300 moves to x 260, and one at or left of x 300 keeps its x.
                this.fullBoardNum1.Location = new Point((this.fullBoardNum1.Location.X > 300) ? 260 : this.fullBoardNum1.Location.X, this.fullBoardNum1.Location.Y);
            }
        }

        /// <summary>
        /// Switching to the number pad outside the filter box moves the keyboard back beside the
        /// price panel, or to x 260 when it was past x 300.
        /// </summary>
        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            if (!this.txtFilter.textBox.Focused)
            {
                // Unlike eleEnClick, a keyboard at or left of x 300 goes to 50 px right of the
                // price panel rather than staying put.
                this.fullBoardNum1.Location = new Point((this.fullBoardNum1.Location.X > 300) ? 260 : (this.PricePanel.Location.X + 50), this.fullBoardNum1.Location.Y);
            }
        }

        /// <summary>
        /// components holds bdsInfo and imageList1, which InitializeComponent creates with that
        /// container. Child controls are disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout. The column Names set here are the keys used by Cells["..."]
        /// throughout the class, Check is added first so it is column 0, and the pager starts at
        /// page 1 with 100 rows per page.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BravoVo.QueryItemDisplay));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.bdsInfo = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageItemBrand = new System.Windows.Forms.TabPage();
            this.treeItemBrand = new System.Windows.Forms.TreeView();
            this.tabPageItemCls = new System.Windows.Forms.TabPage();
            this.treeItemCls = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.txtBeginPrice = new System.Windows.Forms.TextBox();
            this.txtEndPrice = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.PricePanel = new System.Windows.Forms.Panel();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.btn_ok = new BravoVo.UserControls.ImageButton();
            this.btn_search = new BravoVo.UserControls.ImageButton();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.fullBoardNum1 = new BravoVo.UserControls.FullBoardNum();
            this.dgvInfo = new System.Windows.Forms.DataGridView();
            this.Check = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.OrderNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RetailPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VipPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PromotionPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BrandName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProductPlace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VipName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Mobile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OperName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OperDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txtFilter = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pagerControl1 = new BravoVo.UserControls.PagerControl();
            ((System.ComponentModel.ISupportInitialize) (this.bdsInfo)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageItemBrand.SuspendLayout();
            this.tabPageItemCls.SuspendLayout();
            this.PricePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.dgvInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (246)))), ((int) (((byte) (246)))), ((int) (((byte) (246)))));
            this.label1.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte) (134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (51)))), ((int) (((byte) (51)))), ((int) (((byte) (51)))));
            this.label1.Location = new System.Drawing.Point(0x4b, 0x2d);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0x42, 20);
            this.label1.TabIndex = 0x56;
            this.label1.Text = "商品(F1)";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageItemBrand);
            this.tabControl.Controls.Add(this.tabPageItemCls);
            this.tabControl.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.tabControl.Location = new System.Drawing.Point(7, 80);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(200, 467);
            this.tabControl.TabIndex = 0x61;
            this.tabControl.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl_DrawItem);
            // 
            // tabPageItemBrand
            // 
            this.tabPageItemBrand.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (242)))), ((int) (((byte) (249)))), ((int) (((byte) (255)))));
            this.tabPageItemBrand.Controls.Add(this.treeItemBrand);
            this.tabPageItemBrand.Location = new System.Drawing.Point(4, 0x19);
            this.tabPageItemBrand.Name = "tabPageItemBrand";
            this.tabPageItemBrand.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageItemBrand.Size = new System.Drawing.Size(0xc0, 0x1b6);
            this.tabPageItemBrand.TabIndex = 1;
            this.tabPageItemBrand.Text = "品牌(F2)";
            // 
            // treeItemBrand
            // 
            this.treeItemBrand.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeItemBrand.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeItemBrand.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (68)))), ((int) (((byte) (68)))), ((int) (((byte) (68)))));
            this.treeItemBrand.Location = new System.Drawing.Point(3, 3);
            this.treeItemBrand.Name = "treeItemBrand";
            this.treeItemBrand.Size = new System.Drawing.Size(0xba, 0x1b0);
            this.treeItemBrand.TabIndex = 0;
            // 
            // tabPageItemCls
            // 
            this.tabPageItemCls.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (242)))), ((int) (((byte) (249)))), ((int) (((byte) (255)))));
            this.tabPageItemCls.Controls.Add(this.treeItemCls);
            this.tabPageItemCls.Location = new System.Drawing.Point(4, 0x19);
            this.tabPageItemCls.Name = "tabPageItemCls";
            this.tabPageItemCls.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageItemCls.Size = new System.Drawing.Size(0xc0, 0x1b6);
            this.tabPageItemCls.TabIndex = 0;
            this.tabPageItemCls.Text = "类别(F3)";
            // 
            // treeItemCls
            // 
            this.treeItemCls.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeItemCls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeItemCls.Location = new System.Drawing.Point(3, 3);
            this.treeItemCls.Name = "treeItemCls";
            this.treeItemCls.Size = new System.Drawing.Size(0xba, 0x1b0);
            this.treeItemCls.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "treehide.png");
            this.imageList1.Images.SetKeyName(1, "treeopen.png");
            this.imageList1.Images.SetKeyName(2, "treenote.png");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte) (134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (51)))), ((int) (((byte) (51)))), ((int) (((byte) (51)))));
            this.label2.Location = new System.Drawing.Point(10, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0x5a, 20);
            this.label2.TabIndex = 0x63;
            this.label2.Text = "价格区间(F4)";
            // 
            // txtBeginPrice
            // 
            this.txtBeginPrice.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte) (134)));
            this.txtBeginPrice.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (51)))), ((int) (((byte) (51)))), ((int) (((byte) (51)))));
            this.txtBeginPrice.Location = new System.Drawing.Point(0x71, 6);
            this.txtBeginPrice.Name = "txtBeginPrice";
            this.txtBeginPrice.Size = new System.Drawing.Size(0x34, 0x18);
            this.txtBeginPrice.TabIndex = 100;
            // 
            // txtEndPrice
            // 
            this.txtEndPrice.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte) (134)));
            this.txtEndPrice.Location = new System.Drawing.Point(0xb5, 6);
            this.txtEndPrice.Name = "txtEndPrice";
            this.txtEndPrice.Size = new System.Drawing.Size(50, 0x18);
            this.txtEndPrice.TabIndex = 0x65;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (51)))), ((int) (((byte) (51)))), ((int) (((byte) (51)))));
            this.label3.Location = new System.Drawing.Point(0xa8, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 0x66;
            this.label3.Text = "-";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte) (134)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (51)))), ((int) (((byte) (51)))), ((int) (((byte) (51)))));
            this.label4.Location = new System.Drawing.Point(0xeb, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(0x17, 20);
            this.label4.TabIndex = 0x67;
            this.label4.Text = "元";
            // 
            // PricePanel
            // 
            this.PricePanel.BackColor = System.Drawing.Color.White;
            this.PricePanel.Controls.Add(this.label2);
            this.PricePanel.Controls.Add(this.label4);
            this.PricePanel.Controls.Add(this.txtBeginPrice);
            this.PricePanel.Controls.Add(this.label3);
            this.PricePanel.Controls.Add(this.txtEndPrice);
            this.PricePanel.Location = new System.Drawing.Point(420, 0x26);
            this.PricePanel.Name = "PricePanel";
            this.PricePanel.Size = new System.Drawing.Size(0x100, 0x21);
            this.PricePanel.TabIndex = 0x68;
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = BravoVo.Properties.Resources.btnwhite;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = BravoVo.Properties.Resources.btnwhite;
            this.btn_close.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.btn_close.ForeColor = System.Drawing.SystemColors.Desktop;
            this.btn_close.IsActive = 0;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(((int) (((byte) (51)))), ((int) (((byte) (51)))), ((int) (((byte) (51)))));
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(0x2b3, 0x22b);
            this.btn_close.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 0x25);
            this.btn_close.TabIndex = 0x95;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.BackColor = System.Drawing.Color.Transparent;
            this.btn_ok.Content = "确定(Enter)";
            this.btn_ok.DefaultBgImage = BravoVo.Properties.Resources.btnBlue;
            this.btn_ok.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.btn_ok.ForeColor = System.Drawing.Color.White;
            this.btn_ok.Location = new System.Drawing.Point(0x242, 0x22b);
            this.btn_ok.Margin = new System.Windows.Forms.Padding(0);
            this.btn_ok.MoueseHoverBgImage = ((System.Drawing.Image) (resources.GetObject("btn_ok.MoueseHoverBgImage")));
            this.btn_ok.MouseClickImage = ((System.Drawing.Image) (resources.GetObject("btn_ok.MouseClickImage")));
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(100, 0x25);
            this.btn_ok.TabIndex = 0x94;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_search
            // 
            this.btn_search.BackColor = System.Drawing.Color.Transparent;
            this.btn_search.Content = "查询(F5)";
            this.btn_search.DefaultBgImage = BravoVo.Properties.Resources.bg_search;
            this.btn_search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.btn_search.ForeColor = System.Drawing.Color.White;
            this.btn_search.Location = new System.Drawing.Point(0x2ae, 0x25);
            this.btn_search.Margin = new System.Windows.Forms.Padding(0);
            this.btn_search.MoueseHoverBgImage = ((System.Drawing.Image) (resources.GetObject("btn_search.MoueseHoverBgImage")));
            this.btn_search.MouseClickImage = ((System.Drawing.Image) (resources.GetObject("btn_search.MouseClickImage")));
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(0x5f, 0x20);
            this.btn_search.TabIndex = 0x96;
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "商品查询";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(800, 600);
            this.pageBorder1.TabIndex = 0x69;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(((int) (((byte) (97)))), ((int) (((byte) (116)))), ((int) (((byte) (140)))));
            // 
            // fullBoardNum1
            // 
            this.fullBoardNum1.Location = new System.Drawing.Point(480, 70);
            this.fullBoardNum1.Name = "fullBoardNum1";
            this.fullBoardNum1.ShowType = "1";
            this.fullBoardNum1.Size = new System.Drawing.Size(250, 200);
            this.fullBoardNum1.TabIndex = 0x97;
            // 
            // dgvInfo
            // 
            this.dgvInfo.AllowUserToAddRows = false;
            this.dgvInfo.AllowUserToDeleteRows = false;
            this.dgvInfo.AllowUserToResizeRows = false;
            this.dgvInfo.BackgroundColor = System.Drawing.Color.White;
            this.dgvInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvInfo.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (109)))), ((int) (((byte) (109)))), ((int) (((byte) (109)))));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int) (((byte) (246)))), ((int) (((byte) (247)))), ((int) (((byte) (251)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (246)))), ((int) (((byte) (247)))), ((int) (((byte) (251)))));
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInfo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvInfo.ColumnHeadersHeight = 0x23;
            this.dgvInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Check,
            this.OrderNo,
            this.Id,
            this.ItemName,
            this.Barcode,
            this.RetailPrice,
            this.VipPrice,
            this.PromotionPrice,
            this.BrandName,
            this.ProductPlace});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (44)))), ((int) (((byte) (44)))), ((int) (((byte) (44)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int) (((byte) (219)))), ((int) (((byte) (238)))), ((int) (((byte) (255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (44)))), ((int) (((byte) (44)))), ((int) (((byte) (44)))));
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvInfo.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvInfo.GridColor = System.Drawing.Color.Silver;
            this.dgvInfo.Location = new System.Drawing.Point(0xd5, 80);
            this.dgvInfo.MultiSelect = false;
            this.dgvInfo.Name = "dgvInfo";
            this.dgvInfo.ReadOnly = true;
            this.dgvInfo.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (219)))), ((int) (((byte) (238)))), ((int) (((byte) (255)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInfo.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvInfo.RowHeadersVisible = false;
            this.dgvInfo.RowHeadersWidth = 0x19;
            this.dgvInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.dgvInfo.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvInfo.RowTemplate.Height = 0x23;
            this.dgvInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvInfo.Size = new System.Drawing.Size(0x242, 0x1b5);
            this.dgvInfo.TabIndex = 0xae;
            this.dgvInfo.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvInfo_CellContentClick);
            // 
            // Check
            // 
            this.Check.HeaderText = ".";
            this.Check.Name = "Check";
            this.Check.ReadOnly = true;
            this.Check.Width = 50;
            // 
            // OrderNo
            // 
            this.OrderNo.DataPropertyName = "OrderNo";
            this.OrderNo.HeaderText = "序号";
            this.OrderNo.Name = "OrderNo";
            this.OrderNo.ReadOnly = true;
            this.OrderNo.Width = 50;
            // 
            // Id
            // 
            this.Id.DataPropertyName = "Id";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Id.DefaultCellStyle = dataGridViewCellStyle5;
            this.Id.HeaderText = "商品编码";
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            this.Id.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Id.Width = 80;
            // 
            // ItemName
            // 
            this.ItemName.DataPropertyName = "ItemName";
            this.ItemName.HeaderText = "商品名称";
            this.ItemName.Name = "ItemName";
            this.ItemName.ReadOnly = true;
            this.ItemName.Width = 270;
            // 
            // Barcode
            // 
            this.Barcode.DataPropertyName = "Barcode";
            this.Barcode.HeaderText = "国际条码";
            this.Barcode.Name = "Barcode";
            this.Barcode.ReadOnly = true;
            // 
            // RetailPrice
            // 
            this.RetailPrice.DataPropertyName = "RetailPrice";
            dataGridViewCellStyle6.Format = "F2";
            dataGridViewCellStyle6.NullValue = "0";
            this.RetailPrice.DefaultCellStyle = dataGridViewCellStyle6;
            this.RetailPrice.HeaderText = "零售价";
            this.RetailPrice.Name = "RetailPrice";
            this.RetailPrice.ReadOnly = true;
            this.RetailPrice.Width = 0x41;
            // 
            // VipPrice
            // 
            this.VipPrice.DataPropertyName = "VipPrice";
            dataGridViewCellStyle7.Format = "F2";
            dataGridViewCellStyle7.NullValue = "0";
            this.VipPrice.DefaultCellStyle = dataGridViewCellStyle7;
            this.VipPrice.HeaderText = "会员价";
            this.VipPrice.Name = "VipPrice";
            this.VipPrice.ReadOnly = true;
            this.VipPrice.Width = 0x41;
            // 
            // PromotionPrice
            // 
            this.PromotionPrice.DataPropertyName = "PromotionPrice";
            this.PromotionPrice.HeaderText = "特价";
            this.PromotionPrice.Name = "PromotionPrice";
            this.PromotionPrice.ReadOnly = true;
            this.PromotionPrice.Width = 0x55;
            // 
            // BrandName
            // 
            this.BrandName.DataPropertyName = "BrandName";
            this.BrandName.HeaderText = "品牌";
            this.BrandName.Name = "BrandName";
            this.BrandName.ReadOnly = true;
            this.BrandName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ProductPlace
            // 
            this.ProductPlace.DataPropertyName = "ProductPlace";
            this.ProductPlace.HeaderText = "产地";
            this.ProductPlace.Name = "ProductPlace";
            this.ProductPlace.ReadOnly = true;
            this.ProductPlace.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Id";
            this.dataGridViewTextBoxColumn1.HeaderText = "单据编号";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 180;
            // 
            // VipName
            // 
            this.VipName.DataPropertyName = "VipId";
            this.VipName.HeaderText = "会员卡号";
            this.VipName.Name = "VipName";
            this.VipName.ReadOnly = true;
            this.VipName.Width = 150;
            // 
            // Mobile
            // 
            this.Mobile.DataPropertyName = "Amount";
            this.Mobile.HeaderText = "交易金额";
            this.Mobile.Name = "Mobile";
            this.Mobile.ReadOnly = true;
            // 
            // OperName
            // 
            this.OperName.DataPropertyName = "OperName";
            this.OperName.HeaderText = "收银员";
            this.OperName.Name = "OperName";
            this.OperName.ReadOnly = true;
            // 
            // OperDate
            // 
            this.OperDate.DataPropertyName = "OperDate";
            this.OperDate.HeaderText = "交易时间";
            this.OperDate.Name = "OperDate";
            this.OperDate.ReadOnly = true;
            this.OperDate.Width = 130;
            // 
            // txtFilter
            // 
            this.txtFilter.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (197)))), ((int) (((byte) (197)))), ((int) (((byte) (197)))));
            this.txtFilter.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtFilter.Location = new System.Drawing.Point(157, 0x26);
            this.txtFilter.Margin = new System.Windows.Forms.Padding(0);
            this.txtFilter.MaxLength = 0x7fff;
            this.txtFilter.Multiline = false;
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.PasswordChar = '\0';
            this.txtFilter.ReadOnly = false;
            this.txtFilter.Size = new System.Drawing.Size(0x104, 0x23);
            this.txtFilter.TabIndex = 1;
            this.txtFilter.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtFilter.TextIndex = 0;
            this.txtFilter.UseSystemPasswordChar = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gainsboro;
            this.panel1.Location = new System.Drawing.Point(0, 80);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 1);
            this.panel1.TabIndex = 0xaf;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Gainsboro;
            this.panel2.Location = new System.Drawing.Point(0, 0x221);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(800, 1);
            this.panel2.TabIndex = 0xb0;
            // 
            // pagerControl1
            // 
            this.pagerControl1.Location = new System.Drawing.Point(0xd5, 0x205);
            this.pagerControl1.Name = "pagerControl1";
            this.pagerControl1.PageIndex = 1;
            this.pagerControl1.PageSize = 100;
            this.pagerControl1.RecordCount = 0;
            this.pagerControl1.Size = new System.Drawing.Size(0x242, 30);
            this.pagerControl1.TabIndex = 0xb1;
            // 
            // QueryItemDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (242)))), ((int) (((byte) (249)))), ((int) (((byte) (255)))));
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.pagerControl1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.fullBoardNum1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.dgvInfo);
            this.Controls.Add(this.btn_search);
            this.Controls.Add(this.btn_close);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.PricePanel);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryItemDisplay";
            this.ShowInTaskbar = false;
            this.Text = "商品查询";
            this.Load += new System.EventHandler(this.QueryItemDisplay_Load);
            ((System.ComponentModel.ISupportInitialize) (this.bdsInfo)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageItemBrand.ResumeLayout(false);
            this.tabPageItemCls.ResumeLayout(false);
            this.PricePanel.ResumeLayout(false);
            this.PricePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.dgvInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
