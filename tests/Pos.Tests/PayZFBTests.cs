using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BravoVo;
using BravoVo.UserControls.UserControlPay;
using JalnoVo;
using Xunit;

namespace Pos.Tests
{
    /// <summary>支付宝 (PayZFB) by payment code: the gateway call runs on a worker, its outcome reaches the panel on the UI thread.</summary>
    [Collection("pos")]
    public class PayZFBTests
    {
        [Fact]
        public void CodePayment_FailedCall_ClearsTheCodeOnTheUiThread()
        {
            SaleScreenTests.OnScreen(page =>
            {
                using (PayMentForm form = new PayMentForm { SaveRetail = new Retail(), FirstPayId = "A" })
                using (PayZFB alipay = new PayZFB(form))
                {
                    form.TheOweAmt = "5.00";
                    alipay.Money = "5.00";
                    // the panel has its window, as on the shown payment form
                    alipay.CreateControl();
                    TextBox code = (TextBox)typeof(PayZFB).GetField("txtNum", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(alipay);
                    code.Text = "281234567890123456";
                    int ui = Thread.CurrentThread.ManagedThreadId, clearedOn = 0;
                    code.TextChanged += (s, e) => clearedOn = Thread.CurrentThread.ManagedThreadId;
                    Assert.True(alipay.After_Save());
                    for (int i = 0; i < 250 && clearedOn == 0; i++) { Application.DoEvents(); Thread.Sleep(20); }
                    Assert.Equal("", code.Text);
                    Assert.Equal(ui, clearedOn);
                }
            });
        }
    }
}
