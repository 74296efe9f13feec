/*
 * Lets the user pick an approved past sheet of one type from a server query and hands its id and
 * approval state back to the caller. The sheet-type code passed to the constructor is upper-cased.
 * On load, that code picks the header table to join with Operator, the date range is preset to one
 * month, and Search runs. Search builds branch, approval, type and date filters into the where
 * text, fetches a DataTable through SheetClient and binds it to the grid. Confirming copies the
 * selected row into SheetId and ApproveFlag, sets DialogResult.OK and closes, so callers read
 * those public fields after the dialog returns.
 */
using CybeLix;
using JalnoVo;
using BravoVo.UserControls.function;
using System;
using System.Windows.Forms;
using System.Data;
using BravoVo.MenuSetting;
using PelroTor;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    public partial class SelectHistorySheet : Form
    {
        /// <summary>
        /// Upper-cased sheet code: OnLoad uses it to choose the table, and Search matches it as a
        /// substring of a.Id.
        /// </summary>
        private string SheetType { set; get; }
        /// <summary>
        /// Set only on confirm, so it stays empty if the dialog is closed without a selection.
        /// </summary>
        public string SheetId = "";

        /// <summary>
        /// The three SQL pieces go separately to GetTableBySql: columns and tables are fixed once
        /// in OnLoad, while the where text is rebuilt on every Search.
        /// </summary>
        private string SqlColumns { set; get; }
        private string SqlFromTables { set; get; }
        private string SqlWhere { set; get; }

        //是否审核
        public bool ApproveFlag = false;

        public SelectHistorySheet()
        {
            InitializeComponent();
        }

        public SelectHistorySheet(string sheetType)
        {
            InitializeComponent();
            // Upper-casing lets "yh" or "Yh" reach the "YH" case in OnLoad.
            SheetType = sheetType.ToUpper();
        }

        protected override void OnLoad(EventArgs e)
        {
            Share.Log("进入选择历史单据SelectHistorySheet_Load:" + SheetType, true);

            if (MainMenuForm.isInternet == false)
            {
                MessageHelper.ShowInfo("断网，无法查询单据", null); return;
            }
            // The default range runs from midnight one month back to 23:59 today, in the pickers'
            // yyyy-MM-dd HH:mm format.
            BeginDate.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd") + " 00:00";
            EndDate.Text = DateTime.Now.ToString("yyyy-MM-dd") + " 23:59";
            SqlColumns = "a.Id as SheetId,ApproveFlag,a.OperDate as OperDate,RTRIM(b.Name) as OperName ";
            // The leading space lets a table name be prepended directly, giving for example
            // "TransferOut a left join Operator b on ...".
            SqlFromTables = " a left join Operator b on a.OperId = b.Id ";
            // CQ and PQ share BriefStocktaking, and a code not listed here leaves the fragment
            // without a table name.
            switch (SheetType)
            {
                case "YH":
                    SqlFromTables = "EnquiryRequest" + SqlFromTables;
                    break;
                case "TA":
                    SqlFromTables = "TransferRequest" + SqlFromTables;
                    break;
                case "TB":
                    SqlFromTables = "TransferOut" + SqlFromTables;
                    break;
                case "OO":
                    SqlFromTables = "StockAdjust" + SqlFromTables;
                    break;
                case "CQ":
                case "PQ":
                    SqlFromTables = "BriefStocktaking" + SqlFromTables;
                    break;
                case "DR":
                    SqlFromTables = "DeliveryReturning" + SqlFromTables;
                    break;
                case "PD":
                    SqlFromTables = "Stocktaking" + SqlFromTables;
                    break;
                case "PI":
                    SqlFromTables = "ReceivingNote" + SqlFromTables;
                    break;
                case "RO":
                    SqlFromTables = "Returning" + SqlFromTables;
                    break;
                case "TR":
                    SqlFromTables = "TransferIn" + SqlFromTables;
                    break;
                case "DI":
                    SqlFromTables = "DeliveryReceiving" + SqlFromTables;
                    break;
                case "IO":
                    SqlFromTables = "TransferInternal" + SqlFromTables;
                    break;
            }
            Search();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only key-down messages act, so one press gives one action, and the key is still
            // passed on to the base handler.
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        Close(); break;
                    case Keys.Enter:
                        btnConfirm_Click(null, null); break;
                    case Keys.F2:
                        Search(); break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            if (SheetDataGrid.SelectedRows.Count > 0)
            {
                SheetId = SheetDataGrid.SelectedRows[0].Cells["dg_SheetId"].Value.ToString().Trim();
                // The cell value is compared as text with "1", the check column's TrueValue.
                ApproveFlag = SheetDataGrid.SelectedRows[0].Cells["dg_ApproveFlag"].Value.ToString() == "1";
                Share.Log("选择历史单据btnConfirm_eleClick：" + SheetType + "—单据号：" + SheetId, true);
                DialogResult = DialogResult.OK; Close();
            }
            else
                MessageHelper.ShowInfo("请选择单据", null);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void QueryButton_Click(object sender, EventArgs e)
        {
            Search();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, and a null
        /// result becomes "".
        /// </summary>
        private static string SqlText(object value)
        {
            string text = Convert.ToString(value);
            return text == null ? "" : text.Replace("'", "''");
        }

        private void Search()
        {
            if (MainMenuForm.isInternet == false)
            {
                MessageHelper.ShowInfo("断网，无法查询单据", null);
                return;
            }
            try
            {
                // Operators with the super grant skip the branch filter, while others see only the
                // branches granted to their user id in OperatorBranchGrant.
                SqlWhere = User.oper.SuperGrantFlag == "1" ? "" : " and a.BranchId in (select BranchId from OperatorBranchGrant where OperId ='" + SqlText(User.userId) + "') ";
                // Only approved sheets are listed, so ApproveFlag read on confirm is normally
                // true.
                SqlWhere += " and a.ApproveFlag ='1' ";
                SqlWhere += (SheetType == "OO" ? " and a.Reason ='0' " : "");
                SqlWhere += " and a.Id like '%" + SqlText(SheetType) + "%'";
                // The order by is appended to the end of the where text, so newest sheets come
                // first, and any later filter must be added before this line.
                SqlWhere += " and a.OperDate between '" + BeginDate.Value.ToString() + "' and '" + EndDate.Value.ToString() + "'  order by a.OperDate desc";

                //历史单据
                SheetClient httphelper = new SheetClient();
                DataTable dt = httphelper.GetTableBySql(SqlColumns, SqlFromTables, SqlWhere);

                // When nothing is found, an empty table with the grid's four DataPropertyName
                // columns keeps the bound columns in step.
                if (dt == null || dt.Rows.Count == 0)
                {
                    dt = new DataTable();
                    dt.Columns.Add("SheetId");
                    dt.Columns.Add("OperName");
                    dt.Columns.Add("ApproveFlag");
                    dt.Columns.Add("OperDate");
                }
                SheetDataGrid.DataSource = dt;
                // Focuses the grid so the keyboard moves the row selection at once.
                SheetDataGrid.Select();
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo(ex.Message, null);
            }
        }
    }
}
