using System.Collections.Generic;
using System.Data.SQLite;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BravoVo.UserControls.UserControlPay;
using DorraVik;
using JalnoVo;
using MiraRen;
using Xunit;

namespace Pos.Tests
{
    /// <summary>微信支付 (PayWX): WXPayBLL sends the pay and the reversal to the micro-service at kmmicro_ip:kmmicro_port and reads its XML answer.</summary>
    [Collection("pos")]
    public class WeChatPayTests : SQLiteHelper
    {
        [Fact]
        public void PayAndReverse_ReachTheMicroServiceAndReadItsChunkedAnswer()
        {
            List<string> paths = OnMicroService(() =>
            {
                WXInterfaceReturnInfo paid = WXPayBLL.MicropayCall("100", "R0101010000001", "W0001", "134567890123456789", "0101");
                Assert.Equal("000", paid.errorCode);
                Assert.Equal("撤销成功", WXPayBLL.Reverse("W0001").Message);
            });
            Assert.Equal(new[] { "/microservices/weixinpay_wx/MicropayCall", "/microservices/weixinpay_wx/Reverse" }, paths);
        }

        /// <summary>PayWX by payment code: the service takes the charge, but the bare payment form (no tender shown) throws when the panel books it: the charge is reversed.</summary>
        [Fact]
        public void CodePayment_ChargedButNotBooked_IsReversed()
        {
            List<string> paths = OnMicroService(() => SaleScreenTests.OnScreen(page =>
            {
                using (BravoVo.PayMentForm form = new BravoVo.PayMentForm { SaveRetail = new Retail(), FirstPayId = "A" })
                using (PayWX wechat = new PayWX(form))
                {
                    form.TheOweAmt = "5.00";
                    wechat.Money = "5.00";
                    TextBox code = (TextBox)typeof(PayWX).GetField("txtNum", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wechat);
                    code.Text = "134567890123456789";
                    Assert.True(wechat.After_Save());
                    for (int i = 0; i < 250 && code.Text != ""; i++) { Application.DoEvents(); Thread.Sleep(20); }
                    Assert.Equal("", code.Text);
                }
            }));
            Assert.Equal(new[] { "/microservices/weixinpay_wx/MicropayCall", "/microservices/weixinpay_wx/Reverse" }, paths);
        }

        /// <summary>Runs the steps with the micro-service standing in on a free port; returns the paths asked.</summary>
        private List<string> OnMicroService(System.Action steps)
        {
            int port = PosScreens.Tests.HeadOffice.FreePort();
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from SysSetting where Id in ('kmmicro_ip','kmmicro_port','kmmicro_token','kmmicro_custid')");
            ExecuteNonQuery_Base("insert into SysSetting(Id,Name,Value) values('kmmicro_ip','微信服务地址','127.0.0.1'),('kmmicro_port','微信服务端口',@Port),('kmmicro_token','微信令牌','T0KEN'),('kmmicro_custid','微信客户号','C001')",
                new[] { new SQLiteParameter("@Port", port.ToString()) });
            // the service address is read once a process
            typeof(WXPayBLL).GetField("wxServiceUrl", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var paths = new List<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    lock (paths) paths.Add(ctx.Request.Url.AbsolutePath);
                    // No Content-Length: the answer goes out chunked, as the service may send it.
                    byte[] reply = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><ResultEntity><resultBool>true</resultBool><errorCode>000</errorCode><Message>1</Message></ResultEntity>");
                    ctx.Response.SendChunked = true;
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
                ExecuteNonQuery_Base("delete from SysSetting where Id in ('kmmicro_ip','kmmicro_port','kmmicro_token','kmmicro_custid')");
            }
            return paths;
        }
    }
}
