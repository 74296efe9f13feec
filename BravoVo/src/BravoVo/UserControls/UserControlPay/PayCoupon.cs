/*
 * Pays part of a sale with a coupon whose number is typed into txtNum. Pressing Enter or the add
 * key runs ValidateInfo. ValidateInfo repeats the local checks, asks the coupon service to verify
 * the number against the sale total, sets Money from the reply and then lets the payment form
 * advance. Before_Save runs the local checks again before saving, except for a long scanned code,
 * which goes to posPayEvtatix. Only one coupon line, pay way "KQ", is allowed per payment session,
 * and none on a return.
 */
#region

using System;
using System.Linq;
using BravoVo.App_Code;
using System.Windows.Forms;
using JalnoVo;
using System.Data;
using BravoVo.Common;
using Newtonsoft.Json;
using Quanerel.Core;

#endregion

namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayCoupon : PayBase
    {
        /// <summary>
        /// Holds the same form that is also passed to the base constructor.
        /// </summary>
        public PayMentForm payMentForm;
        public GiftModel gfitModel;
        private string IsShowNo = "0";

        public PayCoupon(PayMentForm payMentForm, string IsShowNo)
            : base(payMentForm)
        {
            InitializeComponent();
            this.payMentForm = payMentForm;
            this.IsShowNo = IsShowNo;
            // With IsShowNo "1" the amount starts at 0.00 and cannot be typed, so only the coupon
            // check can fill it.
            if (IsShowNo == "1")
            {
                Money = "0.00";
                IsMoneyReadOnly = true;
            }
        }

        public override string GetCardId()
        {
            return txtNum.Text;
        }

        public override void DefaultFocus()
        {
            // Focus goes to the coupon number until one is entered, and to the amount after that.
            if (BaseUtil.IsEmpty(txtNum.Text))
            {
                txtNum.Focus();
            }
            else
            {
                SelectTxt();
            }
        }

        public override void Control_Load()
        {
            Money = "0.00";
        }

        public override bool Before_Save()
        {
            if (thePaymentForm.theSellway == eSellway.Return)
            {
                thePaymentForm.ShowMessage("退货时不可使用卡券核销付款方式...");
                return false;
            }
            // An amount of 16 or more characters is taken as a scanned coupon code and goes to
            // posPayEvtatix, skipping the checks below.
            if (BaseUtil.VarToStr(Money).Trim().Length >= 16)//扫码卡券
                return posPayEvtatix();
            if (txtNum.Text.Equals(""))
            {
                thePaymentForm.ShowMessage("请输入卡券号...");
                txtNum.Focus();
                return false;
            }
            // Any existing "KQ" line in the payment list blocks a second coupon.
            if (thePaymentForm.RetailPayList.Where(t => t.PayWay == "KQ").Count() > 0)
            {
                thePaymentForm.ShowMessage("一次只能使用一张卡券，若要更换卡券请关闭付款界面，重新进入...");
                txtNum.Focus();
                return false;
            }
            if (BaseUtil.VarToFloat(Money) <= 0)
            {
                thePaymentForm.ShowMessage("请正确输入付款金额...");
                SelectTxt();
                return false;
            }
            // Amounts are compared as floats, so an owed amount of 30 rejects an entered 30.01.
            if (BaseUtil.VarToFloat(thePaymentForm.TheOweAmt) < BaseUtil.VarToFloat(Money))
            {
                thePaymentForm.ShowMessage("付款金额不能大于未付金额...");
                SelectTxt();
                return false;
            }
            // Unlike the other checks, this one throws ExceptionInfo to the caller instead of
            // showing a message and returning false.
            if (txtNum.Text.Trim().Length > 18)
            {
                throw new ExceptionInfo("卡号不允许超过18位。");
            }

            return true;
        }

        public override void OnEnterKeyAction()
        {
            showLetterBoard();
        }

        public override void KeyAdd()
        {
            showLetterBoard();
        }

        public void showLetterBoard()
        {
            if (ValidateInfo())
            {
                thePaymentForm.OnEnterPayKeyAction();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 is consumed here and never reaches the base key handling.
            if (keyData == Keys.F1)
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void PayGiftCertificate_Load(object sender, EventArgs e)
        {
            if (App_Code.BufferList.ErpSwitchTdo.lookRealAmount == 1)//设置不自动带出未付金额到付款中
            {
                Money = "";
            }
        }

        private bool ValidateInfo()
        {
            try
            {
                if (thePaymentForm.theSellway == eSellway.Return)
                {
                    throw new ExceptionInfo("退货时不可使用卡券核销付款方式...");
                }

                // The number is passed through ReplaceChar and written back into the box before
                // any check reads it.
                txtNum.Text = PosBaseUnit.ReplaceChar(txtNum.Text);
                if (txtNum.Text.Equals(""))
                {
                    throw new ExceptionInfo("请输入卡券号...");
                }

                if (!MenuSetting.MainMenuForm.isInternet)
                {
                    throw new ExceptionInfo("断网状态下，不能使用此支付方式");
                }


                if (thePaymentForm.RetailPayList.Count(t => t.PayWay == "KQ") > 0)
                {
                    throw new ExceptionInfo("一次只能使用一张卡券，若要更换卡券请关闭付款界面，重新进入...");
                }

                if (txtNum.Text.Trim().Length > 18)
                {
                    throw new ExceptionInfo("卡号不允许超过18位。");
                }

                if (MenuSetting.MainMenuForm.isInternet)
                {
                    // The coupon service receives the trimmed number and the sale total, and the
                    // request and the full reply are logged whatever the result.
                    var result = Common.YCCommon.GetCouponCheckInfo(txtNum.Text.Trim(), thePaymentForm.TotalMoney);
                    Share.Log("邮储卡券验证：【券号】" + txtNum.Text + " ,【总金额】" + thePaymentForm.TotalMoney + ""
                        + ", 【接口返回码】" + result.code + ", 【返回信息】" + result.message + ", 【全部返回信息】" + JsonConvert.SerializeObject(result)
                        , true);

                    if (result.code == "0000")
                    {
                        // pay_amt is in hundredths, and Money becomes the total minus it. A total
                        // of 100 and a pay_amt of 8000 give 80 paid, so Money becomes 20.00.
                        string actual_payment = (Convert.ToDouble(result.pay_amt) / 100).ToString();
                        Money = (Convert.ToDouble(thePaymentForm.TotalMoney) - Convert.ToDouble(actual_payment)).ToString("0.00");
                    }
                    else
                    {
                        throw new ExceptionInfo("卡券校验失败：" + result.message);
                    }
                }
                else
                {
                    throw new ExceptionInfo("卡券校验失败：断网状态无法使用卡券核销，请检查网络是否通畅");
                }
            }
            catch (ExceptionInfo ex)
            {
                // Each ExceptionInfo ends as a message, with the number selected for re-entry;
                // exceptions of other types are not caught here.
                thePaymentForm.ShowMessage(ex.Info);
                txtNum.SelectAll();
                txtNum.Focus();
                return false;
            }
            return true;
        }
    }
}
