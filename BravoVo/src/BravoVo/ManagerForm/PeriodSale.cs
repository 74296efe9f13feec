/*
 * Lists today's per-period sales for the current user and branch in a read-only grid and prints
 * them. Search fetches a table when online and binds it to the grid; Print reports the last table
 * fetched. F1, F2 and the confirm and choose buttons call these two methods.
 */
using BravoVo.MenuSetting;
using BravoVo.UserControls.Btn;
using BravoVo.VipManage;
using System;
using System.Windows.Forms;
namespace BravoVo.ManagerForm
{
    /// <summary>
    /// 各时段销售情况
    /// </summary>
    public partial class PeriodSale : UserControl, IVipManageRegisterHotKey, IVipManageChildControlFirstToDo, IVipManageChildControlLeaveToDo, IVipManageChildControlConfirmToDo, IVipManageChildControlChooseToDo
    {
        /// <summary>
        /// Starts empty, so printing before any search reports no rows.
        /// </summary>
        private System.Data.DataTable dt = new System.Data.DataTable();
       
        public PeriodSale()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true only for F1 and F2, and false for any other key.
        /// </summary>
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


        /// <summary>
        /// Shows all three buttons and loads the data at once.
        /// </summary>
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

        /// <summary>
        /// 查询
        /// </summary>
        public void ConfirmToDo()
        {
            this.Search();
        }
        /// <summary>
        ///打印
        /// </summary>
        public void ChooseToDo()
        {
            this.Print();
        }

        #region 打印
        private void Print()
        {
            new ManagerPrint(dt, "BravoVo.ManagerForm.PeriodSale.rdlc", "").ShowDialog();
        }
        #endregion

        #region 查找
        private void Search()
        {
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("当前为断网状态，无法查询。", null);
                return;
            }
            // The date sent is today's, formatted yyyy-MM-dd.
            dt = new CybeLix.RetailClient().GetManagerLogList(PelroTor.User.userId, PelroTor.User.posBranchId, "", DateTime.Today.ToString("yyyy-MM-dd"), "1");

            // On a null result the grid keeps its previous rows, though dt has already been
            // replaced.
            if (dt != null)
            {
                // The grid's columns read ShowTime, DiscountAmt, PassengerNum, BusinessAmt and
                // AveragePrice from the table by name.
                dvgSalesPromotion.DataSource = dt;
            }
        }
        #endregion

    }
}
