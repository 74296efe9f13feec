using System.Collections.Generic;
using System.Data.SQLite;
using System.Net;
using System.Text;
using System.Threading;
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
            int port = PosScreens.Tests.HeadOffice.FreePort();
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from SysSetting where Id in ('kmmicro_ip','kmmicro_port','kmmicro_token','kmmicro_custid')");
            ExecuteNonQuery_Base("insert into SysSetting(Id,Name,Value) values('kmmicro_ip','微信服务地址','127.0.0.1'),('kmmicro_port','微信服务端口',@Port),('kmmicro_token','微信令牌','T0KEN'),('kmmicro_custid','微信客户号','C001')",
                new[] { new SQLiteParameter("@Port", port.ToString()) });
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
                WXInterfaceReturnInfo paid = WXPayBLL.MicropayCall("100", "R0101010000001", "W0001", "134567890123456789", "0101");
                Assert.Equal("000", paid.errorCode);
                Assert.Equal("撤销成功", WXPayBLL.Reverse("W0001").Message);
                Assert.Equal(new[] { "/microservices/weixinpay_wx/MicropayCall", "/microservices/weixinpay_wx/Reverse" }, paths);
            }
            finally
            {
                listener.Stop();
                ExecuteNonQuery_Base("delete from SysSetting where Id in ('kmmicro_ip','kmmicro_port','kmmicro_token','kmmicro_custid')");
            }
        }
    }
}
