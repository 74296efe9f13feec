using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BravoVo.OnlineOrder;
using CybeLix;
using PelroTor;
using PosApi;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>订单管理 → 预订单 (RetailIndentOrder) over the /posapi stand-in's example seed: its search.</summary>
    [Collection("pos")]
    public class PreOrderSearchTests
    {
        [Fact]
        public void ExamplePreOrder_IsFoundByItsNumberAndItsPhone()
        {
            string dir = Path.GetDirectoryName(typeof(PosApiServer).Assembly.Location);
            var server = new PosApiServer(new Seed(Path.Combine(dir, "seed.example.json")), new Store(null), "", "");
            int port = HeadOffice.FreePort();
            server.Start("http://127.0.0.1:" + port + "/");
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            User.posBranchId = User.posStorageId = "0101";
            try
            {
                using (var screen = new RetailIndentOrder())
                {
                    Invoke(screen, "RetailIndentOrder_Load");
                    foreach (string key in new[] { "WX2612130003", "13800000003" })
                    {
                        Field<Control>(screen, "txtFilter").Text = key;
                        Invoke(screen, "btn_search_Click");
                        Assert.Equal(1, Field<ListBox>(screen, "OrderListBox").Items.Count);
                    }
                }
            }
            finally
            {
                server.Stop();
            }
        }

        private static void Invoke(RetailIndentOrder screen, string method)
        {
            typeof(RetailIndentOrder).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { null, EventArgs.Empty });
        }

        private static T Field<T>(RetailIndentOrder screen, string name)
        {
            return (T)typeof(RetailIndentOrder).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
        }
    }
}
