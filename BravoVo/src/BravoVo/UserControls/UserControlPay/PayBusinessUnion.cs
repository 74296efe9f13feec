/*
 * Takes a card payment by starting the external program kmunionpay.exe and reading the result file
 * it leaves behind. After_Save gathers the owed and entered amounts, a transaction code and the
 * sale and voucher numbers from the payment form. It refuses overpayment on a sale and passes
 * everything to RunUnionPay. RunUnionPay packs the values into one fixed-width argument string,
 * waits for the program to exit, parses the first line of kmoutput.txt and writes the paid amount
 * back into Money. The payment form advances only when that whole chain succeeds.
 */
#region

using BravoVo.App_Code;
using System;
using System.Windows.Forms;
using Quanerel.Core;
using PelroTor;

// ReSharper disable LocalizableElement

#endregion

namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayBusinessUnion : PayBase
    {
        public PayBusinessUnion(PayMentForm payMentForm)
            : base(payMentForm)
        {
            InitializeComponent();
        }

        public override bool After_Save()
        {
            string result = "";
            double owentemp = 0;
            // Both amounts fall back to 0 when the text does not parse. An entered amount of 0 is
            // then rejected by RunUnionPay.
            double.TryParse(thePaymentForm.TheOweAmt, out owentemp);
            double salemonery = 0;
            double.TryParse(Money, out salemonery);
            // A sale sends code "08" with way "A", and a return switches to "03" and "B". Both
            // codes go straight into the argument string.
            string transType = "08";
            string sellWay = "A";
            if (thePaymentForm.theSellway == JalnoVo.eSellway.Return)
            {
                transType = "03"; 
                sellWay = "B";
            }
            string flowNo = "";
            string oldFlowNo = "";
            if (thePaymentForm != null)
            {
                // Overpayment is refused only on a sale; on a return the entered amount may exceed
                // the owed amount.
                if (thePaymentForm.theSellway != JalnoVo.eSellway.Return && owentemp < salemonery)
                {
                    string sl = thePaymentForm.GetSellWayName();
                    if (!string.IsNullOrEmpty(sl))
                    {
                        sl += "中,";
                    }

                    sl = sl + this.PayName + "不允许多付款...";
                    thePaymentForm.ShowMessage(sl);
                    SelectTxt();
                    return false;
                }

                // A saved retail record supplies both the sale number and the earlier voucher
                // number. Without one, only the main id is sent and the old number stays empty.
                if (thePaymentForm.SaveRetail != null)
                {
                    flowNo = BaseUtil.VarToStr(thePaymentForm.SaveRetail.Id);
                    oldFlowNo = BaseUtil.VarToStr(thePaymentForm.SaveRetail.VoucherId);

                }
                else
                {
                    flowNo = BaseUtil.VarToStr(thePaymentForm.theMainId);
                }
            }

            if (
                !RunUnionPay(out result, salemonery,
                    owentemp, transType, User.posBranchId, User.posId, User.oper.Id, flowNo, oldFlowNo, sellWay))
            {
                thePaymentForm.ShowMessage(result);
                return false;
            }
            else
            {
                thePaymentForm.OnEnterPayKeyAction();
                return true;
            }
        }

        private bool RunUnionPay(out string message, double saleMoney, double totalMoney, string transType, string branchId, string posId, string operId, string flowNo, string oldFlowNo, string sellWay)
        {
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                message = "断网状态下，不能使用此支付方式";
                return false;
            }
            if (saleMoney <= 0)
            {
                message = "请正确输入付款金额...";
                return false;
            }
            //调用商联通（交易类型，门店编号，操作员，操作行，金额）
            var kmApi = new CybeLix.SysClient();
            string custId = BaseUtil.VarToStr(kmApi.GetCustId());
            // Keeps the customer id within the 30-character slot it fills in the argument string.
            if (custId.Length > 30)
            {
                custId = custId.Substring(0, 30);
            }
            // Field widths are 6, 4, 4, 2, 12, 20, 20, 1, 30, 1 and 12 characters. The sale amount
            // goes as rounded decimal text padded with zeros, so 12.5 becomes "00000000012.5". The
            // total goes in hundredths, so 12.5 becomes "000000001250". Math.Abs makes return
            // amounts positive, and longer values are not cut, so they shift the later fields.
            string parm = branchId.PadRight(6, ' ') + posId.PadRight(4, ' ') + operId.PadRight(4, ' ')
                + transType.PadRight(2, ' ') + Math.Abs(Math.Round(saleMoney, 2)).ToString().PadLeft(12, '0') + flowNo.PadRight(20, ' ') + oldFlowNo.PadRight(20, ' ') + sellWay.PadRight(1, ' ')
                + custId.PadRight(30, ' ') + "".PadRight(1, ' ') + Math.Abs(Math.Round(totalMoney * 100, 0)).ToString().PadLeft(12, '0');

            var moduleName = "kmunionpay.exe";

            var myProcess = new System.Diagnostics.Process() { StartInfo = { FileName = moduleName, Arguments = parm, CreateNoWindow = true, UseShellExecute = false } };

            System.Diagnostics.Process[] p = System.Diagnostics.Process.GetProcessesByName(moduleName);
            if (p.Length > 0)
            {
                p[0].Close();
            }

            myProcess.Start();
            // Blocks the calling thread until the external program ends, so the screen does not
            // respond during the card transaction.
            myProcess.WaitForExit();

            var result = "kmoutput.txt";
            // The result file is looked up by a relative path in the current working directory,
            // and its absence is reported as a cancelled payment.
            if (!System.IO.File.Exists(result))
            {
                message = "支付取消";
                return false;
            }


            var lines = System.IO.File.ReadAllLines(result);
            if (lines.Length < 1)
            {
                message = "支付失败";
                return false;
            }

            try
            {
                // Fields are comma-separated: index 1 is the card number, index 2 the amount paid
                // and index 6 the serial number stored in UnionMemo.
                string[] texts = lines[0].Split(',');
                // A first line with fewer than seven fields is treated as a failed payment.
                if (texts.Length > 6)
                {
                    string cardId = BaseUtil.VarToStr(texts[1]);
                    decimal money = BaseUtil.VarToDecimal(texts[2]);
                    BaseUtil.VarToDecimal(texts[3]);
                    string streamId = BaseUtil.VarToStr(texts[6]);

                    thePaymentForm.UnionMemo = string.Format("商联通卡号:{0},流水号:{1}", cardId, streamId);

                    // The amount the card actually paid replaces the entered amount, so a partial
                    // payment is recorded at its real value.
                    Money = money.ToString("f2");

                    if (money > 0)
                    {
                        thePaymentForm.IsCanExit = false;
                    }
                    else
                    {
                        message = "商联通卡余额不足。";
                        return false;
                    }

                }
                else
                {
                    message = "支付失败";
                    return false;
                }
            }
            catch (Exception)
            {
                message = "文件删除失败。";
                return false;
            }
            finally
            {
                // Runs on every path through the try block, so the next payment cannot pick up
                // this result file.
                System.IO.File.Delete(result);
            }
            message = "";
            return true;
        }

        private void PayBusinessUnion_Load(object sender, EventArgs e)
        {
            if (App_Code.BufferList.ErpSwitchTdo.lookRealAmount == 1)//设置不自动带出未付金额到付款中
            {
                Money = "";
            }
        }
    }
}
