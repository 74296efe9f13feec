/*
 * Provides a base payment-method panel: a caption label and an amount box that its subclasses
 * extend through virtual hooks the owning payment form calls around saving. The constructor that
 * takes a form stores it, prefills the amount, and wires click, key and text handlers on the
 * amount box. Before_Save checks that the amount is positive, unless the input is 16 or more
 * characters long; then it is treated as a scanned code and handed to posPayEvtatix. The key and
 * text handlers together hold the amount to digits with at most two decimals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using Quanerel.Core;
using VelleVel;

namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayBase : UserControl
    {
        /// <summary>
        /// Leaves thePaymentForm null and attaches no input handlers, so the amount-box behaviour
        /// below is absent on panels built this way.
        /// </summary>
        public PayBase()
        {
            InitializeComponent();
        }
        public PayMentForm thePaymentForm;

        public PayBase(PayMentForm paymentForm)
        {
            InitializeComponent();

            // The form must be stored before Control_Load runs, because Control_Load reads its
            // owed amount.
            thePaymentForm = paymentForm;
            Control_Load();
            // The first click selects the whole amount so typing replaces it; setting Tag to true
            // keeps later clicks from selecting again.
            txtpayAmt.UClick += (sender, e) =>
            {
                if (!txtpayAmt.Tag.VarToBool())
                {
                    txtpayAmt.SelectAll(); txtpayAmt.Tag = true;
                }
            };
            txtpayAmt.UKeyPress += txtpayAmt_KeyPress;
            txtpayAmt.UTextBoxChanged += txtpayAmt_TextChanged;

            if (paymentForm != null)
            {
                paymentForm.SetVipPay(false, 0);
            }
        }

        [Category("自定义"), Description("付款名称")]
        public string PayName
        {
            get { return txtPayMent.Text; }
            set { txtPayMent.Text = value; }
        }
        [Category("自定义"), Description("金额")]
        public string Money
        {
            get { return txtpayAmt.GetText(); }
            set { txtpayAmt.SetText(value); }
        }

        public double PayPresentAmt { get; set; }


        [Category("自定义"), Description("付款Id")]
        public string PayId { get; set; }

        [Category("自定义"), Description("有数会员付款结果")]
        public YsVipPayResult YsPayCardResult { get; set; }

        [Category("自定义"), Description("有数会员退款结果")]
        public YsVipReturnResult YsReturnCardResult { get; set; }

        [Category("自定义"), Description("有数会员退积分")]
        public YsVipReturnResult YsReturnIntegral { get; set; }

        /// <summary>
        /// 选中输入框
        /// </summary>
        public void SelectTxt()
        {
            txtpayAmt.SelectAll();
            txtpayAmt.SetFocus();
        }

        public void SetPayAmtTxt(string amt)
        {
        }

        /// <summary>
        /// 设置激活窗口后的默认焦点
        /// </summary>
        public virtual void DefaultFocus()
        {
            SelectTxt();
        }
        public bool IsMoneyReadOnly
        {
            get { return txtpayAmt.ReadOnly ; }
            set { txtpayAmt.ReadOnly = value; }
        }

        public virtual string GetCardId()
        {
            return "";
        }
        /// <summary>
        /// 控件加载时用  在付款控件界面加载时执行
        /// </summary>
        public virtual void Control_Load()
        {
            // Unless lookRealAmount is 1, the amount starts as the owed amount without its minus
            // sign, so an owed "-25.50" shows as "25.50".
            if (BufferList.ErpSwitchTdo.lookRealAmount != 1)
            {
                this.Money = thePaymentForm.TheOweAmt.Replace("-", "");
            }
        }

        /// <summary>
        /// 确认保存前用
        /// </summary>
        /// <returns></returns>
        public virtual bool Before_Save()
        {
            //享钱扫码支付---start
            if (BaseUtil.VarToStr(this.Money).Trim().Length >= 16)
            {
                // posPayEvtatix returns false on every path, so a code-length entry never passes
                // this check; a recognised code is paid through UpdateRealPay instead.
                return posPayEvtatix();
            }
            //享钱扫码支付---end
            if (BaseUtil.VarToFloat(this.Money) <= 0)
            {
                thePaymentForm.ShowMessage("请正确输入付款金额...");
                return false;
            }
            return true;
        }
        public virtual bool posPayEvtatix()
        {
            string BarCode = BaseUtil.VarToStr(this.Money).Trim();
            // Quick pay runs only when the PosEvtatixFastPay setting is "1" (missing value counts as
            // "0") and the code is recognised as this payment type.
            if (BaseUtil.VarToStr(BufferList.GetSysSettingById("PosEvtatixFastPay").Value,"0").Equals("1") && PaymentCodeTool.IsEvtatixPay(BarCode))
            {
                // Quick pay also requires sale mode and exactly one local payment named "享钱支付";
                // zero or several matches are refused with a message.
                if (!"销售".Equals(TempRetail.Sellwaystr))
                {
                    MessageHelper.ShowInfo("销售模式下才能使用享钱快捷支付");
                    return false;
                }


                List<Payment> paymentList = BufferList.GetPaymentByList();
                if (paymentList == null || paymentList.Count < 1)
                {
                    MessageHelper.ShowInfo("支付方式：享钱支付未开启，不允许使用扫码支付！");
                    return false;
                }
                List<Payment> xdPaymentList = paymentList.Where(x => "享钱支付".Equals(x.Name)).ToList();
                if (paymentList == null || xdPaymentList.Count() < 1)
                {
                    MessageHelper.ShowInfo("支付方式：享钱支付未开启，不允许使用扫码支付！");
                    return false;
                }
                else if (xdPaymentList.Count() > 1)
                {
                    MessageHelper.ShowInfo("本地存在多条享钱支付的付款方式，不允许使用扫码支付！");
                    return false;
                }
                BaseUtil.VarToStr(xdPaymentList[0].Id).Trim();
                // The scanned code and flag go into shared BufferList state before UpdateRealPay
                // is called.
                BufferList.PayEvtatixBarcode = BarCode;
                BufferList.IsPayEvtatixBarcode = true;
                thePaymentForm.UpdateRealPay("1", true);

                return false;
            }
            return false;
            
        }
        /// <summary>
        /// 输入框回车时触发的事件
        /// </summary>
        public virtual void OnEnterKeyAction()
        {
            // Leaves Enter handling to the owning form; subclasses may override it.
            thePaymentForm.OnEnterPayKeyAction();
        }

        /// <summary>
        /// 保存付款方式明细后用
        /// </summary>
        public virtual void After_InsertPayWay()
        {
        }

        /// <summary>
        /// 保存整个小票后用
        /// </summary>
        /// <returns></returns>
        public virtual bool After_Save()
        {
            // The default allows the save to complete.
            return true;
        }


        #region  数字键盘事件

        //集成时处理的数字键盘事件
        public virtual void KeyAdd()
        {
        }
        #endregion
        private void txtpayAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            string txt = txtpayAmt.GetText();

            //键入的值为两位小数，如果小数点后面有两位以上的数字，无效键入
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                // Other than digits, only backspace (8) and '.' are let through.
                if (e.KeyChar != 8 && e.KeyChar != '.')
                {
                    e.Handled = true;
                    return;
                }
            }
            if (e.KeyChar == '.')
            {
                // A point cannot be the first character.
                if (txt.Length <= 0)
                {
                    e.Handled = true;
                    return;
                }

                float value, oldvalue;
                bool IsValueSus = false;
                IsValueSus = float.TryParse(txt, out oldvalue);
                // A point is refused when the current text parses but text plus point does not;
                // for example "1.5" becomes "1.5.", which fails, so the key is dropped. If the
                // current text does not parse either, the key is allowed.
                if (!float.TryParse(txt + e.KeyChar, out value))
                {
                    if (IsValueSus)
                    {
                        e.Handled = true;
                        return;
                    }
                    e.Handled = false;
                    return;
                }
            }
        }

        private void txtpayAmt_TextChanged(object sender, EventArgs e)
        {
            var Values = txtpayAmt.GetText().Split('.');

            // Cuts the text after the second decimal digit and drops any further point-separated
            // parts, so "3.14159" becomes "3.14" and "1.234.5" becomes "1.23". After the rewrite,
            // the text already meets this limit.
            if (Values.Length > 1 && Values[1].Length > 2)
            {
                Values[1] = Values[1].Substring(0, 2);
                txtpayAmt.SetText(Values[0] + "." + Values[1]);
            }
        }

    }
}
