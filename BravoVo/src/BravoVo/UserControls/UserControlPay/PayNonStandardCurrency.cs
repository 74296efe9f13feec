/*
 * Pays in a foreign currency. On construction the panel fills a currency list from cached exchange
 * rates. Picking a currency sets the payment form's current currency and fills the amount with the
 * owed local amount converted into that currency. Before_Save sends long inputs to posPayEvtatix
 * and otherwise limits change to one maximum denomination. Up and Down keys move through the list
 * while the amount box has focus.
 */
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using System;
using System.Linq;
using System.Windows.Forms;
using Quanerel.Core;

namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayNonStandardCurrency : PayBase
    {
        public PayNonStandardCurrency(PayMentForm payMentForm)
            : base(payMentForm)
        {
            InitializeComponent();
            InitCurrency();
        }

        private void InitCurrency()
        {
            // RMB is the base currency, so it is left out of the foreign currency list.
            var currencys = BufferList.GetCacheExchangeRate().Where(a => a.Id != "RMB").ToList();
            ListCurrency.DataSource = currencys;
        }

        public override void DefaultFocus()
        {
            txtpayAmt.SelectAll();
            txtpayAmt.SetFocus();
        }
        public override bool Before_Save()
        {
            // An amount of 16 or more characters is taken as a scanned payment code and goes to
            // posPayEvtatix, skipping the change check.
            if (BaseUtil.VarToStr(Money).Trim().Length >= 16)
            {
                return posPayEvtatix();
            }
            // leftRMB is the amount still owed in local currency, while Money is in the selected
            // currency, so the check converts Money with the rate.
            double leftRMB = BaseUtil.VarToFloat(thePaymentForm.TheOweAmt);
            double realityReceivedCurrency = BaseUtil.VarToFloat(Money);
            double maxMoney = thePaymentForm.theCurrency.MaxMoney;
            //macExchangeRate不会为0 
            double ExchangeRate = thePaymentForm.theCurrency.ExchangeRate;

            // Change may not exceed one top denomination: refused when paid × rate ≥ maxMoney ×
            // rate + amount owed. Example: rate 7, max 100, owed 50: paying 108 gives 756 ≥ 750,
            // so it is refused.
            if (maxMoney>0 && leftRMB>0)
            {
                if (realityReceivedCurrency * ExchangeRate >= maxMoney * ExchangeRate + leftRMB)
                {
                    thePaymentForm.ShowMessage("找零金额不允许大于最大面额" + maxMoney);
                    SelectTxt();
                    return false;
                }
            }
            return true;
        }
        private void ListCurrency_SelectedIndexChanged(object sender, EventArgs e)
        {
            double foreignAmt = 0;
            var temp = BufferList.GetCachedExchangeRateById(ListCurrency.SelectedValue.ToString());
            //非标币站用金额计算
            thePaymentForm.theCurrency = temp;
            //本币金额
            double lastAmt = BaseUtil.VarToFloat(thePaymentForm.TheOweAmt);
            //计算外币四舍五入金额 
            foreignAmt = System.Math.Round(lastAmt / temp.ExchangeRate, 2);
            //查看原币金额与转换后的本币金额是否一致 判断是否多还了1分钱
            if (lastAmt > System.Math.Round(foreignAmt * (temp.ExchangeRate), 2))
            {
                // Rounding to cents can leave the foreign amount short of the debt, so one cent is
                // added. Example: owed 100 at rate 3 gives 33.33, and 33.33 × 3 = 99.99 < 100, so
                // it becomes 33.34. At rate 7, 14.29 × 7 = 100.03, so nothing is added.
                foreignAmt = foreignAmt + 0.01;
            }
            //账外币金额等于 剩余金额/汇率
            Money = System.Math.Abs(foreignAmt).ToString("f2");
            txtpayAmt.SelectAll();
            txtpayAmt.SetFocus();
        }
        public override void OnEnterKeyAction()
        {
            // Enter only reselects the amount text; it does not submit from this panel.
            SelectTxt();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 256;
            int WM_SYSKEYDOWN = 260;
            // Only key-down messages move the selection, so each press steps the list once.
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    // Up and Down wrap from the first item to the last and back.
                    case Keys.Up:
                        int nowsid = ListCurrency.SelectedIndex - 1;
                        if (nowsid == -1)
                        {
                            nowsid = ListCurrency.Items.Count - 1;
                        }
                        ListCurrency.SelectedIndex = nowsid;
                        return true;
                    case Keys.Down:
                        int nesid = ListCurrency.SelectedIndex + 1;
                        if (nesid >= ListCurrency.Items.Count)
                        {
                            nesid = 0;
                        }
                        ListCurrency.SelectedIndex = nesid;
                        return true;
                }

            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        private void PayNonStandardCurrency_Load(object sender, EventArgs e)
        {
            // When lookRealAmount is 1, the prefilled amount is cleared, so the cashier types the
            // amount received.
            if (BufferList.ErpSwitchTdo.lookRealAmount == 1)
            {
                Money = "";
            }
        }
    }
}
