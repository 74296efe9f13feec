/*
 * A history-sheet browser: the left column lists fixed sheet types, and each type's enabled flag
 * is read from one character of the operator's grant string. Selecting a type sets SheetType and
 * SheetTable, and Search then builds SQL fragments from those, the approval radio buttons and the
 * date pickers, and binds the returned table to the grid. OnLoad must run InitSheetTypeList before
 * Search, because that fills SheetTypeData and SheetTable, which the query reads. Double-click or
 * Enter either opens the matching detail dialog or, when opened for a specific type, just returns
 * DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalleNia_Controls;
using CybeLix;
using System.Windows.Forms;
using Quanerel.Core;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls.SheetInfo;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public partial class Sheet_History : Form
    {
        public Sheet_History()
        {
            InitializeComponent();
        }

        #region 参数
        /// <summary>
        /// Upper-cased type code such as "PA" or "PI"; it picks the SheetTypeData row, the detail
        /// dialog to open and the a.Type filter.
        /// </summary>
        private string SheetType { get; set; }
        /// <summary>
        /// Column list, join clause and filter, passed separately to client.GetTableBySql; Search
        /// rebuilds SqlWhere from scratch on each call.
        /// </summary>
        private string SqlColumns { get; set; }
        private string SqlFromTables { get; set; }
        private string SqlWhere { get; set; }

        /// <summary>
        /// Main table name, written by SetPayListSelectedColor; it is put directly in front of
        /// SqlFromTables, so it supplies the alias "a" used throughout the query.
        /// </summary>
        public string SheetTable = "";
        /// <summary>
        /// True only when the type-specific constructor was used; it locks the sidebar and turns
        /// confirmation into a plain DialogResult.OK close.
        /// </summary>
        bool fromPage;
        /// <summary>
        /// One row per sheet type with its table, enable flag and UserFilter spec; filled by
        /// InitSheetTypeList and queried by Search.
        /// </summary>
        DataTable SheetTypeData = new DataTable();
        #endregion 参数

        #region 接口
        SheetClient client = new SheetClient();

        #endregion

        #region 状态

        /// <summary>
        /// A null sheetType throws here because ToUpper is called on it; any given value is
        /// upper-cased, so lower-case codes still match the switch cases.
        /// </summary>
        public Sheet_History(string sheetType)
        {
            InitializeComponent();
            SheetType = sheetType.ToUpper();
            fromPage = true;
        }
        #endregion
        #region   窗体初始化

        protected override void OnLoad(EventArgs e)
        {
            Share.Log("进入选择历史单据SelectHistorySheet_Load:" + SheetType, true);

            // Both checks happen before the type list is built, so a rejected load leaves the
            // sidebar empty and the grid unbound.
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不可以查看历史单据");
                return;
            }

            if (!InitSheetTypeList())
                return;

            // Both pickers start at today, so the first query covers only the current day.
            BeginDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            EndDate.Text = DateTime.Now.ToString("yyyy-MM-dd");

            // ROW_NUMBER supplies the Num column the grid binds to; its ORDER BY matches the one
            // appended at the end of SqlWhere, so numbering follows the display order.
            SqlColumns = "ROW_NUMBER() OVER(ORDER BY a.OperDate DESC) Num, "
                + "a.Id as SheetId, ApproveFlag, a.OperDate as OperDate, "
                + "RTRIM(b.Name) as OperName, st.SheetName ";
            SqlFromTables = " a left join Operator b on a.OperId = b.Id "
                + "left join SysSheetTemplate st on a.Type = st.SheetType ";
            Search();
        }

        /// <summary>
        /// Column names match the grid columns' DataPropertyName values, so binding this row-less
        /// table keeps the grid's layout while showing nothing.
        /// </summary>
        private DataTable dtEmpty()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Num");
            dt.Columns.Add("SheetId");
            dt.Columns.Add("SheetName");
            dt.Columns.Add("OperName");
            dt.Columns.Add("ApproveFlag");
            dt.Columns.Add("OperDate");

            return dt;
        }
        #endregion

        #region       按钮事件


        //查询
        private void Search()
        {
            try
            {
                // Empty when no type was passed in and no sidebar entry is enabled.
                if (string.IsNullOrEmpty(SheetType))
                {
                    MessageHelper.ShowInfo("没有可查看的单据数据");
                    return;
                }

                if (!MenuSetting.MainMenuForm.isInternet)
                {
                    MessageHelper.ShowInfo("断网，无法查询单据");
                    return;
                }

                if (DateTime.Compare(BeginDate.Value, EndDate.Value) > 0)
                {
                    MessageHelper.ShowInfo("开始日期不能大于结束日期");
                    SheetDataGrid.DataSource = dtEmpty();
                    return;
                }

                // Every fragment appended below starts with " and ", so they can be concatenated
                // in any order; only the trailing ORDER BY must stay last.
                SqlWhere = "";
                //分管仓库权限控制
                if (User.oper.SuperGrantFlag != "1")
                {
                    // Price-adjust rows pass when BranchId is empty or when any comma-separated id
                    // in it appears in the operator's OperatorBranchGrant rows.
                    if (SheetType == "PA")
                    {
                        SqlWhere += " and (isnull(a.BranchId,'') = '' or exists(select 1 from dbo.Sys_Fn_Split_By_Char(a.BranchId,',') inner join OperatorBranchGrant o on o.BranchId=SplitContent where o.OperId ='" + SqlText(User.userId) + "'))";
                    }
                    else
                    {
                        // The other types use the row's UserFilter, split on ';' into alternatives
                        // joined with " or ". For "a.BranchId;a.DCBranchId:a.ApproveFlag='1'", the
                        // first part becomes "a.BranchId in (select BranchId ... )". The second
                        // part has a ':', so it is split by GetFirstWord/GetLastWord, and the
                        // condition after the colon is ANDed to the grant test on the column
                        // before it.
                        DataRow[] drBranchIds = SheetTypeData.Select("SheetType='" + SqlText(SheetType) + "'");
                        if (drBranchIds.Length > 0)
                        {
                            string UserFilter = drBranchIds[0]["UserFilter"].VarToStr();
                            if (User.oper.SuperGrantFlag != "1")
                            {
                                string goodBranchIds = " and (";
                                var tmp2 = UserFilter.Split(new char[] { ';' });
                                for (int j = 0; j < tmp2.Length; j++)
                                {
                                    string tmp3 = null;
                                    if (tmp2[j].Contains(":"))
                                    {
                                        string tmp4 = tmp2[j].GetFirstWord(':');
                                        string tmp5 = tmp2[j].GetLastWord(':');
                                        tmp3 = "(" + tmp4 + " in (select BranchId from OperatorBranchGrant where OperId = '" + SqlText(User.userId) + "') and " + tmp5 +
                                                     ")";
                                    }
                                    else
                                    {
                                        tmp3 = tmp2[j] + " in (select BranchId from OperatorBranchGrant where OperId = '" + SqlText(User.userId) + "')";
                                    }
                                    if (j == 0)
                                    {
                                        goodBranchIds += tmp3;
                                    }
                                    else
                                    {
                                        goodBranchIds = goodBranchIds + " or " + tmp3;
                                    }
                                }
                                goodBranchIds += ") ";
                                SqlWhere += goodBranchIds;
                            }

                        }
                        
                    }
                }

                // The unapproved choice uses <> '1', so any ApproveFlag value other than '1'
                // counts as unapproved.
                if (rd_isApprove.Checked)
                {
                    SqlWhere += " and a.ApproveFlag ='1' ";
                }
                else
                {
                    SqlWhere += " and a.ApproveFlag <> '1' ";
                }
                SqlWhere += SheetType == "OO" ? " and a.Reason ='0' " : "";



                // Purchase receiving also lists rows of type ZS; every other type matches only its
                // own code.
                if (SheetType == "PI")
                {
                    SqlWhere += " and a.Type in ('PI','ZS')";
                }
                else
                {
                    SqlWhere += " and a.Type = '" + SqlText(SheetType) + "'";
                }

                // The end bound gets " 23:59:59", so the whole end day is included; with both
                // pickers on the same day, the range runs from that midnight to 23:59:59.
                SqlWhere += " and a.OperDate between '" + BeginDate.Value.ToString("yyyy-MM-dd") +
                            "' and '" + EndDate.Value.ToString("yyyy-MM-dd") + " 23:59:59' order by a.OperDate desc";

                // The selected table name prefixes the join text, for example "ReceivingNote a
                // left join Operator b ...".
                DataTable dt = client.GetTableBySql(SqlColumns, SheetTable + SqlFromTables, SqlWhere);
                if (dt == null || dt.Rows.Count == 0)
                    dt = dtEmpty();

                SheetDataGrid.DataSource = dt;
                // Focusing the grid lets Enter and the arrow keys act on its rows right away.
                SheetDataGrid.Select();
            }
            catch (Exception ee)
            {
                MessageHelper.ShowInfo(ee.Message);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(object value)
        {
            // Doubles each single quote so a value can sit inside a quoted SQL literal; "a'b"
            // becomes "a''b".
            return value.VarToStr().Replace("'", "''");
        }

        //退出
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //查询
        private void QueryButton_Click(object sender, EventArgs e)
        {
            Search();
        }
        /// <summary>
        /// 双击进入单据详细界面
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // With no rows bound, SelectedRows is empty and only the prompt is shown.
            if (SheetDataGrid.SelectedRows.Count > 0)
            {
                // In the type-specific mode the caller reads the grid selection itself, so no
                // detail dialog opens here.
                if (fromPage)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }

                // The id is stored in the static SheetAgent.SheetId before the detail form is
                // created and shown modally.
                SheetAgent.SheetId =
                    SheetDataGrid.SelectedRows[0].Cells["dg_SheetId"].Value.ToString().Trim();
                Share.Log("选择历史单据btnConfirm_eleClick：" + SheetType + "—单据号：" +
                          SheetAgent.SheetId, true);
                switch (SheetType)
                {
                    case "YH": new Sheet_EnquiryRequestInfo().ShowDialog(); break;
                    case "DI": new Sheet_DeliveryReceivingInfo().ShowDialog(); break;
                    case "DR": new Sheet_DeliveryReturningInfo().ShowDialog(); break;
                    case "PA": new Sheet_PriceAdjustInfoNew().ShowDialog(); break;
                    case "TA": new Sheet_TransferRequest().ShowDialog(); break;
                    case "TB": new Sheet_TransferOutInfo().ShowDialog(); break;
                    case "TR": new Sheet_TransferInInfo().ShowDialog(); break;
                    case "PD":
                        // Stocktaking picks its form from the Pos_ISEnabledTouch setting: "0"
                        // opens Sheet_SockTakingInfo, and any other value opens the UnTouch
                        // variant.
                        if (BravoVo.App_Code.BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0")
                        {
                            new Sheet_SockTakingInfo().ShowDialog();
                        }
                        else
                        {
                            new Sheet_SockTakingInfoUnTouch().ShowDialog();
                        }
                        break;
                    case "PQ": new Sheet_BriefStocktakingInfo().ShowDialog(); break;
                    case "PI": new Sheet_SupplierDeliveryReceivingInfo().ShowDialog(); break;
                    case "RO": new Sheet_SupplierDeliveryReturningInfo().ShowDialog(); break;
                    case "OO": new Sheet_StockAdjustInfo().ShowDialog(); break;
                    case "CQ": new Sheet_ClearOutStocktakingInfo().ShowDialog(); break;
                    case "IO": new Sheet_TransferInternalInfo().ShowDialog(); break;
                    case "SI": new Sheet_SalesTicketInfo().ShowDialog(); break;
                    // A type with no case here does nothing after logging.
                    default: break;
                }
            }
            else
            {
                MessageHelper.ShowInfo("请选择单据");
            }
        }


        /// <summary>
        /// The event arguments are ignored, so a double-click anywhere, headers included, acts on
        /// the currently selected row.
        /// </summary>
        private void SheetDataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            btnConfirm_Click(null, null);
        }

        private void SheetDataGrid_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // Header cells have RowIndex -1 and get no tooltip.
            if (e.RowIndex > -1)
            {
                e.ToolTipText = " 双击查看明细";
            }
        }
        #endregion

        #region  方法

        /// <summary>
        /// 初始化单据列表
        /// </summary>
        bool InitSheetTypeList()
        {
            // A grant string shorter than 70 characters makes the Substring calls below throw,
            // since the highest position read is 69.
            string cashierGrant = new DorraVik.OperatorBLL().Load(User.userId).CashierGrant;
            if (cashierGrant.Substring(66, 1) == "0")
            {
                MessageHelper.ShowInfo("您没有查看历史单据的权限。");
                return false;
            }

            SheetTypeData.Columns.Add("SheetType");
            SheetTypeData.Columns.Add("SheetName");
            SheetTypeData.Columns.Add("SheetTable");
            SheetTypeData.Columns.Add("Enable");
            SheetTypeData.Columns.Add("UserFilter");

            // Each row's Enable value is one character of the grant string at a fixed position. CQ
            // and PQ share the BriefStocktaking table and are told apart by their Type code.
            SheetTypeData.Rows.Add("YH", "要货申请", "EnquiryRequest", cashierGrant.Substring(33, 1), "a.BranchId;a.DCBranchId:a.ApproveFlag='1'");
            SheetTypeData.Rows.Add("DI", "配送收货", "DeliveryReceiving", cashierGrant.Substring(34, 1), "a.BranchId;a.DCBranchId:a.ApproveFlag='1'");
            SheetTypeData.Rows.Add("DR", "配退单", "DeliveryReturning", cashierGrant.Substring(35, 1), "a.BranchId;a.DCBranchId:a.ApproveFlag='1'");
            SheetTypeData.Rows.Add("PA", "调价单", "PriceAdjust", cashierGrant.Substring(36, 1), "");
            SheetTypeData.Rows.Add("TA", "调拨申请", "TransferRequest", cashierGrant.Substring(58, 1), "a.BranchId;a.DestBranchId:a.ApproveFlag='1'");
            SheetTypeData.Rows.Add("TB", "调拨出库", "TransferOut", cashierGrant.Substring(37, 1), "a.BranchId;a.DestBranchId:a.ApproveFlag='1'");
            SheetTypeData.Rows.Add("TR", "调拨入库", "TransferIn", cashierGrant.Substring(38, 1), "a.BranchId;a.DestBranchId:a.ApproveFlag='1'");
            SheetTypeData.Rows.Add("PD", "盘点录入", "Stocktaking", cashierGrant.Substring(40, 1), "a.BranchId");
            SheetTypeData.Rows.Add("PQ", "快速盘点", "BriefStocktaking", cashierGrant.Substring(42, 1), "a.BranchId");
            SheetTypeData.Rows.Add("PI", "采购收货", "ReceivingNote", cashierGrant.Substring(43, 1), "a.BranchId");
            SheetTypeData.Rows.Add("RO", "采购退货", "Returning", cashierGrant.Substring(44, 1), "a.BranchId");
            SheetTypeData.Rows.Add("OO", "报损单", "StockAdjust", cashierGrant.Substring(39, 1), "a.BranchId");
            SheetTypeData.Rows.Add("CQ", "日清盘点", "BriefStocktaking", cashierGrant.Substring(61, 1), "a.BranchId");
            SheetTypeData.Rows.Add("IO", "移仓单", "TransferInternal", cashierGrant.Substring(63, 1), "a.BranchId");
            SheetTypeData.Rows.Add("SI", "批发销售单", "SalesTicket", cashierGrant.Substring(69, 1), "a.BranchId");

            var listCount = SheetTypeData.Rows.Count;
            if (listCount == 0)
            {
                MessageHelper.ShowInfo("您没有可查看的单据业务。");
                return false;
            }

            SheetTypeTitle[] btnArray = new SheetTypeTitle[listCount];

            for (int i = 0; i < listCount; i++)
            {
                DataRow dr = SheetTypeData.Rows[i];

                // Id is the row index, and Enable is true only for the character "1".
                btnArray[i] = new SheetTypeTitle
                {
                    Id = i,
                    SheetType = dr["SheetType"].VarToStr(),
                    SheetName = dr["SheetName"].VarToStr(),
                    SheetTable = dr["SheetTable"].VarToStr(),
                    ShowName = dr["SheetName"].VarToStr(),
                    Enable = dr["Enable"].VarToStr() == "1"
                };
                // All entries share one click handler, which finds the clicked entry by casting
                // sender.
                btnArray[i].KeyClick += ClickSheetElement;

                //默认选择第一个功能已开通的单据
                if (SheetType.IsEmpty() && dr["Enable"].VarToStr() == "1")
                    SheetType = btnArray[i].SheetType;
            }
            flowPanelSheetList.Controls.AddRange(btnArray);

            // Called last, after the entries are in the panel, so the default type gets
            // highlighted and SheetTable is set before OnLoad's first Search.
            SetPayListSelectedColor();

            return true;
        }

        /// <summary>
        /// 列表项点击
        /// </summary>
        private void ClickSheetElement(object sender, EventArgs e)
        {
            // In type-specific mode the sidebar cannot change the type.
            if (fromPage)
                return;
            // A sender that is not a SheetTypeTitle throws InvalidCastException here instead of
            // reaching the null check.
            SheetTypeTitle self = (SheetTypeTitle)sender;
            if (self == null || !self.Enable)
                return;

            SheetType = self.SheetType;
            SetPayListSelectedColor();
            Search();
        }

        /// <summary>
        /// 设置选择项颜色
        /// </summary>
        public void SetPayListSelectedColor()
        {
            var list = flowPanelSheetList.Controls;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is SheetTypeTitle)
                {
                    SheetTypeTitle ele = (SheetTypeTitle)list[i];

                    // Disabled entries keep their colours untouched, and SheetTable changes only
                    // when an enabled entry matches SheetType.
                    if (ele.Enable)
                    {
                        if (ele.SheetType == SheetType)
                        {
                            ele.lblName.ForeColor = System.Drawing.Color.White;
                            ele.lblName.BackColor = System.Drawing.Color.FromArgb(0, 153, 204);
                            SheetTable = ele.SheetTable;
                        }
                        else
                        {
                            ele.lblName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
                            ele.lblName.BackColor = System.Drawing.Color.White;
                        }
                    }
                }
            }
        }
        #endregion        

        #region   键盘事件

        /// <summary>
        /// 键盘事件
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            #region   设置键盘

            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    // Escape falls through to base processing after closing, while Enter returns
                    // true, so the grid never sees it and does not move to the next row.
                    case Keys.Escape:
                        this.Close();
                        break;
                    case Keys.Enter:
                        this.btnConfirm_Click(null, null);
                        return true;
                    case Keys.F2:
                        this.QueryButton_Click(null, null);
                        break;
                }
            }
            #endregion
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion  键盘事件
    }
}
