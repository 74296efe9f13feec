using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BravoVo;
using BravoVo.App_Code;
using BravoVo.UserControls.UserControlPay;
using DorraVik;
using JalnoVo;
using Xunit;

namespace Pos.Tests
{
    /// <summary>支付宝 (PayZFB) by payment code: the gateway call runs on a worker, its outcome reaches the panel on the UI thread.</summary>
    [Collection("pos")]
    public class PayZFBTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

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

        /// <summary>The gateway takes the charge, but the bare payment form (no tender shown) throws when the panel books it: the charge is cancelled.</summary>
        [Fact]
        public void CodePayment_ChargedButNotBooked_IsCancelled()
        {
            List<string> asked = OnGateway(new Dictionary<string, string> { ["Pay"] = Result("0000", "2024050100001"), ["Cancel"] = Result("0000", "") }, () =>
                SaleScreenTests.OnScreen(page =>
                {
                    using (PayMentForm form = new PayMentForm { SaveRetail = new Retail(), FirstPayId = "A" })
                    using (PayZFB alipay = new PayZFB(form))
                    {
                        form.TheOweAmt = "5.00";
                        alipay.Money = "5.00";
                        alipay.CreateControl();
                        TextBox code = (TextBox)typeof(PayZFB).GetField("txtNum", Any).GetValue(alipay);
                        code.Text = "281234567890123456";
                        Assert.True(alipay.After_Save());
                        for (int i = 0; i < 250 && code.Text != ""; i++) { Application.DoEvents(); Thread.Sleep(20); }
                        Assert.Equal("", code.Text);
                    }
                }));
            Assert.Equal(new[] { "Pay", "Cancel" }, asked);
        }

        /// <summary>The buyer confirms with a password and the status query answers "trade finished" (0003): the payment is booked on the sale, not cancelled.</summary>
        [Fact]
        public void CodePayment_ConfirmedAsFinishedByTheQuery_IsBooked()
        {
            List<string> asked = OnGateway(new Dictionary<string, string> { ["Pay"] = Result("0001", "2024050100002"), ["Query"] = Result("0003", "2024050100002"), ["Cancel"] = Result("0000", "") }, () =>
                SaleScreenTests.OnScreen(page =>
                {
                    try
                    {
                        using (PayMentForm form = new PayMentForm { SaveRetail = new Retail { Amount = 5, RetailEntryList = new List<RetailEntry>() }, FirstPayId = "A" })
                        using (PayZFB alipay = new PayZFB(form) { PayId = "P", PayName = "支付宝" })
                        {
                            form.TotalMoney = "5.00";
                            typeof(PayMentForm).GetMethod("InitPayMent", Any).Invoke(form, null);
                            form.UpdateRealPay("A");
                            // the Alipay tender as UpdateRealPay("P") sets it: the local tender list leaves P out
                            ((List<Payment>)typeof(BufferList).GetField("PaymentList", Any).GetValue(null)).Add(new Payment { Id = "P", Name = "支付宝", PosFlag = "1" });
                            typeof(PayMentForm).GetField("theRealPayControl", Any).SetValue(form, alipay);
                            alipay.Money = "5.00";
                            alipay.CreateControl();
                            TextBox code = (TextBox)typeof(PayZFB).GetField("txtNum", Any).GetValue(alipay);
                            code.Text = "281234567890123456";
                            Assert.True(alipay.After_Save());
                            for (int i = 0; i < 250 && code.Text != "" && form.DialogResult != DialogResult.OK; i++) { Application.DoEvents(); Thread.Sleep(20); }
                            Assert.Contains(form.RetailPayList, p => p.PayWay == "P" && p.PayAmt == 5);
                            Assert.Equal(DialogResult.OK, form.DialogResult);
                        }
                    }
                    finally
                    {
                        BufferList.clearPaymentList();
                        TempRetail.DeleteAllRetailPay();
                    }
                }));
            Assert.Equal(new[] { "Pay", "Query" }, asked);
        }

        private static string Result(string resultCode, string onlineTradeNo)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><Result><Code>0000</Code><ResultCode>" + resultCode + "</ResultCode><Message>M</Message><OnlineTradeNo>" + onlineTradeNo + "</OnlineTradeNo></Result>";
        }

        /// <summary>Runs the steps with the gateway service (V2) standing in at the tests' config address: each operation (SOAPAction's last part) gets its Result; returns the operations asked.</summary>
        private static List<string> OnGateway(Dictionary<string, string> results, System.Action steps)
        {
            List<string> asked = new List<string>();
            FieldInfo version = typeof(ZFBPayBLL).GetField("isVersion", Any);
            object was = version.GetValue(null);
            version.SetValue(null, "V2");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:18391/PayService/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    string op = ctx.Request.Headers["SOAPAction"].Trim('"').Split('/').Last();
                    lock (asked) asked.Add(op);
                    byte[] reply = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + op + "Response xmlns=\"http://tempuri.org/\"><" + op + "Result>"
                        + SecurityElement.Escape(results[op]) + "</" + op + "Result></" + op + "Response></s:Body></s:Envelope>");
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                    ctx.Response.OutputStream.Close();
                }
            }) { IsBackground = true }.Start();
            try
            {
                steps();
            }
            finally
            {
                listener.Stop();
                version.SetValue(null, was);
            }
            return asked;
        }
    }
}
