/*
 * Records one non-business income or expense entry from a POS dialog. On load the item list is
 * filled from NonBusinessBLL and the on-screen keypad's clear, close and enter keys are wired to
 * local handlers. Confirm (button or Enter) runs Validation, builds a NonBusinessFlow from the
 * form, the logged-in user and the duty time, and saves it. A successful save then prints receipts
 * and, when online, starts a sync. F1 and F2 switch between expense and income, and Esc closes the
 * dialog with Cancel.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DorraVik;
using PelroTor;

namespace BravoVo.NonBusiness
{
    public partial class FrmNonBusiness : FuctionForm.Pageborder
    {
        public FrmNonBusiness()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 绑定下拉列表
        /// </summary>
        private void BindDrownList()
        {
            // ValueMember and DisplayMember are set before DataSource so the binding picks up the
            // OptionId and OptionName columns.
            DataTable dt = new NonBusinessBLL().GetListByType("NonBusinessItem");
            cbxBusinessItem.ValueMember = "OptionId";
            cbxBusinessItem.DisplayMember = "OptionName";
            cbxBusinessItem.DataSource = dt;
            // A value that matches no OptionId leaves nothing selected, so SelectedValue stays
            // null and Validation makes the user pick an item.
            cbxBusinessItem.SelectedValue = "";
        }

        #region 事件
        private void FrmNonBusiness_Load(object sender, EventArgs e)
        {
            // The designer keeps the combo hidden, so it is shown only once the form loads and
            // gets its data.
            cbxBusinessItem.Visible = true;
            BindDrownList();

            // The keypad calls these handlers; they act on whichever text box has focus.
            keyBoard1.setClearAction(labClear);
            keyBoard1.setCloseAction(labClose);
            keyBoard1.setEnterAction(labEnd);
        }

        private void btn_Confirm_Click(object sender, EventArgs e)
        {
            #region 非空验证
            // Validation returns the first failure message, or an empty string when every check
            // passes.
            string valiResult = Validation();
            if (!string.IsNullOrEmpty(valiResult))
            {
                MessageHelper.ShowInfo(valiResult);
                return;
            }
            #endregion

            #region 插入非营业收支流水表
            JalnoVo.NonBusinessFlow model = new JalnoVo.NonBusinessFlow();
            model.BusinessItemId = cbxBusinessItem.SelectedValue.ToString();
            model.BusinessItemName = cbxBusinessItem.Text.Trim();
            model.Amount = Quanerel.Core.BaseUtil.VarToFloat(txtAmount.Text.Trim());
            // Rad_out is checked by default, so an entry counts as an expense unless income was
            // chosen.
            model.IOFlag = Rad_In.Checked ? 1 : -1; //1：收入   -1：支出
            model.Memo = txtMemo.Text.Trim();
            model.BranchId = User.posBranchId;
            model.OperId = User.userId;
            // Four-digit year and a 24-hour clock.
            model.OperDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            model.DutyTime = BravoVo.App_Code._SysSetting.DutyTime;

            if (new NonBusinessBLL().InsertNonBusiness(model))
            {
                // Only the amount is cleared after a save, so the item and memo carry over to the
                // next entry.
                txtAmount.Text = "";
                MessageHelper.ShowInfo("保存成功");

                // 打印
                new VELTELIX.print.PosPrint().WriteNonBusinessPrint(model);
                // The number of copies comes from the Pos_VipPrintPageNum setting and is raised to
                // at least one, so 0 prints 1 copy and 3 prints 3.
                int count = Quanerel.Core.BaseUtil.VarToInt(BravoVo.App_Code.BufferList.GetSysSettingById("Pos_VipPrintPageNum").Value);
                if (count < 1) { count = 1; }
                for (int i = 0; i < count; i++)
                {
                    VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                }
                // Syncing to the server is started only when the main menu reports an internet
                // connection.
                if (MenuSetting.MainMenuForm.isInternet)
                {
                    PriroVex.Service.SyncEngine syncE = new PriroVex.Service.SyncEngine(null, false, false, 4, "InsertNonBusinessFlowEntity");
                    syncE.StartSync();
                }
            }
            else
            {
                MessageHelper.ShowInfo("保存失败");
            }
            // The log line is written after both a successful and a failed save.
            Share.Log("非营业收支：" + model.BusinessItemName + ":" + model.Amount.ToString() + " (Confirm)", true);
            #endregion
        }

        private void bt_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion

        #region 方法
        /// <summary>
        /// 非空验证
        /// </summary>
        /// <returns></returns>
        public string Validation()
        {
            string valiResult = string.Empty;

            #region 非空验证
            // The checks run in order and return on the first failure: item, then an empty amount,
            // then the range, then memo length.
            if (cbxBusinessItem.SelectedValue == null)
            {
                valiResult = "项目名称不能为空";
                return valiResult;
            }
            if (string.IsNullOrEmpty(txtAmount.Text.Trim()))
            {
                valiResult = "金额不能为空";
                return valiResult;
            }

            double amount = Quanerel.Core.BaseUtil.VarToFloat(txtAmount.Text.Trim());
            // Zero or less and anything above 99999 are rejected, so "0" and "100000" fail and
            // "99999" passes.
            if (amount <= 0 || amount > 99999)
            {
                valiResult = "金额只能输入范围在0-99999之间的数字。";
                return valiResult;
            }

            // The untrimmed memo is measured, while the saved memo is trimmed.
            if (txtMemo.Text.Length > 200)
            {
                valiResult = "备注不能超过200个字。";
                return valiResult;
            }
            #endregion

            return valiResult;
        }
        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            // WM_KEYDOWN and WM_SYSKEYDOWN are the Windows key-press messages, so the shortcuts
            // fire once per press and not again on key release.
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.F1:
                        Rad_out.Checked = true;
                        break;
                    case Keys.F2://快捷键
                        Rad_In.Checked = true;
                        break;
                    case Keys.Escape:
                        bt_Cancel_Click(null, null);
                        break;
                    case Keys.Enter:
                        // Enter saves no matter which control has focus.
                        btn_Confirm_Click(null, null);//回车默认执行确定
                        break;
                }
            }

            // The base is still called after a shortcut runs, so the key is not swallowed here.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 鍵盤彈出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAmount_Enter(object sender, EventArgs e)
        {

           keyBoard1.Visible = true;
        }

        private void txtMemo_Enter(object sender, EventArgs e)
        {
            keyBoard1.Visible = true;
        }

        private void labClose()
        {
            // Closing the keypad sends focus to Confirm, so the next Enter saves.
            keyBoard1.Visible = false;
            btn_Confirm.Focus();
        }
        private void labClear()
        {
            // Only the box that has focus is cleared, and nothing happens if neither does.
            if (txtAmount.Focused)
            {
                txtAmount.Text = "";
            }
            if (txtMemo.Focused)
            {
                txtMemo.Text = "";
            }
        }

        private void labEnd()
        {
            if (txtAmount.Focused)
            {
                // If the amount box has focus and is empty, focus stays there so the amount can be
                // typed before moving on.
                if (txtAmount.Text.Trim() == "") return;
            }
            btn_Confirm.Focus();
        }
    }
}
