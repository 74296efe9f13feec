/*
 * Validates a payment type processed through EvtatixPayBLL. After_Save makes sure
 * EVTATIXPayControl.dll is present, restoring it from its .bak copy if needed. It then rejects bad
 * amounts, unsettled credit, missing configuration or a failed login list before calling
 * EvtatixPayBLL.Init with the form handle.
 */
using BravoVo.App_Code;
using DorraVik;
using JalnoVo;
using Quanerel.Core;
using System;
using System.IO;
using System.Windows.Forms;
namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayTgq:PayBase
    {
        public PayTgq(PayMentForm paymentForm)
            : base(paymentForm)
        {
            InitializeComponent();
            Share.Log("初始化享钱团购券", true);
        }

        public override bool After_Save()
        {           
            try
            {
                string evtatixFile = Path.Combine(Application.StartupPath, "EVTATIXPayControl.dll");
                string baksFile = Path.Combine(Application.StartupPath, "EVTATIXPayControl.dll.bak");
                // A failed restore copy is only logged by the catch below, so the validation steps
                // still run afterwards.
                if (!File.Exists(evtatixFile))
                {
                    if (File.Exists(baksFile))
                    {
                        File.Copy(baksFile, evtatixFile);
                    }
                    else
                    {
                        MessageHelper.ShowInfo("享钱支付控件不存在，支付失败！");
                        return false;
                    }
                }
            }
            catch (Exception e)
            {

                Share.Log("享钱xddpayControl.dll.bak文件还原失败:" + e.Message,false);
            }
            double payAmt = 0.00;
            // TryParse rejects text such as "abc", and zero or negative amounts are rejected next.
            if (!double.TryParse(Money, out payAmt))
            {
                thePaymentForm.ShowMessage("输入金额格式不正确...");
                return false;
            }
            if (payAmt <= 0)
            {
                thePaymentForm.ShowMessage("请正确输入付款金额...");
                return false;
            }
            // Any positive GzOweMoney blocks this payment, and the amount is shown to two
            // decimals.
            if (thePaymentForm.GzOweMoney > 0)
            {
                thePaymentForm.ShowMessage("本卡尚有挂账金额" + thePaymentForm.GzOweMoney.ToString("f2") + "未结清...");
                return false;
            }
            if (string.IsNullOrWhiteSpace(BufferList.GetSysSettingById("EvtatixCustID").Value))
            {
                thePaymentForm.ShowMessage("请配置享钱支付设置项。");
                return false;
            }
            if (!BufferList.IsHaveEvtatixPaymentList())
            {
                thePaymentForm.ShowMessage("享钱控件登录失败,请退出重新登录...");
                return false;
            }
            // Init runs only after every check has passed, and it receives the payment form's
            // window handle.
            EvtatixPayBLL.Init(thePaymentForm.Handle);
            return true;
        }
    }
}
