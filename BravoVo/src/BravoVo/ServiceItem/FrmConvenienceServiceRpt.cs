/*
 * Shows convenience-service income and expense rows for a date range in a grid, optionally
 * filtered by a keyword. Loading the form resets both date pickers to today and draws only the
 * column header. The query button, Enter or F5 then call LoadData, which reads the pickers and the
 * filter box and fetches a DataTable from either a remote client or a local business layer,
 * depending on MainMenuForm.isInternet. It then hands that table to the grid. The filter box shows
 * a grey hint when empty, and LoadData treats that hint as no keyword.
 */
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.ServiceItem
{
    /// <summary>
    /// 便利服务流水
    /// </summary>
    public partial class FrmConvenienceServiceRpt : Form
    {
        public FrmConvenienceServiceRpt()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every window created for this form gets WS_EX_COMPOSITED, which makes Windows paint the
        /// form and its children double-buffered. WS_EX_LAYERED is added only when the setting
        /// string is exactly "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams ret = base.CreateParams;
                ret.ExStyle |= (int)API.ExtendedWindowStyles.WS_EX_COMPOSITED;
                if (_SysSetting.IsXpOr2003 == "true")
                    ret.ExStyle |= (int)API.ExtendedWindowStyles.WS_EX_LAYERED;
                return ret;
            }
        }
        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmConvenienceServiceRpt_Load(object sender, EventArgs e)
        {
            // This replaces the fixed dates set in the designer, so a fresh form queries today;
            // LoadData(true) builds the empty grid header without fetching anything.
            DateTime now = DateTime.Now;
            Start_SaleDetail_date.Value = now;
            End_SaleDetail_date.Value = now;
            LoadData(true);
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void eleClick(object sender, EventArgs e)
        {
            LoadData();
        }

        ///<summary>
        /// 加载页面数据
        /// </summary>
        /// <param name="IsloadHead">只加载表头</param>
        public void LoadData(bool IsloadHead = false)
        {
            DataTable dtShow = new DataTable();
            if (!IsloadHead)
            {
                // Only the date part of each picker is kept, and 00:00:00 and 23:59:59 are
                // appended below. So choosing the same day as start and end covers that whole day.
                string Dateime1 = Start_SaleDetail_date.Value.ToString("yyyy-MM-dd").Trim();
                string Dateime2 = End_SaleDetail_date.Value.ToString("yyyy-MM-dd").Trim();
                string keyword = txtAssistant.Text.Trim();
                // The comparison uses the untrimmed text, so the grey hint restored by
                // txtAssistant_Leave becomes an empty keyword rather than a filter.
                if (txtAssistant.Text == "按项目名称，子项目名称筛选")
                {
                    keyword = string.Empty;
                }
                // The online path also sends the POS branch id; the local path sends only the user
                // id, the range and the keyword.
                if (MenuSetting.MainMenuForm.isInternet)
                {
                    dtShow = new CybeLix.RetailClient().GetBranchConvenceServiceList(User.posBranchId, User.userId, Dateime1 + " 00:00:00", Dateime2 + " 23:59:59", keyword);
                }
                else
                {
                    dtShow = new DorraVik.RetailBLL().RetailStatisticConvenienceService(User.userId, Dateime1 + " 00:00:00", Dateime2 + " 23:59:59", keyword);
                }
            }
            List<BravoVo.UserControls.DataView.DataGridViewColumns> dataHead = new List<BravoVo.UserControls.DataView.DataGridViewColumns>();

            dataHead.Add(new BravoVo.UserControls.DataView.DataGridViewColumns() { Id = "ParentName", Name = "项目名称", Width = 110 });
            dataHead.Add(new BravoVo.UserControls.DataView.DataGridViewColumns() { Id = "Name", Name = "子项目名称", Width = 110 });
            dataHead.Add(new BravoVo.UserControls.DataView.DataGridViewColumns() { Id = "ActualPrice", Name = "单价", Width = 60, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new BravoVo.UserControls.DataView.DataGridViewColumns() { Id = "ActualQty", Name = "数量", Width = 60, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new BravoVo.UserControls.DataView.DataGridViewColumns() { Id = "Amount", Name = "金额", Width = 60, Alignment = DataGridViewContentAlignment.MiddleRight });
            dataHead.Add(new BravoVo.UserControls.DataView.DataGridViewColumns() { Id = "OperType", Name = "收支类型", Width = 90 });

            dataHead.Add(new BravoVo.UserControls.DataView.DataGridViewColumns() { Id = "Memo", Name = "备注", Width = 130 });
            dataHead.Add(new BravoVo.UserControls.DataView.DataGridViewColumns() { Id = "OperDate", Name = "操作时间", Width = 110 });

            // ActualQty and Amount are handed to the grid as its sumColList.
            var sunList = new List<string>();
            sunList.Add("ActualQty");
            sunList.Add("Amount");
            // The head is reloaded and old rows are cleared on every call. A head-only load, a
            // null table or a query with no rows therefore leaves the grid empty instead of
            // showing the previous result.
            View_ConvenceService.LoadHead(dataHead);
            View_ConvenceService.ClearData();
            if (!IsloadHead && dtShow != null && dtShow.Rows.Count > 0)
            {
                View_ConvenceService.LoadData(dtShow, sumColList: sunList, pYColName: "ParentName");
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Print_Click(object sender, EventArgs e)
        {

            string StartTime = Start_SaleDetail_date.Value.ToString("yyyy-MM-dd");
            string EndTime = End_SaleDetail_date.Value.ToString("yyyy-MM-dd");
            var dtPrint = View_ConvenceService.dataCon.DataSource as DataTable;

        }
        /// <summary>
        /// 键盘事件
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //响应键盘事件
            const int WM_KEYDOWN = 256;
            // 256 and 260 are the Win32 WM_KEYDOWN (0x100) and WM_SYSKEYDOWN (0x104) ids; other
            // messages, such as key-up, go straight to the base class.
            const int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                // Returning false for the left Windows key skips both the shortcuts and the base
                // processing.
                if (keyData == Keys.LWin) return false;

                switch (keyData)
                {
                    // Return falls through to F5, so Enter runs the query even while typing in the
                    // filter box. No case returns true, so handled keys still reach
                    // base.ProcessCmdKey afterwards.
                    case Keys.Return:
                    case Keys.F5: eleClick(null, null); break; //查询
                    case Keys.Escape: Close(); break;      // 退出
                    case Keys.F1: btn_Print_Click(null, null); break;  //打印 
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void txtAssistant_Enter(object sender, EventArgs e)
        {
            // Only the hint is removed, so text the user typed earlier is kept when focus comes
            // back.
            if (txtAssistant.Text == "按项目名称，子项目名称筛选")
            {
                txtAssistant.Text = string.Empty;
                txtAssistant.ForeColor = Color.Black;
            }
        }

        private void txtAssistant_Leave(object sender, EventArgs e)
        {
            // The hint comes back only when the box is completely empty; whitespace-only text
            // stays, and LoadData trims it to an empty keyword.
            if (txtAssistant.Text == string.Empty)
            {
                txtAssistant.Text = "按项目名称，子项目名称筛选";
                txtAssistant.ForeColor = Color.LightGray;
            }
        }
    }
}
