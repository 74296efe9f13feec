/*
 * Handles a cash-style payment entry: Control_Load picks the starting amount, the preset amount
 * buttons overwrite Money through AddNum, and Before_Save checks that amount against what is still
 * owed before accepting it.
 */
using BravoVo.App_Code;
using Quanerel.Core;
using System;
using System.Windows.Forms;
namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayRmb : PayBase
    {
        public PayRmb(PayMentForm payMentForm)
            : base(payMentForm)
        {
            InitializeComponent();
            // All four preset buttons share one handler, so each click replaces the current amount
            // rather than adding to it.
            baseNum1.KeyClickOne += AddNum;
            baseNum2.KeyClickOne += AddNum;
            baseNum3.KeyClickOne += AddNum;
            baseNum4.KeyClickOne += AddNum;
        }
        public override void Control_Load()
        {
            // When lookRealAmount is 1 the box starts blank; otherwise a
            // Retail_PayAmt_DefaultValue setting of "1" forces "0.00", and any other value keeps
            // the base default.
            if (BufferList.ErpSwitchTdo.lookRealAmount != 1)
            {
                if (BufferList.GetSysSettingById("Retail_PayAmt_DefaultValue").Value == "1")
                {
                    Money = "0.00";
                }
                else
                {
                    base.Control_Load();
                }
            }
            else
            {
                Money = "";
            }
            DefaultFocus();
        }

        private void AddNum(Object sender)
        {
            Label btn = (Label)sender;
            Money = btn.ImageKey;
            SelectTxt();
        }
        public override bool Before_Save()
        {
            double totalMoney = BaseUtil.VarToFloat(thePaymentForm.TheOweAmt);
            double value = BaseUtil.VarToFloat(Money);
            // Input of 16 or more characters is treated as a scanned payment code, not an amount,
            // and is handed to posPayEvtatix.
            if (BaseUtil.VarToStr(Money).Trim().Length >= 16)
            {
                return posPayEvtatix();
            }
            if (value <= 0)
            {
                thePaymentForm.ShowMessage("请正确输入付款金额...");
                return false;
            }
            int maxMoney = thePaymentForm.theCurrency.MaxMoney;
            // The check runs only when both maxMoney and the owed amount are positive; with
            // maxMoney 100 and 35 owed, 134.99 passes but 135 is rejected.
            if (maxMoney > 0 && totalMoney > 0 && value >= (maxMoney + totalMoney))
            {
                thePaymentForm.ShowMessage("找零金额不允许大于最大面额" + maxMoney);
                SelectTxt();
                return false;
            }
            return true;
        }
    }
}
