/*
 * Implements a product lookup dialog for the point of sale: the user narrows products by a filter
 * text, a brand or category tree and a price range, the results fill dgvInfo, and the chosen rows
 * are handed back through ItemIdList, SelectItemList, DtGift or ItemDisplayList when the form
 * closes with OK. The constructor records the mode strings _formType and _StrType, and these steer
 * nearly every later branch. For example, EXCHANGE and INTEGRALRESET fetch a DataTable from
 * VipClient, while other modes query ItemBLL and filter a List<Item>. QueryList is the single
 * query path, reached from the tree selections, the search button and the Enter and F5 keys;
 * GetSelectItem is the single exit path that fills the result lists. Touch mode shows the
 * fullBoardNum1 on-screen keypad and moves it between the filter box and the two price boxes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.IO.Ports;
using System.Threading;
using Quanerel.Core;
using DorraVik;
using CybeLix;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.SheetInfo;
using ZXing;
using ZXing.Common;
using BravoVo.UserControls.function;
using BravoVo.UserControls;
using PelroTor;

namespace BravoVo
{
    public partial class QueryItem : Form
    {
        /// <summary>
        /// type picks the query source and exit format, StrType turns on the check-box selection
        /// mode (null leaves it off), and ItemClsId is only read by the RetailItemSort branch of
        /// QueryItem_Load; vip values are passed unchanged to VipClient.
        /// </summary>
        public QueryItem(string type = null, string vipId = null, string vipClsId = null, double vipIntegral = 0d, string StrType = null, string ItemClsId = "")
        {
            InitializeComponent();          
            // Enlarges the layout when the first screen is wider than 1377 pixels. On a 1920-wide
            // screen, the form becomes 1000x800, the grid 770x667, and the lower divider moves to
            // y 745.
            if (Screen.AllScreens[0].Bounds.Width > 1377)
            {
                this.Width = 1000;
                this.Height = 800;
                panel2.Width = 1000;
                panel1.Width = 1000;
                panel2.Location = new Point(0, 745);
                dgvInfo.Width = 770;
                dgvInfo.Height = 667;
                pageBorder1.Size = new Size(1000, 800);
                tabControl.Height = 667;
                btn_close.Location = new Point(891, 755);
                btn_ok.Location = new Point(778,755);
            }
            // Both trees are built before the mode fields below are assigned, so the tree-building
            // code cannot depend on _formType or _StrType.
            Bind_ItemBrand();
            Bind_ItemCls();           
            _formType = type;
            _vipId = vipId;
            _vipClsId = vipClsId;
            _vipIntegral = vipIntegral;
            _StrType = StrType;
            _ItemClsId = ItemClsId;
            fullBoardNum1.Visible = false;
            this.FindForm().StartPosition = FormStartPosition.CenterScreen;
            dgvInfo.AutoGenerateColumns = false;
            dgvInfo.RowHeadersVisible = false;
            dgvInfo.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            
            // Exchange mode hides the row number column and the price range, then moves the search
            // button next to the filter box.
            if (_formType == "EXCHANGE")
            {
                dgvInfo.Columns["OrderNo"].Visible = false;
                PricePanel.Visible = false;
                // Designer values give x = 157 + 260 + 10 = 427 and y = 38 + 35/2 - 32/2 = 38 + 17
                // - 16 = 39 (integer division), so the button sits 10 pixels to the right of the
                // filter box and is centred on it vertically.
                int x = txtFilter.Location.X + txtFilter.Width + 10;
                int y = txtFilter.Location.Y + (txtFilter.Height / 2) - (btn_search.Height / 2);
                btn_search.Location = new Point(x, y);
            }

            // A setting value of "0" turns touch mode on; any other value leaves it off. Only in
            // touch mode do the three text boxes show and hide the keypad as they gain and lose
            // focus.
            isTouch = BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0" ? true : false;
            if (isTouch)
            {
                fullBoardNum1.Visible = true;
                this.txtFilter.Enter += new EventHandler(txtFilter_Enter);
                this.txtFilter.Leave += new EventHandler(txtFilter_Leave);
                this.txtBeginPrice.Enter += new EventHandler(txtBeginPrice_Enter);
                this.txtBeginPrice.Leave += new EventHandler(txtBeginPrice_Leave);
                this.txtEndPrice.Enter += new EventHandler(txtEndPrice_Enter);
                this.txtEndPrice.Leave += new EventHandler(txtEndPrice_Leave);
            }
            
            // The keypad handlers are wired in every mode, even though the keypad is only made
            // visible in touch mode.
            fullBoardNum1.eleClearClick += new EventHandler(fullBoardNum1_eleClearClick);
            fullBoardNum1.elecloseClick += new EventHandler(fullBoardNum1_elecloseClick);
            fullBoardNum1.eleenterClick += new EventHandler(fullBoardNum1_eleenterClick);
            fullBoardNum1.eleEnClick += new EventHandler(fullBoardNum1_eleEnClick);
            fullBoardNum1.eleNumClick += new EventHandler(fullBoardNum1_eleNumClick);
        }
        #region agrs
        #region 属性
        /// <summary>
        /// Holds the result of the last non-exchange query; GetSelectItem looks up full Item
        /// objects here by Id and barcode, so it must match what the grid shows.
        /// </summary>
        private List<Item> itemList = new List<Item>();             //按条件查询的结果list
        /// <summary>
        /// Filled by GetSelectItem and cleared at the start of each call. In EXCHANGE and
        /// INTEGRALRESET modes each entry is "Id#Barcode"; otherwise it is the Id alone.
        /// </summary>
        private List<string> itemIdList = new List<string>();       //返回itemId的Id集合
        /// <summary>
        /// Filled alongside itemIdList with every Item in itemList whose Id and barcode equal a
        /// chosen row's; zero or several matches per row are possible.
        /// </summary>
        private List<Item> selectItemList = new List<Item>();       //返回商品的list集合

        /// <summary>
        /// 返回itemId的Id集合
        /// </summary>
        /// <returns></returns>
        public List<string> ItemIdList
        {
            get { return this.itemIdList; }
            set { this.itemIdList = value; }
        }

        /// <summary>
        /// 返回商品的list集合
        /// </summary>
        public List<Item> SelectItemList
        {
            get { return this.selectItemList; }
            set { this.selectItemList = value; }
        }

        /// <summary>
        /// Replaced on each EXCHANGE or INTEGRALRESET query by the table returned from VipClient,
        /// and bound straight to the grid.
        /// </summary>
        private DataTable dtGift = new DataTable();

        public DataTable DtGift
        {
            get { return this.dtGift; }
            set { this.dtGift = value; }
        }

        /// <summary>
        /// Invoked with the single DataRow when an exchange or integral-reset query returns exactly
        /// one row.
        /// </summary>
        public AfterSelectItem AfterSelectItem;

        public bool isTouch;

        /// <summary>
        /// Used only in DisplaySet mode. It is created lazily on the first check, holds one entry
        /// per Id and barcode pair, and is used to re-check rows after each re-query.
        /// </summary>
        public List<ItemDisplay> ItemDisplayList { get; set; }
        #endregion

        #region 参数

        //from route parameter
        private string _formType = string.Empty;

        private string _vipId = string.Empty;

        private string _vipClsId = string.Empty;

        private double _vipIntegral;

        /// <summary>
        /// 商品查询窗口类型:CHECK(盘点)
        /// </summary>
        private string _StrType = string.Empty;

        /// <summary>
        /// Compared against category Ids, and also against tree node names, when a RetailItemSort
        /// form opens.
        /// </summary>
        private string _ItemClsId = string.Empty;

        /// <summary>
        /// Holds the filter text seen by the previous TxtFilter_KeyUp call.
        /// </summary>
        public string LastInputStr = string.Empty;

        /// <summary>
        /// Started after each Enter key and read by the next Up or Down key, so it measures the gap
        /// between the two presses.
        /// </summary>
        private Stopwatch watch = new Stopwatch();

        #endregion

        #endregion

        #region events

        #region dgvInfo
        /// <summary>
        /// Created in QueryItem_Load and placed inside the grid over the header of column 0; it is
        /// hidden when _StrType is null.
        /// </summary>
        private CheckBox HeaderCheckBox;        //dataGridViewr表头checkBox  

        /// <summary>
        /// Header CheckBox的Mouse Click事件
        /// </summary>
        private void HeaderCheckBox_MouseClick(object sender, MouseEventArgs e)
        {
            HeaderCheckBoxClick((CheckBox)sender);
        }

        /// <summary>
        /// 单行check事件
        /// </summary>

        private void dgvInfo_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on header cells (row -1) and row headers (column -1) are ignored.
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
                return;
            // With no _StrType, selection goes by highlighted rows, so the check column and the
            // header box are hidden instead of toggled.
            if (this._StrType == null)
            {
                dgvInfo.Columns[0].Visible = false;
                HeaderCheckBox.Visible = false;
                return;
            }
            // The Check column has no DataPropertyName, so its value lives only in the grid and is
            // lost whenever the DataSource is replaced.
            DataGridViewCheckBoxCell cc = (DataGridViewCheckBoxCell)dgvInfo.Rows[e.RowIndex].Cells["Check"];
            // wasChecked is the value before this click. A null cell counts as unchecked, so the first
            // click checks it.
            bool wasChecked = (cc.Value == null ? false : bool.Parse(cc.Value.ToString()));
            // Toggles the cell: a null or false value becomes true, and true becomes false.
            cc.Value = !wasChecked ? true : false;  //图片的Check传给当好的check值
            // In DisplaySet mode, the toggled row is mirrored into ItemDisplayList, keyed by the
            // trimmed Id and barcode taken from the row.
            if (_StrType == "DisplaySet")//追加商品陈列方式 "DisplaySet" 要求显示传参_StrType   
            {
                string id = BaseUtil.VarToStr(dgvInfo.Rows[e.RowIndex].Cells["Id"].Value, "").Trim();
                string barccode = BaseUtil.VarToStr(dgvInfo.Rows[e.RowIndex].Cells["Barcode"].Value, "").Trim();
                if (!wasChecked)//添加checked框
                {
                    if (ItemDisplayList == null)
                    {
                        ItemDisplayList = new List<ItemDisplay>();
                    }
                    // The Any check keeps one entry per pair, so checking the same row twice
                    // leaves only one entry.
                    if (!ItemDisplayList.Any(x => BaseUtil.VarToStr(x.Id).Trim() == id && BaseUtil.VarToStr(x.Barcode) == barccode))
                    {
                        ItemDisplay itemDisplay = new ItemDisplay() { Id = id, Barcode = barccode };
                        ItemDisplayList.Add(itemDisplay);
                    }
                }
                else//取消checked框
                {
                    // When a row is unchecked, only the first matching entry is removed; if
                    // nothing matches, the list is left as it is.
                    if (ItemDisplayList != null && ItemDisplayList.Count > 0)
                    {
                        if (ItemDisplayList.Any(x => BaseUtil.VarToStr(x.Id).Trim() == id && BaseUtil.VarToStr(x.Barcode) == barccode))
                        {
                            List<ItemDisplay> ei = ItemDisplayList.Where(x => BaseUtil.VarToStr(x.Id).Trim() == id && BaseUtil.VarToStr(x.Barcode) == barccode).ToList();
                            ItemDisplayList.Remove(ei[0]);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// CheckBox的CurrentCellDirtyStateChanged
        /// </summary>
        private void dgvInfo_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            if (dgv != null)
            {
                // Commits the check box edit right away, so the cell value changes on the click
                // itself instead of waiting for the current cell to change.
                dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// DataGridView的CellPainting(设置头部复选框的位置固定)
        /// </summary>
        private void dgvInfo_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the header cell of column 0 repositions the box, so the box follows that header
            // when it scrolls or resizes.
            if (e.RowIndex == -1 && e.ColumnIndex == 0)
                ResetHeaderCheckBoxLocation(e.ColumnIndex, e.RowIndex);
        }

        /// <summary>
        /// 重新设置HeaderView CheckBox位置
        /// </summary>
        private void ResetHeaderCheckBoxLocation(int ColumnIndex, int RowIndex)
        {
            //得到表头位置信息
            Rectangle headerRectangle = dgvInfo.GetCellDisplayRectangle(ColumnIndex, RowIndex, true);

            Point headerLocation = new Point();
            // Centres the box in the header cell, shifted by one pixel. A 50x35 header and a 15x15
            // box give X = left + 35/2 + 1 = left + 18 and Y = top + 20/2 + 1 = top + 11.
            headerLocation.X = headerRectangle.Location.X + (headerRectangle.Width - HeaderCheckBox.Width) / 2 + 1;
            headerLocation.Y = headerRectangle.Location.Y + (headerRectangle.Height - HeaderCheckBox.Height) / 2 + 1;

            HeaderCheckBox.Location = headerLocation;  //根据自己需要设置
        }

        /// <summary>
        /// HeaderCheckBox点击事件
        /// </summary>
        private void HeaderCheckBoxClick(CheckBox HCheckBox)
        {
            // Copies the header box state to every row, including rows the user never scrolled to.
            foreach (DataGridViewRow dr in dgvInfo.Rows)
            {
                // Writes the header state straight into each row's Check cell, overwriting any
                // per-row checks made earlier.
                dr.Cells["Check"].Value = HCheckBox.Checked;     //row的check赋值

                if (_StrType == "DisplaySet")//追加商品陈列方式 "DisplaySet"   要求显示传参_StrType   
                {
                    string id = BaseUtil.VarToStr(dr.Cells["Id"].Value, "").Trim();
                    string barccode = BaseUtil.VarToStr(dr.Cells["Barcode"].Value, "").Trim();
                    // In DisplaySet mode, checking the header adds every visible pair to
                    // ItemDisplayList, skipping pairs already present; unchecking it removes the
                    // first match for each row.
                    if (HCheckBox.Checked)
                    {
                        if (ItemDisplayList == null)
                        {
                            ItemDisplayList = new List<ItemDisplay>();
                        }
                        if (!ItemDisplayList.Any(x => BaseUtil.VarToStr(x.Id).Trim() == id && BaseUtil.VarToStr(x.Barcode) == barccode))
                        {
                            ItemDisplay itemDisplay = new ItemDisplay() { Id = id, Barcode = barccode };
                            ItemDisplayList.Add(itemDisplay);
                        }
                    }
                    else
                    {
                        if (ItemDisplayList != null && ItemDisplayList.Count > 0)
                        {
                            if (ItemDisplayList.Any(x => BaseUtil.VarToStr(x.Id).Trim() == id && BaseUtil.VarToStr(x.Barcode) == barccode))
                            {
                                List<ItemDisplay> ei = ItemDisplayList.Where(x => BaseUtil.VarToStr(x.Id).Trim() == id && BaseUtil.VarToStr(x.Barcode) == barccode).ToList();
                                ItemDisplayList.Remove(ei[0]);
                            }
                        }
                    }
                }
            }
            // Redraws the cell being edited so it shows the value written by the loop.
            dgvInfo.RefreshEdit();
        }
        #endregion

        #region query load
        /// <summary>
        /// form load事件
        /// </summary>
        private void QueryItem_Load(object sender, EventArgs e)
        {
            // Columns 5 to 7 are StartIntegral, EndIntegral and ItemQty in the designer order;
            // they are hidden by default and shown only for integral reset.
            if (_formType == "INTEGRALRESET")
            {
                dgvInfo.Columns[5].Visible = true;
                dgvInfo.Columns[6].Visible = true;
                dgvInfo.Columns[7].Visible = true;
            }
            //add header CheckBox column
            if (!this.DesignMode)
            {
                // The header box is added as a child control of the grid, so its Location is
                // measured in grid coordinates.
                HeaderCheckBox = new CheckBox();
                HeaderCheckBox.Size = new Size(15, 15);
                this.dgvInfo.Controls.Add(HeaderCheckBox);
                // With no _StrType, the check column stays hidden and none of the check-box
                // handlers are attached.
                if (this._StrType == null)
                {
                    dgvInfo.Columns[0].Visible = false;
                    HeaderCheckBox.Visible = false;
                }
                else
                {
                    // The paint and dirty-state handlers are attached only in check mode, because
                    // they use HeaderCheckBox and the Check cells.
                    HeaderCheckBox.MouseClick += new MouseEventHandler(HeaderCheckBox_MouseClick);
                    dgvInfo.CurrentCellDirtyStateChanged += new EventHandler(dgvInfo_CurrentCellDirtyStateChanged);
                    dgvInfo.CellPainting += new DataGridViewCellPaintingEventHandler(dgvInfo_CellPainting);
                }
            }
            treeItemCls.ExpandAll();
            treeItemBrand.ExpandAll();
            // The grid starts empty; rows appear only once QueryList runs.
            dgvInfo.DataSource = null;
            // RetailItemSort opens already locked onto one category: the category tab is selected
            // and the tab control is disabled, so the user cannot switch to brands.
            if (_StrType == "RetailItemSort" && _ItemClsId != "")
            {
                tabControl.SelectedTab = tabPageItemCls;
                tabControl.Enabled = false;
                // Looks first among the direct children of the top node, comparing the Id held in
                // each node's Tag.
                for (int i = 0; i < treeItemCls.TopNode.Nodes.Count; i++)
                {
                    if ((treeItemCls.TopNode.Nodes[i].Tag as JalnoVo.ItemCls).Id == _ItemClsId)
                    {
                        treeItemCls.SelectedNode = treeItemCls.TopNode.Nodes[i];
                        return;
                    }
                }
                // If no direct child matches, searches the whole tree by node Name, which
                // GenItemClsTreeNode sets to the category Id; if nothing is found, the selection
                // becomes null.
                treeItemCls.SelectedNode = treeItemCls.TopNode.Nodes.Find(_ItemClsId, true).FirstOrDefault() as TreeNode;
            }
            else
            {
                // Otherwise, each tree starts on its root node, whose Tag has an empty Id and so
                // sets no filter.
                if (treeItemBrand.Nodes.Count > 0)
                    treeItemBrand.SelectedNode = treeItemBrand.Nodes[0];
                if (treeItemCls.Nodes.Count > 0)
                    treeItemCls.SelectedNode = treeItemCls.Nodes[0];
            }

            // These handlers are attached after the SelectedNode assignments above, so those
            // initial selections do not start a query; every later selection re-queries and keeps
            // focus in the tree.
            treeItemBrand.AfterSelect += (o, args) =>
            {
                this.QueryList(_formType);
                this.treeItemBrand.Focus();
            };
            treeItemCls.AfterSelect += (o, args) =>
            {
                this.QueryList(_formType);
                this.treeItemCls.Focus();
            };
            // Grey marks the filter box's placeholder text; txtFilter_Enter sets it back to black.
            txtFilter.ForeColor = Color.Gray;
            this.txtFilter.Focus();
            this.treeItemBrand.ImageList = imageList1;
            this.treeItemCls.ImageList = imageList1;
        }
        #endregion

        #region item query
        #region queryList

        /// <summary>
        /// 查询商品
        /// 盘点格式同其他格式
        /// </summary>
        /// <param name="formType">窗口类型</param>
        public void QueryList(string formType)
        {
            // Read once; its membership in the arrays below decides which ItemStatus codes are
            // dropped from the result.
            var sheetType = SheetAgent.sheetType;

            // 在线状态的单据 线下状态的商品不进入单据
            string[] onLineSheetTypeArray = { "RT" };
            // 线下
            string[] offLineSheetTypeArray = { "" };
            // 全部
            string[] allBillSheetTypeArray = { "" };

            // The placeholder text counts as no filter, so an untouched box queries without a text
            // condition.
            string Filter = "";
            if (txtFilter.Text != "商品编码/国际条码/助记码/商品名称")
            {
                Filter = txtFilter.Text.Trim();
            }

            // A filter containing special characters stops the query before any data source is
            // called, and the grid keeps its old rows.
            if (PosBaseUnit.IsSpecialChar(Filter))
            {
                MessageHelper.ShowInfo("输入值不能包含特殊字符！");
                 return;
            }
            // Exchange and integral-reset queries need a connection; when offline, only a message
            // is shown, and the grid, dtGift and itemList are not changed.
            if (formType == "EXCHANGE")
            {
                //执行积分兑换
                if (MenuSetting.MainMenuForm.isInternet)
                {
                    VipClient client = new VipClient();
                    dtGift = client.GetGiftByIntegralExchange(this._vipId, User.posBranchId, this._vipClsId, this._vipIntegral, Filter, SelectedItemBrandId, SelectedItemClsId);
                    //需要过滤储值卡的商品
                    List<Item> listreserveitem = new List<Item>();
                    listreserveitem.AddRange(BufferList.reserveItem.ToArray());
                    // The reserve-item restriction applies only when the switch is on, the reserve
                    // list has entries and the gift table has rows; in that case, any gift whose
                    // Id is not in the reserve list is removed.
                    if (dtGift != null && dtGift.Rows.Count > 0 && BufferList.OnlySaleReserveItem && listreserveitem.Any())
                    {
                        // Walks backwards so that RemoveAt does not shift rows that have not yet
                        // been checked.
                        for (int i = dtGift.Rows.Count - 1; i >= 0; i--)
                        {
                            string itemid = dtGift.Rows[i]["Id"].VarToStr();
                            if (listreserveitem.All(r => r.Id.VarToStr() != itemid))
                            {
                                dtGift.Rows.RemoveAt(i);
                            }
                        }
                        dtGift.AcceptChanges();
                    }
                    dgvInfo.DataSource = dtGift;
                    // When exactly one gift matches, AfterSelectItem receives that row at once;
                    // with zero or several rows, nothing is sent.
                    if (AfterSelectItem != null && dtGift.Rows.Count == 1)
                    {
                        AfterSelectItem(dtGift.Rows[0]);
                    }
                }
                else
                {
                    MessageHelper.ShowInfo("离线状态下，无法查询商品。");
                    return;
                }
            }
            else if (formType == "INTEGRALRESET")
            {
                if (MenuSetting.MainMenuForm.isInternet)
                {
                    VipClient client = new VipClient();
                    // Uses the same parameters as the exchange query, but without the reserve-item
                    // filter, and also hands a single match to AfterSelectItem.
                    dtGift = client.GetIntrgralResetRuleItem(this._vipId, User.posBranchId, this._vipClsId, this._vipIntegral, Filter, SelectedItemBrandId, SelectedItemClsId);
                    dgvInfo.DataSource = dtGift;
                    if (AfterSelectItem != null && dtGift.Rows.Count == 1)
                    {
                        AfterSelectItem(dtGift.Rows[0]);
                    }
                }
                else
                {
                    MessageHelper.ShowInfo("离线状态下，无法查询商品。");
                    return;
                }
            }
            else
            {
                // OnEnterVerify may clear both price boxes, so the query below reads the box texts
                // again instead of these trimmed copies.
                string beginPrice = txtBeginPrice.Text.Trim();
                string endPrice = txtEndPrice.Text.Trim();
                OnEnterVerify(beginPrice, endPrice);
                // Brand and category Ids come from SelectedItemBrandId and SelectedItemClsId, so
                // only the filter of the active tab is sent, and the other is an empty string.
                itemList = new ItemBLL().GetItemList(Filter, SelectedItemBrandId, SelectedItemClsId, txtBeginPrice.Text, txtEndPrice.Text, User.posBranchId, this._StrType);
                // Outside DisplaySet mode, the results are limited to items whose ItemClsId is in
                // BufferList.canShowCls.
                if (this._StrType != "DisplaySet")  //因为商品选择陈列商品时也需要用到此sql，所以把过滤筛选的条件加在这里
                {
                    itemList = itemList.Where(t => BufferList.canShowCls.AsParallel().Contains(t.ItemClsId)).ToList();
                   //pos 设置 不显示4s店商品
                    if (_formType== "RetailPos")
                    {
                        // In RetailPos mode, when PosSettingNotShowItem has entries, items whose
                        // Id matches an entry of PosSettingNotRetailItem are dropped; both sides
                        // are lower-cased, so "A01" and "a01" count as equal.
                        if (BufferList.PosSettingNotShowItem != null && BufferList.PosSettingNotShowItem.Any())
                        {
                            itemList = itemList.Where(p => !BufferList.PosSettingNotRetailItem.Any(a => a.ToLower().Equals(p.Id.VarToStr().ToLower()))).ToList();
                        }
                        
                    }
                }
                // The three status filters stack. For sheetType "RT", the online rule drops status
                // "4", and because "RT" is not in the all-bill array, status "2" is dropped too.
                if (offLineSheetTypeArray.Contains(sheetType))      // 商品需满足 线下
                {
                    itemList = itemList.Where(w => w.ItemStatus != "1").ToList();
                }

                if (onLineSheetTypeArray.Contains(sheetType))       // 商品需满足 线上
                {
                    itemList = itemList.Where(w => w.ItemStatus != "4").ToList();
                }

                if (!allBillSheetTypeArray.Contains(sheetType))     // 不满足 全部
                {
                    itemList = itemList.Where(w => w.ItemStatus != "2").ToList(); // 排除交易关闭的商品
                }
                // The two rules below exclude each other: a "PA" sheet keeps only items with
                // POSAdjustPriceFlag "1", and the reserve-only switch is checked only when the
                // sheet is not "PA".
                if (SheetAgent.sheetType.Equals("PA", StringComparison.OrdinalIgnoreCase))
                {
                    itemList = itemList.Where(w => w.POSAdjustPriceFlag == "1").ToList(); // 允许在POS调价的显示
                }
                else if (!"ReserveItem".Equals(_StrType, StringComparison.OrdinalIgnoreCase) && SheetAgent.sheetType.Equals("RT", StringComparison.OrdinalIgnoreCase) && BufferList.OnlySaleReserveItem) //开启只能售卖储值商品开关
                {
                    // Applies to "RT" sheets with the switch on, unless the form itself was opened
                    // in ReserveItem mode.
                    itemList = itemList.Where(w => w.IsReserve == true).ToList();
                }

                // The grid binds to TempEntuty rows built from itemList, so the row order matches
                // itemList.
                List<TempEntuty> tempList = new List<TempEntuty>();
                tempList = TempList(itemList);
                dgvInfo.DataSource = tempList;
                // Rebinding clears the unbound Check column, so in DisplaySet mode the rows
                // already in ItemDisplayList are checked again by Id and barcode.
                if (this._StrType == "DisplaySet" && ItemDisplayList != null && ItemDisplayList.Count > 0 && tempList != null && tempList.Count > 0)         //商品陈列方式 "DisplaySet"  循环给当前商品陈列了的商品row添加复选框为true
                {
                    foreach (DataGridViewRow dr in dgvInfo.Rows)
                    {
                        var id = BaseUtil.VarToStr(dr.Cells["Id"].Value, "").Trim();
                        var barccode = BaseUtil.VarToStr(dr.Cells["Barcode"].Value, "").Trim();
                        if (ItemDisplayList.Any(x => BaseUtil.VarToStr(x.Id).Trim() == id && BaseUtil.VarToStr(x.Barcode) == barccode))
                        {
                            dr.Cells["Check"].Value = true;
                        }
                    }
                    // Ends the edit so the restored check values are committed before the grid
                    // takes focus.
                    dgvInfo.EndEdit();
                    dgvInfo.Select();
                }
            }
            
           dgvInfo.Focus();
        }
        /// <summary>
        /// 临时数组TempEntuty
        /// </summary>
        private List<TempEntuty> TempList(List<Item> listItem)
        {
            // Turns each Item into a TempEntuty row, copying the fields the grid shows.
            List<TempEntuty> list = new List<TempEntuty>();
            int i = 1;
            foreach (Item c in listItem)
            {
                TempEntuty entuty = new TempEntuty();
                // Row numbers start at 1 and follow the list order, so three items are numbered 1,
                // 2 and 3.
                entuty.OrderNo = i;
                entuty.Id = c.Id;
                entuty.ItemName = c.ItemName;
                entuty.Barcode = c.BarCode;
                entuty.ItemSize = c.ItemSize;
                entuty.VipPrice = c.ViplPrice;
                entuty.RetailPrice = c.RetailPrice;
                // A promotion price of 0 shows as an empty cell; any other value, such as 8.5,
                // shows its ToString text.
                entuty.PromotionPrice = c.PromotionPrice == 0 ? "" : c.PromotionPrice.ToString();
                entuty.BrandName = c.ItemBrandName;
                entuty.ProductPlace = c.ProductPlace;
                list.Add(entuty);
                i++;
            }
            return list;
        }
        #endregion
        #region 获取参数

        /// <summary>
        /// After the query, focus and selection go back to the filter box, so the next typed or
        /// scanned text replaces the old one.
        /// </summary>
        private void btn_search_Click(object sender, EventArgs e)
        {
            QueryList(_formType);
            txtFilter.Focus();
            txtFilter.SelectAll();
        }
        #endregion
        #endregion

        #region 点击
        private void btn_ok_Click(object sender, EventArgs e)
        {
            // The OK button uses the same path as Enter on the grid.
            GetSelectItem();
        }
        private void btn_close_Click(object sender, EventArgs e)
        {
            // Closes with Cancel and leaves the result lists as they were.
            this.FindForm().DialogResult = DialogResult.Cancel;
            this.FindForm().Close();
        }
        #endregion
        #endregion
        #region itemCls
        /// <summary>
        /// Bind_ItemCls
        /// </summary>
        public void Bind_ItemCls()
        {
            // The "所有类别" root carries an ItemCls with an empty Id, so selecting it sends no
            // category filter.
            ItemCls clsRoot = new ItemCls();
            clsRoot.Id = "";
            clsRoot.ItemClsName = "";
            TreeNode rootNode = new TreeNode();
            rootNode.Tag = clsRoot;
            rootNode.Text = "所有类别";
            // Top-level categories are those with no ParentId, PosSale not equal to "1", and an Id
            // in canShowCls; the canShowCls check is not repeated for child categories.
            foreach (ItemCls rootItemCls in ItemClsList.Where(t => t.ParentId.VarToStr().Length == 0 && t.PosSale != "1").Where(t => BufferList.canShowCls.AsParallel().Contains(t.Id)).ToList())
            {
                TreeNode node = GenItemClsTreeNode(rootItemCls);

                rootNode.Nodes.Add(node);
            }
            // Clears the tree first, so calling this again rebuilds the tree instead of adding a
            // second root.
            this.treeItemCls.Nodes.Clear();
            this.treeItemCls.Nodes.Add(rootNode);
            this.treeItemCls.ExpandAll();
        }

        /// <summary>
        /// 得到所有的商品类别
        /// </summary>
        private List<ItemCls> _itemClsList;
        /// <summary>
        ///     得到所有的商品类别
        /// </summary>
        public List<ItemCls> ItemClsList
        {
            get
            {
                // Loads on first use, and also loads again whenever the cached list is empty, so
                // an empty result makes every later access call ItemClsBLL().List() once more.
                if (this._itemClsList == null || this._itemClsList.Count == 0)
                {
                    this._itemClsList = new ItemClsBLL().List();
                }
                return this._itemClsList;
            }
        }

        /// <summary>
        /// 根据所选商品类别，查询商品
        /// </summary>
        public string SelectedItemClsId
        {
            get
            {
                TreeNode curNode = this.treeItemCls.SelectedNode;
                // Returns the category Id only while the category tab is active and a node with an
                // ItemCls tag is selected; otherwise it returns "".
                if (this.tabControl.SelectedTab == this.tabPageItemCls && curNode != null && curNode.Tag is ItemCls)
                {
                    return (curNode.Tag as ItemCls).Id;
                }
                return "";
            }
        }

        /// <summary>
        /// 生成ItemCls的Tree
        /// </summary>
        private TreeNode GenItemClsTreeNode(ItemCls parentItemCls)
        {
            var parentClsId = parentItemCls.Id;
            // Node text is "[Id]Name", so a category with Id "01" and name "Food" shows as
            // "[01]Food".
            TreeNode node = new TreeNode(string.Format("[{0}]{1}", parentItemCls.Id, parentItemCls.ItemClsName));
            node.ToolTipText = node.Text;
            node.Tag = parentItemCls;
            // Setting Name to the Id is what allows the Nodes.Find lookup in QueryItem_Load to
            // locate a category at any depth.
            node.Name = parentItemCls.Id;
            node.ImageIndex = imageList1.Images.IndexOfKey("treehide.png");
            // Recurses into each child whose ParentId equals this Id and whose PosSale is not "1",
            // so the depth of the tree follows the ParentId chain in the data.
            foreach (ItemCls itemCls in ItemClsList.Where(t => t.ParentId.VarToStr() == parentClsId.VarToStr() && t.PosSale != "1"))
            {
                node.Nodes.Add(GenItemClsTreeNode(itemCls));
            }
            return node;
        }
        #endregion
        #region itemBrand
        /// <summary>
        /// Bind_ItemBrand
        /// </summary>
        public void Bind_ItemBrand()
        {
            // The "所有品牌" root has an empty Id, so selecting it sends no brand filter.
            ItemBrand clsRoot = new ItemBrand();
            clsRoot.Id = "";
            clsRoot.ItemBrandName = "";
            TreeNode rootNode = new TreeNode();
            rootNode.Tag = clsRoot;
            rootNode.Text = "所有品牌";
            // Brands form a flat list: each brand becomes one child of the root, with no further
            // levels.
            foreach (ItemBrand rootItemBrand in ItemBrandList)
            {
                TreeNode node = GenItemBrandTreeNode(rootItemBrand);

                rootNode.Nodes.Add(node);
            }
            this.treeItemBrand.Nodes.Clear();
            this.treeItemBrand.Nodes.Add(rootNode);
            this.treeItemBrand.ExpandAll();
        }

        /// <summary>
        /// 得到所有的商品品牌
        /// </summary>
        private List<ItemBrand> _itemBrandList;
        /// <summary>
        ///     得到所有的商品品牌
        /// </summary>
        public List<ItemBrand> ItemBrandList
        {
            get
            {
                // Cached the same way as ItemClsList: an empty list loads again on the next
                // access.
                if (this._itemBrandList == null || this._itemBrandList.Count == 0)
                {
                    this._itemBrandList = new ItemBrandBLL().List();
                }
                return this._itemBrandList;
            }
        }

        /// <summary>
        /// 根据所选商品品牌，查询商品
        /// </summary>
        public string SelectedItemBrandId
        {
            get
            {
                TreeNode curNode = this.treeItemBrand.SelectedNode;
                // Returns the brand Id only while the brand tab is active, so at most one of the
                // brand and category filters is set at any time.
                if (this.tabControl.SelectedTab == this.tabPageItemBrand && curNode != null && curNode.Tag is ItemBrand)
                {
                    return (curNode.Tag as ItemBrand).Id;
                }
                return "";
            }
        }

        /// <summary>
        /// 生成ItemBarnd的Tree
        /// </summary>
        private TreeNode GenItemBrandTreeNode(ItemBrand itemBrand)
        {
            // Uses the same "[Id]Name" text as the category nodes, but sets no Name, so brand
            // nodes cannot be found by Nodes.Find.
            TreeNode node = new TreeNode(string.Format("[{0}]{1}", itemBrand.Id, itemBrand.ItemBrandName));
            node.ToolTipText = node.Text;
            node.Tag = itemBrand;
            node.ImageIndex = imageList1.Images.IndexOfKey("treehide.png");
            return node;
        }
        #endregion
        #region method
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            // Only key-down messages are handled here; every other message goes straight to the
            // base class.
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    //esc
                    case Keys.Escape:
                        // Escape closes without setting DialogResult and stops the arrow-key
                        // timer.
                        watch.Stop();
                        this.FindForm().Close();
                        break;
                    //f1
                    case Keys.F1:
                        txtFilter.Focus();
                        if (txtFilter.Text == "商品编码/国际条码/助记码/商品名称")
                        {
                            txtFilter.Text = "";
                        }
                        break;
                    //enter
                    case Keys.Enter:
                        // Enter searches when the grid does not have focus and returns the
                        // selection when it does; in both cases, it then returns focus to the
                        // filter box.
                        if (!dgvInfo.Focused)
                        {
                            Thread.Sleep(200);
                            QueryList(_formType);
                        }
                        else
                        {
                            GetSelectItem();
                            watch.Stop();
                        }
                        // The timer is restarted after every Enter, so the next Up or Down key
                        // measures how long after that Enter it arrived.
                        txtFilter.Focus();
                        txtFilter.SelectAll();
                        watch.Start();
                        Thread.Sleep(1);
                        break;
                    //f6
                    case Keys.F6:
                        txtFilter.Focus();
                        txtFilter.SelectAll();
                        break;
                    //F5
                    case Keys.F5:
                        // F5 waits 200 ms and then runs the same query as Enter.
                        Thread.Sleep(200);
                        QueryList(_formType);
                        break;
                    //品牌页(F2)
                    case Keys.F2:
                        // F2 and F3 switch tabs, which also switches which filter
                        // SelectedItemBrandId and SelectedItemClsId return.
                        tabControl.SelectedTab = tabPageItemBrand;
                        treeItemBrand.Focus();
                        break;
                    //商品类别页(F3)
                    case Keys.F3:
                        tabControl.SelectedTab = tabPageItemCls;
                        treeItemCls.Focus();
                        break;
                    //价格区间页(F4)
                    case Keys.F4:
                        txtBeginPrice.Focus();
                        break;
                    //上下键
                    case Keys.Up:
                    case Keys.Down:
                        // Reads the time since the last Enter and resets the timer, so only the
                        // first arrow key after an Enter sees a non-zero gap.
                        watch.Stop();

                        decimal x = watch.ElapsedMilliseconds;
                        watch.Reset();
                        Share.Log("time is : " + x.ToString(), true);
                        // A gap of 0 or over 50 ms moves focus into a non-empty grid and lets the
                        // key through. A gap from 1 to 50 ms, such as 30, sends focus back to the
                        // filter box and swallows the key by returning true.
                        if (x > 50 || x == 0)
                        {
                            if (!dgvInfo.Focused && dgvInfo.Rows.Count > 0)
                                dgvInfo.Focus();
                        }
                        else
                        {
                            txtFilter.Focus();
                            txtFilter.SelectAll();
                            return true;
                        }
                        break;
                    default:
                        break;
                }
            }
            // Keys handled above, except the swallowed fast arrow key, still reach the base class,
            // so controls also get their normal handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void TxtFilter_KeyUp(object sender, EventArgs e)
        {
            // Typing that leaves the text the same as last time selects it all, so the next input
            // replaces it; any change is recorded as the new last text.
            if (LastInputStr == txtFilter.Text)
            {
                txtFilter.SelectAll();
                return;
            }

            LastInputStr = txtFilter.Text;
        }

        /// <summary>
        /// 获取选择的商品
        /// </summary>
        public void GetSelectItem()
        {
            // Both modes require at least one highlighted row, even though check mode then reads
            // the Check cells instead.
            if (this.dgvInfo.SelectedRows.Count == 0)
            {
                MessageHelper.ShowInfo("请先选择商品。");
                return;
            }
            // The result lists are cleared first, so they never mix picks from two calls.
            this.itemIdList.Clear();
            this.selectItemList.Clear();
            // With no _StrType, the result comes from the highlighted row; MultiSelect is false,
            // so at most one row.
            if (this._StrType == null)
            {
                foreach (DataGridViewRow dr in this.dgvInfo.SelectedRows)
                {
                    if (_formType == "EXCHANGE" || _formType == "INTEGRALRESET")
                    {
                        // Exchange and integral-reset ids carry the barcode after a "#", for
                        // example "A01#690123".
                        itemIdList.Add(BaseUtil.VarToStr(dr.Cells["Id"].Value) + "#" + dr.Cells["Barcode"].Value);
                    }
                    else
                    {
                        itemIdList.Add(BaseUtil.VarToStr(dr.Cells["Id"].Value));
                    }
                    // itemList is filled only by the default query branch, so in exchange modes
                    // this lookup searches whatever itemList last held.
                    selectItemList.AddRange(itemList.Where(x => x.Id == BaseUtil.VarToStr(dr.Cells["Id"].Value) && x.BarCode == BaseUtil.VarToStr(dr.Cells["BarCode"].Value)).ToList());
                }
            }
            else
            {
                // Check mode scans every row and ignores which rows are highlighted.
                foreach (DataGridViewRow dr in this.dgvInfo.Rows)
                {
                    // A Check cell with a null value counts as unchecked.
                    bool isChecked = (dr.Cells["Check"].Value == null ? false : bool.Parse(dr.Cells["Check"].Value.ToString()));
                    if (isChecked)//批量勾选
                    {
                        if (_formType == "EXCHANGE" || _formType == "INTEGRALRESET")
                        {
                            itemIdList.Add(BaseUtil.VarToStr(dr.Cells["Id"].Value) + "#" + dr.Cells["Barcode"].Value);
                        }
                        else
                        {
                            itemIdList.Add(BaseUtil.VarToStr(dr.Cells["Id"].Value));
                        }
                        selectItemList.AddRange(itemList.Where(x => x.Id == BaseUtil.VarToStr(dr.Cells["Id"].Value) && x.BarCode == BaseUtil.VarToStr(dr.Cells["BarCode"].Value)).ToList());
                    }
                }
            }
            // Closes with OK even when no row was checked, in which case both lists come back
            // empty.
            this.FindForm().DialogResult = DialogResult.OK;
            this.FindForm().Close();

        }
        #endregion

        #region event
        #region comb listen
        /// <summary>
        /// Re-runs the query in the current mode.
        /// </summary>
        private void cb_ItemBrand_SelectedIndexChanged(object sender, EventArgs e)
        {
            QueryList(_formType);
        }

        private void cb_ItemCls_SelectedIndexChanged(object sender, EventArgs e)
        {
            QueryList(_formType);
        }
        #endregion
        #region 标签切换
        /// <summary>
        /// 设置标签的绘制样式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // Paints the tab strip: first the whole control in the page background colour, then
            // each tab header in a light blue with its text centred.
            SolidBrush brush = new SolidBrush(Color.FromArgb(242, 249, 255));

            StringFormat formate = new StringFormat();
            formate.Alignment = StringAlignment.Center;
            formate.LineAlignment = StringAlignment.Center;

            // Filling the full client rectangle first covers the default tab header drawing.
            e.Graphics.FillRectangle(brush, tabControl.ClientRectangle);

            SolidBrush brushFont = new SolidBrush(Color.Black);

            // Every tab is redrawn on each call, not only the tab named in e.Index.
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                Rectangle r = tabControl.GetTabRect(i);
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(192, 220, 233)), r);

                e.Graphics.DrawString(tabControl.TabPages[i].Text, new Font("宋体", 12), brushFont, r, formate);
            }
        }
        #endregion
        #region txt find
        private void txtFilter_Enter(object sender, EventArgs e)
        {
            // Shows the keypad under the filter box at (163, 70) and clears the placeholder, so
            // the typed text starts from empty.
            fullBoardNum1.Visible = true;
            fullBoardNum1.Location = new Point(163, 70);
            txtFilter.ForeColor = Color.Black;
            // Only the exact placeholder text is cleared; any real filter text stays.
            if (txtFilter.Text == "商品编码/国际条码/助记码/商品名称")
            {
                txtFilter.Text = "";
            }
        }

        private void txtFilter_Leave(object sender, EventArgs e)
        {
            // An empty box gets the grey placeholder back, which QueryList treats as no filter.
            if (txtFilter.Text == "")
            {
                txtFilter.ForeColor = Color.Gray;
                txtFilter.Text = "商品编码/国际条码/助记码/商品名称";
            }
            fullBoardNum1.Visible = false;
        }

        /// <summary>
        /// These three methods give callers a way to hide the keypad or clear the filter text.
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

        private void txtBeginPrice_Enter(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = true;            
            // Places the keypad 50 pixels right of the price panel and keeps its current height.
            // With the designer layout, x = 420 + 50 = 470.
            int x = this.PricePanel.Location.X + 50;
            int y = this.fullBoardNum1.Location.Y;
            // ShowType "0" pins the keypad at x 260; any value other than "1" or "0" leaves it
            // where it is.
            if (fullBoardNum1.ShowType == "1")
            {
                fullBoardNum1.Location = new Point(x, y);
            }
            else if (fullBoardNum1.ShowType == "0")
            {
                fullBoardNum1.Location = new Point(260, y);
            }
        }
        private void txtEndPrice_Leave(object sender, EventArgs e)
        {
            // The pattern accepts an empty string, an optional sign, then digits with an optional
            // decimal part, or a decimal part alone: "12", "-3.5", "5." and ".5" pass, while "1e3"
            // and "12a" fail and clear the box.
            Regex re = new Regex(@"^([-+]?(\d+\.?\d*|\.\d+))?$");
            if (!re.IsMatch(txtEndPrice.Text.Trim()))
            {
                MessageHelper.ShowInfo("价格区间只能输入数字。");
                txtEndPrice.Text = "";
            }
            // Runs the begin-versus-end check after the format check, so it only compares texts
            // that passed the pattern.
            dataVerify(txtBeginPrice.Text.Trim());
        }
        private void txtBeginPrice_Leave(object sender, EventArgs e)
        {
            Regex re = new Regex(@"^([-+]?(\d+\.?\d*|\.\d+))?$");
            if (!re.IsMatch(txtBeginPrice.Text.Trim()))
            {
                MessageHelper.ShowInfo("价格区间只能输入数字。");
                txtBeginPrice.Text = "";
            }
            dataVerify(txtBeginPrice.Text.Trim());
        }

        private void txtEndPrice_Enter(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = true;
            int x = this.PricePanel.Location.X + 50;
            int y = this.fullBoardNum1.Location.Y;
            if (fullBoardNum1.ShowType == "1")
            {
                fullBoardNum1.Location = new Point(x, y);
            }
            else if (fullBoardNum1.ShowType == "0")
            {
                fullBoardNum1.Location = new Point(260, y);
            }


        }

        private void dataVerify(string value)
        {
            // Leaving either price box hides the keypad.
            fullBoardNum1.Visible = false;
            // Both boxes must hold text before they are compared. Begin "50" and end "20" clear
            // both boxes; begin "20" and end "" is allowed.
            if (!string.IsNullOrEmpty(txtBeginPrice.Text)
                && !string.IsNullOrEmpty(txtEndPrice.Text)
                && Convert.ToDouble(txtBeginPrice.Text) > Convert.ToDouble(txtEndPrice.Text))
            {
                MessageHelper.ShowInfo("起始价格不能大于结束价格。");
                txtBeginPrice.Text = "";
                txtEndPrice.Text = "";
            }
        }

        private void OnEnterVerify(string BeginPrice, string EndPrice)
        {
            // Checks both boxes at once, and if either one fails the pattern, both are cleared.
            Regex re = new Regex(@"^([-+]?(\d+\.?\d*|\.\d+))?$");
            if (!re.IsMatch(txtBeginPrice.Text.Trim()) || !re.IsMatch(txtEndPrice.Text.Trim()))
            {
                MessageHelper.ShowInfo("价格区间只能输入数字。");
                txtBeginPrice.Text = "";
                txtEndPrice.Text = "";
            }
            // This order check runs after the possible clearing above, so after a format error,
            // the empty boxes skip it.
            if (!string.IsNullOrEmpty(txtBeginPrice.Text)
                && !string.IsNullOrEmpty(txtEndPrice.Text)
                && Convert.ToDouble(txtBeginPrice.Text) > Convert.ToDouble(txtEndPrice.Text))
            {
                MessageHelper.ShowInfo("起始价格不能大于结束价格。");
                txtBeginPrice.Text = "";
                txtEndPrice.Text = "";
            }
        }

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clears whichever of the three boxes has focus; if none has focus, nothing changes.
            if (txtFilter.Focused)
            {
                txtFilter.Text = "";
            }
            if (txtBeginPrice.Focused)
            {
                txtBeginPrice.Text = "";
            }
            if (txtEndPrice.Focused)
            {
                txtEndPrice.Text = "";
            }
        }

        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = false;
        }

        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            // The keypad's enter key moves focus from the filter box to the begin price, then to
            // the end price, and finally hides the keypad.
            if (txtFilter.textBox.Focused)
            {
                txtBeginPrice.Focus();
            }
            else if (txtBeginPrice.Focused)
            {
                txtEndPrice.Focus();
            }
            else if (txtEndPrice.Focused)
            {
                fullBoardNum1.Visible = false;
            }
        }

        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {
            if (!txtFilter.textBox.Focused)
            {
                // While a price box has focus, switching to the letter layout limits the keypad's
                // x to 260 whenever it is past 300; for example, 470 becomes 260, and 200 stays at
                // 200.
                fullBoardNum1.Location = new Point(fullBoardNum1.Location.X > 300 ? 260 : fullBoardNum1.Location.X, fullBoardNum1.Location.Y);
            }
        }

        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            if (!txtFilter.textBox.Focused)
            {
                // While a price box has focus, switching to the number layout moves an x past 300
                // to 260, and any other x to the price panel's x plus 50, which is 470 with the
                // designer layout.
                fullBoardNum1.Location = new Point(fullBoardNum1.Location.X > 300 ? 260 : this.PricePanel.Location.X + 50, fullBoardNum1.Location.Y);
            }
        }
        #endregion
        #endregion
    }
}
