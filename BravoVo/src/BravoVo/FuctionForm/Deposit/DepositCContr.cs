/*
 * Lets an operator load one retail sheet, choose how many of each item to deposit, and submit
 * those quantities as a deposit. SearchSheet joins the prefix label and the typed text into a
 * sheet id, fetches the depositable rows and binds them to the grid. It also records that id in
 * retailId and the sheet's member in VipId. Quantities reach the DepositQty column either by grid
 * editing, checked in dgCon_CellValueChanged, or through the quantity dialog in enterCon1_Click.
 * The public Enter_Click reads those two fields to build, upload and print the deposit, then
 * LoadPage clears them so the next search starts fresh.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Quanerel.Core;
using BravoVo.App_Code;
using PelroTor;

namespace BravoVo.FuctionForm.Deposit
{
    public partial class DepositCContr : UserControl
    {
        /// <summary>
        /// Member id taken from the first row of the loaded sheet; it becomes the deposit's owner
        /// and the key for the printed summary, and LoadPage empties it.
        /// </summary>
        private string VipId;

        public DepositCContr()
        {
            InitializeComponent();

            // Only the columns built in InitializeComponent are shown; bound DataTable columns
            // reach them through each column's DataPropertyName.
            dgCon.AutoGenerateColumns = false;
        }

        private void DepositCContr_Load(object sender, EventArgs e)
        {
            string branchId = new DorraVik.BranchBLL().Load(User.posBranchId).SystemId;
            DateTime curTime = DateTime.Now;
            // Takes characters two to four of the branch SystemId, so "X123..." gives the prefix
            // "RT123"; SystemId must have at least four characters or Substring throws.
            branchId = branchId.Substring(1, 3);
            sheetIdBefore.Text = "RT" + branchId;
            string strDate = curTime.ToString("yyMMdd");

            #region 寻找当前时间最近的一笔当天没改过的单据
            // Each date argument is today, so only today's sheets for this user and storage are
            // searched; the first row's first column is used as the sheet id.
            DataTable dtretail = new DorraVik.RetailBLL().GetSheetTable("", User.userId, "A", curTime.ToString("yyyy-MM-dd"), curTime.ToString("yyyy-MM-dd"), User.posStorageId);
            if (dtretail.Rows.Count > 0)
            {
                // Cuts the first five characters, the length of an "RT" plus three-character
                // prefix, so only the part the user types is left in the box.
                txtSheetId.Text = dtretail.Rows[0][0].ToString().Substring(5, dtretail.Rows[0][0].ToString().Length - 5);
            }
            else
            {
                // With no sheet found, the box is seeded with the yyMMdd date followed by the POS
                // id as a starting point for typing.
                txtSheetId.Text = strDate + User.posId;
            }
            #endregion

            // The keypad's Clear, End and Close labels are wired here, in Load, so the handlers
            // act on this control's text box.
            numKeyBoard1.labClear.Click += new EventHandler(labClear_Click);
            numKeyBoard1.labEnd.Click += new EventHandler(labEnd_Click);
            numKeyBoard1.labClose.Click += new EventHandler(labClose_Click);
        }

        private void labClose_Click(object sender, EventArgs e)
        {
            numKeyBoard1.Visible = false;
            btn_search.Focus();
        }

        private void labClear_Click(object sender, EventArgs e)
        {
            // Clear acts only while the sheet box has focus, so pressing it elsewhere does
            // nothing.
            if (txtSheetId.Focused)
            {
                txtSheetId.Text = "";
            }
        }

        private void labEnd_Click(object sender, EventArgs e)
        {
            // An empty sheet box with focus ignores End; any other state runs the search and hides
            // the keypad.
            if (txtSheetId.Focused && txtSheetId.Text.Trim() == "")
            {
                return;
            }
            else
            {
                SearchSheet();
                numKeyBoard1.Visible = false;
                btn_search.Focus();
            }
        }



        /// <summary>
        /// Runs before the focused child sees the key, so these keys are taken over even while the
        /// text box is being typed in; returning true stops further handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 256;
            int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {

                switch (keyData)
                {
                    case Keys.Down:
                        DataGridViewRowMove(1);
                        return true;
                    case Keys.Up:
                        DataGridViewRowMove(-1);
                        return true;
                    case Keys.F5:
                        this.InvokeOnClick(btn_SelectSheet, null);
                        return true;
                    case Keys.Q:
                        this.InvokeOnClick(enterCon1, null);
                        return true;
                    // Enter searches; SearchSheet itself returns early when the same sheet is
                    // already loaded.
                    case Keys.Return:
                        {
                            SearchSheet();
                            return true;
                        }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region 快捷键用DataGridView 行移动函数

        /// <summary>
        /// Moves the single selected row by MoveVal and clamps at the ends: from row 0 with -1 it
        /// stays on 0, and from the last row with +1 it stays on the last row. Nothing happens when
        /// no row is selected.
        /// </summary>
        private void DataGridViewRowMove(int MoveVal)
        {

            if (dgCon.SelectedRows.Count > 0)
            {
                int CurIndex = dgCon.SelectedRows[0].Index + MoveVal;
                if (CurIndex == -1)
                {
                    CurIndex = 0;
                }
                else if (CurIndex == dgCon.Rows.Count)
                {
                    CurIndex = dgCon.Rows.Count - 1;
                }

                dgCon.Rows[CurIndex].Selected = true;
                //这个是为了显示出来用的
                dgCon.FirstDisplayedScrollingRowIndex = CurIndex;
            }
        }
        #endregion

        #region 修改数量
        /// <summary>
        /// 修改数量
        /// </summary>
        private void enterCon1_Click(object sender, EventArgs e)
        {
            // EndEdit commits any pending cell edit first, so its CellValueChanged check runs
            // before the dialog reads the row.
            if (dgCon.SelectedRows.Count > 0)
            {
                dgCon.EndEdit();
                DataGridViewRow dgvr = dgCon.SelectedRows[0];

                InputNumber inputNumber = new InputNumber("Q");
                // The dialog opens prefilled with the full depositable quantity, rounded to a
                // whole number.
                inputNumber.InputValue = BaseUtil.VarToFloat(dgvr.Cells["BalanceQty"].Value).ToString("0");

                string ItemId = BaseUtil.VarToStr(dgvr.Cells["ItemId"].Value);
                // Uses the first item the lookup returns and passes its ValuationFlag on to the
                // dialog; the lookup must return at least one item.
                JalnoVo.Item item = new DorraVik.ItemBLL().SelectItem(User.posBranchId, ItemId, "", true, "", "", false, false).First();
                inputNumber.valuationFlag = item.ValuationFlag;

                if (inputNumber.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                double inputqty = BaseUtil.VarToFloat(inputNumber.InputValue);
                //把可寄存数量的文本转为数值
                double retailqty = BaseUtil.VarToFloat(dgvr.Cells["BalanceQty"].Value);

                // For example, with a balance of 5, entering 6 shows the warning and leaves the
                // cell unchanged.
                if (inputqty > retailqty)
                {
                    MessageHelper.ShowWarning("寄存数量不能大于可寄存数量", "");
                    return;
                }

                // Stored as a whole-number string, so an input of 2.6 is saved as "3"; this write
                // also raises dgCon_CellValueChanged.
                dgvr.Cells["DepositQty"].Value = inputqty.ToString("0");
            }
        }
        #endregion


        /// <summary>
        /// 保存
        /// </summary>
        public void Enter_Click()
        {
            // Deposits need the server, so nothing is checked or built while offline.
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网状态下，不能寄存商品");
                return;
            }
            // The query is lazy; Count, Sum and the foreach below each re-read the grid cells.
            IEnumerable<DataGridViewRow> listdvr = dgCon.Rows.Cast<DataGridViewRow>().Where(a => { return BaseUtil.VarToFloat(a.Cells["DepositQty"].Value) > 0; });
            if (listdvr == null || listdvr.Count() == 0)
            {
                MessageHelper.ShowWarning("请正确输入寄存数量", "");
                return;
            }

            DataTable dtDeposit = dgCon.DataSource as DataTable;
            //避免操作员修改了服务类商品的寄存数量为大于0
            if (dtDeposit != null && dtDeposit.Rows.Count > 0)
            {
                List<DataRow> listErrorServiceItem = dtDeposit.Select(" DepositQty>0 and ServesItemFlag='1'").ToList();
                if (listErrorServiceItem != null && listErrorServiceItem.Count() > 0)
                {
                    // Returns on the first service item found, so only that one is reported and
                    // nothing is uploaded.
                    foreach (DataRow dr in listErrorServiceItem)
                    {
                        string ItemError = BaseUtil.VarToStr(dr["ItemId"]);
                        string ItemNameError = BaseUtil.VarToStr(dr["ItemName"]);
                        MessageHelper.ShowInfo(string.Format("商品{0}[{1}]为服务类商品，不允许寄存", ItemError, ItemNameError));
                        return;
                    }
                }
            }

            // Tells the catch block whether the failure happened before or after the server
            // accepted the deposit.
            bool uploaded = false;
            try
            {
                // The Guid links each detail to this header through DepositUniquenessStr. Amount
                // adds price times quantity over the rows with a quantity, for example 2 × 10.5 +
                // 1 × 3 = 24.
                CybeLix.DepositEntity depositEntity = new CybeLix.DepositEntity
                {
                    UniquenessStr = Guid.NewGuid().ToString(),
                    BranchId = User.posBranchId,
                    Type = "JC",
                    OperId = User.oper.Id,
                    Operdate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    VipId = VipId,
                    VoucherId = retailId,
                    Amount = listdvr.Sum(a => { return BaseUtil.VarToFloat(a.Cells["ActualPrice"].Value) * BaseUtil.VarToFloat(a.Cells["DepositQty"].Value); }),
                    DepositEntryList = new List<CybeLix.DepositDialEntity>()
                };
                foreach (DataGridViewRow row in listdvr)
                {
                    string itemId = BaseUtil.VarToStr(row.Cells["ItemId"].Value);
                    double depositQty = BaseUtil.VarToFloat(row.Cells["DepositQty"].Value);
                    double actualPrice = BaseUtil.VarToFloat(row.Cells["ActualPrice"].Value);
                    double subAmt = depositQty * actualPrice;
                    CybeLix.DepositDialEntity detailEntity = new CybeLix.DepositDialEntity
                    {
                        DepositUniquenessStr = depositEntity.UniquenessStr,
                        ItemId = itemId,
                        ActualQty = depositQty,
                        ActualPrice = actualPrice,
                        SubAmt = subAmt
                    };
                    depositEntity.DepositEntryList.Add(detailEntity);
                }

                #region 提交
                new CybeLix.RetailClient().UploadDeposit(depositEntity);
                // Set only after UploadDeposit returns, so any later exception comes from printing
                // or resetting.
                uploaded = true;
                #endregion

                #region 打印

                #region 设置小票打印

                DataTable dtPrint = dgCon.DataSource as DataTable;
                // The summary for this member is queried after the upload has returned.
                DataTable dtDepositQty = FuctionForm.Deposit.DepositQContr.SelectDepositGroupByItemId(this.VipId);

                VELTELIX.print.PosPrint posPrint = new VELTELIX.print.PosPrint();
                posPrint.WriteDepositC(retailId, dtPrint, dtDepositQty, this.VipId);
                VELTELIX.print.FactoryPrint.GetPrintObj("132").ExecPrint(true, false);
                #endregion
                
                #endregion

                MessageHelper.ShowInfo("寄存成功");
                //清空
                LoadPage();
            }
            catch (Exception exce)
            {
                // The upload already went through, so a print failure is logged but still reported
                // as success, and the page is cleared.
                if (uploaded)
                {
                    Share.Log("寄存打印失败。" + exce.Message.ToString(), false);
                    MessageHelper.ShowInfo("寄存成功");
                    LoadPage();
                    return;
                }
                // On an upload failure the grid and retailId stay as they are, so the operator can
                // press save again without searching.
                Share.Log("寄存实时上传失败。" + exce.Message.ToString(), false);
                MessageHelper.ShowInfo("寄存失败" + exce.Message);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void LoadPage()
        {
            // Clearing retailId matters: otherwise a search for the same sheet would return early
            // and load nothing.
            retailId = string.Empty;
            VipId = string.Empty;
            dgCon.DataSource = null;
            txtSheetId.Text = string.Empty;
        }

        private void btn_SelectSheet_Click(object sender, EventArgs e)
        {
            numKeyBoard1.Visible = false;
            QuerySheet querySheet = new QuerySheet(false, "选择零售单", false);
            querySheet.IsHasReturnRetail = false;
            if (querySheet.ShowDialog() == DialogResult.OK)
            {
                // Removes every occurrence of the prefix text from the chosen id, leaving the part
                // that SearchSheet adds back to the prefix.
                txtSheetId.Text = querySheet.retailId.Replace(sheetIdBefore.Text, "");
                txtSheetId.Select();
                SearchSheet();
            }
        }

        #region 查询零售单

        /// <summary>
        /// Full id of the loaded sheet; SearchSheet compares against it to skip reloading, and
        /// Enter_Click sends it as VoucherId and prints it.
        /// </summary>
        private string retailId = string.Empty;

        private void SearchSheet()
        {
            try
            {
                numKeyBoard1.Visible = false;
                if (txtSheetId.Text.Trim() == ""
                    && retailId == null)
                {
                    return;
                }
                // For example, the prefix "RT123" and the typed text "0001" give "RT1230001".
                string CurSheetId = sheetIdBefore.Text + txtSheetId.Text;
                // Searching the loaded sheet again does nothing, so quantities already entered are
                // not lost.
                if (retailId == CurSheetId)
                {
                    return;
                }
                else
                {
                    retailId = CurSheetId;
                    if (String.IsNullOrEmpty(retailId))
                    {
                        return;
                    }
                    // The grid is cleared before fetching, so any failure below leaves it empty.
                    dgCon.DataSource = null;

                    if (!MenuSetting.MainMenuForm.isInternet)
                    {
                        MessageHelper.ShowInfo("断网状态下，不能寄存商品");
                        // Resetting the id allows the same sheet to be searched again once the
                        // connection returns.
                        retailId = string.Empty;
                        return;
                    }

                    DataTable dtRetail = new CybeLix.RetailClient().GetRetailByDeposit(retailId);
                    if (dtRetail != null && dtRetail.Rows.Count > 0)
                    {
                        // Only the first row's VipId is checked; a sheet without a member cannot
                        // be deposited.
                        if (String.IsNullOrEmpty(dtRetail.Rows[0]["VipId"].ToString()))
                        {
                            throw new BravoVo.App_Code.ExceptionInfo("单据没有会员信息,不能寄存");
                        }

                        dgCon.DataSource = dtRetail;
                    }
                    else
                    {
                        throw new BravoVo.App_Code.ExceptionInfo("未检索到单据，或没有可寄存的商品");
                    }

                    // The grid's DepositQty column needs a matching table column to bind to; it is
                    // added only after the sheet has been confirmed to have rows.
                    dtRetail.Columns.Add("DepositQty");
                    dgCon.DataSource = dtRetail;

                    VipId = dtRetail.Rows[0]["VipId"].ToString();

                    // Index 3 is BalanceQty in the grid's column order, so the first row's balance
                    // cell becomes current.
                    dgCon.CurrentCell = dgCon[3, 0];
                    dgCon.BeginEdit(true);
                }

            }
            catch (App_Code.ExceptionInfo ex)
            {
                // Only ExceptionInfo is caught here; the id is reset so the same sheet can be
                // retried, and other exceptions pass to the caller.
                retailId = string.Empty;
                if (!string.IsNullOrEmpty(ex.Info))
                {
                    MessageHelper.ShowInfo(ex.Info);
                    txtSheetId.Text = string.Empty;
                }
            }
        }
        #endregion

        private void btn_search_Click(object sender, EventArgs e)
        {
            SearchSheet();
        }

        private void txtSheetId_Click(object sender, EventArgs e)
        {
            // The on-screen keypad opens only when the Pos_ISEnabledTouch setting's value is "0".
            this.numKeyBoard1.Visible = App_Code.BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0";
        }

        private void dgCon_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells carry a row or column index of -1 and are skipped.
            if (e.ColumnIndex <= -1 || e.RowIndex <= -1)
                return;

            #region 检验数量是否合法
            string str = this.dgCon[e.ColumnIndex, e.RowIndex].Value.ToString();
            try
            {
                // Non-numeric text makes Parse throw, and the catch below resets the cell to "0".
                var qty = double.Parse(str);
                // A decimal point after the first character, as in "2.5", is rejected and the cell
                // is set to "0".
                if (str.IndexOf('.') > 0)
                {
                    MessageHelper.ShowInfo("输入的数量必须为整数。");
                    this.dgCon.CurrentCell = this.dgCon[e.ColumnIndex, e.RowIndex];
                    this.dgCon.BeginEdit(true);
                    this.dgCon[e.ColumnIndex, e.RowIndex].Value = "0";
                }

                double depositqty = BaseUtil.VarToFloat(str);
                //把可寄存数量的文本转为数值
                double retailqty = BaseUtil.VarToFloat(dgCon[e.ColumnIndex - 1, e.RowIndex].Value);

                // For example, with a balance of 3, entering 4 is reset to "0". That write raises
                // this handler again with "0", which passes.
                if (depositqty > retailqty)
                {
                    MessageHelper.ShowWarning("寄存数量不能大于可寄存数量", "");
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
            #endregion

        }
    }
}
