using BravoVo.UserControls.Btn;
using BravoVo.VipManage;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace BravoVo.ManagerForm
{
    /// <summary>
    /// 店长日志报表页：按日志类型查询当天的店长日志(F1)并打印(F2)，与时段销售页同一做法
    /// </summary>
    public class ManagerLogPage : UserControl, IVipManageRegisterHotKey, IVipManageChildControlFirstToDo, IVipManageChildControlLeaveToDo, IVipManageChildControlConfirmToDo, IVipManageChildControlChooseToDo
    {
        private readonly string logType;
        private readonly string reportName;
        private readonly DataGridView dvgLog = new DataGridView();
        private System.Data.DataTable dt = new System.Data.DataTable();

        protected ManagerLogPage(string logType, string reportName)
        {
            this.logType = logType;
            this.reportName = reportName;
            this.dvgLog.AllowUserToAddRows = false;
            this.dvgLog.AllowUserToDeleteRows = false;
            this.dvgLog.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dvgLog.BackgroundColor = Color.White;
            this.dvgLog.Dock = DockStyle.Fill;
            this.dvgLog.Font = new Font("微软雅黑", 12F);
            this.dvgLog.ReadOnly = true;
            this.dvgLog.RowHeadersVisible = false;
            this.Controls.Add(this.dvgLog);
            this.Size = new Size(800, 465);
        }

        /// <summary>
        /// 查询所用的类别，空为所有类别
        /// </summary>
        protected virtual string QueryItemClsId { get { return ""; } }

        /// <summary>
        /// 打印时交给报表的参数
        /// </summary>
        protected virtual string ReportParam { get { return ""; } }

        public bool RegisterHotKey(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F1: this.Search();
                    return true;
                case Keys.F2: this.Print();
                    return true;

                default: return false;
            }
        }

        public void HoldButton(BtnTwo btnChoose, BtnTwo btnConfirm, BtnTwo btnCancel)
        {
            btnCancel.Visible = true;
            btnChoose.Visible = true;
            btnConfirm.Visible = true;
            this.Search();
        }

        public void FirstToDo()
        {
        }

        public void LeaveToDo()
        {
        }

        public void ConfirmToDo()
        {
            this.Search();
        }

        public void ChooseToDo()
        {
            this.Print();
        }

        private void Print()
        {
            new ManagerPrint(dt, this.reportName, this.ReportParam).ShowDialog();
        }

        private void Search()
        {
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("当前为断网状态，无法查询。", null);
                return;
            }
            dt = new CybeLix.RetailClient().GetManagerLogList(PelroTor.User.userId, PelroTor.User.posBranchId, this.QueryItemClsId, DateTime.Today.ToString("yyyy-MM-dd"), this.logType);
            if (dt != null)
            {
                dvgLog.DataSource = dt;
            }
        }
    }
}
