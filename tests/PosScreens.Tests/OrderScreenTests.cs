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
    /// <summary>订单管理 (OrderMain) over the /posapi stand-in's example seed: the delivery list opens at its first
    /// order, and 预订单 (RetailIndentOrder) finds the example pre-order.</summary>
    [Collection("pos")]
    public class OrderScreenTests
    {
        [Fact]
        public void DeliveryList_OpensWithTheSelectedFirstOrderInView()
        {
            OverExampleSeed(() =>
            {
                using (var form = new OrderMain(null))
                {
                    var delivery = (DeliveryNoteOrder)((TabControl)form.Controls[0]).TabPages[0].Controls[0];
                    var list = (ListBox)typeof(DeliveryNoteOrder).GetField("OrderListBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(delivery);
                    form.Show();
                    Application.DoEvents();

                    Assert.Equal(2, list.Items.Count);
                    Assert.Equal(0, list.SelectedIndex);
                    Assert.Equal(0, list.TopIndex);
                }
            });
        }

        [Fact]
        public void ExamplePreOrder_IsFoundByItsNumberAndItsPhone()
        {
            OverExampleSeed(() =>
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
            });
        }

        /// <summary>Runs <paramref name="act"/> with the POS pointed at the /posapi stand-in over its example seed.</summary>
        internal static void OverExampleSeed(Action act)
        {
            string dir = Path.GetDirectoryName(typeof(PosApiServer).Assembly.Location);
            var server = new PosApiServer(new Seed(Path.Combine(dir, "seed.example.json")), new Store(null), "", "");
            int port = HeadOffice.FreePort();
            server.Start("http://127.0.0.1:" + port + "/");
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            User.posBranchId = User.posStorageId = "0101";
            try
            {
                act();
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
