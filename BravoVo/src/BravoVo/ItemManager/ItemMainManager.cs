/*
 * Lets the user browse goods by category, filter text and price range, then pick goods and close
 * with OK. There are two modes. When the form type is "EXCHANGE", gifts come from a remote shop
 * service into a DataTable. Otherwise goods come from the local item logic and are turned into
 * numbered rows. The category tree, filter box and price boxes together feed QueryList. The choice
 * ends in ItemIdList or DtGift for the caller. Hotkeys are registered while the form is active and
 * handled in WndProc, and in touch mode an on-screen number pad follows the focused text box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.ItemManager
{
    public partial class ItemMainManager : Form
    {
        /// <summary>
        /// Callback given the single gift row when an exchange query returns exactly one row; when
        /// null, nothing is invoked.
        /// </summary>
        public AfterSelectItemManager AfterSelectItemManager;
        /// <summary>
        /// Cache of every item category, filled lazily by ItemClsList and shared by the root scan
        /// and the recursive child scans that build the tree.
        /// </summary>
        private List<JalnoVo.ItemCls> _itemClsList;
        /// <summary>
        /// Root "all categories" node; its tag is a category whose Id is an empty string, so
        /// selecting it gives the same SelectedItemClsId as having no selection.
        /// </summary>
        private TreeNode tnAll;
        public bool isTouch;

        List<JalnoVo.Item> itemList = new List<JalnoVo.Item>();
        /// <summary>
        /// Output of GetSelectItem: the Id text of each chosen row, cleared before each selection.
        /// </summary>
        private List<string> itemIdList = new List<string>();
        /// <summary>
        /// Last exchange query result; it is also the grid's data source in exchange mode.
        /// </summary>
        private DataTable dtGift = new DataTable();
        public DataTable DtGift { get { return dtGift; } set { dtGift = value; } }
        public List<string> ItemIdList { get { return itemIdList; } set { itemIdList = value; } }

        private string _formType = string.Empty;
        /// <summary>
        /// These four values are passed only to the exchange gift query, so they matter only when
        /// _formType is "EXCHANGE".
        /// </summary>
        private string _vipId = string.Empty;
        private string _vipClsId = string.Empty;
        private double _vipIntegral = 0;//会员积分
        /// <summary>
        /// A null value makes GetSelectItem take the selected row; any non-null value makes it
        /// collect rows by the Check column instead.
        /// </summary>
        private string _StrType = string.Empty;

        public ItemMainManager(string type = null, string vipId = null, string vipClsId = null, double vipIntegral = 0, string StrType = null)
        {
            InitializeComponent();
            // Builds the category tree before the mode fields are set, which works because
            // Bind_ItemCls reads only the category list.
            Bind_ItemCls();

            _formType = type;
            _vipId = vipId;
            _vipClsId = vipClsId;
            _vipIntegral = vipIntegral;
            _StrType = StrType;

            fullBoardNum1.Visible = false;

            this.FindForm().StartPosition = FormStartPosition.CenterScreen;

            dgvInfo.AutoGenerateColumns = false;
            dgvInfo.RowHeadersVisible = false;
            dgvInfo.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Exchange results carry no OrderNo, so the column is hidden and the search button is
            // moved next to the filter box.
            if (_formType == "EXCHANGE")
            {
                dgvInfo.Columns["OrderNo"].Visible = false;

                //入口搜索入口
                int btn_x = txtFilter.Location.X + txtFilter.Width + 10;
                // Centers the button on the filter box: with designer sizes, X = 99 + 260 + 10 =
                // 369 and Y = 49 + 25/2 - 32/2 = 49 + 12 - 16 = 45 in integer arithmetic.
                int btn_y = txtFilter.Location.Y + txtFilter.Height / 2 - btn_search.Height / 2;
                btn_search.Location = new System.Drawing.Point(btn_x, btn_y);
            }

            //键盘快捷键
            this.FindForm().Activated += delegate(object o, EventArgs args)
            {
                // Ids 50000 to 50004 map to F1, Enter, F2, F3 and F4; WndProc switches on these
                // same ids, so the two places must stay in step.
                Setting.HotKey.RegisterHotKey(this.Handle, 50000, Setting.HotKey.KeyModifiers.None, Keys.F1);
                Setting.HotKey.RegisterHotKey(this.Handle, 50001, Setting.HotKey.KeyModifiers.None, Keys.Enter);
                Setting.HotKey.RegisterHotKey(this.Handle, 50002, Setting.HotKey.KeyModifiers.None, Keys.F2);
                Setting.HotKey.RegisterHotKey(this.Handle, 50003, Setting.HotKey.KeyModifiers.None, Keys.F3);
                Setting.HotKey.RegisterHotKey(this.Handle, 50004, Setting.HotKey.KeyModifiers.None, Keys.F4);
            };
            this.FindForm().Deactivate += delegate(object o, EventArgs args)
            {
                // Releasing the ids on Deactivate means the keys are captured only while this form
                // is the active window.
                Setting.HotKey.UnregisterHotKey(this.Handle, 50000);
                Setting.HotKey.UnregisterHotKey(this.Handle, 50001);
                Setting.HotKey.UnregisterHotKey(this.Handle, 50002);
                Setting.HotKey.UnregisterHotKey(this.Handle, 50003);
                Setting.HotKey.UnregisterHotKey(this.Handle, 50004);
            };

            // Touch mode turns on the Enter/Leave handlers that show and move the on-screen pad;
            // without it the pad starts hidden and no text box shows it.
            isTouch = App_Code.BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0";//0:启用  1：禁用
            if (isTouch)
            {
                //启用虚拟键盘
                fullBoardNum1.Visible = true;

                txtFilter.Enter += new EventHandler(txtFilter_Enter);
                txtFilter.Leave += new EventHandler(txtFilter_Leave);

                txtBeginPrice.Enter += new EventHandler(txtBeginPrice_Enter);
                txtBeginPrice.Leave += new EventHandler(txtBeginPrice_Leave);

                txtEndPrice.Enter += new EventHandler(txtEndPrice_Enter);
                txtEndPrice.Leave += new EventHandler(txtEndPrice_Leave);
            }


            // The pad's button events are wired in both modes, but the pad is only made visible by
            // the touch-mode handlers.
            fullBoardNum1.eleClearClick += new EventHandler(fullBoardNum1_eleClearClick);
            fullBoardNum1.elecloseClick += new EventHandler(fullBoardNum1_elecloseClick);
            fullBoardNum1.eleenterClick += new EventHandler(fullBoardNum1_eleenterClick);
            fullBoardNum1.eleEnClick += new EventHandler(fullBoardNum1_eleEnClick);
            fullBoardNum1.eleNumClick += new EventHandler(fullBoardNum1_eleNumClick);
        }

        /// <summary>
        /// Wired in the designer to pageBorder1's Load event. It subscribes AfterSelect before
        /// selecting the first node, so that selection runs the first QueryList; the other order
        /// would leave the grid empty until the user clicks a node.
        /// </summary>
        private void ItemMainManager_Load(object sender, EventArgs e)
        {
            treeItemCls.ExpandAll();
            dgvInfo.DataSource = null;
            treeItemCls.AfterSelect += new TreeViewEventHandler(delegate(object o, TreeViewEventArgs args) { QueryList(_formType); treeItemCls.Focus(); });
            if (treeItemCls.Nodes.Count > 0) treeItemCls.SelectedNode = treeItemCls.Nodes[0];

            txtFilter.ForeColor = System.Drawing.Color.Gray;
            txtFilter.Focus();
        }

        /// <summary>
        /// 查询
        /// 积分兑换条件：会员，会员等级，会员积分，赠品对应门店
        /// </summary>
        /// <param name="formType">window form type</param>
        public void QueryList(string formType)
        {
            string filter = "";
            // The placeholder text counts as an empty filter, so an untouched box returns the
            // unfiltered list.
            if (txtFilter.Text != "商品编码/国际条码/助记码/商品名称") filter = txtFilter.Text.Trim();

            if (formType == "EXCHANGE")
            {
                // Exchange gifts need the remote service; offline, a message is shown and the
                // method returns before the grid takes focus.
                if (MenuSetting.MainMenuForm.isInternet)
                {
                    MireLio.Contract.IShopService.IShopWCFService client = WCF.Common.ChannelService.BuilderService<MireLio.Contract.IShopService.IShopWCFService>(true);
                    // The empty string argument is passed as is; the category comes from the
                    // selected tree node, so changing the tree selection changes this query.
                    dtGift = client.GetGiftByIntegralExchange(_vipId, User.posBranchId, _vipClsId, _vipIntegral, filter, "", SelectedItemClsId);
                    dgvInfo.DataSource = dtGift;
                    if (AfterSelectItemManager != null)
                    {
                        // A single match is handed straight to the callback; zero or several rows
                        // just stay in the grid for the user to choose.
                        if (dtGift.Rows.Count == 1)
                        {
                            AfterSelectItemManager.Invoke(dtGift.Rows[0]);
                        }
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
                // The price range is passed as raw text; the Leave handlers are what keep it
                // numeric and ordered before it gets here.
                itemList = new DorraVik.ItemBLL().GetItemList(filter, "", SelectedItemClsId,
                  txtBeginPrice.Text, txtEndPrice.Text, User.posBranchId);
                List<TempEntutyItem> tempItemList = new List<TempEntutyItem>();
                tempItemList = TempList(itemList);
                dgvInfo.DataSource = tempItemList;

            }
            // Leaving focus on the grid makes the next Enter hotkey call GetSelectItem instead of
            // searching again.
            dgvInfo.Focus();
        }
        /// <summary>
        /// Maps each item to a grid row with a 1-based running number in list order; for three
        /// items, OrderNo runs 1, 2, 3. An empty input gives an empty list.
        /// </summary>
        private List<TempEntutyItem> TempList(List<JalnoVo.Item> listItem)
        {
            List<TempEntutyItem> newList = new List<TempEntutyItem>();

            int i = 1;
            foreach (var item in listItem)
            {
                TempEntutyItem tempEntity = new TempEntutyItem();
                tempEntity.OrderNo = i;
                tempEntity.Id = item.Id;
                tempEntity.ItemName = item.ItemName;
                tempEntity.Barcode = item.BarCode;
                // The item's vip price property is ViplPrice, and it is copied here into the row's
                // VipPrice field.
                tempEntity.VipPrice = item.ViplPrice;
                tempEntity.RetailPrice = item.RetailPrice;
                newList.Add(tempEntity);
                i++;
            }


            return newList;

        }


        private void btn_search_Click(object sender, EventArgs e)
        {
            QueryList(_formType);
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // This checks isInternetOld, a different flag from the isInternet that QueryList
            // tests.
            if (!MenuSetting.MainMenuForm.isInternetOld)
            {
                MessageHelper.ShowInfo("断网,无法使用该功能");
            }
            else
            {
                SheetInfo.Sheet_NewItemApply addForms = new SheetInfo.Sheet_NewItemApply();
                addForms.ShowDialog();
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            // Setting Cancel before Close makes the caller see Cancel rather than any earlier
            // result.
            this.FindForm().DialogResult = DialogResult.Cancel;
            this.FindForm().Close();
        }

        /// <summary>
        /// 查询栏目
        /// </summary>
        public void Bind_ItemCls()
        {
            JalnoVo.ItemCls allItemCls = new JalnoVo.ItemCls();
            allItemCls.Id = "";
            allItemCls.ItemClsName = "";

            tnAll = new TreeNode();
            tnAll.Tag = allItemCls;
            tnAll.Text = "所有类别";

            //排除自动创建的粗加工类型
            var pList = ItemClsList.Where(t => BaseUtil.VarToStr(t.ParentId).Length == 0 && t.PosSale != "1").ToList();
            foreach (JalnoVo.ItemCls cls in pList)
            {
                TreeNode node = GenItemClsTreeNode(cls);
                tnAll.Nodes.Add(node);
            }

            // Clearing first lets this method be called again without stacking duplicate root
            // nodes.
            treeItemCls.Nodes.Clear();
            treeItemCls.Nodes.Add(tnAll);
            treeItemCls.ExpandAll();
        }

        public List<JalnoVo.ItemCls> ItemClsList
        {
            get
            {
                // An empty list is treated like an unloaded one, so if the store has no
                // categories, every access queries it again.
                if (_itemClsList == null || _itemClsList.Count == 0)
                {
                    _itemClsList = new DorraVik.ItemClsBLL().List();
                }
                return _itemClsList;
            }
        }

        /// <summary>
        /// Read live from the tree on each query. It returns the tag category's Id, or an empty
        /// string when nothing is selected or the tag is not a category.
        /// </summary>
        public string SelectedItemClsId
        {
            get
            {
                TreeNode tnSelected = treeItemCls.SelectedNode;
                if (tnSelected != null && tnSelected.Tag is JalnoVo.ItemCls)
                {
                    return (tnSelected.Tag as JalnoVo.ItemCls).Id;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 生成树子节点
        /// </summary>
        /// <param name="parentItemCls"></param>
        /// <returns></returns>
        private TreeNode GenItemClsTreeNode(JalnoVo.ItemCls parentItemCls)
        {
            // Builds one node and recursion builds its subtree, where children are categories
            // whose ParentId text equals this Id; for Id "01" and name "Tea" the text is
            // "[01]Tea".
            string parentClsId = parentItemCls.Id;
            TreeNode node = new TreeNode(string.Format("[{0}]{1}", parentItemCls.Id, parentItemCls.ItemClsName));
            node.ToolTipText = node.Text;
            node.Tag = parentItemCls;
            //排除自动创建的粗加工类型
            IEnumerable<JalnoVo.ItemCls> childList = ItemClsList.Where(t => BaseUtil.VarToStr(t.ParentId) == BaseUtil.VarToStr(parentClsId) && t.PosSale != "1");
            foreach (JalnoVo.ItemCls cls in childList)
            {
                node.Nodes.Add(GenItemClsTreeNode(cls));
            }

            return node;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 256;
            const int WM_SYSKEYDOWN = 260;

            // Only key-down messages are checked; Escape closes the form, and every key is still
            // passed to the base handler.
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        this.FindForm().Close();
                        break;
                    default:
                        break;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// 获取搜索的数据
        /// </summary>
        public void GetSelectItem()
        {
            // Requires at least one selected row even in check-box mode, where the selection
            // itself is not used.
            if (dgvInfo.SelectedRows.Count == 0)
            {
                MessageHelper.ShowInfo("请先选择商品。");
                return;
            }
            itemIdList.Clear();
            if (_StrType == null)
            {
                // MultiSelect is off in the designer, so this loop adds at most one id.
                foreach (DataGridViewRow grow in dgvInfo.SelectedRows)
                {
                    itemIdList.Add(BaseUtil.VarToStr(grow.Cells["Id"].Value));
                }
            }
            else
            {
                bool CheckBool;
                foreach (DataGridViewRow dr in dgvInfo.Rows)
                {
                    // A null cell counts as unchecked; any other value must read as "True" or
                    // "False", because bool.Parse accepts only those.
                    if (dr.Cells["Check"].Value == null)
                    {
                        CheckBool = false;
                    }
                    else
                    {
                        CheckBool = bool.Parse(dr.Cells["Check"].Value.ToString());
                    }
                    if (CheckBool)
                    {
                        itemIdList.Add(dr.Cells["Id"].Value.ToString());
                    }
                }
            }
            // OK plus a filled ItemIdList is the result the caller reads after the dialog closes.
            this.FindForm().DialogResult = DialogResult.OK;
            this.FindForm().Close();
        }

        private void cb_ItemBrand_SelectedIndexChanged(object sender, EventArgs e)
        {
            QueryList(_formType);
        }

        private void cb_ItemCls_SelectedIndexChanged(object sender, EventArgs e)
        {
            QueryList(_formType);
        }

        protected override void WndProc(ref Message message)
        {
            switch (message.Msg)
            {
                // 0x0312 is the Win32 WM_HOTKEY message, and WParam holds the id registered in the
                // Activated handler.
                case 0x0312:
                    //获取当前按下的键
                    int nKey = message.WParam.ToInt32(); switch (nKey)
                    {
                        case 50000:
                            txtFilter.Focus();
                            // F1 clears the placeholder just as txtFilter_Enter does, so the user
                            // can type at once.
                            if (txtFilter.Text == "商品编码/国际条码/助记码/商品名称")
                            {
                                txtFilter.Text = "";
                            }
                            break;
                        case 50002:
                            if (!MenuSetting.MainMenuForm.isInternetOld)
                            {
                                MessageHelper.ShowInfo("断网,无法使用该功能");
                                return;
                            }
                            else
                            {
                                SheetInfo.Sheet_NewItemApply addForms = new SheetInfo.Sheet_NewItemApply();
                                addForms.ShowDialog();
                            }
                            break;
                        // Enter works in two steps: the first press searches, QueryList then
                        // focuses the grid, and a second press returns the highlighted item
                        // through GetSelectItem.
                        case 50001:
                            if (!dgvInfo.Focused)
                            {
                                QueryList(_formType);
                            }
                            else
                            {
                                GetSelectItem();
                            }
                            break;
                        case 50004:
                            // F4 only moves focus; in touch mode, txtBeginPrice_Enter then shows
                            // and places the pad.
                            txtBeginPrice.Focus();
                            break;
                    }
                    break;
                default:
                    break;
            }
            base.WndProc(ref message);
        }

        #region textbox获得焦点虚拟键盘
        private void txtFilter_Enter(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = true;
            // Moves the pad under the filter box; the price handlers move it elsewhere, so every
            // Enter handler sets its own position.
            fullBoardNum1.Location = new System.Drawing.Point(213, 77);

            txtFilter.ForeColor = System.Drawing.Color.Black;
            if (txtFilter.Text == "商品编码/国际条码/助记码/商品名称")
            {
                txtFilter.Text = "";
            }
        }
        private void txtFilter_Leave(object sender, EventArgs e)
        {
            // Puts the gray placeholder back when the box is left empty, and QueryList then reads
            // it as no filter.
            if (txtFilter.Text == "")
            {
                txtFilter.ForeColor = System.Drawing.Color.Gray;
                txtFilter.Text = "商品编码/国际条码/助记码/商品名称";
            }
            fullBoardNum1.Visible = false;
        }

        public void OnCloseKeyAction()
        {
            fullBoardNum1.Visible = false;
        }
        public void OnEnterKeyAction()
        {
            fullBoardNum1.Visible = false;
        }
        public void OnClearKeyAction()
        {
            txtFilter.Text = "";
        }

        private void txtBeginPrice_Enter(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = true;

            // With designer values x is 375 + 50 = 425; ShowType "1" (the designer value) puts the
            // pad there, "0" puts it at 260, and any other value leaves it in place. Y is always
            // kept.
            int x = PricePanel.Location.X + 50;
            int y = fullBoardNum1.Location.Y;
            if (fullBoardNum1.ShowType == "1")
                fullBoardNum1.Location = new System.Drawing.Point(x, y);
            else if (fullBoardNum1.ShowType == "0")
                fullBoardNum1.Location = new System.Drawing.Point(260, y);
        }

        private void txtEndPrice_Leave(object sender, EventArgs e)
        {
            // The pattern allows an optional sign, digits and at most one dot, so an empty box
            // passes and "12a" is cleared with a message.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[-+]?\d*\.?\d*$");
            if (!regex.IsMatch(txtEndPrice.Text.Trim()))
            {
                MessageHelper.ShowInfo("价格区间只能输入数字。");
                txtEndPrice.Text = "";
            }

            // Runs the order check after each price box loses focus; it also hides the pad.
            dataVerify(txtBeginPrice.Text.Trim());
        }

        private void txtBeginPrice_Leave(object sender, EventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[-+]?\d*\.?\d*$");
            if (!regex.IsMatch(txtBeginPrice.Text.Trim()))
            {
                MessageHelper.ShowInfo("价格区间只能输入数字。");
                txtBeginPrice.Text = "";
            }
            dataVerify(txtBeginPrice.Text.Trim());
        }

        private void txtEndPrice_Enter(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = true;

            int x = PricePanel.Location.X + 50;
            int y = fullBoardNum1.Location.Y;

            if (fullBoardNum1.ShowType == "1")
                fullBoardNum1.Location = new System.Drawing.Point(x, y);
            else if (fullBoardNum1.ShowType == "0")
                fullBoardNum1.Location = new System.Drawing.Point(260, y);
        }
        private void dataVerify(string value)
        {
            fullBoardNum1.Visible = false;
            // Compares only when both boxes hold text that parses as a number; begin "50" and end
            // "20" clears both, while a blank or unparsable side skips the check.
            if (!string.IsNullOrEmpty(txtBeginPrice.Text) && !string.IsNullOrEmpty(txtEndPrice.Text))
            {
                double beginPrice, endPrice;
                if (double.TryParse(txtBeginPrice.Text, out beginPrice) && double.TryParse(txtEndPrice.Text, out endPrice) && beginPrice > endPrice)
                {
                    MessageHelper.ShowInfo("起始价格不能大于结束价格。");
                    txtBeginPrice.Text = "";
                    txtEndPrice.Text = "";
                }
            }
        }
        /// <summary>
        /// 键盘动作
        /// </summary>
        /// <param name="BeginPrice"></param>
        /// <param name="EndPrice"></param>
        private void OnEnterVerify(string BeginPrice, string EndPrice)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[-+]?\d*\.?\d*$");
            // A bad value in either box clears both, and only then are the two numbers compared.
            if (!regex.IsMatch(txtBeginPrice.Text.Trim()) || !regex.IsMatch(txtEndPrice.Text.Trim()))
            {
                MessageHelper.ShowInfo("价格区间只能输入数字。");
                txtBeginPrice.Text = "";
                txtEndPrice.Text = "";
            }
            if (!string.IsNullOrEmpty(txtBeginPrice.Text) && !string.IsNullOrEmpty(txtEndPrice.Text))
            {
                if (Convert.ToDouble(txtBeginPrice.Text) > Convert.ToDouble(txtEndPrice.Text))
                {
                    MessageHelper.ShowInfo("起始价格不能大于结束价格。");
                    txtBeginPrice.Text = "";
                    txtEndPrice.Text = "";
                }
            }
        }
        #endregion

        #region 虚拟键盘事件
        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clears whichever box has focus; with none focused, nothing changes.
            if (txtFilter.Focused) txtFilter.Text = "";
            if (txtBeginPrice.Focused) txtBeginPrice.Text = "";
            if (txtEndPrice.Focused) txtEndPrice.Text = "";
        }

        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = false;
        }

        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            // The pad's enter key moves focus filter, then begin price, then end price; at the
            // last box it hides the pad.
            if (txtFilter.textBox.Focused) txtBeginPrice.Focus();
            else if (txtBeginPrice.Focused) txtEndPrice.Focus();
            else if (txtEndPrice.Focused) fullBoardNum1.Visible = false;
        }

        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {
            // Outside the filter box, a pad left of or at x 300 stays put and one further right
            // snaps to 260; for example, 425 becomes 260.
            if (!txtFilter.textBox.Focused)
                fullBoardNum1.Location = new System.Drawing.Point(fullBoardNum1.Location.X > 300 ? 260 : fullBoardNum1.Location.X, fullBoardNum1.Location.Y);
        }

        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            // Swaps the pad between two spots while a price box has focus: at 425 (over 300) it
            // goes to 260, and at 260 it goes back to PricePanel.X + 50, which is 425.
            if (!txtFilter.textBox.Focused)
                fullBoardNum1.Location = new System.Drawing.Point(fullBoardNum1.Location.X > 300 ? 260 : PricePanel.Location.X + 50, fullBoardNum1.Location.Y);
        }
        #endregion

        /// <summary>
        /// Hides Form.ShowDialog, so the expiry check runs only when the call is made through an
        /// ItemMainManager reference. A failed check shows the message and returns Abort without
        /// opening the form.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            string message = string.Empty;
            //软件到期验证
            if (App_Code.BufferList.ExpireVerify(ref message))
            {
                return base.ShowDialog();
            }
            else
            {
                MessageHelper.ShowInfo(message);
                return DialogResult.Abort;
            }
        }

    }
}
