/*
 * A retail POS statistics window that offers six views: sales line detail, item sales summary,
 * cashier sales summary, shift closing, daily closing and the cashier action log. The Load handler
 * clamps the date pickers from system settings, picks the opening view from TabIndex, stores its
 * name in selectTypeName and calls eleClick. eleClick shows that view's page and runs its query.
 * Most queries read either through RetailClient or through the local business layer, depending on
 * MainMenuForm.isInternet, and then fill a grid or build label pairs in a panel. The print handler
 * reads selectTypeName and the grids or panels left by the last query, so a print reflects the
 * most recent load.
 */
using CybeLix;
using DorraVik;
using BravoVo.App_Code;
using BravoVo.Properties;
using BravoVo.RetailPos;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using VELTELIX.print;
using PelroTor;
using RetailPosForm = BravoVo.RetailPos.RetailPosForm;
using BravoVo.UserControls.DataView;

namespace BravoVo.MenuSetting
{
    public partial class RetailStatistic : Form
    {
        /// <summary>
        /// Set by the caller before the form loads; values 1 to 6 choose the opening view in the
        /// Load handler, and any other value opens nothing.
        /// </summary>
        public int TabIndex { get; set; }
        /// <summary>
        /// Read only in the Load handler for view 6, where it becomes the log date.
        /// </summary>
        public DateTime DutyTime { get; set; }
        /// <summary>
        /// Passed unchanged as the terminal filter to the detail, item summary and log queries, to
        /// the online daily closing call and to the log search for the shift print.
        /// </summary>
        public string PosId { get; set; }
        /// <summary>
        /// Names the active view as "tabTit" plus a digit from 1 to 6. eleClick dispatches on it
        /// and btn_Print_Click picks the print layout from it. It must be set before eleClick runs.
        /// It starts as the sales detail view.
        /// </summary>
        string selectTypeName = "tabTit1";
        private string _cashierid;
        /// <summary>
        /// Holds the last daily closing result; GetDayCashierDaysum writes it and reads it back to
        /// build every block of that view.
        /// </summary>
        DataTable CashierDaysumDt;
        /// <summary>
        /// 收银员，为空表示不作限制
        /// </summary>
        public string CashierId
        {
            get
            {
                // A null or empty cashier id is returned as an empty string, which the queries
                // treat as no cashier filter.
                return string.IsNullOrEmpty(_cashierid) ? "" : _cashierid;
            }
            set
            {
                // Stores the value as given; null and empty are turned into "" only when read.
                _cashierid = value;
            }
        }
        public RetailStatistic()
        {
            // Designer controls exist only after InitializeComponent, so the version check below
            // must come after it.
            InitializeComponent();
            // For version types "A" and "C" the tare line of the log view is hidden; UserLogSearch
            // still writes its text.
            if (_SysSetting.VersionType == "A" || _SysSetting.VersionType == "C")
            {
                labRemovePiInfo.Visible = false;
            }
        }
        /// <summary>
        /// Adds extended window styles to the form; the second one is added only when the XP/2003
        /// setting is "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                // Each read starts again from base.CreateParams, so the extra styles are applied
                // every time the window handle is created.
                CreateParams paras = base.CreateParams;
                // 0x02000000 is WS_EX_COMPOSITED, which paints the form and its children
                // double-buffered; this limits flicker while many labels are added and removed.
                paras.ExStyle |= 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    // 0x00080000 is WS_EX_LAYERED, which is added only under that setting.
                    paras.ExStyle |= 0x00080000;
                }
                return paras;
            }
        }


        private void NewRetailStatistic_Load(object sender, EventArgs e)
        {
            #region"收银日期范围"
            // With a positive day limit, every date picker is clamped to that many days ending on
            // the work-begin date: the minimum is begin date minus (limit - 1) days. Example:
            // begin 10th and limit 3 allows the 8th to the end of the work-end day. Zero or
            // negative means no clamp.
            int maxPosSalesDataDayNum = BaseUtil.VarToInt(BufferList.GetSysSettingById("Retail_Sales_MaxPosSalesDataDayNum").Value);
            if (maxPosSalesDataDayNum > 0)
            {
                // Only the date part of the work-end time is used; it is rebuilt below as the last
                // second of that day.
                DateTime EntWorkTime = BaseUtil.VarToDate(_SysSetting.EndWorkTime);
                DateTime BeginWorkTime = BaseUtil.VarToDate(_SysSetting.BeginWorkTime).Date;
                DateTime minTime = BeginWorkTime.AddDays(1 - maxPosSalesDataDayNum);
                // End of the allowed range is pushed to 23:59:59 of the work-end day so sales
                // later that day stay selectable.
                EntWorkTime = BaseUtil.VarToDate(EntWorkTime.ToString("yyyy-MM-dd") + " 23:59:59");
                // All three picker pairs and the log date share the same bounds. The shift and
                // daily closing pickers are left unclamped. MinDate is assigned before MaxDate on
                // each picker, which requires minTime to be no later than the end of the work-end
                // day.
                Start_SaleDetail_date.MinDate = minTime;
                Start_SaleDetail_date.MaxDate = EntWorkTime;
                End_SaleDetail_date.MinDate = minTime;
                End_SaleDetail_date.MaxDate = EntWorkTime;

                Start_SaleSum_date.MinDate = minTime;
                Start_SaleSum_date.MaxDate = EntWorkTime;
                Ent_SaleSum_date.MinDate = minTime;
                Ent_SaleSum_date.MaxDate = EntWorkTime;

                Start_OperatorSaleSum_date.MinDate = minTime;
                Start_OperatorSaleSum_date.MaxDate = EntWorkTime;
                End_OperatorSaleSum_date.MinDate = minTime;
                End_OperatorSaleSum_date.MaxDate = EntWorkTime;

                UserLogDate.MinDate = minTime;
                UserLogDate.MaxDate = EntWorkTime;
            }
            #endregion

            // The default range runs from midnight of the work-begin day to 23:59:59 of the
            // work-end day. DateTime.Parse throws FormatException if either setting string is not
            // a parsable date.
            DateTime dt = DateTime.Parse(_SysSetting.BeginWorkTime);
            string sTIME = dt.ToString("yyyy-MM-dd") + " 00:00:00";
            dt = DateTime.Parse(_SysSetting.EndWorkTime);
            string eTIME = dt.ToString("yyyy-MM-dd") + " 23:59:59";
            // TabIndex here is the property declared on this form that picks the opening view, not
            // the control tab order. Cases 4 and 5 set nothing, so no page loads until a view is
            // chosen.
            switch (TabIndex)
            {
                // Cases 1 to 3 follow one order. Each sets that view's date range, names the view
                // in selectTypeName so eleClick can read it, sets the page heading, shows the
                // totals, and then loads the data.
                case 1:
                    Start_SaleDetail_date.Value = BaseUtil.VarToDate(sTIME);
                    End_SaleDetail_date.Value = BaseUtil.VarToDate(eTIME);
                    selectTypeName = "tabTit1";
                    pageBorder1.labStrText = "销售流水明细";
                    SetSumLab(true);
                    eleClick(null, null);
                    break;
                case 2:
                    Start_SaleSum_date.Value = BaseUtil.VarToDate(sTIME);
                    Ent_SaleSum_date.Value = BaseUtil.VarToDate(eTIME);
                    selectTypeName = "tabTit2";
                    pageBorder1.labStrText = "商品销售汇总";
                    SetSumLab(true);
                    eleClick(null, null);
                    break;
                case 3:
                    Start_OperatorSaleSum_date.Value = BaseUtil.VarToDate(sTIME);
                    End_OperatorSaleSum_date.Value = BaseUtil.VarToDate(eTIME);
                    selectTypeName = "tabTit3";
                    pageBorder1.labStrText = "收银员销售汇总";
                    SetSumLab(true);
                    eleClick(null, null);
                    break;
                case 4:
                case 5:
                    break;
                case 6:
                    selectTypeName = "tabTit6";
                    // The log date takes DutyTime as given; a value outside the clamped range
                    // above makes the picker throw.
                    UserLogDate.Value = DutyTime;
                    pageBorder1.labStrText = "收银日志";
                    // The log view reports its own counts in fixed labels, so the shared quantity
                    // and amount totals are hidden.
                    SetSumLab(false);
                    eleClick(null, null);
                    break;
            }
        }

        /// <summary>
        /// 数量与金额是否显示
        /// </summary>
        /// <param name="b"></param>
        void SetSumLab(bool b)
        {
            // Toggles the four shared total labels together. The grid views rewrite their text on
            // each load, so while hidden they can still hold a previous view's totals.
            lbAmtSum.Visible = b;
            lbAmtSumName.Visible = b;
            lbQtySum.Visible = b;
            lbQtySumName.Visible = b;
        }

        /// <summary>
        /// Left empty; all loading happens in the Load handler and in eleClick.
        /// </summary>
        private void RetailStatistic_Shown(object sender, EventArgs e)
        {
            
        }
        #region"流水明细"
        /// <summary>
        /// Loads the raw sales lines for the detail view, one grid row per line, keyed by sheet id.
        /// With IsloadHead true it only lays out the headers and zeroes the totals.
        /// </summary>
        public void SaleDetail(bool IsloadHead = false)
        {
            // Starts as an empty table so the header-only call still has a table to total.
            DataTable dt = new DataTable();
            // With IsloadHead the grid gets headers only and the empty table gives both totals 0.
            if (!IsloadHead)
            {
                // Both dates go to the query as text in yyyy-MM-dd HH:mm:ss, keeping the time part
                // of each picker.
                string StartDT = Start_SaleDetail_date.Value.ToString("yyyy-MM-dd HH:mm:ss").Trim();
                string EndDT = End_SaleDetail_date.Value.ToString("yyyy-MM-dd HH:mm:ss").Trim();
                // The assistant text filters by sales assistant. It is checked before any query,
                // and a rejected value returns, leaving the grid and totals as they were.
                string Assistant = txtAssistant.Text.Trim();
                if (PosBaseUnit.IsSpecialChar(Assistant))
                {
                    MessageHelper.ShowInfo("输入值不能包含特殊字符！");
                    return;
                }
                // Both sources get an empty item filter here, and an empty CashierId means no
                // cashier filter; only the remote call also takes the user id.
                if (MainMenuForm.isInternet)
                {
                    dt = new RetailClient().GetSaleDetail(User.userId, CashierId, StartDT, EndDT, User.posStorageId, "", Assistant, PosId);
                }
                else
                {
                    dt = new RetailBLL().RetailStatisticRetailFlow(CashierId, User.posStorageId, StartDT, EndDT, "", Assistant, PosId);
                }
            }
            // Each Id names a column of the query result and Name is its header; the headers are
            // loaded before any data.
            List<DataGridViewColumns> dataHead = new List<DataGridViewColumns>();
            dataHead.Add(new DataGridViewColumns { Id = "SheetId", Name = "销售单据", Width = 130 });
            dataHead.Add(new DataGridViewColumns { Id = "ItemId", Name = "商品编码", Width = 80 });
            dataHead.Add(new DataGridViewColumns { Id = "Barcode", Name = "国际条码", Width = 100 });
            dataHead.Add(new DataGridViewColumns { Id = "ItemName", Name = "商品名称", Width = 218 });
            dataHead.Add(new DataGridViewColumns { Id = "ActualQty", Name = "数量", Width = 75, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new DataGridViewColumns { Id = "ActualPrice", Name = "单价", Width = 75, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new DataGridViewColumns { Id = "SubAmt", Name = "金额", Width = 75, Alignment = DataGridViewContentAlignment.MiddleRight });
            View_SaleDetail.LoadHead(dataHead);
            View_SaleDetail.ClearData();
            if (!IsloadHead)
            {
                View_SaleDetail.LoadData(dt, null, "SheetId");
            }

            // Totals come from the raw lines; Convert.ToDecimal throws on DBNull in these columns.
            lbAmtSum.Text = dt.AsEnumerable().Sum(a => Convert.ToDecimal(a["SubAmt"])).ToString("f2");
            // Quantities are shown with three decimals and amounts with two. Example: lines with
            // ActualQty 1.5 and 2 and SubAmt 3 and 8.5 show 3.500 and 11.50.
            lbQtySum.Text = dt.AsEnumerable().Sum(a => Convert.ToDecimal(a["ActualQty"])).ToString("f3");
        }
        #endregion

        #region"商品销售汇总"
        /// <summary>
        /// Builds the item summary from the same raw lines as the detail view, filtered by item id
        /// instead of assistant. Two grouping passes then collapse them into one row per item and
        /// sale kind.
        /// </summary>
        private void GetItemSaleSum()
        {
            DataTable dtData = new DataTable();
            string StartDT = Start_SaleSum_date.Value.ToString("yyyy-MM-dd HH:mm:ss").Trim();
            string EndDT = Ent_SaleSum_date.Value.ToString("yyyy-MM-dd HH:mm:ss").Trim();
            string ItemId = txtItemId.Text.Trim();
            if (PosBaseUnit.IsSpecialChar(ItemId))
            {
                MessageHelper.ShowInfo("输入值不能包含特殊字符！");
                return;
            }

            // Same source calls as SaleDetail, with the item id filled in and the assistant filter
            // left empty.
            if (MainMenuForm.isInternet)
            {
                dtData = new RetailClient().GetSaleDetail(User.userId, CashierId, StartDT, EndDT, User.posStorageId, ItemId, "", PosId);
            }
            else
            {
                dtData = new RetailBLL().RetailStatisticRetailFlow(CashierId, User.posStorageId, StartDT, EndDT, ItemId, "", PosId);
            }

            // First pass groups raw lines per item and per sheet, so each tempC is one item's
            // total within one sheet; the sheet id must stay in the key because the sale/prize
            // classification below is decided per sheet.
            var temp = (from t in dtData.AsEnumerable()
                        group t by new
                        {
                            // Name, barcode and the incoming sell way are part of the key, so
                            // lines of one item that differ in any of these fields stay in
                            // separate groups.
                            itemId = t.Field<string>("ItemId"),
                            ItemName = t.Field<string>("ItemName"),
                            Barcode = t.Field<string>("Barcode"),
                            SellWayName = t.Field<string>("SellWayName"),
                            SheetID = t.Field<string>("SheetId")
                        } into m
                        select new tempC
                        {
                            itemId = m.Key.itemId,
                            ItemName = m.Key.ItemName,
                            Barcode = m.Key.Barcode,
                            SellWayName = m.Key.SellWayName,
                            ActualQty = m.Sum(t => BaseUtil.VarToDecimal(t["ActualQty"])),
                            SubAmt = m.Sum(t => BaseUtil.VarToDecimal(t["SubAmt"])),
                            SheetID = m.Key.SheetID
                        }
                     ).ToList();
            // Copy then Clear keeps the source column schema with no rows, so the rows added below
            // fit the same column names the grid head expects.
            DataTable tempTable = dtData.Copy();
            tempTable.Clear();
            // Classifies every sheet by how many of its items have an id containing "dj"
            // (case-insensitive): all of them gives "现金兑奖", some but not all gives "商品兑奖", none
            // gives "销售". Example: a sheet with 3 items, 1 of them "DJ01", is "商品兑奖" for all 3
            // items. The SellWayName taken from the data is overwritten here.
            temp.GroupBy(a => a.SheetID).ToList().ForEach(a =>
            {
                // ToLower on itemId throws if a row has a null ItemId, since Field<string> passes
                // DBNull through as null.
                int count = a.Where(x => x.itemId.ToLower().Contains("dj")).Count();
                // Each sheet group is never empty, so count equals a.Count() exactly when every
                // item on the sheet matched "dj", including a sheet with a single matching item.
                if (count == a.Count())
                {
                    a.ToList().ForEach(x => { x.SellWayName = "现金兑奖"; });
                }
                else if (count != 0 && count < a.Count())
                {
                    a.ToList().ForEach(x => { x.SellWayName = "商品兑奖"; });
                }
                else
                {
                    a.ToList().ForEach(x => { x.SellWayName = "销售"; });
                }
            });
            // Second pass drops the sheet id and merges per item and classification, so one item
            // can appear on up to three rows (sale, cash prize, item prize).
            var result = (from t in temp
                          group t by new
                          {
                              itemId = t.itemId,
                              ItemName = t.ItemName,
                              Barcode = t.Barcode,
                              SellWayName = t.SellWayName
                          } into total
                          select new
                          {
                              itemId = total.Key.itemId,
                              ItemName = total.Key.ItemName,
                              Barcode = total.Key.Barcode,
                              SellWayName = total.Key.SellWayName,
                              ActualQty = total.Sum(t => t.ActualQty),
                              SubAmt = total.Sum(t => t.SubAmt)
                          }).ToList();


            // Each merged row gets only these six fields; any other column copied from the source
            // schema stays DBNull.
            foreach (var m in result)
            {
                DataRow dr = tempTable.NewRow();
                dr["ItemId"] = m.itemId;
                dr["ItemName"] = m.ItemName;
                dr["Barcode"] = m.Barcode;
                dr["ActualQty"] = m.ActualQty;
                dr["SubAmt"] = m.SubAmt;
                dr["SellWayName"] = m.SellWayName;
                tempTable.Rows.Add(dr);
            }
            List<DataGridViewColumns> dataHead = new List<DataGridViewColumns>();
            dataHead.Add(new DataGridViewColumns { Id = "ItemId", Name = "商品编码", Width = 130 });
            dataHead.Add(new DataGridViewColumns { Id = "Barcode", Name = "国际条码", Width = 130 });
            dataHead.Add(new DataGridViewColumns { Id = "ItemName", Name = "商品名称", Width = 225 });
            dataHead.Add(new DataGridViewColumns { Id = "ActualQty", Name = "数量", Width = 80, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new DataGridViewColumns { Id = "SubAmt", Name = "金额", Width = 80, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new DataGridViewColumns { Id = "SellWayName", Name = "兑奖/销售", Width = 80, Alignment = DataGridViewContentAlignment.MiddleCenter });
            View_SaleSum.LoadHead(dataHead);
            // ItemId is passed as the key column, and one item can take several rows, one per sale
            // kind.
            View_SaleSum.LoadData(tempTable, null, "ItemId");

            // The totals are taken over the merged rows. Both passes only add, so they match the
            // sum of the raw lines.
            lbAmtSum.Text = tempTable.AsEnumerable().Sum(a => Convert.ToDecimal(a["SubAmt"])).ToString("f2");
            lbQtySum.Text = tempTable.AsEnumerable().Sum(a => Convert.ToDecimal(a["ActualQty"])).ToString("f3");
        }
        #endregion

        #region"收银员销售汇总"
        /// <summary>
        /// Loads per-cashier sales totals for the date range and keeps only the current storage's
        /// rows. Unlike the other grid views, it uses no cashier or terminal filter and no
        /// special-character check.
        /// </summary>
        private void GetOperatorSaleSum()
        {
            DataTable dtData = new DataTable();
            string StartDT = Start_OperatorSaleSum_date.Value.ToString("yyyy-MM-dd HH:mm:ss").Trim();
            string EndDT = End_OperatorSaleSum_date.Value.ToString("yyyy-MM-dd HH:mm:ss");
            if (MainMenuForm.isInternet)
            {
                // The remote and local calls take the same arguments: user id, both dates and
                // storage id.
                dtData = new RetailClient().GetSaleSum(User.userId, StartDT, EndDT, User.posStorageId);
            }
            else
            {
                dtData = new RetailBLL().GetSaleSum(User.userId, StartDT, EndDT, User.posStorageId);
            }
            // Keeps only rows for the current storage, comparing trimmed text; CopyToDataTable
            // throws on an empty sequence, hence the count check before it.
            var tempTable = dtData.AsEnumerable().Where(a => a["BranchId"].ToString().Trim() == User.posStorageId);
            if (tempTable != null && tempTable.Count() > 0)
            {
                dtData = tempTable.CopyToDataTable();
            }
            else
            {
                // Clear keeps the columns so the grid head and totals still work with no rows.
                dtData.Clear();
            }
            List<DataGridViewColumns> dataHead = new List<DataGridViewColumns>();
            dataHead.Add(new DataGridViewColumns { Id = "BranchId", Name = "机构编码", Width = 80 });
            dataHead.Add(new DataGridViewColumns { Id = "CashierName", Name = "收银员名称", Width = 90 });
            dataHead.Add(new DataGridViewColumns { Id = "SalesQty", Name = "销售数量", Width = 79, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new DataGridViewColumns { Id = "SalesAmt", Name = "销售金额", Width = 79, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new DataGridViewColumns { Id = "ReturnQty", Name = "退货数量", Width = 79, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new DataGridViewColumns { Id = "ReturnAmt", Name = "退货金额", Width = 79, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new DataGridViewColumns { Id = "PresentQty", Name = "赠送数量", Width = 79, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new DataGridViewColumns { Id = "SubQty", Name = "小计数量", Width = 80, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new DataGridViewColumns { Id = "SubAmt", Name = "小计金额", Width = 80, Alignment = DataGridViewContentAlignment.MiddleRight });
            View_OperatorSaleSum.LoadHead(dataHead);
            // BranchId is passed as the key column; the totals below add the subtotal columns
            // SubAmt and SubQty.
            View_OperatorSaleSum.LoadData(dtData, null, "BranchId");
            lbAmtSum.Text = dtData.AsEnumerable().Sum(a => Convert.ToDecimal(a["SubAmt"])).ToString("f2");
            lbQtySum.Text = dtData.AsEnumerable().Sum(a => Convert.ToDecimal(a["SubQty"])).ToString("f3");
        }

        #endregion

        #region"班结"
        /// <summary>
        /// Shift closing for the logged-in operator on the chosen day, drawn as absolutely placed
        /// label pairs in panDaysum: a sales block, then a member recharge block, with
        /// hanging-account entries in FlowGZcon. The result set is indexed up to table 4: 0 sales
        /// by payment, 1 recharge, 2 card return and bonus, 3 hanging account, 4 added recharge
        /// amounts.
        /// </summary>
        void GetCashierDaysum()
        {
            DataSet ds = null;
            // This minute-precision text is only shown in lab_Operdate; the query uses the date
            // part alone.
            string StartDT = Start_CashierDaysum_date.Value.ToString("yyyy-MM-dd HH:mm").Trim();
            #region""
            // The header labels are blanked before the query and filled after it.
            lab_OperId.Text = string.Empty;
            lab_Operdate.Text = string.Empty;

            // Controls built on an earlier run are recognised only by the "Daysums" and "SumMoney"
            // name prefixes; any dynamic label added without one of these prefixes survives
            // between queries.
            List<Control> panDaysumList = panDaysum.Controls.Cast<Control>().Where(a => a.Name.Contains("Daysums") || a.Name.Contains("SumMoney")).ToList();
            while (panDaysumList.Count > 0)
            {
                panDaysum.Controls.Remove(panDaysumList[0]);
                panDaysumList.RemoveAt(0);
            }
            // The payment types decide which result columns are shown and supply their display
            // names.
            DataTable payMentList = new PaymentBLL().loadPayMent();
            string dutyTime = Start_CashierDaysum_date.Value.ToString("yyyy-MM-dd");
            if (MainMenuForm.isInternet)
            {
                // The shift is always that of User.oper.Id, not CashierId; both sources take
                // branch, storage, day and operator id.
                ds = new RetailClient().GetUserClassInfo(User.posBranchId, User.posStorageId, dutyTime, User.oper.Id);
            }
            else
            {
                ds = new RetailBLL().GetUserClassInfo(User.posBranchId, User.posStorageId, dutyTime, User.oper.Id);
            }
            lab_OperId.Text = User.oper.Id;
            lab_Operdate.Text = StartDT;
            #region"POS销售"
            // The GUID suffix keeps the heading's name unique while it still carries the Daysums
            // prefix used for removal on the next run.
            panDaysum.Controls.Add(new Label
            {
                Location = new System.Drawing.Point(130, 80),
                Size = new System.Drawing.Size(60, 12),
                AutoSize = false,
                Name = "Daysums" + Guid.NewGuid().ToString(),
                TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                Text = "POS销售"
            });
            // Column order in table 0 decides the display order of the entries.
            List<DataColumn> retailMoneyCloumn = ds.Tables[0].Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("Retail")).ToList();
            // x and y are the next label position. j counts entries actually drawn and so picks
            // the left or right slot. i walks the shrinking column list.
            int x = 0;
            int y = 80;
            int i = 0;
            int j = 0;
            double retailMoneySum = 0;
            while (i < retailMoneyCloumn.Count())
            {
                // A Retail column is kept only if its name equals "Retail" + payment Id + CurrId
                // of some payment row, or it is one of the two count columns; the list is shrunk
                // in place, so i is not advanced after RemoveAt.
                if (payMentList.Rows.Cast<DataRow>().Where(a => "Retail" + a["Id"].ToString() + a["CurrId"].ToString() == retailMoneyCloumn[i].ColumnName).Count() == 0
                    && retailMoneyCloumn[i].ColumnName != "RetailRetailCount" && retailMoneyCloumn[i].ColumnName != "RetailReturnCount")
                {
                    retailMoneyCloumn.RemoveAt(i);
                    continue;
                }
                else
                {
                    string retailMoney = "0.00";
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Only row 0 is read, so the shift figures must arrive as one row; with no
                        // row each value stays 0.00 and nothing is drawn.
                        retailMoney = BaseUtil.VarToFloat(ds.Tables[0].Rows[0][retailMoneyCloumn[i].ColumnName].ToString()).ToString("f2");
                    }
                    // Entries fill two columns, x 40 then 200; a new row (y + 20) starts only when
                    // the left slot is about to be used and the value is non-zero, so zero values
                    // take no space.
                    x = (j % 2 == 0) ? 40 : 200;
                    // Example: non-zero values A, B and C give A at (40,100), B at (200,100) and C
                    // at (40,120), starting from y 80.
                    if (BaseUtil.VarToFloat(retailMoney) != 0 && j % 2 == 0)
                    {
                        y += 20;
                    }
                    string retailName = "";
                    if (retailMoneyCloumn[i].ColumnName == "RetailRetailCount")
                    {
                        retailName = "交易笔数";
                    }
                    else if (retailMoneyCloumn[i].ColumnName == "RetailReturnCount")
                    {
                        retailName = "退货笔数";
                    }
                    else
                    {
                        // The filter above keeps a non-count column only when some payment matches
                        // it, so First finds a row here.
                        retailName = payMentList.Rows.Cast<DataRow>().Where(a => "Retail" + a["Id"].ToString() + a["CurrId"].ToString() == retailMoneyCloumn[i].ColumnName).First()["name"].ToString();
                    }
                    if (BaseUtil.VarToFloat(retailMoney) != 0)
                    {
                        // The caption is the payment name with 享钱 replaced by 享, passed through
                        // GetSubString with 8, plus a colon. The caption and value on one row
                        // share the name prefix plus y; removal goes by prefix, not by full name.
                        panDaysum.Controls.Add(new Label
                        {
                            Location = new System.Drawing.Point(x, y),
                            Size = new System.Drawing.Size(60, 12),
                            AutoSize = false,
                            TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                            Name = "DaysumsretailMoney" + y.ToString(),
                            TabIndex = 9,
                            Text = PosBaseUnit.GetSubString(retailName.Replace("享钱", "享"), 8) + ":"
                        });

                        panDaysum.Controls.Add(new Label
                        {
                            Location = new System.Drawing.Point(x + 65, y),
                            Size = new System.Drawing.Size(70, 12),
                            Name = "DaysumsretailMoney" + y,
                            TabIndex = 1000,
                            Text = retailMoney
                        });
                        // Whole-bill discount, auto rounding and the two count columns are shown
                        // but kept out of the total amount, since they are not tender collected.
                        if (retailName != "整单让价" && retailName != "自动抹零" && retailName != "交易笔数" && retailName != "退货笔数")
                        {
                            // The sum adds the two-decimal text of each value, not the raw figure.
                            retailMoneySum += BaseUtil.VarToFloat(retailMoney);
                        }
                        j++;
                    }
                }
                // i advances only for kept columns, because removed ones shift the next column
                // into slot i.
                i++;
            }
            // The total line is drawn only for a positive sum; a net zero or negative sum shows no
            // total.
            if (retailMoneySum > 0)
            {
                // The total always sits on a new row in the left slot, even when the last entry
                // filled only the left slot.
                x = 40;
                y += 20;
                panDaysum.Controls.Add(new Label
                {
                    Location = new System.Drawing.Point(x, y),
                    Size = new System.Drawing.Size(60, 12),
                    AutoSize = false,
                    TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                    Name = "SumMoney" + y.ToString(),
                    TabIndex = 9,
                    Text = "总金额:"
                });

                panDaysum.Controls.Add(new Label
                {
                    Location = new System.Drawing.Point(x + 65, y),
                    Size = new System.Drawing.Size(70, 12),
                    Name = "SumMoney" + y,
                    TabIndex = 1000,
                    Text = BaseUtil.VarToFloat(retailMoneySum).ToString("f2")
                });
            }
            // With no non-zero entry, the last control added is the "POS销售" heading, so removing
            // the last control drops that empty heading; this relies on nothing having been added
            // after it.
            if (j == 0)
            {
                panDaysum.Controls.RemoveAt(panDaysum.Controls.Count - 1);
            }
            #endregion

            // 25 px gap separates the member recharge block from the sales block.
            y += 25;
            #region"会员充值"
            // The heading is added whenever table 1 has any column containing "Vip", even if none
            // of them later matches a payment type.
            var VipRechargeCloumn = ds.Tables[1].Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("Vip")).ToList();
            if (VipRechargeCloumn.Count() > 0)
            {
                panDaysum.Controls.Add(
                    new Label
                    {
                        Location = new System.Drawing.Point(128, y),
                        Size = new System.Drawing.Size(60, 12),
                        AutoSize = false,
                        Name = "Daysums" + Guid.NewGuid().ToString(),
                        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                        Text = "会员充值"
                    });
            }
            double returnAmt = 0;
            double zsAmt = 0;
            // With no row in table 2, both figures stay 0. zsAmt, taken from TAmt as an absolute
            // value, is shown as 退卡金额. returnAmt, from ZAmt, is shown as 赠送金额.
            if (ds.Tables[2].Rows.Count > 0)
            {
                returnAmt = BaseUtil.VarToFloat(ds.Tables[2].Rows[0]["ZAmt"]);//会退充值
                double qAmt = BaseUtil.VarToFloat(ds.Tables[2].Rows[0]["YAmt"]);//前台退款冲账
                zsAmt = Math.Abs(BaseUtil.VarToFloat(ds.Tables[2].Rows[0]["TAmt"]));//退卡冲账
            }
            // One new row is opened for this pair. The first label drawn takes x 40, and the
            // second moves to x 200 only when both are non-zero.
            if (BaseUtil.VarToFloat(zsAmt) != 0 || BaseUtil.VarToFloat(returnAmt) != 0)
            {
                y += 20;
            }
            x = 40;
            if (BaseUtil.VarToFloat(zsAmt) != 0)
            {
                panDaysum.Controls.Add(new Label
                {
                    Location = new System.Drawing.Point(x, y),
                    Size = new System.Drawing.Size(60, 12),
                    AutoSize = false,
                    TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                    Name = "DaysumsVipRecharge" + Guid.NewGuid().ToString(),
                    TabIndex = 9,
                    Text = "退卡金额:"
                });

                panDaysum.Controls.Add(new Label
                {
                    Location = new System.Drawing.Point(x + 65, y),
                    Size = new System.Drawing.Size(70, 12),
                    Name = "DaysumsVipRecharge" + Guid.NewGuid().ToString(),
                    TabIndex = 1000,
                    Text = zsAmt.ToString("f2")
                });
                x = 200;
            }

            if (BaseUtil.VarToFloat(returnAmt) != 0)
            {
                panDaysum.Controls.Add(new Label
                {
                    Location = new System.Drawing.Point(x, y),
                    Size = new System.Drawing.Size(60, 12),
                    AutoSize = false,
                    TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                    Name = "DaysumsVipRecharge" + Guid.NewGuid().ToString(),
                    TabIndex = 9,
                    Text = "赠送金额:"
                });

                panDaysum.Controls.Add(new Label
                {
                    Location = new System.Drawing.Point(x + 65, y),
                    Size = new System.Drawing.Size(70, 12),
                    Name = "DaysumsVipRecharge" + Guid.NewGuid().ToString(),
                    TabIndex = 1000,
                    Text = returnAmt.ToString("f2")
                });
            }

            // i and j restart here. The recharge entries pair up independently of the card-return
            // row above, so the first non-zero recharge always opens a fresh row.
            i = 0;
            j = 0;
            while (i < VipRechargeCloumn.Count())
            {
                // payWayNum is computed but never read.
                string payWayNum = VipRechargeCloumn[i].ColumnName.Last().ToString();
                if (payMentList.Rows.Cast<DataRow>().Where(a => "Vip" + a["Id"].ToString() + a["CurrId"].ToString() == VipRechargeCloumn[i].ColumnName).Count() == 0)
                {
                    VipRechargeCloumn.RemoveAt(i);
                    continue;
                }
                else
                {
                    string VipRechargeMoney = "0.00";
                    // A missing row or a blank value leaves the amount at "0.00".
                    if (ds.Tables[1].Rows.Count > 0 && !string.IsNullOrEmpty(ds.Tables[1].Rows[0][VipRechargeCloumn[i].ColumnName].ToString()))
                    {
                        VipRechargeMoney = ds.Tables[1].Rows[0][VipRechargeCloumn[i].ColumnName].ToString();
                    }
                    // Amounts in table 4 for the same column name, where it has one, are added onto
                    // table 1's value.
                    if (ds.Tables[4].Rows.Count > 0 && ds.Tables[4].Columns.Contains(VipRechargeCloumn[i].ColumnName) && !string.IsNullOrEmpty(ds.Tables[4].Rows[0][VipRechargeCloumn[i].ColumnName].ToString()))
                    {
                        // Example: table 1 holds 300 and table 4 holds 50 for the same column, so
                        // 350 is shown.
                        VipRechargeMoney = (BaseUtil.VarToFloat(VipRechargeMoney) + BaseUtil.VarToFloat(ds.Tables[4].Rows[0][VipRechargeCloumn[i].ColumnName])).ToString();
                    }
                    // For VipARMB the card-return amount is taken off the recharge so the shown
                    // figure is net of returned cards. Example: 500.00 recharged with 120.00
                    // returned shows 380.00.
                    if (VipRechargeCloumn[i].ColumnName == "VipARMB")
                    {
                        VipRechargeMoney = (BaseUtil.VarToFloat(VipRechargeMoney) - zsAmt).ToString("f2");
                    }
                    x = (j % 2 == 0) ? 40 : 200;
                    if (BaseUtil.VarToFloat(VipRechargeMoney) != 0 && j % 2 == 0)
                    {
                        y += 20;
                    }
                    // The lookup repeats the match test that kept this column, so First finds a
                    // row.
                    string vipName = payMentList.Rows.Cast<DataRow>().Where(a => "Vip" + a["Id"].ToString() + a["CurrId"].ToString() == VipRechargeCloumn[i].ColumnName).First()["name"].ToString();
                    if (BaseUtil.VarToFloat(VipRechargeMoney) != 0)
                    {
                        panDaysum.Controls.Add(new Label
                        {
                            Location = new System.Drawing.Point(x, y),
                            Size = new System.Drawing.Size(60, 12),
                            AutoSize = false,
                            TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                            TabIndex = 9,
                            Name = "DaysumsVipRecharge" + y.ToString(),
                            Text = PosBaseUnit.GetSubString(vipName.Replace("享钱", "享"), 8) + ":"
                        });
                        // The value is reformatted to two decimals whatever text the tables held.
                        panDaysum.Controls.Add(new Label
                        {
                            Location = new System.Drawing.Point(x + 65, y),
                            Size = new System.Drawing.Size(70, 12),
                            Name = "DaysumsVipRecharge" + y,
                            TabIndex = 1000,
                            Text = BaseUtil.VarToFloat(VipRechargeMoney).ToString("f2")
                        });
                        j++;
                    }
                }
                i++;
            }

            // Same trailing-heading removal as above; it assumes the member recharge heading was
            // the last control added, which only holds when no entry, card return or bonus label
            // followed it.
            if (BaseUtil.VarToFloat(zsAmt) == 0 && BaseUtil.VarToFloat(returnAmt) == 0 && j == 0)
            {
                panDaysum.Controls.RemoveAt(panDaysum.Controls.Count - 1);
            }
            #endregion

            // 挂账回款
            FlowGZcon.Controls.Clear();
            // Hanging-account labels get Size and Margin but no Location, so the panel places them
            // and no x or y is tracked. Each pair is an 80-pixel caption and an 80-pixel value
            // with an 8-pixel bottom margin.
            var GzCloumn = ds.Tables[3].Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("GZ")).ToList();
            FlowGZcon.Controls.Clear();
            j = 0;
            foreach (DataColumn VsCloumn in GzCloumn)
            {
                // Matching uses "GZ" plus payment Id plus CurrId, the same scheme as the other
                // blocks.
                if (payMentList.Rows.Cast<DataRow>().Where(a => "GZ" + a["Id"].ToString() + a["CurrId"].ToString() == VsCloumn.ColumnName).Count() == 0)
                {
                    continue;
                }

                string paymentName = payMentList.Rows.Cast<DataRow>().Where(a => "GZ" + a["Id"].ToString() + a["CurrId"].ToString() == VsCloumn.ColumnName).First()["name"].ToString();
                string gz = "0.00";
                if (ds.Tables[3].Rows.Count > 0)
                {
                    // As in the sales block, only row 0 of table 3 is read.
                    gz = BaseUtil.VarToFloat(ds.Tables[3].Rows[0][VsCloumn.ColumnName].ToString()).ToString("f2");
                }

                if (BaseUtil.VarToFloat(gz) != 0)
                {
                    Label l2 = new Label
                    {
                        Size = new System.Drawing.Size(80, 12),
                        AutoSize = false,
                        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                        Margin = new Padding(0, 0, 0, 8),
                        Text = PosBaseUnit.GetSubString(paymentName.Replace("享钱", "享"), 8) + ":"
                    };
                    Label l3 = new Label
                    {
                        Size = new System.Drawing.Size(80, 12),
                        AutoSize = false,
                        Margin = new Padding(0, 0, 0, 8),
                        TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                        Text = gz
                    };
                    FlowGZcon.Controls.Add(l2);
                    FlowGZcon.Controls.Add(l3);
                    j++;
                }
            }
            // The hanging-account flow panel and its caption are hidden when no payment type has a
            // non-zero value.
            if (j == 0)
            {
                FlowGZcon.Controls.Clear();
                labVipsettle2.Visible = false;
                return;
            }
            labVipsettle2.Visible = true;
            #endregion
        }


        #endregion

        #region"日结"
        /// <summary>
        /// Daily closing for one calendar day, drawn in panDaysums and DayFlowCon with the same
        /// blocks as the shift view plus a discount block on the right. All values come from
        /// CashierDaysumDt and are summed across its rows.
        /// </summary>
        void GetDayCashierDaysum()
        {
            lab_DayOperdate.Text = string.Empty;
            List<Control> panDaysums1 = panDaysums.Controls.Cast<Control>().Where(a => a.Name.Contains("Daysums") || a.Name.Contains("SumMoney")).ToList();
            while (panDaysums1.Count > 0)
            {
                panDaysums.Controls.Remove(panDaysums1[0]);
                panDaysums1.RemoveAt(0);
            }
            string StartDT =  Start_DayCashierDaysum_date.Value.ToString("yyyy-MM-dd").Trim();
            // Start and end are the same date string, so the query covers exactly one day.
            string EndDT =  StartDT;
            DataTable payMentList = new PaymentBLL().loadPayMent();
            if (MainMenuForm.isInternet)
            {
                RetailClient client = new RetailClient();
                // The remote call filters by user, branch and terminal. The local call takes an
                // empty first argument, the storage id and the payment list, and no terminal.
                CashierDaysumDt = client.GetCashierDaysum(User.userId, StartDT, EndDT, User.posBranchId, PosId);
            }
            else
            {
                CashierDaysumDt = new RetailBLL().GetCashierDaysum("", StartDT, User.posStorageId, payMentList);
            }

            lab_DayOperdate.Text = StartDT;
            #region"POS销售"
            panDaysums.Controls.Add(new Label
            {
                Location = new System.Drawing.Point(130, 80),
                Size = new System.Drawing.Size(60, 12),
                AutoSize = false,
                Name = "Daysums" + Guid.NewGuid().ToString(),
                TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                Text = "POS销售"
            });
            // Columns containing both "Retail" and "Vip" are excluded here and from the Vip filter
            // below, so such a column appears in neither block.
            List<DataColumn> retailMoneyCloumn = CashierDaysumDt.Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("Retail") && !a.ColumnName.Contains("Vip")).ToList();
            // Same position and counter roles as in the shift view; y starts under the heading at
            // 80.
            int x = 0;
            int y = 80;
            int i = 0;
            int j = 0;
            double retailMoneySum = 0;
            while (i < retailMoneyCloumn.Count())
            {
                if (payMentList.Rows.Cast<DataRow>().Where(a => "Retail" + a["Id"].ToString() + a["CurrId"].ToString() == retailMoneyCloumn[i].ColumnName).Count() == 0
                    && retailMoneyCloumn[i].ColumnName != "RetailRetailCount" && retailMoneyCloumn[i].ColumnName != "RetailReturnCount")
                {
                    retailMoneyCloumn.RemoveAt(i);
                    continue;
                }
                else
                {
                    string retailMoney = "0.00";
                    if (CashierDaysumDt.Rows.Count > 0)
                    {
                        // Daily totals are summed over all rows of the table (one per shift or
                        // cashier), unlike the shift view which reads only row 0.
                        retailMoney = CashierDaysumDt.AsEnumerable().Sum(a =>
                                BaseUtil.VarToFloat(a[retailMoneyCloumn[i].ColumnName])).ToString("f2");
                    }
                    // Same two-slot layout as the shift view: x 40 or 200 by the parity of j, with
                    // a new row only for a non-zero left entry.
                    x = (j % 2 == 0) ? 40 : 200;
                    if (BaseUtil.VarToFloat(retailMoney) != 0 && j % 2 == 0)
                    {
                        y += 20;
                    }
                    string retailName = "";
                    if (retailMoneyCloumn[i].ColumnName == "RetailRetailCount")
                    {
                        retailName = "交易笔数";
                    }
                    else if (retailMoneyCloumn[i].ColumnName == "RetailReturnCount")
                    {
                        retailName = "退货笔数";
                    }
                    else
                    {
                        retailName = payMentList.Rows.Cast<DataRow>().Where(a => "Retail" + a["Id"].ToString() + a["CurrId"].ToString() == retailMoneyCloumn[i].ColumnName).First()["name"].ToString();
                    }
                    if (BaseUtil.VarToFloat(retailMoney) != 0)
                    {

                        panDaysums.Controls.Add(new Label
                        {
                            Location = new System.Drawing.Point(x, y),
                            Size = new System.Drawing.Size(60, 12),
                            AutoSize = false,
                            TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                            Name = "DaysumsretailMoney" + y.ToString(),
                            TabIndex = 9,
                            Text = PosBaseUnit.GetSubString(retailName.Replace("享钱", "享"), 8) + ":"
                        });

                        // Unlike the recharge block, this value label shows the summed text
                        // directly, already formatted to two decimals.
                        panDaysums.Controls.Add(new Label
                        {
                            Location = new System.Drawing.Point(x + 65, y),
                            Size = new System.Drawing.Size(70, 12),
                            Name = "DaysumsretailMoney" + y,
                            TabIndex = 1000,
                            Text = retailMoney
                        });
                        if (retailName != "整单让价" && retailName != "自动抹零" && retailName != "交易笔数" && retailName != "退货笔数")
                        {
                            retailMoneySum += BaseUtil.VarToFloat(retailMoney);
                        }
                        j++;
                    }
                }
                i++;
            }
            if (retailMoneySum > 0)
            {
                x = 40;
                y += 20;
                panDaysums.Controls.Add(new Label
                {
                    Location = new System.Drawing.Point(x, y),
                    Size = new System.Drawing.Size(60, 12),
                    AutoSize = false,
                    TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                    Name = "SumMoney" + y.ToString(),
                    TabIndex = 9,
                    Text = "总金额:"
                });

                panDaysums.Controls.Add(new Label
                {
                    Location = new System.Drawing.Point(x + 65, y),
                    Size = new System.Drawing.Size(70, 12),
                    Name = "SumMoney" + y,
                    TabIndex = 1000,
                    Text = BaseUtil.VarToFloat(retailMoneySum).ToString("f2")
                });
            }
            if (j == 0)
            {
                panDaysums.Controls.RemoveAt(panDaysums.Controls.Count - 1);
            }
            #endregion

            y += 25;
            // contualY remembers where the member block starts so the discount block can be laid
            // out beside it on the right at the same height.
            int contualY = y;
            #region"会员充值"
            var VipRechargeCloumn = CashierDaysumDt.Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("Vip") && !a.ColumnName.Contains("Retail")).ToList();
            if (VipRechargeCloumn.Count() > 0)
            {
                panDaysums.Controls.Add(
                    new Label
                    {
                        Location = new System.Drawing.Point(128, y),
                        Size = new System.Drawing.Size(60, 12),
                        AutoSize = false,
                        Name = "Daysums" + Guid.NewGuid().ToString(),
                        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                        Text = "会员充值"
                    });
            }
            // Kept as text so the zero checks and the labels share one value; "0" means neither
            // column exists.
            string returnAmt = "0";// 退卡冲账
            string zsAmt = "0";// 赠送金额冲账
            // The card-return and bonus sums run only when a column name contains "returnAmt" or
            // "zsAmt"; both columns are then indexed by exact name, so a table with only one of
            // them throws.
            if (CashierDaysumDt.Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("returnAmt") || a.ColumnName.Contains("zsAmt")).ToList().Count() > 0)
            {
                returnAmt = CashierDaysumDt.AsEnumerable().Sum(a => BaseUtil.VarToFloat(a["returnAmt"])).ToString("f2");// 退卡冲账
                zsAmt = CashierDaysumDt.AsEnumerable().Sum(a => BaseUtil.VarToFloat(a["zsAmt"])).ToString("f2");// 赠送金额冲账
                // One row is opened for the pair. 退卡金额 takes the left slot, and 赠送金额 moves right
                // only if 退卡金额 was drawn.
                if (BaseUtil.VarToFloat(returnAmt) != 0 || BaseUtil.VarToFloat(zsAmt) != 0)
                {
                    y += 20;
                }
                x = 40;
                if (BaseUtil.VarToFloat(returnAmt) != 0)
                {
                    panDaysums.Controls.Add(new Label
                    {
                        Location = new System.Drawing.Point(x, y),
                        Size = new System.Drawing.Size(60, 12),
                        AutoSize = false,
                        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                        TabIndex = 9,
                        Name = "DaysumsVipRecharge" + Guid.NewGuid().ToString(),
                        Text = "退卡金额:"
                    });

                    panDaysums.Controls.Add(new Label
                    {
                        Location = new System.Drawing.Point(x + 65, y),
                        Size = new System.Drawing.Size(70, 12),
                        Name = "DaysumsVipRecharge" + Guid.NewGuid().ToString(),
                        TabIndex = 1000,
                        Text = returnAmt
                    });
                    x = 200;
                }
                if (BaseUtil.VarToFloat(zsAmt) != 0)
                {
                    panDaysums.Controls.Add(new Label
                    {
                        Location = new System.Drawing.Point(x, y),
                        Size = new System.Drawing.Size(60, 12),
                        AutoSize = false,
                        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                        TabIndex = 9,
                        Name = "DaysumsVipRecharge" + Guid.NewGuid().ToString(),
                        Text = "赠送金额:"
                    });

                    panDaysums.Controls.Add(new Label
                    {
                        Location = new System.Drawing.Point(x + 65, y),
                        Size = new System.Drawing.Size(70, 12),
                        Name = "DaysumsVipRecharge" + Guid.NewGuid().ToString(),
                        TabIndex = 1000,
                        Text = zsAmt
                    });
                }
            }
            i = 0;
            j = 0;
            while (i < VipRechargeCloumn.Count())
            {
                if (payMentList.Rows.Cast<DataRow>().Where(a => "Vip" + a["Id"].ToString() + a["CurrId"].ToString() == VipRechargeCloumn[i].ColumnName).Count() == 0)
                {
                    VipRechargeCloumn.RemoveAt(i);
                    continue;
                }
                else
                {
                    string VipRechargeMoney = "0.00";
                    // Each recharge column is summed over all rows. Unlike the shift view, there
                    // is no extra table and no card-return subtraction.
                    if (CashierDaysumDt.Rows.Count > 0)
                    {
                        VipRechargeMoney = CashierDaysumDt.AsEnumerable().Sum(a => BaseUtil.VarToFloat(a[VipRechargeCloumn[i].ColumnName])).ToString("f2");
                    }

                    x = (j % 2 == 0) ? 40 : 200;
                    if (BaseUtil.VarToFloat(VipRechargeMoney) != 0 && j % 2 == 0)
                    {
                        y += 20;
                    }
                    string vipName = payMentList.Rows.Cast<DataRow>().Where(a => "Vip" + a["Id"].ToString() + a["CurrId"].ToString() == VipRechargeCloumn[i].ColumnName).First()["name"].ToString();
                    if (BaseUtil.VarToFloat(VipRechargeMoney) != 0)
                    {
                        panDaysums.Controls.Add(new Label
                        {
                            Location = new System.Drawing.Point(x, y),
                            Size = new System.Drawing.Size(60, 12),
                            AutoSize = false,
                            TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                            TabIndex = 9,
                            Name = "DaysumsVipRecharge" + y.ToString(),
                            Text = PosBaseUnit.GetSubString(vipName.Replace("享钱", "享"), 8) + ":"
                        });
                        panDaysums.Controls.Add(new Label
                        {
                            Location = new System.Drawing.Point(x + 65, y),
                            Size = new System.Drawing.Size(70, 12),
                            Name = "DaysumsVipRecharge" + y,
                            TabIndex = 1000,
                            Text = BaseUtil.VarToFloat(VipRechargeMoney).ToString("f2")
                        });
                        j++;
                    }
                }
                i++;
            }

            if (BaseUtil.VarToFloat(returnAmt) == 0 && BaseUtil.VarToFloat(zsAmt) == 0 && j == 0)
            {
                panDaysums.Controls.RemoveAt(panDaysums.Controls.Count - 1);
            }
            #endregion

            // Hanging-account entries are rebuilt from scratch in DayFlowCon on every run.
            var GzCloumn = CashierDaysumDt.Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("GZ")).ToList();
            DayFlowCon.Controls.Clear();
            j = 0;
            foreach (DataColumn VsCloumn in GzCloumn)
            {
                // Hanging-account columns are matched with a fixed "RMB" currency suffix here,
                // unlike the shift view which uses the payment's CurrId.
                if (payMentList.Rows.Cast<DataRow>().Where(a => "GZ" + a["Id"].ToString() + "RMB" == VsCloumn.ColumnName).Count() == 0)
                {
                    continue;
                }

                string paymentName = payMentList.Rows.Cast<DataRow>().Where(a => "GZ" + a["Id"].ToString() + "RMB" == VsCloumn.ColumnName).First()["name"].ToString();
                string gz = "0.00";
                if (CashierDaysumDt.Rows.Count > 0)
                {
                    // Hanging-account and discount values are summed over all rows, like the
                    // sales and recharge amounts above.
                    gz = CashierDaysumDt.AsEnumerable().Sum(a => BaseUtil.VarToFloat(a[VsCloumn.ColumnName])).ToString("f2");
                }

                if (BaseUtil.VarToFloat(gz) != 0)
                {
                    Label l2 = new Label
                    {
                        Size = new System.Drawing.Size(80, 12),
                        AutoSize = false,
                        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                        Margin = new Padding(0, 0, 0, 8),
                        Text = PosBaseUnit.GetSubString(paymentName.Replace("享钱", "享"), 8) + ":"
                    };
                    Label l3 = new Label
                    {
                        Size = new System.Drawing.Size(80, 12),
                        AutoSize = false,
                        Margin = new Padding(0, 0, 0, 8),
                        TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                        Text = gz
                    };
                    DayFlowCon.Controls.Add(l2);
                    DayFlowCon.Controls.Add(l3);
                    j++;
                }
            }
            // The caption is shown or hidden on every run, so it follows the current result.
            if (j == 0)
            {
                DayFlowCon.Controls.Clear();
                labVipsettle1.Visible = false;
            }
            else
            {
                labVipsettle1.Visible = true;
            }

            #region 享钱（优惠）
            // The discount block restarts at the height of the member block. Its heading sits at x
            // 503 and its entries sit at x 405 and 565, to the right of the member block.
            y = contualY;
            x = 0;
            j = 0;
            panDaysums.Controls.Add(new Label
                {
                    Location = new System.Drawing.Point(503, y),
                    Size = new System.Drawing.Size(70, 12),
                    AutoSize = false,
                    TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                    Name = "evtatix" + Guid.NewGuid().ToString(),
                    Text = "享钱(优惠)"
                });
            // Candidates are all columns containing "Evtatix"; the payment match below then
            // requires the exact form.
            foreach (DataColumn VsCloumn in CashierDaysumDt.Columns.Cast<DataColumn>().Where(a => a.ColumnName.Contains("Evtatix")).ToList())
            {
                // Discount columns are matched as "Evtatix" + payment Id + "F".
                if (payMentList.Rows.Cast<DataRow>().Where(a => "Evtatix" + a["Id"].ToString() + "F" == VsCloumn.ColumnName).Count() == 0)
                {
                    continue;
                }
                string paymentName = payMentList.Rows.Cast<DataRow>().Where(a => "Evtatix" + a["Id"].ToString() + "F" == VsCloumn.ColumnName).First()["name"].ToString();
                string gz = "0.00";
                if (CashierDaysumDt.Rows.Count > 0)
                {
                    gz = CashierDaysumDt.AsEnumerable().Sum(a => BaseUtil.VarToFloat(a[VsCloumn.ColumnName])).ToString("f2");
                }
                x = (j % 2 == 0) ? 405 : 565;
                // The row advances on every even slot even when the value is zero and not drawn,
                // so zero entries still consume vertical space here, unlike the blocks above.
                if (j % 2 == 0)
                {
                    y += 20;
                }
                if (BaseUtil.VarToFloat(gz) != 0)
                {
                    // Both labels of a row are named "evtatixR" plus y.
                    Label l2 = new Label
                    {
                        Location = new System.Drawing.Point(x, y),
                        Size = new System.Drawing.Size(60, 12),
                        AutoSize = false,
                        TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                        Margin = new Padding(0, 0, 0, 8),
                        Name = "evtatixR" + y.ToString(),
                        Text = PosBaseUnit.GetSubString(paymentName.Replace("享钱", "享"), 8) + ":"
                    };
                    Label l3 = new Label
                    {
                        Location = new System.Drawing.Point(x + 65, y),
                        Size = new System.Drawing.Size(70, 12),
                        AutoSize = false,
                        Margin = new Padding(0, 0, 0, 8),
                        TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                        Name = "evtatixR" + y,
                        Text = gz
                    };
                    panDaysums.Controls.Add(l2);
                    panDaysums.Controls.Add(l3);
                    j++;
                }
            }
            // The discount heading is removed only if it is still the last control, which holds
            // when no discount label was added.
            if (j == 0)
            {
                panDaysums.Controls.RemoveAt(panDaysums.Controls.Count - 1);
            }
            #endregion

        }
        #endregion

        #region"收银日志"
        /// <summary>
        /// Searches the user action log for one day and operator id, optionally limited to the
        /// ticked action types. It binds the records to the grid and then shows counts and sums per
        /// action type in fixed labels.
        /// </summary>
        void UserLogSearch()
        {
            // The on-screen keyboard is hidden before the search runs.
            fullBoardNum1.Visible = false;
            string operDate = UserLogDate.Value.ToString("yyyy-MM-dd").Trim();
            // An empty operator id is passed to the search as it is.
            string operId = txtOperId.Text.Trim();
            if (PosBaseUnit.IsSpecialChar(operId))
            {
                MessageHelper.ShowInfo("输入值不能包含特殊字符！");
                return;
            }
            // Each ticked check box adds its function id to the filter; with all unticked the list
            // is empty and the search gets an empty filter.
            List<string> funIdList = new List<string>();
            if (checkDeleteItem.Checked)
                funIdList.Add(RetailFun.DeleteItem.ToString());
            if (checkRetailCancel.Checked)
                funIdList.Add(RetailFun.RetailCancel.ToString());
            if (checkItemHold.Checked)
                funIdList.Add(RetailFun.ItemHold.ToString());
            if (checkOpenBox.Checked)
                funIdList.Add(RetailFun.OpenBox.ToString());
            if (checkRemovePi.Checked)
            {
                funIdList.Add(RetailFun.ItemRemovePi.ToString());
            }
            if (checkChangePrice.Checked)
            {
                funIdList.Add(RetailFun.UpdateItemPrice.ToString());
            }
            if (checkChangeNum.Checked)
            {
                funIdList.Add(RetailFun.UpdateItemNum.ToString());
            }
            // The search runs through UserLogBll in both modes, without the isInternet switch the
            // other views use.
            List<JalnoVo.UserLogModel> logList = new UserLogBll().search(operDate, operId, funIdList, PosId);
            dataGridUserLog.DataSource = logList;
            // The grid is bound to the model list, which auto-generates a column per property;
            // these are removed to leave the three designer columns. Remove throws if a column is
            // absent, for example on a second search or an empty list, hence the empty catch.
            try
            {
                dataGridUserLog.Columns.Remove("FloweId");
                dataGridUserLog.Columns.Remove("FunId");
                dataGridUserLog.Columns.Remove("Sum");
                dataGridUserLog.Columns.Remove("Sole");
                dataGridUserLog.Columns.Remove("DutyTime");
                dataGridUserLog.Columns.Remove("PosId");
            }
            catch { }

            // Counts and sums come from the returned list in memory, one filter per action type on
            // FunId. Example: two DeleteItem records of 5 and 7.5 give count 2 and sum 12.5.
            int deleteCount = logList.Where(a => a.FunId == RetailFun.DeleteItem.ToString()).Count();
            double deleteSum = logList.Where(a => a.FunId == RetailFun.DeleteItem.ToString()).Sum(a => a.Sum);

            int reCount = logList.Where(a => a.FunId == RetailFun.RetailCancel.ToString()).Count();
            double reSum = logList.Where(a => a.FunId == RetailFun.RetailCancel.ToString()).Sum(a => a.Sum);

            int openCount = logList.Where(a => a.FunId == RetailFun.OpenBox.ToString()).Count();

            // Hold entries are matched with Contains rather than equality, so any function id that
            // includes the hold id is counted too.
            int holdCount = logList.Where(a => a.FunId.Contains(RetailFun.ItemHold.ToString())).Count();
            double holdSum = logList.Where(a => a.FunId.Contains(RetailFun.ItemHold.ToString())).Sum(a => a.Sum);

            // These counts are held as double, which still prints whole numbers without decimals,
            // such as 3.
            double removePiCount = logList.Where(a => a.FunId == RetailFun.ItemRemovePi.ToString()).Count();
            double removePiSum = logList.Where(a => a.FunId == RetailFun.ItemRemovePi.ToString()).Sum(a => a.Sum);

            double ChangePriceCount = logList.Where(a => a.FunId == RetailFun.UpdateItemPrice.ToString()).Count();
            double ChangePriceSum = logList.Where(a => a.FunId == RetailFun.UpdateItemPrice.ToString()).Sum(a => a.Sum);

            // Sums are joined with default double formatting, so 12.5 prints as 12.5, not 12.50.
            labDeleteInfo.Text = "单品删除次数：" + deleteCount + "  单品删除金额：" + deleteSum + " 元";
            labRetailCancel.Text = "整单取消次数：" + reCount + "  整单取消金额：" + reSum + " 元";
            labOpenBox.Text = "钱箱开启次数：" + openCount;
            labItemHold.Text = "挂单次数：" + holdCount + "  挂单金额：" + holdSum + " 元";
            // For removing tare the Sum field holds weight, shown in kg, not money.
            labRemovePiInfo.Text = "去皮次数：" + removePiCount + "  去皮重量：" + removePiSum + " kg";
            lbChangePrice.Text = "改价次数：" + ChangePriceCount + "  改价金额：" + ChangePriceSum + " 元";
        }



        #endregion

        #region"页面"

        /// <summary>
        /// Escape also reaches this through ProcessCmdKey.
        /// </summary>
        private void btn_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Prints the active view. The two summaries print from the table bound to their grid, and
        /// the shift and daily closings print from the label panels built by the last query. Any
        /// other view returns without printing.
        /// </summary>
        private void btn_Print_Click(object sender, EventArgs e)
        {
            #region"1.销售商品汇总"
            if (selectTypeName == "tabTit2")
            {
                string DateBegin = Start_SaleSum_date.Value.ToString("yyyy-MM-dd");
                string DateEnt = Ent_SaleSum_date.Value.ToString("yyyy-MM-dd");
                // The item summary is printed even with no rows; only the cashier summary checks
                // for empty data.
                DataTable dtSource = View_SaleSum.dataCon.DataSource as DataTable;
                new PosPrint().WriteItemSaleSum(dtSource, DateBegin, DateEnt);
            }
            #endregion
            #region"2.销售收银员汇总"
            else if (selectTypeName == "tabTit3")
            {
                string DateBegin = Start_OperatorSaleSum_date.Value.ToString("yyyy-MM-dd");
                string DateEnt = End_OperatorSaleSum_date.Value.ToString("yyyy-MM-dd");
                DataTable dtSource = View_OperatorSaleSum.dataCon.DataSource as DataTable;
                if (dtSource == null || dtSource.Rows.Count == 0)
                {
                    MessageHelper.ShowInfo("无数据打印");
                    return;
                }
                new PosPrint().WriteOperatorSaleSum(dtSource, DateBegin, DateEnt);
            }
            #endregion
            #region"3.收银员班结"
            else if (selectTypeName == "tabTit4")
            {
                // The end picker is read only for the print header; the shift query itself uses
                // only the start day.
                string DateBegin = Start_CashierDaysum_date.Value.ToString("yyyy-MM-dd HH:mm");
                string DateEnt = End_CashierDaysum_date.Value.ToString("yyyy-MM-dd HH:mm");
                // The shift print pulls the cashier's action log for that day with no function
                // filter to print alongside the totals.
                List<JalnoVo.UserLogModel> logList = new UserLogBll().search(Start_CashierDaysum_date.Value.ToString("yyyy-MM-dd"), User.oper.Id, null, PosId);
                // panDaysum and FlowGZcon are handed over as built, so the printout shows the
                // figures of the last shift query, whatever the pickers now hold.
                new PosPrint().WriteCashierDaysum(panDaysum, DateBegin, "班结", FlowGZcon, User.oper.Id, logList, DateEnt);
            }
            #endregion
            #region" 4.收银员日结"
            else if (selectTypeName == "tabTit5")
            {
                string DateBegin = Start_DayCashierDaysum_date.Value.ToString("yyyy-MM-dd");
                // The daily print passes an empty operator id and no log list.
                new PosPrint().WriteCashierDaysum(panDaysums, DateBegin, "日结", DayFlowCon, "");
            }
            #endregion

            else
            {
                return;
            }
            // Print runs only for the four printable views; other views return before reaching it.
            FactoryPrint.GetPrintObj("").ExecPrint(true);
        }

        #region "路由按键"

        /// <summary>
        /// Reruns the current view through eleClick, which reshows its page and reloads the data.
        /// </summary>
        private void Btn_Search_Click(object sender, EventArgs e)
        {
            this.eleClick(null, null);
        }
        #endregion

        #region"用于控制 功能键的输入提示"

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // 0x100 and 0x104 are WM_KEYDOWN and WM_SYSKEYDOWN, so each shortcut fires once per
            // key press rather than also on release.
            if (msg.Msg == 0x100 || msg.Msg == 0x104)
            {
                // Returning false for the left Windows key skips base handling for it.
                if (keyData == Keys.LWin)
                {
                    return false;
                }
                if (keyData == Keys.Enter)
                {
                    // Enter reruns the current query even when focus is in a text box, and is also
                    // passed on to base handling afterwards.
                    Btn_Search_Click(null, null);
                }
                else if (keyData == Keys.Escape)
                {
                    btn_close_Click(null, null);
                }
                else if (keyData == Keys.F1)
                {
                    btn_Print_Click(null, null);
                }
            }
            // Every key other than the left Windows key ends here, so Escape and F1 also reach
            // base handling after their action.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        /// <summary>
        /// Switches to the view named by selectTypeName and reloads it. The Load handler, the
        /// search button and the Enter key call it.
        /// </summary>
        private void eleClick(object sender, EventArgs e)
        {
            // Hides one visible page whose name ends in a different last character than
            // selectTypeName; page and tab names are paired only by that last digit, so "tabPage1"
            // matches "tabTit1". All panels in panCon must be Panels or Cast throws.
            List<Panel> panelList = panCon.Controls.Cast<Panel>()
               .Where(a => a.Visible && !(a.Name.Last() == selectTypeName.Last())).ToList();
            // Only the first such page is hidden, so each call turns off at most one other page.
            if (panelList.Count() > 0)
            {
                panelList.First().Visible = false;
            }

            switch (selectTypeName)
            {
                // The print button is shown for views 2 to 5, the ones btn_Print_Click can print;
                // the detail and log views hide it.
                case "tabTit1":
                    tabPage1.Visible = true;
                    elePrint.Visible = false;
                    SaleDetail();
                    break;
                case "tabTit2":
                    tabPage2.Visible = true;
                    elePrint.Visible = true;
                    GetItemSaleSum();
                    break;
                case "tabTit3":
                    tabPage3.Visible = true;
                    elePrint.Visible = true;
                    GetOperatorSaleSum();
                    break;
                case "tabTit4":
                    // The shift page is hidden first and only shown after the shift-closing grant
                    // passes; on refusal the method returns with the page and print button hidden.
                    tabPage4.Visible = false;
                    elePrint.Visible = false;
                    string msg = string.Empty;
                    if (!RetailPosForm.RetailPageServer.FuncGrant(VelleVel.OperGrant.班结, ref msg))
                    {
                        return;
                    }
                    tabPage4.Visible = true;
                    elePrint.Visible = true;
                    GetCashierDaysum();
                    break;
                case "tabTit5":
                    tabPage5.Visible = true;
                    elePrint.Visible = true;
                    GetDayCashierDaysum();
                    break;
                case "tabTit6":
                    tabPage6.Visible = true;
                    elePrint.Visible = false;
                    UserLogSearch();
                    break;
            }
        }
        #endregion

        private void txtOperId_Enter(object sender, EventArgs e)
        {
            // The on-screen keyboard shows only when the setting is "0"; any other value leaves it
            // hidden.
            if (BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0")
            {
                fullBoardNum1.Visible = true;
            }
        }

        /// <summary>
        /// Hides the keyboard on leave under the same setting that showed it.
        /// </summary>
        private void txtOperId_Leave(object sender, EventArgs e)
        {
            if (BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0")
            {
                fullBoardNum1.Visible = false;
            }
        }


        /// <summary>
        /// The keyboard's own close button hides it whatever the touch setting.
        /// </summary>
        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = false;
        }

        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {

        }

        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Hides the keyboard whatever the touch setting, unlike the leave handler.
        /// </summary>
        private void txt_LostFocus(object sender, System.EventArgs e)
        {
            fullBoardNum1.Visible = false;
        }

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clears whatever control has focus; a null focused control would throw here.
            Control ctl = ControlExt.GetFocusedControl(this);
            ctl.Text = "";
        }

        /// <summary>
        /// Intermediate row for the item summary: one item's quantity and amount within one sheet.
        /// Its SellWayName is overwritten by the per-sheet classification before the second
        /// grouping.
        /// </summary>
        public class tempC
        {
            public string itemId { get; set; }
            public string ItemName { get; set; }
            public string Barcode { get; set; }
            public string SellWayName { get; set; }
            /// <summary>
            /// Quantity and amount are decimal, so summing them in both passes adds exactly.
            /// </summary>
            public decimal ActualQty { get; set; }
            public decimal SubAmt { get; set; }
            public string SheetID { get; set; }
        }
    }
}
