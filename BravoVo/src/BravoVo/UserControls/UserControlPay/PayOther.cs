/*
 * Payment panel for a pay way that takes a card number. Enter refuses a number longer than 20
 * characters and otherwise moves to the amount, which Load empties when lookRealAmount is 1.
 */
using DorraVik;
using BravoVo.MenuSetting;
using System;
using System.Windows.Forms;
using Quanerel.Core;

namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayOther : PayBase
    {
        public PayOther(PayMentForm payMentForm)
            : base(payMentForm)
        {
            InitializeComponent();
        }
        public override string GetCardId()
        {
            return txtNum.Text;
        }
        public override void DefaultFocus()
        {
            txtNum.Focus();
        }
        public override void OnEnterKeyAction()
        {
            // An over-long number keeps the cursor in the number box, while GetCardId still
            // returns the raw text.
            if (txtNum.Text.Length > 20)
            {
                thePaymentForm.ShowMessage("卡号不允许超过20位...");
                return;
            }
            SelectTxt();
        }

        private void PayOther_Load(object sender, EventArgs e)
        {
            if (BravoVo.App_Code.BufferList.ErpSwitchTdo.lookRealAmount != 1) return;
            Money = "";
        }
    }
}
