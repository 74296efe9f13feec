/*
 * Lets a cashier look up a member's deposited goods and hand part of them back out. A member is
 * found by card read, by an id or mobile number typed into the card control, or through the
 * on-screen keypad. SearchInfo asks the server for open deposit lines, drops cross-branch lines
 * that the branch rules do not allow, and binds the rest to the grid with an empty Qty column.
 * Quantities are set through the Q dialog or by editing the grid, and both paths cap them at the
 * remaining deposited quantity. Enter_Click applies the negative-stock rule, submits
 * FlowId-to-quantity pairs, prints a receipt with the regrouped balances and resets the view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Quanerel.Core;
using CybeLix;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using VELTELIX.print;
using PelroTor;

namespace BravoVo.FuctionForm.Deposit
{
    public partial class DepositQContr : UserControl
    {
        #region 变量
        /// <summary>
        /// Member id taken from the first row of the last successful search rather than from the
        /// typed text, so a search by mobile number still yields the real id that
        /// SelectDepositGroupByItemId needs after a receipt; LoadPage clears it.
        /// </summary>
        private String VipId = String.Empty;
        //负库存是否可领取
        protected string System_Stock_NegativeAlert = "";

        /// <summary>
        /// Read once in DepositQContr_Load; when true, SearchInfo keeps a deposit from another
        /// branch only if both branches pass the Property rules.
        /// </summary>
        private bool Retail_BranchDeposit_Flag = false;

        /// <summary>
        /// Raw result of the last SelectDeposit call; only SearchInfo reads it, and the grid is
        /// bound to a filtered copy instead.
        /// </summary>
        private DataTable dtD;
        #endregion

        #region 构造函数
        public DepositQContr()
        {
            InitializeComponent();
            // With auto-generation off, only the designer columns show, bound by DataPropertyName;
            // fields such as Id, Type and ActualPrice stay in the table but are not displayed.
            this.dgCon.AutoGenerateColumns = false;
        }
        #endregion

        #region 搜索可领取的寄存信息
        /// <summary>
        /// 搜索可领取的寄存信息
        /// </summary>
        private void SearchInfo(String vipId)
        {
            numKeyBoard1.Visible = false;
            // Clone copies only the schema, so the loop below decides row by row which deposit
            // lines are shown.
            dtD = SelectDeposit(vipId);
            DataTable dtD_New = new DataTable();
            dtD_New = dtD.Clone();

            foreach (DataRow item in dtD.Rows)
            {
                DataRow dr = dtD_New.NewRow();
                dr["Id"] = item["Id"];
                dr["Type"] = item["Type"];
                dr["BranchId"] = item["BranchId"];
                dr["VipId"] = item["VipId"];
                dr["Operdate"] = item["Operdate"];
                dr["FlowId"] = item["FlowId"];
                dr["ItemId"] = item["ItemId"];
                dr["ItemName"] = item["ItemName"];
                dr["StockFlag"] = item["StockFlag"];
                dr["UnitName"] = item["UnitName"];
                dr["DepositQty"] = item["DepositQty"];
                dr["ActualPrice"] = item["ActualPrice"];
                String Deposit_BranchId = item["BranchId"].ToString();

                // Lines from the cashier's own branch, and every line when the flag is off, are
                // added without checks; only foreign-branch lines cost four branch loads.
                if (Retail_BranchDeposit_Flag && Deposit_BranchId != User.posBranchId)
                {
                    Branch CurrentUserBranch = new BranchBLL().Load(User.posBranchId);//当前用户所在门店
                    Branch Deposit_Branch = new BranchBLL().Load(Deposit_BranchId);//寄存单所在门店
                    Branch CurrentUserBranchParent = new BranchBLL().Load(CurrentUserBranch.ParentId);//当前用户所在门店的上级门店
                    Branch Deposit_BranchParent = new BranchBLL().Load(Deposit_Branch.ParentId);//寄存单所在门店的上级门店


                    // A foreign line is kept when both branches have Property 7, 0 or 5, or when
                    // both are 8 under the same parent and both parents are 6; any other pairing
                    // is silently left out.
                    if (((CurrentUserBranch.Property == "7" || CurrentUserBranch.Property == "0" || CurrentUserBranch.Property == "5")) && ((Deposit_Branch.Property == "7" || Deposit_Branch.Property == "0" || Deposit_Branch.Property == "5")) //入库方：DC、二级门店, 出库方：DC、二级门店
                        || 
                        (CurrentUserBranch.Property == "8" && Deposit_Branch.Property == "8" && CurrentUserBranch.ParentId == Deposit_Branch.ParentId && CurrentUserBranchParent.Property == "6" && Deposit_BranchParent.Property == "6")) //入库方：同一二级门店下的专柜之间, 出库方：同一二级门店下的专柜之间
                    {
                        dtD_New.Rows.Add(dr);
                    }
                }
                else
                {
                    dtD_New.Rows.Add(dr);
                }
            }

            if (dtD_New != null && dtD_New.Rows.Count > 0)
            {
                // Qty is added after the rows are copied, so it starts null in every row, which
                // the Qty column displays as 0 through its NullValue.
                dtD_New.Columns.Add("Qty");
                VipId = dtD_New.Rows[0]["VipId"].ToString();
                dgCon.DataSource = dtD_New;
                return;
            }

            // Reached both when the server returns nothing and when the branch filter removes
            // every line; LoadPage then clears the grid and the text box.
            MessageHelper.ShowInfo("未检索到可以领取的商品");
            LoadPage();
        }
        #endregion

        private void DepositQContr_Load(object sender, EventArgs e)
        {
            numKeyBoard1.labClear.Click += new EventHandler(labClear_Click);
            numKeyBoard1.labEnd.Click += new EventHandler(labEnd_Click);
            numKeyBoard1.labClose.Click += new EventHandler(labClose_Click);
            this.readCardContr1.elick += ShowNumKey;

            // Any value other than "1" leaves cross-branch filtering off.
            Retail_BranchDeposit_Flag = BufferList.GetSysSettingById("Retail_BranchDeposit_Flag").Value == "1" ? true : false;
        }
        #region 会员输入查询
        public static DataTable SelectDeposit(String vipId)
        {
            // Single quotes are doubled because the value is formatted straight into quoted SQL
            // literals; null becomes an empty string.
            String safeVipId = (vipId ?? String.Empty).Replace("'", "''");
            // Matches the input against either the member id or the member's mobile number, and
            // returns only entry lines with quantity still open, for example ActualQty 5 and
            // FinishQty 2 give DepositQty 3. Unit is left-joined, so items without a unit still
            // appear with an empty UnitName.
            String sql = String.Format(@"select a.Id,
		                                           a.Type,
		                                           a.BranchId,
		                                           a.VipId,
		                                           a.Operdate,
		                                           b.FlowId,
		                                           b.ItemId,
		                                           c.Name as ItemName,
                                                   c.StockFlag as StockFlag,
		                                           d.Name as UnitName,
		                                           (b.ActualQty - b.FinishQty) as DepositQty,
		                                           b.ActualPrice 
	                                          from Deposit a
                                        inner join DepositEntry b on a.UniquenessStr = b.DepositUniquenessStr
                                        inner join Item c on b.ItemId = c.Id
                                        left join Vip vip on a.VipId = vip.Id
                                        left join Unit d on c.UnitId = d.Id
	                                         where (a.VipId='{0}' or vip.Mobile='{0}') and 
		                                           ActualQty > FinishQty", safeVipId);
            // The SQL text is encrypted with StreamUtil before it is sent to the server through
            // ItemClient; only the first table of the returned set is used.
            sql = StreamUtil.Encrypt(sql, "YOUR_KEY");
            ItemClient icItem = new ItemClient();
            GetFirstTranToXmlRequest reqItem = new GetFirstTranToXmlRequest();
            reqItem.Sql = sql;
            DataSet dsItem = icItem.GetFirstTranToXml(reqItem);

            return dsItem.Tables[0];
        }

        public static DataTable SelectDepositGroupByItemId(String vipId)
        {
            String safeVipId = (vipId ?? String.Empty).Replace("'", "''");
            // Matches by member id only, and its inner join on Unit drops items that have no unit.
            // Open lines are summed per item, for example entries 5 minus 2 and 4 minus 0 give 9
            // minus 2, so DepositQty is 7.
            String sql = String.Format(@"select b.ItemId,
                                                 c.Name as ItemName,
                                                 d.Name as UnitName,
                                                 (sum(b.ActualQty) - sum(b.FinishQty)) as DepositQty
                                            from Deposit a
                                      inner join DepositEntry b on a.UniquenessStr = b.DepositUniquenessStr
                                      inner join Item c on b.ItemId = c.Id
                                      inner join Unit d on c.UnitId = d.Id
                                           where a.VipId='{0}' and 
                                                 ActualQty > FinishQty
                                                 group by b.ItemId,c.Name,d.Name", safeVipId);
            sql = StreamUtil.Encrypt(sql, "YOUR_KEY");
            ItemClient icItem = new ItemClient();
            GetFirstTranToXmlRequest reqItem = new GetFirstTranToXmlRequest();
            reqItem.Sql = sql;
            DataSet dsItem = icItem.GetFirstTranToXml(reqItem);

            return dsItem.Tables[0];
        }
        #endregion

        #region 箭头的操作的滚动
        /// <summary>
        /// 箭头的操作的滚动
        /// </summary>
        /// <param name="MoveVal"></param>
        private void DataGridViewRowMove(int MoveVal)
        {
            if (this.dgCon.SelectedRows.Count <= 0)
            {
                return;
            }

            // Clamps only one step past either end, which is all the arrow keys ever ask for: with
            // 3 rows, row 2 plus 1 gives 3, which becomes 2, and row 0 minus 1 gives -1, which
            // becomes 0.
            int index = this.dgCon.SelectedRows[0].Index + MoveVal;
            if (index == -1)
            {
                index = 0;
            }
            else if (index == dgCon.Rows.Count)
            {
                index = dgCon.Rows.Count - 1;
            }

            this.dgCon.Rows[index].Selected = true;
            // Scrolling so the selected row is the first one displayed keeps it in view while the
            // arrow keys move it.
            this.dgCon.FirstDisplayedScrollingRowIndex = index;
        }
        #endregion

        #region 修改数量
        private void enterCon1_Click(object sender, EventArgs e)
        {
            if (this.dgCon.SelectedRows.Count <= 0)
            {
                return;
            }
            // Commits any cell edit still open, so the DepositQty and Qty values read below are
            // current.
            dgCon.EndEdit();

            DataGridViewRow row = this.dgCon.SelectedRows[0];
            InputNumber num = new InputNumber("Q");
            // The dialog opens prefilled with the full remaining quantity, formatted with no
            // decimals.
            num.InputValue = BaseUtil.VarToFloat(row.Cells["DepositQty"].Value).ToString("0");
            String itemId = BaseUtil.VarToStr(row.Cells["ItemId"].Value);
            // The item is loaded for the cashier's branch only to pass its ValuationFlag on to the
            // dialog.
            Item itemmodel = new ItemBLL().SelectItem(User.posBranchId, itemId, "", true, "").First();

            num.valuationFlag= itemmodel.ValuationFlag;
            if (num.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            double qty = BaseUtil.VarToFloat(num.InputValue);
            double Depositqty = BaseUtil.VarToFloat(row.Cells["DepositQty"].Value);
            if (qty > Depositqty)
            {
                MessageHelper.ShowWarning("领取数量不能大于寄存数量", "");
                return;
            }

            // Stored rounded to a whole number, for example 2.6 becomes "3"; setting the cell also
            // raises dgCon_CellValueChanged, which checks it again.
            row.Cells["Qty"].Value = qty.ToString("0");
        }
        #endregion

        #region 领取
        /// <summary>
        /// 领取
        /// </summary>
        public void Enter_Click()
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态下，不能领取商品");
                return;
            }
            // The query is deferred, so Count and the foreach below both scan the grid rows again.
            var qqty = from DataGridViewRow r in dgCon.Rows
                       where BaseUtil.VarToFloat(r.Cells["Qty"].Value) > 0
                       select r;

            if (qqty == null || qqty.Count() == 0)
            {
                MessageHelper.ShowWarning("请输入需要领取商品数量", "");
                return;
            }

            // The system setting applies unless the branch's Other2 holds a value other than "3",
            // for example Other2 "2" turns the rule into a hard block for this branch.
            System_Stock_NegativeAlert = BufferList.GetSysSettingById("System_Stock_NegativeAlert").Value;
            string other2 = new BranchBLL().Load(User.posBranchId).Other2;
            if (!string.IsNullOrEmpty(other2) && other2 != "3")
            { //执行门店负库存设置
                System_Stock_NegativeAlert = other2;
            }

            Dictionary<String, Double> dic = new Dictionary<string, double>();
            foreach (DataGridViewRow row in qqty)
            {
                String flowId = BaseUtil.VarToStr(row.Cells["FlowId"].Value);
                String itemId = BaseUtil.VarToStr(row.Cells["ItemId"].Value);
                String itemName = BaseUtil.VarToStr(row.Cells["ItemName"].Value);
                string stockFlag = BaseUtil.VarToStr(row.Cells["StockFlag"].Value);
                Double qty = BaseUtil.VarToFloat(row.Cells["Qty"].Value);

                if (qty > 0)
                {
                    #region 负库存控制

                    // The stock check runs only for items whose StockFlag is "1"; setting "0"
                    // turns it off completely.
                    if (System_Stock_NegativeAlert != "0" && stockFlag.Equals("1"))
                    {
                        if (MainMenuForm.isInternet && qty > 0)
                        {
                            ItemClient items = new ItemClient();
                            double stockNum = items.GetBranchStockNum(itemId, User.posStorageId, "0");
                            if (System_Stock_NegativeAlert == "1")
                            {
                                // Setting "1" asks for confirmation when stock is below the
                                // quantity or converts to integer zero, for example stock 1 and
                                // quantity 2; answering No aborts the whole receipt, and no line
                                // is submitted.
                                if (BaseUtil.VarToFloat(stockNum) < BaseUtil.VarToFloat(qty) || BaseUtil.VarToInt(stockNum) == 0)//商品从无库存>有库存从0自动转原是库存数<0借出来
                                {
                                    if (MessageHelper.ShowOKReturn(itemName + "当前库存数量为：" + stockNum + " 确定领取吗？") == DialogResult.No)
                                    {
                                        return;
                                    }
                                }
                            }
                            if (System_Stock_NegativeAlert == "2")
                            {
                                // Setting "2" blocks on the same condition without asking, and the
                                // return again stops every line from being submitted.
                                if (BaseUtil.VarToFloat(stockNum) < BaseUtil.VarToFloat(qty) || BaseUtil.VarToInt(stockNum) == 0)//如果商品原来是无库存借出，第2次领取时,要拦死
                                {
                                    MessageHelper.ShowInfo(itemName + "[" + itemId + "]负库存不允许领取。");
                                    return;
                                }
                            }
                        }
                    }

                    #endregion

                    // Each entry maps a deposit line's FlowId to the quantity received from it.
                    dic.Add(flowId, qty);
                }
            }
            if (dic.Count() <= 0)
            {
                return;
            }
            ItemClient ic = new ItemClient();

            // The request carries the cashier's branch, POS storage and operator along with every
            // line in one call.
            if (ic.ItemReceive(new ItemReceiveRequest()
            {
                BranchId = User.posBranchId,
                POSStorageId = User.posStorageId,
                OperId = User.oper.Id,
                Dic = dic
            }))
            {
                DataTable dt = dgCon.DataSource as DataTable;
                // Called after the receipt, so the grouped balances come back already reduced;
                // they are printed next to the grid table, which still holds the entered Qty
                // values.
                DataTable dtNew = SelectDepositGroupByItemId(VipId);
                new PosPrint().WriteDepositQ(dt, dtNew, VipId);
                FactoryPrint.GetPrintObj("").ExecPrint(true);
                MessageHelper.ShowInfo("领取成功");
                LoadPage();
            }
            else
            {
                MessageHelper.ShowInfo("领取失败");
                // The grid is cleared on failure too, so the cashier must search again and
                // re-enter the quantities.
                LoadPage();
            }
        }

        private void LoadPage()
        {
            // Resets the three pieces of search state together, so no later receipt uses a member
            // id from an earlier search.
            VipId = String.Empty;
            this.dgCon.DataSource = null;
            this.readCardContr1.txtVipId.Text = string.Empty;
        }
        #endregion

        #region 文本输入和查询按钮
        private void SearchInfoByVipId()
        {
            numKeyBoard1.Visible = false;
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态下，不能领取商品");
                return;
            }
            if (string.IsNullOrEmpty(this.readCardContr1.txtVipId.Text))
            {
                return;
            }

            // The raw text is passed on, so it may be either a member id or a mobile number.
            SearchInfo(this.readCardContr1.txtVipId.Text);
        }


        private void readCardContr1_readIced(object sender, EventArgs e)
        {
            numKeyBoard1.Visible = false;
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态下，不能领取商品");
                return;
            }
            // The member is the one the card control resolved; its Id is searched, so no mobile
            // match is involved.
            Vip model = this.readCardContr1.mainVip;
            if (model == null || string.IsNullOrEmpty(model.Id))
            {
                MessageHelper.ShowInfo("会员不存在,请重新输入");
                return;
            }
            SearchInfo(model.Id);
        }
        #endregion

        #region 修改领取数量
        private void dgCon_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Negative indexes are skipped because header cells can raise this event too.
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                String tem = this.dgCon[e.ColumnIndex, e.RowIndex].Value.ToString();
                try
                {
                    // The parse result is only used as a check; any text that does not parse falls
                    // to the catch block, which resets the cell to "0".
                    Double.Parse(tem);
                    // Rejects decimal input such as "2.5". Writing "0" raises this event again,
                    // and "0" passes every check, so the handler settles.
                    if (tem.IndexOf('.') > 0)
                    {
                        MessageHelper.ShowInfo("输入的数量必须为整数。");
                        this.dgCon.CurrentCell = this.dgCon[e.ColumnIndex, e.RowIndex];
                        this.dgCon.BeginEdit(true);
                        this.dgCon[e.ColumnIndex, e.RowIndex].Value = "0";
                    }

                    Double Qty = BaseUtil.VarToFloat(tem);
                    // Reads DepositQty from the column left of the edited one, so this depends on
                    // DepositQty staying directly before Qty in the column order; Qty is the only
                    // grid column that is not read-only.
                    Double DepositQty = BaseUtil.VarToFloat(dgCon[e.ColumnIndex - 1, e.RowIndex].Value);

                    if (Qty > DepositQty)
                    {
                        MessageHelper.ShowWarning("领取数量不能大于寄存数量", "");

                        dgCon[e.ColumnIndex, e.RowIndex].Value = "0";
                    }

                }
                catch
                {
                    MessageHelper.ShowInfo("输入的数量不正确。");
                    this.dgCon.CurrentCell = this.dgCon[e.ColumnIndex, e.RowIndex];
                    this.dgCon.BeginEdit(true);
                    this.dgCon[e.ColumnIndex, e.RowIndex].Value = "0";
                }
            }
        }

        #endregion

        #region 按键
        private void labClose_Click(object sender, EventArgs e)
        {
            numKeyBoard1.Visible = false;
            btn_search.Focus();
        }

        private void labClear_Click(object sender, EventArgs e)
        {
            // Clears only while the id box has focus, so a Clear tap elsewhere does nothing.
            if (readCardContr1.txtVipId.Focused)
                readCardContr1.txtVipId.Text = "";
        }
        private void labEnd_Click(object sender, EventArgs e)
        {
            // A blank id box with focus makes End a no-op; otherwise SearchInfoByVipId runs its
            // own network and empty checks.
            if ((readCardContr1.txtVipId.Focused) && readCardContr1.txtVipId.Text.Trim() == "") return;
            SearchInfoByVipId();
            numKeyBoard1.Visible = false;
            btn_search.Focus();
        }
        #endregion

        #region 箭头2

        /// <summary>
        /// 按键
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Standard Win32 message codes for key down and system key down; other messages go
            // straight to the base handler.
            const int WM_KEYDOWN = 256;
            const int WM_SYSKEYDOWN = 260;

            if (msg.Msg == WM_KEYDOWN | msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Down:
                        {

                            // Up and Down are consumed here, so the grid's own arrow handling
                            // never runs.
                            this.DataGridViewRowMove(1);
                            return true;
                        }
                    case Keys.Up:
                        {
                            this.DataGridViewRowMove(-1);

                            return true;
                        }
                    case Keys.Enter:
                        {

                            if (!MainMenuForm.isInternet)
                            {
                                MessageHelper.ShowInfo("断网状态下，不能领取商品");
                                return true;
                            }
                            if (string.IsNullOrEmpty(this.readCardContr1.txtVipId.Text))
                            {
                                return true;
                            }
                            // A search starts only when the id box has focus; break then passes
                            // Enter on to the base handler instead of consuming it.
                            if (this.readCardContr1.txtVipId.Focused)
                            {

                                this.SearchInfo(this.readCardContr1.txtVipId.Text);
                            }
                            break;
                        }

                    case Keys.Q:
                        // Q opens the quantity dialog by simulating a click on enterCon1; only
                        // plain Q matches, because Shift+Q produces a different keyData.
                        this.InvokeOnClick(enterCon1, null);
                        return true;

                    case Keys.F4:
                        // F4 clicks the card control's own enterCon1.
                        this.InvokeOnClick(readCardContr1.enterCon1, null);
                        return true;

                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }



        #endregion

        private void btn_search_Click(object sender, EventArgs e)
        {
            SearchInfoByVipId();
        }

        #region 是否显示数字小键盘
        public void ShowNumKey()
        {
            // The keypad is shown only when the Pos_ISEnabledTouch setting is "0" and hidden for
            // any other value; it is raised when the card control fires elick, which
            // DepositQContr_Load subscribes to.
            numKeyBoard1.Visible = BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0" ? true : false;
        }
        #endregion
    }
}
